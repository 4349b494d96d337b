/*
 * Models a text item of a report and serializes it to and from a Textbox XML element. The
 * ReportItem base writes and reads the shared item data first, inside the same element, before the
 * textbox-specific children. Write emits Value, CanGrow, UserSort, CanShrink, HideDuplicates,
 * ToggleImage and DataElementStyle in that order, with the booleans lower-cased. LoadFromXML reads
 * those same children back by name and ignores any others. IsVisibilityToggleItem is neither
 * written nor read here.
 */
using System;
using System.Xml;


namespace CyraVex.Document.Template.RDLReport.RDL2005
{
	/// <summary>
	/// The textbox class represent text label controls in reports.  They may contain expressions.
	/// </summary>
	public class Textbox : ReportItem
	{

		#region Private Fields

		private string value;
		private bool canGrow;
		private bool canShrink;
		private string hideDuplicates;
		private ToggleImage toggleImage;
        private DataElementStyleEnum dataElementStyle;
        private bool isVisibilityToggleItem;

  		#endregion Private Fields
        #region Public Properties
        public string Value
        {
            get { return value; }
            set { this.value = value; }
        }
        public bool CanGrow
        {
            get { return canGrow; }
            set { canGrow = value; }
        }
        public bool CanShrink
        {
            get { return canShrink; }
            set { canShrink = value; }
        }
        public string HideDuplicates
        {
            get { return hideDuplicates; }
            set { hideDuplicates = value; }
        }
        public ToggleImage ToggleImage
        {
            get { return toggleImage; }
            set { toggleImage = value; }
        }

        public UserSort UserSort
        {
            get { return this.sort; }
            set { this.sort = value; }
        }

        public DataElementStyleEnum DataElementStyle
        {
            get { return this.dataElementStyle; }
            set { this.dataElementStyle = value; }
        }

        public bool IsVisibilityToggleItem
        {
            get { return this.isVisibilityToggleItem; }
            set { this.isVisibilityToggleItem = value; }
        }

        #endregion  Public Properties

		internal const string XmlName ="Textbox";

        #region Private Fields
        /// <summary>
        /// The field initializer runs for every constructor, so a textbox loaded from XML without a
        /// UserSort element still has a sort object to write.
        /// </summary>
        private UserSort sort = new UserSort("");
        #endregion


        /// <summary>
        /// Fields come only from the node; a null node or one not named Textbox leaves every field
        /// at its default.
        /// </summary>
        public Textbox(XmlNode node)
        {
            this.LoadFromXML(node);
        }

		/// <summary>
		/// Chains through the two-argument constructor with a null name and a null value.
		/// </summary>
		public Textbox() : this(null, null) 
		{
		}

		public Textbox(string name) : this(name, null) 
		{
		}

		public Textbox(string name, string value) : base(name)
		{
			this.value = value;
		}
		/// <summary>write textbox in xml format</summary>
		/// <param name="writer">xml text writer</param>
		public override void Write(XmlWriter writer)
		{
			// textbox
			writer.WriteStartElement(Textbox.XmlName);
			// Base item content is written first, nested inside the Textbox element.
			base.Write(writer);      // reportitem
			// value
			writer.WriteElementString("Value", this.Value);
            // bool.ToString gives "True" or "False"; lower-casing yields the XML boolean form
            // "true" or "false".
            writer.WriteElementString("CanGrow", this.CanGrow.ToString().ToLower());
            if (this.sort != null)
                this.sort.Write(writer);
            writer.WriteElementString("CanShrink", this.CanShrink.ToString().ToLower());
            writer.WriteElementString("HideDuplicates", this.HideDuplicates);
			if (this.toggleImage != null) 
			{
				this.toggleImage.Write(writer);
			}
			// The enum member name is written, which Enum.Parse in LoadFromXML turns back into the
			// same value.
			writer.WriteElementString("DataElementStyle", this.DataElementStyle.ToString());
			writer.WriteEndElement();
		}

		/// <summary>load textbox from xml node</summary>
		/// <param name="node">xml node</param>
		public override void LoadFromXML(XmlNode node)
		{
			if (node == null || node.Name != Textbox.XmlName) 
			{
				return;
			}
			
			// The base reads its own children from the same node; the loop below acts only on the
			// textbox-specific ones.
			base.LoadFromXML(node);
			foreach (XmlNode member in node.ChildNodes) 
			{
				if (member.Name == "Value") 
				{
					this.Value = member.InnerText;
				}
				else if (member.Name == "CanGrow")
				{
					// Convert.ToBoolean accepts "true" or "false" in any letter case, so the
					// lower-cased output reads back; other text throws a FormatException.
					this.CanGrow = System.Convert.ToBoolean(member.InnerText);
				}
				else if (member.Name == "UserSort")
				{
					this.sort = new UserSort(member);
				}
				else if (member.Name == "CanShrink")
				{
					this.CanShrink = System.Convert.ToBoolean(member.InnerText);
				}
				else if (member.Name == "HideDuplicates")
				{
					this.HideDuplicates = member.InnerText;
				}
				else if (member.Name == "ToggleImage") 
				{
					this.ToggleImage = new ToggleImage(member);
				}
				else if (member.Name == "DataElementStyle")
				{
					// An empty element keeps the current style; Enum.Parse here is case-sensitive
					// and throws on a name that is not a member.
					if (!string.IsNullOrEmpty(member.InnerText))
						this.DataElementStyle = (DataElementStyleEnum) Enum.Parse(typeof(DataElementStyleEnum), member.InnerText);
				}
			}
		}
	}
}
