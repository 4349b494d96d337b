using System.ComponentModel;
using System.Drawing.Design;
using System.IO;
using System.Xml;
using CyraVex.Document.Template.Dashboard.Factory;
using CyraVex.Document.Template.Dashboard.Item;
using CyraVex.Designer.RDLReport.TypeEditors;
using System.Drawing;
using System.Text;
using System.Windows.Forms;
using CyraVex.Designer.Controls;
using CyraVex.Designer.Controls.Layout;
using CyraVex.Designer.RDLReport.TypeConverters;
using CyraVex.Document.Template.RDLReport;
using Rectangle = System.Drawing.Rectangle;

namespace CyraVex.Designer.RDLReport.Element
{
	/// <summary>
	/// A chart of the RDL 2005 report (Chart). On the layout it shows a picture of its type and
	/// title; its properties are edited in ChartProperties. ActualChart is what the CyraVex render
	/// type keeps beside the RDL chart, by element name; in that render type the property grid
	/// edits it.
	/// </summary>
	public class ChartElement : StyleElement, IEditProperties, CyraVex.Designer.Controls.Property.ISimplePropertyObject
	{
		public static string TypeName = "Chart";

		readonly Chart item;

		public ChartElement()
			: this(new Chart())
		{
			item.SetChartSubtype(ChartTypeEn.Column, SubtypeEn.Plain);
		}

		public ChartElement(Chart item)
			: base(item, null)
		{
			this.item = item;
			DefaultSize = new Size(160, 120);
			ActualChart = new RDLChartItem(this);
		}

		[Browsable(false)]
		public new Chart Item
		{
			get { return item; }
		}

		[TypeConverter(typeof(BaseElementDataSetNamesValuesConverter))]
		[CyraVex.Types.Attribute.SimpleLocalize("CyraVex.Designer.RDLReport.Property.Data.DataSetName", "CyraVex.Designer.RDLReport.Property.Data.DataSetName.Description", "Property.Category.Data")]
		[Browsable(true)]
		public override string DataSetName
		{
			get { return item.DataSetName; }
			set
			{
				item.DataSetName = value;
				base.DataSetName = value;
			}
		}

		/// <summary>
		/// The picture shown on the layout; null makes the next paint draw it again.
		/// </summary>
		[Browsable(false)]
		public Bitmap RenderingBitmap { get; set; }

		[Browsable(false)]
		public RDLChartItem ActualChart { get; set; }

		[Browsable(false)]
		public object PropertyObject
		{
			get { return ReportLayout.Document.RenderType == ReportDocumentLayout.RenderTypeEnum.CyraVex && ActualChart != null ? (object)ActualChart : this; }
		}

		public override void OnPaint(GraphicContext context)
		{
			Graphics g = context.Graphics;
			if (g == null)
				return;
			if (RenderingBitmap == null || RenderingBitmap.Size != Bounds.Size)
				RenderImage();
			if (RenderingBitmap != null)
				g.DrawImage(RenderingBitmap, Bounds);
		}

		/// <summary>
		/// Draws the chart's picture: frame, title, and bars, lines or a pie by its type (the kept
		/// dashboard chart's in the CyraVex render type).
		/// </summary>
		public override void RenderImage()
		{
			Rectangle b = Bounds;
			if (b.Width <= 0 || b.Height <= 0)
				return;
			Bitmap bitmap = new Bitmap(b.Width, b.Height);
			using (Graphics g = Graphics.FromImage(bitmap))
			{
				g.Clear(System.Drawing.Color.White);
				g.DrawRectangle(Pens.Gray, 0, 0, b.Width - 1, b.Height - 1);
				string type = PropertyObject == ActualChart ? ActualChart.Type.ToString() : item.Type.ToString();
				string title = item.Title != null && !string.IsNullOrEmpty(item.Title.Caption) ? item.Title.Caption : type;
				g.DrawString(title, SystemFonts.DefaultFont, Brushes.Black, 4, 2);
				Rectangle plot = new Rectangle(8, 20, b.Width - 16, b.Height - 28);
				if (plot.Width > 0 && plot.Height > 0)
				{
					if (type == "Pie" || type == "Doughnut")
					{
						int d = System.Math.Min(plot.Width, plot.Height);
						g.FillPie(Brushes.SteelBlue, plot.X, plot.Y, d, d, 0, 250);
						g.FillPie(Brushes.Orange, plot.X, plot.Y, d, d, 250, 110);
					}
					else if (type == "Line" || type == "Scatter" || type == "LineSpline")
						g.DrawLines(Pens.SteelBlue, new Point[] { new Point(plot.Left, plot.Bottom - plot.Height / 3), new Point(plot.Left + plot.Width / 3, plot.Top + plot.Height / 3), new Point(plot.Left + 2 * plot.Width / 3, plot.Bottom - plot.Height / 2), new Point(plot.Right, plot.Top) });
					else
						for (int i = 0; i < 4; i++)
						{
							int h = plot.Height * (i + 1) / 4;
							g.FillRectangle(Brushes.SteelBlue, plot.Left + i * plot.Width / 4 + 2, plot.Bottom - h, plot.Width / 4 - 4, h);
						}
				}
			}
			if (RenderingBitmap != null)
				RenderingBitmap.Dispose();
			RenderingBitmap = bitmap;
			if (ActualChart != null)
				ActualChart.Bounds = Bounds;
		}

		/// <summary>
		/// Brings the CyraVex chart beside the RDL chart up to date (made when missing) from the
		/// dashboard chart the report keeps for it.
		/// </summary>
		public void ActualizeChartRDL2Dashboard()
		{
			if (ActualChart == null)
				ActualChart = new RDLChartItem(this);
			// The report's extensions keep the dashboard chart by the chart's name (a new chart
			// gets a default one).
			System.Xml.Serialization.IXmlSerializable kept;
			if (!ReportLayout.Document.Extensions.Items.TryGetValue(Name, out kept))
				ReportLayout.Document.Extensions.Items.Add(Name, kept = new ChartItem(new DefaultDocumentFactory()));
			ActualChart.FromChartItem(kept as ChartItem);
			ActualChart.Bounds = Bounds;
		}

		public void ActualizeChartSeriesRDL2Dashboard()
		{
			ActualizeChartRDL2Dashboard();
			RenderingBitmap = null;
		}

		public void EditProperties()
		{
			using (ChartProperties dialog = new ChartProperties(item, ReportLayout, ReportLayout.Document.Report))
			{
				if (dialog.ShowDialog() == DialogResult.OK)
				{
					RenderingBitmap = null;
					ReportLayout.SetStreamChanged();
				}
			}
			UpdatePropertyGrid();
		}

		public override string ToComboString()
		{
			StringBuilder sb = new StringBuilder();
			sb.Append(TypeName);
			sb.Append(": ");
			sb.Append(Name);
			return sb.ToString();
		}

		public override string ToString()
		{
			return TypeName;
		}

		/// <summary>
		/// What the CyraVex render type keeps for a chart beside its RDL definition: the dashboard
		/// chart whose look the report's chart takes (the report's extensions keep it by name).
		/// </summary>
		[TypeConverter(typeof(DashboardChartConverter))]
		public class RDLChartItem : ChartItem
		{
			public RDLChartItem(ChartElement element)
				: base(new DefaultDocumentFactory())
			{
				Data = element;
				Bounds = element.Bounds;
			}

			/// <summary>
			/// The chart element it belongs to; its RDL data is edited in ChartProperties.
			/// </summary>
			[Editor(typeof(DashboardChartDataEditor), typeof(UITypeEditor))]
			[TypeConverter(typeof(DashboardChartDataConverter))]
			public ChartElement Data { get; private set; }

			[Browsable(false)]
			public BaseElement ParentElement
			{
				get { return Data; }
			}

			/// <summary>
			/// Takes over what a kept or copied chart holds (through its XML).
			/// </summary>
			public void FromChartItem(ChartItem source)
			{
				Copy(source, this);
			}

			/// <summary>
			/// Copies what one chart holds into another (through its XML).
			/// </summary>
			public static void Copy(ChartItem source, ChartItem target)
			{
				if (source == null)
					return;
				StringBuilder xml = new StringBuilder();
				using (XmlWriter writer = XmlWriter.Create(xml))
				{
					writer.WriteStartElement("Item");
					source.WriteXml(writer);
					writer.WriteEndElement();
				}
				using (XmlReader reader = XmlReader.Create(new StringReader(xml.ToString())))
					target.ReadXml(reader);
			}
		}
	}
}
