/*
 * DefinitionEditor is a base control with a clickable "details" header that resizes its host form
 * between collapsed and expanded heights. It also has virtual hooks (definition text, expanded
 * height, autocomplete setup, validation) for subclasses to override. ExcelEditor places a sheet
 * text box and a two-item header combo box on a fill-docked panel. It fills them from the source's
 * first two parameters and returns them as a tab-separated definition.
 */
using System;
using System.Reflection;
using System.ComponentModel;
using System.Windows.Forms;

using CyraVex.Document.Template.ExternalDataSpace;

namespace CyraVex.Designer.ExternalDataSpace
{
	internal class DefinitionEditor : Control
	{
		internal DefinitionEditor()
		{
			BackColor = System.Drawing.SystemColors.Window;
			details = new Label();
			details.BorderStyle = BorderStyle.FixedSingle;
			details.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
			details.Image = CyraVex.Resources.Graphic.GetLocalImage(Assembly.GetExecutingAssembly(), "collapse.png");
			details.BackColor = System.Drawing.SystemColors.Control;
			details.Dock = DockStyle.Top;
			details.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			details.Text = "      " + CyraVex.Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), "details");
			details.Click += new EventHandler(details_Click);
			Controls.Add(details);
		}


		/// <summary>
		/// Bit 0 selects collapsed (0) or expanded (1), and the sign selects the sizing mode: a
		/// non-negative value keeps the form at a fixed height, while a negative one lets the
		/// expanded form be resized.
		/// </summary>
		private int collapse;
		internal int Collapse
		{
			get
			{
				return collapse;
			}
			set
			{
				collapse = value;
				// Only the local copy is masked; the stored field keeps its sign, so the mode
				// survives later toggles.
				value &= 1;
				Form form = Parent as Form;
				if (form != null)
				{
					// The margin is the form's non-client height plus this control's Top plus 60;
					// for example a border of 39 and a Top of 100 give 199, and a 23 px header
					// collapses the form to 222.
					int add = Parent.Size.Height - Parent.ClientSize.Height + Top + 60;
					// In fixed mode, setting the minimum and maximum to the same height keeps the
					// user from resizing the form vertically.
					if (collapse >= 0)
					{
						int height = value == 0 ? details.Height : DefaultHeight;
						height += add;
						form.MinimumSize = new System.Drawing.Size(400, height);
						form.Height = height;
						form.MaximumSize = new System.Drawing.Size(2048, height);
					}
					else
					{
						// In resizable mode, expanding sets the height to 440 plus the margin and
						// leaves the form's maximum at 0,0, which means no limit.
						MaximumSize = new System.Drawing.Size(0, 0);
						if (value == 0)
						{
							int height = add + details.Height;
							form.MinimumSize = new System.Drawing.Size(400, height);
							form.Height = height;
							form.MaximumSize = new System.Drawing.Size(2048, height);
						}
						else
						{
							int height = add + 440;
							form.MinimumSize = new System.Drawing.Size(400, height);
							form.Height = height;
							form.MaximumSize = new System.Drawing.Size(0, 0);
						}
					}
				}
				// The arrow image is swapped only when the header already shows one.
				if (details.Image != null)
					details.Image = CyraVex.Resources.Graphic.GetLocalImage(Assembly.GetExecutingAssembly(), value == 0 ? "collapse.png" : "collapseUp.png");
			}
		}

		private void details_Click(object sender, EventArgs e)
		{
			// XOR changes only the low bit, so the sign is kept: -1 becomes -2 and back again, and
			// both stay in resizable mode.
			Collapse ^= 1; // Change the bit of collapse. 1 -> 0 -> 1
		}

		internal virtual string GetDefinition()
		{
			return string.Empty;
		}

		/// <summary>
		/// This is the expanded content height used in fixed mode; subclasses may return another
		/// value.
		/// </summary>
		internal virtual int DefaultHeight
		{
			get
			{
				return 160;
			}
		}

		internal virtual void SetAutoComplete(ExternalSource.SourceType type, string connectionString)
		{

		}

		internal virtual bool Validate()
		{
			return true;
		}

		internal System.Windows.Forms.Label details;
	}

	internal class ExcelEditor : DefinitionEditor
	{
		internal ExcelEditor(ExternalSource source)
		{
			// A Label serves as the container, and the child bounds below are worked out from its
			// 400 px width before docking; the right anchors then stretch the children with the
			// panel.
			panel = new System.Windows.Forms.Label();
			panel.Width = 400;
			panel.Dock = System.Windows.Forms.DockStyle.Fill;

			lblSheet = new System.Windows.Forms.Label();
			lblSheet.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
			lblSheet.Text = CyraVex.Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), "excName");
			panel.Controls.Add(lblSheet);
			lblSheet.SetBounds(10, 10, panel.Width - 40, 16);

			cmbSheet = new ExpandTextBox();
			cmbSheet.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
			panel.Controls.Add(cmbSheet);
			cmbSheet.SetBounds(10, 26, panel.Width - 20, 34);

			lblHeaders = new System.Windows.Forms.Label();
			lblHeaders.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
			lblHeaders.Text = CyraVex.Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), "excHeaders");
			panel.Controls.Add(lblHeaders);
			lblHeaders.SetBounds(10, 70, panel.Width - 40, 16);

			cmbHeaders = new ExpandComboBox();
			cmbHeaders.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
			// The stored header setting is the index of the chosen item, 0 or 1.
			cmbHeaders.Items.Add(new SourceEditorForm.ExpandDataSource(10, CyraVex.Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), "excH1"),
				CyraVex.Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), "excHD1")));
			cmbHeaders.Items.Add(new SourceEditorForm.ExpandDataSource(10, CyraVex.Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), "excH2"),
				CyraVex.Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), "ExcHD2")));
			panel.Controls.Add(cmbHeaders);
			cmbHeaders.SetBounds(10, 86, panel.Width - 20, 24);

			Controls.Add(panel);
			// Bringing the panel to the front makes it dock last, so Fill takes only the space
			// below the top-docked header.
			panel.BringToFront();

			int index;
			string[] param = source.GetParams(2);
			cmbSheet.Text = param[0];
			// If the text does not parse, index stays 0 and the first header option is selected.
			int.TryParse(param[1], out index);
			cmbHeaders.SelectedIndex = index;
		}

		// Get Definition
		internal override string GetDefinition()
		{
			// For example, sheet text "Sales" with the second item selected gives "Sales\t1", and
			// no selection gives -1.
			return string.Format("{0}\t{1}", cmbSheet.Text, cmbHeaders.SelectedIndex);
		}

		protected override void Dispose(bool disposing)
		{
			base.Dispose(disposing);
		}

		Label panel;
		Label lblSheet;
		ExpandTextBox cmbSheet;
		Label lblHeaders;
		ExpandComboBox cmbHeaders;
	}
}
