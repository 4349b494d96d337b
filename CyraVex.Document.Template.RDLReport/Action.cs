/*
 * Holds one report item action (a hyperlink, a drillthrough or a bookmark link) and converts it to
 * and from an Action XML element. Write emits the element with only the parts that are set, and
 * LoadFromXML fills the fields from the child elements.
 */
using System;
using System.Xml;

namespace CyraVex.Document.Template.RDLReport
{
	public class Action
	{
		string hyperlink;
		Drillthrough drillthrough;
		string bookmarkLink;

		internal const string XmlName = "Action";

		public Action(XmlNode node)
		{
			LoadFromXML(node);
		}

		/// <summary>
		/// Keeps at most one target. A non-empty hyperlink wins and the bookmark is dropped, so
		/// ("a", "b") sets only hyperlink. When both are empty, neither field is set.
		/// </summary>
		public Action(string hyperlink, string bookmarkLink)
		{
			if (!String.IsNullOrEmpty(hyperlink))
				this.hyperlink = hyperlink;
			else if (!String.IsNullOrEmpty(bookmarkLink))
				this.bookmarkLink = bookmarkLink;
		}

		public Action(Drillthrough drillthrough)
		{
			this.drillthrough = drillthrough;
		}

        public string Hyperlink
        {
            get { return hyperlink; }
            set { hyperlink = value; }
        }

        public Drillthrough Drillthrough
        {
            get { return drillthrough; }
            set { drillthrough = value; }
        }

        public string BookmarkLink
        {
            get { return bookmarkLink; }
            set { bookmarkLink = value; }
        }
        public void Write(XmlWriter writer, RDLVersion.Version version)
		{
			writer.WriteStartElement(XmlName);

			if (!string.IsNullOrEmpty(hyperlink))
				writer.WriteElementString("Hyperlink", hyperlink);
			
			if (drillthrough != null)
				drillthrough.Write(writer, version);
			
			if (!string.IsNullOrEmpty(bookmarkLink))
				writer.WriteElementString("BookmarkLink", bookmarkLink);

			writer.WriteEndElement();
		}

		public void LoadFromXML(XmlNode node)
		{
			// A null node, or one with another name, leaves the fields unchanged without error.
			// Unknown child elements are skipped.
			if (node == null || node.Name != XmlName)
				return;

			foreach(XmlNode p in node.ChildNodes)
			{
				if (p.Name == "Hyperlink")
					hyperlink = p.InnerText;

				else if (p.Name == "Drillthrough")
					drillthrough = new Drillthrough(p);

				else if (p.Name == "BookmarkLink")
					bookmarkLink = p.InnerText;

			}

		}
	}

}
