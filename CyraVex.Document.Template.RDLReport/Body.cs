/*
 * Models the report body element: it holds the body's report items and height, while the column
 * count and spacing live on the owning Page and are only forwarded through this class. Write emits
 * Height, then Columns and ColumnSpacing for RDL2005 only, then the items and the style.
 * LoadFromXML reads the same children back by element name and ignores any it does not know.
 */
using System;
using System.Globalization;
using System.Xml;
using CyraVex.Designer.Controls.Unit;

namespace CyraVex.Document.Template.RDLReport
{
	/// <summary>
	/// Summary description for Body.
	/// </summary>
	public class Body : ReportItem
	{
		/// <summary>
		/// Owning page that actually stores Columns and ColumnSpacing; reading either property goes
		/// straight through this reference.
		/// </summary>
		private Page page;

		private ReportItemCollection reportItems;
		public ReportItemCollection ReportItems 
		{
			get { return  reportItems;}
			set { reportItems = value;}
		}

		public int Columns
		{
			get 
			{ 
				return page.Columns; 
			}	
			set 
			{
				// A value outside 1–1000 is dropped without an error, so the page keeps its
				// previous column count.
				if (value >= 1 && value <= 1000)
					page.Columns = value;
			}
		}

		public Unit ColumnSpacing
		{
			get { return page.ColumnSpacing; }
			set { page.ColumnSpacing = value; }
		}
		
		public Body(Unit height, Unit width, Page page) 
		{
			ReportItems = new ReportItemCollection();
			Height = height;
			Width = width;
			this.page = page;
		}
		
		internal const String XmlName="Body";
		public override void Write(XmlWriter writer, RDLVersion.Version version) 
		{
			writer.WriteStartElement(XmlName);
		
			writer.WriteElementString("Height", Height.ToStringType(CultureInfo.InvariantCulture));
			// Column settings are written only when a page is attached and the target is RDL2005;
			// any other version gets neither element.
			if (page != null && version == RDLVersion.Version.RDL2005)		// RDL2003에서는 Column 사용 가능
			{
				writer.WriteElementString("Columns", Columns.ToString());
				writer.WriteElementString("ColumnSpacing", ColumnSpacing.ToStringType(CultureInfo.InvariantCulture));
			}

			//Write out all of the reportItems
			reportItems.Write(writer, version);
			//If there is a style and something to write, write it out
			Style.Write(writer, version);

			writer.WriteEndElement();
		}
		
		public override void LoadFromXML(XmlNode node) 
		{
			// A null node or a node with another name leaves the body unchanged.
			if (node == null || node.Name != XmlName)
				return;
			
			foreach (XmlNode cNode in node.ChildNodes) 
			{
				if (cNode.Name == "Height") 
				{
					Height= Unit.Parse(cNode.InnerText, CultureInfo.InvariantCulture);
				}				
				else if (cNode.Name == "Columns") 
				{
					// An empty value is skipped. Non-numeric text makes Convert.ToInt32 throw, and
					// a number outside 1–1000 is dropped by the setter.
					if (cNode.InnerText != String.Empty)
						Columns = Convert.ToInt32(cNode.InnerText);
				} 
				else if (cNode.Name == "ColumnSpacing") 
				{
					ColumnSpacing = Unit.Parse(cNode.InnerText, CultureInfo.InvariantCulture);
				} 				
				else if (cNode.Name == ReportItemCollection.XmlName) 
				{
					reportItems.LoadFromXML(cNode);
				} 
				else if (cNode.Name == Style.XmlName) 
				{
					Style.LoadFromXML(cNode);
				}
			}
		}
	}
}
