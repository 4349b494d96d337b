/*
 * Models an RDL report text box that is loaded from and written back to XML. LoadFromXML walks the
 * element's children and fills the fields. Write emits those fields again, using a single Value
 * element for the 2005 format and a Paragraphs element otherwise. Value and DefaultParagraphStyle
 * both act only on the first text run of the first paragraph, so text and style set through them
 * land on the same run.
 */
namespace CyraVex.Document.Template.RDLReport
{
	using System;
	using System.Xml;
	
	public class Textbox : CyraVex.Document.Template.RDLReport.ReportItem
	{
		internal const String XmlName = "Textbox";
		
		Paragraphs paragraphs;
		bool canGrow = false;
		bool canShrink = false;
		String hideDuplicates = null;
		/// <summary>
		/// Starts as a UserSort built from an empty string, so Write calls its Write unless
		/// UserSort has been set to null.
		/// </summary>
		UserSort sort = new UserSort("");
		ToggleImage toggleImage = null;
		DataElementStyleEnum dataElementStyle;
		bool isVisibilityToggleItem;
	
		public Paragraphs Paragraphs
		{
			set
			{
				paragraphs = value;
			}
			get
			{
				return paragraphs;
			}
		}
		
		public Style DefaultParagraphStyle
		{
			set
			{
				// With no paragraphs the setter does nothing; otherwise the style goes onto both
				// the first paragraph and, if present, its first run.
				if (paragraphs != null && paragraphs.Count > 0)
				{
					paragraphs[0].Style = value;
					
					if (paragraphs[0].TextRuns != null && paragraphs[0].TextRuns.Count > 0)
					{
						paragraphs[0].TextRuns[0].Style = value;
					}
				}
			}
			get
			{
				// Reads the first run's style, not the paragraph's, so a style placed only on the
				// paragraph is not returned here.
				if (paragraphs != null && paragraphs.Count > 0
					&& paragraphs[0].TextRuns != null 
					&& paragraphs[0].TextRuns.Count > 0)
				{
					return paragraphs[0].TextRuns[0].Style;
				}
				
				return null;
			}
		}

		
		/// <summary>
		/// returns the FIRST textrun's value
		/// </summary>
		public String Value
		{
			set
			{
				// Replaces every existing paragraph with one built from the string, discarding
				// earlier text and styles.
				paragraphs = new Paragraphs(value);
			}
			get
			{
				String value = null;
				
				if (paragraphs != null && paragraphs.Count > 0
					&& paragraphs[0].TextRuns != null 
					&& paragraphs[0].TextRuns.Count > 0)
				{
					value = paragraphs[0].TextRuns[0].Value;
				}
				
				return value;
			}
		}
		
		public bool CanGrow
		{
			set
			{
				canGrow = value;
			}
			get
			{
				return canGrow;
			}
		}

		public bool CanShrink
		{
			set
			{
				canShrink = value;
			}
			get
			{
				return canShrink;
			}
		}
		
		public string HideDuplicates
		{
			set
			{
				hideDuplicates = value;
			}
			get
			{
				return hideDuplicates;
			}
		}
		
		/// <summary>
		/// sets the ToggleImage for this Object
		/// </summary>
		public ToggleImage ToggleImage 
		{
			set
			{
				this.toggleImage = value;
			}
			get
			{
				return this.toggleImage;
			}
		}

		public UserSort UserSort
		{
			set
			{
				sort = value;
			}
			get
			{
				return sort;
			}
		}

		public DataElementStyleEnum DataElementStyle 
		{
			set
			{
				dataElementStyle = value;
			}
			get
			{
				return dataElementStyle;
			}
		}

		public bool IsVisibilityToggleItem 
		{
			get 
			{
				return isVisibilityToggleItem;
			}
			set 
			{
				isVisibilityToggleItem = value;
			}
		}
		
		/// <summary>
		/// If the node is null or not a Textbox element, nothing is loaded and paragraphs stays
		/// null.
		/// </summary>
		public Textbox(XmlNode node)
		{
			LoadFromXML(node);
		}

		/// <summary>
		/// Chains to Value = null, so paragraphs becomes a Paragraphs built from null rather than
		/// staying null.
		/// </summary>
		public Textbox() : this(null, null)
		{

		}
		

		public Textbox(string name) : this(name, null)
		{

		}

		public Textbox(string name, string value) : base (name)
		{
			Value = value;
		}

		public override void Write(XmlWriter writer, RDLVersion.Version version)
		{
			writer.WriteStartElement(XmlName);
			
			base.Write(writer, version);

			// The 2005 format holds a single value, so only the first text run's text is written
			// and any other paragraphs or runs are dropped.
			if (version == RDLVersion.Version.RDL2005)
			{
				writer.WriteElementString("Value", Value);
			}
			else
			{
				// Ensures a Paragraphs element is always written, even when no text was ever set.
				if (paragraphs == null)
					paragraphs = new Paragraphs((String)null);
				// Copies the box's own Style onto the first paragraph and run, overwriting any
				// style they held.
				this.DefaultParagraphStyle = this.Style;
				paragraphs.Write(writer, version);
			}
			
			// Boolean ToString yields "True"/"False"; lowering gives the "true"/"false" form used
			// in the XML.
			writer.WriteElementString("CanGrow",CanGrow.ToString().ToLower());
			
			if (sort != null)
				sort.Write(writer);

			writer.WriteElementString("CanShrink", CanShrink.ToString().ToLower());
			writer.WriteElementString("HideDuplicates",HideDuplicates);
			
			if (toggleImage != null)
				toggleImage.Write(writer);

			writer.WriteElementString("DataElementStyle",DataElementStyle.ToString());
			
			writer.WriteEndElement();
		}

		public override void LoadFromXML(XmlNode node)
		{
			if (node == null || node.Name != XmlName)
			{
				return;
			}

			base.LoadFromXML(node);			
			
			// Each child is tested on its own, so a later element overrides an earlier one; a
			// Value after Paragraphs replaces all the paragraphs.
			foreach(XmlNode child in node.ChildNodes)
			{
				if (child.Name == "Value")
				{
					Value = child.InnerText;
				}

				if (child.Name == "Paragraphs")
				{
					paragraphs = new Paragraphs(child);
				}

				if (child.Name == "CanGrow")
				{
					// Convert.ToBoolean accepts "true"/"false" in any case and throws
					// FormatException on other text.
					CanGrow = System.Convert.ToBoolean(child.InnerText);
				}

				if (child.Name == "UserSort")
				{
					sort = new UserSort(child);
				}

				if (child.Name == "CanShrink")
				{
					CanShrink = System.Convert.ToBoolean(child.InnerText);
				}

				if (child.Name == "HideDuplicates")
				{
					HideDuplicates = child.InnerText;
				}
				if (child.Name == "ToggleImage")
				{
					this.ToggleImage = new ToggleImage(child);
				}
				if (child.Name == "DataElementStyle" && !String.IsNullOrEmpty(child.InnerText))
				{
					// Enum.Parse is case-sensitive and throws on an unknown name; empty text keeps
					// the previous value.
					this.DataElementStyle = (DataElementStyleEnum)Enum.Parse(typeof(DataElementStyleEnum), child.InnerText);
				}
			}
		}

	}

}
