/*
 * Represents one chart on a dashboard: it holds the chart's link, data and format settings, saves
 * them to XML and loads them back, and turns them into a renderer chart when drawn. Assigning
 * Value rebuilds the Series array to match the data columns, and assigning Type pushes the
 * matching serie type onto every serie. ReadXml and WriteXml walk the same element order, so both
 * must change together. Draw and the IDataTable export both narrow the shared Context.Data with
 * the selections of Value, build a data model through GetDataModel, and undo the filter when done.
 * Draw also records the regions the renderer reports in DrawBack, so later code can find which
 * part of the chart lies under a point.
 */
namespace CyraVex.Document.Template.Dashboard.Item {
	using System;
	using System.Data;
	using System.Xml;
	using System.Drawing;
	using System.Windows.Forms;
	using System.ComponentModel;
	using System.Drawing.Design;
	using System.Collections.Generic;
	using CyraVex.Log;
	using CyraVex.Types.Util;
	using CyraVex.Rendering;
	using CyraVex.Types.Attribute;
	using CyraVex.Document.Template.Dashboard.Object;
	using CyraVex.Document.Template.Dashboard.Data.Def;
	using CyraVex.Document.Template.Dashboard.Data;
	using CyraVex.Document.Template.Dashboard;
	using CyraVex.Document.Template.Dashboard.Factory;
	using CyraVex.Document.Template.Dashboard.Design.Item;
	using CyraVex.Document.Template.Dashboard.Item.Base;
	using CyraVex.Document.Template.Dashboard.Item.Chart;
	using CyraVex.Document.Template.Dashboard.Item.Chart.Design;
	using CyraVex.Document.Template.Dashboard.UI;
	using CyraVex.Renderer.Chart;
	using CyraVex.Renderer.Chart.Base;
	using CyraVex.DataEngine;
	using CyraVex.Document.Template.Dashboard.Util;
	using CyraVex.Renderer.Chart.Pie;
	using System.Windows.Forms.Design;
	using System.Reflection;
	using CyraVex.Resources;
	using CyraVex.Renderer.Chart.Mixed;
	using CyraVex.Document.Template.Dashboard.Design;

	/// <summary>
	/// Chart dashboard item. Most properties come as a pair: the property itself, and a private
	/// *_Method callback named in SimpleMethod that the designer calls to decide, from Type or the
	/// link settings, whether the property is shown or read-only.
	/// </summary>
	public class ChartItem : DashboardItem, IDataTable {

		/// <summary>
		/// Kinds of on-screen regions that Draw records in DrawBack after each render.
		/// </summary>
		public enum DrawInfoType { None, Title, Legend, XAxis, YAxis, CategoryAxis, Serie }
		/// <summary>
		/// Result of the most recent successful Draw: Bounds covers the whole item from the origin,
		/// Chart is the canvas rectangle the renderer reported, and Items holds one entry per
		/// reported region, with the newest inserted first.
		/// </summary>
		public class DrawInfo
		{
			public Rectangle Bounds = Rectangle.Empty;
			public Rectangle Chart = Rectangle.Empty;
			public List<DrawItemInfo> Items = new List<DrawItemInfo>();
		}
		/// <summary>
		/// One region reported by the renderer. It may cover several rectangles, for example every
		/// bar of one serie, and Tag holds the boxed axis or serie number for YAxis and Serie
		/// entries.
		/// </summary>
		public class DrawItemInfo
		{
			public List<Rectangle> Bounds;
			public DrawInfoType Type;
			public object Tag;

			/// <summary>
			/// Builds an entry with no Tag, used for title, legend and the unnumbered axes.
			/// </summary>
			public DrawItemInfo(Rectangle r, DrawInfoType type) : this(r, type, null) { }
			public DrawItemInfo(Rectangle r, DrawInfoType type, object tag)
			{
				// The list always starts with the first rectangle, and Draw appends more for later
				// elements of the same serie, so Bounds is never empty once built here.
				this.Bounds = new List<Rectangle>();
				this.Bounds.Add(r);
				this.Type = type;
				this.Tag = tag;
			}

			/// <summary>
			/// Hit test over every rectangle of the region: it returns true at the first rectangle
			/// that holds the point and false only when none does.
			/// </summary>
			public bool Contains(Point p)
			{
				foreach (Rectangle r in Bounds)
					if (r.Contains(p)) return true;

				return false;
			}
		}

		// Tag
		public override string Tag
		{
			// Name of this item's root element in XML, and the bound passed to XmlUtil.ReadTo for
			// the later sections of ReadXml.
			get { return "Chart"; }
		}

		// Link
		private Enums.Item.LinkType linkType;
		/// <summary>
		/// Chooses which of the link properties that follow are shown: Panel shows LinkPanel,
		/// LinkTime and LinkArgs, Url shows LinkUrl and LinkTab, and any value other than None
		/// shows LinkConfirm.
		/// </summary>
		[SimpleLocalize("Item.Link.Type", "Item.Link.Type.Description", "Property.Category.Link")]
		[SimpleOrder(130)]
		[MergableProperty(false)]
		virtual public Enums.Item.LinkType LinkType {
			get { return linkType;  }
			set { linkType = value; }
		}

		private CyraVexPanel linkPanel;
		[SimpleLocalize("Item.Link.Panel", "Item.Link.Panel.Description", "Property.Category.Link")]
		[SimpleOrder(131)]
		[SimpleMethod("LinkPanel_Method")]
		[MergableProperty(false)]
		virtual public CyraVexPanel LinkPanel {
			get { return linkPanel;  }
			set { linkPanel = value; }
		}
		/// <summary>
		/// Designer callback named in SimpleMethod: LinkPanel is shown only while LinkType is
		/// Panel.
		/// </summary>
		private void LinkPanel_Method(SimpleAttributes sa)
		{
			sa.IsBrowsable = LinkType == Enums.Item.LinkType.Panel;
		}

		private string linkUrl;
		[SimpleLocalize("Item.Link.Url", "Item.Link.Url.Description", "Property.Category.Link")]
		[SimpleOrder(132)]
		[SimpleMethod("LinkUrl_Method")]
		[MergableProperty(false)]
		virtual public string LinkUrl {
			get { return linkUrl;  }
			set { linkUrl = value; }
		}
		/// <summary>
		/// LinkUrl is shown only while LinkType is Url.
		/// </summary>
		private void LinkUrl_Method(SimpleAttributes sa)
		{
			sa.IsBrowsable = LinkType == Enums.Item.LinkType.Url;
		}

		private bool linkTab;
		[SimpleLocalize("Item.Link.Tab", "Item.Link.Tab.Description", "Property.Category.Link")]
		[SimpleOrder(133)]
		[SimpleMethod("LinkTab_Method")]
		[MergableProperty(false)]
		virtual public bool LinkTab {
			get { return linkTab; }
			set { linkTab = value; }
		}
		/// <summary>
		/// LinkTab shares LinkUrl's rule and is shown only for Url links.
		/// </summary>
		private void LinkTab_Method(SimpleAttributes sa)
		{
			sa.IsBrowsable = LinkType == Enums.Item.LinkType.Url;
		}

		private DataSpaceDimension linkTime;
		[SimpleLocalize("Item.Link.Time", "Item.Link.Time.Description", "Property.Category.Link")]
		[SimpleOrder(134)]
		[TypeConverter(typeof(LinkTimeConverter))]
		[SimpleMethod("LinkTime_Method")]
		[MergableProperty(false)]
		virtual public DataSpaceDimension LinkTime {
			get { return linkTime;  }
			set { linkTime = value; }
		}
		/// <summary>
		/// LinkTime is shown for Panel links but stays read-only until LinkPanel holds a panel,
		/// since the dimension can only be picked once a target panel exists.
		/// </summary>
		private void LinkTime_Method(SimpleAttributes sa)
		{
			sa.IsBrowsable = LinkType == Enums.Item.LinkType.Panel;
			sa.IsReadOnly = LinkPanel == null;
		}

		private DataSpaceDimension[] linkArgs;
		[SimpleLocalize("Item.Link.Args", "Item.Link.Args.Description", "Property.Category.Link")]
		[SimpleOrder(135)]
		[TypeConverter(typeof(LinkArgsConverter))]
		[Editor(typeof(LinkArgsEditor), typeof(UITypeEditor))]
		[SimpleMethod("LinkArgs_Method")]
		[MergableProperty(false)]
		virtual public DataSpaceDimension[] LinkArgs {
			get { return linkArgs;  }
			set { linkArgs = value; }
		}
		/// <summary>
		/// Same rule as LinkTime: visible for Panel links and read-only while LinkPanel is null.
		/// </summary>
		private void LinkArgs_Method(SimpleAttributes sa)
		{
			sa.IsBrowsable = LinkType == Enums.Item.LinkType.Panel;
			sa.IsReadOnly = LinkPanel == null;
		}

		private bool linkConfirm;
		[SimpleLocalize("Item.Link.Confirm", "Item.Link.Confirm.Description", "Property.Category.Link")]
		[SimpleOrder(136)]
		[SimpleMethod("LinkConfirm_Method")]
		virtual public bool LinkConfirm {
			get { return linkConfirm; }
			set { linkConfirm = value; }
		}
		/// <summary>
		/// LinkConfirm is shown for every link type except None, and is locked when a Url link
		/// opens in a new tab (LinkTab true).
		/// </summary>
		private void LinkConfirm_Method(SimpleAttributes sa)
		{
			sa.IsBrowsable = LinkType != Enums.Item.LinkType.None;
			sa.IsReadOnly = LinkType == Enums.Item.LinkType.Url && LinkTab;
		}

		// Data
		private DataSpaceChartValue value;
		/// <summary>
		/// The data binding: which measure, series columns, categories, details, orders and
		/// selections the chart reads. Its setter also rebuilds Series.
		/// </summary>
		[SimpleLocalize("Item.ChartItem.Value", "Item.ChartItem.Value.Description", "Property.Category.Data")]
		[SimpleOrder(200)]
		public DataSpaceChartValue Value {
			get { return value; }
			// Rebuilds Series to one ChartSerie per column in value.Series, keeping a serie's
			// settings when its column name was already present. Example: old columns A and B with
			// series sA and sB, new columns B and C, gives Series = [sB, a new serie for C whose
			// color is defaultSerieColor[1]].
			set {
				// Maps each old column name to the ChartSerie at the same index. Pairing stops at
				// the shorter of the two lists, so extra old columns or extra old series are
				// dropped.
				Dictionary<string, ChartSerie> prevSeries = new Dictionary<string, ChartSerie>();
				if (this.value != null && this.Series != null)
				{
					for (int i = 0; i < this.value.Series.Count && i < this.Series.Length; i++)
						prevSeries[this.value.Series[i].Name] = this.Series[i];
				}
				this.value = value;
				if (value != null)
				{
					// A new array is always allocated, so code holding the old array keeps the old
					// series.
					this.Series = new ChartSerie[value.Series.Count];
					for (int i = 0; i < value.Series.Count; i++)
					{
						// TryGetValue writes straight into the array slot through out, and sets
						// the slot to null when the name is unknown, which the branch below then
						// fills.
						if (!prevSeries.TryGetValue(value.Series[i].Name, out this.Series[i]))
						{
							// New series come from the document factory with this item as parent,
							// so they start from the factory's defaults.
							this.Series[i] = (ChartSerie) Factory.GetSubItem("ChartSerie", this);
							// Default colors cycle through the four-entry table by position: index
							// 5 gets 5 % 4 = 1, the second color.
							this.Series[i].Color = defaultSerieColor[i % defaultSerieColor.Length];

							// Only the five single-type charts set a serie type here. For Mixed,
							// Bubble, Pie and PerformanceMap the new serie keeps the factory's
							// default type.
							switch(this.Type)
							{
							case Enums.Item.ChartType.Bar:
								this.Series[i].Type = Enums.Item.ChartSerieType.Bar;
								break;
							case Enums.Item.ChartType.Line:
								this.Series[i].Type = Enums.Item.ChartSerieType.Line;
								break;
							case Enums.Item.ChartType.Area:
								this.Series[i].Type = Enums.Item.ChartSerieType.Area;
								break;
							case Enums.Item.ChartType.LineSpline:
								this.Series[i].Type = Enums.Item.ChartSerieType.LineSpline;
								break;
							case Enums.Item.ChartType.AreaSpline:
								this.Series[i].Type = Enums.Item.ChartSerieType.AreaSpline;
								break;
							}
						}
						// Removing the name means a column name that appears twice in the new list
						// reuses the old serie only for its first occurrence, and every later
						// occurrence gets a fresh serie instead of sharing one object.
						prevSeries.Remove(value.Series[i].Name);
					}
				}
				else
				{
					// With no data binding there are no series at all; GetChart and GetDataModel
					// then skip their per-serie work.
					this.Series = null;
				}
			}
		}

		// Format
		private Enums.Item.ChartType type;
		[SimpleLocalize("Item.ChartItem.Type", "Item.ChartItem.Type.Description", "Property.Category.Format")]
		[SimpleOrder(210)]
		public Enums.Item.ChartType Type {
			get { return type; }
			// Setting the chart type forces every existing serie to the matching serie type for
			// Bar, Line, Area, LineSpline and AreaSpline. Switching to Mixed or any other type
			// leaves each serie's current type untouched, so per-serie choices survive.
			set
			{
				type = value;
				if (this.Series != null)
				{
					for (int i = 0; i < this.Series.Length; i++)
					{
						switch (value)
						{
						case Enums.Item.ChartType.Bar:
							this.Series[i].Type = Enums.Item.ChartSerieType.Bar;
							break;
						case Enums.Item.ChartType.Line:
							this.Series[i].Type = Enums.Item.ChartSerieType.Line;
							break;
						case Enums.Item.ChartType.Area:
							this.Series[i].Type = Enums.Item.ChartSerieType.Area;
							break;
						case Enums.Item.ChartType.LineSpline:
							this.Series[i].Type = Enums.Item.ChartSerieType.LineSpline;
							break;
						case Enums.Item.ChartType.AreaSpline:
							this.Series[i].Type = Enums.Item.ChartSerieType.AreaSpline;
							break;
						}
					}
				}
			}
		}

		private ChartTitle title;
		[SimpleLocalize("Item.ChartItem.Title", "Item.ChartItem.Title.Description", "Property.Category.Format")]
		[SimpleOrder(211)]
		public ChartTitle Title {
			get { return title;  }
			set { title = value; }
		}

		private ChartLegend legend;
		[SimpleLocalize("Item.ChartItem.Legend", "Item.ChartItem.Legend.Description", "Property.Category.Format")]
		[SimpleOrder(212)]
		public ChartLegend Legend {
			get { return legend;  }
			set { legend = value; }
		}

		private Enums.Item.PerformanceMapType performanceMapType;
		[SimpleLocalize("Item.ChartItem.PerformanceMapType", "Item.ChartItem.PerformanceMapType.Description", "Property.Category.Format")]
		[SimpleOrder(213)]
		[SimpleMethod("PerformanceMapType_Method")]
		public Enums.Item.PerformanceMapType PerformanceMapType
		{
			get { return performanceMapType; }
			set { performanceMapType = value; }
		}
		private void PerformanceMapType_Method(SimpleAttributes sa)
		{
			// The performance-map layout choice is shown only for PerformanceMap charts; GetChart
			// always copies it to the renderer regardless.
			sa.IsBrowsable = this.Type == Enums.Item.ChartType.PerformanceMap;
		}

		private ChartMapLabel performanceMapLabel;
		[SimpleLocalize("Item.ChartItem.PerformanceMapLabel", "Item.ChartItem.PerformanceMapLabel.Description", "Property.Category.Format")]
		[SimpleOrder(214)]
		[SimpleMethod("PerformanceMapLabel_Method")]
		public ChartMapLabel PerformanceMapLabel
		{
			get { return performanceMapLabel;  }
			set { performanceMapLabel = value; }
		}
		private void PerformanceMapLabel_Method(SimpleAttributes sa)
		{
			// Shown only for PerformanceMap charts.
			sa.IsBrowsable = this.Type == Enums.Item.ChartType.PerformanceMap;
		}

		private ChartMapStyle performanceMapStyle;
		[SimpleLocalize("Item.ChartItem.PerformanceMapStyle", "Item.ChartItem.PerformanceMapStyle.Description", "Property.Category.Format")]
		[SimpleOrder(215)]
		[SimpleMethod("PerformanceMapStyle_Method")]
		public ChartMapStyle PerformanceMapStyle
		{
			get { return performanceMapStyle;  }
			set { performanceMapStyle = value; }
		}
		private void PerformanceMapStyle_Method(SimpleAttributes sa)
		{
			// Shown only for PerformanceMap charts.
			sa.IsBrowsable = this.Type == Enums.Item.ChartType.PerformanceMap;
		}

		private ChartSerie[] mixedSeries;
		[SimpleLocalize("Item.ChartItem.Series", "Item.ChartItem.Series.Description", "Property.Category.Format")]
		[SimpleOrder(225)]
		[Editor(typeof(EmptyEditor), typeof(UITypeEditor))]
		[SimpleMethod("Series_Method")]
		public ChartSerie[] Series {
			get { return mixedSeries;  }
			set { mixedSeries = value; }
		}
		/// <summary>
		/// The serie list can be edited for the category charts: the five single types and Mixed.
		/// Bubble, Pie and PerformanceMap hide it, even though Series still exists and is saved.
		/// </summary>
		private void Series_Method(SimpleAttributes sa)
		{
			switch(this.Type)
			{
			case Enums.Item.ChartType.Bar:
			case Enums.Item.ChartType.Line:
			case Enums.Item.ChartType.Area:
			case Enums.Item.ChartType.LineSpline:
			case Enums.Item.ChartType.AreaSpline:
			case Enums.Item.ChartType.Mixed:
				sa.IsBrowsable = true;
				break;
			default:
				sa.IsBrowsable = false;
				break;
			}
		}

		private int mixedCategoryGap;
		[SimpleLocalize("Item.ChartItem.MixedCategoryGap", "Item.ChartItem.MixedCategoryGap.Description", "Property.Category.Format")]
		[SimpleOrder(226)]
		[TypeConverter(typeof(Int32PlusConverter))]
		[SimpleMethod("MixedCategoryGap_Method")]
		public int MixedCategoryGap {
			get { return mixedCategoryGap;  }
			set { mixedCategoryGap = value; }
		}
		/// <summary>
		/// Category gap applies to every chart type except Bubble, PerformanceMap and Pie.
		/// </summary>
		private void MixedCategoryGap_Method(SimpleAttributes sa)
		{
			switch(this.Type)
			{
			case Enums.Item.ChartType.Bubble:
			case Enums.Item.ChartType.PerformanceMap:
			case Enums.Item.ChartType.Pie:
				sa.IsBrowsable = false;
				break;
			default:
				sa.IsBrowsable = true;
				break;
			}
		}

		private ChartCategoryAxis categoryAxis;
		[SimpleLocalize("Item.ChartItem.CategoryAxis", "Item.ChartItem.CategoryAxis.Description", "Property.Category.Format")]
		[SimpleOrder(227)]
		[SimpleMethod("CategoryAxis_Method")]
		public ChartCategoryAxis CategoryAxis {
			get { return categoryAxis;  }
			set { categoryAxis = value; }
		}
		/// <summary>
		/// The category axis follows the same rule as the category gap: hidden for Bubble,
		/// PerformanceMap and Pie.
		/// </summary>
		private void CategoryAxis_Method(SimpleAttributes sa)
		{
			switch (this.Type)
			{
			case Enums.Item.ChartType.Bubble:
			case Enums.Item.ChartType.PerformanceMap:
			case Enums.Item.ChartType.Pie:
				sa.IsBrowsable = false;
				break;
			default:
				sa.IsBrowsable = true;
				break;
			}
		}

		private ChartXAxis xAxis;
		[SimpleLocalize("Item.ChartItem.XAxis", "Item.ChartItem.XAxis.Description", "Property.Category.Format")]
		[SimpleOrder(228)]
		[SimpleMethod("XAxis_Method")]
		public ChartXAxis XAxis {
			get { return xAxis;  }
			set { xAxis = value; }
		}
		/// <summary>
		/// The numeric X axis is shown only for Bubble charts; the category charts use CategoryAxis
		/// instead.
		/// </summary>
		private void XAxis_Method(SimpleAttributes sa)
		{
			switch (this.Type)
			{
			case Enums.Item.ChartType.Bubble:
				sa.IsBrowsable = true;
				break;
			default:
				sa.IsBrowsable = false;
				break;
			}
		}

		private ChartYAxis yAxis;
		[SimpleLocalize("Item.ChartItem.YAxis", "Item.ChartItem.YAxis.Description", "Property.Category.Format")]
		[SimpleOrder(229)]
		[SimpleMethod("YAxis_Method")]
		public ChartYAxis YAxis {
			get { return yAxis;  }
			set { yAxis = value; }
		}
		/// <summary>
		/// The main Y axis is hidden only for PerformanceMap and Pie, so both Bubble and the
		/// category charts show it.
		/// </summary>
		private void YAxis_Method(SimpleAttributes sa)
		{
			switch (this.Type)
			{
			case Enums.Item.ChartType.PerformanceMap:
			case Enums.Item.ChartType.Pie:
				sa.IsBrowsable = false;
				break;
			default:
				sa.IsBrowsable = true;
				break;
			}
		}

		private ChartYAxis[] mixedYAxes;
		[SimpleLocalize("Item.ChartItem.MixedYAxes", "Item.ChartItem.MixedYAxes.Description", "Property.Category.Format")]
		[SimpleOrder(230)]
		[TypeConverter(typeof(ChartYAxisArrayConverter))]
		[Editor(typeof(EmptyEditor), typeof(UITypeEditor))]
		[SimpleMethod("MixedYAxes_Method")]
		public ChartYAxis[] MixedYAxes {
			get { return mixedYAxes; }
			// Axes at indices beyond the current array's length count as newly added and are
			// placed on the right, while positions that existed before keep their placement.
			// Example: with one current axis and a new array of three, indices 1 and 2 are set to
			// Right. With no current array, every axis is set to Right. The setter changes the
			// axis objects passed in.
			set { 
				if(value != null && value.Length > 0)
				{
					int length = mixedYAxes != null ? mixedYAxes.Length : 0;
					for(int i = length; i < value.Length; i++)
						value[i].Placement = Enums.Item.ChartYAxisPlacement.Right;
				}
				mixedYAxes = value;
			}
		}
		/// <summary>
		/// Extra Y axes are hidden for Bubble, PerformanceMap and Pie.
		/// </summary>
		private void MixedYAxes_Method(SimpleAttributes sa)
		{
			switch (this.Type)
			{
			case Enums.Item.ChartType.Bubble:
			case Enums.Item.ChartType.PerformanceMap:
			case Enums.Item.ChartType.Pie:
				sa.IsBrowsable = false;
				break;
			default:
				sa.IsBrowsable = true;
				break;
			}
		}

		private double mixedEnforceAxisValue;
		/// <summary>
		/// May hold NaN through DoubleNanConverter, and GetChart passes NaN to the renderer as
		/// Single.MinValue.
		/// </summary>
		[SimpleLocalize("Item.ChartItem.MixedEnforceAxisValue", "Item.ChartItem.MixedEnforceAxisValue.Description", "Property.Category.Format")]
		[SimpleOrder(231)]
		[TypeConverter(typeof(DoubleNanConverter))]
		[SimpleMethod("MixedEnforceAxisValue_Method")]
		public double MixedEnforceAxisValue {
			get { return mixedEnforceAxisValue;  }
			set { mixedEnforceAxisValue = value; }
		}
		/// <summary>
		/// Hidden for Bubble, PerformanceMap and Pie.
		/// </summary>
		private void MixedEnforceAxisValue_Method(SimpleAttributes sa)
		{
			switch (this.Type)
			{
			case Enums.Item.ChartType.Bubble:
			case Enums.Item.ChartType.PerformanceMap:
			case Enums.Item.ChartType.Pie:
				sa.IsBrowsable = false;
				break;
			default:
				sa.IsBrowsable = true;
				break;
			}
		}

		private Color backColor;
		[SimpleLocalize("Item.ChartItem.BackColor", "Item.ChartItem.BackColor.Description", "Property.Category.Format")]
		[SimpleOrder(232)]
		[SimpleMethod("BackColor_Method")]
		[Editor(typeof(ColorTransparencyEditor), typeof(UITypeEditor))]
		public Color BackColor {
			get { return backColor;  }
			set { backColor = value; }
		}
		/// <summary>
		/// Background color is shown for every type except PerformanceMap.
		/// </summary>
		private void BackColor_Method(SimpleAttributes sa)
		{
			sa.IsBrowsable = this.Type != Enums.Item.ChartType.PerformanceMap;
		}

		private Color areaColor;
		[SimpleLocalize("Item.ChartItem.AreaColor", "Item.ChartItem.AreaColor.Description", "Property.Category.Format")]
		[SimpleOrder(233)]
		[SimpleMethod("AreaColor_Method")]
		[Editor(typeof(ColorTransparencyEditor), typeof(UITypeEditor))]
		public Color AreaColor {
			get { return areaColor;  }
			set { areaColor = value; }
		}
		/// <summary>
		/// Plot-area color is hidden for PerformanceMap and Pie.
		/// </summary>
		private void AreaColor_Method(SimpleAttributes sa)
		{
			sa.IsBrowsable = this.Type != Enums.Item.ChartType.PerformanceMap && this.Type != Enums.Item.ChartType.Pie;
		}

		/// <summary>
		/// Fraction handed to the renderer as the even-band background fade
		/// (CategoryAxis.EvenBackColorFade); the default is 1.
		/// </summary>
		private double areaInterlace;
		[SimpleLocalize("Item.ChartItem.AreaInterlace", "Item.ChartItem.AreaInterlace.Description", "Property.Category.Format")]
		[SimpleOrder(234)]
		[TypeConverter(typeof(PercentPlusConverter))]
		[SimpleMethod("AreaInterlace_Method")]
		public double AreaInterlace {
			get { return areaInterlace;  }
			set { areaInterlace = value; }
		}
		/// <summary>
		/// Hidden for PerformanceMap and Pie, like AreaColor.
		/// </summary>
		private void AreaInterlace_Method(SimpleAttributes sa)
		{
			sa.IsBrowsable = this.Type != Enums.Item.ChartType.PerformanceMap && this.Type != Enums.Item.ChartType.Pie;
		}

		/// <summary>
		/// Has no SimpleMethod, so the color scale is shown for every chart type.
		/// </summary>
		private ChartValueColor valueColor;
		[SimpleLocalize("Item.ChartItem.ValueColor", "Item.ChartItem.ValueColor.Description", "Property.Category.Format")]
		[SimpleOrder(235)]
		public ChartValueColor ValueColor {
			get { return valueColor;  }
			set { valueColor = value; }
		}

		private ChartBubbleLabel bubbleLabel;
		[SimpleLocalize("Item.ChartItem.BubbleLabel", "Item.ChartItem.BubbleLabel.Description", "Property.Category.Format")]
		[SimpleOrder(236)]
		[SimpleMethod("BubbleLabel_Method")]
		public ChartBubbleLabel BubbleLabel {
			get { return bubbleLabel;  }
			set { bubbleLabel = value; }
		}
		/// <summary>
		/// The bubble settings from here on are shown only for Bubble charts.
		/// </summary>
		private void BubbleLabel_Method(SimpleAttributes sa)
		{
			sa.IsBrowsable = this.Type == Enums.Item.ChartType.Bubble;
		}

		private double bubbleCircleMinimumSize;
		/// <summary>
		/// GetChart truncates this minimum to an int, while the maximum is passed as a double.
		/// </summary>
		[SimpleLocalize("Item.ChartItem.BubbleCircleMinimumSize", "Item.ChartItem.BubbleCircleMinimumSize.Description", "Property.Category.Format")]
		[SimpleOrder(237)]
		[TypeConverter(typeof(DoublePlusConverter))]
		[SimpleMethod("BubbleCircleMinimumSize_Method")]
		public double BubbleCircleMinimumSize {
			get { return bubbleCircleMinimumSize;  }
			set { bubbleCircleMinimumSize = value; }
		}
		private void BubbleCircleMinimumSize_Method(SimpleAttributes sa)
		{
			sa.IsBrowsable = this.Type == Enums.Item.ChartType.Bubble;
		}

		private double bubbleCircleMaximumSize;
		[SimpleLocalize("Item.ChartItem.BubbleCircleMaximumSize", "Item.ChartItem.BubbleCircleMaximumSize.Description", "Property.Category.Format")]
		[SimpleOrder(238)]
		[TypeConverter(typeof(DoublePlusConverter))]
		[SimpleMethod("BubbleCircleMaximumSize_Method")]
		public double BubbleCircleMaximumSize {
			get { return bubbleCircleMaximumSize;  }
			set { bubbleCircleMaximumSize = value; }
		}
		private void BubbleCircleMaximumSize_Method(SimpleAttributes sa)
		{
			sa.IsBrowsable = this.Type == Enums.Item.ChartType.Bubble;
		}

		/// <summary>
		/// When true, GetChart asks the renderer to widen the axes so whole circles fit (AxisAll);
		/// when false no correction is made.
		/// </summary>
		private bool bubbleCircleEntireSize;
		[SimpleLocalize("Item.ChartItem.BubbleCircleEntireSize", "Item.ChartItem.BubbleCircleEntireSize.Description", "Property.Category.Format")]
		[SimpleOrder(239)]
		[SimpleMethod("BubbleCircleEntireSize_Method")]
		public bool BubbleCircleEntireSize {
			get { return bubbleCircleEntireSize;  }
			set { bubbleCircleEntireSize = value; }
		}
		private void BubbleCircleEntireSize_Method(SimpleAttributes sa)
		{
			sa.IsBrowsable = this.Type == Enums.Item.ChartType.Bubble;
		}

		private Color bubbleLineColor;
		[SimpleLocalize("Item.ChartItem.BubbleLineColor", "Item.ChartItem.BubbleLineColor.Description", "Property.Category.Format")]
		[SimpleOrder(240)]
		[SimpleMethod("BubbleLineColor_Method")]
		public Color BubbleLineColor {
			get { return bubbleLineColor;  }
			set { bubbleLineColor = value; }
		}
		private void BubbleLineColor_Method(SimpleAttributes sa)
		{
			sa.IsBrowsable = this.Type == Enums.Item.ChartType.Bubble;
		}

		private ChartLabel pieLabel;
		[SimpleLocalize("Item.ChartItem.PieLabel", "Item.ChartItem.PieLabel.Description", "Property.Category.Format")]
		[SimpleOrder(250)]
		[SimpleMethod("PieLabel_Method")]
		public ChartLabel PieLabel {
			get { return pieLabel;  }
			set { pieLabel = value; }
		}
		/// <summary>
		/// The pie settings from here on are shown only for Pie charts.
		/// </summary>
		private void PieLabel_Method(SimpleAttributes sa)
		{
			sa.IsBrowsable = this.Type == Enums.Item.ChartType.Pie;
		}

		private ChartMark pieMark;
		[SimpleLocalize("Item.ChartItem.PieMark", "Item.ChartItem.PieMark.Description", "Property.Category.Format")]
		[SimpleOrder(251)]
		[SimpleMethod("PieMark_Method")]
		public ChartMark PieMark {
			get { return pieMark;  }
			set { pieMark = value; }
		}
		private void PieMark_Method(SimpleAttributes sa)
		{
			sa.IsBrowsable = this.Type == Enums.Item.ChartType.Pie;
		}

		private double pieDisplacement;
		[SimpleLocalize("Item.ChartItem.PieDisplacement", "Item.ChartItem.PieDisplacement.Description", "Property.Category.Format")]
		[SimpleOrder(252)]
		[TypeConverter(typeof(PercentPlusConverter))]
		[SimpleMethod("PieDisplacement_Method")]
		public double PieDisplacement {
			get { return pieDisplacement;  }
			set { pieDisplacement = value; }
		}
		private void PieDisplacement_Method(SimpleAttributes sa)
		{
			sa.IsBrowsable = this.Type == Enums.Item.ChartType.Pie;
		}

		/// <summary>
		/// Fraction below which slices are merged into one rest slice; GetChart turns it into a
		/// percent, so 0.05 becomes 5.
		/// </summary>
		private double pieMerging;
		[SimpleLocalize("Item.ChartItem.PieMerging", "Item.ChartItem.PieMerging.Description", "Property.Category.Format")]
		[SimpleOrder(253)]
		[TypeConverter(typeof(PercentPlusConverter))]
		[SimpleMethod("PieMerging_Method")]
		public double PieMerging {
			get { return pieMerging;  }
			set { pieMerging = value; }
		}
		private void PieMerging_Method(SimpleAttributes sa)
		{
			sa.IsBrowsable = this.Type == Enums.Item.ChartType.Pie;
		}

		private double pieAngle;
		[SimpleLocalize("Item.ChartItem.PieAngle", "Item.ChartItem.PieAngle.Description", "Property.Category.Format")]
		[SimpleOrder(254)]
		[SimpleMethod("PieAngle_Method")]
		[TypeConverter(typeof(AngleConverter))]
		public double PieAngle {
			get { return pieAngle;  }
			set { pieAngle = value; }
		}
		private void PieAngle_Method(SimpleAttributes sa)
		{
			sa.IsBrowsable = this.Type == Enums.Item.ChartType.Pie;
		}

		/// <summary>
		/// Relative slice height, which GetChart halves before passing it on: 0.3 becomes 0.15.
		/// </summary>
		private double pieHeight;
		[SimpleLocalize("Item.ChartItem.PieHeight", "Item.ChartItem.PieHeight.Description", "Property.Category.Format")]
		[SimpleOrder(255)]
		[TypeConverter(typeof(PercentPlusConverter))]
		[SimpleMethod("PieHeight_Method")]
		public double PieHeight {
			get { return pieHeight;  }
			set { pieHeight = value; }
		}
		private void PieHeight_Method(SimpleAttributes sa)
		{
			sa.IsBrowsable = this.Type == Enums.Item.ChartType.Pie;
		}

		private bool pieKeepRatio;
		[SimpleLocalize("Item.ChartItem.PieKeepRatio", "Item.ChartItem.PieKeepRatio.Description", "Property.Category.Format")]
		[SimpleOrder(256)]
		[SimpleMethod("PieKeepRatio_Method")]
		public bool PieKeepRatio {
			get { return pieKeepRatio;  }
			set { pieKeepRatio = value; }
		}
		private void PieKeepRatio_Method(SimpleAttributes sa)
		{
			sa.IsBrowsable = this.Type == Enums.Item.ChartType.Pie;
		}

		private Enums.Item.ChartPieShadowStyle pieShadowStyle;
		[SimpleLocalize("Item.ChartItem.PieShadowStyle", "Item.ChartItem.PieShadowStyle.Description", "Property.Category.Format")]
		[SimpleOrder(257)]
		[SimpleMethod("PieShadowStyle_Method")]
		public Enums.Item.ChartPieShadowStyle PieShadowStyle {
			get { return pieShadowStyle;  }
			set { pieShadowStyle = value; }
		}
		private void PieShadowStyle_Method(SimpleAttributes sa)
		{
			sa.IsBrowsable = this.Type == Enums.Item.ChartType.Pie;
		}

		/// <summary>
		/// Relative size of the inner hole of the pie; the default is 0.75.
		/// </summary>
		private double dougnutHole;
		[SimpleLocalize("Item.ChartItem.DougnutHole", "Item.ChartItem.DougnutHole.Description", "Property.Category.Format")]
		[SimpleOrder(258)]
		[TypeConverter(typeof(PercentPlusConverter))]
		[SimpleMethod("DougnutHole_Method")]
		public double DougnutHole {
			get { return dougnutHole;  }
			set { dougnutHole = value; }
		}
		private void DougnutHole_Method(SimpleAttributes sa)
		{
			sa.IsBrowsable = this.Type == Enums.Item.ChartType.Pie;
		}

		/// <summary>
		/// Colors handed to new series by the Value setter, cycled by serie position.
		/// </summary>
		private static Color[] defaultSerieColor = { 
			Color.FromArgb(255, 112, 67),
			Color.FromArgb( 0, 121, 107),
			Color.FromArgb(255, 171, 145),
			Color.FromArgb( 38, 166, 154)
		};

		//Public
		public DrawInfo DrawBack;

		//Contructor
		public ChartItem(DocumentFactory factory) : base(factory)
		{
			// Starting values for a new chart. ReadXml overwrites most of them, using its own
			// fallbacks when an attribute is missing.
			DefaultSize = new Size(500, 400);

			MaximumSize   = new Size(8192, 8192);
			MinimumSize   = new Size(1, 1);
			Transform     = Designer.Controls.Layout.TransformType.All;
			
			LinkType      = Enums.Item.LinkType.None;
			LinkPanel     = null;
			LinkUrl       = null;
			LinkTab       = false;
			LinkTime      = null;
			LinkArgs      = null;
			LinkConfirm   = false;

			// Value is assigned before Type, so the Type setter finds Series null and has nothing
			// to update yet.
			Value = null;
			Type = Enums.Item.ChartType.Bar;
			// Every sub-object is created through the factory with this item as parent, and
			// GetChart later reads these without null checks, so each one must exist before the
			// first draw.
			Title = (ChartTitle) this.Factory.GetSubItem("ChartTitle", this);
			Legend = (ChartLegend) this.Factory.GetSubItem("ChartLegend", this);
			PerformanceMapType = Enums.Item.PerformanceMapType.Mixed;
			PerformanceMapLabel = (ChartMapLabel) this.Factory.GetSubItem("ChartMapLabel", this);
			PerformanceMapStyle = (ChartMapStyle) this.Factory.GetSubItem("ChartMapStyle", this);
			MixedCategoryGap = 0;
			CategoryAxis = (ChartCategoryAxis) this.Factory.GetSubItem("ChartCategoryAxis", this);
			XAxis = (ChartXAxis) this.Factory.GetSubItem("ChartXAxis", this);
			YAxis = (ChartYAxis) this.Factory.GetSubItem("ChartYAxis", this);
			// Going through the setter with null skips its placement loop and leaves the extra Y
			// axes empty.
			MixedYAxes = null;
			MixedEnforceAxisValue = 0;
			BackColor = Color.White;
			AreaColor = Color.Empty;
			AreaInterlace = 1;
			ValueColor = (ChartValueColor) this.Factory.GetSubItem("ChartValueColor", this);
			BubbleLabel = (ChartBubbleLabel) this.Factory.GetSubItem("ChartBubbleLabel", this);
			BubbleCircleMinimumSize = 5;
			BubbleCircleMaximumSize = 120;
			BubbleCircleEntireSize = true;
			BubbleLineColor = Color.White;
			PieLabel = (ChartLabel) this.Factory.GetSubItem("ChartLabel", this);
			PieMark = (ChartMark) this.Factory.GetSubItem("ChartMark", this);
			PieDisplacement = 0.01;
			PieMerging = 0;
			PieAngle = 0;
			PieHeight = 0;
			PieKeepRatio = true;
			PieShadowStyle = Enums.Item.ChartPieShadowStyle.Uniform;
			DougnutHole = 0.75;
		}

		// XMLStorable
		public override void ReadXml(XmlReader reader)
		{
			// A plain read is a full read that also loads link settings and the data binding.
			this.ReadXml(reader, false);
		}
		/// <summary>
		/// Reads in exactly the order WriteXml writes. With styleOnly, the link settings and Value
		/// are skipped, and the existing sub-objects are updated in place instead of being
		/// replaced.
		/// </summary>
		public override void ReadXml(XmlReader reader, bool styleOnly)
		{
			// The base item reads its own part first, which leaves the reader positioned before
			// this item's Chart element.
			base.ReadXml(reader, styleOnly);

			// Chart
			XmlUtil.ReadTo(reader, this.Tag);

			// Style
			XmlUtil.ReadTo(reader, "Style");

			// Common
			XmlUtil.ReadTo(reader, "Common");
			// Link settings are content rather than style, so a style-only read keeps the current
			// ones.
			if (!styleOnly)
			{
				// A missing or unreadable LinkType falls back to None, which hides every other
				// link property.
				LinkType =  (Enums.Item.LinkType) XmlUtil.ToInt32(reader.GetAttribute("LinkType") , (int) Enums.Item.LinkType.None);
				LinkUrl =                                         reader.GetAttribute("LinkUrl");
				LinkTab =                         XmlUtil.ToBool (reader.GetAttribute("LinkTab"), false);
				LinkConfirm =                     XmlUtil.ToBool (reader.GetAttribute("LinkConfirm"), false);

				// An empty LinkPanel element leaves LinkPanel as it was, so only a written panel
				// replaces the current one.
				XmlUtil.ReadTo(reader, "LinkPanel");
				if(!reader.IsEmptyElement)
					LinkPanel = new CyraVexPanel(reader);

				// ReadTo is given Common as a second name, and the name check that follows handles
				// the case where the reader did not stop on LinkArgs.
				XmlUtil.ReadTo(reader, "LinkArgs", "Common");
				if (reader.Name == "LinkArgs" && !reader.IsEmptyElement)
				{
					// Empty LinkArg elements are kept as null entries so the argument positions
					// match those that were written.
					List<DataSpaceDimension> params_ = new List<DataSpaceDimension>();
					while(XmlUtil.Read(reader))
					{
						if (reader.Name == "LinkArg" && reader.NodeType == XmlNodeType.Element)
						{
							if (!reader.IsEmptyElement)
								params_.Add(new DataSpaceDimension(reader));
							else
								params_.Add(null);
						}
						else if (reader.Name == "LinkArgs" && reader.NodeType == XmlNodeType.EndElement)
						{
							// The closing LinkArgs tag ends the list; any other node inside it is
							// skipped.
							break;
						}
					}
					// Arguments are stored in document order.
					LinkArgs = params_.ToArray();
				}
				else
				{
					// A missing or empty LinkArgs element clears the arguments.
					LinkArgs = null;
				}

				// As with LinkPanel, an empty or missing LinkTime leaves the current value.
				XmlUtil.ReadTo(reader, "LinkTime", "Common");
				if (reader.Name == "LinkTime" && !reader.IsEmptyElement)
					LinkTime = new DataSpaceDimension(reader);
			}

			// Data
			XmlUtil.ReadTo(reader, "Data");
			// Type is set before Value and Series are read, so the Value setter builds its new
			// series with the loaded chart type. A Series element read later replaces them anyway.
			Type = (Enums.Item.ChartType) XmlUtil.ToInt32(reader.GetAttribute("Type"), (int) Enums.Item.ChartType.Bar);
			// Each Data attribute falls back to the value shown when it is missing, both in full
			// and in style-only reads.
			PerformanceMapType =     (Enums.Item.PerformanceMapType) XmlUtil.ToInt32 (reader.GetAttribute("PerformanceMapType"),   (int) Enums.Item.PerformanceMapType.Mixed);
			MixedCategoryGap   =                          XmlUtil.ToInt32 (reader.GetAttribute("MixedCategoryGap"),                            0);
			MixedEnforceAxisValue =                       XmlUtil.ToDouble(reader.GetAttribute("MixedEnforceAxisValue"),                             0);
			BubbleCircleMinimumSize =                     XmlUtil.ToDouble(reader.GetAttribute("BubbleCircleMinimumSize"),                           5);
			BubbleCircleMaximumSize =                     XmlUtil.ToDouble(reader.GetAttribute("BubbleCircleMaximumSize"),                         120);
			BubbleCircleEntireSize =                      XmlUtil.ToBool  (reader.GetAttribute("BubbleCircleEntireSize"),                       false);
			BubbleLineColor =                             XmlUtil.ToColor (reader.GetAttribute("BubbleLineColor"),                      Color.Black);
			PieDisplacement =                             XmlUtil.ToDouble(reader.GetAttribute("PieDisplacement"),                                0.01);
			PieMerging =                                  XmlUtil.ToDouble(reader.GetAttribute("PieMerging"),                                        0);
			PieAngle =                                    XmlUtil.ToDouble(reader.GetAttribute("PieAngle"),                                          0);
			PieHeight =                                   XmlUtil.ToDouble(reader.GetAttribute("PieHeight"),                                         0);
			PieKeepRatio =                                XmlUtil.ToBool  (reader.GetAttribute("PieKeepRatio"),                                   true);
			PieShadowStyle = (Enums.Item.ChartPieShadowStyle) XmlUtil.ToInt32 (reader.GetAttribute("PieShadowStyle"),        (int) Enums.Item.ChartPieShadowStyle.Uniform);
			DougnutHole =                                 XmlUtil.ToDouble(reader.GetAttribute("DougnutHole"),                                    0.75);
			BackColor =                                   XmlUtil.ToColor (reader.GetAttribute("BackColor"),                           Color.White);
			AreaColor =                                   XmlUtil.ToColor (reader.GetAttribute("AreaColor"),                            Color.Empty);
			AreaInterlace =                               XmlUtil.ToDouble(reader.GetAttribute("AreaInterlace"),                                     1);

			// The data binding is read only in full reads. Its setter rebuilds Series, which the
			// Series element below may replace again.
			if (!styleOnly)
			{
				XmlUtil.ReadTo(reader, "Value");
				if (!reader.IsEmptyElement)
					Value = new DataSpaceChartValue(reader);
			}

			// In a full read a fresh axis replaces the old one before reading; in a style-only
			// read the current axis reads the style into itself.
			XmlUtil.ReadTo(reader, "CategoryAxis");
			if (reader.Name == "CategoryAxis" && !reader.IsEmptyElement)
			{
				if (!styleOnly)
					CategoryAxis = (ChartCategoryAxis) this.Factory.GetSubItem("ChartCategoryAxis", this);
				this.CategoryAxis.ReadXml(reader, styleOnly);
			}

			// Rebuilds the serie list from the file. Series keep file order, and this order must
			// match Value.Series because the Value setter and the data model pair them by index.
			XmlUtil.ReadTo(reader, "Series");
			if (reader.Name == "Series" && !reader.IsEmptyElement)
			{
				List<ChartSerie> series = new List<ChartSerie>();
				while(XmlUtil.Read(reader))
				{
					if (reader.Name == "Serie" && reader.NodeType == XmlNodeType.Element)
					{
						if(!reader.IsEmptyElement)
						{
							ChartSerie serie = null;
							// A full read creates a new serie for each element, while a style-only
							// read reuses the serie at the same position.
							if (!styleOnly)
							{
								serie = (ChartSerie) this.Factory.GetSubItem("ChartSerie", this);
							}
							else if (this.Series != null && series.Count < this.Series.Length)
							{
								serie = this.Series[series.Count];
							}

							// In a style-only read, Serie elements beyond the current series are
							// neither read nor added, so styling never makes the list longer.
							if (serie != null)
							{
								serie.ReadXml(reader, styleOnly);
								series.Add(serie);
							}
						}
						else
						{
							// An empty Serie element becomes a null entry, matching how WriteXml
							// writes a null serie.
							series.Add(null);
						}
					}
					else if (reader.Name == "Series" && reader.NodeType == XmlNodeType.EndElement)
					{
						break;
					}
				}
				// This padding happens only in style mode; after a full read, Series is exactly
				// what the file lists.
				if (styleOnly && this.Series != null)
				{
					// Series not present in the file keep their current settings.
					for (int i = series.Count; i < this.Series.Length; i++)
						series.Add(this.Series[i]);
				}
				// The property setter only stores the array and does not pair series with columns
				// again.
				Series = series.ToArray();
			}

			// Same replace-or-restyle pattern as CategoryAxis.
			XmlUtil.ReadTo(reader, "XAxis");
			if (reader.Name == "XAxis" && !reader.IsEmptyElement)
			{
				if (!styleOnly)
					XAxis = (ChartXAxis) this.Factory.GetSubItem("ChartXAxis", this);
				this.XAxis.ReadXml(reader, styleOnly);
			}

			XmlUtil.ReadTo(reader, "YAxis");
			if (reader.Name == "YAxis" && !reader.IsEmptyElement)
			{
				if (!styleOnly)
					YAxis = (ChartYAxis) this.Factory.GetSubItem("ChartYAxis", this);
				this.YAxis.ReadXml(reader, styleOnly);
			}

			// Extra Y axes are read like series: fresh axes in a full read, existing axes by
			// position in a style-only read, and null for empty elements.
			XmlUtil.ReadTo(reader, "MixedYAxes");
			if (reader.Name == "MixedYAxes" && !reader.IsEmptyElement)
			{
				List<ChartYAxis> axes = new List<ChartYAxis>();
				while (XmlUtil.Read(reader))
				{
					if (reader.Name == "MixedYAxis" && reader.NodeType == XmlNodeType.Element)
					{
						if (!reader.IsEmptyElement)
						{
							ChartYAxis axis = null;
							if (!styleOnly)
							{
								axis = (ChartYAxis) this.Factory.GetSubItem("ChartYAxis", this);
							}
							else if (this.MixedYAxes != null && axes.Count < this.MixedYAxes.Length)
							{
								axis = this.MixedYAxes[axes.Count];
							}

							if (axis != null)
							{
								axis.ReadXml(reader, styleOnly);
								axes.Add(axis);
							}
						}
						else
						{
							axes.Add(null);
						}
					}
					else if (reader.Name == "MixedYAxes" && reader.NodeType == XmlNodeType.EndElement)
					{
						break;
					}
				}
				// This bypasses the MixedYAxes setter, so loaded axes keep their saved placement.
				mixedYAxes = axes.ToArray();
			}
			else
			{
				// A missing or empty MixedYAxes element clears the extra axes in both read modes.
				MixedYAxes = null;
			}

			// Each of the remaining sub-objects follows the same pattern: replaced in a full read,
			// restyled in place in a style-only read, and left as it was when its element is
			// missing or empty.
			XmlUtil.ReadTo(reader, "ValueColor");
			if (reader.Name == "ValueColor" && !reader.IsEmptyElement)
			{
				if (!styleOnly)
					ValueColor = (ChartValueColor) this.Factory.GetSubItem("ChartValueColor", this);
				this.ValueColor.ReadXml(reader, styleOnly);
			}

			XmlUtil.ReadTo(reader, "PieLabel");
			if (reader.Name == "PieLabel" && !reader.IsEmptyElement)
			{
				if (!styleOnly)
					PieLabel = (ChartLabel) this.Factory.GetSubItem("ChartLabel", this);
				this.PieLabel.ReadXml(reader, styleOnly);
			}

			// From Title on, ReadTo is bounded by this item's own tag.
			XmlUtil.ReadTo(reader, "Title", this.Tag);
			if (reader.Name == "Title" && !reader.IsEmptyElement)
			{
				if (!styleOnly)
					Title = (ChartTitle) this.Factory.GetSubItem("ChartTitle", this);
				this.Title.ReadXml(reader, styleOnly);
			}

			XmlUtil.ReadTo(reader, "Legend", this.Tag);
			if (reader.Name == "Legend" && !reader.IsEmptyElement)
			{
				if (!styleOnly)
					Legend = (ChartLegend) this.Factory.GetSubItem("ChartLegend", this);
				this.Legend.ReadXml(reader, styleOnly);
			}

			XmlUtil.ReadTo(reader, "PieMark", this.Tag);
			if (reader.Name == "PieMark" && !reader.IsEmptyElement)
			{
				if (!styleOnly)
					PieMark = (ChartMark) this.Factory.GetSubItem("ChartMark", this);
				this.PieMark.ReadXml(reader, styleOnly);
			}

			XmlUtil.ReadTo(reader, "BubbleLabel", this.Tag);
			if (reader.Name == "BubbleLabel" && !reader.IsEmptyElement)
			{
				if (!styleOnly)
					BubbleLabel = (ChartBubbleLabel) this.Factory.GetSubItem("ChartBubbleLabel", this);
				this.BubbleLabel.ReadXml(reader, styleOnly);
			}

			XmlUtil.ReadTo(reader, "PerformanceMapLabel", this.Tag);
			if (reader.Name == "PerformanceMapLabel" && !reader.IsEmptyElement)
			{
				if (!styleOnly)
					PerformanceMapLabel = (ChartMapLabel) this.Factory.GetSubItem("ChartMapLabel", this);
				this.PerformanceMapLabel.ReadXml(reader, styleOnly);
			}

			XmlUtil.ReadTo(reader, "PerformanceMapStyle", this.Tag);
			if (reader.Name == "PerformanceMapStyle" && !reader.IsEmptyElement)
			{
				if (!styleOnly)
					PerformanceMapStyle = (ChartMapStyle) this.Factory.GetSubItem("ChartMapStyle", this);
				this.PerformanceMapStyle.ReadXml(reader, styleOnly);
			}
		}
		/// <summary>
		/// A plain write is a full write with link settings and the data binding.
		/// </summary>
		public override void WriteXml(XmlWriter writer)
		{
			this.WriteXml(writer, false);
		}
		/// <summary>
		/// Writes the layout ReadXml expects: the Chart element holding Style, Common and then
		/// Data, with every sub-object as a child element of Data. A sub-object that is missing or
		/// null is written as an empty element.
		/// </summary>
		public override void WriteXml(XmlWriter writer, bool styleOnly)
		{
			base.WriteXml(writer, styleOnly);

			// Chart
			writer.WriteStartElement(this.Tag);
		
			// Style
			writer.WriteStartElement("Style");
			// Style is always written empty and exists only so the reader can step past it.
			writer.WriteEndElement();

			// Common
			writer.WriteStartElement("Common");
			// The Common element is always written, but its link content only in full writes,
			// mirroring the reader.
			if (!styleOnly)
			{
				// Enum values are stored as their integer values and cast back on read.
				writer.WriteAttributeString("LinkType",    XmlUtil.ToString((int) LinkType));
				writer.WriteAttributeString("LinkUrl",                      LinkUrl);
				writer.WriteAttributeString("LinkTab",     XmlUtil.ToString      (LinkTab));
				writer.WriteAttributeString("LinkConfirm", XmlUtil.ToString      (LinkConfirm));

				// LinkPanel is always present and left empty when there is no panel; the reader
				// treats an empty element as "keep current".
				writer.WriteStartElement("LinkPanel");
				if (LinkPanel != null)
					LinkPanel.WriteXml(writer);
				writer.WriteEndElement();

				// A null argument becomes an empty LinkArg so the positions stay the same on
				// reload.
				writer.WriteStartElement("LinkArgs");
				if (LinkArgs != null)
				{
					foreach (DataSpaceDimension arg in LinkArgs)
					{
						writer.WriteStartElement("LinkArg");
						if (arg != null)
							arg.WriteXml(writer);
						writer.WriteEndElement();
					}
				}
				writer.WriteEndElement();

				writer.WriteStartElement("LinkTime");
				if (LinkTime != null)
					LinkTime.WriteXml(writer);
				writer.WriteEndElement();
			}
			writer.WriteEndElement();

			// Data
			writer.WriteStartElement("Data");
			// All scalar format settings are written as attributes of Data, enums as integers.
			writer.WriteAttributeString("Type",                   XmlUtil.ToString((int)                 Type));
			writer.WriteAttributeString("PerformanceMapType",     XmlUtil.ToString((int)    PerformanceMapType));
			writer.WriteAttributeString("MixedCategoryGap",       XmlUtil.ToString      (     MixedCategoryGap));
			writer.WriteAttributeString("MixedEnforceAxisValue",  XmlUtil.ToString      (mixedEnforceAxisValue));
			writer.WriteAttributeString("BubbleCircleMinimumSize",XmlUtil.ToString      (bubbleCircleMinimumSize));
			writer.WriteAttributeString("BubbleCircleMaximumSize",XmlUtil.ToString      (bubbleCircleMaximumSize));
			writer.WriteAttributeString("BubbleCircleEntireSize", XmlUtil.ToString      (bubbleCircleEntireSize));
			writer.WriteAttributeString("BubbleLineColor",        XmlUtil.ToString      (bubbleLineColor));
			writer.WriteAttributeString("PieDisplacement",        XmlUtil.ToString      (pieDisplacement));
			writer.WriteAttributeString("PieMerging",             XmlUtil.ToString      (pieMerging));
			writer.WriteAttributeString("PieAngle",               XmlUtil.ToString      (pieAngle));
			writer.WriteAttributeString("PieHeight",              XmlUtil.ToString      (pieHeight));
			writer.WriteAttributeString("PieKeepRatio",           XmlUtil.ToString      (pieKeepRatio));
			writer.WriteAttributeString("PieShadowStyle",         XmlUtil.ToString((int)pieShadowStyle));
			writer.WriteAttributeString("DougnutHole",            XmlUtil.ToString      (dougnutHole));
			writer.WriteAttributeString("BackColor",              XmlUtil.ToString      (backColor));
			writer.WriteAttributeString("AreaColor",              XmlUtil.ToString      (areaColor));
			writer.WriteAttributeString("AreaInterlace",          XmlUtil.ToString      (areaInterlace));

			// Value
			writer.WriteStartElement("Value");
			// The Value element is written even in style mode, but without content.
			if (!styleOnly && this.Value != null)
				this.Value.WriteXml(writer);
			writer.WriteEndElement();

			// CategoryAxis
			writer.WriteStartElement("CategoryAxis");
			if (this.CategoryAxis != null)
				this.CategoryAxis.WriteXml(writer, styleOnly);
			writer.WriteEndElement();

			// Series
			writer.WriteStartElement("Series");
			// A null serie writes an empty Serie element and reads back as null.
			if (this.Series != null)
			{
				foreach (ChartSerie serie in this.Series)
				{
					writer.WriteStartElement("Serie");
					if (serie != null)
						serie.WriteXml(writer, styleOnly);
					writer.WriteEndElement();
				}
			}
			writer.WriteEndElement();

			// XAxis
			writer.WriteStartElement("XAxis");
			if (this.XAxis != null)
				this.XAxis.WriteXml(writer, styleOnly);
			writer.WriteEndElement();

			// YAxis
			writer.WriteStartElement("YAxis");
			if (this.YAxis != null)
				this.YAxis.WriteXml(writer, styleOnly);
			writer.WriteEndElement();

			writer.WriteStartElement("MixedYAxes");
			// Extra Y axes are written in order with their own placement, which ReadXml keeps by
			// filling the field directly.
			if (this.MixedYAxes != null)
			{
				foreach (ChartYAxis axis in this.MixedYAxes)
				{
					writer.WriteStartElement("MixedYAxis");
					if (axis != null)
						axis.WriteXml(writer, styleOnly);
					writer.WriteEndElement();
				}
			}
			writer.WriteEndElement();

			// ValueColor
			writer.WriteStartElement("ValueColor");
			if (this.ValueColor != null)
				this.ValueColor.WriteXml(writer, styleOnly);
			writer.WriteEndElement();

			// PieLabel
			writer.WriteStartElement("PieLabel");
			if (this.PieLabel != null)
				this.PieLabel.WriteXml(writer, styleOnly);
			writer.WriteEndElement();

			// Title
			writer.WriteStartElement("Title");
			if (this.Title != null)
				this.Title.WriteXml(writer, styleOnly);
			writer.WriteEndElement();

			// Legend
			writer.WriteStartElement("Legend");
			if (this.Legend != null)
				this.Legend.WriteXml(writer, styleOnly);
			writer.WriteEndElement();

			// PieMark
			writer.WriteStartElement("PieMark");
			if (this.PieMark != null)
				this.PieMark.WriteXml(writer, styleOnly);
			writer.WriteEndElement();

			// BubbleLabel
			writer.WriteStartElement("BubbleLabel");
			if (this.BubbleLabel != null)
				this.BubbleLabel.WriteXml(writer, styleOnly);
			writer.WriteEndElement();

			// PerformanceMapLabel
			writer.WriteStartElement("PerformanceMapLabel");
			if (this.PerformanceMapLabel != null)
				this.PerformanceMapLabel.WriteXml(writer, styleOnly);
			writer.WriteEndElement();

			// PerformanceMapStyle
			writer.WriteStartElement("PerformanceMapStyle");
			if (this.PerformanceMapStyle != null)
				this.PerformanceMapStyle.WriteXml(writer, styleOnly);
			writer.WriteEndElement();

			// Closes the Data element.
			writer.WriteEndElement();
			// Closes this item's Chart element opened at the start.
			writer.WriteEndElement();

		}

		// Draw
		public override void Draw(MetaGraphics g, Rectangle r)
		{
			// Renders the chart into r and then rebuilds DrawBack from the regions the renderer
			// reports.
			Logger.Debug("Drawing...");
			// Stays null when Value is null, and ClearFilter in finally then receives null.
			Dictionary<DimensionSpace, int[]> oldFilter = null;
			try
			{
				if (this.Value != null)
				{
					// Narrows the shared data to this chart's measure and selections. The finally
					// block undoes it, because leaving it in place would also filter what other
					// users of Context.Data see.
					oldFilter = DataSpaceOperation.ApplyFilter(this.Context.Data, this.Value.Measure, this.Value.Selections);
					// GetChart builds its data model while the filter is active, so the chart
					// holds only the selected data.
					BasicChart chart = this.GetChart();

					g.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.AntiAlias;
					Logger.Debug("Rendering...");
					// The renderer returns the list of regions it drew, which becomes the hit-test
					// map.
					RendererEventManager rendererInfo = chart.Draw(g, r);
					Logger.Debug("Rendering completed.");

					// DrawBack is replaced only when there is data to draw. With no Value, the
					// previous map is kept, and an exception part-way leaves a partly filled map.
					this.DrawBack = new DrawInfo();
					// Bounds uses the item's own size at the origin rather than the drawing
					// rectangle r.
					this.DrawBack.Bounds = new Rectangle(0, 0, this.Bounds.Width, this.Bounds.Height);
					foreach (RendererEventItem rendererItem in rendererInfo.Items)
					{
						switch (rendererItem.Type)
						{
							// Truncate drops the fractions of the renderer's float rectangles, so
							// 10.7 becomes 10.
							case RendererEventItemEnum.Canvas: this.DrawBack.Chart = System.Drawing.Rectangle.Truncate(rendererItem.Rect);
								break;
							// Inserting at the front means that walking Items from the start
							// reaches the most recently reported regions first.
							case RendererEventItemEnum.Title: this.DrawBack.Items.Insert(0, new DrawItemInfo(System.Drawing.Rectangle.Truncate(rendererItem.Rect), DrawInfoType.Title));
								break;
							case RendererEventItemEnum.Legend:
								this.DrawBack.Items.Insert(0, new DrawItemInfo(System.Drawing.Rectangle.Truncate(rendererItem.Rect), DrawInfoType.Legend));
								break;
							case RendererEventItemEnum.AxisX:
								this.DrawBack.Items.Insert(0, new DrawItemInfo(System.Drawing.Rectangle.Truncate(rendererItem.Rect), DrawInfoType.XAxis));
								break;
							case RendererEventItemEnum.AxisY:
								// Y axes without a number (-1) are not recorded; the others keep
								// their number in Tag.
								if(rendererItem.Number != -1)
									this.DrawBack.Items.Insert(0, new DrawItemInfo(System.Drawing.Rectangle.Truncate(rendererItem.Rect), DrawInfoType.YAxis, rendererItem.Number));
								break;
							case RendererEventItemEnum.CategoryAxis:
								this.DrawBack.Items.Insert(0, new DrawItemInfo(System.Drawing.Rectangle.Truncate(rendererItem.Rect), DrawInfoType.CategoryAxis));
								break;
							case RendererEventItemEnum.Element:
								// Serie elements are recorded only for the category charts. Each
								// serie number gets a single entry that collects all its
								// rectangles, so a serie with three bars yields one item whose
								// Bounds holds three rectangles.
								if (rendererItem.Number != -1 && this.Type != Enums.Item.ChartType.Bubble && this.Type != Enums.Item.ChartType.PerformanceMap && this.Type != Enums.Item.ChartType.Pie)
								{
									bool nesNewItem = true;
									foreach (DrawItemInfo item in this.DrawBack.Items)
									{
										// Only Serie entries are checked, and they always carry a
										// boxed int, so the unboxing cast holds.
										if (item.Type == DrawInfoType.Serie && (int) item.Tag == rendererItem.Number)
										{
											item.Bounds.Add(System.Drawing.Rectangle.Truncate(rendererItem.Rect));
											nesNewItem = false;
											break;
										}
									}
									if (nesNewItem)
									{
										this.DrawBack.Items.Insert(0, new DrawItemInfo(System.Drawing.Rectangle.Truncate(rendererItem.Rect), DrawInfoType.Serie, rendererItem.Number));
									}
								}
								break;
						}
					}
				}
			}
			catch (Exception e)
			{
				// Render errors are logged as warnings and not rethrown, so a failing chart draws
				// nothing more but does not break the caller.
				Logger.Warning(e);
			}
			finally
			{
				DataSpaceOperation.ClearFilter(this.Context.Data, oldFilter);
			}
			Logger.Debug("Drawing completed.");
		}

		/// <summary>
		/// Translates every item setting into a new renderer chart. It reads the sub-objects and
		/// their nested parts without null checks, so all of them must be set, and it calls
		/// GetDataModel, which needs any filter already applied by the caller.
		/// </summary>
		public BasicChart GetChart()
		{
			BasicChart chart = new BasicChart();
			// The data is null when the item has no Context.
			chart.Data = this.GetDataModel();
			// The five single-type charts and Mixed all map to the renderer's Mixed chart, so each
			// serie's own type decides how it is drawn.
			switch (this.Type)
			{
				case Enums.Item.ChartType.Bubble:
					chart.ChartType = BasicChart.ChartTypeEnum.Bubble;
					break;
				case Enums.Item.ChartType.PerformanceMap:
					chart.ChartType = BasicChart.ChartTypeEnum.PerformanceMap;
					break;
				case Enums.Item.ChartType.Pie:
					chart.ChartType = BasicChart.ChartTypeEnum.Pie;
					break;
				case Enums.Item.ChartType.Mixed:
				case Enums.Item.ChartType.Bar:
				case Enums.Item.ChartType.Line:
				case Enums.Item.ChartType.Area:
				case Enums.Item.ChartType.LineSpline:
				case Enums.Item.ChartType.AreaSpline:
					chart.ChartType = BasicChart.ChartTypeEnum.Mixed;
					break;
			}
			// A disabled title is passed as a null font rather than a flag.
			if (this.Title.Enabled)
			{
				switch (this.Title.Placement)
				{
					case Enums.Item.ChartTitlePlacement.Left:
						chart.Title.Dock = DockPositionEnum.Left;
						break;
					case Enums.Item.ChartTitlePlacement.Right:
						chart.Title.Dock = DockPositionEnum.Right;
						break;
					case Enums.Item.ChartTitlePlacement.Top:
						chart.Title.Dock = DockPositionEnum.Top;
						break;
					case Enums.Item.ChartTitlePlacement.Bottom:
						chart.Title.Dock = DockPositionEnum.Bottom;
						break;
				}
				switch (this.Title.Alignment)
				{
					case Enums.Item.ChartTitleAlignment.Left:
						chart.Title.Alignment = TitleAlignment.Left;
						break;
					case Enums.Item.ChartTitleAlignment.Center:
						chart.Title.Alignment = TitleAlignment.Middle;
						break;
					case Enums.Item.ChartTitleAlignment.Right:
						chart.Title.Alignment = TitleAlignment.Right;
						break;
				}
				chart.Title.Margins = this.Title.Margin;
				chart.Title.Font = FontInfo.GetFont(this.Title.Font);
				chart.Title.Color = this.Title.Font.Color;
				chart.Title.Title = this.Title.Text;
			}
			else
			{
				chart.Title.Font = null;
			}
			// Default placement uses the saved legend location and size. The docked placements
			// pass only the width or height that matters and set the other dimension to 1.
			if (this.Legend.Enabled)
			{
				switch (this.Legend.Placement)
				{
					case Enums.Item.ChartLegendPlacement.Default:
						chart.Legend.LegendDock = DockPositionEnum.Default;
						chart.Legend.LegendRectangle = new RectangleF(this.Legend.Location, this.Legend.Size);
						break;
					case Enums.Item.ChartLegendPlacement.Left:
						chart.Legend.LegendDock = DockPositionEnum.Left;
						chart.Legend.LegendRectangle = new RectangleF(0,0,this.Legend.Width,1);
						break;
					case Enums.Item.ChartLegendPlacement.Right:
						chart.Legend.LegendDock = DockPositionEnum.Right;
						chart.Legend.LegendRectangle = new RectangleF(0, 0, this.Legend.Width, 1);
						break;
					case Enums.Item.ChartLegendPlacement.Top:
						chart.Legend.LegendDock = DockPositionEnum.Top;
						chart.Legend.LegendRectangle = new RectangleF(0, 0, 1, this.Legend.Height);
						break;
					case Enums.Item.ChartLegendPlacement.Bottom:
						chart.Legend.LegendDock = DockPositionEnum.Bottom;
						chart.Legend.LegendRectangle = new RectangleF(0, 0, 1, this.Legend.Height);
						break;
				}
				chart.Legend.LineColor = this.Legend.BorderColor;
				chart.Legend.BackgroundColor = this.Legend.BackColor;
				chart.Legend.Font = FontInfo.GetFont(this.Legend.Font);
				chart.Legend.Color = this.Legend.Font.Color;
			}
			else
			{
				// A disabled legend is passed as an empty rectangle.
				chart.Legend.LegendRectangle = Rectangle.Empty;
			}

			if (this.Series != null)
			{
				// Each entry of Series becomes one renderer serie in the same order, which must
				// match the serie order of the data model.
				foreach (ChartSerie serie in this.Series)
				{
					SerieProperites sp = new SerieProperites();
					switch (serie.Type)
					{
						case Enums.Item.ChartSerieType.Bar:
							sp.Type = ChartSeriesTypeEnum.Bar;
							break;
						case Enums.Item.ChartSerieType.Line:
							sp.Type = ChartSeriesTypeEnum.Line;
							break;
						case Enums.Item.ChartSerieType.Area:
							sp.Type = ChartSeriesTypeEnum.Area;
							break;
						case Enums.Item.ChartSerieType.LineSpline:
							sp.Type = ChartSeriesTypeEnum.LineSpline;
							break;
						case Enums.Item.ChartSerieType.AreaSpline:
							sp.Type = ChartSeriesTypeEnum.AreaSpline;
							break;
					}
					sp.AlternateText = serie.Text;
					// The 1-based axis choice becomes an index into MixedProperties.Axis, clamped
					// to between 0 and the number of extra axes. Axis 1 gives 0, the main Y axis
					// added first below; Axis 0 also gives 0; Axis 3 with one extra axis gives
					// min(1, 2) = 1.
					sp.AxisNumber = Math.Max(0, Math.Min(this.MixedYAxes != null ? this.MixedYAxes.Length : 0, serie.Axis - 1));
					// Line series read their detail mode from DetailLine and all other series from
					// DetailArea.
					if (serie.Type == Enums.Item.ChartSerieType.Line || serie.Type == Enums.Item.ChartSerieType.LineSpline)
					{
						switch (serie.DetailLine)
						{
							case Enums.Item.ChartSerieDetailLine.None:
								sp.ShowDetail = SerieValueEnum.none;
								break;

							case Enums.Item.ChartSerieDetailLine.Details:
								sp.ShowDetail = SerieValueEnum.detail;
								break;

							case Enums.Item.ChartSerieDetailLine.Normalized:
								sp.ShowDetail = SerieValueEnum.normalized;
								break;
						}
					}
					else 
					{
						switch (serie.DetailArea)
						{
							case Enums.Item.ChartSerieDetailArea.None:
								sp.ShowDetail = SerieValueEnum.none;
								break;

							case Enums.Item.ChartSerieDetailArea.Details:
								sp.ShowDetail = SerieValueEnum.detail;
								break;

							case Enums.Item.ChartSerieDetailArea.Normalized:
								sp.ShowDetail = SerieValueEnum.normalized;
								break;
						}
					}
					if (serie.Label.Enabled)
					{
						switch (serie.Label.Type)
						{
							case Enums.Item.ChartSerieLabelType.Solid:
								sp.Labels = LabelPresentationEnum.solid;
								break;
							case Enums.Item.ChartSerieLabelType.Details:
								sp.Labels = LabelPresentationEnum.details;
								break;
							case Enums.Item.ChartSerieLabelType.SolidDetails:
								sp.Labels = LabelPresentationEnum.solidPlusDetails;
								break;

						}
						sp.LabelsFormat = serie.Label.Format;
						sp.LabelsFont = FontInfo.GetFont(serie.Label.Font);
						// An empty font color keeps the renderer's default label color.
						sp.LabelsColor = !serie.Label.Font.Color.IsEmpty ? serie.Label.Font.Color : sp.LabelsColor;
					}
					else
					{
						sp.Labels = LabelPresentationEnum.none;
					}
					if (serie.Shape.Enabled)
					{
						// A shape's color falls back to the serie color when it is empty.
						sp.Shape = (int) serie.Shape.Shape;
						sp.ShapeSize = (float) serie.Shape.Width;
						sp.ShapeColor = !serie.Shape.Color.IsEmpty ? serie.Shape.Color : serie.Color;
						sp.ShapeOutline = serie.Shape.Outline;
						sp.ShapeOutlineColor = serie.Shape.OutlineColor;
					}
					else
					{
						// A disabled shape is passed as size 0.
						sp.ShapeSize = 0;
					}
					switch (serie.Edge)
					{
						case Enums.Item.ChartSerieEdge.Continuous:
							sp.EdgeLine = EdgeLineEnum.continious;
							break;
						case Enums.Item.ChartSerieEdge.Cut:
							sp.EdgeLine = EdgeLineEnum.cut;
							break;
					}
					sp.Width = serie.Width;
					sp.Gap = serie.Gap;
					sp.Color = serie.Color;
					// Alpha is stored as transparency and the renderer wants opacity from 0 to
					// 255: 0 becomes 255, 0.25 becomes (int)191.25 = 191, and 1 becomes 0.
					sp.Alpha = (int)((1 - serie.Alpha) * 255);
					sp.BorderColor = serie.BorderColor;
					switch (serie.LineStyle)
					{
						case Enums.Item.ChartLineStyle.Solid:
							sp.LineStyle = LineStyleEnum.solid;
							break;
						case Enums.Item.ChartLineStyle.Dash:
							sp.LineStyle = LineStyleEnum.dash;
							break;
						case Enums.Item.ChartLineStyle.Dot:
							sp.LineStyle = LineStyleEnum.dot;
							break;
						case Enums.Item.ChartLineStyle.DashDot:
							sp.LineStyle = LineStyleEnum.dashdot;
							break;
						case Enums.Item.ChartLineStyle.DashDotDot:
							sp.LineStyle = LineStyleEnum.dashdotdot;
							break;

					}
					// Line series take their stroke width from LineWidth, and all other series
					// from BorderWidth.
					sp.BorderWidth = serie.Type != Enums.Item.ChartSerieType.Line && serie.Type != Enums.Item.ChartSerieType.LineSpline
										? (float)serie.BorderWidth : (float)serie.LineWidth;
					chart.MixedProperties.Series.Add(sp);
				}
			}

			// The category axis title uses the same disabled-means-None rule as the other axes.
			if (this.CategoryAxis.Title.Enabled)
			{
				chart.CategoryAxis.Title = this.CategoryAxis.Title.Text;
				switch (this.CategoryAxis.Title.Placement)
				{
					case Enums.Item.ChartXAxisTitlePlacement.Left: chart.CategoryAxis.TitlePlacement = AxisProperties.AxisPlacementEnum.Near;
						break;
					case Enums.Item.ChartXAxisTitlePlacement.Center: chart.CategoryAxis.TitlePlacement = AxisProperties.AxisPlacementEnum.Middle;
						break;
					case Enums.Item.ChartXAxisTitlePlacement.Right: chart.CategoryAxis.TitlePlacement = AxisProperties.AxisPlacementEnum.Far;
						break;
				}
				chart.CategoryAxis.TitleFont = FontInfo.GetFont(this.CategoryAxis.Title.Font);
				chart.CategoryAxis.TitleColor = this.CategoryAxis.Title.Font.Color;
			}
			else
			{
				chart.CategoryAxis.TitlePlacement = AxisProperties.AxisPlacementEnum.None;
			}
			// The category labels' font and color are always set; there is no switch to turn them
			// off.
			chart.CategoryAxis.LabelFont = FontInfo.GetFont(this.CategoryAxis.Label.Font);
			chart.CategoryAxis.LabelColor = this.CategoryAxis.Label.Font.Color;
			chart.CategoryAxis.LineColor = this.CategoryAxis.Color;

			// Bottom maps to the renderer's Near side and Top to its Far side.
			switch (this.XAxis.Placement)
			{
				case Enums.Item.ChartXAxisPlacement.Bottom:
					chart.XAxis.Placement = AxisProperties.AxisPlacementEnum.Near;
					break;
				case Enums.Item.ChartXAxisPlacement.Top:
					chart.XAxis.Placement = AxisProperties.AxisPlacementEnum.Far;
					break;
			}
			switch (this.CategoryAxis.Label.Orientation)
			{
				case Enums.Item.ChartAxisLabelOrientation.Vertical:
					chart.CategoryAxis.FirstCategoryVertically = true;
					break;
				case Enums.Item.ChartAxisLabelOrientation.Horizontal:
					chart.CategoryAxis.FirstCategoryVertically = false;
					break;
			}
			if (this.XAxis.Title.Enabled)
			{
				chart.XAxis.Title = this.XAxis.Title.Text;
				switch (this.XAxis.Title.Placement)
				{
					case Enums.Item.ChartXAxisTitlePlacement.Left:
						chart.XAxis.TitlePlacement = AxisProperties.AxisPlacementEnum.Near;
						break;
					case Enums.Item.ChartXAxisTitlePlacement.Center:
						chart.XAxis.TitlePlacement = AxisProperties.AxisPlacementEnum.Middle;
						break;
					case Enums.Item.ChartXAxisTitlePlacement.Right:
						chart.XAxis.TitlePlacement = AxisProperties.AxisPlacementEnum.Far;
						break;
				}
				chart.XAxis.TitleFont = FontInfo.GetFont(this.XAxis.Title.Font);
				chart.XAxis.TitleColor = this.XAxis.Title.Font.Color;
			}
			else
			{
				chart.XAxis.TitlePlacement = AxisProperties.AxisPlacementEnum.None;
			}
			// A NaN bound means "automatic" and is passed as Single.MinValue, for both the minimum
			// and the maximum.
			chart.XAxis.MinValue = Double.IsNaN(this.XAxis.Minimum) ? Single.MinValue : (float) this.XAxis.Minimum;
			chart.XAxis.MaxValue = Double.IsNaN(this.XAxis.Maximum) ? Single.MinValue : (float) this.XAxis.Maximum;
			chart.XAxis.LineColor = this.XAxis.Color;
			chart.XAxis.GridLineColor = this.XAxis.GridColor;
			if (this.XAxis.Label.Enabled)
			{
				chart.XAxis.Format = this.XAxis.Label.Format;
				chart.XAxis.LabelFont = FontInfo.GetFont(this.XAxis.Label.Font);
				chart.XAxis.LabelColor = this.XAxis.Label.Font.Color;
				chart.XAxis.LabelAlignment = this.XAxis.Label.Alignment;
			}
			else
			{
				// Disabled labels are passed as a null font.
				chart.XAxis.LabelFont = null;
			}
			if (this.XAxis.MajorTick.Enabled)
			{
				// Any negative tick count is passed as -1, and any other count as it is.
				chart.XAxis.MajorTicks = this.XAxis.MajorTick.Count < 0 ? -1 : this.XAxis.MajorTick.Count;
				chart.XAxis.ValueAlignment = (float) this.XAxis.MajorTick.Alignment;
				switch (this.XAxis.MajorTick.LineStyle)
				{
					case Enums.Item.ChartAxisLineStyle.None:
						chart.XAxis.GridLine = AxisProperties.GridLineStyleEnum.None;
						break;
					case Enums.Item.ChartAxisLineStyle.Solid:
						chart.XAxis.GridLine = AxisProperties.GridLineStyleEnum.Solid;
						break;
					case Enums.Item.ChartAxisLineStyle.Dash:
						chart.XAxis.GridLine = AxisProperties.GridLineStyleEnum.Dash;
						break;
					case Enums.Item.ChartAxisLineStyle.Dot:
						chart.XAxis.GridLine = AxisProperties.GridLineStyleEnum.Dot;
						break;
				}
			}
			else
			{
				// Disabled major ticks also turn off the grid lines.
				chart.XAxis.MajorTicks = 0;
				chart.XAxis.GridLine = AxisProperties.GridLineStyleEnum.None;
			}
			if (this.XAxis.MinorTick.Enabled)
			{
				chart.XAxis.MinorTicks = this.XAxis.MinorTick.Count < 0 ? -1 : this.XAxis.MinorTick.Count;
			}
			else
			{
				chart.XAxis.MinorTicks = 0;
			}

			switch (this.YAxis.Placement)
			{
				case Enums.Item.ChartYAxisPlacement.Left:
					chart.YAxis.Placement = AxisProperties.AxisPlacementEnum.Near;
					break;
				case Enums.Item.ChartYAxisPlacement.Right:
					chart.YAxis.Placement = AxisProperties.AxisPlacementEnum.Far;
					break;
			}
			if (this.YAxis.Title.Enabled)
			{
				chart.YAxis.Title = this.YAxis.Title.Text;
				switch (this.YAxis.Title.Placement)
				{
					case Enums.Item.ChartYAxisTitlePlacement.Bottom:
						chart.YAxis.TitlePlacement = AxisProperties.AxisPlacementEnum.Near;
						break;
					case Enums.Item.ChartYAxisTitlePlacement.Middle:
						chart.YAxis.TitlePlacement = AxisProperties.AxisPlacementEnum.Middle;
						break;
					case Enums.Item.ChartYAxisTitlePlacement.Top:
						chart.YAxis.TitlePlacement = AxisProperties.AxisPlacementEnum.Far;
						break;
				}
				chart.YAxis.TitleFont = FontInfo.GetFont(this.YAxis.Title.Font);
				chart.YAxis.TitleColor = this.YAxis.Title.Font.Color;
			}
			else
			{
				chart.YAxis.TitlePlacement = AxisProperties.AxisPlacementEnum.None;
			}
			// The main Y axis maps its NaN minimum, maximum and base line to Single.MinValue, like
			// the X axis.
			chart.YAxis.MinValue = Double.IsNaN(this.YAxis.Minimum) ? Single.MinValue : (float) this.YAxis.Minimum;
			chart.YAxis.MaxValue = Double.IsNaN(this.YAxis.Maximum) ? Single.MinValue : (float) this.YAxis.Maximum;
			chart.YAxis.BaseLine = Double.IsNaN(this.YAxis.Line)    ? Single.MinValue : (float) this.YAxis.Line;
			chart.YAxis.LineColor = this.YAxis.Color;
			chart.YAxis.GridLineColor = this.YAxis.GridColor;
			if (this.YAxis.Label.Enabled)
			{
				chart.YAxis.Format = this.YAxis.Label.Format;
				chart.YAxis.LabelFont = FontInfo.GetFont(this.YAxis.Label.Font);
				chart.YAxis.LabelColor = this.YAxis.Label.Font.Color;
				chart.YAxis.LabelAlignment = this.YAxis.Label.Alignment;
			}
			else
			{
				chart.YAxis.LabelFont = null;
			}
			if (this.YAxis.MajorTick.Enabled)
			{
				chart.YAxis.MajorTicks = this.YAxis.MajorTick.Count < 0 ? -1 : this.YAxis.MajorTick.Count;
				chart.YAxis.ValueAlignment = (float) this.YAxis.MajorTick.Alignment;
				switch (this.YAxis.MajorTick.LineStyle)
				{
					case Enums.Item.ChartAxisLineStyle.None:
						chart.YAxis.GridLine = AxisProperties.GridLineStyleEnum.None;
						break;
					case Enums.Item.ChartAxisLineStyle.Solid:
						chart.YAxis.GridLine = AxisProperties.GridLineStyleEnum.Solid;
						break;
					case Enums.Item.ChartAxisLineStyle.Dash:
						chart.YAxis.GridLine = AxisProperties.GridLineStyleEnum.Dash;
						break;
					case Enums.Item.ChartAxisLineStyle.Dot:
						chart.YAxis.GridLine = AxisProperties.GridLineStyleEnum.Dot;
						break;
				}
			}
			else
			{
				chart.YAxis.MajorTicks = 0;
				chart.YAxis.GridLine = AxisProperties.GridLineStyleEnum.None;
			}
			if (this.YAxis.MinorTick.Enabled)
			{
				chart.YAxis.MinorTicks = this.YAxis.MinorTick.Count < 0 ? -1 : this.YAxis.MinorTick.Count;
			}
			else
			{
				chart.YAxis.MinorTicks = 0;
			}
			if (this.YAxis.Margin.Enabled)
			{
				// The renderer's margin modes (low byte, read in MixedProperties): 1 top, 2 bottom,
				// 3 both, 4 a rounding step.
				switch (this.YAxis.Margin.Type)
				{
					case Enums.Item.ChartAxisMarginType.Auto:
						chart.YAxis.Margin = 4;
						break;
					case Enums.Item.ChartAxisMarginType.Top:
						chart.YAxis.Margin = 1;
						break;
					case Enums.Item.ChartAxisMarginType.Bottom:
						chart.YAxis.Margin = 2;
						break;
					case Enums.Item.ChartAxisMarginType.TopBottom:
						chart.YAxis.Margin = 3;
						break;
				}
				// The margin amount goes into the bits above the low byte as a percent. Example:
				// Value 0.05 gives 5 << 8 = 1280, and with Top (1) the result is 1281.
				chart.YAxis.Margin =  chart.YAxis.Margin | ((int) (yAxis.Margin.Value * 100)) << 8;
			}
			else
			{
				// A disabled margin is passed as 0, which leaves both the mode and the amount
				// unset.
				chart.YAxis.Margin = 0;
			}
			// The main Y axis goes in first, at index 0, so the serie axis numbers computed above
			// line up with the extra axes added later.
			chart.MixedProperties.Axis.Add(chart.YAxis);
			chart.BackgroundColor = this.BackColor;
			chart.AreaColor = this.AreaColor;
			// AreaInterlace becomes the category axis's even-band fade.
			chart.CategoryAxis.EvenBackColorFade = (float) this.AreaInterlace;

			chart.ColorSpace.ColorMinimal = this.ValueColor.StartColor;
			chart.ColorSpace.ColorMedium = this.ValueColor.ThroughColor;
			chart.ColorSpace.ColorMaximal = this.ValueColor.StopColor;
			// Same inversion as serie alpha: Alpha 0.5 gives (byte)127.5 = 127.
			chart.ColorSpace.ColorAlpha = (byte) ((1 - this.ValueColor.Alpha) * 255);
			chart.ColorSpace.BorderColorAlpha = (byte)((1 - this.ValueColor.BorderAlpha) * 255);
			// A NaN threshold is passed as Double.MinValue.
			chart.ColorSpace.ValueMinimal = Double.IsNaN(this.ValueColor.StartValue)   ? Double.MinValue : this.ValueColor.StartValue;
			chart.ColorSpace.ValueMedium = Double.IsNaN(this.ValueColor.ThroughValue) ? Double.MinValue : this.ValueColor.ThroughValue;
			chart.ColorSpace.ValueMaximal = Double.IsNaN(this.ValueColor.StopValue)    ? Double.MinValue : this.ValueColor.StopValue;
			chart.ColorSpace.ColorsTable = this.ValueColor.Colors;
			// Name colors are rebuilt from scratch. A null name is stored under the empty string,
			// and for a repeated name the last entry wins.
			chart.ColorSpace.LabeledColor.Clear();
			if (this.ValueColor.NameColors != null)
			{
				foreach (ChartNameColor nameColor in this.ValueColor.NameColors)
				{
					chart.ColorSpace.LabeledColor[nameColor.Name != null ? nameColor.Name : String.Empty] = nameColor.Color;
				}
			}

			// Truncated to an int, so 5.9 becomes 5.
			chart.BubbleProperties.MinimalCircleSize = (int) this.BubbleCircleMinimumSize;
			chart.BubbleProperties.MaximalCircleSize = this.BubbleCircleMaximumSize;
			chart.BubbleProperties.AxisCorrection = this.BubbleCircleEntireSize ? BubbleProperties.AxiscorrectionEnum.AxisAll : BubbleProperties.AxiscorrectionEnum.None;
			chart.BubbleProperties.LineColor = this.BubbleLineColor;
			if (this.BubbleLabel.Enabled)
			{
				chart.BubbleProperties.Labels.LabelMode = ChartLabelBase.LabelModeEnum.Transparent;
				chart.BubbleProperties.Labels.LabelColor = new SolidBrush(this.BubbleLabel.Font.Color);
				chart.BubbleProperties.Labels.LabelFont = FontInfo.GetFont(this.BubbleLabel.Font);
				
			}
			else
			{
				chart.BubbleProperties.Labels.LabelMode = ChartLabelBase.LabelModeEnum.None;
			}
			// Each performance-map layout is passed as a fixed SplitMethod number.
			switch (this.PerformanceMapType)
			{
				case Enums.Item.PerformanceMapType.Mixed:
					chart.PerformanceMapProperties.SplitMethod = 0;
					break;
				case Enums.Item.PerformanceMapType.Horizontal:
					chart.PerformanceMapProperties.SplitMethod = 1.5;
					break;
				case Enums.Item.PerformanceMapType.Vertical:
					chart.PerformanceMapProperties.SplitMethod = 0.5;
					break;
			}
			if (this.PerformanceMapLabel.Enabled)
			{
				chart.PerformanceMapProperties.LabelColor = this.PerformanceMapLabel.Font.Color;
				chart.PerformanceMapProperties.LabelFont = FontInfo.GetFont(this.PerformanceMapLabel.Font);
			}
			else
			{
				// A disabled map label is hidden by making its color transparent.
				chart.PerformanceMapProperties.LabelColor = Color.Transparent;
			}
			chart.PerformanceMapProperties.GroupColor = this.PerformanceMapStyle.GroupColor;
			chart.PerformanceMapProperties.GroupFrameColor = this.PerformanceMapStyle.GroupFrameColor;
			chart.PerformanceMapProperties.NegativFrame = this.PerformanceMapStyle.NegativeFrame;
			chart.PerformanceMapProperties.PositiveFrame = this.PerformanceMapStyle.PositiveFrame;
			chart.PieProperties.Displacement = (float) this.PieDisplacement;
			// Converts the merge fraction to a percent, 0.05 becoming 5, and the localized rest
			// text receives that percent.
			chart.PieProperties.RestLimit = (float) this.PieMerging * 100f;
			chart.PieProperties.RestText = Text.GetLocal(Assembly.GetExecutingAssembly(), "Item.ChartItem.Chart.Rest.Text", chart.PieProperties.RestLimit);
			chart.PieProperties.InitialAngle = (float) this.PieAngle;
			chart.PieProperties.KeepRatio = this.PieKeepRatio;
			// The slice height is halved for the renderer.
			chart.PieProperties.SliceRelativeHeight = (float) this.PieHeight / 2;
			chart.PieProperties.DougnutHole = (float) this.DougnutHole;
			switch (this.PieShadowStyle)
			{
				case Enums.Item.ChartPieShadowStyle.None:
					chart.PieProperties.ShadowStyle = ShadowStyle.None;
					break;
				case Enums.Item.ChartPieShadowStyle.Uniform:
					chart.PieProperties.ShadowStyle = ShadowStyle.Uniform;
					break;
				case Enums.Item.ChartPieShadowStyle.Gradual:
					chart.PieProperties.ShadowStyle = ShadowStyle.Gradual;
					break;
			}
			// The subtitle font and color are set even when subtitles are off.
			chart.PieProperties.Subtitles = this.PieLabel.Enabled;
			chart.PieProperties.SubtitleFont = FontInfo.GetFont(this.PieLabel.Font);
			chart.PieProperties.SubtitleColor = this.PieLabel.Font.Color;
			// When PieMark is disabled, the point-label settings are left at the renderer's
			// defaults.
			if (this.PieMark.Enabled)
			{
				if (this.PieMark.Internal.Enabled)
				{
					switch (this.PieMark.Internal.Type)
					{
						case Enums.Item.ChartInternalMark.Percent:
							chart.PointLabelProperties.SliceLabel = SliceLabelEnum.Percent;
							break;
						case Enums.Item.ChartInternalMark.Value:
							chart.PointLabelProperties.SliceLabel = SliceLabelEnum.Value;
							break;
						case Enums.Item.ChartInternalMark.Detail:
							chart.PointLabelProperties.SliceLabel = SliceLabelEnum.Detail;
							break;
					}
					chart.PieProperties.InnerOffset = this.PieMark.Internal.Offset;
					chart.PieProperties.InnerLabelDirection = (int) this.PieMark.Internal.Direction;
					chart.PieProperties.InnerLimitLabelSize = this.PieMark.Internal.Limit;
				}
				else
				{
					// A disabled inner mark clears the slice label, but the outer mark is still
					// applied below.
					chart.PointLabelProperties.SliceLabel = SliceLabelEnum.None;
				}
				switch (this.PieMark.External)
				{
					case Enums.Item.ChartExternalMark.None:
						chart.PointLabelProperties.Visible = false;
						break;

					case Enums.Item.ChartExternalMark.Percent:
						chart.PointLabelProperties.Visible = true;
						chart.PointLabelProperties.ValueType = PointLabelPropertiesEnum.Percent;
						break;

					case Enums.Item.ChartExternalMark.Value:
						chart.PointLabelProperties.Visible = true;
						chart.PointLabelProperties.ValueType = PointLabelPropertiesEnum.Value;
						break;
				}
				chart.PointLabelProperties.BackgroundColor = this.PieMark.BackColor;
				chart.PointLabelProperties.LabelFont = FontInfo.GetFont(this.PieMark.Font);
				chart.PointLabelProperties.LabelColor = this.PieMark.Font.Color;
				chart.PointLabelProperties.Format = this.PieMark.Format;
			}
				
			// Extra axes are added after the main one, so MixedYAxes[k] sits at renderer index k +
			// 1, which a serie selects with Axis = k + 2.
			if (this.MixedYAxes != null)
			{

				foreach (ChartYAxis axie in this.MixedYAxes)
				{
					CyraVex.Renderer.Chart.Base.YAxisProperties mixedAxis = new YAxisProperties();
					switch (axie.Placement)
					{
						case Enums.Item.ChartYAxisPlacement.Left:
							mixedAxis.Placement = AxisProperties.AxisPlacementEnum.Near;
							break;
						case Enums.Item.ChartYAxisPlacement.Right:
							mixedAxis.Placement = AxisProperties.AxisPlacementEnum.Far;
							break;
					}
					if (axie.Title.Enabled)
					{
						mixedAxis.Title = axie.Title.Text;
						switch (axie.Title.Placement)
						{
							case Enums.Item.ChartYAxisTitlePlacement.Bottom:
								mixedAxis.TitlePlacement = AxisProperties.AxisPlacementEnum.Near;
								break;
							case Enums.Item.ChartYAxisTitlePlacement.Middle:
								mixedAxis.TitlePlacement = AxisProperties.AxisPlacementEnum.Middle;
								break;
							case Enums.Item.ChartYAxisTitlePlacement.Top:
								mixedAxis.TitlePlacement = AxisProperties.AxisPlacementEnum.Far;
								break;
						}
						mixedAxis.TitleFont = FontInfo.GetFont(axie.Title.Font);
						mixedAxis.TitleColor = axie.Title.Font.Color;
					}
					else
					{
						mixedAxis.TitlePlacement = AxisProperties.AxisPlacementEnum.None;
					}
					mixedAxis.MinValue = Double.IsNaN(axie.Minimum) ? Single.MinValue : (float)axie.Minimum;
					mixedAxis.MaxValue = Double.IsNaN(axie.Maximum) ? Single.MinValue : (float)axie.Maximum;
					mixedAxis.BaseLine = Double.IsNaN(axie.Line) ? Single.MinValue : (float)axie.Line;
					mixedAxis.LineColor = axie.Color;
					mixedAxis.GridLineColor = axie.GridColor;
					if (axie.Label.Enabled)
					{
						mixedAxis.Format = axie.Label.Format;
						mixedAxis.LabelFont = FontInfo.GetFont(axie.Label.Font);
						mixedAxis.LabelColor = axie.Label.Font.Color;
						mixedAxis.LabelAlignment = axie.Label.Alignment;
					}
					else
					{
						mixedAxis.LabelFont = null;
					}
					if (axie.MajorTick.Enabled)
					{
						mixedAxis.MajorTicks = axie.MajorTick.Count < 0 ? -1 : axie.MajorTick.Count;
						mixedAxis.ValueAlignment = (float)axie.MajorTick.Alignment;
						switch (axie.MajorTick.LineStyle)
						{
							case Enums.Item.ChartAxisLineStyle.None:
								mixedAxis.GridLine = AxisProperties.GridLineStyleEnum.None;
								break;
							case Enums.Item.ChartAxisLineStyle.Solid:
								mixedAxis.GridLine = AxisProperties.GridLineStyleEnum.Solid;
								break;
							case Enums.Item.ChartAxisLineStyle.Dash:
								mixedAxis.GridLine = AxisProperties.GridLineStyleEnum.Dash;
								break;
							case Enums.Item.ChartAxisLineStyle.Dot:
								mixedAxis.GridLine = AxisProperties.GridLineStyleEnum.Dot;
								break;
						}
					}
					else
					{
						mixedAxis.MajorTicks = 0;
						mixedAxis.GridLine = AxisProperties.GridLineStyleEnum.None;
					}
					if (axie.MinorTick.Enabled)
					{
						mixedAxis.MinorTicks = axie.MinorTick.Count < 0 ? -1 : axie.MinorTick.Count;
					}
					else
					{
						mixedAxis.MinorTicks = 0;
					}
					chart.MixedProperties.Axis.Add(mixedAxis);
				}
			}
			// NaN means no enforced value and is passed as Single.MinValue.
			chart.MixedProperties.EnforceValueOnAxis = Double.IsNaN(this.MixedEnforceAxisValue) ? Single.MinValue : (float) this.MixedEnforceAxisValue;
			chart.MixedProperties.CategoryGap = this.MixedCategoryGap;
			return chart;
		}
		/// <summary>
		/// Builds the data-engine view of Context.Data for this chart: the measure name, the names
		/// of the series, category and detail columns, the sort orders, and one aggregation per
		/// ChartSerie. It returns null without a Context, and otherwise always refreshes before
		/// returning.
		/// </summary>
		private CyraVex.Renderer.Chart.IChartDataModel  GetDataModel()
		{
			if (this.Context != null)
			{
				DataEngineModel dataModel = new DataEngineModel(this.Context.Data);
				if (this.Value != null)
				{
					// Assumes Value has a Measure; only the other parts are checked for null.
					dataModel.MeasureSpaceName = (this.Value).Measure.Name;
					if ((this.Value).Series != null)
					{
						List<string> seriesList = new List<string>();
						foreach (DataSpaceColumn column in (this.Value).Series)
						{
							seriesList.Add(column.Name);
						}
						dataModel.SeriesList = seriesList.ToArray();
					}

					if ((this.Value).Categories != null)
					{
						List<string> categoriesList = new List<string>();
						foreach (DataSpaceColumn column in (this.Value).Categories)
						{
							categoriesList.Add(column.Name);
						}

						dataModel.CategoriesList = categoriesList.ToArray();
					}

					if ((this.Value).Details != null)
					{
						dataModel.DetailName = (this.Value).Details.Name;
					}

					if ((this.Value).Orders != null)
					{
						List<DataEngineSortElement> sortValues = new List<DataEngineSortElement>();
						foreach (DataSpaceChartValue.DataSpaceColumnOrder columnOrder in (this.Value).Orders)
						{
							// Order types other than Ascending and Descending add no sort entry.
							switch (columnOrder.Type)
							{
								case Enums.System.OrderType.Ascending:
									sortValues.Add(new DataEngineSortElement(columnOrder.Column.Name, DataEngineSortElement.SortMode.Ascending));
									break;
								case Enums.System.OrderType.Descending:
									sortValues.Add(new DataEngineSortElement(columnOrder.Column.Name, DataEngineSortElement.SortMode.Descending));
									break;
							}
						}
						dataModel.SortList = sortValues.ToArray();
					}

					if (this.Series != null)
					{
						List<CyraVex.DataEngine.AggregateFunction> aggregations = new List<AggregateFunction>();
						// One aggregation per serie in Series order, which the Value setter keeps
						// aligned with the data columns.
						foreach (ChartSerie serie in this.Series)
						{
							aggregations.Add(DataSpaceOperation.GetAgregation(serie.Agregation));
						}

						dataModel.AggregationList = aggregations.ToArray();
					}
				}
				// Refresh runs even without a data binding, returning an engine model with no
				// names set.
				dataModel.Refresh(true);

				return dataModel;
			}
			return null;
		}

		/// <summary>
		/// Exports the chart's data as a table with one column per category level, one per serie,
		/// plus detail columns where a serie shows details, and one row per category.
		/// </summary>
		DataTable IDataTable.GetDataTable()
		{
			Dictionary<DimensionSpace, int[]> oldFilter = null;
			DataTable table = new DataTable();
			try
			{
				// Unlike Draw, nothing catches errors here, and a null Value or Context throws,
				// but the finally block still removes any filter that was applied.
				oldFilter = DataSpaceOperation.ApplyFilter(this.Context.Data, this.Value.Measure, this.Value.Selections);
				IChartDataModel dataModel = this.GetDataModel();
				table.TableName = this.Name;
				for(int i = 0; i < dataModel.CategoryLevelCount; i++)
				{
					// A repeated category heading is made unique by appending the index and 1 as
					// text: "Region" at i = 1 becomes "Region" + 1 + 1 = "Region11".
					table.Columns.Add(table.Columns.Contains(this.Value.Categories[i].Text) 
                            ? this.Value.Categories[i].Text + i + 1 :
                            this.Value.Categories[i].Text, typeof(String));

				}
				for (int i = 0; i < this.Series.Length; i++)
				{
					// The column name is the serie's Text, or else the data model's serie name, or
					// else a single space.
					String serieName = this.Series[i].Text == null ? (dataModel.GetSerie(i) == null ? " ":  dataModel.GetSerie(i)) : this.Series[i].Text;
                    // Duplicate serie names get spaces appended until unique, so a second "Sales"
                    // becomes "Sales ".
                    if (table.Columns.Contains(serieName))
                    {
                        do
                        {
                            serieName = serieName + " ";
                        } while (table.Columns.Contains(serieName));
                    }
					
					table.Columns.Add(serieName, typeof(Double));
					// Detail columns follow their serie's value column and are named after the
					// serie and the detail, and only series whose DetailArea is not None get them.
					if (this.Series != null && this.Series[i].DetailArea != Enums.Item.ChartSerieDetailArea.None)
					{
						for (int j = 0; j < dataModel.DetailsCount; j++)
						{
							String detailName = String.Format("{0} {1}", serieName, dataModel.GetDetail(j));
							table.Columns.Add(detailName, typeof(String));
						}
					}
				}

				for (int i = 0; i < dataModel.CategoryCount; i++)
				{
					// n walks the columns in the order they were added, so every write below must
					// follow the same layout.
					int n = 0;
					DataRow row = table.NewRow();
					for (int j = 0; j < dataModel.CategoryLevelCount; j++)
					{
						row[n] = dataModel.GetCategory(j, i);
						n++;
					}
					// With details, each serie's value is followed by its detail values. Example:
					// one category level, two series, and serie 0 with two details gives columns
					// Cat, S0, S0 d0, S0 d1, S1, filled at n = 0 to 4.
					if (dataModel.DetailsCount > 0)
					{
						for (int j = 0; j < dataModel.SeriesCount; j++)
						{
							row[n] = dataModel.GetData(j, i);
							if (this.Series != null && this.Series[j].DetailArea != Enums.Item.ChartSerieDetailArea.None)
							{
								for (int k = 0; k < dataModel.DetailsCount; k++)
								{
									n++;
									row[n] = dataModel.GetDetailData(j, i, k);
								}
							}
							n++;
						}
					}
					else
					{
						// Without details no detail columns were added, so the values sit right
						// after the category columns.
						for (int j = 0; j < dataModel.SeriesCount; j++)
						{
							row[n] = dataModel.GetData(j, i);
							n++;
						}
					}
					table.Rows.Add(row);
				}
			}
			finally
			{
				// The filter is removed only if ApplyFilter got far enough to return one.
				if (oldFilter != null)
					DataSpaceOperation.ClearFilter(this.Context.Data, oldFilter);
			}
			return table;
		}
	}
}
