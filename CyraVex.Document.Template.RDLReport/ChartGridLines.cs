/*
 * Base for the major and minor grid-line elements. It holds the enabled state, style, interval and
 * offset settings and writes or reads them as child elements, while each subclass opens and closes
 * its own named wrapper and checks the node name. Write leaves out each setting that is Auto,
 * empty or null, so only explicit choices appear in the output.
 */
using System;
using System.Xml; //This is needed for RDL XML reading/writing

namespace CyraVex.Document.Template.RDLReport
{
	/// <summary>
	/// Summary description for ChartGridLines.
	/// </summary>
	public abstract class ChartGridLines
	{
		private ChartGridLinesEnabled enabled;
		private Style style;
		private string interval;
		private IntervalType intervalType;
		private string intervalOffset;
		private IntervalType intervalOffsetType;


		public ChartGridLinesEnabled Enabled
		{
			get{ return enabled;}
			set{ enabled=value;}
		}
		public Style Style
		{
			get{ return style;}
			set{ style=value;}
		}
		public string Interval
		{
			get{ return interval;}
			set{ interval=value;}
		}				
		public IntervalType IntervalType
		{
			get{ return intervalType;}
			set{ intervalType=value;}
		}
		public string IntervalOffset
		{
			get{ return intervalOffset;}
			set{ intervalOffset=value;}
		}
		public IntervalType IntervalOffsetType
		{
			get{ return intervalOffsetType;}
			set{ intervalOffsetType=value;}
		}
		
		/// <summary>
		/// Writes only the inner elements: the subclass override must open the wrapper before
		/// calling this and close it afterwards.
		/// </summary>
		public virtual void Write(XmlWriter writer,RDLVersion.Version version)
		{			
			if(this.Enabled != ChartGridLinesEnabled.Auto)
				writer.WriteElementString("Enabled", enabled.ToString());			
			if(style != null)
				style.Write(writer, version); 
			if(!string.IsNullOrEmpty(this.interval))
				writer.WriteElementString("Interval", interval);
			if(this.intervalType != IntervalType.Auto)
				writer.WriteElementString("IntervalType", intervalType.ToString());	
			if(!string.IsNullOrEmpty(this.intervalOffset))	
				writer.WriteElementString("IntervalOffset", intervalOffset);
			if(this.intervalOffsetType != IntervalType.Auto)		
				writer.WriteElementString("IntervalOffsetType", intervalOffsetType.ToString());									
		}
		/// <summary>
		/// There is no null or name check here, so the subclass override has to screen the node
		/// before calling this method. A null node would throw when ChildNodes is read.
		/// </summary>
		public virtual void LoadFromXML(XmlNode node)
		{
			foreach(XmlNode xNodLoop in node.ChildNodes)
			{
				switch (xNodLoop.Name)
				{
					case "Enabled":
						this.enabled = (ChartGridLinesEnabled) Enum.Parse(typeof(ChartGridLinesEnabled), xNodLoop.InnerText);
						break;					
					case "Style":
						style = new Style(xNodLoop);
						break;
					case "Interval":
						interval = xNodLoop.InnerText;
						break;
					case "IntervalType":
						this.intervalType= (IntervalType) Enum.Parse(typeof(IntervalType), xNodLoop.InnerText);
						break;
					case "IntervalOffset":
						this.intervalOffset = xNodLoop.InnerText;
						break;
					case "IntervalOffsetType":
						// Enum values are read back from the member names that Write emits. An
						// unknown or differently cased name makes Enum.Parse throw.
						this.IntervalOffsetType= (IntervalType) Enum.Parse(typeof(IntervalType), xNodLoop.InnerText);
						break;
				}
			}
		}
	}
}
