/*
 * Stores a chart title's text, font, colours, docking side, alignment and padding, and draws the
 * title as a band cut from one edge of a layout rectangle. Draw returns what is left of the
 * rectangle, so the caller can lay out further elements in the remainder; an empty title takes no
 * space. For left and right docking, the canvas is moved to the rectangle's centre and rotated,
 * and that transform is reset before Draw returns.
 */
using System;

using System.Drawing;
using System.Drawing.Drawing2D;

using System.Windows.Forms;
using CyraVex.Rendering;

namespace CyraVex.Renderer.Chart.Base
{			
	/// <summary>
	/// TitleProperties Class Encapsulates all the ChartTheme properties relevenat to the Title.
	/// </summary>	
	public class TitleProperties
	{		
		#region Fields

		/// <summary>
		/// Kept non-null because the Title setter maps null to empty, and Draw reads Length without
		/// a null check.
		/// </summary>
		private string			text = string.Empty;
		private Font			font;
		private Color			color;
		private Color			backgroundColor;
		
		private DockPositionEnum	dock;
		private TitleAlignment	alignment = TitleAlignment.Middle;
		/// <summary>
		/// Two units on every side, so Horizontal and Vertical are each 4.
		/// </summary>
		private	global::System.Windows.Forms.Padding	margins = new Padding(2);
		#endregion

		#region Properties
		
		/// <summary>
		/// Font of the Title
		/// </summary>
		public Font Font
		{
			get
			{
				return this.font;
			}
			set
			{	
				if(this.font != value)
				{
					this.font = value;
				}
			}
		}
		/// <summary>
		/// Color of the Title.
		/// </summary>
		public System.Drawing.Color Color
		{
			get
			{
				return this.color;
			}
			set
			{
				if(this.color != value)
				{
					this.color = value;
				}
			}
		}
		/// <summary>
		/// BackgroundColor of the Title.
		/// </summary>
		public System.Drawing.Color BackgroundColor
		{
			get
			{
				return this.backgroundColor;
			}
			set
			{
				if(this.backgroundColor != value)
				{
					this.backgroundColor = value;
				}
			}
		}		
		/// <summary>
		/// The Actual Title String That Will be Drawn
		/// </summary>
		public string Title
		{
			get
			{
				return this.text;
			}
			set
			{
				if (this.text != value)
				{
					this.text = (value == null) ? string.Empty : value;					
				}
			}
		}		
		/// <summary>
		/// Alignment of the Title. Defaults to MiddleAlign.
		/// </summary>
		public TitleAlignment Alignment
		{
			get
			{
				return this.alignment;
			}
			set
			{
				this.alignment = value;
			}
		}		
		/// <summary>
		/// Dock Placemen of the Title
		/// </summary>
		public DockPositionEnum Dock
		{
			get
			{
				return this.dock;
			}
			set
			{
				this.dock = value;
			}
		}
		
		/// <summary>
		/// Margins
		/// </summary>
		public global::System.Windows.Forms.Padding Margins
		{
			get
			{
				return this.margins;
			}
			set
			{
				this.margins = value;
			}
		}
		
		#endregion		
		#region Constructor

		/// <summary>
		/// Default COnstrucotr
		/// </summary>
		public TitleProperties()
		{
			this.Font	= new Font("Arial", 12, FontStyle.Bold, GraphicsUnit.Pixel);
			this.Color	= Color.Black;
		}				
		#endregion		
		#region Main Methods

		internal RectangleF Draw(MetaGraphics canvas, RectangleF rect)
		{
			if(this.text.Length == 0)
				return rect;

			StringFormat	sf = new StringFormat();
			sf.Alignment = this.alignment == TitleAlignment.Middle ? StringAlignment.Center : this.alignment == TitleAlignment.Near ? StringAlignment.Near : StringAlignment.Far;

			RectangleF frame;
			bool horizontal = this.dock == DockPositionEnum.Top || this.dock == DockPositionEnum.Bottom;

			// Top and bottom docks wrap the text to the rectangle's width; side docks wrap it to
			// the height, because the text runs along that edge. For example, a width of 300 less
			// padding 4 gives 296.
			SizeF size = canvas.MeasureString(this.text, this.font, horizontal ? (int)(rect.Width - this.margins.Horizontal) : (int)(rect.Height - this.margins.Vertical), sf);
			float captionMeasure = (float) Math.Ceiling(size.Height);

			// The band thickness is the rounded-up text height plus the vertical padding: 14.2
			// becomes 15, plus 4, giving 19.
			captionMeasure += this.margins.Vertical;
			
			// Top strip by default; a dock value not handled below keeps this frame and returns
			// rect unchanged.
			frame = new RectangleF(rect.X, rect.Y, rect.Width, captionMeasure);

			switch (this.dock)
			{
				case DockPositionEnum.Top:
                    
					rect.Y += captionMeasure;
					rect.Height -= captionMeasure;
					break;

				case DockPositionEnum.Bottom:
					
					frame = new RectangleF(rect.X, rect.Bottom - captionMeasure , rect.Width, captionMeasure);
					rect.Height -= captionMeasure;
					break;

				case DockPositionEnum.Left:
					// The centre of rect, wherever rect starts.
					float centerX = rect.X + rect.Width * 0.5f;
					float centerY = rect.Y + rect.Height * 0.5f;
					// Frame in rotated coordinates with the origin at rect's centre: its long side
					// spans rect.Height, and its top edge, at minus half the width, lands on the
					// docked side after rotation.
					frame = new RectangleF(-rect.Height * 0.5f, -rect.Width * 0.5f, rect.Height, captionMeasure);

					canvas.TranslateTransform(centerX, centerY);
					canvas.RotateTransform(-90);

					// Left docking shifts the remaining area right by the band and narrows it;
					// right docking only narrows it.
					rect.X += captionMeasure;
					rect.Width -= captionMeasure;
 
					break;

				case DockPositionEnum.Right:
					centerX = rect.X + rect.Width * 0.5f;
					centerY = rect.Y + rect.Height * 0.5f;
					frame = new RectangleF(-rect.Height * 0.5f, -rect.Width * 0.5f, rect.Height, captionMeasure);

					canvas.TranslateTransform(centerX, centerY);
					canvas.RotateTransform(90);

					rect.Width -= captionMeasure;
					break;
			}

			BasicChart.FillRectangle(canvas, this.backgroundColor, frame);

			// The text box is the frame inset by the padding, with width and height truncated to
			// whole units.
			frame = new RectangleF(frame.Left + this.margins.Left, frame.Top + this.margins.Top, (int)(frame.Width - this.margins.Horizontal), (int)(frame.Height - this.margins.Vertical));

			canvas.DrawString(this.text, this.font, new SolidBrush(this.color), frame, sf);

			// Undoes the side-dock translate and rotate so that later drawing on this canvas is
			// not turned.
			canvas.ResetTransform();

			return rect;
		}

		#endregion
	}
}
