/*
 * Shows grey prompt text inside the box while it is empty. User painting is switched on only while
 * the text is empty, so OnPaint can draw the prompt; once text exists, the native control paints
 * itself again. Focus changes force a repaint because the prompt hides on focus unless
 * PromptAlways is set.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace DalnoVo.Controls
{
	public class PromptTextBox : TextBox
	{
		private string promptText = null;
		private bool promptAlways = false;

		public string PromptText
		{
			get { return promptText; }
			set { promptText = value; }
		}

		public bool PromptAlways
		{
			get { return promptAlways; }
			set { promptAlways = value; }
		}

		protected override void OnTextChanged(EventArgs e)
		{
			base.OnTextChanged(e);

			if(string.IsNullOrEmpty(Text))
			{
				SetStyle(ControlStyles.UserPaint, true);
				Refresh();
			}
			else
			{
				SetStyle(ControlStyles.UserPaint, false);
			}
		}

		protected override void OnEnter(EventArgs e)
		{
			base.OnEnter(e);
			Refresh();
		}

		protected override void OnLeave(EventArgs e)
		{
			base.OnLeave(e);
			Refresh();
		}

		protected override void OnCreateControl()
		{
			base.OnCreateControl();
			// Sets the starting paint mode from the initial text; UpdateStyles applies the change
			// to the already created control.
			SetStyle(ControlStyles.UserPaint, string.IsNullOrEmpty(Text));
			UpdateStyles();
		}

		protected override void OnPaint(PaintEventArgs e)
		{
			base.OnPaint(e);
			if(!Focused || promptAlways)
			{
				if(promptText != null && string.IsNullOrEmpty(Text))
				{
					e.Graphics.DrawString(promptText, Font, SystemBrushes.ButtonShadow, 0, -2);
				}
			}
		}
	}
}
