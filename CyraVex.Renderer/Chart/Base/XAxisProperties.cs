/*
 * Lays out and draws a horizontal chart axis: its band height, the overhang of its end labels, the
 * base line, major and minor ticks, grid lines, value labels and title. Draw picks a tick count
 * from the pixel width of the wider end label. When valueAlignment is non-zero, Draw rounds the
 * value step up to a multiple of it and rewrites Settings.StopValue, so drawing changes the shared
 * axis range for any later reader.
 */
using System;

using System.Drawing;
using System.Windows.Forms;
using System.Drawing.Drawing2D;

using CyraVex.Rendering;

namespace CyraVex.Renderer.Chart.Base
{	
	/// <summary>
	/// XAxisProperties Inherits from AxisProperties and is used for Setting the theme
	/// of the X-Axis of Chart control.
	/// </summary>	
	public class XAxisProperties : AxisProperties
	{
		internal float Measure(MetaGraphics	canvas)
		{			
			// Band height is the label font height, plus the title font height when a title is
			// placed, plus 8; for example 11 + 14 + 8 = 33.
			return (this.labelFont == null ? 0 : this.labelFont.Height)  + (this.titlePlacement == AxisPlacementEnum.None ? 0 : (this.titleFont == null ? 0 : this.titleFont.Height)) + 8;
		}

		internal float MeasureGap(MetaGraphics canvas, AxisPlacementEnum placement)
		{
			// Near takes the stop value and any other placement takes the start value; the result
			// is half that label's width, which is how far the label overhangs the axis end.
			double value = placement == AxisPlacementEnum.Near ? this.Settings.StopValue : this.Settings.StartValue;

			if(this.LabelAlignment && this.valueAlignment != 0)
			{
				value /= this.valueAlignment;
			}

			string	text = this.FormatValue(value);

			return this.labelFont == null ? 0 : (float)(canvas.MeasureString(text, this.labelFont).Width * 0.5);
		}

		internal void Draw(MetaGraphics canvas, RectangleF rect)
		{			
			if(this.Placement == AxisPlacementEnum.None)
			{
				return;
			}											

			float lineY = this.Placement == AxisPlacementEnum.Near ? rect.Y + rect.Height : rect.Y;			

			Pen pen = new Pen(this.lineColor);

			canvas.DrawLine(pen, rect.X, lineY, rect.X + rect.Width, lineY);

			double value = this.Settings.StartValue;			
			if(this.LabelAlignment && this.valueAlignment != 0)
			{
				value /= this.valueAlignment;
			}

			string startText = FormatValue(value);
            
			value = this.Settings.StopValue;			
			if(this.LabelAlignment && this.valueAlignment != 0)
			{
				value /= this.valueAlignment;
			}
            
			string stopText = FormatValue(value);                       

			float gap1 = this.labelFont == null ? 16 : (float)(canvas.MeasureString(startText, this.labelFont).Width);	
			float gap2 = this.labelFont == null ? 16 : (float)(canvas.MeasureString(stopText, this.labelFont).Width);
			// Pixels per label: the wider end label plus 12, or 28 without a label font.
			float step = Math.Max(gap1, gap2) + 12;			

			// A width of 400 with step 50 gives 8 - 0.75 = 7.25, truncated to 7; a negative
			// majorTicks imposes no cap.
			int count = (int)(rect.Width / step - 0.75);
			
			if(this.majorTicks >= 0 && count > this.majorTicks)
			{
				count = this.majorTicks;
			}			

			// count is now the number of intervals, and the loop below draws count + 1 ticks.
			count++;

			if(this.valueAlignment != 0)
			{
				// For start 0, stop 97 and count 8, the step 12.125 rounds up to 15 as a multiple
				// of 5; count becomes ceil(97/15) = 7 and StopValue becomes 105.
				double newStep = (this.Settings.StopValue - this.Settings.StartValue) / count;
				newStep = Math.Ceiling(newStep / this.valueAlignment) * this.valueAlignment;									

				count = (int)Math.Ceiling((this.Settings.StopValue - this.Settings.StartValue) / newStep);
				this.Settings.StopValue = this.Settings.StartValue + (newStep * count);
			}

			step = rect.Width / count;

			#region Draw Labels

			double v = this.Settings.StartValue;			
			double dv = (this.Settings.StopValue - this.Settings.StartValue) / count;

			float	x = 0;
			// Ticks point down from a bottom axis and up from a top one.
			float	ticY = this.Placement == AxisPlacementEnum.Near ? 6 : -6;

			StringFormat sf = new StringFormat();
			sf.Alignment = StringAlignment.Center;
			sf.LineAlignment = this.Placement == AxisPlacementEnum.Near ? StringAlignment.Near : StringAlignment.Far;
            
			int subs = this.minorTicks < 0 ? 5 : this.minorTicks;

			Pen gridPen = null;
            
			if (this.gridLine != GridLineStyleEnum.None)
			{
				gridPen = new Pen(this.GridLineColor);
				gridPen.DashStyle = (DashStyle)this.GridLine;
			}			
			
			SolidBrush txtBrush = new SolidBrush(this.labelColor);

			// k is a power of ten at or above valueAlignment: 5 gives 10, 0.5 gives 1 and 0.1
			// gives 0.1. It is used only when valueAlignment is non-zero.
			double k = Math.Log10(this.valueAlignment) + (this.valueAlignment < 1 ? -0.2 : 0);
			k = Math.Pow(10.0, Math.Ceiling(k));

			for(int i = 0; i <= count; i++)
			{
				int	ix = (int)(rect.X + x);

				if(gridPen != null)
				{
					// Grid lines skip the first and last tick, which lie on the plot's edges.
					if((i != 0) && (i != count)) 
					{
						canvas.DrawLine(gridPen, ix, rect.Y, ix, rect.Bottom);
					}
				}
                
				// Moving the origin to the tick lets the tick, minor ticks and label be drawn in
				// local coordinates; ResetTransform undoes this on each pass.
				canvas.TranslateTransform((int)(rect.X + x), (int)lineY);
                
				// Draw tick
				canvas.DrawLine(pen, 0, 0, 0, ticY);
                    
				// Minor ticks fill the interval to the right, so the last tick has none; with step
				// 50 and 5 subs they fall at 8, 16, 25, 33 and 41.
				if((subs > 0) && (i < count))
				{
					float dx = step / (subs + 1);

					for(int n = 1; n <= subs; n++)
					{
						int localX = (int)(n * dx);

						canvas.DrawLine(pen, localX, 0, localX, ticY * 0.5f);
					}
				}

				// Draw text
				if(this.labelFont != null)
				{
					double textValue = v;
					// Labels are scaled by k, not by valueAlignment as in MeasureGap, so with
					// alignment 5 the value 150 is shown as 15.
					if(LabelAlignment && this.valueAlignment != 0)						
						textValue /= k;

					canvas.DrawString(this.FormatValue(textValue), this.labelFont, txtBrush, 0, ticY, sf);
				}

				canvas.ResetTransform();

				x += step;
				v += dv;
			}
			#endregion Draw Lables
                        
			#region Draw Title

			if(this.titleFont != null && this.titlePlacement != AxisPlacementEnum.None)
			{
				float	titleY = 0f;
				switch (this.Placement)
				{
					case AxisPlacementEnum.Near:
						// A bottom axis puts the title below the labels, and a top axis puts it
						// above them.
						titleY = ticY + (this.labelFont == null ? 0 : this.labelFont.Height) + 2.0f;
						break;
					case AxisPlacementEnum.Far:
						titleY = ticY - (this.labelFont == null ? 0 : this.labelFont.Height) - this.titleFont.Height - 6.0f;
						break;
                }
				sf.Alignment = this.titlePlacement == AxisPlacementEnum.Middle ? StringAlignment.Center : this.titlePlacement == AxisPlacementEnum.Near ? StringAlignment.Near : StringAlignment.Far;

				canvas.DrawString(this.title, this.titleFont, new SolidBrush(this.titleColor), new RectangleF(rect.X, lineY + titleY, rect.Width, this.titleFont.Height + 4), sf);
			}
			#endregion Draw Title
                     
			if(txtBrush != null)
			{
				txtBrush.Dispose();
			}

			if(gridPen != null)
			{
				gridPen.Dispose();
			}

			if(pen != null)
			{
                pen.Dispose();				
			}
		}
	}
}
