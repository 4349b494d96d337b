using System;
using CyraVex.Controls.DecisionEngine;
using CyraVex.DataEngine;
using CyraVex.Document.Template.ExternalDataSpace;

namespace CyraVex.Designer.ExternalDataSpace
{
	/// <summary>
	/// The data view the designer opened last ("run the model"): the model's data space in a
	/// viewer, kept so the designer can recalculate it after an edit and keep its perspective.
	/// </summary>
	internal class AdditionalDesignData
	{
		ExpandedViewer viewer;

		/// <summary>The data space of the open view, or null.</summary>
		internal CyraVex.DataEngine.DataSpace DataSpace
		{
			get { return viewer != null ? viewer.DataSpace : null; }
		}

		/// <summary>Runs the model (with the data set's sources, when one is given) and shows its data.</summary>
		internal void ShowVisualEditor(CyraVex.Document.Template.ExternalDataSpace.ExternalDataSpace primary, CyraVex.Document.Template.ExternalDataSpace.ExternalDataSpace complementary, string title, string documentName, string documentIdStr, string setName)
		{
			Reset();
			viewer = new ExpandedViewer(primary, complementary, title, documentName, documentIdStr, setName);
			viewer.FormClosed += (sender, e) => { if (viewer == sender) viewer = null; };
			viewer.Show();
		}

		/// <summary>Recalculates the open view after the model changed.</summary>
		internal void UpdateDataSpace()
		{
			if (viewer != null)
				viewer.Recalculate();
		}

		/// <summary>Keeps the open view's perspective in the user's settings (only when it changed, with compareInitial).</summary>
		internal void SavePerspective(bool compareInitial)
		{
			if (viewer == null)
				return;
			string perspective = viewer.Perspective(false, compareInitial);
			if (perspective != null)
				UserSettingsHelper.Put(perspective, viewer.DocumentIdStr, UserSettingsHelper.UserSettingsType.CubeView, viewer.SetName);
		}

		/// <summary>Closes the open view.</summary>
		internal void Reset()
		{
			if (viewer != null)
			{
				ExpandedViewer open = viewer;
				viewer = null;
				open.Close();
			}
		}
	}
}
