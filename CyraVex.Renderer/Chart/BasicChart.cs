/*
 * Holds the settings for one chart and renders it. The constructor creates the sub-setting
 * objects. ReadXml fills the chart type and the bubble, pie, mixed and color values from the
 * attributes of a Data element. Draw lays out the legend and title, then passes the remaining
 * rectangle to a BubbleChart, PerformanceMap, PieChart or MixedChart built with this instance, so
 * those renderers get the settings held here. Draw returns the event manager from the chosen
 * renderer, with title and legend items added to it.
 */
using System;
using System.Collections.Generic;

using System.Drawing;
using CyraVex.Renderer.Chart.Pie;
using CyraVex.Renderer.Chart.Base;
using CyraVex.Renderer.Chart.Mixed;
using System.Xml;
using System.Globalization;
using CyraVex.Types.Util;
using CyraVex.Rendering;
namespace CyraVex.Renderer.Chart {
	public class BasicChart {
		#region Types
		/// <summary>
		/// The numeric values matter because ReadXml casts the integer Type attribute straight to
		/// this enum, so "3" selects Pie; Draw has no case for Gauge.
		/// </summary>
		public enum ChartTypeEnum {
				Bubble = 1,
				PerformanceMap = 2,
				Pie = 3,
				Mixed = 4,
				Gauge = 5
			}
		#endregion // Types
		#region Fields
		Color backgroundColor = Color.White;
		Color areaColor = Color.White;
		IChartDataModel data = null;
		ChartTypeEnum chartType = ChartTypeEnum.Bubble;
		PointLabelProperties pointLabelProperties = null;
		internal AdvancedLabelRenderer AdvancedLabelProperties = null;
		PieProperties pieProperties = null;
		MixedProperties mixedProperties = null;
		internal EdgeProperties edgeProperties = null;
		/// <summary>
		/// This is the palette that GetColor cycles through. It starts as the 22-entry default list
		/// from CreateDafaultColorList.
		/// </summary>
		List<Color> colors;
		internal Dictionary<string, Brush>[] SliceColors;
		#endregion // Fields
		#region Public Members

		#region Subsettings   
		public XAxisProperties XAxis = new XAxisProperties();
		public YAxisProperties YAxis = new YAxisProperties();
		public AxisProperties RAxis = new AxisProperties();
		public CategoryXAxisProperties CategoryAxis = new CategoryXAxisProperties();
		public ColorSpace ColorSpace;
		public PerformanceProperties PerformanceMapProperties = null;
		public BubbleProperties BubbleProperties = null;
		public BubbleBackground BubbleBackground = null;
		public TitleProperties Title = null;
		public LegendBasic Legend = new LegendBasic();
		/// <summary>
		/// The constructor does not create this, so Margins stays null until it is assigned.
		/// </summary>
		MarginsProperties margins;
		#endregion // Subsettings

		/// <summary>
		/// BubbleBackground is given this instance because its Draw reads the X and Y axis ranges
		/// from it. Legend and the axis objects come from field initializers, which run before this
		/// body.
		/// </summary>
		public BasicChart() {
			Title = new TitleProperties();
			pointLabelProperties = new PointLabelProperties();
			colors = CreateDafaultColorList();
			pieProperties = new PieProperties();
			edgeProperties = new EdgeProperties();
			mixedProperties = new MixedProperties();
			BubbleProperties = new BubbleProperties();
			BubbleBackground = new BubbleBackground(this);
			ColorSpace = new ColorSpace();
			PerformanceMapProperties = new PerformanceProperties();
			}
		/// <summary>
		/// Base chart background color. May be overloaded by Title and Legend backgrounds.
		/// </summary>
		public Color BackgroundColor {
			get { return backgroundColor; }
			// The setter also copies the color to Title when Title exists, so Title follows the
			// chart background unless Title's color is set afterwards.
			set {
				backgroundColor = value;
				if (Title !=null)
					Title.BackgroundColor = value;
				}
			}
		public Color AreaColor {
			get { return areaColor; }
			set { areaColor = value; }
			}
		public ChartTypeEnum ChartType {
			get { return chartType; }
			set { chartType = value; }
			}
		public IChartDataModel Data {
			get { return data; }
			set { data = value; }
			}
		public PointLabelProperties PointLabelProperties {
			get { return pointLabelProperties; }
			set {
				if (pointLabelProperties == value)
					return;
				pointLabelProperties = value;
				}
			}
		public PieProperties PieProperties {
			get { return pieProperties; }
			set { pieProperties = value; }
			}
		public MixedProperties MixedProperties {
			get { return mixedProperties; }
			set { mixedProperties = value; }
			}
		public EdgeProperties EdgeProperties {
			get { return edgeProperties; }
			set { edgeProperties = value; }
			}
		public List<Color> Colors {
			get { return colors; }
			set { colors = value; }
			}
		[Obsolete()]
		public RectangleF LegendRectangle {
			get { return Legend.LegendRectangle; }
			set { Legend.LegendRectangle = value; }
			}
		[Obsolete()]
		public DockPositionEnum LegendDock {
			get { return Legend.LegendDock; }
			set { Legend.LegendDock = value; }
			}
		public MarginsProperties Margins {
			get { return margins; }
			set { margins = value; }
			}
		#endregion // Public Members

		#region Draw Function
		/// <summary>
		/// Returns null without drawing anything if there is no data, if data.Refresh(false)
		/// returns a negative value, or if any series falls outside the range VerifyRanges allows.
		/// </summary>
		public RendererEventManager Draw(MetaGraphics canvas, RectangleF rect) {
			if (data == null)
				return null;
			if (data.Refresh(false) < 0)
				return null;
			if (!VerifyRanges(data))
				return null;
			RectangleF start = rect;
			// CalculateLegendPlace runs first and shrinks start by reference, so the title and
			// plot are laid out in the space the legend leaves. The rectangle it returns is where
			// the legend itself is drawn.
			RectangleF legend = (Legend != null) ? Legend.CalculateLegendPlace(this, ref start) : start;
			// Title.Draw paints inside start and returns the area left over for the plot.
			rect = Title.Draw(canvas, start);
			RendererEventManager rem = null;
			// Gauge, or any value without a case, runs no renderer. rem stays null and no event
			// items are added, but the title and legend are still drawn.
			switch (chartType) {
				case ChartTypeEnum.Bubble:
					BubbleChart bchart = new BubbleChart(this);
					rem = bchart.Draw(canvas, rect); break;
				case ChartTypeEnum.PerformanceMap:
					PerformanceMap pchart = new PerformanceMap(this);
					rem = pchart.Draw(canvas, rect); break;
				case ChartTypeEnum.Pie:
					PieChart piechart = new PieChart(this);
					rem = piechart.Draw(canvas, rect); break;
				case ChartTypeEnum.Mixed:
					MixedChart mixcart = new MixedChart(this);
					rem = mixcart.Draw(canvas, rect); break;
				}
			// The title item records both the rectangle before the title was drawn and the plot
			// rectangle after it.
			if (rem != null)
				rem.Add(new RendererEventItem(start, rect, RendererEventItemEnum.Title, 0, 0, 0));
			// draw legend
			if (Legend.LegendRectangle.Width > 0) {
				if (Legend.LegendRectangle.Height > 0) {
					canvas.StartRegion("chartLegend",null,true);
					Legend.Draw(this, canvas, legend, false);
					canvas.EndRegion();
					if (rem!=null)
						rem.Add(new RendererEventItem(legend,RendererEventItemEnum.Legend, 0, 0,0));
					}
				}
			return rem;
			}
		#endregion

		/// <summary>
		/// Wraps the index around the palette. With the 22 default colors, index 23 gives
		/// colors[1]. An empty palette yields black.
		/// </summary>
		internal Color GetColor(int curColor) {
			if (colors.Count > 0)
				return colors[curColor % colors.Count];
			return Color.Black;
			}   
   
		#region Private members
		/// <summary>
		/// Does nothing for a null canvas or for an empty or fully transparent color. Smoothing is
		/// switched off for the fill and the previous mode is restored afterwards, so edges stay
		/// crisp without changing later drawing. The brush is disposed before returning.
		/// </summary>
		internal static void FillRectangle(MetaGraphics canvas, Color color, RectangleF rect) {
			if (canvas == null)
				return;
			if (color.IsEmpty)
				return;
			if (color.A <= 0)
				return;
			SolidBrush bRush1 = new SolidBrush(color);
			var smoothin = canvas.SmoothingMode;
			canvas.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.None;
			canvas.FillRectangle(bRush1, rect);
			canvas.SmoothingMode = smoothin;
			bRush1.Dispose();
			}
		/// <summary>
		/// Uses the same guards as FillRectangle but draws an outline with a one-off pen of default
		/// width, and leaves smoothing unchanged.
		/// </summary>
		internal static void DrawRectangle(MetaGraphics canvas, Color color, RectangleF rect) {
			if (canvas == null)
				return;
			if (color.IsEmpty)
				return;
			if (color.A <= 0)
				return;
			Pen pen = new Pen(color);
			canvas.DrawRectangle(pen, rect);
			pen.Dispose();
			}
		/// <summary>
		/// Rejects the data if any series has a maximum above 1e14 or a minimum below -1e14; a
		/// series spanning -5e13 to 2e14 fails on its maximum. With zero series the loop is skipped
		/// and the data passes.
		/// </summary>
		private bool VerifyRanges(IChartDataModel data) {
			for (int ser = 0; ser < data.SeriesCount; ++ser) {
				if (data.GetMaxValue(ser) > 100000000000000.0)
					return false;
				if (data.GetMinValue(ser) < -100000000000000.0)
					return false;
				}
			return true;
			}
		/// <summary>
		/// Builds a fully opaque palette: six explicit RGB values followed by sixteen named colors,
		/// all forced to alpha 255.
		/// </summary>
		private List<Color> CreateDafaultColorList() {
			int alpha = 0xFF;
			return new List<Color> {
					Color.FromArgb(alpha, 0xFB, 0xB3, 0x40),
					Color.FromArgb(alpha, 0xED, 0x78, 0x50),
					Color.FromArgb(alpha, 0x40, 0x8B, 0xEF),
					Color.FromArgb(alpha, 0x74, 0xA6, 0x83),
					Color.FromArgb(alpha, 0xD4, 0xA0, 0x55),
					Color.FromArgb(alpha, 0x8E, 0x92, 0x98),
					Color.FromArgb(alpha, Color.Red),
					Color.FromArgb(alpha, Color.Yellow),
					Color.FromArgb(alpha, Color.Blue),
					Color.FromArgb(alpha, Color.Green),
					Color.FromArgb(alpha, Color.Salmon),
					Color.FromArgb(alpha, Color.LightCyan),
					Color.FromArgb(alpha, Color.Gray),
					Color.FromArgb(alpha, Color.Navy),
					Color.FromArgb(alpha, Color.Brown),
					Color.FromArgb(alpha, Color.DarkOrange),
					Color.FromArgb(alpha, Color.Turquoise),
					Color.FromArgb(alpha, Color.Tomato),
					Color.FromArgb(alpha, Color.Silver),
					Color.FromArgb(alpha, Color.SkyBlue),
					Color.FromArgb(alpha, Color.OliveDrab),
					Color.FromArgb(alpha, Color.Maroon) };
			}
		#endregion // Private members

		/// <summary>
		/// Reads the attributes of the "Data" element. Missing non-pie attributes keep their
		/// current values, while missing pie attributes reset to defaults. Decimal values parse with
		/// the invariant culture; Parse throws on malformed text.
		/// </summary>
		private void MajorPorperties(XmlReader reader) {
			var a = reader.GetAttribute("Type");
			if (a != null)
				chartType =(ChartTypeEnum) int.Parse(a);
			a = reader.GetAttribute("PerformanceMapType");
			if (a != null)
				this.PerformanceMapProperties.SplitMethod = double.Parse(a);
			a = reader.GetAttribute("MixedCategoryGap");
			if (a != null)
				this.MixedProperties.CategoryGap = int.Parse(a);
			a = reader.GetAttribute("MixedEnforceAxisValue");
			if (a != null)
				this.MixedProperties.EnforceValueOnAxis = float.Parse(a, CultureInfo.InvariantCulture);
			a = reader.GetAttribute("BubbleCircleMinimumSize");
			if (a != null)
				this.BubbleProperties.MinimalCircleSize = int.Parse(a);
			a = reader.GetAttribute("BubbleCircleMaximumSize");
			if (a != null)
				this.BubbleProperties.MaximalCircleSize = double.Parse(a, CultureInfo.InvariantCulture);
			a = reader.GetAttribute("BubbleCircleEntireSize");
			if (a != null)
				this.BubbleProperties.AxisCorrection = bool.Parse(a) ? BubbleProperties.AxiscorrectionEnum.AxisAll : BubbleProperties.AxiscorrectionEnum.None;
			a = reader.GetAttribute("PieDisplacement");
			// Pie settings are always reassigned; when the attribute is absent, displacement
			// returns to 0.12.
			this.PieProperties.Displacement = (a == null) ? 0.12f : float.Parse(a, CultureInfo.InvariantCulture);
			a = reader.GetAttribute("PieMerging");
			// The merging limit is stored multiplied by 100, so "0.05" becomes 5.
			this.PieProperties.RestLimit = (a == null) ? 0 : (float.Parse(a, CultureInfo.InvariantCulture) * 100f);
			a = reader.GetAttribute("PieAngle");
			this.PieProperties.InitialAngle = (a == null) ? 0 : float.Parse(a, CultureInfo.InvariantCulture);
			a = reader.GetAttribute("PieHeight");
			// The height is halved after the default is applied. An absent attribute gives 0.16 ×
			// 0.5 = 0.08, and "0.3" gives 0.15.
			this.PieProperties.SliceRelativeHeight = ((a == null) ? 0.16f : float.Parse(a, CultureInfo.InvariantCulture)) * 0.5f;
			a = reader.GetAttribute("PieKeepRatio");
			this.PieProperties.KeepRatio = (a == null) ? true : bool.Parse(a);
			a = reader.GetAttribute("PieShadowStyle");
			// An absent shadow style defaults to the enum value 1, and a given integer is cast
			// without a check.
			this.PieProperties.ShadowStyle =(ShadowStyle) ((a == null) ? 1 : int.Parse(a));
			// Both colors are always reassigned through ToColor, with White and Empty passed as
			// the fallback values.
			backgroundColor = reader.GetAttribute("BackColor").ToColor(Color.White);
			areaColor = reader.GetAttribute("AreaColor").ToColor(Color.Empty);
			}
		/// <summary>
		/// Advances the reader past the category axis content without storing anything. Element
		/// nodes are skipped, and reading stops at the first non-element node named
		/// ChartCategoryAxis or at the end of input.
		/// </summary>
		private void ReadCategoryAxis(XmlReader xml) {
			while (xml.Read()) {
				if (xml.NodeType != XmlNodeType.Element) {
					if (xml.Name == "ChartCategoryAxis")
						break;
					else
						continue;
					}
				}
			}
		/// <summary>
		/// Acts only when the current element's Type attribute equals the chart item type name;
		/// otherwise the reader is left where it is. It then reads forward, sending Data attributes
		/// to MajorPorperties and non-empty CategoryAxis elements to ReadCategoryAxis. It stops at
		/// the first non-element node named Item or at the end of input.
		/// </summary>
		public void ReadXml(XmlReader xml) {
			if (xml.GetAttribute("Type") == "CyraVex.Document.Template.Dashboard.Item.ChartItem") {
				while (xml.Read()) {
					if (xml.NodeType == XmlNodeType.Element) {
						switch (xml.Name) {
							case "Data":
								MajorPorperties(xml);
								continue;
							case "CategoryAxis":
								// An empty CategoryAxis has no content or end tag. It is skipped
								// here because ReadCategoryAxis would otherwise read on into the
								// following nodes.
								if (xml.IsEmptyElement)
									continue;
								this.ReadCategoryAxis(xml);
								continue;
							default: continue;
							}
						}
					// end of item element
					if (xml.Name == "Item")
						break;
					continue;
					}
				}
			}
		}
	}
