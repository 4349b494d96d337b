/*
 * Wraps a ParamValidValues list in a drop-down without padding, sized to the list's initial
 * height. ShowPopup opens it, and OnClosed writes the selection to the parameter before the Closed
 * event reaches listeners.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace CyraVex.Rdl.Viewer
{
	class ParameterPopup : ToolStripDropDown
	{
		internal ParamValidValues Content;
		double lastClose;

		internal ParameterPopup(Engine.ReportParameter parameter)
		{
			Margin = Padding.Empty;
			Padding = Padding.Empty;
			ToolStripControlHost host = new ToolStripControlHost(Content = new ParamValidValues());
			Content.Init(parameter);
			host.AutoSize = false;
			host.Margin = Padding.Empty;
			host.Padding = Padding.Empty;
			host.Width = Content.Width;
			host.Height = Content.Height;
			Items.Add(host);
		}

		protected override void OnClosed(ToolStripDropDownClosedEventArgs e)
		{
			lastClose = DateTime.UtcNow.ToOADate();
			Content.AcceptSelection();
			base.OnClosed(e);
		}

		internal void ShowPopup(Point position, Int32 width)
		{
			// Ignores a show request within 0.000001 day (about 86 ms) of the last close, so the
			// popup is not reopened right after it closes.
			if (DateTime.UtcNow.ToOADate() - lastClose < 0.000001) return;
			Content.Visible = true;
			Show(position);
			Items[0].Width = width;
			if (Content != null) Content.Focus();
		}
	}
}
