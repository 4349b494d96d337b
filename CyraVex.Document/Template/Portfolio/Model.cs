using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Xml;
namespace CyraVex.Document.Template.Portfolio
{
    /// <summary>
    /// This class represents a portfolio decision model.
    /// </summary>
    public class Model : PortfolioElement
    {
        #region Public fields

        /// <summary>
        /// Name of XML element representing Model
        /// </summary>
        internal const string XML_NAME = "Model";

        #endregion

        #region Private fields

        /// <summary>
        /// These element names double as the tags given to the variable descriptors and as the case
        /// labels in ReadElements, so they must stay in step.
        /// </summary>
        protected const string XML_ELEM_MODELVARIABLE = "ModelVariable";
        [CLSCompliant(false)]
        protected VariableXmlDescriptor modelVariable;
        protected const string XML_ELEM_STRATEGYVARIABLE = "StrategyVariable";
        [CLSCompliant(false)]
        protected VariableXmlDescriptor strategyVariable;

        /// <summary>
        /// Attribute name for the ID of the model
        /// </summary>
        private const string XML_ATTR_ID = "Id";
        /// <summary>
        /// Attribute name for the name of the model
        /// </summary>
        private const string XML_ATTR_NAME = "Name";

        #endregion

        public virtual VariableXmlDescriptor ModelVariable
        {
            get { return modelVariable; }
        }

        public virtual VariableXmlDescriptor StrategyVariable
        {
            get { return strategyVariable; }
        }

        /// <summary>
        /// ID attribute of the model
        /// </summary>
        [CLSCompliant(false)]
        protected string id;
        /// <summary>
        /// Name attribute of the model
        /// </summary>
        [CLSCompliant(false)]
        protected string name;

        /// <summary>
        /// ID property of the model
        /// </summary>
        public virtual string Id
        {
            get { return id; }
            protected set { id = value; }
        }

        /// <summary>
        /// Name property of the model
        /// </summary>
        public virtual string Name
        {
            get { return name; }
            set { name = value; }
        }

        /// <summary>
        /// The order of dimensions matters: strategic field ids and the names built from them
        /// follow this order.
        /// </summary>
        [CLSCompliant(false)]
        protected Dimension.DimensionCollection dimensions;

        public virtual Dimension.DimensionCollection Dimensions
        {
            get { return dimensions; }
        }

        [CLSCompliant(false)]
        protected PortfolioProject parentProject;

        public virtual PortfolioProject ParentProject
        {
            get { return parentProject; }
        }

        /// <summary>
        /// The fields are keyed by ids of the form "d&lt;criterionId&gt;r&lt;rangeId&gt;" repeated
        /// once per dimension with ranges. Adding or removing a dimension or range calls for
        /// RefreshStrategicFields.
        /// </summary>
        [CLSCompliant(false)]
        protected Field.FieldCollection strategicFields;

        public virtual Field.FieldCollection StrategicFields
        {
            get { return strategicFields; }
        }

        /// <summary>
        /// Create a New Decision Model with the specified name and add it to the parent Project collection
        /// </summary>
        /// <param name="project">Project which is the parent of this model</param>
        /// <param name="name">Name of the new model</param>
        public Model(PortfolioProject project, string name)
        {
            if (project == null)
            {
                throw new ArgumentNullException("project", "Parent project cannot be null.");
            }
            parentProject = project;
            // The id is drawn before this model is added to the project, so it is unique among the
            // existing models. ModelCollection keys on it.
            id = parentProject.CreateNewModelId();
            this.name = name;
            modelVariable = parentProject.CreateXmlVariableDescriptor(XML_ELEM_MODELVARIABLE);
            strategyVariable = parentProject.CreateXmlVariableDescriptor(XML_ELEM_STRATEGYVARIABLE);
            dimensions = new Dimension.DimensionCollection();
            strategicFields = new Field.FieldCollection();
            // Registration comes last, after the id is set, because the keyed collection reads the
            // id when the model is added.
            AddSelfToParent();
        }

        /// <summary>
        /// Create a decision model by reading it from the specified stream and add it to the parent Project collection
        /// </summary>
        /// <param name="project">Project which is the parent of this model</param>
        /// <param name="reader">XmlReader to read the model from</param>
        public Model(PortfolioProject project, XmlReader reader)
        {
            if (project == null)
            {
                throw new ArgumentNullException("project", "Parent project cannot be null.");
            }
            parentProject = project;
            // The id is not generated here; it comes from the XML in ReadAttributes, which also
            // performs the registration.
            modelVariable = parentProject.CreateXmlVariableDescriptor(XML_ELEM_MODELVARIABLE);
            strategyVariable = parentProject.CreateXmlVariableDescriptor(XML_ELEM_STRATEGYVARIABLE);
            dimensions = new Dimension.DimensionCollection();
            strategicFields = new Field.FieldCollection();
            ReadXml(reader);
        }

        /// <summary>
        /// XML element name for object
        /// </summary>
        protected override string XmlElementName
        {
            get { return XML_NAME; }
        }

        /// <summary>
        /// Writes the model attributes
        /// </summary>
        /// <param name="writer">XmlWriter to be used while inside writing attributes</param>
        protected override void WriteAttributes(XmlWriter writer)
        {
            if (string.IsNullOrEmpty(id) == false)
            {
                writer.WriteAttributeString(XML_ATTR_ID, id);
            }
            if (string.IsNullOrEmpty(name) == false)
            {
                writer.WriteAttributeString(XML_ATTR_NAME, name);
            }
        }

        /// <summary>
        /// Write the model sub-elements
        /// </summary>
        /// <param name="writer">Writer for output</param>
        protected override void WriteElements(XmlWriter writer)
        {
            // Invalid variable descriptors are omitted, so a model without them writes only
            // dimensions and fields.
            if (modelVariable.IsValid)
            {
                modelVariable.WriteXml(writer);
            }
            if (strategyVariable.IsValid)
            {
                strategyVariable.WriteXml(writer);
            }
            // Dimensions are written before fields, so on reading, the ranges exist by the time
            // RefreshStrategicFields runs.
            foreach (Dimension dim in this.dimensions)
            {
                dim.WriteXml(writer);
            }

            foreach (Field fld in strategicFields)
            {
                fld.WriteXml(writer);
            }
        }

        /// <summary>
        /// Read the model attribute
        /// </summary>
        /// <param name="reader">XmlReader to read from</param>
        protected override void ReadAttributes(XmlReader reader)
        {
            // The id must be set before AddSelfToParent, because the keyed collection takes its
            // key from it. A duplicate id makes the Add throw.
            id = reader.GetAttribute(XML_ATTR_ID);
            name = reader.GetAttribute(XML_ATTR_NAME);
            AddSelfToParent();
        }

        /// <summary>
        /// Read the model sub-elements
        /// </summary>
        /// <param name="reader">XmlReader to read from</param>
        protected override void ReadElements(XmlReader reader)
        {
            while (reader.Read())
            {
                if (reader.NodeType == XmlNodeType.Element)
                {
                    switch (reader.Name)
                    {
                        case XML_ELEM_MODELVARIABLE:
                            modelVariable.ReadXml(reader);
                            break;
                        case XML_ELEM_STRATEGYVARIABLE:
                            strategyVariable.ReadXml(reader);
                            break;
                        case "Dimension":
                            // Dimensions and fields created here add themselves to this model's
                            // collections. Unknown element names are ignored.
                            parentProject.CreateDimension(this, reader);
                            break;
                        case "Field":
                            parentProject.CreateField(this, reader);
                            break;
                    }
                }
                else if (reader.NodeType == XmlNodeType.EndElement && reader.Name == XmlElementName)
                {
                    break;
                }
            }
            // The fields are rebuilt after loading, so the stored fields are matched to the
            // current dimensions and ranges, and missing combinations are created.
            RefreshStrategicFields();
        }

        /// <summary>
        /// Add object to parent's collection if it is not already there
        /// </summary>
        private void AddSelfToParent()
        {
            // Contains on a KeyedCollection with a key compares by reference, so a different model
            // with the same id is not detected here.
            if (parentProject != null)
            {
                if (parentProject.Models.Contains(this) == false)
                {
                    parentProject.Models.Add(this);
                }
            }
        }

        /// <summary>
        /// Returns a string representing the object - by default it would be the name 
        /// </summary>
        /// <returns>The string that is the name of the model</returns>
        public override string ToString()
        {
            return name;
        }

        /// <summary>
        /// Creates Cartesian Produce between 2 string Lists 
        /// </summary>
        /// <param name="A">First List of Strings</param>
        /// <param name="B">Second List of Strings</param>
        /// <returns>List of concatenated Strings</returns>
        private List<string> GetCartesianProduct(List<string> A, List<string> B)
        {
            // Each item of B is prefixed to each item of A. With A = ["dC2r1"] and B = ["dC1r1",
            // "dC1r2"], the result is ["dC1r1dC2r1", "dC1r2dC2r1"]. An empty B passes A through
            // unchanged, which seeds the first dimension.
            List<string> resultList = new List<string>();
            foreach (string item1 in A)
            {
                if (B.Count > 0)
                {
                    foreach (string item2 in B)
                    {
                        resultList.Add(item2 + item1);
                    }
                }
                else
                {
                    resultList.Add(item1);
                }
            }
            return resultList;
        }

        /// <summary>
        /// Method used to generate Strategic Fields based on Model
        /// </summary>
        public void RefreshStrategicFields()
        {
            List<List<string>> predefList = new List<List<string>>();
            for (int i = 0; i < Dimensions.Count; i++)
            {
                Dimension dim = Dimensions[i];
                // Dimensions without ranges are left out of the product entirely rather than
                // yielding zero combinations.
                if (dim.Ranges.Count > 0)
                {
                    List<string> item = new List<string>(Dimensions[i].Ranges.Count);
                    predefList.Add(item);
                    for (int j = 0; j < Dimensions[i].Ranges.Count; j++)
                    {
                        // The criterion id and range id are joined with the letters 'd' and 'r'.
                        // The later splitting on 'd' and 'r' relies on neither letter occurring
                        // inside the ids.
                        item.Add("d" + dim.Criterion.Id + "r" + Dimensions[i].Ranges[j].Id.ToString());
                    }
                }
            }
            List<string> allfields = new List<string>();
            for (int i = 0; i < predefList.Count; i++)
            {
                // Each later dimension is appended after the earlier ones, so the segments of an
                // id follow the dimension order.
                allfields = GetCartesianProduct(predefList[i], allfields);
            }
            Dictionary<string, Field> oldFields = new Dictionary<string, Field>(StrategicFields.Count);
            int dimcount = 0;
            foreach (Field fld in StrategicFields)
            {
                if (dimcount == 0)
                {
                    // The length of the split includes the empty piece before the first 'd'. Two
                    // dimensions give 3. The value is taken from the first old field only.
                    dimcount = fld.Id.Split(new char[] { 'd' }).Length;
                }
                // Field ids are expected to be unique here, since Dictionary.Add throws on a
                // duplicate.
                oldFields.Add(fld.Id, fld);
            }
            // Clearing first lets matched old fields be re-added under their new ids without key
            // clashes.
            StrategicFields.Clear();
            foreach (string id in allfields)
            {
                Field fld = null;
                oldFields.TryGetValue(id, out fld);
                if (fld == null)
                {
                    string[] ids = id.Split(new char[] { 'd' });
                    // With the same number of dimensions, an old field whose segments are the same
                    // set in any order is reused and renamed, so reordering dimensions keeps the
                    // field's content.
                    if (ids.Length == dimcount)
                    {
                        foreach (Field oFld in oldFields.Values)
                        {
                            if (isTheSameId(ids, oFld.Id.Split(new char[] { 'd' })))
                            {
                                fld = oFld;                               
                                fld.Id = id;
                                break;
                            }
                        }
                    }
                    // When a dimension has been added, an old field whose id is a prefix of the
                    // new id is carried over. Its text is switched to automatic so the name
                    // reflects the extra dimension. Only the first matching old field is used.
                    if (ids.Length > dimcount)
                    {
                        foreach (Field oFld in oldFields.Values)
                        {
                            if (id.StartsWith(oFld.Id))
                            {
                                fld = oFld;
                                break;
                            }

                        }
                        if (fld != null)
                        {
                            fld.AutomaticText = true;
                            fld.Id = id;
                        }
                    }

                }
                if (fld != null)
                {
                    // Text is regenerated only for automatically named fields; text entered by the
                    // user is kept.
                    if(fld.AutomaticText == true)
                        fld.Text = GetNameFromFieldId(id);

                    StrategicFields.Add(fld);
                }
                else
                {
                    // The new field adds itself to StrategicFields.
                    parentProject.CreateField(this, id, GetNameFromFieldId(id));
                }
            }
        }

        /// <summary>
        /// Checks that every segment of ids1 occurs somewhere in ids2. It is used with arrays of
        /// equal length, which makes it an order-independent comparison.
        /// </summary>
        bool isTheSameId(string[] ids1, string[] ids2)
        {
            for (int i = 0; i < ids1.Length; i++)
            {
                bool found = false;
                for (int j = 0; j < ids2.Length; j++)
                {
                    if (ids1[i] == ids2[j])
                    {
                        found = true;
                        break;
                    }
                }
                if (found == false)
                {
                    return false;
                }
                

            }
            return true;
        }

        /// <summary>
        /// Method which given a FieldId returns a Text
        /// </summary>
        /// <param name="id"></param>
        /// <returns></returns>
        public string GetNameFromFieldId(string id)
        {
            // The names of the ranges are joined with "_". For "dC1r2dC2r1" with ranges named High
            // and Low, the result is "High_Low". The i-th segment is looked up in the i-th
            // dimension that has ranges, so the segment order must match Dimensions.
            string ret = string.Empty;
            string[] ids = id.Split(new char[] { 'd' });
            int dimIdx = -1;
            for (int i = 1; i < ids.Length; i++)
            {
                // Takes the number after 'r' as the range id and parses it as an integer.
                int range = Convert.ToInt32(ids[i].Split(new char[] { 'r' })[1]);
                dimIdx++;
                while (Dimensions[dimIdx].Ranges.Count == 0)
                {
                    dimIdx++;
                }
                if (i > 1)
                {
                    ret += "_";
                }
                Range rng = null;
                for (int j = 0; j < Dimensions[dimIdx].Ranges.Count; j++)
                {
                    if (Dimensions[dimIdx].Ranges[j].Id == range)
                    {
                        rng = Dimensions[dimIdx].Ranges[j];
                        break;
                    }
                }
                ret += rng.Name;
            }
            return ret;
        }
        /// <summary>
        /// Method which returns a Strategic Field for a given DimIds list and RangeIdx
        /// </summary>
        /// <param name="DimIds"></param>
        /// <param name="RangeIdx"></param>
        /// <returns></returns>
        public Field GetStrategicField(string[] DimIds, int[] RangeIdx)
        {
            string fieldId = string.Empty;
            for (int i = 0; i < DimIds.Length; i++)
            {
                Dimension dm = null;
                for (int j = 0; j < Dimensions.Count; j++)
                {
                    if (Dimensions[j].Criterion.Id == DimIds[i])
                    {
                        dm = Dimensions[j];
                        break;
                    }
                }
                fieldId += 'd' + DimIds[i] + 'r' + dm.Ranges[RangeIdx[i]].Id;
            }
            // The KeyedCollection indexer throws KeyNotFoundException when no field has this id.
            return StrategicFields[fieldId];
        }

        /// <summary>
        /// This class represents a collection of decision models
        /// </summary>
        public class ModelCollection : KeyedCollection<string, Model>
        {
            /// <summary>
            /// Find the Key based on Item
            /// </summary>
            /// <param name="item">The Decision Model object</param>
            /// <returns>The Key basedon the Identifier of the Decision Model</returns>
            protected override string GetKeyForItem(Model item)
            {
                return item.id;
            }
        }
    }
}
