/*
 * Owner-drawn list box that paints each item with a horizontal gradient background and then its
 * text, letting subscribers replace either step. OnDrawItem first offers the background to the
 * DrawBackground handler and paints the default gradient only if that returns false. It then does
 * the same for the text through DrawText, and finally draws the focus rectangle. Text is centred
 * vertically, with its horizontal placement taken from HorizontalAlignment.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.ComponentModel;
using System.Linq;

namespace CyraVex.Forms.Controls
{
	internal class GradientListBox : ListBox
	{

#region Public Properties

		/// <summary> Horizontal Aligning </summary>
		private StringAlignment horizontalAlignment;
		[DefaultValue(StringAlignment.Near)]
		public StringAlignment HorizontalAlignment
		{
			get { return this.horizontalAlignment; }
			set { this.horizontalAlignment = value; }
		}

#endregion

		#region Constructors...

		public GradientListBox()
		{
			// OwnerDrawFixed is what makes the control call OnDrawItem for every item; without it
			// the base list box draws items itself and no gradients appear.
			this.DrawMode = DrawMode.OwnerDrawFixed;
			this.SelectionMode = SelectionMode.MultiExtended;
		}

		#endregion

		#region Public Events...

		/// <summary>Fires when drawing the background of an item</summary>
		public event DrawItemDelegate DrawBackground;
		/// <summary>Fires when drawing the text of an item</summary>
		public event DrawItemDelegate DrawText;

		public delegate bool DrawItemDelegate(DrawItemEventArgs e);

		#endregion

		#region Event Methods...

		/// <summary>Invokes the DrawBackground event.</summary>
		protected virtual bool OnDrawBackground(DrawItemEventArgs e)
		{
			// With no subscriber this returns false, so the default background is drawn. With
			// several subscribers only the last handler's return value decides.
			return DrawBackground != null && DrawBackground(e);
		}

		/// <summary>Invokes the DrawText event.</summary>
		protected virtual bool OnDrawText(DrawItemEventArgs e)
		{
			return DrawText != null && DrawText(e);
		}

		#endregion

		#region Overridden Methods...

		protected override void OnDrawItem(DrawItemEventArgs e)
		{
			// Invalid indices, such as -1 when the list is empty, fall back to base drawing so
			// Items[e.Index] is never read out of range.
			if (this.Items.Count == 0 || e.Index < 0 || e.Index >= this.Items.Count)
			{
				base.OnDrawItem(e);
				return;
			}

			if (!OnDrawBackground(e))
			{

				Brush brush;
				if ((e.State & DrawItemState.Selected) == DrawItemState.Selected)
				{
					brush = new LinearGradientBrush(e.Bounds, SystemColors.GradientInactiveCaption, SystemColors.Highlight, LinearGradientMode.Horizontal);
				}
				else
				{
					brush = new LinearGradientBrush(e.Bounds, Color.White, Color.FromArgb(214, 208, 96), LinearGradientMode.Horizontal);
				}

				e.Graphics.FillRectangle(brush, e.Bounds);
				brush.Dispose();
			}
			// Runs even when a handler drew the background, so a handler can replace the
			// background alone and keep the default text.
			if (!OnDrawText(e))
			{
				Brush brush;
				if ((e.State & DrawItemState.Selected) == DrawItemState.Selected)
				{
					brush = new SolidBrush(SystemColors.HighlightText);
				}
				else
				{
					brush = new SolidBrush(this.ForeColor);
				}

				StringFormat strfmt = new StringFormat();
				strfmt.LineAlignment = StringAlignment.Center;
				// The field starts as Near, the enum's zero value, which matches the designer
				// default declared above.
				strfmt.Alignment = this.horizontalAlignment;

				e.Graphics.DrawString(this.Items[e.Index].ToString(), e.Font, brush, e.Bounds, strfmt);
				brush.Dispose();
				strfmt.Dispose();
			}

			// Drawn last, after both handler checks, so the focus outline sits on top of whatever
			// background and text were painted.
			e.DrawFocusRectangle();
		} 

		#endregion
	}
}
