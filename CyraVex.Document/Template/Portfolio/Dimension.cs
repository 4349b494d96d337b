using System;
using System.Collections.ObjectModel;
using System.Xml;

namespace CyraVex.Document.Template.Portfolio
{
	/// <remarks>
	/// In general, the term dimension is used to describe the various ways data is categorized.
	/// A dimension is a structural attribute of a cube that is a list of members. In a sales cube, 
	/// for example, dimensions would include items such as 'geography' or 'product'. 
	/// </remarks>
	public class Dimension : PortfolioElement
	{
		#region XML Tags

		internal const string		XML_NAME = "Dimension";
		private const string		XML_ATTR_CRITERIONID = "CriterionId";

		#endregion
		[CLSCompliant(false)]
		protected Model				parentModel;
		[CLSCompliant(false)]
		protected Criterion			criterion;
		[CLSCompliant(false)]
		protected Range.RangeList	ranges;

		#region Properties

		public virtual Model ParentModel
		{
			get { return parentModel; }
		}

		public virtual Criterion Criterion
		{
			get { return criterion; }
		}

		public virtual Range.RangeList Ranges
		{
			get { return ranges; }
		}

		#endregion

		#region Constructores

		public Dimension(Model parent, Criterion criterionObject)
		{
			// Is the parent null?
			if (parent == null) { throw new ArgumentNullException("parent", "Parent model cannot be null."); }

			parentModel = parent;
			criterion = criterionObject;
			ranges = new Range.RangeList();
            // The range list must exist before CreateRange, which hands this dimension a "default"
            // range.
            parentModel.ParentProject.CreateRange(this, "default");
            AddSelfToModel();
            // Refresh runs last, after this dimension has joined the model's Dimensions.
            parentModel.RefreshStrategicFields();
		}

		public Dimension(Model parent, XmlReader reader)
		{
			// Is the parent null?
			if (parent == null) { throw new ArgumentNullException("parent", "Parent model cannot be null."); }

			parentModel = parent;
			ranges = new Range.RangeList();
			ReadXml(reader);
		}

        #endregion

        #region Methods

        private void AddSelfToModel()
        {
            if ((parentModel != null) && (!parentModel.Dimensions.Contains(this)))
            {
                parentModel.Dimensions.Add(this);
            }
        }

        #endregion

        #region XML Methods

        protected override string XmlElementName
		{
			get { return XML_NAME; }
		}

		/// <summary>
		/// Writes no id if criterion is null, which the reader constructor leaves unset when the id
		/// attribute is missing or unknown.
		/// </summary>
		protected override void WriteAttributes(XmlWriter writer)
		{
			if (criterion != null)
			{
				writer.WriteAttributeString(XML_ATTR_CRITERIONID, criterion.Id);
			}
		}

		protected override void WriteElements(XmlWriter writer)
		{
			foreach (Range element in ranges.Values)
			{
				element.WriteXml(writer);
			}
		}

		protected override void ReadAttributes(XmlReader reader)
		{
            string criterionId = reader.GetAttribute(XML_ATTR_CRITERIONID);
            if (!string.IsNullOrEmpty(criterionId) && (parentModel.ParentProject.Criteria.Contains(criterionId)))
			{
                criterion = parentModel.ParentProject.Criteria[criterionId];
            }
            // Runs even when no criterion matched, so the dimension can join the collection keyed
            // by a null criterion.
            AddSelfToModel();
        }

        protected override void ReadElements(XmlReader reader)
		{
			// Reads until this element's own end tag, so the reader stops just past the dimension
			// and can go on to its siblings.
			while (reader.Read())
			{
				if (reader.NodeType == XmlNodeType.Element)
				{
					if (reader.Name == "Range")
					{
						parentModel.ParentProject.CreateRange(this, reader);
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

		// A list of dimensions, keyed by criterion
		public class DimensionCollection : KeyedCollection<Criterion, Dimension>
		{
			/// <summary>
			/// Key is the criterion object, not its id, so lookups need the same Criterion
			/// instance.
			/// </summary>
			protected override Criterion GetKeyForItem(Dimension item)
			{
				return item.criterion;
			}
		}
	}
}
