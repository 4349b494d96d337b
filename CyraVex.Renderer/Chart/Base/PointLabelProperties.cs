using System;

using System.Drawing;
using System.Drawing.Drawing2D;

using System.Windows.Forms;

namespace CyraVex.Renderer.Chart.Base
{			
	/// <summary>
	/// PointLabelProperties Class Encapsulates all the ChartTheme properties relevenat to the Point Label.
	/// </summary>	
	public class PointLabelProperties
	{		
		#region Fields

		private bool		visible;
		private int			horizontalAlignment;
		private int			verticalAlignment;
		private Font		labelFont;
		/// <summary>
		/// Internal so the label drawing code can use the brush directly without building a new one
		/// per label.
		/// </summary>
		internal	SolidBrush	labelColor;
		private Color		backgroundColor;	
		internal	string		format;		
		private PointLabelPropertiesEnum	valueType;		
		// Determines whether slice text label will be shown
		private SliceLabelEnum			sliceLabel;				
		// Slice label gap in percents from the radius of the chart area
		private float					sliceGap;	
		#endregion

		#region Properties
		
		/// <summary>
		/// Show Point Labels 
		/// </summary>
		public bool Visible
		{
			get
			{
				return this.visible;
			}
			set
			{
				this.visible = value;
			}
		}		
		/// <summary>
		/// Horiziontal Position to Draw Point Labels 
		/// </summary>
		public int HorizontalAlignment
		{
			get
			{
				return this.horizontalAlignment;
			}
			set
			{
				this.horizontalAlignment = value;
			}
		}		
		/// <summary>
		/// Vertical Position to Draw Point Labels
		/// </summary>
		public int VerticalAlignment
		{
			get
			{
				return this.verticalAlignment;
			}
			set
			{
				this.verticalAlignment = value;
			}
		}
		/// <summary>
		/// Label Fonts
		/// </summary>
		public Font LabelFont
		{
			get
			{
				return this.labelFont;
			}
			set
			{
				this.labelFont = value;
			}
		}
		/// <summary>
		/// Color of the Point Labels
		/// </summary>		
		public System.Drawing.Color LabelColor
		{
			get
			{				
				// labelColor is set in the constructor, so this getter relies on the constructor
				// having run.
				return this.labelColor.Color;
			}
			set
			{
				// A new brush is created only when the colour actually changes; the old brush is
				// not disposed here.
				if(value != this.labelColor.Color)
					this.labelColor = new SolidBrush(value);
			}
		}
		/// <summary>
		/// BackgroundColor of the Drawn PointLabels
		/// </summary>
		public System.Drawing.Color BackgroundColor
		{
			get
			{
				return this.backgroundColor;
			}
			set
			{
				this.backgroundColor = value;
			}
		}
		/// <summary>
		/// Format String for the Values Used To Display PointLabels
		/// </summary>
		public string Format
		{
			get
			{
				return this.format;
			}
			set
			{
				this.format = value;
			}
		}		
		/// <summary>
		/// The Type of the Value that the PointLabels will Display
		/// </summary>		
		public PointLabelPropertiesEnum ValueType
		{
			get
			{
				return this.valueType;
			}
			set
			{
				this.valueType = value;
			}
		}		
		/// <summary>
		/// Slice Label Propertiess
		/// </summary>
		public SliceLabelEnum SliceLabel
		{
			get
			{
				return this.sliceLabel;
			}
			set
			{
				this.sliceLabel = value;
			}
		}		
		/// <summary>
		/// Slice Gap from the Radius of the Chart Area
		/// </summary>
		public float SliceGap
		{
			get
			{
				return this.sliceGap;
			}
			set
			{
				this.sliceGap = value;
			}
		}
		#endregion				
		#region Constructor

		/// <summary>
		/// Default Constructor
		/// </summary>
		public PointLabelProperties()
		{
			// Default Settings
			this.Visible				= false;
			this.LabelFont				= new Font("Arial",8);
			this.labelColor				= new SolidBrush(Color.Black);			
			// Default offsets of 10 horizontally and -20 vertically; these values are stored only
			// and are not read by DrawLabel.
			this.HorizontalAlignment	= 10;
			this.VerticalAlignment		= -20;
			// Default custom numeric format with one decimal, so 3.14159 is shown as "3.1".
			this.Format					= "#0.0";
			this.BackgroundColor		= Color.White;
			this.ValueType				= PointLabelPropertiesEnum.Value;
			this.SliceLabel				= SliceLabelEnum.None;
			// Gap is in percent of the chart-area radius, so 2 means 2 percent.
			this.SliceGap				= 2;

		}															
		#endregion
	}
}
