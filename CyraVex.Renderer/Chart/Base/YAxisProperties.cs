/*
 * Lays out and draws a vertical chart axis. Measure gives the band width from the wider end label
 * plus the title height. CorrectStartToShowZero snaps Settings.StartValue down and StopValue up to
 * multiples of a rounded step worked out from a given pixel height. Draw places ticks, labels and
 * grid lines from the bottom of the rectangle upward, then a rotated title. Draw recomputes its
 * tick count without changing Settings, so any range adjustment comes only from
 * CorrectStartToShowZero.
 */
using System;

using System.Drawing;
using System.Windows.Forms;
using System.Drawing.Drawing2D;
using CyraVex.Rendering;

namespace CyraVex.Renderer.Chart.Base
{	
	/// <summary>
	/// YAxisProperties Inherits from AxisProperties and is used for Setting the theme
	/// of the Y-Axis of Chart control.
	/// </summary>	
	public class YAxisProperties : AxisProperties
	{	
		#region IElement Members

		internal float Measure(MetaGraphics	canvas)
		{
			double value = this.Settings.StartValue;			
			if(this.LabelAlignment && this.valueAlignment != 0)
			{
				value /= this.valueAlignment;
			}

			string labelStart = this.FormatValue(value);

			value = this.Settings.StopValue;			
			if(this.LabelAlignment && this.valueAlignment != 0)
			{
				value /= this.valueAlignment;
			}

			string labelStop = this.FormatValue(value);

			// When both ends format alike, one is replaced by its unformatted value rounded up to
			// the alignment, so the measured width reflects a differing label; here value holds
			// the scaled stop value.
			if(labelStop == labelStart)
			{
				if(value != 0)
				{
                    labelStop = Math.Ceiling(value / this.valueAlignment) * this.valueAlignment + "";                    
				}
				else
				{
                    labelStart = Math.Ceiling(this.Settings.StartValue / this.valueAlignment) * this.valueAlignment + "";
				}
			}

            float labelStartSize = this.labelFont == null ? 0 : canvas.MeasureString(labelStart, this.labelFont).Width;
            float labelStopSize = this.labelFont == null ? 0 : canvas.MeasureString(labelStop, this.labelFont).Width;

			float	labelsSize = Math.Max(labelStartSize, labelStopSize);			

            // Band width is the wider end label plus 6, plus the title font height when a title is
            // placed.
            return labelsSize + 6 + (this.titlePlacement == AxisPlacementEnum.None ? 0 : (this.titleFont == null ? 0 : this.titleFont.Height));
		}
		
		internal void CorrectStartToShowZero(float height)
		{
			// Without a placement or an alignment there is no step to snap to, so the range is
			// left as it is.
			if(this.Placement == AxisPlacementEnum.None || this.valueAlignment == 0)
				return;
						
			// Pixels per tick: the label font height plus 16, or 28 without a font.
			float step = (this.labelFont == null ? 12 : this.labelFont.Height) + 16;
			int count = (int)(height / step);

			if(this.majorTicks >= 0 && count > this.majorTicks)
			{
				count = this.majorTicks;
			}
			
			count++;

			double newStep = (this.Settings.StopValue - this.Settings.StartValue) / count;
			newStep = Math.Ceiling(newStep / this.valueAlignment) * this.valueAlignment;

			// With height 300 and font 11, step 27 gives count 11, then 12. For start 3 and stop
			// 97, the step 94/12 = 7.83 rounds up to 10 as a multiple of 5; start floors to 0,
			// count becomes ceil(97/10) = 10 and the stop becomes 100.
			double start = Math.Floor(this.Settings.StartValue / newStep) * newStep;

			count = (int)Math.Ceiling((this.Settings.StopValue - start) / newStep);

			this.Settings.StartValue = start;
			this.Settings.StopValue = start + (newStep * count);
		}

		internal void Draw(MetaGraphics canvas, RectangleF rect)
		{
			if(this.Placement == AxisPlacementEnum.None)
			{
				return;
			}
			
			float lineX = this.Placement == AxisPlacementEnum.Near ? rect.X : rect.X + rect.Width;

			Pen pen = new Pen(this.lineColor);

			canvas.DrawLine(pen, lineX, rect.Y, lineX, rect.Y + rect.Height);

			Pen gridPen = null;

			if(this.gridLine != GridLineStyleEnum.None)
			{
				gridPen = new Pen(this.GridLineColor);
				gridPen.DashStyle = (DashStyle)this.GridLine;
			}			

			float step = (this.labelFont == null ? 12 : this.labelFont.Height) + 16;
			int count = (int)(rect.Height / step);

			if(this.majorTicks >= 0 && count > this.majorTicks)
			{
				count = this.majorTicks;
			}
			
			count++;
										
			if(this.valueAlignment != 0)
			{
				double newStep = (this.Settings.StopValue - this.Settings.StartValue) / count;
				newStep = Math.Ceiling(newStep / this.valueAlignment) * this.valueAlignment;
                
				// The range is not rewritten here, so dv below spreads the original range over the
				// new count.
				count = (int)Math.Ceiling((this.Settings.StopValue - this.Settings.StartValue) / newStep);
			}
			
			step = (float)rect.Height / count;

			float y = 0;
			double v = this.Settings.StartValue;			
			double dv = (this.Settings.StopValue - this.Settings.StartValue) / count;

			#region Draw Labels

			StringFormat sf = new StringFormat();
			sf.LineAlignment = StringAlignment.Center;
			sf.Alignment = this.Placement == AxisPlacementEnum.Near ? StringAlignment.Far : StringAlignment.Near;

			// A Near axis sits left of the plot, so its ticks point left and its labels end at x
			// -6, right-aligned; a Far axis points right, with left-aligned labels at x 9.
			float	ticX = this.Placement == AxisPlacementEnum.Near ? -6 : 6;
			float	x = this.Placement == AxisPlacementEnum.Near ? -6 : 9;
			int		subs = this.minorTicks < 0 ? 5 : this.minorTicks;			
			
			SolidBrush	txtBrush = new SolidBrush(this.labelColor);

			double k = Math.Log10(this.valueAlignment) + (this.valueAlignment < 1 ? -0.2 : 0);
			k = Math.Pow(10.0, Math.Ceiling(k));

			string	prevText = null;
			for(int i = 0; i <= count; i++)
			{
				// y counts up from the bottom edge, so the first tick is at the bottom and values
				// rise upward.
				int	iy = (int)(rect.Y + rect.Height - y);

				if(gridPen != null)
				{
					if((i != 0) && (i != count))
					{
						canvas.DrawLine(gridPen, rect.Left, iy, rect.Right, iy);
					}
				}
                
				canvas.TranslateTransform((int)lineX, (int)(rect.Y + rect.Height - y)); 
					
				// Draw tick
				canvas.DrawLine(pen, 0, 0, ticX, 0);

				// Draw sub ticks
				if((subs > 0) && (i > 0))
				{
					float localStep = step / (subs + 1);

					for(int n = 1; n <= subs; n++)
					{
						int localY = (int)(n * localStep);

						canvas.DrawLine(pen, 0, localY, ticX * 0.5f, localY);
					}
				}

				// Draw text
				if(this.labelFont != null)
				{
					double textValue = v;

					if(LabelAlignment && this.valueAlignment != 0)						
						textValue /= k;

					string text = FormatValue(textValue);
					// If the top label would repeat the one below, it is replaced by its
					// unformatted value rounded up to a multiple of k.
					if(text == prevText && i == count)
					{
						text = (Math.Ceiling(textValue / k) * k) + "";						
					}

					// Any label equal to the previous one is skipped, so a coarse format does not
					// print runs of the same text.
					if(text != prevText) canvas.DrawString(text, this.labelFont, txtBrush, x, 0, sf);
					prevText = text;
				}

				canvas.ResetTransform();
                
				y += step;
				v += dv;
			}
			#endregion Draw Labels
			                        
			#region Draw Title

			if(this.titleFont != null && this.titlePlacement != AxisPlacementEnum.None)
			{
				float	titleX = 0;
				switch (this.Placement)
				{
					case AxisPlacementEnum.Near:
						// The title sits just outside the band that Measure reports: left of a
						// Near axis and right of a Far one.
						titleX = rect.Left - this.Measure(canvas);
						break;
					case AxisPlacementEnum.Far:
						titleX = rect.Right + this.Measure(canvas) + 1;
						break;
                }
				sf.Alignment = this.titlePlacement == AxisPlacementEnum.Middle ? StringAlignment.Center : this.titlePlacement == AxisPlacementEnum.Near ? StringAlignment.Near : StringAlignment.Far;

				canvas.TranslateTransform(titleX,  (float)(rect.Top + rect.Bottom) * 0.5f);
				// Turned -90 on the left so the title reads bottom to top, and 90 on the right;
				// the text box spans rect.Height, centred on the rotated origin.
				canvas.RotateTransform(this.Placement == AxisPlacementEnum.Near ? -90f : 90f);

				canvas.DrawString(this.title, this.titleFont, new SolidBrush(titleColor), new RectangleF( -0.5f * rect.Height, 0, rect.Height, (float)this.titleFont.Height), sf);
				canvas.ResetTransform();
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
		#endregion IElement Members
	}
}
