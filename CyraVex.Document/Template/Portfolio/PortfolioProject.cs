/*
 * Holds the root of a portfolio document: its top-level criteria, its decision models and
 * project-wide attributes, and turns them to and from a PortfolioProject XML element. Every child
 * object is built through the virtual Create methods, so a subclass can substitute its own types.
 * A Model built by CreateModel adds itself to Models, and Model's constructors call back here for
 * a new model ID and for its XML variable descriptors. Reading empties both collections and then
 * rebuilds them from child elements, while writing emits attributes, then criteria, then models.
 * Child elements this class does not recognise are passed to OnFindXmlElement.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Xml;
using CyraVex.Types.Time;
namespace CyraVex.Document.Template.Portfolio
{
    public class PortfolioProject : PortfolioElement
    {
        #region Private data

        /// <summary>
        /// Written as the Version attribute on every save; ReadAttributes never reads it back, so
        /// Version always reports this constant whatever the loaded file holds.
        /// </summary>
        private const int CURRENT_VERSION = 1;
        protected const string XML_ATTR_VERSION = "Version";
        protected const string XML_ATTR_LEVEL = "Level";
        protected const string XML_ATTR_PARAMLEVEL = "ParamLevel";
        [CLSCompliant(false)]
        protected string level;
        private DatePointDescriptor initialDateDescriptor;
        [CLSCompliant(false)]
        protected string paramLevel;
        [CLSCompliant(false)]
        protected Model.ModelCollection models;
        [CLSCompliant(false)]
        protected Criterion.ProjectCriterionCollection criteria;
        #endregion
        
        #region Factory methods
        public virtual Criterion CreateCriterion(PortfolioProject project, Criterion parent, string name, Criterion.CriterionType typeValue, Criterion.CriterionClass classValue)
        {
            return new Criterion(project, parent, name, typeValue, classValue);
        }

        public virtual Criterion CreateCriterion(PortfolioProject project, Criterion parent, string name)
        {
            return new Criterion(project, parent, name);
        }

        public virtual Criterion CreateCriterion(PortfolioProject project, Criterion parent, XmlReader reader)
        {
            return new Criterion(project, parent, reader);
        }

        public virtual Weight CreateWeight(Criterion parent, string paramObjectId, double value, bool isNegative)
        {
            return new Weight(parent, paramObjectId, value, isNegative);
        }

        public virtual Weight CreateWeight(Criterion parent, string paramObjectId)
        {
            return new Weight(parent, paramObjectId);
        }

        public virtual Weight CreateWeight(Criterion parent, XmlReader reader)
        {
            return new Weight(parent, reader);
        }

        public virtual DefaultWeight CreateDefaultWeight(Criterion parent, double value, bool isNegative)
        {
            return new DefaultWeight(parent, value, isNegative);            
        }

        public virtual DefaultWeight CreateDefaultWeight(Criterion parent)
        {
            return new DefaultWeight(parent);
        }

        /// <summary>
        /// The Model constructor takes its ID from CreateNewModelId and puts itself into Models, so
        /// callers need not add the returned object.
        /// </summary>
        public virtual Model CreateModel(PortfolioProject project, string name)
        {
            return new Model(project, name);
        }

        /// <summary>
        /// ReadElements uses this overload; the model reads its attributes and then adds itself to
        /// Models if it is not there yet.
        /// </summary>
        public virtual Model CreateModel(PortfolioProject project, XmlReader reader)
        {
            return new Model(project, reader);
        }

        public virtual Dimension CreateDimension(Model parent, Criterion criterionObject)
        {
            return new Dimension(parent, criterionObject);
        }

        public virtual Dimension CreateDimension(Model parent, XmlReader reader)
        {
            return new Dimension(parent, reader);
        }

        public virtual Range CreateRange(Dimension dimension, double value, string name)
        {
            return new Range(dimension, value, name);
        }

        public virtual Range CreateRange(Dimension dimension, string name)
        {
            return new Range(dimension, name);
        }

        public virtual Range CreateRange(Dimension dimension, XmlReader reader)
        {
            return new Range(dimension, reader);
        }        

        /// <summary>
        /// Model.RefreshStrategicFields calls this for each generated field ID it cannot match to
        /// an existing field, passing the text built by GetNameFromFieldId.
        /// </summary>
        public virtual Field CreateField(Model parent, string id, string text)
        {
            return new Field(parent, id, text);
        }

        public virtual Field CreateField(Model parent, XmlReader reader)
        {
            return new Field(parent, reader);
        }

        public virtual Strategy CreateStrategy(Field parent, string text)
        {
            return new Strategy(parent, text);
        }

        public virtual Strategy CreateStrategy(Field parent)
        {
            return new Strategy(parent);
        }

        public virtual PortfolioVariableDescriptor CreateVariableDescriptor(PortfolioProject project, string variableId, string variableFieldId, CyraVex.Types.Time.Granularity variableGranularity)
        {
            return new PortfolioVariableDescriptor(project, variableId, variableFieldId, variableGranularity);
        }

        /// <summary>
        /// Unlike the overload above, this binds the descriptor to this project rather than to a
        /// passed one.
        /// </summary>
        public virtual PortfolioVariableDescriptor CreateVariableDescriptor()
        {
            return new PortfolioVariableDescriptor(this);
        }

        /// <summary>
        /// Each Model constructor calls this twice, with the ModelVariable and StrategyVariable
        /// tags, so every model gets its own pair of descriptors tied to this project.
        /// </summary>
        public virtual VariableXmlDescriptor CreateXmlVariableDescriptor(string xmlTag)
        {
            return new VariableXmlDescriptor(this, xmlTag);
        }

        public virtual PortfolioDocument CreateDocument(PortfolioStructureBase parent, XmlReader reader)
        {
            return new PortfolioDocument(parent, reader);
        }

        public virtual PortfolioFolder CreatePortfolioFolder(PortfolioFolder parent, XmlReader reader)
        {
            return new PortfolioFolder(this, parent, reader);
        }

        public virtual PortfolioData CreatePortfolioData(PortfolioFolder parent, XmlReader reader)
        {
            return new PortfolioData(this, parent, reader);
        }

        /// <summary>
        /// The base implementation always returns 0; a subclass can override it to hand out real
        /// IDs.
        /// </summary>
        public virtual int CreateNewPortfolioId()
        {
            return 0;
        }

        #endregion

        #region Properties

        public virtual int Version
        {
            get { return CURRENT_VERSION; }
        }

        public virtual string Level
        {
            get
            {
                return level;
            }
            set
            {
                level = value;
            }
        }

        public virtual string LevelName
        {
            get;
            set;
        }

        public virtual DatePointDescriptor InitialDateDescriptor
        {
            get
            {
                return initialDateDescriptor;
            }
            set
            {
                initialDateDescriptor = value;
            }
        }

        public virtual string ParamLevel
        {
            get
            {
                return paramLevel;
            }
            set
            {
                paramLevel = value;
            }
        }

        public virtual string ParamLevelName
        {
            get;
            set;
        }

        public virtual Model.ModelCollection Models
        {
            get
            {
                return models;
            }
        }

        public virtual Criterion.ProjectCriterionCollection Criteria
        {
            get
            {
                return criteria;
            }
        }
#endregion

        #region Constructors
        /// <summary>
        /// The collections and the date descriptor are created before any reading, because
        /// ReadElements clears and refills the collections and the write methods iterate them.
        /// </summary>
        public PortfolioProject() : base()
        {
            models = new Model.ModelCollection();
            criteria = new Criterion.ProjectCriterionCollection(this);
            initialDateDescriptor = new DatePointDescriptor();
        }

        /// <summary>
        /// Chains to the parameterless constructor so the collections exist before ReadXml fills
        /// them.
        /// </summary>
        public PortfolioProject(XmlReader reader) : this()
        {
            ReadXml(reader);
        }
        #endregion

        #region Methods
        /// <summary>
        /// Get the criterion by ID
        /// </summary>
        /// <param name="criterionId">Criterion ID</param>
        /// <returns>The criterion with the specified ID. Returns null if the ID is not found.</returns>
        public Criterion GetCriterion(string criterionId)
        {
            // A null or empty ID returns null at once without walking the criteria.
            if (string.IsNullOrEmpty(criterionId) == false)
            {
                foreach (var criterion in criteria)
                {
                    // Each top-level criterion is asked in turn and the first non-null result
                    // wins, so with a repeated ID the match under the earlier top-level criterion
                    // is returned.
                    var result = criterion.GetCriterion(criterionId);
                    if (result != null) return result;
                }
            }

            return null;
        }
        #endregion

        #region Overriden methods

        public override void ReadXml(XmlReader reader)
        {
            // The reader may already sit on the project element or anywhere before it;
            // ReadToFollowing then skips ahead to the next PortfolioProject element. If none
            // follows, nothing is read and the current criteria and models stay as they were.
            if ((reader.NodeType == XmlNodeType.Element && reader.Name == XmlElementName) ||
                reader.ReadToFollowing(XmlElementName))
            {
                base.ReadXml(reader);
            }
        }

        #endregion
        
        #region Abstract methods overrides
        protected override void WriteAttributes(XmlWriter writer)
        {
            // The invariant culture keeps the number free of locale formatting.
            writer.WriteAttributeString(XML_ATTR_VERSION, Version.ToString(System.Globalization.CultureInfo.InvariantCulture));
            if (string.IsNullOrEmpty(Level) == false)
            {
                writer.WriteAttributeString(XML_ATTR_LEVEL, Level);
            }
            if (string.IsNullOrEmpty(ParamLevel) == false)
            {
                writer.WriteAttributeString(XML_ATTR_PARAMLEVEL, ParamLevel);
            }
            // The initial date is written as attributes of this same element, and only when its
            // Zero flag is false.
            if (initialDateDescriptor.Zero == false)
            {
                initialDateDescriptor.WriteAttributesToXml(writer); 
            }

        }

        protected override void WriteElements(XmlWriter writer)
        {
            // Criteria are written before models, while ReadElements accepts the two element kinds
            // in any order.
            foreach (Criterion crit in this.criteria)
            {
                crit.WriteXml(writer);
            }

            foreach (Model mod in this.models)
            {
                mod.WriteXml(writer);
            }
        }

        protected override void ReadAttributes(XmlReader reader)
        {
            // A missing attribute yields null, which WriteAttributes leaves out again, so an
            // absent Level or ParamLevel stays absent after a round trip.
            level = reader.GetAttribute(XML_ATTR_LEVEL);
            paramLevel = reader.GetAttribute(XML_ATTR_PARAMLEVEL);
            this.initialDateDescriptor.ReadAttributesFromXml(reader);
        }

        protected override void ReadElements(XmlReader reader)
        {
            // Reading replaces rather than merges: both collections are emptied before any child
            // is read.
            criteria.Clear();
            models.Clear();

            while (reader.Read())
            {
                if (reader.NodeType == XmlNodeType.Element)
                {
                    switch (reader.Name)
                    {
                        case "Criterion":
                            // A null parent marks a top-level criterion; the returned object is
                            // not kept here.
                            CreateCriterion(this, null, reader);
                            break;

                        case Model.XML_NAME:
                            // The model's constructor reads its whole element, stopping at its own
                            // Model end tag, and adds itself to Models, so this loop resumes after
                            // the model.
                            CreateModel(this, reader);
                            break;

                        default:
                            // Any other element goes to the hook, which does nothing in this
                            // class; a subclass can override OnFindXmlElement to read extra
                            // content.
                            OnFindXmlElement(reader);
                            break;
                    }
                }
                else if (reader.NodeType == XmlNodeType.EndElement && reader.Name == XmlElementName)
                {
                    // Only this element's own end tag stops the loop; end tags of other elements
                    // fall through and reading goes on.
                    break;
                }
            }
        }

        #endregion

        /// <summary>
        /// XML element name for object
        /// </summary>
        protected override string XmlElementName
        {
            get { return "PortfolioProject"; }
        }

        /// <summary>
        /// Receives the reader positioned on the unrecognised start element.
        /// </summary>
        protected virtual void OnFindXmlElement(XmlReader reader)
        {
        }

        /// <summary>
        /// Lazily yields the IDs from each top-level criterion's GetIds, so the sequence reflects
        /// the criteria when it is enumerated, not when this method is called.
        /// </summary>
        public IEnumerable<string> GetCriterionIds()
        {
            foreach (var criterion in criteria)
            {
                foreach (var id in criterion.GetIds())
                {
                    yield return id;
                }
            }
        }

        private IEnumerable<string> GetModelIds()
        {
            foreach (var model in models)
            {
                yield return model.Id;
            }
        }

        /// <summary>
        /// Only the Name of each top-level criterion is yielded, whereas GetCriterionIds gathers
        /// IDs through each criterion's GetIds.
        /// </summary>
        internal IEnumerable<string> GetCriterionNames()
        {
            foreach (var criterion in criteria)
            {
                yield return criterion.Name;
            }
        }

        public string GetUniqueCriterionName(string newName)
        {
            return Utils.GetUniqueText(newName, GetCriterionNames());
        }

        internal string CreateNewCriterionId()
        {
            // The prefix "C" and all current criterion IDs go to Utils.GetUniqueText to derive a
            // new ID.
            return Utils.GetUniqueText("C", GetCriterionIds());
        }

        internal string CreateNewModelId()
        {
            // The Model(project, name) constructor calls this before the model adds itself, so its
            // own ID is not yet among those compared. Models is keyed by ID, so adding a second
            // model with an ID already present makes the keyed collection throw.
            return Utils.GetUniqueText("M", GetModelIds());
        }
    }
}
