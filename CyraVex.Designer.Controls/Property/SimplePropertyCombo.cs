/*
 * An owner-drawn, select-only combo box that paints each entry's text itself, plus an icon for
 * entries implementing ISimplePropertyComboItem when IconDraw is on. IconSize sets both the icon's
 * clip box and how far the text moves right.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace CyraVex.Designer.Controls.Property
{
	/// <summary>
	/// 간단한 속성 콤보
	/// </summary>
	public class SimplePropertyCombo : ComboBox
	{
		private bool iconDraw = false;
		private Size iconSize = new Size(16, 16);

		/// <summary>
		/// 채워지지 않음
		/// </summary>
		public bool Empty
		{
			set
			{
				// Any assigned value, true or false, clears both text and selection.
				this.Text = string.Empty;
				this.SelectedItem = null;
			}
		}

		/// <summary>
		/// 아이콘 그림 여부
		/// </summary>
		public bool IconDraw
		{
			get
			{
				return iconDraw;
			}
			set
			{
				iconDraw = value;
			}
		}

		/// <summary>
		/// 아이콘 크기
		/// </summary>
		public Size IconSize
		{
			get
			{
				return iconSize;
			}
			set
			{
				iconSize = value;
			}
		}

		/// <summary>
		/// 초기화
		/// </summary>
		public SimplePropertyCombo()
		{
			this.DropDownStyle = ComboBoxStyle.DropDownList;
			this.DrawMode = DrawMode.OwnerDrawFixed;
			this.DrawItem += new DrawItemEventHandler(SimplePropertyCombo_DrawItem);
		}

		private void SimplePropertyCombo_DrawItem(object sender, DrawItemEventArgs e)
		{
			e.DrawBackground();

			// An index of -1 means no entry is being drawn, so only the background is painted.
			if (e.Index > -1)
			{
				Graphics g = e.Graphics;
				object item = this.Items[e.Index];
				string text;
				Image bit = null;
				Brush brush = (e.State & DrawItemState.Selected) == DrawItemState.Selected
					? SystemBrushes.HighlightText
					: SystemBrushes.WindowText;
				Rectangle rec = e.Bounds;

				if (item is ISimplePropertyComboItem)
				{
					ISimplePropertyComboItem bv = (ISimplePropertyComboItem)item;

					if (iconDraw)
					{
						bit = bv.ToComboIcon();
					}

					text = bv.ToComboString();
				}
				else
				{
					text = item.ToString();
				}

				if (bit != null)
				{
					// Clipping to IconSize keeps larger images in their box; a 32x32 icon shows
					// only its top-left 16x16.
					g.SetClip(new Rectangle(rec.X, rec.Y, iconSize.Width, iconSize.Height));
					g.DrawImage(bit, rec.X, rec.Y);
					g.ResetClip();
				}

				// The shift applies whenever IconDraw is on, even without an icon, so all text
				// stays aligned.
				if (iconDraw)
				{
					rec.X += iconSize.Width;
				}

				g.DrawString(text, this.Font, brush, rec.X, rec.Y + 2);
			}
		}

		/// <summary>
		/// 선택된 줄을 다시 그림
		/// </summary>
		public void RefreshSelected()
		{
			if (this.SelectedIndex != -1)
			{
				this.RefreshItem(this.SelectedIndex);
			}
		}
	}
}
