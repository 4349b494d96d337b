using System;
using System.ComponentModel;
using System.Drawing;
using System.Collections.Generic;

namespace CyraVex.Renderer.Chart.Base
{
	/// <summary>
	/// Maps values to a 512-entry minimal-medium-maximal gradient, or indexes to a repeating
	/// palette, as brush and pen tables.
	/// </summary>
	public class ColorSpace
	{
		/// <summary>
		/// Table size; value scaling maps the colour range onto indexes 0 to COLOR_TABLE-1.
		/// </summary>
		private const int COLOR_TABLE= 512;

		internal enum DataCollectionLabel
		{
			None,
			Category,
			Detail,
		}

		// elaborated user data
		private SolidBrush[] brushTable=new SolidBrush[COLOR_TABLE];
		private Pen[] penTable=new Pen[COLOR_TABLE];
		private bool  colorTableIsCorrect;
		private double colorSpaceScale;
		Color[] userColorTable;

		static Color[] colorTable = new Color[] 
      { 
         Color.FromArgb(0x40, 0x69, 0xb0), 
         Color.FromArgb(0x9e, 0x41, 0x3e), 
         Color.FromArgb(0x7f, 0xc4, 0x48), 
         Color.FromArgb(0x69, 0x51, 0x85), 
         Color.FromArgb(0xff, 0xe6, 0x1e), 
         Color.FromArgb(0xf0, 0x46, 0x38), 
         Color.FromArgb(0xf1, 0xdd, 0xab), 
         Color.FromArgb(0xf0, 0x3c, 0xf0),
         Color.FromArgb(0x20, 0xf8, 0x20),
         Color.FromArgb(0x80, 0x64, 0xa2),
         Color.FromArgb(0x00, 0xf0, 0xf0), 
         Color.FromArgb(0xff, 0x96, 0x00),
         Color.FromArgb(0xaa, 0xd5, 0x52),
         Color.FromArgb(0xe4, 0x00, 0x00),
		   Color.FromArgb(0xfc, 0xb4, 0x41),
			Color.FromArgb(0x41, 0x8c, 0xf0), 
         Color.FromArgb(0x50, 0x93, 0xb3), 
         Color.FromArgb(0xa8, 0xcb, 0xa4), 
         Color.FromArgb(0xc7, 0xc2, 0x82), 
         Color.FromArgb(0xc4, 0x9a, 0x33), 
         Color.FromArgb(0x4f, 0x81, 0xbd)};

		Pen  penEmpty= Pens.Gray;
		Brush brushEmpty= Brushes.Gray;

		Color colorMinimal= Color.FromArgb(196, 0,0);
		Color colorMedium=  Color.Yellow;
		Color colorMaximal= Color.FromArgb(0,196, 0);

		/// <summary>
		/// double.MinValue means not set throughout this class.
		/// </summary>
		double minimalValue=double.MinValue;
		double mediumValue=double.MinValue;
		double maximalValue=double.MinValue;
		double minimalColorValue=double.MinValue;
		double maximalColorValue=double.MinValue;


		byte brushAlpha=178;
		byte penAlpha=200;

		Dictionary<string, Color> labeledColor= new Dictionary<string, Color>();
		public Dictionary<string, Color> LabeledColor
		{
			get {return labeledColor;}
		}
		
			
		/// <summary>
		/// Gets or sets the color of the data minimum.
		/// </summary>
		/// <value>The color of the data minimum.</value>
		public Color ColorMinimal
		{
			get {return this.colorMinimal;}
			set 
			{
				if(value.ToArgb() !=colorMinimal.ToArgb())
				{
					this.colorMinimal=value;
					this.colorTableIsCorrect=false;
				}
			}
		}
			
		/// <summary>
		/// Gets or sets the color of the data medium.
		/// </summary>
		/// <value>The color of the data medium.</value>
		public Color ColorMedium
		{
			get {return colorMedium;}
			set
			{
				if(value.ToArgb() !=colorMedium.ToArgb())
				{
					colorMedium=value;
					this.colorTableIsCorrect=false;
				}
			}
		}

		/// <summary>
		/// Gets or sets the color of the data maximum.
		/// </summary>
		/// <value>The color of the data maximum.</value>
		public Color ColorMaximal
		{
			get {return colorMaximal;}
			set 
			{
				if(value.ToArgb() !=colorMaximal.ToArgb())
				{
					colorMaximal=value;
					this.colorTableIsCorrect=false;
				}
			}
		}

		/// <summary>
		/// Gets or sets the color alpha.
		/// </summary>
		/// <value>The color alpha.</value>
		public byte ColorAlpha
		{
			get {return brushAlpha;}
			set 
			{
				if(value != brushAlpha)
				{
					brushAlpha=value;
					this.colorTableIsCorrect=false;
				}
			}
		}

		/// <summary>
		/// Gets or sets the border color alpha.
		/// </summary>
		/// <value>The border color alpha.</value>
		public byte BorderColorAlpha
		{
			get {return penAlpha;}
			set 
			{
				if(value != penAlpha)
				{
					penAlpha=value;
					this.colorTableIsCorrect=false;
				}
			}
		}
		
		/// <summary>
		/// Gets or sets the minimum value.
		/// </summary>
		/// <value>The minimum value.</value>
		public double ValueMinimal
		{
			get {return minimalValue;}
			set 
			{
				if(minimalValue!=value)
				{
					minimalValue=value;
					colorTableIsCorrect=false;
				}
			}
		}

		/// <summary>
		/// Gets or sets the maximum value.
		/// </summary>
		/// <value>The maximum value.</value>
		public double ValueMaximal
		{
			get {return maximalValue;}
			set 
			{
				if(maximalValue!=value)
				{
					maximalValue=value;
					colorTableIsCorrect=false;
				}
			}
		}
			
		/// <summary>
		/// Gets or sets the medium value.
		/// </summary>
		/// <value>The medium value.</value>
		public double ValueMedium
		{
			get {return mediumValue;}
			set 
			{
				if(mediumValue!=value)
				{
					mediumValue=value;
					colorTableIsCorrect=false;
				}
			}
		}

		/// <summary>
		/// The colors table to use
		/// If is not set will be used default table
		/// </summary>
		public Color[] ColorsTable
		{
			get {return userColorTable;}
			set 
			{
				userColorTable=value;
			}
		}
         public static Color ColorTable(int index)
         {
            return colorTable[index % colorTable.Length];
         }

		/// <summary>
		/// Gets or sets the minimum color value that automatically computed.
		/// </summary>
		/// <value>The minimum color value.</value>
		public double DynamicMinimalValue
		{
			get 
			{
				return minimalColorValue;
			}
			set 
			{
				// A user-set minimum overrides any dynamic value assigned here.
				if(minimalValue != double.MinValue)
					value=minimalValue;
				if(minimalColorValue!=value)
				{
					minimalColorValue=value;
					colorTableIsCorrect=false;
				}
			}
		}

		/// <summary>
		/// Gets or sets the dynamic maximal value.
		/// </summary>
		/// <value>The dynamic maximal value.</value>
		public double DynamicMaximalValue
		{
			get {return maximalColorValue;}
			set 
			{
				// A user-set maximum overrides any dynamic value assigned here.
				if(maximalValue!= double.MinValue)
					value= maximalValue;
				if(maximalColorValue!=value)
				{
					maximalColorValue=value;
					colorTableIsCorrect=false;
				}
			}
		}
		
		/// <summary>
		/// The scale is recomputed every call, but tables are rebuilt only after a property change
		/// cleared colorTableIsCorrect.
		/// </summary>
		internal void PrepareColorTable()
		{
			// No range given yet, so 0 to 100 is used.
			if(maximalColorValue==double.MinValue)
			{
				minimalColorValue=0;
				maximalColorValue=100;
			}
												 
			// Widens a zero range so the scale below stays finite.
			if(minimalColorValue==maximalColorValue)
			{
				minimalColorValue-=0.25;
			}

			double diff= maximalColorValue-minimalColorValue;
			// A range too small to divide gives scale 0, mapping every value to entry 0.
			colorSpaceScale=(diff>1.0E-10) ? (COLOR_TABLE-1)/diff : 0.0;

			if(this.colorTableIsCorrect)
				return;

			// To handle medium value defined by user we need to make some trick.
			// Medium value is defined of single float value but can be between or on all three user values
			// , Minimal::Maximal.
			double med_val= this.mediumValue==double.MinValue? (maximalColorValue+minimalColorValue)*0.5: this.mediumValue;
			Color med_color= this.colorMedium;

			// We check if medium value is the same as one user value.
			// If it is we evaluate medium value color as middle of the first two user colors
			// And medium value as (userMaximumColor+userMinimumColor)*0.5
			if(med_val <= minimalColorValue || med_val >= maximalColorValue)
			{
				med_color= Color.FromArgb((int)((colorMaximal.R+colorMinimal.R)*0.5f), 
					(int)((colorMaximal.G+colorMinimal.G)*0.5f), 
					(int)((colorMaximal.B+colorMinimal.B)*0.5f));
				med_val= (maximalColorValue+minimalColorValue)*0.5;
			}

			// Here we compute the exact medium index.. just to avoid
			// color jumping..
			int medium= (int)System.Math.Ceiling((med_val-minimalColorValue)*this.colorSpaceScale);

			// The medium value splits the 512 colors of the table:
			// first colors go from user minimal to user medium color,
			// the rest from user medium to user maximal color.
			// 
			// Anyway.. first half of table..
			// Inserts Minimal::Medium colors

			// init params
			double R= colorMinimal.R;
			double G= colorMinimal.G;
			double B= colorMinimal.B;
			double stepR= (double)(med_color.R-colorMinimal.R)/(double)medium;
			double stepG= (double)(med_color.G-colorMinimal.G)/(double)medium;
			double stepB= (double)(med_color.B-colorMinimal.B)/(double)medium;
			// proceed to the end of values
			for(int i=0; i<medium; i++)
			{
				Color fillColor= Color.FromArgb((int)this.brushAlpha, (int)R, (int)G, (int)B);
				brushTable[i]= new SolidBrush( fillColor);

				// correct to middle part of color
				fillColor= Color.FromArgb((int)this.penAlpha, (int)(R*0.5), (int)(G*0.5), (int)(B*0.5));

				penTable[i]= new Pen( fillColor, 1);

				// move to next color point
				R+= stepR;
				G+= stepG;
				B+= stepB;
			}

			// Inserts Medium::Maximal colors

			// init params
			stepR= (double)(colorMaximal.R-med_color.R)/(double)(COLOR_TABLE-medium-1);
			stepG= (double)(colorMaximal.G-med_color.G)/(double)(COLOR_TABLE-medium-1);
			stepB= (double)(colorMaximal.B-med_color.B)/(double)(COLOR_TABLE-medium-1);

			// proceed to the end of values
			for(int i=medium; i<COLOR_TABLE; i++)
			{
				Color fillColor= Color.FromArgb((int)this.brushAlpha, (int)System.Math.Round(R), (int)System.Math.Round(G), (int)System.Math.Round(B));
				brushTable[i]= new SolidBrush( fillColor);

				// correct to middle part of color
				fillColor=Color.FromArgb((int)this.penAlpha, (int)System.Math.Round(R*0.5), (int)System.Math.Round(G*0.5), (int)System.Math.Round(B*0.5));
				penTable[i]= new Pen( fillColor, 1);

				// move to next color point
				R+= stepR;
				G+= stepG;
				B+= stepB;
			}

			this.colorTableIsCorrect=true;
		}

		/// <summary>
		/// Stores one colour at an index as brush with brushAlpha and a half-brightness pen with
		/// penAlpha.
		/// </summary>
		private void InsertColor(int index, Color color)
		{
			int R= color.R;
			int G= color.G;
			int B= color.B;
			//fix alpha value
			brushTable[index]= new SolidBrush( Color.FromArgb((int)this.brushAlpha, R,G,B));
			penTable[index]= new Pen( Color.FromArgb((int)this.penAlpha, R>>1, G>>1, B>>1), 1);
		}

		/// <summary>
		/// Fills all 512 entries by repeating the user palette, or the built-in one when none or an
		/// empty one is set, then applies LabeledColor overrides.
		/// </summary>
		internal void PrepareColorIndexTable(BasicChart chart, DataCollectionLabel mode)
		{
			minimalColorValue=0;
			maximalColorValue=COLOR_TABLE-1;
			// The palette overwrites the gradient, so it must be rebuilt on next request.
			this.colorTableIsCorrect=false;
			// Identity scale, so value n picks entry n.
			colorSpaceScale=(COLOR_TABLE-1)/(maximalColorValue-minimalColorValue);

			Color[] col= (this.userColorTable==null || this.userColorTable.Length==0) ? colorTable : this.userColorTable;

			for(int i= 0; i<COLOR_TABLE; i += 1)
			{
				this.InsertColor(i, col[i%col.Length]);
			}

			if(labeledColor.Count >0 && mode!= DataCollectionLabel.None)
			{
				Color fillColor;
				IChartDataModel data= chart.Data;
				// Detail overrides replace palette entries by detail position.
				if(mode == (DataCollectionLabel.Detail))
				{
					for(int i=0; i<data.DetailsCount && i<COLOR_TABLE; i++)
					{
						if(labeledColor.TryGetValue(data.GetDetail(i), out fillColor))
							this.InsertColor(i, fillColor);
					}
				}

				if(mode== DataCollectionLabel.Category)
				{
					// Category overrides go to the chart's per-level slice colours, not to this
					// table.
					for(int i=0; i<data.CategoryCount; i++)
					{
						for(int j=0; j<data.CategoryLevelCount; j++)
						{
							string category= data.GetCategory(j, i);

							if(labeledColor.TryGetValue(category, out fillColor))
								chart.SliceColors[j].Add(category, new SolidBrush(fillColor));
						}
					}

				}
			}
		}

		/// <summary>
		/// Out-of-range indexes are clamped to the first or last entry.
		/// </summary>
		internal Brush GetBrush(int index)
		{
			if(index<0) index= 0;
			if(index>=COLOR_TABLE) index= COLOR_TABLE-1;
			return brushTable[index];
		}

		internal Brush GetBrush(double value)
		{
			if(double.IsNaN(value))
				return this.brushEmpty;

			if(value<this.minimalColorValue)
				value= this.minimalColorValue;
			if(value>this.maximalColorValue)
				value= this.maximalColorValue;

			// Value is already clamped, so the index stays in 0 to 511.
			value =(value-minimalColorValue)*colorSpaceScale;
			return brushTable[(int)value];
		}

		internal Pen GetPen(int index)
		{
			if(index<0) index= 0;
			if(index>=COLOR_TABLE) index= COLOR_TABLE-1;
			return penTable[index];
		}

		internal Pen GetPen(double value)
		{
			if(double.IsNaN(value))
				return this.penEmpty;
			
			if(value<this.minimalColorValue)
				value= this.minimalColorValue;
			if(value>this.maximalColorValue)
				value= this.maximalColorValue;


			value =(value-minimalColorValue)*colorSpaceScale;
			return penTable[(int)value];
		}
		
		internal Color GetColor(int index)
		{
			if(index<0) index= 0;
			if(index>=COLOR_TABLE) index= COLOR_TABLE-1;
			return this.brushTable[index].Color;
		}
	}
}
