using System;
using System.Collections.Generic;
using System.Xml;

namespace CyraVex.Document.Template.RDLReport.RDL2005
{
	/// <summary>
	/// A data region that provides a free-from layout where styling and data regions can be changed on a item-by-item basis.
	/// </summary>
	public class List : DataRegion
	{
		internal const string XmlName = "List";

		Grouping grouping;
		/// <summary>
		/// 獲取或設置Grouping
		/// </summary>
		public Grouping Grouping
		{
			get { return grouping; }
			set { grouping = value; }
		}

		Sorting sorting;
		/// <summary>
		/// 獲取或設置sorting
		/// </summary>
		public Sorting Sorting
		{
			get { return sorting; }
			set { sorting = value; }
		}

		ReportItemCollection reportItems;
		/// <summary>
		/// Contains expressions for items in the body of the list.
		/// </summary>
		public ReportItemCollection ReportItems
		{
			get { return reportItems; }
			set { reportItems = value; }
		}

		//DataInstanceName
		string dataInstanceName = "Item";
		/// <summary>
		/// Name of the iteration variable within the list.
		/// </summary>
		public string DataInstanceName
		{
			get { return dataInstanceName; }
			set { dataInstanceName = value; }
		}

		DataElementOutputEnum dataInstanceElementOutput;
		/// <summary>
		/// Specify how the cells of the list row should appear to the consumer of data processing extension.
		/// </summary>
		public DataElementOutputEnum DataInstanceElementOutput
		{
			get { return dataInstanceElementOutput; }
			set { dataInstanceElementOutput = value; }
		}


		public List() : this("") { }

		public List(string name)
			: base(name)
		{
            //必須初始化
            ReportItems = new ReportItemCollection();
		}

		/// <summary>
		/// This chains to the name constructor, so the collection is created twice and the second
		/// one replaces the first before loading.
		/// </summary>
		public List(XmlNode node) : this("")
		{
			//必須初始化
			ReportItems = new ReportItemCollection();

			LoadFromXML(node);
		}

		public override void Write(XmlWriter writer)
		{
			writer.WriteStartElement(XmlName);

			base.Write(writer);

			if (this.Grouping != null) this.Grouping.Write(writer);
			if (this.Sorting != null) this.Sorting.Write(writer);

			if (ReportItems != null) ReportItems.Write(writer);

			// An empty instance name is left out of the output, while DataInstanceElementOutput is
			// always written.
			if (!string.IsNullOrEmpty(DataInstanceName)) writer.WriteElementString("DataInstanceName", DataInstanceName);
			writer.WriteElementString("DataInstanceElementOutput", DataInstanceElementOutput.ToString());

			writer.WriteEndElement();
		}

		public override void LoadFromXML(XmlNode node)
		{
			if (node == null || node.Name != XmlName) return;

			base.LoadFromXML(node);

			foreach (XmlNode n in node.ChildNodes)
			{
				// Elements with empty text are skipped, so an empty DataInstanceName keeps "Item".
				if (!string.IsNullOrEmpty(n.InnerText))
				{
					if (n.Name == "Grouping")
					{
						Grouping = new Grouping(n);
					}
					else if (n.Name == "Sorting")
					{
						Sorting = new Sorting(n);
					}
					else if (n.Name == "ReportItems")
					{
						// ReportItems is loaded into the existing collection, so items add to
						// whatever the constructor created.
						ReportItems.LoadFromXML(n);
					}
					else if (n.Name == "DataInstanceName")
					{
						DataInstanceName = n.InnerText;
					}
					else if (n.Name == "DataInstanceElementOutput")
					{
						DataInstanceElementOutput = (DataElementOutputEnum)Enum.Parse(typeof(DataElementOutputEnum), n.InnerText);
					}
				}
			}
		}


		/// <summary>
		/// Registers each body item by name, recursing into nested items, then the list's own
		/// grouping.
		/// </summary>
		public override void AddChildReportItems(MultiValuesDictionary dict)
		{
			List list = this;
			if (list != null)
			{
				foreach (var item in list.ReportItems)
				{
					dict.Add(item.Name, item);
					item.AddChildReportItems(dict);
				}

				if (list.Grouping != null)
				{
					dict.Add(list.Grouping.Name, list.Grouping);
				}
			}
		}
	}
}
