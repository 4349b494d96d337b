/*
 * Models one entry in a portfolio's document tree, such as a plain document, folder, chart, form
 * or BCM chart. Each entry is written as a Document element with id, type and flag attributes, its
 * nested child documents and a type-specific Parameters element. Setting DocumentType picks the
 * parameter class through DocumentParameter.Create, so the type has to be known before the
 * Parameters element is read. The nested parameter classes hold model ids, criterion ids, a time
 * or BCM bubble slots, and each writes its element only when it has something to store. Remove
 * searches the parent's menu tree by reference, while equality and hashing use the id alone.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Xml;

using CyraVex.Types.Objects;
using System.Linq;
using CyraVex.DataEngine;


namespace CyraVex.Document.Template.Portfolio
{
	public class PortfolioDocument : PortfolioElement
	{
		public const string XML_TAG = "Document";
		private const string XML_ATTR_ID = "Id";
		private const string XML_ATTR_TYPE = "Type";
		private const string XML_ATTR_FLAG = "Flag";

        /// <summary>
        /// Gives access to the project and is handed to the project when nested documents are read.
        /// When it is null, ParentProject returns null, Remove does nothing and nested documents
        /// are skipped on read.
        /// </summary>
        private PortfolioStructureBase parent;
        
        #region Enabled data

        /// <summary>
        /// Default and EnableFlag share the value 1, so a new document starts enabled.
        /// </summary>
        [Flags]
        private enum FlagOptionsEnum
        {
            Default = 0x01,
            EnableFlag = 0x01
        }

        /// <summary>
        /// Written as a raw integer in the Flag attribute and restored from it on read.
        /// </summary>
        private FlagOptionsEnum flag = FlagOptionsEnum.Default;
        
        #endregion

        #region Document types

        /// <summary>
        /// Members are written with ToString and read back with Enum.Parse, so renaming one changes
        /// the XML text and stops files that hold the old name from loading.
        /// </summary>
        public enum Type
		{
			Document,
			Folder,
			Chart,
			Form,
			BcmChart,
		}

		[CLSCompliant(false)]
		protected Type					documentType = Type.Document;
		[CLSCompliant(false)]
		protected DocumentParameter		parameters;
		/// <summary>
		/// Stays null until the type becomes Folder or a nested document is read. WriteElements
		/// skips it while it is null.
		/// </summary>
		[CLSCompliant(false)]
		protected List<PortfolioDocument> documents;
		[CLSCompliant(false)]
		protected string				id;
        
        #region Parameters

        /// <summary>
        /// Base for the per-type settings. Its four read and write hooks do nothing and HasParams
        /// is false, so ParamsFolder and ParamsDocument never produce or consume any XML.
        /// </summary>
        public abstract class DocumentParameter : PortfolioElement
		{
			internal const string XML_ELEMENT = "Parameters";

			/// <summary>
			/// Any type without its own class, including Document, gets ParamsDocument, which
			/// writes nothing.
			/// </summary>
			static public DocumentParameter Create(Type docType)
			{
				switch (docType)
				{
					case Type.Chart:
						return new ParamsChart();

					case Type.Form:
						return new ParamsForm();

					case Type.Folder:
						return new ParamsFolder();

                    case Type.BcmChart:
				        return new ParamsBCM();
                    
                    default:
						return new ParamsDocument();
				}
			}

			protected virtual bool HasParams
			{
				get { return false; }
			}

			protected override string XmlElementName
			{
				get { return XML_ELEMENT; }
			}

			protected override void WriteAttributes(XmlWriter writer)
			{
				/* nothing, yet */
			}

			protected override void WriteElements(XmlWriter writer)
			{
				/* nothing, yet */
			}

			protected override void ReadAttributes(XmlReader reader)
			{
				/* nothing, yet */
			}

			protected override void ReadElements(XmlReader reader)
			{
				/* nothing, yet */
			}

			/// <summary>
			/// The Parameters element is omitted when there is nothing to store, so empty
			/// parameters add no XML.
			/// </summary>
			public override void WriteXml(XmlWriter writer)
			{
				if (HasParams)
				{
					base.WriteXml(writer);
				}
			}
		}

		/// <summary>
		/// A hash set collapses duplicate ids. The order in which ids are written follows set
		/// enumeration, which is not promised to match the order they were added.
		/// </summary>
		public class StringSet : HashSet<string>
		{
		}

		public class ModelsIdSet : StringSet
		{
		}

		public class CriteriaIdSet : StringSet
		{
		}

		public class ParamsChart : DocumentParameter
		{
			private const string XML_MODEL_ELEMENT = "Model";
			protected const string XML_ATTR_ID = "Id";

            private ModelsIdSet models = new ModelsIdSet();

			public ModelsIdSet Models
			{
				get { return models; }
				set { models = value; }
			}

			protected override bool HasParams
			{
				get { return (models.Count > 0); }
			}

			protected override void WriteElements(XmlWriter writer)
			{
				// Writes one Model element per id, then hands over to OnWriteXmlElements so
				// subclass elements follow the models.
				foreach (string id in models)
				{
					writer.WriteStartElement(XML_MODEL_ELEMENT);
					writer.WriteAttributeString(XML_ATTR_ID, id);
					writer.WriteFullEndElement();
				}

				OnWriteXmlElements(writer);
			}

			/// <summary>
			/// Model elements fill the id set, and others go to OnReadXmlElement, so subclasses add
			/// child kinds without a reading loop of their own.
			/// </summary>
			protected override void ReadElements(XmlReader reader)
			{
				while (reader.Read())
				{
					if (reader.NodeType == XmlNodeType.Element)
					{
						if (reader.Name == XML_MODEL_ELEMENT)
						{
							// GetAttribute gives null when the Id attribute is missing, so a null
							// id can end up in the set.
							string id = reader.GetAttribute(XML_ATTR_ID);
							models.Add(id);
                        }
						else
						{
							OnReadXmlElement(reader);
						}
					}
					else if (reader.NodeType == XmlNodeType.EndElement)
					{
						// Stops at the Parameters end tag, leaving the reader on it for the
						// enclosing document's loop.
						if (reader.Name == XML_ELEMENT)
						{
							break;
						}
					}
				}
			}

			protected virtual void OnReadXmlElement(XmlReader reader)
			{
			}

			protected virtual void OnWriteXmlElements(XmlWriter writer)
			{
			}
		}

		public class ParamsForm : ParamsChart
		{
			private const string XML_CRITERION_ELEMENT = "Criterion";

            private CriteriaIdSet criteria = new CriteriaIdSet();

			public CriteriaIdSet Criteria
			{
				get { return criteria; }
				set { criteria = value; }
			}

            /// <summary>
            /// A default-constructed time stands for "no time set". Both HasParams and the write
            /// path compare against a fresh instance.
            /// </summary>
            private CyraVexTime time = new CyraVexTime();

			public CyraVexTime Time
			{
				get { return time; }
				set { time = value; }
			}

			protected override bool HasParams
			{
				// Time counts only when it differs from a default-constructed CyraVexTime, which
				// matches the test on write.
				get { return base.HasParams || (criteria.Count > 0) || (time.CompareTo(new CyraVexTime()) != 0); }
			}

			/// <summary>
			/// Criterion elements add their Id to the set, the time element is handed to the time
			/// object to read, and any other element name is ignored.
			/// </summary>
			protected override void OnReadXmlElement(XmlReader reader)
			{
				if (reader.NodeType == XmlNodeType.Element)
				{
					if (reader.Name == XML_CRITERION_ELEMENT)
					{
						criteria.Add(reader.GetAttribute(XML_ATTR_ID));
					}
					else if (reader.Name == CyraVexTime.Tag)
					{
						time.ReadXml(reader);
					}
				}
			}

			protected override void OnWriteXmlElements(XmlWriter writer)
			{
				foreach (string id in criteria)
				{
					writer.WriteStartElement(XML_CRITERION_ELEMENT);
					writer.WriteAttributeString(XML_ATTR_ID, id);
					writer.WriteFullEndElement();
				}

				if (time.CompareTo(new CyraVexTime()) != 0)
				{
					time.WriteXml(writer);
				}
			}
		}

        public class ParamsBCM : DocumentParameter, ICloneable, IEquatable<ParamsBCM>
        {
            /// <summary>
            /// A null or empty value means the slot is unused. Writing skips such slots, and
            /// GenerateView in the bubble space leaves them out of the measure order.
            /// </summary>
            string modelId;
            string axisXCriterionId;
            string axisYCriterionId;
            string radiusCriterionId;
            string colorCriterionId;
            
            const string XML_ATTR_MODEL = "Model";
            const string XML_ATTR_AXISX = "AxisX";
            const string XML_ATTR_AXISY = "AxisY";
            const string XML_ATTR_RADIUS = "Radius";
            const string XML_ATTR_COLOR = "Color";

            public string ModelId
            {
                get
                {
                    return modelId;
                }
                set
                {
                    // Changing the model clears every axis, radius and colour choice, since those
                    // criteria belong to the old model. Setting the same id keeps them.
                    if (modelId != value)
                    {
                        modelId = value;
                        // reset
                        axisXCriterionId = axisYCriterionId = radiusCriterionId = colorCriterionId = null;
                    }
                }
            }
            public string AxisXCriterionId
            {
                get
                {
                    return axisXCriterionId;
                }
                set
                {
                    axisXCriterionId = value;
                }
            }
            public string AxisYCriterionId
            {
                get
                {
                    return axisYCriterionId;
                }
                set
                {
                    axisYCriterionId = value;
                }
            }
            public string RadiusCriterionId
            {
                get
                {
                    return radiusCriterionId;
                }
                set
                {
                    radiusCriterionId = value;
                }
            }
            public string ColorCriterionId
            {
                get
                {
                    return colorCriterionId;
                }
                set
                {
                    colorCriterionId = value;
                }
            }

            protected override bool HasParams
            {
                // Any non-empty field is enough to make the Parameters element be written. When
                // all five are null or empty, no element appears.
                get { return !String.IsNullOrEmpty(modelId) || !String.IsNullOrEmpty(axisXCriterionId) || !String.IsNullOrEmpty(axisYCriterionId) || !String.IsNullOrEmpty(radiusCriterionId) || !String.IsNullOrEmpty(colorCriterionId); }
            }

            protected override void ReadAttributes(XmlReader reader)
            {
                // With no attributes, the current values are kept. Otherwise a missing attribute
                // becomes null.
                if (reader.HasAttributes)
                {
                    // These are direct field assignments, so reading Model does not trigger the
                    // ModelId setter's reset of the slot ids.
                    modelId = reader[XML_ATTR_MODEL];
                    axisXCriterionId = reader[XML_ATTR_AXISX];
                    axisYCriterionId = reader[XML_ATTR_AXISY];
                    radiusCriterionId = reader[XML_ATTR_RADIUS];
                    colorCriterionId = reader[XML_ATTR_COLOR];
                }
            }

            protected override void WriteAttributes(XmlWriter writer)
            {
                if (!String.IsNullOrEmpty(modelId))
                {
                    writer.WriteAttributeString(XML_ATTR_MODEL, modelId);
                }

                if (!String.IsNullOrEmpty(axisXCriterionId))
                {
                    writer.WriteAttributeString(XML_ATTR_AXISX, axisXCriterionId);
                }

                if (!String.IsNullOrEmpty(axisYCriterionId))
                {
                    writer.WriteAttributeString(XML_ATTR_AXISY, axisYCriterionId);
                }

                if (!String.IsNullOrEmpty(radiusCriterionId))
                {
                    writer.WriteAttributeString(XML_ATTR_RADIUS, radiusCriterionId);
                }

                if (!String.IsNullOrEmpty(colorCriterionId))
                {
                    writer.WriteAttributeString(XML_ATTR_COLOR, colorCriterionId);
                }
                }

            /// <summary>
            /// A null Id matches any slot left null.
            /// </summary>
            public bool isCriterionUsed(string Id)
            {

                // Uses string value equality, so ids match case-sensitively and character by
                // character.
                if (Id == AxisXCriterionId) return true;
                if (Id == AxisYCriterionId) return true;
                if (Id == RadiusCriterionId) return true;
                if (Id == ColorCriterionId) return true;
                return false;
            }
            #region ICloneable Members

            public Object Clone()
            {
                // Object initialisers assign the fields directly, so setting modelId does not
                // trigger the ModelId reset.
                return new ParamsBCM()
                {
                    axisXCriterionId = axisXCriterionId,
                    axisYCriterionId = axisYCriterionId,
                    colorCriterionId = colorCriterionId,
                    radiusCriterionId = radiusCriterionId,
                    modelId = modelId
                };
            }

            #endregion

            #region IEquatable<ParamsBCM> Members

            public bool Equals(ParamsBCM other)
            {
                // other is dereferenced without a null check.
                return (axisXCriterionId == other.axisXCriterionId)
                    && (axisYCriterionId == other.axisYCriterionId)
                    && (colorCriterionId == other.colorCriterionId)
                    && (modelId == other.modelId)
                    && (radiusCriterionId == other.radiusCriterionId);
            }

            #endregion
        }

		public class ParamsFolder : DocumentParameter
		{
		}

		public class ParamsDocument : DocumentParameter
		{
		}
        
        #endregion

        #endregion

		#region Properties
        
        /// <summary>
        /// Changing the parent also changes what ParentProject returns and which menu Remove
        /// searches.
        /// </summary>
        public virtual PortfolioStructureBase Parent
		{
			get { return parent; }
			set { parent = value; }
		}

		public virtual PortfolioProject ParentProject
		{
			get 
			{
				// A document with no parent has no project.
				if (parent == null)
				{
					return null; 
				}

				return parent.ParentProject;
			}
		}

		public virtual Type DocumentType
		{
			get { return documentType; }
			// Changing the type replaces the parameters with a fresh set of the new kind, dropping
			// the old settings. Setting the same type keeps them.
			set 
			{
				if (documentType != value)
				{
					documentType = value;
					// Switching from Chart to Form, for example, replaces the ParamsChart with an
					// empty ParamsForm, so the earlier model ids are gone.
					parameters = DocumentParameter.Create(documentType);

					// Only a folder gets a list created here, and a list left from an earlier type
					// is kept.
					if ((documentType == Type.Folder) && (documents == null))
					{
						documents = new List<PortfolioDocument>();
					}
				}
			}
		}

		public virtual DocumentParameter Parameters
		{
			get { return parameters; }
			set { parameters = value; }
		}

		public virtual List<PortfolioDocument> Documents
		{
			get { return documents; }
			set { documents = value; }
		}

		public virtual string Id
		{
			get { return id; }
			set { id = value; }
		}

        public virtual bool Enabled
        {
            // Tests only the low bit. A stored flag of 3 reads as enabled, and setting Enabled to
            // false turns it into 2, keeping the other bit.
            get { return (flag & FlagOptionsEnum.EnableFlag) != 0; }
            set
            {
                if (value)
                    flag |= FlagOptionsEnum.EnableFlag;
                else
                    flag &= ~FlagOptionsEnum.EnableFlag;
            }
        }

		#endregion
		
        #region Constructores
        
        public PortfolioDocument() : this(null)
		{
		}

		public PortfolioDocument(PortfolioStructureBase parent)
			: this(parent, null)
		{
		}

		/// <summary>
		/// When a reader is given, the parameters object is created by the Type attribute during
		/// ReadAttributes rather than here.
		/// </summary>
		public PortfolioDocument(PortfolioStructureBase parent, XmlReader reader)
		{
			this.parent = parent;

            if (reader != null)
            {
                ReadXml(reader);
            }
            else
            {
                // Fresh documents need this to get parameters. documentType already starts as
                // Document, so the setter would not create them and parameters would stay null.
                DocumentType = Type.Document;
			}
		}
        
		#endregion

        #region Generic methods
        
        public override string ToString()
		{
			// Returns the id as it is, which is null for a document read without an Id attribute.
			return id;
		}

        #endregion

        #region Xml methods
        
        protected override string XmlElementName
		{
			get { return XML_TAG; }
		}

		/// <summary>
		/// Child documents are written before the Parameters element. The read loop accepts the two
		/// in either order.
		/// </summary>
		protected override void WriteElements(XmlWriter writer)
		{
			if (documents != null)
			{
				// Structure
				foreach (PortfolioDocument doc in documents)
				{
					doc.WriteXml(writer);
				}
			}

			// Parameters
			if (parameters != null)
			{
				parameters.WriteXml(writer);
			}
		}

		protected override void ReadAttributes(XmlReader reader)
		{
			// A missing Id leaves id null, and WriteAttributes then omits the attribute.
			id = reader.GetAttribute(XML_ATTR_ID);
			// Type must be read before the child elements, because it creates the parameters
			// object that the Parameters element fills. A missing or unknown Type makes Enum.Parse
			// throw.
			DocumentType = (Type)Enum.Parse(typeof(Type), reader.GetAttribute(XML_ATTR_TYPE));

            string flagValue = reader.GetAttribute(XML_ATTR_FLAG);
            if (flagValue != null)
            {
                // Stores the raw integer, so bits outside EnableFlag survive a round trip.
                flag = (FlagOptionsEnum)Int32.Parse(flagValue);
            }
        }

        protected override void WriteAttributes(XmlWriter writer)
		{
			if (!string.IsNullOrEmpty(Id))
			{
				writer.WriteAttributeString(XML_ATTR_ID, Id);
			}

			writer.WriteAttributeString(XML_ATTR_TYPE, documentType.ToString());
            // The default flag is written as "1", and a document with Enabled set to false and no
            // other bits is written as "0".
            writer.WriteAttributeString(XML_ATTR_FLAG, ((int)flag).ToString());
        }

		protected override void ReadElements(XmlReader reader)
		{
			while (reader.Read())
			{
				if (reader.NodeType == XmlNodeType.Element)
				{
					switch (reader.Name)
					{
						case XML_TAG:
							// Child documents are made through the project, so without a parent,
							// nested documents are skipped.
							if (parent != null)
							{
								// The document passed to CreateDocument is this document's own
								// parent, not this document, so nested documents get the same
								// Parent as the folder that lists them.
								PortfolioDocument document = parent.ParentProject.CreateDocument(parent, reader);
								if (documents == null)
								{
									documents = new List<PortfolioDocument>();
								}
								
								documents.Add(document);
							}
							break;

						case DocumentParameter.XML_ELEMENT:
							// Relies on parameters having been created when ReadAttributes set
							// DocumentType.
							parameters.ReadXml(reader);
							break;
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

        #region Removing from XML

        public void Remove()
        {
            if (parent != null)
            {
                // The search starts at the parent's top-level Menu list and descends into folders
                // from there.
                Remove(parent.Menu, this);
            }
        }
        
        /// <summary>
        /// Removes the first reference match depth-first, searching a folder's children before its
        /// later siblings.
        /// </summary>
        private void Remove(List<PortfolioDocument> list, PortfolioDocument document)
        {
            if (list == null)
            {
                return;
            }
                       
            for (int i = 0; i < list.Count; i++)
            {
                PortfolioDocument doc = list[i];
                // Uses reference identity rather than the id-based Equals, so another document
                // that only shares the id is left in place.
                if (ReferenceEquals(doc, document))
                {
                    list.RemoveAt(i);
                    // Only this level's loop stops here. A removal found deeper inside a folder
                    // lets the outer loop go on scanning later siblings.
                    break;
                }
                else if (doc.DocumentType == Type.Folder)
                {
                    Remove(doc.Documents, document);
                }
            }
            
        }

        #endregion

        #region Overrided methods

        /// <summary>
        /// Documents compare and hash by id, so equal documents hash alike in sets and
        /// dictionaries.
        /// </summary>
        public override bool Equals(Object obj)
        {
            // A document is compared by id alone, and two documents with null ids count as equal.
            // Any other object is handed to the base Equals.
            PortfolioDocument doc = obj as PortfolioDocument;
            if (doc == null)
                return base.Equals(obj);
            else
                return (doc.id == this.id);
        }

        public override int GetHashCode()
        {
            // A null id hashes to 0, which matches Equals treating two null-id documents as equal.
            return (id == null) ? 0 : id.GetHashCode();
        }

        #endregion
    }
}
