/*
 * Stores the values of a chart data point as plain strings keyed by role (X, Y, Size, High, Low,
 * Start, End, Mean, Median) and maps them to and from a ChartDataPointValues element. Write emits
 * only the non-empty values, in that fixed order, inside the wrapper element. LoadFromXML copies
 * the inner text of each recognised child. The strings are never parsed or checked here, so any
 * text passes through unchanged.
 */
using System;
using System.Xml; //This is needed for RDL XML reading/writing

namespace CyraVex.Document.Template.RDLReport
{
	/// <summary>
	/// Summary description for ChartDataPointValues.
	/// </summary>
	public class ChartDataPointValues
	{
		/// <summary>
		/// All nine fields start null. Write treats null and "" alike, so setting a value to ""
		/// removes it from the output, and it reads back as null.
		/// </summary>
		private string x;
		private string y;
		private string size;		
		private string high;
		private string low;
		private string start;
		private string end;
		private string mean;
		private string median;

		static internal string XmlName = "ChartDataPointValues";

		public string X
		{
			get{ return x;}
			set{ x=value;}
		}
		public string Y
		{
			get{ return y;}
			set{ y=value;}
		}
		public string Size
		{
			get{ return size;}
			set{ size=value;}
		}
		public string High
		{
			get{ return high;}
			set{ high=value;}
		}
		public string Low
		{
			get{ return low;}
			set{ low=value;}
		}
		public string Start
		{
			get{ return start;}
			set{ start=value;}
		}
		public string End
		{
			get{ return end;}
			set{ end=value;}
		}
		public string Mean
		{
			get{ return mean;}
			set{ mean=value;}
		}
		public string Median
		{
			get{ return median;}
			set{ median=value;}
		}
		public ChartDataPointValues()
		{
		}
		public ChartDataPointValues(XmlNode node)
		{
			LoadFromXML(node);
		}
		public void Write(XmlWriter writer, RDLVersion.Version version)
		{
			// The wrapper is always written, so an object with no values still yields an empty
			// ChartDataPointValues element.
			writer.WriteStartElement(XmlName);
			if(x != null &&  x != "")
				writer.WriteElementString("X", x);
			if(y != null &&  y != "")
				writer.WriteElementString("Y", y);
			if(size != null &&  size != "")
				writer.WriteElementString("Size", size);
			if(high != null &&  high != "")
				writer.WriteElementString("High", high);
			if(low != null &&  low != "")
				writer.WriteElementString("Low", low);
			if(start != null &&  start != "")
				writer.WriteElementString("Start", start);
			if(end != null &&  end != "")
				writer.WriteElementString("End", end);
			if(mean != null &&  mean != "")
				writer.WriteElementString("Mean", mean);
			if(median != null &&  median != "")
				writer.WriteElementString("Median", median);
			writer.WriteEndElement();
		}
		public void LoadFromXML(XmlNode node)
		{
			// A null or mismatched node leaves all nine values null.
			if(node == null || node.Name != XmlName)
				return;
			foreach(XmlNode xNodLoop in node.ChildNodes)
			{
				// Only exact, case-sensitive names match, and a later duplicate overwrites the
				// earlier value.
				switch (xNodLoop.Name)
				{
					case "X":
						x = xNodLoop.InnerText;
						break;
					case "Y":
						y = xNodLoop.InnerText;
						break;
					case "Size":
						size = xNodLoop.InnerText;
						break;
					case "High":
						high = xNodLoop.InnerText;
						break;
					case "Low":
						low = xNodLoop.InnerText;
						break;
					case "Start":
						start = xNodLoop.InnerText;
						break;
					case "End":
						end = xNodLoop.InnerText;
						break;
					case "Mean":
						mean = xNodLoop.InnerText;
						break;							
					case "Median":
						median = xNodLoop.InnerText;
						break;
				}
			}
		}
	}
}
