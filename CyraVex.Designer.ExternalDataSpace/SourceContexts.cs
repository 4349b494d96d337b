using System;
using System.Collections.Generic;
using System.IO;
using System.Xml;
using CyraVex.Controls.DecisionEngine;

namespace CyraVex.Designer.ExternalDataSpace
{
	/// <summary>
	/// The data sets of a saved document: named replacements of its sources and macros, each kept
	/// as an external data space in the user's settings of the document (the names under "*").
	/// </summary>
	internal class SourceContexts
	{
		const string NAMES = "*";
		readonly List<string> names = new List<string>();

		/// <summary>The saved document's id (null: not saved, no data sets).</summary>
		internal string DocIdStr { get; private set; }

		/// <summary>The data set the model runs with; empty for the document's own sources.</summary>
		internal string SelectedContext { get; set; }

		internal string[] SourcesNames { get { return names.ToArray(); } }

		/// <summary>Reads the names of the document's data sets.</summary>
		internal void LoadContexts(string docIdStr)
		{
			DocIdStr = docIdStr;
			SelectedContext = string.Empty;
			names.Clear();
			string list = UserSettingsHelper.Get(docIdStr, UserSettingsHelper.UserSettingsType.ExternalDataSpaceSet, NAMES);
			if (!string.IsNullOrEmpty(list))
				names.AddRange(list.Split(new[] { '\n' }, StringSplitOptions.RemoveEmptyEntries));
		}

		/// <summary>Edits the selected data set (a new one when none is selected) and keeps it under the name given.</summary>
		internal void Show(CyraVex.Document.Template.ExternalDataSpace.ExternalDataSpace document)
		{
			if (string.IsNullOrEmpty(DocIdStr))
				return;
			CyraVex.Document.Template.ExternalDataSpace.ExternalDataSpace edited = EDSManager.Take(DocIdStr, SelectedContext) ?? new CyraVex.Document.Template.ExternalDataSpace.ExternalDataSpace();
			using (SourceContext form = new SourceContext())
			{
				string name = form.EditSourceContext(SelectedContext, false, edited, document);
				if (string.IsNullOrEmpty(name))
					return;
				StringWriter text = new StringWriter();
				using (XmlTextWriter xml = new XmlTextWriter(text))
					edited.WriteToXml(xml);
				if (!UserSettingsHelper.Put(text.ToString(), DocIdStr, UserSettingsHelper.UserSettingsType.ExternalDataSpaceSet, name))
					return;
				if (!names.Contains(name))
				{
					names.Add(name);
					UserSettingsHelper.Put(string.Join("\n", names), DocIdStr, UserSettingsHelper.UserSettingsType.ExternalDataSpaceSet, NAMES);
				}
				SelectedContext = name;
			}
		}
	}
}
