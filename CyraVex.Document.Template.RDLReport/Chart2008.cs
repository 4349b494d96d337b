/*
 * Models a chart data region whose parts are the series and category hierarchies, the data, areas,
 * legends, titles, border skin and no-data message, each stored as its own object. Write emits the
 * common DataRegion content through the base class first, then each part that is present, in a
 * fixed order. LoadFromXML calls the base loader, builds a fresh part object for each child
 * element it recognises, and then sets a zero dynamic size to the chart's own size.
 * AddChildReportItems walks both member hierarchies and registers every group it finds in a shared
 * dictionary.
 */
using System;
using System.Globalization;
using System.Xml;
using CyraVex.Designer.Controls.Unit;

namespace CyraVex.Document.Template.RDLReport
{
	public class Chart2008 : DataRegion 
	{
		private ChartSeriesHierarchy chartSeriesHierarchy;
		public ChartSeriesHierarchy ChartSeriesHierarchy 
		{
			get { return  chartSeriesHierarchy;  }
			set {  chartSeriesHierarchy = value; }
		}

		private ChartCategoryHierarchy chartCategoryHierarchy;
		public ChartCategoryHierarchy ChartCategoryHierarchy 
		{
			get { return  chartCategoryHierarchy;  }
			set {  chartCategoryHierarchy = value; }
		}

		private ChartData2008 chartData;
		public ChartData2008 ChartData 
		{
			get { return  chartData;  }
			set {  chartData = value; }
		}

		private ChartAreas chartAreas;
		public ChartAreas ChartAreas 
		{
			get { return  chartAreas;  }
			set {  chartAreas = value; }
		}

		private ChartLegends chartLegends;
		public ChartLegends ChartLegends 
		{
			get { return  chartLegends;  }
			set {  chartLegends = value; }
		}

		private ChartTitles chartTitles;
		public ChartTitles ChartTitles 
		{
			get { return  chartTitles;  }
			set {  chartTitles = value; }
		}

		private Palette palette;
		public Palette Palette 
		{
			get { return  palette;  }
			set {  palette = value; }
		}

		private PaletteHatchBehavior paletteHatchBehavior;
		public PaletteHatchBehavior PaletteHatchBehavior 
		{
			get { return  paletteHatchBehavior;  }
			set {  paletteHatchBehavior = value; }
		}

		private Unit dynamicHeight;
		public Unit DynamicHeight 
		{
			get { return  dynamicHeight;  }
			set {  dynamicHeight = value; }
		}

		private Unit dynamicWidth;
		public Unit DynamicWidth 
		{
			get { return  dynamicWidth;  }
			set {  dynamicWidth = value; }
		}

		private ChartBorderSkin chartBorderSkin;
		public ChartBorderSkin ChartBorderSkin 
		{
			get { return  chartBorderSkin;  }
			set {  chartBorderSkin = value; }
		}

		private ChartNoDataMessage chartNoDataMessage;
		public ChartNoDataMessage ChartNoDataMessage 
		{
			get { return  chartNoDataMessage;  }
			set {  chartNoDataMessage = value; }
		}

		/// <summary>
		/// Leaves every part null and both enums at their defaults, so Write would emit only the
		/// base content, DynamicHeight and DynamicWidth.
		/// </summary>
		public Chart2008() 
		{
		}

		/// <summary>
		/// Creates a new Chart from the supplied XML
		/// </summary>
		/// <param name="node"></param>
		public Chart2008(XmlNode node) 
		{
			LoadFromXML(node);
		}

		internal static String XmlName = "Chart";
		public override void Write(XmlWriter writer, RDLVersion.Version version) 
		{
			writer.WriteStartElement(XmlName);
		
			// The base content has to come before the chart-specific children so that it ends up
			// at the top of the Chart element.
			base.Write(writer, version);

			if (chartSeriesHierarchy != null)
				chartSeriesHierarchy.Write(writer, version);

			if (chartCategoryHierarchy != null)
				chartCategoryHierarchy.Write(writer, version);

			if (chartData != null)
				chartData.Write(writer, version);


			if (chartAreas != null)
				chartAreas.Write(writer, version);

			if (chartLegends != null)
				chartLegends.Write(writer, version);

			if (chartTitles != null)
				chartTitles.Write(writer, version);

			// Default palette and None hatch behavior are left out, so loading a chart that lacks
			// these elements and saving it again adds nothing new.
			if (palette != Palette.Default)
				writer.WriteElementString ("Palette", palette.ToString());

			if (paletteHatchBehavior != PaletteHatchBehavior.None)
				writer.WriteElementString ("PaletteHatchBehavior", paletteHatchBehavior.ToString());

			// Both dynamic sizes are always written in invariant culture, even when nothing set
			// them.
			writer.WriteElementString ("DynamicHeight", dynamicHeight.ToStringType(CultureInfo.InvariantCulture));
			writer.WriteElementString ("DynamicWidth",  dynamicWidth.ToStringType(CultureInfo.InvariantCulture));


			if (chartBorderSkin != null)
				chartBorderSkin.Write(writer, version);

			if (chartNoDataMessage != null)
				chartNoDataMessage.Write(writer, version);

			writer.WriteEndElement();
		}
		
		public override void LoadFromXML(XmlNode node) 
		{
			if (node == null || node.Name != XmlName)
				return;

			// Base fields are loaded from the same node before the loop reads the chart-specific
			// children.
			base.LoadFromXML(node);

			foreach (XmlNode cNode in node.ChildNodes) 
			{
				// Each matching child builds a new object in place of the old one, so if an
				// element is repeated, the last one wins.
				if		(cNode.Name == ChartSeriesHierarchy.XmlName)
					chartSeriesHierarchy = new ChartSeriesHierarchy(cNode);
				else if (cNode.Name == ChartCategoryHierarchy.XmlName)
					chartCategoryHierarchy = new ChartCategoryHierarchy(cNode);
				else if (cNode.Name == ChartData2008.XmlName)
					chartData = new ChartData2008(cNode);

				else if (cNode.Name == ChartAreas.XmlName)
					chartAreas = new ChartAreas(cNode);
				else if (cNode.Name == ChartLegends.XmlName)
					chartLegends = new ChartLegends(cNode);
				else if (cNode.Name == ChartTitles.XmlName)
					chartTitles = new ChartTitles(cNode);

				else if (cNode.Name == "Palette")
					palette = (Palette) Enum.Parse(typeof(Palette), cNode.InnerText);

				else if (cNode.Name == "PaletteHatchBehavior")
					paletteHatchBehavior = (PaletteHatchBehavior) Enum.Parse(typeof(PaletteHatchBehavior), cNode.InnerText);

				else if (cNode.Name == "DynamicHeight")
					dynamicHeight = Unit.Parse(cNode.InnerText, CultureInfo.InvariantCulture);
				else if (cNode.Name == "DynamicWidth")
					dynamicWidth  = Unit.Parse(cNode.InnerText, CultureInfo.InvariantCulture);

				else if (cNode.Name == ChartBorderSkin.XmlName)
					chartBorderSkin = new ChartBorderSkin(cNode);

				else if (cNode.Name == ChartNoDataMessage.XmlName)
					chartNoDataMessage = new ChartNoDataMessage(cNode);
			}

			// A dynamic size whose Value is zero, such as a DynamicWidth of 0in, is replaced by
			// the chart's Width or Height. This makes the next Write emit the actual size.
			if (dynamicWidth.Value == 0) dynamicWidth = Width;
			if (dynamicHeight.Value == 0) dynamicHeight = Height;
		}


		/// <summary>
		/// This method will walk the ChartMembers add them to the MultiValuesDictionary
		/// </summary>
		/// <param name="dict"></param>
		/// <param name="members"></param>
		private void AddMembersGroups(MultiValuesDictionary dict, ChartMembers members) 
		{
			foreach (ChartMember cm in members) 
			{
				if (cm.Group != null)
					dict.Add(cm.Group.Name, cm.Group);
				if (cm.ChartMembers != null)
					AddMembersGroups(dict, cm.ChartMembers);
			}
		}
		/// <summary>
		/// Category groups go into the dictionary before series groups, and a hierarchy that is
		/// null adds nothing.
		/// </summary>
		public override void AddChildReportItems(MultiValuesDictionary dict) 
		{
			
			Chart2008 c = this;

			if (c != null) 
			{
				if (c.ChartCategoryHierarchy != null)
					AddMembersGroups(dict, c.ChartCategoryHierarchy.ChartMembers);

				if (c.ChartSeriesHierarchy != null)
					AddMembersGroups(dict, c.ChartSeriesHierarchy.ChartMembers);
			}
		}
	}
}
