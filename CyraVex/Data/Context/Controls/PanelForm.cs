using System;
using System.Drawing;
using System.Windows.Forms;
using EditorStrip = CyraVex.Designer.Editor.Controls.EditorStrip;

namespace CyraVex.Data.Context.Controls
{
	/// <summary>
	/// Borderless pop-up panel under a tool strip item: a strip of choices (Strip) over a list of
	/// items (Select). It hides itself when it loses the focus.
	/// </summary>
	class PanelForm : Form
	{
		public PanelForm()
		{
			FormBorderStyle = FormBorderStyle.None;
			ShowInTaskbar = false;
			StartPosition = FormStartPosition.Manual;
			Select = new EditorSelect { Dock = DockStyle.Fill, AutoSize = true };
			Strip = new EditorStrip { Dock = DockStyle.Top };
			Controls.Add(Select);
			Controls.Add(Strip);
		}

		public EditorStrip Strip { get; private set; }

		public new EditorSelect Select { get; private set; }

		/// <summary>The size the panel opens with</summary>
		public new Size DefaultSize
		{
			get { return Size; }
			set { Size = value; }
		}

		/// <summary>Fits the panel's height to the list after its items changed</summary>
		public void RefreshSize()
		{
			Select.RefreshSize();
			Height = (Strip.Visible ? Strip.Height : 0) + Select.Height;
		}

		protected override void OnDeactivate(EventArgs e)
		{
			base.OnDeactivate(e);
			Hide();
		}
	}

	/// <summary>A combo box on a tool strip whose drop-down is replaced by the owner's own panel (OnDropDown)</summary>
	class ToolStripComboItem : ToolStripControlHost
	{
		public delegate void DropDown(object sender, EventArgs e);

		public event DropDown OnDropDown;

		public ToolStripComboItem() : base(new ComboBox())
		{
			Combo.DropDown += (sender, e) =>
			{
				Combo.BeginInvoke((MethodInvoker)(() => Combo.DroppedDown = false));
				if (OnDropDown != null) OnDropDown(this, e);
			};
		}

		public ComboBox Combo { get { return (ComboBox)Control; } }
	}
}
