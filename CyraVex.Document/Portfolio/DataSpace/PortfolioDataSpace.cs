/*
 * Builds the analysis data space for a portfolio project, then draws a density chart and writes a
 * cube layout from it. The constructor creates one measure space per criterion and per model; each
 * model gets reference, range and classification columns whose formula text is generated here.
 * GenerateDensityChart counts data rows per strategic field and draws each model as nested
 * rectangles, one split per dimension, in an oblique projection. It registers hit areas with a
 * per-call event manager. GenerateCubePerspective writes XML views for the same criteria and
 * models. The bookmark arrays hold the current path through the dimensions during recursion and
 * are shared by the formula builder and the chart code.
 */
using System.Collections.Generic;
using System.Drawing;
using System.Text;
using System.Xml;
using System;

using CyraVex.Types.Data;
using CyraVex.Document.Template.Portfolio;
using CyraVex.DataEngine;
using CyraVex.Rendering;

using Dimension = CyraVex.Document.Template.Portfolio.Dimension;

namespace CyraVex.Document.Portfolio.DataSpace
{
	public class PortfolioDataSpace : PortfolioMetaDataSpace
	{
		//======================================================================
		// Chart drawing section
		//======================================================================
		public delegate string PortfolioResourceDelagate ( string resourceId );
		/// <summary>
		/// Used to turn the RES_ resource identifiers into display text; with no handler attached,
		/// the identifier itself is drawn.
		/// </summary>
		public event PortfolioResourceDelagate Resource;
		/// <summary>
		/// Shear factor of the oblique projection: a point h pixels above the origin moves alpha*h
		/// pixels to the right.
		/// </summary>
		private float alpha = 1.0f;
		/// <summary>
		/// Negative inflation used to shrink outer slices by 16 pixels on each side, leaving gaps
		/// between them.
		/// </summary>
		private const int SLICE_GAP = -16;
		private const int AXIS_LABEL_GAP = 24;
		/// <summary>
		/// Draws one leaf cell for the strategic field found at the current bookmark path; offsetX
		/// and offsetY are the bottom-left corner of the enclosing rectangle, which is the origin
		/// of the shear.
		/// </summary>
		private void DrawSquare ( MetaGraphics canvas, Model model, RectangleF rect, float offsetX, float offsetY )
		{
			// Maps x to x - alpha*y + offsetX and y to y + offsetY, so with alpha 1 a corner 10
			// pixels above the origin shifts 10 pixels right and the rectangle becomes a
			// parallelogram.
			System.Drawing.Drawing2D.Matrix mtx = new System.Drawing.Drawing2D.Matrix ( 1, 0, -alpha, 1, offsetX, offsetY );
			// Corners are taken relative to the origin first, because the matrix adds the offsets
			// back after shearing.
			PointF[] pts = new PointF [] 
							{ 
							new PointF ( rect.Left - offsetX, rect.Top - offsetY ),
							new PointF ( rect.Right - offsetX, rect.Top - offsetY ),
							new PointF ( rect.Right - offsetX, rect.Bottom - offsetY ),
							new PointF ( rect.Left - offsetX, rect.Bottom - offsetY )
							};
			mtx.TransformPoints ( pts );
			// bookmarkRange holds the range index per dimension that SplitDimension has set on the
			// way down, so this finds the field for exactly this cell.
			Field f = model.GetStrategicField ( bookmarkDimension, bookmarkRange );
			if (eventManager != null)
			{
				// Registers the sheared outline, not the original rectangle, so hit testing
				// matches what is drawn.
				eventManager.AddStrategicField ( new ChartElement ( pts , f.Id)  );
			}
			// A selected field uses the system highlight colour instead of its own background.
			SolidBrush brush = new SolidBrush ( Color.FromArgb ( alphaChannelStrategicField, GetFieldBackColor ( f ) ) );
			canvas.FillPolygon ( brush, pts );
			brush.Dispose ();
			Pen border = new Pen (Color.FromArgb(255,Color.Black));
			canvas.DrawPolygon ( border, pts );
			border.Dispose ();
			brush = new SolidBrush ( GetFieldForeColor ( f ) );
			canvas.DrawString ( f.Text, fontStrategicField, brush, pts [ 0 ] );
			brush.Dispose ();
			if ( ShowDensityInfo  )
			{
				//calculation of density
				int dependence = 0;
				int temp = 1;
				// Turns the bookmark path into a mixed-radix index, with the first dimension as
				// the lowest digit. With range counts 3, 2, 4 and path 2, 1, 3 it gives 2 + 1*3 +
				// 3*6 = 23.
				for ( int i1 = 0 ; i1 < model.Dimensions.Count ; i1++ )
				{
					int k = model.Dimensions [ i1 ].Ranges.Count;
					dependence += bookmarkRange [ i1 ] * temp;
					temp *= k;
				}
				//density information
				float max = maximalDensity;
				// Guards the division below when no row matched any field.
				if ( max == 0 )
					max=1;
				// Reads the count that GenerateDensityChart stored under that index.
				double density = densityTable [ dependence ];
				// Bar height always scales against the fullest cell, whatever DensityInfo says.
				float relative = (float)(density / max);
				PointF pos = new PointF ( pts [ 2 ].X + 4, pts [ 2 ].Y - ( fontStrategicDensity.Height + 2 ) );
				// Only the printed percentage follows DensityInfo. With count 5, maximum 10 and
				// total 40, total mode prints "5 (12.5%)" and maximal mode "5 (50%)".
				max = DensityInfo == DensityInfoEnum.UsingMaximalPortfolio ? maximalDensity : totalDensity;
				if ( max == 0 )
					max=1;
				double percent = (double)density / max ;
				canvas.DrawString ( density.ToString () + percent.ToString ( " (#0.#%)" ), fontStrategicDensity, Brushes.Black, pos, numberFormat );
				// A cell holding the maximal count gets a bar three quarters of the cell height.
				float barHeight = rect.Height * 0.75f * relative;
				if(ShowBars)
				if ( relative > 0.0f )
				{
					Color colorShadow = Color.Black;
					float dx = 20;
					float dy = rect.Height * 0.4f;
					// The six points trace a bar standing on the lower-left corner of the cell, dx
					// wide and extended by dy both right and up, to suggest depth.
					PointF[] barPts = new PointF [6];
					barPts [ 0 ] = pts [ 3 ];
					barPts [ 0 ].Y -= barHeight;
					barPts [ 1 ] = barPts [ 0 ];
					barPts [ 1 ].X += dx;
					barPts [ 2 ] = barPts [ 1 ];
					barPts [ 2 ].Y += barHeight;
					barPts [ 3 ] = barPts [ 2 ];
					barPts [ 3 ].X += dy;
					barPts [ 3 ].Y -= dy;
					barPts [ 4 ] = barPts [ 3 ];
					barPts [ 4 ].Y -= barHeight;
					barPts [ 5 ] = barPts [ 4 ];
					barPts [ 5 ].X -= dx;
					brush = new SolidBrush ( Color.FromArgb ( 40, colorShadow ) );
					// The shadow face is drawn first, then the dark front face, then the
					// translucent outline and top, so later fills sit on top.
					canvas.FillRectangle ( brush, barPts [ 0 ].X + dy, barPts [ 0 ].Y - dy, dx, barHeight );
					brush.Dispose ();
					brush = new SolidBrush ( Color.FromArgb ( 200, colorShadow ) );
					canvas.FillRectangle ( brush, barPts [ 0 ].X, barPts [ 0 ].Y, dx, barHeight );
					brush.Dispose ();
					brush = new SolidBrush ( Color.FromArgb ( 80, colorShadow ) );
					canvas.FillPolygon ( brush, barPts );
					PointF[] pp = new PointF [] { barPts [ 0 ], barPts [ 1 ], barPts [ 4 ], barPts [ 5 ] };
					canvas.FillPolygon ( brush, pp );
					brush.Dispose ();
				}
			}
		}

		/// <summary>
		/// Recursively slices rect, one dimension per level, starting from the last dimension index
		/// and ending at dimension 0, where each slice becomes a drawn cell.
		/// </summary>
		private void SplitDimension ( MetaGraphics canvas, Model model, int dimensionNumber, RectangleF rect )
		{
			int dimensionAll = model.Dimensions.Count - 1;
			int dimension = dimensionAll - dimensionNumber;
			// serieSequence swaps dimensions 0 and 1 and leaves the rest in place, so the model's
			// first dimension is split horizontally at the innermost levels.
			int sequence = serieSequence [ dimension ];
			Dimension currentDimension = model.Dimensions [ sequence ];
			// Records the path taken so far; DrawSquare reads it through GetStrategicField once
			// the innermost level is reached.
			bookmarkDimension [ sequence ] = currentDimension.Criterion.Id;
			float dx = 0;
			float dy = 0;
			// Even levels stack slices vertically and odd levels place them side by side. Level 1
			// keeps rect.Height*alpha of width free so the sheared cells still fit inside rect.
			if ( dimension % 2 == 0 )
				dy = rect.Height / currentDimension.Ranges.Count;
			else
			 if ( dimension < 2 )
				 dx = ( rect.Width - rect.Height * alpha ) / currentDimension.Ranges.Count;
				else
					dx = rect.Width / currentDimension.Ranges.Count;
			float sx = rect.Left;
			float sy = rect.Bottom;
			// A horizontal split keeps the full height, and a vertical one keeps the full width
			// below.
			float h = dy == 0 ? rect.Height : dy;
			for ( int i1 = 0 ; i1 < currentDimension.Ranges.Count ; i1++ )
			{
				bookmarkRange [ sequence ]=i1;
				// Slices stack upward from the bottom edge: with height 300 and 3 ranges, slice 0
				// spans y 200-300 of the rectangle and slice 2 spans 0-100.
				RectangleF subRectangle = new RectangleF ( sx + i1 * dx, sy - h - i1 * dy, dx == 0 ? rect.Width : dx, h );
				// At the innermost level every cell is sheared about the same parent corner, so
				// the cells together form one parallelogram.
				if ( dimensionAll == dimensionNumber )
					DrawSquare ( canvas, model, subRectangle, sx, sy );
				else
				{
					// Only the outer levels get gaps; the inner two levels touch, so their cells
					// form a continuous block.
					if ( dimension > 1 )
					{
						if ( dimension % 2 == 0 )
							subRectangle.Inflate ( 0, SLICE_GAP );
						else
							subRectangle.Inflate ( SLICE_GAP, 0 );
					}
					SplitDimension ( canvas, model, dimensionNumber + 1, subRectangle );
				}
			}
		}
		/// <summary>
		/// Axis vectors filled by SplitAxis: index 0 is the sheared depth direction, 1 the
		/// horizontal extent and 2 the vertical extent.
		/// </summary>
		private float[] vectX = new float[3];
		private float[] vectY = new float[3];
		private System.Drawing.StringFormat numberFormat = new System.Drawing.StringFormat();
		/// <summary>
		/// Filled arrow head at the origin pointing along +x, 12 pixels long and 12 wide.
		/// </summary>
		private PointF[] arrowPoints = new PointF [] { new PointF ( 0, 0 ), new PointF ( -12, 6 ), new PointF ( -12, -6 ) };
		private int[] serieSequence = new int [] { 1, 0, 2, 3, 4, 5, 6, 7, 8, 9 };
		/// <summary>
		/// Draws an axis with an arrow head in the current transform; the translation is undone so
		/// the caller's transform is unchanged.
		/// </summary>
		private void DrawArrow ( MetaGraphics canvas, int axisSize )
		{
			Pen axisPen = new Pen ( Brushes.Black, 2 );
			canvas.DrawLine ( axisPen, 0, 0, axisSize, 0 );
			canvas.TranslateTransform ( axisSize, 0 );
			canvas.FillPolygon ( Brushes.Black, arrowPoints );
			canvas.TranslateTransform ( -axisSize, 0 );
		}
		/// <summary>
		/// Draws the translucent wall at the bottom-left of rect. With frontWall set it also draws
		/// the three labelled axes; without it, only the back wall is drawn.
		/// </summary>
		private void DrawAxis ( MetaGraphics canvas, Model model, RectangleF rect, bool frontWall )
		{
			float sx = rect.Left;
			float sy = rect.Bottom;
			canvas.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.AntiAlias;
			canvas.TranslateTransform ( sx, sy );
			SolidBrush brush = new SolidBrush ( Color.FromArgb ( 30, Color.RoyalBlue ) );
			// Wall parallelogram spanned by the depth vector and the vertical vector; y values are
			// negated because screen y grows downward.
			PointF[] pts = new PointF [] { new PointF ( 0, 0 ), 
											new PointF ( vectX [0], -vectY [0] ),
											new PointF ( vectX [0], -vectY [0] - vectY [2] ) ,
											new PointF ( 0, -vectY [2] )	 
										 };
			// The front wall is the same shape shifted right by the horizontal extent.
			if(frontWall)
				canvas.TranslateTransform ( vectX [ 1 ], 0 );
			canvas.FillPolygon ( brush, pts );
			brush.Dispose ();
			if ( frontWall )
			{
				canvas.TranslateTransform ( -vectX [ 1 ], 0 );
				canvas.DrawString ( model.Dimensions [ serieSequence [ 1 ] ].Criterion.Name, fontStrategicField, Brushes.Black, new PointF ( AXIS_LABEL_GAP, 0 ) );
				DrawArrow ( canvas, (int)vectX [ 1 ] );
				// After -90 degrees the axis runs upward for the vertical dimension.
				canvas.RotateTransform ( -90 );
				canvas.DrawString ( model.Dimensions [ serieSequence [ 2 ] ].Criterion.Name, fontStrategicField, Brushes.Black, new PointF ( AXIS_LABEL_GAP, -fontStrategicField.Height - 2 ) );
				DrawArrow ( canvas, (int)vectY [ 2 ] );
				// Adding 90 minus the depth angle leaves a total rotation of minus the depth
				// angle, so the third axis follows the shear direction.
				canvas.RotateTransform ( (float)( 90 - Math.Atan ( vectY [ 0 ] / vectX [ 0 ] ) * 180.0d / Math.PI ) );
				canvas.DrawString ( model.Dimensions [ serieSequence [ 0 ] ].Criterion.Name, fontStrategicField, Brushes.Black, new PointF ( AXIS_LABEL_GAP, -fontStrategicField.Height - 2 ) );
				DrawArrow ( canvas, (int)Math.Sqrt ( vectX [ 0 ] * vectX [ 0 ] + vectY [ 0 ] * vectY [ 0 ] ) );
			}
			// Clears every transform applied here so later drawing starts from identity.
			canvas.ResetTransform ();
			canvas.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.Default;
		}
		/// <summary>
		/// Walks the same nesting as SplitDimension but only to measure: outer slices are recursed
		/// into, and the lowest three levels fill vectX and vectY before DrawAxis runs for every
		/// innermost block.
		/// </summary>
		private void SplitAxis ( MetaGraphics canvas, Model model, int dimensionNumber, RectangleF rect, bool frontWall )
		{
			int dimension = model.Dimensions.Count - 1 - dimensionNumber;
			// Indexes the model's dimensions directly, without serieSequence.
			Dimension currentDimension = model.Dimensions [ dimension ];
			float dx = 0;
			float dy = 0;

			if ( dimension % 2 == 0 )
				dy = rect.Height / currentDimension.Ranges.Count;
			else
				if ( dimension < 2 )
					dx = ( rect.Width - rect.Height * alpha ) / currentDimension.Ranges.Count;
				else
					dx = rect.Width / currentDimension.Ranges.Count;

			float sx = rect.Left;
			float sy = rect.Bottom;
			float h = dy == 0 ? rect.Height : dy;
			if ( dimension > 2 )
			{
				for ( int i1 = 0 ; i1 < currentDimension.Ranges.Count ; i1++ )
				{
					RectangleF subRectangle = new RectangleF ( sx + i1 * dx, sy - h - i1 * dy, dx == 0 ? rect.Width : dx, h );
					if ( dimension > 1 )
					{
						if ( dimension % 2 == 0 )
							subRectangle.Inflate ( 0, SLICE_GAP );
						else
							subRectangle.Inflate ( SLICE_GAP, 0 );
					}
					SplitAxis ( canvas, model, dimensionNumber + 1, subRectangle , frontWall );
				}
				return;
			}
			switch ( dimension )
			{
				case 2:
					vectX [ 2 ] = 0;
					vectY [ 2 ] = dy * ( currentDimension.Ranges.Count - 1 );
					rect = new RectangleF ( sx, sy - dy, rect.Width, dy );
					break;
				case 1:
					// Subtracting -32 adds 32, so the horizontal axis runs 32 pixels past the last
					// column of cells.
					vectX [ 1 ] = dx * currentDimension.Ranges.Count - - 32;
					vectY [ 1 ] = 0;
					// Shrinks the rectangle by 16 pixels at top and bottom before the depth level
					// uses its height.
					rect.Inflate ( 0, -16 );
					break;
				case 0:
					// The depth vector matches the shear: a height of 80 with alpha 1 gives the
					// vector (80, 80).
					vectX [ 0 ] = rect.Height * alpha;
					vectY [ 0 ] = rect.Height;
					break;
			}
			if ( dimension > 0 )
			{
				SplitAxis ( canvas, model, dimensionNumber + 1, rect, frontWall );
				return;
			}
			DrawAxis ( canvas, model, rect, frontWall );
		}
		/// <summary>
		/// Sizes the chart so each innermost cell is at least 44 by 28 pixels, then scales back up
		/// and centres the result inside rect.
		/// </summary>
		private Rectangle ComputeChartArea ( Model model, Rectangle rect )
		{
			const int STEP_HOR = 44;
			const int STEP_VER = 28;
			// Leaves a 24-pixel margin left and right and 8 pixels top and bottom.
			rect.Inflate ( -24, -8 );
			Rectangle chartRect = rect;

			// Divides out each dimension's range count, alternating height and width in
			// serieSequence order, to get the size of one cell. With 752x584 and counts 3, 2, 4
			// this gives 584/2 = 292, then 752/3 = 250, then 292/4 = 73, so the cell is 250x73.
			for ( int k = 0 ; k < model.Dimensions.Count ; k++ )
			{
				int ranges = model.Dimensions [ serieSequence [ k ] ].Ranges.Count;
				if ( k % 2 == 0 )
					chartRect.Height = chartRect.Height / ranges;
				else
					chartRect.Width = chartRect.Width / ranges;
			}
			if ( chartRect.Height < STEP_VER )
				chartRect.Height = STEP_VER;
			if ( chartRect.Width < STEP_HOR )
				chartRect.Width = STEP_HOR;

			// Cells taller than about 0.57 of their width are flattened to 0.6 of the width, which
			// keeps room for the sheared depth.
			if ( chartRect.Height * 1.75 > chartRect.Width )
			{
				chartRect.Height = (int)(chartRect.Width*0.6);
			}

			// Multiplies back in the same order: 73*2*4 = 584 high and 250*3 = 750 wide. Integer
			// division earlier can make the result smaller than the margin box.
			for ( int k = 0 ; k < model.Dimensions.Count ; k++ )
			{
				int ranges = model.Dimensions [ serieSequence [ k ] ].Ranges.Count;
				if ( k % 2 == 0 )
					chartRect.Height *= ranges;
				else
					chartRect.Width *= ranges;
			}
			// Centring uses half of the space left over, which is 1 pixel in the example above.
			rect.X += (int)( ( rect.Width - chartRect.Width ) * 0.5 );
			rect.Y += (int)( ( rect.Height - chartRect.Height ) * 0.5 );

			rect.Height = chartRect.Height;
			rect.Width = chartRect.Width;
			return rect;
		}

		//======================================================================
		// Density calculation section
		//======================================================================
		private int[] densityTable;//frequencies set
		private int totalDensity; //total visible criterion
		/// <summary>
		/// Largest single count, used to scale bars and, in maximal mode, percentages.
		/// </summary>
		private int maximalDensity;//maximal density in any pocket
		/// <summary>
		/// Set only while GenerateDensityChart is drawing; DrawSquare registers hit areas through
		/// it when it is set.
		/// </summary>
		private PortfolioChartEventManager eventManager;
		private Font fontStrategicField = new Font ( "Arial", 12, FontStyle.Bold );
		private Font fontStrategicDensity = new Font ( "Tahoma", 10, FontStyle.Bold );
		/// <summary>
		/// Opacity of cell backgrounds, out of 255.
		/// </summary>
		private int alphaChannelStrategicField = 220;
		public bool ShowBars = true;
		public bool ShowDensityInfo = true;
		public enum DensityInfoEnum
		{
			UsingMaximalPortfolio,
			UsingTotalPortfolio
		}
		/// <summary>
		/// Chooses whether printed percentages are against the largest cell or against all counted
		/// rows.
		/// </summary>
		public PortfolioDataSpace.DensityInfoEnum DensityInfo = DensityInfoEnum.UsingTotalPortfolio;
		/// <summary>
		/// A field counts as selected only when the attribute collection exists and has an entry
		/// for its id with Selected set.
		/// </summary>
		private bool IsSelected(Field field)
		{
			return ElementsAttribs!=null && ElementsAttribs.Contains ( field.Id ) && ElementsAttribs[field.Id].Selected;
		}
		private Color GetFieldForeColor ( Field field )
		{
			return IsSelected ( field ) ? SystemColors.HighlightText : field.Color;
		}
		private Color GetFieldBackColor ( Field field )
		{
			return IsSelected ( field ) ? SystemColors.Highlight : field.BackgroundColor;
		}
		Color[] colorTable = new Color [] { Color.Tomato, Color.ForestGreen, Color.Gold };
		/// <summary>
		/// Generate density chart and fill set of portfolio elements events.
		/// </summary>
		public PortfolioChartEventManager GenerateDensityChart ( MetaGraphics canvas, Rectangle rect, string modelId )
		{
			// An empty id or an id that is not in the project leads to the unknown-model message
			// below.
			Model model = !string.IsNullOrEmpty ( modelId ) && portfolioProject.Models.Contains(modelId) ? portfolioProject.Models [ modelId ] : null;

			MeasureSpace modelMeasure = null;
			for ( int i1 = 0 ; i1 < LoadedMeasures ; i1++ )
			{
				if ( Measures [ i1 ].Name == modelId )
				{
					modelMeasure = Measures [ i1 ];
					break;
				}
			}
			// The classification column is named "C" plus the model id, and it counts only if it
			// belongs to this model's measure.
			int modelColumnIndex = ConvertNameToIndex ( "C" + modelId );
			ColumnBase modelColumn = null;
			if ( modelColumnIndex >= 0 )
			{
				modelColumn = Columns [ modelColumnIndex ];
				if ( modelColumn.Space != modelMeasure )
					modelColumn = null;
			}
			string[] modelData = modelColumn == null ? null : modelColumn.stringData;

			numberFormat.Alignment = StringAlignment.Far;
			canvas.FillRectangle ( Brushes.White, rect );

			if ( model == null || modelMeasure == null || modelColumn == null )
			{
				canvas.DrawString ( Resource==null ? RES_UNKNOWN_MODEL : Resource(RES_UNKNOWN_MODEL), fontStrategicField, Brushes.Red, 0, 10 );
				return null;
			}

			if ( model.Dimensions.Count <= 2 )
			{
				canvas.DrawString ( Resource==null ? RES_INVALID_CARDINALITY : Resource(RES_INVALID_CARDINALITY), fontStrategicField, Brushes.Blue, 0, 10 );
				return null;
			}

			int mulSize = 1;
			foreach ( Dimension item in model.Dimensions )
				mulSize *= item.Ranges.Count;
			densityTable = new int [ mulSize ];

			// Maps each distinct field text to the position of its first field; a null text counts
			// as empty. Later fields with the same text keep a count of zero.
			Dictionary<string, int> itemValueLookup = new Dictionary<string, int> ( );
			for ( int i1 = 0 ; i1 < model.StrategicFields.Count ; i1++ )
			{
				Field f = model.StrategicFields [ i1 ];
				string fieldText = f.Text == null ? string.Empty : f.Text;
				if ( !itemValueLookup.ContainsKey ( fieldText ) )
					itemValueLookup.Add ( fieldText, i1 );
			}
			totalDensity = 0;
			maximalDensity = 0;
			// Counts rows whose classification value equals the field text; only the first
			// EnabledRows entries of the column are read.
			foreach ( KeyValuePair<string, int> i1 in itemValueLookup )
			{
				string valueString = i1.Key;
				int sequence = i1.Value;
				int sample = 0;
				for ( int j = 0 ; j < modelMeasure.EnabledRows ; j++ )
					if ( modelData [ j ] == valueString )
						sample++;
				densityTable [ sequence ] = sample;
				totalDensity += sample;
				if ( maximalDensity < sample )
					maximalDensity = sample;
			}
			// Fresh bookmark arrays sized for this model; SplitDimension fills them during
			// drawing.
			bookmarkDimension = new string [ model.Dimensions.Count ];
			bookmarkRange = new int [ model.Dimensions.Count ];

			rect = ComputeChartArea ( model, rect );

			PortfolioChartEventManager manager = new PortfolioChartEventManager ();
			// The manager stays attached only for the duration of drawing and is cleared before
			// returning, so DrawSquare does not record elements outside a chart call.
			eventManager = manager;
			SplitAxis ( canvas, model, 0, rect, false );
			SplitDimension ( canvas, model, 0, rect );
			SplitAxis ( canvas, model, 0, rect, true );

			eventManager = null;
			return manager;
		}
		/// <summary>
		/// Element attribute collectio
		/// </summary>
		public PortfolioChartElementAttribs.AttribsCollection ElementsAttribs;
		//======================================================================
		// Prespective building section
		//======================================================================
		private const int BLACK_WHITE_TRESHOLD = 564;
		/// <summary>
		/// Flag values written one per P element by WriteHighlite, paired by index with
		/// HighlightValues.
		/// </summary>
		private int[] HighliteFlags = new int []{-54742,-256,-16733696,-1,-1,0,0,0};
		private double[] HighlightValues = new double[] { 0, 1, 0, 0, 0, 0, 0, 0 };
		/// <summary>
		/// Colour per criterion nesting level, read by GenerateColumn.
		/// </summary>
		private Color[] LevelColors = new Color []{
						 Color.FromArgb ( 42, 42, 255 )
						,Color.FromArgb ( 112, 42, 255 )
						,Color.FromArgb ( 184, 42, 255 )
						,Color.FromArgb ( 255, 42, 255 )
						,Color.FromArgb ( 255, 42, 184 )
						,Color.FromArgb ( 255, 42, 112 )
						,Color.FromArgb ( 255, 42, 42 )
						,Color.FromArgb ( 255, 112, 42 )
						,Color.FromArgb ( 255, 184, 42 )
						,Color.FromArgb ( 255, 255, 42 )
						,Color.FromArgb ( 184, 255, 42 )
						,Color.FromArgb ( 112, 255, 42 )
						,Color.FromArgb ( 42, 255, 42 )
						,Color.FromArgb ( 42, 255, 112 )
						,Color.FromArgb ( 42, 255, 184 )
						,Color.FromArgb ( 42, 255, 255 )
						,Color.FromArgb ( 42, 184, 255 )
						,Color.FromArgb ( 42, 112, 255 )
					};

		#region xml prespective tags
		private const string XML_CUBE_LAYOUT = "CubeLayout";
		private const string XML_CUBE_VERSION = "Version";
		private const string XML_CUBE_SPACE = "CubeSpace";

		private const string XML_ATTRIB_NAME = "Name";
		private const string XML_ATTRIB_VERSION = "Version";
		private const string XML_ATTRIB_SUMMARY = "Summary";
		private const string XML_ATTRIB_MEASUREPLACE = "MeasureInColumns";
		private const string XML_ATTRIB_DOCUMENTVIEW = "View";
		private const string XML_ATTRIB_ORDER = "Order";
		private const string XML_ATTRIB_ORDERHIDDEN = "OrderHidden";

		private const string XML_LAYOUT_HORIZONTAL = "Horizontal";
		private const string XML_LAYOUT_VERTICAL = "Vertical";
		private const string XML_LAYOUT_MEASURE = "Measure";
		private const string XML_LAYOUT_AVAILABLE = "Available";
		private const string XML_LAYOUT_HIDDEN = "Hidden"; 

		private const string XML_CUBECOLUMN = "CubeColumn";
		private const string XML_ATTRIB_ID = "Id";
		private const string XML_ATTRIB_STATUS = "Status";
		private const string XML_ATTRIB_SPACE = "Space";
		private const string XML_ATTRIB_CAPTION = "Caption";
		private const string XML_ATTRIB_FORMAT = "Format";
		private const string XML_ATTRIB_WIDTH = "Width";
		private const string XML_ATTRIB_COLOR1 = "Color1";
		private const string XML_ATTRIB_COLOR2 = "Color2";
		private const string XML_ATTRIB_COLORF = "ColorF";
		private const string XML_ATTRIB_AGGREGATE = "Aggregate";
		private const string XML_ATTRIB_DESCRIPTION = "Description";
		private const string XML_ATTRIB_LEVEL = "Lvl";
		private const string XML_ATTRIB_EXPANDSTATE = "Exp";

		private const string XML_HIGHLIGHT = "Highlight";
		private const string XML_ATTRIB_TYPE = "Type";
		private const string XML_ATTRIB_SCHEME = "Scheme";
		private const string XML_ATTRIB_NUMBER = "Number";
		private const string XML_ATTRIB_FLAG = "Flag";
		private const string XML_ATTRIB_VALUE = "Value";
		#endregion
		/// <summary>
		/// Writes a Highlight element with children P0 to P7 built from the two parallel arrays.
		/// Nothing is written for a criterion without children or of Quantity type.
		/// </summary>
		private void WriteHighlite ( XmlWriter xml, Criterion criterion, int level )
		{
			if ( criterion.Criteria.Count == 0 )
				return;
			if ( criterion.TheType == Criterion.CriterionType.Quantity )
				return;
			xml.WriteStartElement ( XML_HIGHLIGHT );
			xml.WriteAttributeString ( XML_ATTRIB_TYPE, "2" );
			xml.WriteAttributeString ( XML_ATTRIB_SCHEME, "1" );
			xml.WriteAttributeString ( XML_ATTRIB_NUMBER, "3" );
			for ( int k = 0 ; k < HighliteFlags.Length ; k++ )
			{
				xml.WriteStartElement ( "P" + k.ToString () );
				xml.WriteAttributeString ( XML_ATTRIB_FLAG, HighliteFlags [ k ].ToString () );
				xml.WriteAttributeString ( XML_ATTRIB_VALUE, XmlConvert.ToString ( HighlightValues [ k ] ) );
				xml.WriteFullEndElement ();
			}
			xml.WriteFullEndElement ();
		}
		/// <summary>
		/// Resolves Inherited by walking up the parent chain; reaching a null criterion yields
		/// Collapsed.
		/// </summary>
		private Criterion.CtiterionInitialState GetInitialState ( Criterion criterion )
		{
			if ( criterion == null )
				return Criterion.CtiterionInitialState.Collapsed;
			return criterion.InitialState == Criterion.CtiterionInitialState.Inherited ? GetInitialState ( criterion.ParentCriterion ) : criterion.InitialState;
		}

		/// <summary>
		/// Writes one CubeColumn for the criterion, then recurses into its children with level + 1,
		/// so columns come out in pre-order.
		/// </summary>
		private void GenerateColumn ( XmlWriter xml, Criterion criterion, int level )
		{
			xml.WriteStartElement ( XML_CUBECOLUMN );
			xml.WriteAttributeString ( XML_ATTRIB_ID, criterion.Id );
			Criterion.CriterionType type = criterion.TheType;
			// Quantity criteria and leaf criteria get a number format; other parent criteria use
			// the "P1" format.
			if ( type == Criterion.CriterionType.Quantity )
				xml.WriteAttributeString ( XML_ATTRIB_FORMAT, "#,#0.##" );
			else
				if ( criterion.Criteria.Count > 0 )
					xml.WriteAttributeString ( XML_ATTRIB_FORMAT, "P1" );
				else
					xml.WriteAttributeString ( XML_ATTRIB_FORMAT, "#,#0.##" );

			xml.WriteAttributeString ( XML_ATTRIB_WIDTH, "150" );
			// The shifted length keeps the dividend positive for small levels, so the table is
			// walked backward: with 18 colours, level 0 maps to index 0, level 1 to 17 and level 2
			// to 16.
			int colorIndex =  ( ( LevelColors.Length << 8 ) - level ) % LevelColors.Length;
			Color baseColor = LevelColors [ colorIndex ];
			// Weighted brightness with green counted twice; above the threshold text is black,
			// otherwise white. The first colour scores 42 + 84 + 255 = 381, so its text is white.
			Color contrastColor = (baseColor.R+baseColor.G*2+baseColor.B) > BLACK_WHITE_TRESHOLD ? Color.Black : Color.White;
			xml.WriteAttributeString ( XML_ATTRIB_COLOR1, ColorTranslator.ToHtml ( baseColor ) );
			xml.WriteAttributeString ( XML_ATTRIB_COLOR2, ColorTranslator.ToHtml ( baseColor ) );
			xml.WriteAttributeString ( XML_ATTRIB_COLORF, ColorTranslator.ToHtml ( contrastColor ) );
			xml.WriteAttributeString ( XML_ATTRIB_AGGREGATE, "0" );
			// Level and expand state are written for parents and for any nested column, not for a
			// top-level leaf.
			if ( criterion.Criteria.Count > 0 || level > 0 )
			{
				xml.WriteAttributeString ( XML_ATTRIB_LEVEL, level.ToString () );
				xml.WriteAttributeString ( XML_ATTRIB_EXPANDSTATE, ( (int)GetInitialState ( criterion ) ).ToString () );
			}
			if ( type == Criterion.CriterionType.Quantity )
				WriteHighlite ( xml, criterion, level );
			xml.WriteFullEndElement ();
			foreach(Criterion item in criterion.Criteria)
			{
				GenerateColumn ( xml, item, level+1 );
			}
		}
		/// <summary>
		/// Writes a plain CubeColumn for a fixed column id, using the same colour a level-1
		/// criterion would get.
		/// </summary>
		private void GenerateColumn ( XmlWriter xml, string columnId )
		{
			xml.WriteStartElement ( XML_CUBECOLUMN );
			xml.WriteAttributeString ( XML_ATTRIB_ID, columnId );
			xml.WriteAttributeString ( XML_ATTRIB_FORMAT, string.Empty );
			xml.WriteAttributeString ( XML_ATTRIB_WIDTH, "240" );
			Color baseColor = LevelColors [ ( ( LevelColors.Length << 8 ) - 1 ) % LevelColors.Length ];
			Color contrastColor = (baseColor.R + baseColor.G * 2 + baseColor.B) > BLACK_WHITE_TRESHOLD ? Color.Black : Color.White;
			xml.WriteAttributeString ( XML_ATTRIB_COLOR1, ColorTranslator.ToHtml ( baseColor ) );
			xml.WriteAttributeString ( XML_ATTRIB_COLOR2, ColorTranslator.ToHtml ( baseColor ) );
			xml.WriteAttributeString ( XML_ATTRIB_COLORF, ColorTranslator.ToHtml ( contrastColor ) );
			xml.WriteAttributeString ( XML_ATTRIB_AGGREGATE, "0" );
			xml.WriteFullEndElement ();
		}
		/// <summary>
		/// Numbers the criterion and its descendants in pre-order as C0, C1 and so on, and returns
		/// the next unused number. A root with children a (which has a1) and b writes C0 root, C1
		/// a, C2 a1, C3 b and returns 4.
		/// </summary>
		private int WriteSequence ( XmlWriter xml, Criterion criterion, int sequence )
		{
			xml.WriteAttributeString ( "C" + sequence.ToString (), criterion.Id );
			sequence++;
			foreach ( Criterion item in criterion.Criteria )
			{
				sequence = WriteSequence ( xml, item, sequence );
			}
			return sequence;
		}
		/// <summary>
		/// Writes the columns and one CubeSpace for a criterion's measure "M"+id, with the
		/// portfolio level across, the date down and the whole criterion tree as measures.
		/// </summary>
		private void GenerateView ( XmlWriter xml, Criterion criterion )
		{
			GenerateColumn ( xml, "M" + criterion.Id + "Portfolio" );
			GenerateColumn ( xml, criterion, 0 );
			xml.WriteStartElement ( XML_CUBE_SPACE );
			xml.WriteAttributeString ( XML_CUBE_VERSION, "1" );
			xml.WriteAttributeString ( XML_ATTRIB_NAME, "M" + criterion.Id );
			xml.WriteAttributeString ( XML_ATTRIB_SUMMARY, "0" );
			xml.WriteAttributeString ( XML_ATTRIB_MEASUREPLACE, "0" );
			xml.WriteAttributeString ( XML_ATTRIB_DOCUMENTVIEW, "0" );
			xml.WriteStartElement ( XML_LAYOUT_HORIZONTAL );
			xml.WriteAttributeString ( "C0", "M" + criterion.Id + portfolioLevel.Name  );
			xml.WriteFullEndElement ();
			xml.WriteStartElement ( XML_LAYOUT_VERTICAL );
			xml.WriteAttributeString ( "C0", "M" + criterion.Id + portfolioDate.Name);
			xml.WriteFullEndElement ();
			xml.WriteStartElement ( XML_LAYOUT_MEASURE );
			WriteSequence ( xml, criterion, 0 );
			xml.WriteFullEndElement ();
			xml.WriteFullEndElement ();

		}
		/// <summary>
		/// Writes a CubeSpace for a model: measures C0 to Cn-1 are the per-dimension range columns
		/// and Cn is the classification column "C"+model id. Models without dimensions are skipped,
		/// as in BuildModel.
		/// </summary>
		private void GenerateView ( XmlWriter xml, Model model )
		{
			if ( model.Dimensions.Count <= 0 )
				return;
			xml.WriteStartElement ( XML_CUBE_SPACE );
			xml.WriteAttributeString ( XML_CUBE_VERSION, "1" );
			xml.WriteAttributeString ( XML_ATTRIB_NAME, model.Id );
			xml.WriteAttributeString ( XML_ATTRIB_SUMMARY, "0" );
			xml.WriteAttributeString ( XML_ATTRIB_MEASUREPLACE, "1" );
			xml.WriteAttributeString ( XML_ATTRIB_DOCUMENTVIEW, "0" );
			xml.WriteStartElement ( XML_LAYOUT_HORIZONTAL );
			xml.WriteAttributeString ( "C0", model.Id+portfolioLevel.Name );
			xml.WriteFullEndElement ();
			xml.WriteStartElement ( XML_LAYOUT_VERTICAL );
			xml.WriteAttributeString ( "C0", model.Id + portfolioDate.Name );
			xml.WriteFullEndElement ();
			
			xml.WriteStartElement ( XML_LAYOUT_MEASURE ); 
			for ( int i = 0 ; i < model.Dimensions.Count ; i++ )
			{
				Dimension dimension = model.Dimensions [ i ];				
				xml.WriteAttributeString ( "C" + i.ToString (), model.Id + dimension.Criterion.Id );
			}
			xml.WriteAttributeString ( "C" + model.Dimensions.Count.ToString (), "C" + model.Id );
			xml.WriteFullEndElement ();
			xml.WriteFullEndElement ();
		}

		/// <summary>
		/// Writes one CubeLayout holding every criterion view, then every model view. Returns false
		/// without writing when the writer is null.
		/// </summary>
		public override bool GenerateCubePerspective ( XmlWriter xml )
		{
			if ( xml == null )
				return false;
			xml.WriteStartElement ( XML_CUBE_LAYOUT );
			xml.WriteAttributeString ( XML_CUBE_VERSION, "1" );
			foreach ( Criterion item in portfolioProject.Criteria )
			{
				GenerateView ( xml, item );
			}
			foreach ( Model item in portfolioProject.Models )
			{
				GenerateView ( xml, item );
			}
			xml.WriteFullEndElement ();
			// Flushes so the caller sees the complete layout in the underlying output.
			xml.Flush ();
			return true;
		}

		//======================================================================
		// Internal data representation section
		//======================================================================
		public const string RES_UNKNOWN_MODEL = "pds.Unknown";
		public const string RES_INVALID_CARDINALITY = "pds.Cardinality";
		private string[] bookmarkDimension;
		private int[] bookmarkRange;

		/// <summary>
		/// Criterion measures are built before models because each model's reference columns point
		/// at "M"+criterion id. The dimensions and measure links are collected before them, and
		/// constants, versions and descriptions after.
		/// </summary>
		public PortfolioDataSpace ( PortfolioProject portfolio, PortfolioDocument.ParamsForm FormParameters ) : base ( portfolio )
		{
			BuildDimensions ( portfolio );
			foreach ( Criterion item in portfolio.Criteria )
			{
				BuildCriterion ( item );
			}
			CollectMeasureLink ();
			foreach ( Model item in portfolio.Models )
			{
				BuildModel ( item );
			}
			CollectConstants ();
			CollectVersions ();
			CollectDescriptions ();
			LoadScheme ( null as XmlReader );
		}

		public PortfolioDataSpace ( PortfolioProject portfolio ) : this ( portfolio, null )
		{
		}

		/// <summary>
		/// Emits a nested if-else chain over the sorted range limits. For limits 10 and 20 named A,
		/// B, C it yields "if (criterion &lt; 10) {A} else {if (criterion &lt; 20) {B} else {C}}";
		/// the last range has no test and catches the rest.
		/// </summary>
		private void BuildRangeFormula ( StringBuilder formula, int index, Range.RangeList ranges )
		{
			Range range = ranges[ index++ ];
			bool hasNext = index < ranges.Count;
			if ( hasNext )
			{
				// Limits are formatted with numberCulture so the decimal separator matches what
				// the formula parser expects.
				formula.Append ( "if (criterion < " ).Append ( range.Value.ToString(numberCulture) ).AppendLine ( ")" );
				formula.AppendLine ( "{" );
			}
			formula.Append ( "[Result]=@\"" ).Append ( range.Name ).AppendLine ( "\";" );
			if ( hasNext )
			{
				formula.AppendLine ( "} else {" );
				BuildRangeFormula ( formula, index, ranges );
				formula.AppendLine ( "}" );
			}
		}

		/// <summary>
		/// Emits one switch per dimension, nested in dimension order, over that dimension's range
		/// column. Each innermost case assigns the text of the strategic field reached by the
		/// current bookmark path.
		/// </summary>
		private void BuildClassification ( StringBuilder formula, int index, Model model )
		{
			Dimension dim = model.Dimensions [ index ];
			bookmarkDimension [ index ] = dim.Criterion.Id;
			bool hasNext = index + 1 < model.Dimensions.Count;
			// The column name model id plus criterion id is the calculated range column that
			// BuildModel adds.
			formula.Append ( "switch ([" ).Append ( model.Id ).Append ( dim.Criterion.Id ).AppendLine ( "]) {" );
			for ( int i1 = 0 ; i1 < dim.Ranges.Count ; i1++ )
			{
				bookmarkRange [ index ] = i1;
				Range range = dim.Ranges [ i1 ];
				formula.Append ( "case @\"" ).Append ( range.Name ).AppendLine ( "\":" );
				if ( hasNext )
				{
					BuildClassification ( formula, index + 1, model );
				}
				else
				{
					formula.Append ( "[Result]=@\"" ).Append ( model.GetStrategicField ( bookmarkDimension, bookmarkRange ).Text ).AppendLine ( "\";" );
				}
				formula.AppendLine ( "break;" );
			}
			formula.AppendLine ( "}" );
		}

		/// <summary>
		/// Adds a text column "C"+id, the classification, or "S"+id, the strategy, to the model
		/// measure. A valid variable descriptor makes the column read that variable instead of only
		/// computing its formula.
		/// </summary>
		private ColumnBase AddClassificationColumn ( Model model, MeasureSpace modelMeasure, bool loadField )
		{
			ColumnBase classificationColumn = new ColumnBase ( ColumnBase.ColumnType.type_String );
			string columnName = ( loadField ? "C" : "S" ) + model.Id;
			classificationColumn.Name = columnName;
			classificationColumn.CoreText = model.Name + ( loadField ? string.Empty : " Strateg" );
			classificationColumn.Formula = new FormulaDescriptor ();
			AddColumn(modelMeasure, classificationColumn);
			VariableXmlDescriptor variableDsc = loadField ? model.ModelVariable : model.StrategyVariable;
			if ( variableDsc == null || !variableDsc.IsValid )
			{
				// Without a usable variable, the strategy column maps each field text to its
				// strategy text through a dictionary.
				if ( !loadField )
				{
					classificationColumn.Dictionary = new MultiDictionary ( string.Empty, string.Empty );
					foreach ( Field field in model.StrategicFields )
					 classificationColumn.Dictionary.Add ( new MultiDictionaryItem ( field.Text, field.Strategy.Text ) );
				}
			}
			else
			{
				VariableDescriptor variable = new VariableDescriptor ();
				variable.VariableStr = variableDsc.Variable.Id;
				variable.FieldExpression = variableDsc.Variable.Field;
				variable.FieldCondition = variableDsc.Variable.SelectCondition;
				variable.Aggregate = (VariableDescriptor.VariableAggregation)variableDsc.Variable.Aggregation;
				variable.DateDescription = variableDsc.Variable.DateRangeDesc;
				variable.VersionName = variableDsc.Variable.DataVersion;
				classificationColumn.Variable=variable ;
			}
			return classificationColumn;
		}

		/// <summary>
		/// Builds a model's measure: reference columns to each criterion measure, one range column
		/// per dimension, the classification column and a strategy column copied from it. The
		/// bookmark arrays are used only while the formula is generated.
		/// </summary>
		private void BuildModel ( Model model )
		{
			if ( model.Dimensions.Count <= 0 )
				return;
			MeasureSpace modelMeasure = new MeasureSpace ();
			modelMeasure.Name = model.Id;
			modelMeasure.Text = model.Name;
			modelMeasure.PreLoader = new List<VariableDescriptor> ();
			AddMeasure ( modelMeasure );
			AddReferences ( modelMeasure );

			//reference columns
			foreach ( Dimension dimension in model.Dimensions )
			{
				ColumnBase refColumn = new ColumnBase ( ColumnBase.ColumnType.reference_Measure );
				refColumn.CoreText = refColumn.Name = "R" + model.Id + dimension.Criterion.Id;
				refColumn.ReferenceName = "M" + dimension.Criterion.Id;
				AddColumn(modelMeasure, refColumn);
			}

			StringBuilder formula = new StringBuilder ();
			//calculation column
			foreach ( Dimension dimension in model.Dimensions )
			{
				ColumnBase calculatedColumn = new ColumnBase ( ColumnBase.ColumnType.type_String );
				calculatedColumn.Name = model.Id + dimension.Criterion.Id;
				calculatedColumn.CoreText = dimension.Criterion.Name;
				formula.Length = 0;
				// Each range column reads the criterion value and leaves the result unset when the
				// value is NULL.
				formula.Append ( "doubleType criterion = [" ).Append ( dimension.Criterion.Id ).AppendLine ( "];" );
				formula.AppendLine ( "if (criterion != NULL) {" );
				BuildRangeFormula ( formula, 0, dimension.Ranges );
				formula.Append ( "}" );
				calculatedColumn.Formula = new FormulaDescriptor ();
				calculatedColumn.Formula.Expression = formula.ToString ();
				AddColumn(modelMeasure, calculatedColumn);
			}

			//level column
			bookmarkDimension = new string [ model.Dimensions.Count ];
			bookmarkRange = new int [ model.Dimensions.Count ];
			formula.Length = 0;
			BuildClassification ( formula, 0, model );
			ColumnBase classification = AddClassificationColumn ( model, modelMeasure, true );
			classification.Formula.Expression = formula.ToString ();

			// The strategy column copies the classification value; its dictionary, if set,
			// provides the strategy text.
			AddClassificationColumn ( model, modelMeasure, false ).Formula.Expression = "[Result] = [" + classification.Name + "]";

			bookmarkDimension = null;
			bookmarkRange = null;
		}

		/// <summary>
		/// Creates the "M"+id measure for a criterion and fills it from the criterion tree, which
		/// model reference columns rely on.
		/// </summary>
		private void BuildCriterion ( Criterion criterion )
		{
			MeasureSpace criteriaMeasure = new MeasureSpace ();
			criteriaMeasure.Name = "M" + criterion.Id;
			criteriaMeasure.Text = criterion.Name;
			criteriaMeasure.PreLoader = new List<VariableDescriptor> ();
			AddMeasure ( criteriaMeasure );			
			AddReferences ( criteriaMeasure );

			BuildCriterionTree(criteriaMeasure,criterion);
		}
	}
}
