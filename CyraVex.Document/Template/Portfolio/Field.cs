/*
 * Holds one portfolio field: an id that encodes a range choice per dimension, display text,
 * colours and a strategy, all tied to a parent model. Both constructors create the strategy
 * through the parent project and register the field in the model's StrategicFields, which makes
 * the parent a precondition. GetRanges decodes the id against the model's dimensions. The XML
 * overrides save and restore the attributes and strategy, filling in default colours and the
 * automatic-text flag when attributes are missing.
 */
using System;
using System.Drawing;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Xml;

namespace CyraVex.Document.Template.Portfolio
{
	public class Field : PortfolioElement
	{
		#region XML Tags
        
        internal const string		XML_NAME = "Field";
		private const string		XML_ATTR_ID = "Id";
        private const string        XML_ATTR_TEXT = "Text";
        private const string        XML_ATTR_BKG_COLOR = "BkgColor";
        private const string        XML_ATTR_TEXT_COLOR = "TextColor";
        private const string        XML_ATTR_TEXT_AUTO = "TextAuto";

        #endregion

        #region Constants
        
        /// <summary>
        /// These separators make up the id format that GetRanges decodes, for example "xd1r3d2r5".
        /// </summary>
        internal const char DIMENSION_SEPARATOR = 'd';
        internal const char RANGE_SEPARATOR = 'r';
        internal const char NAME_SEPARATOR = '_';

        #endregion

        #region Fields

        [CLSCompliant(false)] protected string		id;
		[CLSCompliant(false)] protected string		text;
		[CLSCompliant(false)] protected Model		parentModel;
		[CLSCompliant(false)] protected Color		backgroundColor;
		[CLSCompliant(false)] protected Strategy	strategy;

		#endregion

		#region Properties
		
		public virtual String Id
		{
			get { return id; }
			set {id = value; }
		}

		public virtual string Text
		{
			get { return text; }
			// A null or empty value is replaced with a name the parent derives from the id, and
			// AutomaticText is set. A non-empty value leaves AutomaticText as it was.
			set 
			{ 
				if (value != text)
				{
					text = value;
					if (String.IsNullOrEmpty(text))
					{
						if (parentModel != null)
						{
							text = parentModel.GetNameFromFieldId(Id);
						}
						AutomaticText = true;
					}

					NotifyPropertyChanged(XML_ATTR_TEXT);
				}
			}
		}

        public virtual bool AutomaticText { get; set; }

		public virtual Model ParentModel
		{
			get { return parentModel; }
		}

		public virtual Color BackgroundColor
		{
			get { return backgroundColor; }
			set 
			{ 
				if (value != backgroundColor)
				{
					backgroundColor = value;
					NotifyPropertyChanged("BackgroundColor");
				}
			}
		}

        public virtual Color Color { get; set; }

		public virtual Strategy Strategy
		{
			get { return strategy; }
		}

		#endregion

		#region Constructores
		
        /// <summary>
        /// The text goes straight into the field, so an empty value here gets no derived name and
        /// raises no notification, unlike the Text setter.
        /// </summary>
        public Field(Model parent, string id, string text)
		{
            parentModel = parent;
            this.id = id;
            this.text = text;
            
            Initialize();
        }

        /// <summary>
        /// A strategy is created before reading, so a field with no Strategy child element still
        /// has one. ReadElements replaces it when such an element appears.
        /// </summary>
        public Field(Model parent, XmlReader reader)
		{
			parentModel = parent;
            strategy = parentModel.ParentProject.CreateStrategy(this);
			ReadXml(reader);
		}

        void Initialize()
        {
            strategy = parentModel.ParentProject.CreateStrategy(this);
            BackgroundColor = SystemColors.Window;
            Color = SystemColors.WindowText;
            AutomaticText = true;
            AddSelfToParent();
        }

        #endregion

        #region Methods

        /// <summary>
        /// The Contains check keeps repeated registration, from a constructor or from
        /// ReadAttributes, from adding the field twice.
        /// </summary>
        private void AddSelfToParent()
        {
            if ((parentModel != null) && (!parentModel.StrategicFields.Contains(this)))
            {
                parentModel.StrategicFields.Add(this);
            }
        }
        
        public List<Range> GetRanges()
        {
            List<Range> ranges = new List<Range>();

            // Only when the parent is attached...
            if (parentModel != null)
            {
                // Field ids are dimension segments split on 'd', each a pair split on 'r'. Segment
                // 0 is skipped, so segment i pairs with the i-th dimension that has ranges.
                string[] dims = id.Split(DIMENSION_SEPARATOR);
                // Dimensions are matched by position, not by pair[0]. Dimensions with no ranges
                // are skipped, so the model must have at least as many dimensions with ranges as
                // the id has segments after the first.
                int dimIdx = -1;

                // The count starts at 1, because the first dimension
                // (daterage) is not part of the actual fields.
                for (int i = 1; i < dims.Length; i++)
                {
                    string[] pair = dims[i].Split(RANGE_SEPARATOR);

                    Range range = null;
                    // Of the each range id pair, the first is the dimension
                    // Criterion id, and the second is the range id
                    dimIdx++;
                    while (parentModel.Dimensions[dimIdx].Ranges.Count == 0)
                    {
                        dimIdx++;
                    }
                    Range.RangeList rangeList = parentModel.Dimensions[dimIdx].Ranges;
                    int rangeId;
                    // For "2r5", pair[1] is "5" and range 5 is searched for by Id. A segment
                    // without 'r' leaves pair[1] out of bounds.
                    if (int.TryParse(pair[1], out rangeId))
                    {
                        for (int j = 0; j < rangeList.Count; j++)
                        {
                            if (rangeList[j].Id == rangeId)
                            {
                                range = rangeList[j];
                                break;
                            }
                        }
                    }

                    // If the range was not found, choose default
                    if (range == null)
                    {
                        // An unknown or unparsable range id falls back to the first range of that
                        // dimension.
                        range = rangeList[0];
                    }

                    // add the range...
                    ranges.Add(range);
                }
            }

            // With no parent this list is empty, and otherwise it has one entry per id segment
            // after the first.
            return ranges;
        }

        #endregion

		#region Methods

		// A list of field nodes
		public class FieldCollection : KeyedCollection<String, Field>
		{
			/// <summary>
			/// KeyedCollection stores this key when the item is added, so a later change to Id is
			/// not seen by lookups unless ChangeItemKey is called.
			/// </summary>
			protected override string GetKeyForItem(Field item)
			{
				return item.id;
			}
		}

		#endregion

		#region XML Methods/Properties
		
        protected override string XmlElementName
		{
			get { return XML_NAME; }
		}

		protected override void WriteAttributes(XmlWriter writer)
		{
			if (!string.IsNullOrEmpty(id))
				writer.WriteAttributeString(XML_ATTR_ID, id);
            if (!String.IsNullOrEmpty(Text))
                writer.WriteAttributeString(XML_ATTR_TEXT, text);
            // The flag is written as "1" or "0", the numeric form that ReadAttributes parses.
            writer.WriteAttributeString(XML_ATTR_TEXT_AUTO, Convert.ToInt32(AutomaticText).ToString());
            writer.WriteAttributeString(XML_ATTR_BKG_COLOR, ColorTranslator.ToHtml(BackgroundColor));
            writer.WriteAttributeString(XML_ATTR_TEXT_COLOR, ColorTranslator.ToHtml(Color));
		}

        protected override void WriteElements(XmlWriter writer)
		{
			if (strategy != null)
			{
				strategy.WriteXml(writer);
			}
		}

		protected override void ReadAttributes(XmlReader reader)
		{
			// Text is read into the field directly, so a missing Text attribute leaves it null
			// rather than deriving a name.
			id = reader.GetAttribute(XML_ATTR_ID);
            text = reader.GetAttribute(XML_ATTR_TEXT);
            
            String colorText;

            try
            {
                // A missing attribute gives Convert.ToInt32(null) = 0, so AutomaticText becomes
                // false. Only a non-numeric value such as "yes" throws and falls back to true.
                AutomaticText = Convert.ToBoolean(Convert.ToInt32(reader.GetAttribute(XML_ATTR_TEXT_AUTO)));
            }
            catch
            {
                AutomaticText = true;
            }

            colorText = reader.GetAttribute(XML_ATTR_BKG_COLOR);
            // Missing colours fall back to the same system defaults that Initialize uses.
            BackgroundColor = String.IsNullOrEmpty(colorText) ? SystemColors.Window : ColorTranslator.FromHtml(colorText);

            colorText = reader.GetAttribute(XML_ATTR_TEXT_COLOR);
            Color = String.IsNullOrEmpty(colorText) ? SystemColors.WindowText : ColorTranslator.FromHtml(colorText);

            // The field is registered only after its id is read, so it carries that id when the
            // parent collection receives it.
            AddSelfToParent();
		}

        protected override void ReadElements(XmlReader reader)
		{
			// The loop reads up to this element's own closing tag, so later content is left for
			// the caller.
			while (reader.Read())
			{
                if (reader.NodeType == XmlNodeType.Element)
                {
                    if (reader.Name == "Strategy")
                    {
                        strategy = parentModel.ParentProject.CreateStrategy(this);
                        strategy.ReadXml(reader);
                    }
                }
                else if (reader.NodeType == XmlNodeType.EndElement)
                {
                    if (reader.Name == XmlElementName)
                    {
                        break;
                    }
                }
            }
        }
		
        #endregion
	}
}
