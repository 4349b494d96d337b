using System;
using System.Collections.Generic;
using System.Drawing;
using CyraVex.Rendering;

namespace CyraVex.Renderer.Chart.Base
{
	/// <summary>
	/// data for drawing Category axis in Chart
	/// </summary>
	public class CategoryXAxisProperties: AxisCategoryProperties
	{
		private const int MIN_DISTANCE = 2;

		internal const int CAPTION_DISTANCE = 3;
		internal const int VERTICAL_ANGLE = 270;

		private const int MAXIMAL_CATEGORY_SIZE = 200;

		private bool firstCategoryVertically = true;
		
		private float firstCategoryHeight;
		private StringFormat firstCategoryFormat;

		private int categoryLevelCount;
		private float distance;
		private int scrollPosition;

		public int VisibleCategory;
		public float EvenBackColorFade = 0.9f;
		
		/// <summary>
		/// constructor
		/// </summary>
		public CategoryXAxisProperties()
		{
			this.firstCategoryFormat= new StringFormat();
		}

		/// <summary>
		/// get or set whether show the first level category by vertical direction
		/// </summary>
		public bool FirstCategoryVertically
		{
			get { return this.firstCategoryVertically; }
			set { this.firstCategoryVertically = value; }
		}

		public float Distance
		{
			get { return this.distance; }
			set { this.distance = value; }
		}

		public int ScrollPosition
		{
			get { return this.scrollPosition; }
			set { this.scrollPosition = value; }
		}

		internal float MeasureHeight(MetaGraphics canvas, BasicChart parent)
		{
			// Label height plus a gap; extra category levels and the title are added below, in the
			// same order Draw stacks them.
			float ret= this.MeasureCategoryMinSize(canvas, parent).Height+ CAPTION_DISTANCE;

			// if more than one level, add it the space spent by the other levels
			if(parent.Data.CategoryLevelCount>0)
				ret+= (parent.Data.CategoryLevelCount-1)*(this.labelFont.Height+CAPTION_DISTANCE);

			// if title is shown, add it to used space
			if(this.titleFont!=null && this.titlePlacement!= AxisProperties.AxisPlacementEnum.None)
				ret+= this.titleFont.Height;

			return ret;
		}


		/// <summary>
		/// Also caches firstCategoryHeight, which DrawFirstCategory and Draw read, so this must run
		/// before drawing.
		/// </summary>
		internal SizeF MeasureCategoryMinSize(MetaGraphics canvas, BasicChart parent)
		{
			// Starts from the size of one "H" so an empty category list still reserves one text
			// line.
			SizeF ret= canvas.MeasureString("H", labelFont);
			
			if(this.Placement != AxisProperties.AxisPlacementEnum.None)
			{
				// Only the last level is measured because Draw prints that level as its first row.
				int lastLevel= parent.Data.CategoryLevelCount-1;

				// measure all values from last level
				for(int i=0; i<parent.Data.CategoryCount; i++)
				{
					string text= parent.Data.GetCategory(lastLevel, i);

					SizeF size= canvas.MeasureString(text, this.labelFont,
						MAXIMAL_CATEGORY_SIZE, this.firstCategoryFormat);

					if(size.Width > ret.Width)
						ret.Width=size.Width; // save string width
				}


				if(this.firstCategoryVertically)
				{
					// width and height are changed, because we rotatetext of 90 degrees
					float height= ret.Width;
					ret.Width= ret.Height;
					ret.Height= height;
				}
				// if the size of a category label is too big, we need to allocate more space in the height
				// to display the label (by splitting it in two lines)
				else if(ret.Width>66)
				{
					// Match the next multiple of 66
					int multipleFactor = (int)((((ret.Width/66)) + .9));
					
					// keep smallest label width
					ret.Width=66;
					
					// the factor correspond to how many line of text are needed to display the text
					ret.Height*=multipleFactor;
				}
			}
			// Rounded up so the rows below start on a whole pixel.
			firstCategoryHeight= (float)Math.Ceiling(ret.Height + CAPTION_DISTANCE);

			return ret;
		}



		/// <summary>
		/// Draws the innermost level label at (x, y); when rotated, a separator line is drawn under
		/// it if there are more levels.
		/// </summary>
		private void DrawFirstCategory(MetaGraphics canvas, string text, Brush br, Pen pn, float x, float y)
		{
			if(this.firstCategoryVertically)
			{
				// curX and curY now represents the bottom left point of the text label
				// we need to draw text from the top-left, so we rotate coordinates

				// translate curX and curY to bottom left point of the label
				canvas.TranslateTransform(x, y);
				
				// rotate coordinates -90
				canvas.RotateTransform(-90f);
			
				SizeF textSize= canvas.MeasureString(text, this.labelFont, 
					MAXIMAL_CATEGORY_SIZE, this.firstCategoryFormat);

				// make rect to hold label text
				RectangleF rect= new RectangleF(0-textSize.Width, (float)textSize.Height/-2, 
					textSize.Width, textSize.Height);

				canvas.DrawString(text, this.labelFont, br, rect, firstCategoryFormat);

				// reset transformation
				canvas.ResetTransform();

				// draw separator line
				if(categoryLevelCount>1)
					canvas.DrawLine(pn, x, y+textSize.Width, x, y+firstCategoryHeight);
			}
			else// do not rotate text
			{
				// Unrotated text is centred in one category slot, from half a distance left of the
				// tick.
				canvas.DrawString(text, this.labelFont, br, 
					new RectangleF(x-(int)(distance*0.5f), y, distance, firstCategoryHeight) , firstCategoryFormat);
			}
		}

		/// <summary>
		/// Scales each channel by fade and keeps alpha; the caller owns the returned brush. An
		/// empty colour is treated as white.
		/// </summary>
		private Brush BlendColors(Color a, float fade)
		{
			// if color to blend is empty, use white
			if(a.IsEmpty)
				a= Color.White;

			// fade colors
			int R= (int)((float)a.R*fade);
			// Clamps only from above: fade above 1 could exceed 255, and channels can never go
			// negative.
			if(R>255) R= 255;
			int G= (int)((float)a.G*fade);
			if(G>255) G= 255;
			int B= (int)((float)a.B*fade);
			if(B>255) B= 255;

			// create and return brush
			return new SolidBrush(Color.FromArgb(a.A, R, G, B));
		}


		/// <summary>
		/// Draws ticks, alternating slot backgrounds, stacked labels and the title, starting at
		/// ScrollPosition and wrapping round the category list until the plot width is filled or
		/// the list has gone all the way round.
		/// </summary>
		internal void Draw(MetaGraphics canvas, RectangleF rect, Color backColor, IChartDataModel dataModel)
		{
			if(this.Placement==AxisProperties.AxisPlacementEnum.None)
				return;
			if(labelFont==null)
				return;

			Pen pn= new Pen(this.lineColor);

			int tall= 4;

			// Cached for DrawFirstCategory's separator line.
			this.categoryLevelCount= dataModel.CategoryLevelCount;

			// get coordinate of bottom start point
			//bottom point (exclude to be outside) of rectangle, always visible
			float bottom= rect.Bottom;

			// Create string format parameteres
			StringFormat centeredText= new StringFormat();
			centeredText.Alignment= StringAlignment.Center;
			StringFormat trimmedText= new StringFormat();
			trimmedText.Alignment= StringAlignment.Center;
			trimmedText.Trimming= StringTrimming.EllipsisCharacter;
			trimmedText.FormatFlags= StringFormatFlags.NoWrap;

			// format for the first category of each level
			this.firstCategoryFormat.Alignment= firstCategoryVertically? StringAlignment.Far: StringAlignment.Center;
			this.firstCategoryFormat.LineAlignment= firstCategoryVertically? StringAlignment.Center: StringAlignment.Near;

			Brush labelBrush= new SolidBrush(this.labelColor);
			Brush oddBrush= this.BlendColors(backColor, 1);
			Brush evenBrush= this.BlendColors(backColor, this.EvenBackColorFade);

			// Draw bottom horizontal line
			canvas.DrawLine(pn, rect.Left, bottom, rect.Right, bottom);
			

			//x axis labels has one sub label
			float halfLabelHeight= this.labelFont.Height * 0.5f;
			//one sub label


			int[] catend= new int[dataModel.CategoryLevelCount];

			this.VisibleCategory= dataModel.CategoryCount;

			int Index= 0;
			int idxcat= this.scrollPosition;

			// Ticks and labels sit at the centre of each slot.
			float curX= rect.Left+(int)(0.5f*distance);
			Dictionary<string, string> attributes = new Dictionary<string, string>() { { "data-categoryindex", string.Empty } };
			// Runs at least once, so an empty rect still gets one category drawn.
			do
			{
				//draw point
				canvas.DrawLine(pn,curX, bottom, curX, bottom+tall);
            
				//fill backgrpund color of plot area
				canvas.FillRectangle(Index % 2 == 0 ? oddBrush : evenBrush, ((float)rect.Left + (float)Index * distance), (float)rect.Top, distance, rect.Height);

				//draw category level
				attributes["data-categoryindex"] = idxcat.ToString();
				// Groups this category's labels under its index for the region consumer.
				canvas.StartRegion("categoryLabel", attributes, true);
				for(int l= 0; l<dataModel.CategoryLevelCount; l++)
				{
					//check overlapping of last level category string
					string category= dataModel.GetCategory(dataModel.CategoryLevelCount-1-l, idxcat);

					// compute Y position
					float curY= bottom+tall;
					// Row 1 sits below the first-category block; each further row adds one label
					// line plus gap.
					if(l>0)
						curY+= this.firstCategoryHeight;
					if(l>1)
						curY+= (this.labelFont.Height+CAPTION_DISTANCE) * (l-1);

					// print first level text
					if(l==0)
						this.DrawFirstCategory(canvas, category, labelBrush, pn, curX, curY);

					else if(catend[l]<=idxcat)
					{
						int span= dataModel.GetCategorySpan((dataModel.CategoryLevelCount-l-1), idxcat, false);
						catend[l]= span;

						// Slots covered by the outer label; e.g. span 7 from index 4 gives 3,
						// width 2*distance, from this tick to the tick of its last slot.
						int labelSpan= span-idxcat;
						float labelWidth;
						
						// in case there is only one item in the category, we must draw it centered in the item.
						if(labelSpan<=1)
							labelWidth= this.distance;
						else
							labelWidth= (float) System.Math.Round(((labelSpan-1) * distance));

						// check that the label can fit into the chart
						if (labelWidth + curX - distance*0.5 > rect.Right)
						{
							// Adjust the label width so it fits within the plot area
							labelWidth = (float)System.Math.Floor(rect.Right - curX);
						}
						
						RectangleF textArea= new RectangleF(curX, curY, labelWidth, labelFont.Height * 2);

						float categoryTextWidth= canvas.MeasureString(category, this.labelFont,
							(int)textArea.Width, trimmedText).Width;
						
						// Adjust area for the first and the last label
						if(labelSpan<=1)
							textArea.X -= (int)(this.distance*0.5f);
			
						canvas.DrawString(category, this.labelFont, labelBrush, textArea, trimmedText);

						//draw overlap indicator
						if(labelSpan>1)
						{
							// adjust width for text centered markers
							categoryTextWidth= (textArea.Width-categoryTextWidth)*0.5f - 2;

							if(categoryTextWidth<2) categoryTextWidth=2;
							curY= (int)(curY + halfLabelHeight);
							canvas.DrawLine(pn, curX, curY-halfLabelHeight, curX, curY);
							canvas.DrawLine(pn, curX, curY, curX+categoryTextWidth, curY);
							canvas.DrawLine(pn, textArea.Right, curY-halfLabelHeight, textArea.Right, curY);
							canvas.DrawLine(pn, textArea.Right, curY, textArea.Right-categoryTextWidth, curY);
						}
					}
				}
				canvas.EndRegion();

				// compute next index
				Index++;
				if(this.VisibleCategory==0) break;
				// Wraps to 0 after the last category so scrolled charts continue from the start.
				idxcat= (idxcat+1) % this.VisibleCategory;

				// Stops after one full round so no category is drawn twice.
				if(idxcat==this.scrollPosition) break;

				// if reset index, reset spanning
				if(idxcat==0)
				{
					for(int i= 0; i<catend.Length; i++)
						catend[i]= 0;
				}


              curX+= distance;
			}
			while(curX<rect.Right);

			// From here on VisibleCategory holds how many slots were actually drawn.
			this.VisibleCategory= Index;

			// Clear resources
             
			if(labelBrush!=null)  labelBrush.Dispose();  
			if(oddBrush!=null)  oddBrush.Dispose();  
			if(evenBrush!=null)  evenBrush.Dispose(); 
			if(pn!=null) pn.Dispose();

			if(this.titleFont!=null && this.titlePlacement!= AxisProperties.AxisPlacementEnum.None)
			{
				StringFormat sf= new StringFormat();
				switch(titlePlacement)
				{
					case AxisProperties.AxisPlacementEnum.Middle: sf.Alignment= StringAlignment.Center; break;
					case AxisProperties.AxisPlacementEnum.Near: sf.Alignment= StringAlignment.Near; break;
					case AxisProperties.AxisPlacementEnum.Far: sf.Alignment= StringAlignment.Far; break;
				}


				// rect representing the area of the category axis title
				RectangleF titleRect= new RectangleF(rect.Left, 
					(float)(rect.Bottom+1
					+ this.firstCategoryHeight
					+ (dataModel.CategoryLevelCount-1) * (this.labelFont.Height+CAPTION_DISTANCE)),
					rect.Width,
					this.titleFont.Height+CAPTION_DISTANCE);


				canvas.DrawString(this.title, this.titleFont, new SolidBrush(this.titleColor), titleRect, sf);
			}
		}
	}
}
