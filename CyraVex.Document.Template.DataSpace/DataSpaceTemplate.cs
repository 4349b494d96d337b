namespace CyraVex.Document.Template.DataSpace
{
    #region Using Directives
    using System;
    using System.Collections.Generic;
    using System.Collections.Specialized;
    using System.ComponentModel;
    using System.Diagnostics;
    using System.Drawing;
    using System.Drawing.Design;
    using System.IO;
    using System.Reflection;
    using System.Text;
    using System.Xml;
    using System.Xml.Schema;
    using System.Xml.Serialization;
    using Types;
    using Attribute = CyraVex.Types.Attribute;
    #endregion
    /// <summary>
    /// Implementation class for the DataSpaceTemplate type.
    /// </summary>
    [TypeConverter(typeof(Attribute.SimpleTypeConverter))]
    public sealed class DataSpaceTemplate : IXmlSerializable, Designer.Controls.Property.ISimplePropertyComboItem, Resources.ILocalizable, Strings.IDescriptive, IAdditiveModel
    {
        private RequestAddDBHierarchyDelegate requestAddDBHierarchy;

        #region Private Consts
        private const string XML_ELEM_DATASPACE = "DataSpace";
        private const string XML_ELEM_DEFAULTFORMAT = "DefaultFormat";
        private const string XML_ELEM_DICTIONARY = "Dictionary";
        private const string XML_ELEM_DESCRIPTIONS = "Descriptions";
        private const string XML_ELEM_DESCRIPTIONITEM = "Item";
        private const string UNDEFINED_ELEMENT_ENTRY = "UndefinedElement";
        private const string XML_ELEM_DICTIONARIES = "Dictionaries";
        private const string XML_ELEM_DICTIONARIESENTRY = "Entry";
        private const string XML_ELEM_DICTIONARIESITEM = "Item";
        private const string XML_ATTR_DICTIONARIESKEY1 = "Key1";
        private const string XML_ATTR_DICTIONARIESKEY2 = "Key2";
        private const string XML_ATTR_DICTIONARIESITEMKEY = "Key";
        private const string XML_ATTR_CODE = "Code";
        private const string XML_ATTR_INITCODE = "InitCode";
        private const string XML_ATTR_GRANULARITY = "Granularity";
        private const string XML_ATTR_PRECISION = "Precision";
        private const string XML_ATTR_COMPRESSION = "Compression";
        private const string XML_ATTR_VERSION = "Version";
        private const string XML_ATTR_ID = "Id";
        private const string IconResourceName = "OLAP.CubeDimensions.ico";
        #endregion
        #region Public Consts
        /// <summary>
        /// Description of current dataspace serialization version
        /// </summary>
        public const int CURRENT_VERSION = 1;
        #endregion

        #region Private Consts
        private const int DEFAULT_PRECISION = 4;
        private const int DEFAULT_COMPRESSION = 1;
        private const Types.Time.Granularity DEFAULT_GRANULARITY = default(Types.Time.Granularity);
        #endregion
        #region Public Consts

        #region Default names for time dimensions
        /// <summary>
        /// Name of default time dimennsion
        /// </summary>
        public const string NAME_DEFAULT_TIME = "Default";
        /// <summary>
        /// Predefined name for 'year' dimension
        /// </summary>
        public const string NAME_YEAR_DIMENSION = "Year";
        /// <summary>
        /// Predefined name for 'quarter' dimension
        /// </summary>
        public const string NAME_QUARTER_DIMENSION = "Quarter";
        /// <summary>
        /// Predefined name for 'month' dimension
        /// </summary>
        public const string NAME_MONTH_DIMENSION = "Month";
        /// <summary>
        /// Predefined name for 'date' dimension
        /// </summary>
        public const string NAME_DATE_DIMENSION = "Date";
        /// <summary>
        /// Predefined name for 'week' dimension
        /// </summary>
        public const string NAME_WEEK_DIMENSION = "Week";
        /// <summary>
        /// Predefined name for 'weekDay' dimension
        /// </summary>
        public const string NAME_WEEKDAY_DIMENSION = "WeekDay";

        /// <summary>
        /// Predefined name for 'weekyear' dimension
        /// </summary>
        public const string NAME_WEEKYEAR_DIMENSION = "WeekYear";
        #endregion

        #region Prefixes of element names
        private const string NAME_PREFIX_DIMENSIONSPACE = "D";
        internal const string NAME_PREFIX_REFDIMENSION = "R";
        private const string NAME_PREFIX_MEASURESPACE = "M";
        private const string NAME_PREFIX_COLUMN = "C";
        private const string NAME_PREFIX_CALCULATIONMODEL = "P";
        #endregion

        private const ColumnSettingsFlagEnum DEFAULT_SETTINGS = ColumnSettingsFlagEnum.AllowDataSave;

        #region DataSpace integrity definitions
        /// <summary>
        /// DataSpace integrity test description. Indicates that referernces to DataColumn still exist.
        /// </summary>
        public const int DATA_SPACE_INTEGRITY_VIOLATION_REFERENCES_TO_DATA_COLUMN_EXIST = 0x0001;
        /// <summary>
        /// DataSpace integrity test description. Indicates that referernces to MeasureSpace still exist.
        /// </summary>
        public const int DATA_SPACE_INTEGRITY_VIOLATION_REFERENCES_TO_MEASURE_SPACE_EXIST = 0x0002;
        #endregion DataSpace integrity definitions
        #endregion
        #region Public Members
        /// <summary>
        /// Combines the data space
        /// </summary>
        /// <param name="otherDataSpace">The other data space.</param>
        public void CombineDataSpace(DataSpaceTemplate otherDataSpace)
        {
            // The other definition is serialized, its clashing ids and captions are rewritten as
            // text, and the result is read back with reset false, so this definition's contents
            // are kept and the other's are appended.
            string renumSpace = RenumDataSpace(otherDataSpace);
            StringReader renumSpaceReader = new StringReader(renumSpace);
            ReadUnionXml(XmlReader.Create(renumSpaceReader), false);
            renumSpaceReader.Close();
        }

        /// <summary>
        /// Renums the data space.
        /// </summary>
        /// <param name="sourceDataSpace">The source data space.</param>
        /// <returns></returns>
        string RenumDataSpace(DataSpaceTemplate sourceDataSpace)
        {
            // Ids are the element names (dimension, measure space, column names); captions are
            // collected separately below because they clash under different rules.
            HashSet<string> idsOld = GetAllIds();
            HashSet<string> idsNew = sourceDataSpace.GetAllIds();
            HashSet<string> uids = new HashSet<string>();
            HashSet<string> sameIds = new HashSet<string>();

            HashSet<string> names = GetAllNames();
            HashSet<string> nextNames = sourceDataSpace.GetAllNames();
            HashSet<string> nameUids = new HashSet<string>();
            HashSet<string> sameNames = new HashSet<string>();
            // uids holds every id from both sides so a generated replacement can collide with
            // neither; sameIds holds only the ids present on both sides, which are the ones to
            // rename.
            uids.UnionWith(idsOld);
            uids.UnionWith(idsNew);
            sameIds.UnionWith(idsOld);
            sameIds.IntersectWith(idsNew);

            nameUids.UnionWith(names);
            nameUids.UnionWith(nextNames);
            sameNames.UnionWith(names);
            sameNames.IntersectWith(nextNames);

            StringBuilder sb = new StringBuilder();
            XmlWriterSettings settings = new XmlWriterSettings();
            settings.OmitXmlDeclaration = true;
            XmlWriter writer = XmlWriter.Create(sb, settings);
            // The renaming works on the serialized text, not on the objects, so the source
            // definition itself is left unchanged.
            sourceDataSpace.WriteXml(writer);
            writer.Close();

            foreach (string name in sameIds)
            {
                string newName = Helper.GetUniqueText(name, uids);
                // Ids are replaced wherever they appear as a quoted attribute value, and in
                // bracketed form as used by formula expressions. The replacement is plain text, so
                // any other attribute whose value equals a clashing id is rewritten too.
                sb.Replace("=\"" + name + "\"", "=\"" + newName + "\"");
                // Formulas reference columns as "[name]", so bracketed occurrences must be renamed
                // with the attribute or the formulas would still point at this definition's
                // element.
                sb.Replace("[" + name + "]", "[" + newName + "]");
            }

            foreach (string name in sameNames)
            {
                // Only captions written as Text attributes are renamed; ids have already been
                // renamed above, so the order of these two loops matters when a caption equals an
                // id.
                string newName = Helper.GetUniqueText(name, nameUids);
                sb.Replace("Text=\"" + name + "\"", "Text=\"" + newName + "\"");
            }
            return sb.ToString();
        }
        /// <summary>
        /// Gets all ids.
        /// </summary>
        /// <returns></returns>
        HashSet<string> GetAllIds()
        {
            // Collects dimension and measure space names together with their reference and data
            // column names, since all of them share one naming space for the clash check.
            HashSet<string> res = new HashSet<string>();
            foreach (DimensionSpaceDef d in this.dimensionSpaces)
            {
                res.Add(d.Name);
                foreach (ReferenceColumn rc in d.RefColumns)
                {
                    res.Add(rc.Name);
                }
            }

            foreach (MeasureSpaceDef m in this.measureSpaces)
            {
                res.Add(m.Name);
                foreach (DataColumn dc in m.DataColumns)
                {
                    res.Add(dc.Name);
                }

                foreach (ReferenceColumn rc in m.RefColumns)
                {
                    res.Add(rc.Name);
                }
            }

            return res;
        }

        /// <summary>
        /// Gets all names.
        /// </summary>
        /// <returns></returns>
        HashSet<string> GetAllNames()
        {
            // Only dimension and measure space captions are collected; column captions are not
            // checked for clashes.
            HashSet<string> res = new HashSet<string>();
            foreach (DimensionSpaceDef d in this.dimensionSpaces)
            {
                res.Add(d.Text);
            }

            foreach (MeasureSpaceDef m in this.measureSpaces)
            {
                res.Add(m.Text);
            }

            return res;
        }
        #endregion

        #region Events, Event handlers
        /// <summary>
        /// Create default time dimension request 
        /// </summary>
        public event RequestAddDBHierarchyDelegate RequestAddDBHierarchy
        {
            add { this.requestAddDBHierarchy += value; }
            remove { this.requestAddDBHierarchy -= value; }
        }

        /// <summary>
        /// The event is raised only when a handler is attached; with no handler the request is
        /// silently dropped.
        /// </summary>
        void OnRequestAddDBHierarchy(string groupIdStr)
        {
            if (this.requestAddDBHierarchy != null)
            {
                this.requestAddDBHierarchy(groupIdStr);
            }
        }

        private RequestExpressionEditorDialogDelegate requestExpressionEditorDialog;

        /// <summary>
        /// Request to show the expression editor dialog for the DataSpaceTemplate
        /// </summary>
        public event RequestExpressionEditorDialogDelegate RequestExpressionEditorDialogEvent
        {
            add { this.requestExpressionEditorDialog += value; }
            remove { this.requestExpressionEditorDialog -= value; }
        }

        /// <summary>
        /// Raises RequestExpressionEditorDialog event for the owning DataspaceTemplate
        /// </summary>
        /// <param name="propertyName">Name of the property for which the method is called from</param>
        internal
        void RequestExpressionEditorDialog(string propertyName)
        {
            if (this.requestExpressionEditorDialog != null)
            {
                this.requestExpressionEditorDialog(propertyName);
            }
        }
        #endregion

        #region Construction
        DimensionSpaceCollection dimensionSpaces = new DimensionSpaceCollection();
        MeasureSpaceCollection measureSpaces = new MeasureSpaceCollection();
        ColumnSettingsFlagEnum columnSettings = DEFAULT_SETTINGS;

        /// <summary>
        /// Creates new instance of DataSpaceTemplate class
        /// </summary>
        public DataSpaceTemplate()
            : this((XmlReader)null)
        { }

        /// <summary>
        /// Creates new instance of DataSpaceTemplate reading the definition from buffer in xml format
        /// </summary>
        /// <param name="buffer">Byte buffer assumed as containing valid xml data</param>
        public DataSpaceTemplate(byte[] buffer)
            : this(new MemoryStream(buffer))
        { }

        /// <summary>
        /// Creates new instance of DataSpaceTemplate reading the definition from buffer in xml format
        /// </summary>
        /// <param name="stream">Stream assumed as containing valid xml data</param>
        public DataSpaceTemplate(Stream stream)
            : this(new XmlTextReader(stream) { DtdProcessing = DtdProcessing.Ignore, XmlResolver = null })
        { }

        /// <summary>
        /// Creates new instance of DataSpaceTemplate reading the definition from xml reader
        /// </summary>
        /// <param name="xml">XmlReader assumed that it is positioned on Data space definition</param>
        public DataSpaceTemplate(XmlReader xml)
        {
            // These defaults must be set before ReadXml so that attributes missing from the XML
            // keep their default values.
            this.precision = DEFAULT_PRECISION;
            this.version = CURRENT_VERSION;
            this.compression = DEFAULT_COMPRESSION;
            this.dataSets = new DataSetMap.DataSetMapList();
            this.additiveModelDesign = new AdditiveModelProperty(this);

            // add the default data set definition
            this.AddDataSetMap();
            if (xml != null)
            {
                this.ReadXml(xml);
            }
            // Localize runs after reading, so the combo title is available even when the
            // definition was loaded from XML.
            this.Localize();
        }
        #endregion

        #region Design time properties
        string lblTitle;
        int objectCounter;
        string code;
        string initCode;
        Types.Time.Granularity granularity;
        int precision;
        int compression;
        int version;

        [Editor(typeof(CyraVex.Designer.Editor.FormulaEditor), typeof(UITypeEditor))]
        [Attribute.SimpleLocalize("DataSpaceTemplate_Code_DisplayName", "DataSpaceTemplate_Code_Description", "Category.Common")]
        /// <summary>
        /// Macro-expression available for the generation templates
        /// </summary>
        public string Code
        {
            get { return this.code; }
            set { this.code = value; }
        }

        [Editor(typeof(CyraVex.Designer.Editor.FormulaEditor), typeof(UITypeEditor))]
        [Attribute.SimpleLocalize("DataSpaceTemplate_InitCode_DisplayName", "DataSpaceTemplate_InitCode_Description", "Category.Common")]
        [Attribute.SimpleMethod("InitCodeController")]
        /// <summary>
        /// Text for initialisation section in the generator template
        /// </summary>
        public string InitCode
        {
            get { return this.initCode; }
            set { this.initCode = value; }
        }

        /// <summary>
        /// Method to be called by the property grid to control visibility of InitCode property
        /// </summary>
        /// <param name="sa"></param>
        void InitCodeController(Attribute.SimpleAttributes sa)
        {
            // InitCode is shown in the property grid only when it already holds text.
            sa.IsBrowsable = !String.IsNullOrWhiteSpace(this.initCode);
        }

        /// <summary>
        /// Result index granularity of compressed model
        /// </summary>
        [DefaultValue(DEFAULT_GRANULARITY)]
        [Attribute.SimpleLocalize("DataSpaceTemplate_Granularity_DisplayName", "DataSpaceTemplate_Granularity_Description", "Category.Common")]
        public Types.Time.Granularity Granularity
        {
            get { return this.granularity; }
            set { this.granularity = value; }
        }

        /// <summary>
        /// Result rounding precision of compressed model (1000, 100000, etc.)
        /// </summary>
        [DefaultValue(DEFAULT_PRECISION)]
        [Attribute.SimpleLocalize("DataSpaceTemplate_Precision_DisplayName", "DataSpaceTemplate_Precision_Description", "Category.Common")]
        public int Precision
        {
            get { return this.precision; }
            set
            {
                // Precision accepts only 0 to 6; any other value throws instead of being clamped.
                if (value < 0 || value > 6)
                {
                    throw new ArgumentOutOfRangeException();
                }
                this.precision = value;
            }
        }

        /// <summary>
        /// Switch compressing null values in cube tables
        /// </summary>
        [Browsable(false)]
        [DefaultValue(DEFAULT_COMPRESSION)]
        [Attribute.SimpleLocalize("DataSpaceTemplate_Compression_DisplayName", "DataSpaceTemplate_Compression_Description", "Category.Common")]
        public int Compression
        {
            get { return this.compression; }
            set
            {
                // Unlike Precision, Compression clamps out-of-range values to 0 or 1 instead of
                // throwing, so any input ends up as 0 or 1.
                if (value < 0)
                {
                    this.compression = 0;
                }
                else if (value > 1)
                {
                    this.compression = 1;
                }
                else
                {
                    this.compression = value;
                }
            }
        }

        /// <summary>
        /// Current format version of XML serialization
        /// </summary>
        /// <value>
        /// Current format version of XML serialization
        /// </value>
        [Browsable(false)]
        [Attribute.SimpleLocalize("DataSpaceTemplate_Version_DisplayName", "DataSpaceTemplate_Version_Description", "Category.Common")]
        public int Version
        {
            get { return this.version; }
        }

        /// <summary>
        /// Gets the collection of dimensions.
        /// </summary>
        /// <value>
        /// The dimension spaces.
        /// </value>
        [Browsable(false)]
        public DimensionSpaceCollection DimensionSpaces
        {
            get { return this.dimensionSpaces; }
            set { this.dimensionSpaces = value; }
        }
        /// <summary>
        /// Gets the collection of measurespaces
        /// </summary>
        /// <value>
        /// The measure spaces.
        /// </value>
        [Browsable(false)]
        public MeasureSpaceCollection MeasureSpaces
        {
            get { return this.measureSpaces; }
        }

        /// <summary>
        /// Indicates whether the analytical cube user can change data via live cube interface
        /// </summary>
        [Attribute.SimpleLocalize("DataSpaceTemplate_ReadOnly_DisplayName", "DataSpaceTemplate_ReadOnly_Description", "Property.Category.Edit")]
        [DefaultValue(false)]
        public bool ReadOnly
        {
            // The getter reports true when the ReadOnly flag is clear, and the setter clears the
            // flag for true, so the stored bit is the inverse of the property value.
            get { return (this.columnSettings & ColumnSettingsFlagEnum.ReadOnly) == 0; }
            set
            {
                if (value)
                {
                    this.columnSettings&=~ColumnSettingsFlagEnum.ReadOnly;
                }
                else
                {
                    this.columnSettings |= ColumnSettingsFlagEnum.ReadOnly;
                }
            }
        }

        /// <summary>
        /// Indicates whether a specific measure space stores data in parent-child model
        /// </summary>
        [Attribute.SimpleLocalize("Column_ParentChildModel_DisplayName", "Column_ParentChildModel_Description", "Property.Category.Edit")]
        [DefaultValue(false)]
        public bool ParentChildModel
        {
            // True when the ParentChildModel bit (128 in ColumnSettingsFlagEnum) is set in
            // columnSettings.
            get { return ((int)(this.columnSettings & ColumnSettingsFlagEnum.ParentChildModel)) == (int)ColumnSettingsFlagEnum.ParentChildModel; }
            set
            {
                if (value)
                {
                    this.columnSettings |= ColumnSettingsFlagEnum.ParentChildModel;
                }
                else
                {
                    this.columnSettings &= ~ColumnSettingsFlagEnum.ParentChildModel;
                }
            }
        }

        AdditiveModelProperty additiveModelDesign;

        /// <summary>
        /// options for additive calculations (without SumByQuarter and SumByYear)
        /// </summary>
        /// <value>The additive model design.</value>
        [Attribute.SimpleLocalize("Column_AdditiveModel_DisplayName", "Column_AdditiveModel_Description", "Property.Category.Edit")]
        [MergableProperty(false)]
        public AdditiveModelProperty AdditiveModelDesign
        {
            get { return this.additiveModelDesign; }
            set { this.additiveModelDesign = value; }
        }

        private ColumnSettingsValueEnum GetAdditiveFlag(ColumnSettingsFlagEnum flag)
        {
            // A flag counts as Yes only when every bit of it is set.
            return ((columnSettings & flag) == flag) ? ColumnSettingsValueEnum.Yes : ColumnSettingsValueEnum.No;
        }

        private void SetAdditiveFlag(ColumnSettingsFlagEnum flag, ColumnSettingsValueEnum setting)
        {
            if (setting == ColumnSettingsValueEnum.Yes)
            {
                columnSettings |= flag;
            }
            else
            {
                columnSettings &= ~flag;
            }
        }

        /// <summary>
        /// Indicates whether this cell of the data column uses additive model for calculation when cube client aggregate data in pivot table
        /// </summary>
        [Browsable(false)]
        public ColumnSettingsValueEnum AdditiveModel
        {
            get { return GetAdditiveFlag(ColumnSettingsFlagEnum.AdditiveModel); }
            set { SetAdditiveFlag(ColumnSettingsFlagEnum.AdditiveModel, value); }
        }
        /// <summary>
        /// Indicates whether additive calculation is current and this result  is  returned as aggregate value when cube client aggregate data in pivot table
        /// </summary>
        [Browsable(false)]
        public ColumnSettingsValueEnum AdditiveModelFirst
        {
            get { return GetAdditiveFlag(ColumnSettingsFlagEnum.AdditiveModelFirst); }
            set { SetAdditiveFlag(ColumnSettingsFlagEnum.AdditiveModelFirst, value); }
        }

        /// <summary>
        /// Indicates that aggregation result of this cell of the data column must be calculated using sum of children cells  
        /// </summary>
        [Browsable(false)]
        public ColumnSettingsValueEnum AdditiveModelRange
        {
            get { return GetAdditiveFlag(ColumnSettingsFlagEnum.AdditiveModelRange); }
            set { SetAdditiveFlag(ColumnSettingsFlagEnum.AdditiveModelRange, value); }
        }


        /// <summary>
        /// Indicates whether the cube client user can change data via live cube interface
        /// </summary>
        [Attribute.SimpleLocalize("DataSpaceTemplate_AllowSaveData_DisplayName", "DataSpaceTemplate_AllowSaveData_Description", "Property.Category.Edit")]
        [DefaultValue(false)]
        public bool AllowSaveData
        {
            // AllowDataSave is set in DEFAULT_SETTINGS, so a new definition reports true although
            // the DefaultValue attribute says false.
            get { return (this.columnSettings & ColumnSettingsFlagEnum.AllowDataSave) == ColumnSettingsFlagEnum.AllowDataSave; }
            set
            {
                if (value)
                {
                    this.columnSettings |= ColumnSettingsFlagEnum.AllowDataSave;
                }
                else
                {
                    this.columnSettings &= ~ColumnSettingsFlagEnum.AllowDataSave;
                }
            }
        }

        /// <summary>
        /// Indicates whether join fact table cells with dimension members combinations all cells are exists
        /// </summary>
        [Attribute.SimpleLocalize("DataSpaceTemplate_ExpandSpace_DisplayName", "DataSpaceTemplate_ExpandSpace_Description", "Property.Category.Filter")]
        [DefaultValue(true)]
        public bool ExpandSpace
        {
            get
            {
                // As with ReadOnly, the stored bit is inverted: a clear flag means true, matching
                // the DefaultValue of true for an unset flag.
                return (this.columnSettings & ColumnSettingsFlagEnum.ExpandSpace) == 0;
            }
            set
            {
                if (value)
                {
                    this.columnSettings &= ~ColumnSettingsFlagEnum.ExpandSpace;
                }
                else
                {
                    this.columnSettings |= ColumnSettingsFlagEnum.ExpandSpace;
                }
            }
        }

        /// <summary>
        /// Option for handling of small data volumes
        /// </summary>
        [Attribute.SimpleLocalize("DataSpaceTemplate_CartesianProduct_DisplayName", "DataSpaceTemplate_CartesianProduct_Description", "Category.Common")]
        [DefaultValue(false)]
        [Browsable(false)]
        public bool CartesianProduct
        {
            get
            {
                return (this.columnSettings & ColumnSettingsFlagEnum.UseForCartesianProduct) == ColumnSettingsFlagEnum.UseForCartesianProduct;
            }
            set
            {
                if (value)
                {
                    this.columnSettings |= ColumnSettingsFlagEnum.UseForCartesianProduct;
                }
                else
                {
                    this.columnSettings &= ~ColumnSettingsFlagEnum.UseForCartesianProduct;
                }
            }
        }

        /// <summary>
        /// Indicates whether ignore null values in the fact table during the load and aggregates cells
        /// </summary>
        [Attribute.SimpleLocalize("DataSpaceTemplate_IgnoreNulls_DisplayName", "DataSpaceTemplate_IgnoreNulls_Description", "Property.Category.Filter")]
        [DefaultValue(false)]
        public bool IgnoreNulls
        {
            get
            {
                return (this.columnSettings & ColumnSettingsFlagEnum.IgnoreNulls) == ColumnSettingsFlagEnum.IgnoreNulls;
            }
            set
            {
                if (value)
                {
                    this.columnSettings |= ColumnSettingsFlagEnum.IgnoreNulls;
                }
                else
                {
                    this.columnSettings &= ~ColumnSettingsFlagEnum.IgnoreNulls;
                }
            }
        }

        /// <summary>
        /// Indicates whether ignore dimension combinations in which stored null values
        /// </summary>
        [Attribute.SimpleLocalize("DataSpaceTemplate_SaveOnlyNotNulls_DisplayName", "DataSpaceTemplate_SaveOnlyNotNulls_Description", "Property.Category.Edit")]
        [DefaultValue(false)]
        public bool SaveOnlyNotNulls
        {
            get
            {
                return (this.columnSettings & ColumnSettingsFlagEnum.SaveOnlyNotNulls) == ColumnSettingsFlagEnum.SaveOnlyNotNulls;
            }
            set
            {
                if (value)
                {
                    this.columnSettings |= ColumnSettingsFlagEnum.SaveOnlyNotNulls;
                }
                else
                {
                    this.columnSettings &= ~ColumnSettingsFlagEnum.SaveOnlyNotNulls;
                }
            }
        }

        /// <summary>
        /// Indicates whether empty fact table before saving data into data base table
        /// </summary>
        [Attribute.SimpleLocalize("DataSpaceTemplate_DeleteBeforeSave_DisplayName", "DataSpaceTemplate_DeleteBeforeSave_Description", "Property.Category.Edit")]
        [DefaultValue(false)]
        public bool DeleteBeforeSave
        {
            get
            {
                return (this.columnSettings & ColumnSettingsFlagEnum.DeleteBeforeSave) == ColumnSettingsFlagEnum.DeleteBeforeSave;
            }
            set
            {
                if (value)
                {
                    this.columnSettings |= ColumnSettingsFlagEnum.DeleteBeforeSave;
                }
                else
                {
                    this.columnSettings &= ~ColumnSettingsFlagEnum.DeleteBeforeSave;
                }
            }
        }

        DataSetMap.DataSetMapList dataSets;
        /// <summary>
        /// Gets a collection containing data set mapping settings (default data set mapping is mandatory).
        /// Data set mapping definition defines relationship between Miracl persistent object (variable) and tables stored in client database.
        /// </summary>
        /// <value>The data sets (type DataSetMap.DataSetMapList).</value>
        /// <remarks>
        /// Each DataColumn - component to hold cube fact data on client side - is associated with miracl persistent object (variable).
        /// Miracl variable is some kind of container to store set of time series data.
        /// Time series object has its version of data - just to provide a way to compare the data and model results.
        /// Different versions of time series object (versions of data stored in miracl object) must have different data resources - database tables - to store its data.
        /// So association between variable version (generic object depended feature of miracl model) and database tables in which data is stored  has min 1..* multiplicity.
        /// Experimental version - MapId=”Test” mapped to tables with prefix MapId=”Test”.
        /// Productive version - MapId=”” (empty string) mapped to tables without prefix.
        /// </remarks>
        [Attribute.SimpleLocalize("DataSpaceTemplate.Versions.DisplayName", "DataSpaceTemplate.Versions.Description", "Category.Data")]
        public DataSetMap.DataSetMapList DataSets
        {
            get { return this.dataSets; }
            private set { this.dataSets = value; }
        }
        [Attribute.SimpleLocalize("Description", "Description", "Category.Common")]
        public Strings.ObjectDescription Description
        {
            get;
            set;
        }

        /// <summary>
        /// Get or sets the caption for the default element in each dimention of the cube. Default element is an empty row added to each dimention of the cube
        /// </summary>
        [Attribute.SimpleLocalize("UndefinedElementName", "DataspaceUndefinedElementDescription", "Category.Common")]
        public string UndefinedElementName
        {
            get;
            set;
        }
        /// <summary>
        /// Gets the names of data sets in all measure spaces
        /// </summary>
        /// <returns></returns>
        public IEnumerable<DataSetMap> GetDataSets()
        {
            // Maps defined on the template come first; names used only inside measure spaces
            // follow as new maps without a map id, each name reported once.
            StringCollection readySets = new StringCollection();
            foreach (DataSetMap ds in this.dataSets)
            {
                readySets.Add(ds.Name);
                yield return ds;
            }
            foreach (MeasureSpaceDef ms in this.measureSpaces)
            {
                foreach (string cur in ms.GetDataSets())
                {
                    if (!readySets.Contains(cur))
                    {
                        readySets.Add(cur);
                        yield return new DataSetMap(cur, null);
                    }
                }
            }
        }


        /// <summary>
        /// Return true if the data space has only standard formats (an optimisation rule for serialisation)
        /// </summary>
        /// <returns></returns>
        bool HasStandardFormat()
        {
            // A data space with no measure spaces counts as standard, so no DefaultFormat element
            // is written.
            bool standard = true;
            foreach (MeasureSpaceDef m in this.measureSpaces)
            {
                if (!m.DefaultFormat)
                {
                    standard = false;
                    break;
                }
            }
            return standard;
        }
        /// <summary>
        /// Finds the measure space by name
        /// </summary>
        /// <param name="msName"></param>
        /// <returns></returns>
        public MeasureSpaceDef FindMeasureSpace(string msName)
        {
            MeasureSpaceDef ms = null;
            if (this.measureSpaces.Contains(msName))
            {
                ms = this.measureSpaces[msName];
            }
            return ms;
        }
        /// <summary>
        /// Find the data column in all measure spaces
        /// </summary>
        /// <param name="colName"></param>
        public DataColumn FindColumn(string colName)
        {
            DataColumn col = null;
            foreach (MeasureSpaceDef m in this.measureSpaces)
            {
                // Returns the first match in measure space order; null if no measure space holds
                // the column.
                col = m.DataColumns.GetColumnByName(colName);
                if (col != null)
                {
                    break;
                }
            }
            return col;
        }
        /// <summary>
        /// Reads all graph collections from the xml
        /// </summary>
        /// <param name="xml"></param>
        /// <param name="reset"></param>
        /// <returns></returns>
        bool ReadCollections(XmlReader xml, bool reset)
        {
            bool ret = true;
            if (reset)
            {
                // On reset the default data set map is recreated right after clearing, so index 0
                // is always the default map when reading starts.
                this.measureSpaces.Clear();
                this.dimensionSpaces.Clear();
                this.dataSets.Clear();
                this.AddDataSetMap(); // default data set map
            }
            DataSetMap extra;
            while (xml.Read())
            {
                if (xml.NodeType == XmlNodeType.Element)
                {
                    switch (xml.Name)
                    {
                        // Dimension and measure space constructors read their own subtree from the
                        // reader, so the loop continues after each element's content.
                        case ("DimensionSpace"):
                            this.dimensionSpaces.Add(new DimensionSpaceDef(this, xml));
                            break;
                        case ("MeasureSpace"):
                            this.measureSpaces.Add(new MeasureSpaceDef(this, xml));
                            break;
                        case(XML_ELEM_DEFAULTFORMAT):
                            this.ReadDefaultFormat(xml);
                            break;
                        case (XML_ELEM_DICTIONARIES):
                            ReadDictionaries(xml);
                            break;
                        case (XML_ELEM_DICTIONARY):
                        case (XML_ELEM_DESCRIPTIONS):
                            ReadDescriptions(xml);
                            break;
                        // Data set maps are stored as Version elements; the main map id always
                        // gets the main map name, whatever name the file holds.
                        case (XML_ATTR_VERSION):
                            extra = new DataSetMap(xml);
                            DataSetMapAdd(extra.Name, extra.MapId, extra.MapId == DataSetMap.MainMapId ? DataSetMap.MainMapName : extra.MapName);
                            break;
                    }
                }
                else if (xml.NodeType == XmlNodeType.EndElement && xml.Name == XML_ELEM_DATASPACE)
                {
                    break;
                }
            }
            // References are rebuilt first, then the counter is set past the highest number found,
            // so ids created while rebuilding can precede the renumbering; e.g. names D3, C7 and
            // M12 give a counter of 13.
            this.RestoreDimensionHierarchy();
            this.objectCounter = 1 + this.GetMaxNumber();

            return ret;
        }

        /// <summary>
        /// Runs through entire dataspace and recreates all references to dimensions (only on the dimension level).
        /// </summary>
        /// <remarks>
        /// We don't have to do this in the upper part of the cube tree because those references can be recratated on the fly.
        /// This is part of the cleanup of the XML deserialisation process. We have to call this method every time new document is loaded to recreate the references.
        /// </remarks>
        void RestoreDimensionHierarchy()
        {
            foreach (DimensionSpaceDef d in this.dimensionSpaces)
            {
                foreach (ReferenceColumn r in d.RefColumns)
                {
                    DimensionSpaceDef rd = r.RefObject as DimensionSpaceDef;
                    // A child link is added to a referenced dimension only once per referring
                    // dimension, so repeated loads do not duplicate it.
                    if (rd != null && !rd.RefChildColumns.Contains(d.Name))
                    {
                        // The generated name is "C", the next number, "R" and the referring
                        // dimension name, e.g. C14RD3.
                        ReferenceColumn nr = new ReferenceColumn(rd, "C" + GetNextNumber() + "R" + d.Name, d.Text, d.Name);
                        rd.RefChildColumns.Add(nr);
                    }
                }
            }
            foreach (MeasureSpaceDef m in this.measureSpaces)
            {
                m.RecalculateBaseDimensions();
            }
        }
        /// <summary>
        /// Gets the names of measure spaces
        /// </summary>
        /// <returns></returns>
        IEnumerable<string> GetMeasureSpacesTexts()
        {
            foreach (MeasureSpaceDef m in this.measureSpaces)
            {
                yield return m.Text;
            }
        }
        /// <summary>
        /// Gets the names of measure spaces
        /// </summary>
        /// <param name="omit">The omit.</param>
        /// <returns></returns>
        internal
        IEnumerable<string> GetMeasureSpacesTexts(MeasureSpaceDef omit)
        {
            foreach (MeasureSpaceDef m in this.measureSpaces)
            {
                // Reference comparison, so an equal-valued but distinct measure space is still
                // included.
                if (m != omit)
                {
                    yield return m.Text;
                }
            }
        }
        /// <summary>
        /// Gets the dimension caption.
        /// </summary>
        /// <returns></returns>
        IEnumerable<string> GetDimensionSpacesTexts()
        {
            foreach (DimensionSpaceDef m in this.dimensionSpaces)
            {
                yield return m.Text;
            }
        }
        /// <summary>
        /// Gets the dimension captions except the special one.
        /// </summary>
        /// <param name="omit">The omit.</param>
        /// <returns></returns>
        internal
        IEnumerable<string> GetDimensionSpacesTexts(DimensionSpaceDef omit)
        {
            foreach (DimensionSpaceDef m in this.dimensionSpaces)
            {
                if (m != omit)
                {
                    yield return m.Text;
                }
            }
        }

        /// <summary>
        /// Builds the list of hierarchies (it is not really hierarchies, but subsets of dimensions appearing in a single calculation).
        /// </summary>
        /// <param name="startLevel">The start level.</param>
        /// <param name="hierarchy">The hierarchy.</param>
        /// <param name="hierarchies">The hierarchies.</param>
        void BuildDimensionHierarchy(DimensionSpaceDef startLevel, DimensionSpaceCollection hierarchy, List<DimensionSpaceCollection> hierarchies)
        {
            // Walks every dimension that references startLevel; the first match extends the
            // current path and each further match branches a copy of the path into a new entry in
            // hierarchies.
            foreach (DimensionSpaceDef d in this.dimensionSpaces)
            {
                if (!d.Equals(startLevel))
                {
                    bool first = false;
                    foreach (ReferenceColumn rf in d.RefColumns)
                    {
                        if (rf.Reference == startLevel.Name)
                        {
                            DimensionSpaceCollection h;
                            // Branches copy the path as it stands after earlier siblings were
                            // appended, so later branches can include dimensions from the first
                            // branch.
                            if (first)
                            {
                                h = new DimensionSpaceCollection(hierarchy);
                                hierarchies.Add(h);
                            }
                            else
                            {
                                first = true;
                                h = hierarchy;
                            }
                            h.Add(d);
                            this.BuildDimensionHierarchy(d, h, hierarchies);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Gets the max number.
        /// </summary>
        /// <returns></returns>
        int GetMaxNumber()
        {
            // Starts at -1, so an empty data space yields 0 as the next counter value.
            int maxSoFar = -1;
            foreach (DimensionSpaceDef ds in this.dimensionSpaces)
            {
                ActualizeMaxNumber(ref maxSoFar, ds.Name);
                foreach (ReferenceColumn rc in ds.RefColumns)
                {
                    ActualizeMaxNumber(ref maxSoFar, rc.Name);
                }
            }

            foreach (MeasureSpaceDef ms in this.measureSpaces)
            {
                ActualizeMaxNumber(ref maxSoFar, ms.Name);
                foreach (ReferenceColumn rc in ms.RefColumns)
                {
                    ActualizeMaxNumber(ref maxSoFar, rc.Name);
                }
                foreach (DataColumn dc in ms.DataColumns)
                {
                    ActualizeMaxNumber(ref maxSoFar, dc.Name);
                }
            }
            return maxSoFar;
        }
        /// <summary>
        /// Gets the next number.
        /// </summary>
        /// <returns></returns>
        string GetNextNumber()
        {
            // Post-increment: returns the current value and advances, so each call yields a
            // distinct number within this instance.
            return (this.objectCounter++).ToString();
        }
        /// <summary>
        /// Actualizes the max number.
        /// </summary>
        /// <param name="maxSoFar">The max so far.</param>
        /// <param name="s">The s.</param>
        static
        void ActualizeMaxNumber(ref int maxSoFar, string s)
        {
            int next = GetNumber(s);
            if (next > maxSoFar)
            {
                maxSoFar = next;
            }
        }
        /// <summary>
        /// Gets the number.
        /// </summary>
        /// <param name="s">The s.</param>
        /// <returns></returns>
        static
        int GetNumber(string s)
        {
            // Single-character names such as "D" carry no number and count as 0.
            if (String.IsNullOrEmpty(s) || s.Length == 1)
            {
                return 0;
            }
            int len = s.Length;
            // Scans back over trailing digits, e.g. "C42" leaves len at 1 and parses "42". A name
            // made only of digits would scan past its start.
            while (Char.IsNumber(s[len - 1]))
            {
                --len;
            }
            // No trailing digits, e.g. "Default", yields 0.
            if (len >= s.Length)
            {
                return 0;
            }
            // Int32.Parse throws on a digit run too long for an int.
            return Int32.Parse(s.Substring(len));
        }
        /// <summary>
        /// Gets the data columns with measure space reference.
        /// </summary>
        /// <param name="measureSpace">The measurespace.</param>
        /// <returns></returns>
        List<DataColumn> GetMeasureSpaceReferences(MeasureSpaceDef measureSpace)
        {
            List<DataColumn> refs = new List<DataColumn>();
            foreach (MeasureSpaceDef m in this.measureSpaces)
            {
                // Only formulas in other measure spaces count; references within the same measure
                // space do not block deletion.
                if (m != measureSpace)
                {
                    foreach (DataColumn d in m.DataColumns)
                    {
                        if (d.Formula != null && !String.IsNullOrEmpty(d.Formula.Expression))
                        {
                            foreach (DataColumn c in measureSpace.DataColumns)
                            {
                                // Matching is by substring of "[name]" in the expression; each
                                // referring column is added once per measure space scan.
                                if (d.Formula.Expression.Contains("[" + c.Name + "]"))
                                {
                                    refs.Add(d);
                                    break;
                                }
                            }
                        }
                    }
                }
            }
            return refs;
        }

        /// <summary>
        /// Gets the name of the time dimension.
        /// </summary>
        /// <param name="timeDimType">The timedim type.</param>
        /// <returns></returns>
        internal static string GetTimeDimensionName(TimeDimensionTypeEnum timeDimType)
        {
            // Returns null for AnyTimeDimension and any other type without a predefined name.
            string groupIdStr = null;
            switch (timeDimType)
            {
                case (TimeDimensionTypeEnum.DateTimeDimension):
                    groupIdStr = NAME_DATE_DIMENSION;
                    break;
                case (TimeDimensionTypeEnum.MonthTimeDimension):
                    groupIdStr = NAME_MONTH_DIMENSION;
                    break;
                case (TimeDimensionTypeEnum.QuarterTimeDimension):
                    groupIdStr = NAME_QUARTER_DIMENSION;
                    break;
                case (TimeDimensionTypeEnum.YearTimeDimension):
                    groupIdStr = NAME_YEAR_DIMENSION;
                    break;
                case (TimeDimensionTypeEnum.WeekTimeDimension):
                    groupIdStr = NAME_WEEK_DIMENSION;
                    break;
                case (TimeDimensionTypeEnum.WeekDayTimeDimension):
                    groupIdStr = NAME_WEEKDAY_DIMENSION;
                    break;
                case (TimeDimensionTypeEnum.WeekYearTimeDimension):
                    groupIdStr = NAME_WEEKYEAR_DIMENSION;
                    break;
            }
            return groupIdStr;
        }
        /// <summary>
        /// Gets the type of the time dimension.
        /// </summary>
        /// <param name="dimSpace">The dim space.</param>
        /// <returns></returns>
        internal static TimeDimensionTypeEnum GetTimeDimensionType(DimensionSpaceDef dimSpace)
        {
            // Any group that is not a predefined time name maps to AnyTimeDimension, which callers
            // treat as not a time dimension.
            TimeDimensionTypeEnum ret = TimeDimensionTypeEnum.AnyTimeDimension;
            switch (dimSpace.Group)
            {
                case (NAME_DATE_DIMENSION):
                    ret = TimeDimensionTypeEnum.DateTimeDimension;
                    break;
                case (NAME_MONTH_DIMENSION):
                    ret = TimeDimensionTypeEnum.MonthTimeDimension;
                    break;
                case (NAME_QUARTER_DIMENSION):
                    ret = TimeDimensionTypeEnum.QuarterTimeDimension;
                    break;
                case (NAME_YEAR_DIMENSION):
                    ret = TimeDimensionTypeEnum.YearTimeDimension;
                    break;
                case (NAME_WEEK_DIMENSION):
                    ret = TimeDimensionTypeEnum.WeekTimeDimension;
                    break;
                case (NAME_WEEKDAY_DIMENSION):
                    ret = TimeDimensionTypeEnum.WeekDayTimeDimension;
                    break;
                case (NAME_WEEKYEAR_DIMENSION):
                    ret = TimeDimensionTypeEnum.WeekYearTimeDimension;
                    break;
            }
            return ret;
        }
        #endregion Internal and private helper methods
        #region Manipulation Methods
        #region Dimensions and Measure spaces
        /// <summary>
        /// Adds a new dimension using an existing one as a blueprint.
        /// </summary>
        /// <param name="otherDimension">The other dimension.</param>
        /// <returns></returns>
        public DimensionSpaceDef AddNewDimension(DimensionSpaceDef otherDimension)
        {
            // The copy reuses the other dimension's name as its id, so no new number is drawn from
            // the counter.
            DimensionSpaceDef ds = new DimensionSpaceDef(this, otherDimension.Group, otherDimension.Name, otherDimension.Text);
            this.dimensionSpaces.Add(ds);
            return ds;
        }
        /// <summary>
        /// Adds a plain new dimention definition.
        /// </summary>
        /// <param name="groupId">Id of authomatically created dimension. Only one dimension with an Id can be created per dataspace</param>
        /// <param name="text">Display text of the added dimension</param>
        /// <returns></returns>
        public DimensionSpaceDef AddNewDimension(string groupId, string text)
        {
            return this.AddNewDimension(groupId, text, null);
        }
        /// <summary>
        /// Adds the new dimension.
        /// </summary>
        /// <param name="groupId">The group id.</param>
        /// <param name="text">The text.</param>
        /// <param name="dbGroupName">Name of the source database group (used to generate valid column names in data spaces)</param>
        /// <returns></returns>
        public DimensionSpaceDef AddNewDimension(string groupId, string text, string dbGroupName)
        {
            if (String.IsNullOrEmpty(groupId))
            {
                throw new ArgumentNullException("groupId");
            }
            string id = null;
            // The first Date dimension takes the fixed id "Default" and a localized caption; later
            // Date dimensions get numbered ids.
            if (groupId == NAME_DATE_DIMENSION)
            {
                List<DimensionSpaceDef> dims = new List<DimensionSpaceDef>(this.dimensionSpaces);
                if (!dims.Exists(delegate(DimensionSpaceDef d) { return (d.Name == DataSpaceTemplate.NAME_DEFAULT_TIME); }))
                {
                    id = DataSpaceTemplate.NAME_DEFAULT_TIME;
                    text = Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), "NAME_DEFAULT_TIME");
                }
            }
            if (id == null)
            {
                id = NAME_PREFIX_DIMENSIONSPACE + this.GetNextNumber();
            }

            if (text == null)
            {
                text = id;
            }

            // The caption is made unique among existing dimension captions; the id is already
            // unique because of the counter or the Default check.
            string tmpText = Helper.GetUniqueText(text, GetDimensionSpacesTexts());
            DimensionSpaceDef ds = new DimensionSpaceDef(this, groupId, id, tmpText, dbGroupName);
            this.dimensionSpaces.Add(ds);

            return ds;
        }

        /// <summary>
        /// Adds new measure space.
        /// </summary>
        /// <param name="text">Display text of the added measure space</param>
        /// <returns></returns>
        public MeasureSpaceDef AddMeasureSpace(string text)
        {
            string id = NAME_PREFIX_MEASURESPACE + this.GetNextNumber();

            // The caption is made unique among existing measure space captions.
            string tmpText = Helper.GetUniqueText(text, GetMeasureSpacesTexts());
            MeasureSpaceDef dm = new MeasureSpaceDef(this, id, tmpText);
            this.measureSpaces.Add(dm);
            return dm;
        }

        /// <summary>
        /// Creates a new dimension reference column (inside a dimension).
        /// </summary>
        /// <param name="childDimension">The child dimension.</param>
        /// <param name="parentDimension">The parent dimension.</param>
        /// <returns></returns>
        public ReferenceColumn AddDimensionRelation(DimensionSpaceDef childDimension, DimensionSpaceDef parentDimension)
        {
            if (childDimension == null)
            {
                throw new ArgumentNullException("childDimension");
            }
            if (parentDimension == null)
            {
                throw new ArgumentNullException("parentDimension");
            }
            if (!this.dimensionSpaces.Contains(childDimension))
            {
                throw new ArgumentOutOfRangeException("childDimension", String.Format("Dimension {0} doesn't exist.", childDimension.ToString()));
            }
            if (!this.dimensionSpaces.Contains(parentDimension))
            {
                throw new ArgumentOutOfRangeException("parentDimension", String.Format("Dimension {0} doesn't exist.", parentDimension.ToString()));
            }
            if (childDimension == parentDimension)
            {
                throw new InvalidOperationException("Can't add relation between dimension and itself.");
            }

            bool isChildTimeDim = this.IsTimeDimension(childDimension, TimeDimensionTypeEnum.AnyTimeDimension);
            bool isParentTimeDim = this.IsTimeDimension(parentDimension, TimeDimensionTypeEnum.AnyTimeDimension);
            // Exclusive or: a relation is allowed only between two time dimensions or two non-time
            // dimensions.
            if (isChildTimeDim ^ isParentTimeDim)
            {
                throw new InvalidOperationException("The Time dimension may not contain references to other dimensions.");
            }

            // Checks whether the parent already reaches the child, since adding the link would
            // then close a cycle.
            if (this.DimensionsRelated(parentDimension.Name, childDimension.Name))
            {
                throw new InvalidOperationException(String.Format("Adding relation between dimensions {0} and {1} will produce relation cycle. Operation aborted.", childDimension.ToString(), parentDimension.ToString()));
            }

            // An existing relation is returned as is, so repeated calls do not consume counter
            // numbers.
            if (childDimension.RefColumns.Contains(parentDimension.Name))
            {
                return childDimension.RefColumns[parentDimension.Name];
            }

            return childDimension.AddReferenceColumn(NAME_PREFIX_COLUMN + this.GetNextNumber(), parentDimension);
        }
        /// <summary>
        /// Adds a system sorting field to the dimension.
        /// </summary>
        /// <param name="dim"></param>
        /// <param name="text"></param>
        /// <param name="parentChildName"></param>
        public void AddDimensionOrderColumn(DimensionSpaceDef dim, string text, string parentChildName)
        {
            if (dim == null)
            {
                throw new ArgumentNullException("dim");
            }
            if (!this.dimensionSpaces.Contains(dim))
            {
                // The reported parameter name is "groupId", although the checked argument is dim.
                throw new ArgumentException(String.Format("Dimension '{0}' does not exist.", dim.ToString()), "groupId");
            }

            dim.CreateParentChildOrder(NAME_PREFIX_CALCULATIONMODEL + this.GetNextNumber(), text, parentChildName);
        }

        /// <summary>
        /// Adds a variable ordering column to the dimension.
        /// </summary>
        /// <param name="dim"></param>
        /// <param name="text"></param>
        /// <param name="variableId"></param>
        /// <param name="fieldId"></param>
        /// <param name="granularity"></param>
        /// <param name="dbType"></param>
        public void AddDimensionOrderColumn(DimensionSpaceDef dim, string text, string variableId, string fieldId, Types.Time.Granularity granularity, Types.Data.DbType dbType)
        {
            if (dim == null)
            {
                throw new ArgumentNullException("dim");
            }
            if (!this.dimensionSpaces.Contains(dim))
            {
                throw new ArgumentException(String.Format("Dimension '{0}' does not exist.", dim.ToString()), "groupId");
            }

            dim.CreateVariableOrder(NAME_PREFIX_CALCULATIONMODEL + this.GetNextNumber(), text, variableId, fieldId, granularity, dbType);
        }
        /// <summary>
        /// Adds the measure space dimension relation.
        /// </summary>
        /// <param name="measureSpace">The measurespace.</param>
        /// <param name="relatedDimension">The related dimension.</param>
        /// <param name="isBaseDimension">Determines whether the dimension is one of the cube primary dimensions (mandatory on input)</param>
        /// <returns></returns>
        public ReferenceColumn AddMeasureSpaceDimensionRelation(MeasureSpaceDef measureSpace, DimensionSpaceDef relatedDimension, bool isBaseDimension)
        {
            if (measureSpace == null)
            {
                throw new ArgumentNullException("measureSpace");
            }
            if (relatedDimension == null)
            {
                throw new ArgumentNullException("relatedDimension");
            }
            if (!this.measureSpaces.Contains(measureSpace))
            {
                throw new ArgumentOutOfRangeException("measureSpace", String.Format("MeasureSpace {0} does not exist.", measureSpace.ToString()));
            }
            if (!this.dimensionSpaces.Contains(relatedDimension))
            {
                throw new ArgumentOutOfRangeException("relatedDimension", String.Format("Dimension {0} does not exist.", relatedDimension.ToString()));
            }

            ReferenceColumn ret;
            // An existing reference is reused and only its base flag is updated to the given
            // value.
            if (measureSpace.RefColumns.Contains(relatedDimension.Name))
            {
                ret = measureSpace.RefColumns[relatedDimension.Name];
                ret.IsBaseReference = isBaseDimension;
            }
            else
            {
                ret = measureSpace.AddDimensionRefColumn("C" + GetNextNumber(), relatedDimension, isBaseDimension);
            }
            return ret;
        }
        /// <summary>
        /// Adds a standard time dimension to the measure space.
        /// </summary>
        /// <param name="measureSpace"></param>
        /// <param name="timeDimensionType"></param>
        /// <returns>Time dimension that has been created to be added to the measure space</returns>
        internal
        DimensionSpaceDef AddMeasureSpaceTimeDimension(MeasureSpaceDef measureSpace, TimeDimensionTypeEnum timeDimensionType)
        {
            if (measureSpace == null)
            {
                throw new ArgumentNullException("measureSpace");
            }
            if (!this.measureSpaces.Contains(measureSpace))
            {
                throw new ArgumentOutOfRangeException("measureSpace", String.Format("MeasureSpace {0} does not exist.", measureSpace.ToString()));
            }
            DimensionSpaceDef timeDim = null;

            //Right now, datedimension doesn't add to ms

            if (timeDimensionType != TimeDimensionTypeEnum.DateTimeDimension)
            {
                string dimGroup = GetTimeDimensionName(timeDimensionType);

                // The first dimension in the matching group is reused; one is created only when
                // none exists.
                List<DimensionSpaceDef> dimList = String.IsNullOrEmpty(dimGroup) ? null : this.dimensionSpaces.GetDimsByGroup(dimGroup);
                timeDim = dimList != null && dimList.Count > 0 ? dimList[0] : null;

                if (timeDim == null)
                {
                    if (!String.IsNullOrEmpty(dimGroup))
                    {
                        timeDim = this.AddNewDimension(dimGroup, dimGroup);
                    }
                    else
                    {
                        throw new ArgumentOutOfRangeException("timeDimension", String.Format("Unknown time dimension '{0}'.", timeDimensionType));
                    }
                }

                this.AddMeasureSpaceDimensionRelation(measureSpace, timeDim, false);
            }
            return timeDim;
        }

        /// <summary>
        /// Deletes the measure space time dimension.
        /// </summary>
        /// <param name="measureSpace">The measurespace.</param>
        /// <param name="dimToDelete">The dim to delete.</param>
        /// <returns></returns>
        public bool RemoveMeasureSpaceTimeDimension(MeasureSpaceDef measureSpace, DimensionSpaceDef dimToDelete)
        {
            TimeDimensionTypeEnum dType = GetTimeDimensionType(dimToDelete);
            // Dimensions that are not time dimensions are not removed and false is returned.
            return (dType == TimeDimensionTypeEnum.AnyTimeDimension) ? false : RemoveMeasureSpaceTimeDimension(measureSpace, dType);
        }
        /// <summary>
        /// Reorders the measure spaces.
        /// </summary>
        /// <param name="msList">The ms list.</param>
        public void ReorderMeasureSpaces(List<MeasureSpaceDef> msList)
        {
            // The collection is replaced by the given order; measure spaces not in the list are
            // dropped.
            this.measureSpaces.Clear();
            foreach (MeasureSpaceDef m in msList)
            {
                this.measureSpaces.Add(m);
            }
        }
        /// <summary>
        /// Removes the measure space time dimension.
        /// </summary>
        /// <param name="measureSpace">The measurespace.</param>
        /// <param name="timeDimensionType">Type of the timedim.</param>
        /// <returns>True if and only is the primary time dimension had been removed</returns>
        internal
        bool RemoveMeasureSpaceTimeDimension(MeasureSpaceDef measureSpace, TimeDimensionTypeEnum timeDimensionType)
        {
            if (measureSpace == null)
            {
                throw new ArgumentNullException("measureSpace");
            }
            if (!this.measureSpaces.Contains(measureSpace))
            {
                throw new ArgumentOutOfRangeException("measureSpace", String.Format("MeasureSpace {0} does not exist.", measureSpace.ToString()));
            }
            // ret is set by the primary deletion and then combined with and-assignment with the
            // deeper deletions.
            bool ret = false;

            // first delete the reference to who the caller wants
            DimensionSpaceDef m = measureSpace.GetTimeDimension(timeDimensionType);
            if (m != null)
            {
                ret = this.DeleteDimensionFromMeasureSpace(m, measureSpace);
            }

            // then delete the references to all the deeper time dimensions
            if (TimeDimensionTypeEnum.DateTimeDimension == timeDimensionType)
            {
                // Removing the date dimension also removes every other time dimension from the
                // measure space.
                foreach (DimensionSpaceDef d in measureSpace.GetAllTimeDimensions())
                {
                    ret &= this.DeleteDimensionFromMeasureSpace(d, measureSpace);
                }
            }
            return ret;
        }
        /// <summary>
        /// Adds the measure space relation.
        /// </summary>
        /// <param name="childMeasureSpace">The child measure space.</param>
        /// <param name="parentMeasureSpace">The parent measure space.</param>
        /// <returns></returns>
        public ReferenceColumn AddMeasureSpaceRelation(MeasureSpaceDef childMeasureSpace, MeasureSpaceDef parentMeasureSpace)
        {
            if (childMeasureSpace == null)
            {
                throw new ArgumentNullException("childMeasureSpace");
            }
            if (parentMeasureSpace == null)
            {
                throw new ArgumentNullException("parentMeasureSpace");
            }
            if (!this.measureSpaces.Contains(childMeasureSpace))
            {
                throw new ArgumentOutOfRangeException("childMeasureSpace", String.Format("MeasureSpace {0} doesn't exist.", childMeasureSpace.ToString()));
            }
            if (!this.measureSpaces.Contains(parentMeasureSpace))
            {
                throw new ArgumentOutOfRangeException("parentMeasureSpace", String.Format("MeasureSpace {0} doesn't exist.", parentMeasureSpace.ToString()));
            }
            if (childMeasureSpace == parentMeasureSpace)
            {
                throw new InvalidOperationException("Can't add realation from MeasureSpace to itself.");
            }
            if (childMeasureSpace.RefColumns.Contains(parentMeasureSpace.Name))
            {
                return childMeasureSpace.RefColumns[parentMeasureSpace.Name];
            }

            return childMeasureSpace.AddMeasureSpaceRefColumn("C" + GetNextNumber(), parentMeasureSpace);
        }
        /// <summary>
        /// Adds the measure space pre load variable.
        /// </summary>
        /// <param name="measureSpace">The measurespace.</param>
        /// <param name="variableId">The variable id.</param>
        /// <param name="variableGranularity">The variable granularity.</param>
        /// <param name="varDbGroupName">Name of the database group of this variable.</param>
        /// <returns></returns>
        public VariableDescriptor AddMeasureSpacePreLoadVariable(MeasureSpaceDef measureSpace, string variableId, Types.Time.Granularity variableGranularity, string varDbGroupName)
        {
            return measureSpace.AddMeasureSpacePreLoadFilter(variableId, variableGranularity, varDbGroupName);
        }
        /// <summary>
        /// Checks the existance of a relation between two measurespaces.
        /// </summary>
        /// <param name="childMeasureSpaceName">Name of the child measure space.</param>
        /// <param name="parentMeasureSpaceName">Name of the parent measure space.</param>
        /// <returns></returns>
        bool MeasureSpacesRelated(string childMeasureSpaceName, string parentMeasureSpaceName)
        {
            bool related = false;
            // Unlike DimensionsRelated, an unknown child name throws here.
            if (!this.measureSpaces.Contains(childMeasureSpaceName))
            {
                throw new ArgumentOutOfRangeException("childMeasureSpaceName", String.Format("The MeasureSpace '{0}' doesn't exist.", childMeasureSpaceName));
            }
            MeasureSpaceDef childMeasureSpace = this.measureSpaces[childMeasureSpaceName];
            if (childMeasureSpace != null)
            {
                // Depth-first search through measure space references; a cycle among them would
                // recurse without end.
                foreach (MeasureSpaceDef measureSpace in childMeasureSpace.RefMeasureSpaces())
                {
                    if (measureSpace.Name == parentMeasureSpaceName)
                    {
                        related = true;
                        break;
                    }
                    related = this.MeasureSpacesRelated(measureSpace.Name, parentMeasureSpaceName);
                    if (related)
                    {
                        break;
                    }
                }
            }

            return related;
        }
        /// <summary>
        /// Checks the existance of a relation between two dimensions.
        /// </summary>
        /// <param name="childDimensionName">Name of the child dimension.</param>
        /// <param name="parentDimensionName">Name of the parent dimension.</param>
        /// <returns></returns>
        public bool DimensionsRelated(string childDimensionName, string parentDimensionName)
        {
            bool related = false;
            DimensionSpaceDef childDimension = null;
            // An unknown child name yields false instead of throwing.
            if (this.dimensionSpaces.Contains(childDimensionName))
            {
                childDimension = this.dimensionSpaces[childDimensionName];
            }
            if (childDimension != null)
            {
                // Depth-first search; AddDimensionRelation refuses cycles, so recursion ends for
                // relations added through it.
                foreach (ReferenceColumn rf in childDimension.RefColumns)
                {
                    if (rf.Reference == parentDimensionName)
                    {
                        related = true;
                        break;
                    }
                    related = this.DimensionsRelated(rf.Reference, parentDimensionName);
                    if (related)
                    {
                        break;
                    }
                }
            }
            return related;
        }
        /// <summary>
        /// Adds a plain old column containing data to a MeasureSpace
        /// </summary>
        /// <param name="measureSpace"></param>
        /// <param name="text"></param>
        /// <param name="variableId"></param>
        /// <param name="variableField"></param>
        /// <param name="variableGranularity"></param>
        /// <param name="dbType"></param>
        /// <param name="variableGroupDbName">Name of the original database table holding the data (used for generating column names)</param>
        /// <param name="variableDBName">Name of the original database field holding the data  (used for generating column names)</param>
        /// <param name="description">The description.</param>
        /// <param name="outputFormat">The output format.</param>
        /// <returns></returns>
        public DataColumn AddMeasureSpaceDataColumn(MeasureSpaceDef measureSpace, string text, string variableId, string variableField, Types.Time.Granularity variableGranularity, Types.Data.DbType dbType, string variableGroupDbName, string variableDBName, string description, string outputFormat)
        {
            return measureSpace.AddDataColumn("C" + GetNextNumber(), text, variableId, variableField, variableGranularity, dbType, variableGroupDbName, variableDBName, description, outputFormat);
        }
        /// <summary>
        /// Adds a specialized column resides in the measure space
        /// </summary>
        /// <param name="measureSpace"></param>
        /// <param name="text"></param>
        /// <param name="edType"></param>
        /// <returns></returns>
        public DataColumn AddMeasureSpaceDataColumn(MeasureSpaceDef measureSpace, string text, ColumnEditorTypeEnum edType)
        {
            return measureSpace.AddDataColumn("C" + GetNextNumber(), text, edType);
        }
        #endregion Manipulation Methods
        #region Deletion Methods
        /// <summary>
        /// Deletes the reference from measure space to dimension.
        /// </summary>
        /// <returns></returns>
        public bool DeleteDimensionFromMeasureSpace(DimensionSpaceDef dimensionToDelete, MeasureSpaceDef measureSpace)
        {
            if (dimensionToDelete == null)
            {
                throw new ArgumentNullException("dimensionToDelete");
            }
            if (!this.dimensionSpaces.Contains(dimensionToDelete))
            {
                throw new ArgumentOutOfRangeException("dimensionToDelete", String.Format("Dimension {0} doesn't exist.", dimensionToDelete.ToString()));
            }
            return measureSpace.DeleteDimensionRef(dimensionToDelete);
        }

        /// <summary>
        /// Deletes the measure space.
        /// </summary>
        /// <param name="measureSpaceToDelete">The measurespace to delete.</param>
        /// <returns></returns>
        public bool DeleteMeasureSpace(MeasureSpaceDef measureSpaceToDelete)
        {
            if (measureSpaceToDelete == null)
            {
                throw new ArgumentNullException("measureSpaceToDelete");
            }
            if (!this.measureSpaces.Contains(measureSpaceToDelete))
            {
                throw new ArgumentOutOfRangeException("measureSpaceToDelete", String.Format("Measure space {0} does not exist.", measureSpaceToDelete.ToString()));
            }

            // Deletion is refused while other measure spaces' formulas reference its columns; the
            // exception lists each referring column caption once in the message and every entry in
            // Data.
            List<DataColumn> measureSpaceRefList = GetMeasureSpaceReferences(measureSpaceToDelete);
            if (measureSpaceRefList.Count > 0)
            {
                List<DataColumn> distrefs = new List<DataColumn>();
                StringBuilder strb = new StringBuilder();
                foreach (DataColumn col in measureSpaceRefList)
                {
                    if (!distrefs.Contains(col))
                    {
                        distrefs.Add(col);
                    }
                }
                foreach (DataColumn col in distrefs)
                {
                    if (strb.ToString().Length > 0)
                    {
                        strb.Append(", ");
                    }
                    strb.Append(col.Text);
                }
                CyraVexException ex = new CyraVexException(DATA_SPACE_INTEGRITY_VIOLATION_REFERENCES_TO_MEASURE_SPACE_EXIST, "Failed to delete MeasureSpace. DataColumn(s) of this MeasureSpace are referenced by formulas of other DataColumns (" + strb.ToString() + ").");
                for (int i = 0; i < measureSpaceRefList.Count; i++)
                {
                    ex.Data.Add(i, measureSpaceRefList[i].Text);
                }
                throw ex;
            }

            foreach (MeasureSpaceDef measureSpace in this.measureSpaces)
            {
                if (!measureSpaceToDelete.Equals(measureSpace))
                {
                    // Iterates over a copy because matching reference columns are removed from the
                    // collection being scanned.
                    List<ReferenceColumn> temp = new List<ReferenceColumn>(measureSpace.RefColumns);
                    temp.ForEach(delegate(ReferenceColumn c)
                        {
                            if (measureSpaceToDelete.Equals(c.RefObject))
                            {
                                measureSpace.RefColumns.Remove(c);
                            }
                        }
                    );
                }
            }
            // Dimension references are removed through DeleteDimensionFromMeasureSpace before the
            // measure space itself is removed.
            List<ReferenceColumn> tempList = new List<ReferenceColumn>(measureSpaceToDelete.RefColumns);
            tempList.ForEach(delegate(ReferenceColumn c)
                {
                    if (c.RefObject is DimensionSpaceDef)
                    {
                        DeleteDimensionFromMeasureSpace((DimensionSpaceDef)c.RefObject, measureSpaceToDelete);
                    }
                }
                );

            return this.measureSpaces.Remove(measureSpaceToDelete);
        }
        /// <summary>
        /// Moves  data column definition in the indexing list up or down
        /// </summary>
        /// <param name="col"></param>
        /// <param name="direction"></param>
        /// <returns></returns>
        public bool MoveDataColumn(DataColumn col, DataColumnCollection.MoveDirections direction)
        {
            if (col == null)
            {
                throw new ArgumentNullException("col");
            }
            return (col.ContainerSpace as MeasureSpaceDef).DataColumns.MoveColumn(col, direction);
        }
        /// <summary>
        /// Deletes the measure space data column.
        /// </summary>
        /// <param name="measureSpace">The measure space.</param>
        /// <param name="column">The column.</param>
        public void DeleteMeasureSpaceDataColumn(MeasureSpaceDef measureSpace, DataColumn column)
        {
            DeleteMeasureSpaceDataColumn(measureSpace, new DataColumn[] { column });
        }
        /// <summary>
        /// Deletes the measure space data column.
        /// </summary>
        /// <param name="measureSpace">The measurespace.</param>
        /// <param name="columns">The columns.</param>
        /// <returns></returns>
        public bool DeleteMeasureSpaceDataColumn(MeasureSpaceDef measureSpace, DataColumn[] columns)
        {
            // An empty or null column list returns false before the measure space is validated.
            if (columns == null || columns.Length < 1)
            {
                return false;
            }
            if (measureSpace == null)
            {
                throw new ArgumentNullException("measureSpace");
            }
            if (!this.measureSpaces.Contains(measureSpace))
            {
                throw new ArgumentOutOfRangeException("measureSpace", String.Format("Measure space {0} does not exist.", measureSpace.ToString()));
            }
            foreach (DataColumn column in columns)
            {
                measureSpace.DeleteDataColumn(column);
            }
            return true;
        }

        /// <summary>
        /// Deletes the measure space preload variable.
        /// </summary>
        /// <param name="measureSpace">The measurespace.</param>
        /// <param name="variables">The variables.</param>
        /// <returns></returns>
        public bool DeleteMeasureSpacePreLoadVariable(MeasureSpaceDef measureSpace, VariableDescriptor[] variables)
        {
            if (measureSpace == null)
            {
                throw new ArgumentNullException("measureSpace");
            }
            if (!this.measureSpaces.Contains(measureSpace))
            {
                throw new ArgumentOutOfRangeException("measureSpace", String.Format("Measure space {0} does not exist.", measureSpace.ToString()));
            }
            // Every variable is attempted even after a failure; the result is true only if all
            // deletions succeeded.
            bool del = true;
            foreach (VariableDescriptor var in variables)
            {
                del &= measureSpace.DeletePreLoadVariable(var);
            }
            return del;
        }

        /// <summary>
        /// Deletes the measure space preload variable.
        /// </summary>
        /// <param name="measureSpace">The measurespace.</param>
        /// <param name="variable">The variable.</param>
        /// <returns></returns>
        public bool DeleteMeasureSpacePreLoadVariable(MeasureSpaceDef measureSpace, VariableDescriptor variable)
        {
            return this.DeleteMeasureSpacePreLoadVariable(measureSpace, new VariableDescriptor[] { variable });
        }
        #endregion Deletion Methods
        #region DataSetMap administration
        /// <summary>
        /// Adds a default data set map.
        /// </summary>
        /// <returns></returns>
        DataSetMap AddDataSetMap()
        {
            return this.DataSetMapAdd(null, DataSetMap.MainMapId, DataSetMap.MainMapName);
        }
        /// <summary>
        /// Adds a data set map
        /// </summary>
        /// <param name="map">New data set definition</param>
        /// <returns>Newly added DataSetMap</returns>
        DataSetMap AddDataSetMap(DataSetMap map)
        {
            this.dataSets.Add(map);
            return map;
        }
        /// <summary>
        /// Adds the data set.
        /// With default dataSetName for the first added dataset
        /// </summary>
        /// <param name="dataSetName">Name of the data set.</param>
        /// <param name="mapId">The map id.</param>
        /// <param name="mapName">Name of the cell.</param>
        /// <returns></returns>
        public DataSetMap DataSetMapAdd(string dataSetName, string mapId, string mapName)
        {
           DataSetMap existing = null;
            // A null name addresses the first map, which ReadCollections and the constructor keep
            // as the default map.
            if (dataSetName == null)
            {
                if (this.dataSets.Count > 0)
                {
                    existing = this.dataSets[0];
                }
            }
            else if (this.dataSets.Contains(dataSetName))
            {
                existing = this.dataSets[dataSetName];
            }
            if (existing == null)
            {
                // When no map matches, a new one is appended; with a null name this happens only
                // if the list is empty.
                existing = this.AddDataSetMap(new DataSetMap(dataSetName, mapId, mapName));
            }
            else
            {
                existing.MapId = mapId;
                existing.MapName = mapName;
            }
            return existing;
        }
        /// <summary>
        /// Deletes the data set.
        /// </summary>
        /// <param name="dataSetName">Name of the data set.</param>
        public void DataSetMapDelete(string dataSetName)
        {
            if (this.dataSets.Contains(dataSetName))
            {
                this.dataSets.Remove(dataSetName);
            }
            foreach (MeasureSpaceDef ms in this.measureSpaces)
            {
                foreach (DataColumn col in ms.DataColumns)
                {
                    // Columns bound to the deleted data set are reset to no version, which leaves
                    // them on the default set.
                    if (col.Variable != null && col.Variable.IsValid && (string)col.Variable.Version == dataSetName)
                    {
                        col.Variable.Version = null;
                    }
                }
            }
        }

        /// <summary>
        /// Renames the data set map.
        /// </summary>
        /// <param name="oldName">The old name.</param>
        /// <param name="newName">The new name.</param>
        /// <param name="newMapId">The new map id.</param>
        /// <param name="newMapName">Name of the new map.</param>
        public void DataSetMapUpdate(string oldName, string newName, string newMapId, string newMapName)
        {
            DataSetMap existing = null;
            if (oldName == null)
            {
                if (this.dataSets.Count > 0)
                {
                    existing = this.dataSets[0];
                }
            }
            else if (this.dataSets.Contains(oldName))
            {
                existing = this.dataSets[oldName];
            }

            // Columns pointing at oldName are updated even when no map with that name existed.
            if (existing != null)
            {
                existing.Name = newName;
                existing.MapId = newMapId;
                existing.MapName = newMapName;
            }
            foreach (MeasureSpaceDef ms in this.measureSpaces)
            {
                foreach (DataColumn col in ms.DataColumns)
                {
                    if (col.Variable != null && col.Variable.IsValid && (string)col.Variable.Version == oldName)
                    {
                        col.Variable.Version = (Strings.VariableDataSet)newName;
                    }
                }
            }
        }
        #endregion DataSetMap administration
        #endregion

        #region Dependency Functions By Desing
        /// <summary>
        /// Gets the data columns with variable reference.
        /// </summary>
        /// <param name="sourceMeasureSpace">The source measurespace.</param>
        /// <param name="targetMeasureSpace">The target measurespace.</param>
        /// <returns></returns>
        public List<DataColumn> GetDataColumnsWithMeasureSpaceReference(MeasureSpaceDef sourceMeasureSpace, MeasureSpaceDef targetMeasureSpace)
        {
            List<DataColumn> retList = new List<DataColumn>();

            foreach (DataColumn dc in sourceMeasureSpace.DataColumns)
            {
                if (dc.Formula != null && !String.IsNullOrEmpty(dc.Formula.Expression))
                {
                    foreach (DataColumn d in targetMeasureSpace.DataColumns)
                    {
                        if (dc.Formula.Expression.Contains("[" + d.Name + "]"))
                        {
                            retList.Add(dc);
                            break;
                        }
                    }
                }
            }
            return retList;
        }

        /// <summary>
        /// Gets the data columns with variable reference.
        /// </summary>
        /// <param name="variableIdStr">The variable id STR.</param>
        /// <param name="fieldIdStr">The field id STR.</param>
        /// <param name="measureSpace">The measurespace.</param>
        /// <returns></returns>
        public List<DataColumn> GetDataColumnsWithVariableReference(string variableIdStr, string fieldIdStr, MeasureSpaceDef measureSpace)
        {
            if (variableIdStr == null && fieldIdStr == null)
            {
                return null;
            }
            List<DataColumn> foundDataColumns = null;
            foreach (DataColumn dc in measureSpace.DataColumns)
            {
                DataColumn addDataColumn = null;
                if (variableIdStr != null && dc.Variable.Id == variableIdStr)
                {
                    addDataColumn = dc;
                }
                else if (fieldIdStr != null && dc.Variable.Field == fieldIdStr)
                {
                    addDataColumn = dc;
                }
                if (addDataColumn != null)
                {
                    if (foundDataColumns == null)
                    {
                        foundDataColumns = new List<DataColumn>();
                    }
                    foundDataColumns.Add(addDataColumn);
                }
            }
            if (foundDataColumns != null)
            {
                List<DataColumn> retVal = new List<DataColumn>();
                foreach (DataColumn dc in foundDataColumns)
                {
                    foreach (DataColumn d in this.GetDataColumnReferences(dc))
                    {
                        retVal.Add(d);
                    }
                }
                return retVal;
            }
            return null;
        }
        /// <summary>
        /// Returns list of data columns which has reference to specified column
        /// </summary>
        /// <param name="column">Data column which is referenced by formulas</param>
        /// <returns>List of data columns which refers to the specified column</returns>
        public List<DataColumn> GetDataColumnReferences(DataColumn column)
        {
            return column.GetDataColumnReferences();
        }

        #endregion Dependency Functions By Desing
        #region XML serialization and deserialization
        /// <summary>
        /// Writes the default format.
        /// </summary>
        /// <param name="xml">The XML.</param>
        /// <returns></returns>
        public bool WriteDefaultFormat(XmlWriter xml)
        {
            if (xml == null)
            {
                throw new ArgumentNullException("xml");
            }

            // Nothing is written when all measure spaces use standard formats, matching the check
            // in WriteXml.
            if (this.HasStandardFormat())
            {
                return true; // no need to writ anything
            }
            xml.WriteStartElement(XML_ELEM_DEFAULTFORMAT);
            foreach (MeasureSpaceDef m in this.measureSpaces)
            {
                m.WriteDefaultFormat(xml);
            }
            xml.WriteFullEndElement();
            return true;
        }

        /// <summary>
        /// Reads the default format.
        /// </summary>
        /// <param name="xml">The XML.</param>
        public void ReadDefaultFormat(XmlReader xml)
        {
            while (xml.Read())
            {
                // Each Item is applied to the data column with the same id; items for unknown
                // columns are skipped.
                if (xml.NodeType == XmlNodeType.Element && xml.Name == XML_ELEM_DESCRIPTIONITEM)
                {
                    ColumnUIFormat fm = new ColumnUIFormat(xml);
                    DataColumn col = this.FindColumn(fm.ElementId);
                    if (col != null)
                    {
                        col.DefaultFormat.CopyFrom(fm);
                    }

                }
                else if (xml.NodeType == XmlNodeType.EndElement && xml.Name == XML_ELEM_DEFAULTFORMAT)
                {
                    break;
                }
            }
        }

        /// <summary>
        /// Parses the XML and creates a collection of hierarchies from data columns.
        /// </summary>
        /// <returns></returns>
        public HierarchyCollection GetHierarchies()
        {
            List<DimensionSpaceCollection> hierarchies = new List<DimensionSpaceCollection>();
            foreach (DimensionSpaceDef dimSpace in this.dimensionSpaces)
            {
                // Dimensions without references are roots; each root starts one hierarchy and its
                // descendants are added by BuildDimensionHierarchy.
                if (dimSpace.RefColumns.Count == 0)
                {
                    DimensionSpaceCollection hierarchy = new DimensionSpaceCollection();
                    hierarchy.Add(dimSpace);
                    hierarchies.Add(hierarchy);
                    this.BuildDimensionHierarchy(dimSpace, hierarchy, hierarchies);
                }
            }
            return new HierarchyCollection(hierarchies);
        }

        /// <summary>
        /// Gets the type of the object by its name.
        /// </summary>
        /// <param name="objectName">Name of the object.</param>
        /// <returns></returns>
        public DataSpaceObjectTypeEnum GetObjectTypeByName(string objectName)
        {
            DataSpaceObjectTypeEnum ret = DataSpaceObjectTypeEnum.Unknown;
            // Dimension names are checked first, so a name used by both kinds reports
            // DimensionSpace.
            if (this.dimensionSpaces.Contains(objectName))
            {
                ret = DataSpaceObjectTypeEnum.DimensionSpace;
            }
            else if (this.measureSpaces.Contains(objectName))
            {
                ret = DataSpaceObjectTypeEnum.MeasureSpace;
            }
            return ret;
        }

        /// <summary>
        /// Test whether the given dimension is one of time dimensions
        /// </summary>
        /// <param name="dimension"></param>
        /// <param name="timeDimType"></param>
        /// <returns></returns>
        public bool IsTimeDimension(DimensionSpaceDef dimension, TimeDimensionTypeEnum timeDimType)
        {
            if (dimension == null)
            {
                throw new ArgumentNullException("dimension");
            }
            // The dimension must belong to this data space, otherwise the call throws even for a
            // pure type question.
            if (this.dimensionSpaces.FindSimilarTo(dimension) == null)
            {
                throw new ArgumentOutOfRangeException("dimension", String.Format("Dimension {0} doesn't exist.", dimension.ToString()));
            }
            if (timeDimType == TimeDimensionTypeEnum.AnyTimeDimension)
            {
                return (dimension.Group == NAME_DATE_DIMENSION) || (dimension.Group == NAME_MONTH_DIMENSION) || (dimension.Group == NAME_QUARTER_DIMENSION) || (dimension.Group == NAME_YEAR_DIMENSION) || (dimension.Group == NAME_WEEK_DIMENSION) || (dimension.Group == NAME_WEEKDAY_DIMENSION) || (dimension.Group == NAME_WEEKYEAR_DIMENSION);

            }
            else
            {
                return (dimension.Group == GetTimeDimensionName(timeDimType));

            }
        }
        #endregion XML serialization and deserialization
        #region Post load fix-Up

        /// <summary>
        /// Checks the document.
        /// </summary>
        public void CheckDocument()
        {
            this.CheckDateHierarchy();
        }
        /// <summary>
        /// Checks the date hierarchy.
        /// </summary>
        /// <remarks>
        /// Makes sure that there is no reference to base dimension hierarchy both explicitely and implicitly (through the reference to the next dimension in the hierarchy).
        /// </remarks>
        void CheckDateHierarchy()
        {
            foreach (MeasureSpaceDef ms in this.measureSpaces)
            {
                DimensionSpaceDef baseDim = null;
                // The first reference to a Date group dimension is taken as the base time
                // dimension.
                foreach (ReferenceColumn c in ms.RefColumns)
                {
                    if (c.RefObjectType == DataSpaceObjectTypeEnum.DimensionSpace)
                    {
                        DimensionSpaceDef d = c.RefObject as DimensionSpaceDef;
                        if (d != null && this.IsTimeDimension(d, TimeDimensionTypeEnum.DateTimeDimension))
                        {
                            baseDim = d;
                            break;
                        }
                    }
                }
                if (baseDim != null)
                {
                    List<KeyValuePair<ReferenceColumn, DimensionSpaceDef>> nextAsBase = new List<KeyValuePair<ReferenceColumn, DimensionSpaceDef>>();
                    foreach (ReferenceColumn c in ms.RefColumns)
                    {
                        if (c.RefObjectType == DataSpaceObjectTypeEnum.DimensionSpace)
                        {
                            DimensionSpaceDef d = c.RefObject as DimensionSpaceDef;
                            if (d != null && d != baseDim && this.IsTimeDimension(d, TimeDimensionTypeEnum.AnyTimeDimension))
                            {
                                // Time dimensions other than the base are never base references.
                                c.IsBaseReference = false;
                                // test whether the cube still has a reference to the dimension implicitly
                                if (!d.IsMasterDimension(baseDim))
                                {
                                    foreach (ReferenceColumn c2 in baseDim.RefColumns)
                                    {
                                        if (c2.RefObjectType == DataSpaceObjectTypeEnum.DimensionSpace)
                                        {
                                            DimensionSpaceDef d2 = c2.RefObject as DimensionSpaceDef;
                                            if (d2 != null && d2.Group == d.Group)
                                            {
                                                nextAsBase.Add(new KeyValuePair<ReferenceColumn, DimensionSpaceDef>(c, d2));
                                                break;
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                    // Replacements are applied after the scan because RefColumns cannot change
                    // while it is being enumerated.
                    foreach (KeyValuePair<ReferenceColumn, DimensionSpaceDef> cur in nextAsBase)
                    {
                        ms.RefColumns.Remove(cur.Key);
                        this.AddMeasureSpaceDimensionRelation(ms, cur.Value, false);
                    }
                }
            }
        }
        #endregion Post load fix-Up
        #region XML Serialization and Desserialization
        /// <summary>
        /// Reads the document from the XML
        /// </summary>
        /// <param name="xml">The XML.</param>
        public void ReadXml(XmlReader xml)
        {
            this.ReadUnionXml(xml, true);
        }
        /// <summary>
        /// Reads Dataspace from XML and combines it with the current one (used for implementing the measurespaces library)
        /// </summary>
        /// <param name="xml">XML to read</param>
        /// <param name="reset">True if the current data needs to be destroyed</param>
        void ReadUnionXml(XmlReader xml, bool reset)
        {
            if (xml == null)
            {
                throw new ArgumentNullException("xml");
            }
            // The reader may already sit on DataSpace or before it; if no DataSpace element
            // follows, nothing is read.
            if (xml.Name == XML_ELEM_DATASPACE || xml.ReadToFollowing(XML_ELEM_DATASPACE))
            {
                if (reset)
                {
                    // Settings are read only on reset; when merging, the current definition's
                    // settings are kept.
                    this.version = Helper.TryParseInt(xml.GetAttribute(XML_ATTR_VERSION), CURRENT_VERSION);
                    this.precision = Helper.TryParseInt(xml.GetAttribute(XML_ATTR_PRECISION), DEFAULT_PRECISION);
                    this.compression = Helper.TryParseInt(xml.GetAttribute(XML_ATTR_COMPRESSION), DEFAULT_COMPRESSION);
                    this.granularity = (Types.Time.Granularity)Helper.TryParseInt(xml.GetAttribute(XML_ATTR_GRANULARITY), (int)DEFAULT_GRANULARITY);
                    this.code = xml.GetAttribute(XML_ATTR_CODE);
                    this.initCode = xml.GetAttribute(XML_ATTR_INITCODE);
                    this.columnSettings = Helper.TryParseEnum<ColumnSettingsFlagEnum>(xml.GetAttribute("Settings"), DEFAULT_SETTINGS);
                    this.Description = (Strings.ObjectDescription)String.Empty;
                }
                else
                {
                    string add = xml.GetAttribute(XML_ATTR_CODE);
                    if (!String.IsNullOrEmpty(add))
                        this.code = this.code + "\n" + add;
                    add = xml.GetAttribute(XML_ATTR_INITCODE);
                    if (!String.IsNullOrEmpty(add))
                        this.initCode = this.initCode + "\n" + add;                    
                }
                this.ReadCollections(xml, reset);

                // Runs after every read, so a loaded definition without a Default dimension
                // triggers a request to add one.
                this.UpdateDefaultTime();
            }
        }

        /// <summary>
        /// Updates the default time dimension.
        /// And creates one if needed.
        /// </summary>
        public void UpdateDefaultTime()
        {
            if (!this.dimensionSpaces.Contains(DataSpaceTemplate.NAME_DEFAULT_TIME))
            {
                this.OnRequestAddDBHierarchy(NAME_DATE_DIMENSION);
            }
        }

        /// <summary>
        /// Labels all dimensions with a number: 1 if it is the default time dimension or participates in one of the measure spaces, 0 otherwise.
        /// </summary>
        public void MarkDimensions()
        {
            foreach (DimensionSpaceDef d in this.dimensionSpaces)
            {
                // The default time dimension is always marked, whether or not a measure space uses
                // it.
                if (d.Name == NAME_DEFAULT_TIME)
                {
                    d.TemporaryState = 1;
                }
                else
                {
                    d.TemporaryState = 0;
                }
            }
            foreach (MeasureSpaceDef m in this.measureSpaces)
            {
                // The references are copied to a list before marking.
                foreach (DimensionSpaceDef ds in new List<DimensionSpaceDef>(m.RefDimensions()))
                {
                    ds.TemporaryState = 1;
                }
            }
        }
        /// <summary>
        /// Writes the document to the XML
        /// </summary>
        /// <param name="xml">The XML to write the document in</param>
        public void WriteXml(XmlWriter xml)
        {
            if (xml == null)
            {
                throw new ArgumentNullException("xml");
            }
            try
            {
                xml.WriteStartElement(XML_ELEM_DATASPACE);
                xml.WriteAttributeString(XML_ATTR_VERSION, this.version.ToString());
                // Attributes equal to their defaults are omitted; the reader restores them from
                // the same defaults.
                if (this.precision != DEFAULT_PRECISION)
                {
                    xml.WriteAttributeString(XML_ATTR_PRECISION, this.precision.ToString());
                }
                if (this.compression != DEFAULT_COMPRESSION)
                {
                    xml.WriteAttributeString(XML_ATTR_COMPRESSION, this.compression.ToString());
                }
                if (!String.IsNullOrEmpty(code))
                {
                    xml.WriteAttributeString(XML_ATTR_CODE, code);
                }
                if (!String.IsNullOrEmpty(initCode))
                {
                    xml.WriteAttributeString(XML_ATTR_INITCODE, initCode);
                }
                if (this.granularity != DEFAULT_GRANULARITY)
                {
                    xml.WriteAttributeString(XML_ATTR_GRANULARITY, ((int)this.granularity).ToString());
                }
                if (this.columnSettings != DEFAULT_SETTINGS)
                {
                    xml.WriteAttributeString("Settings", ((int)this.columnSettings).ToString());
                }

                // Dimensions are marked before being written.
                this.MarkDimensions();
                foreach (DimensionSpaceDef d in this.dimensionSpaces)
                {
                    d.WriteXml(xml);
                }
                foreach (MeasureSpaceDef m in this.measureSpaces)
                {
                    m.WriteXml(xml);
                }
                if (!HasStandardFormat())
                {
                    xml.WriteStartElement(XML_ELEM_DEFAULTFORMAT);
                    foreach (MeasureSpaceDef m in this.measureSpaces)
                    {
                        m.WriteDefaultFormat(xml);
                    }
                    xml.WriteFullEndElement();
                }


                // Descriptions and undefined element names are written after dimensions and
                // measure spaces because reading them looks up elements by name.
                this.WriteDescriptions(xml);
                this.WriteUndefinedElements(xml);

                foreach (DataSetMap map in this.dataSets)
                {
                    map.WriteXml(xml);
                }
                xml.WriteFullEndElement();
            }
            catch (Exception ex)
            {
                // Any write failure is rethrown wrapped in CyraVexException.
                throw new CyraVexException(ex);
            }
        }
        /// <summary>
        /// Writes the undefined item.
        /// </summary>
        /// <param name="xml">The XML.</param>
        /// <param name="key">The key.</param>
        /// <param name="value">The value.</param>
        static
        void WriteUndefinedItem(XmlWriter xml, string key, string value)
        {
            if (!String.IsNullOrEmpty(value))
            {
                xml.WriteStartElement(XML_ELEM_DICTIONARIESITEM);
                if (!String.IsNullOrEmpty(key))
                {
                    xml.WriteAttributeString(XML_ATTR_DICTIONARIESITEMKEY, key);
                }
                xml.WriteString(value);
                xml.WriteFullEndElement();
            }
        }

        /// <summary>
        /// Writes  the undefined elements.
        /// </summary>
        /// <param name="xml">The XML.</param>
        void WriteUndefinedElements(XmlWriter xml)
        {
            // The Dictionaries element is written only if the template or at least one dimension
            // has an undefined element name.
            bool save = !String.IsNullOrEmpty(this.UndefinedElementName);
            if (!save)
            {
                foreach (DimensionSpaceDef ds in this.dimensionSpaces)
                {
                    if (!String.IsNullOrEmpty(ds.UndefinedElementName))
                    {
                        save = true;
                        break;
                    }
                }
            }
            if (save)
            {
                xml.WriteStartElement(XML_ELEM_DICTIONARIES);
                xml.WriteStartElement(XML_ELEM_DICTIONARIESENTRY);
                xml.WriteAttributeString(XML_ATTR_DICTIONARIESKEY1, UNDEFINED_ELEMENT_ENTRY);
                if (!String.IsNullOrEmpty(this.UndefinedElementName))
                {
                    // The template entry has no key; ReadDictionariesEntry treats an item without
                    // key as the template value.
                    WriteUndefinedItem(xml, null, this.UndefinedElementName);
                }
                foreach (DimensionSpaceDef ds in this.dimensionSpaces)
                {
                    if (!String.IsNullOrEmpty(ds.UndefinedElementName))
                    {
                        WriteUndefinedItem(xml, ds.Name, ds.UndefinedElementName);
                    }
                }
                xml.WriteFullEndElement();
                xml.WriteFullEndElement();
            }
        }

        /// <summary>
        /// Writes the descriptions element.
        /// </summary>
        /// <param name="xml">The XML.</param>
        /// <param name="itemId">The item id.</param>
        /// <param name="itemText">The item text.</param>
        static
        void WriteDescriptionsElement(XmlWriter xml, string itemId, string itemText)
        {
            if (!String.IsNullOrEmpty(itemText))
            {
                xml.WriteStartElement(XML_ELEM_DESCRIPTIONITEM);
                if (!String.IsNullOrEmpty(itemId))
                {
                    xml.WriteAttributeString(XML_ATTR_ID, itemId);
                }
                // Text is written as CDATA; ReadDescriptions reads only CDATA nodes.
                xml.WriteCData(itemText);
                xml.WriteFullEndElement();
            }
        }
        /// <summary>
        /// Reads the dictionaries.
        /// </summary>
        /// <param name="xml">The XML.</param>
        void ReadDictionaries(XmlReader xml)
        {
            if (xml.NodeType == XmlNodeType.Element && xml.Name == XML_ELEM_DICTIONARIES)
            {
                while (xml.Read())
                {
                    if (xml.NodeType == XmlNodeType.Element && xml.Name == XML_ELEM_DICTIONARIESENTRY)
                    {
                        this.ReadDictionariesEntry(xml);
                    }
                    else if (xml.NodeType == XmlNodeType.EndElement && xml.Name == XML_ELEM_DICTIONARIES)
                    {
                        break;
                    }
                }
            }
        }

        /// <summary>
        /// Reads the dictionaries entry.
        /// </summary>
        /// <param name="xml">The XML.</param>
        void ReadDictionariesEntry(XmlReader xml)
        {
            if (xml.NodeType == XmlNodeType.Element && xml.Name == XML_ELEM_DICTIONARIESENTRY)
            {
                // Entries with any other Key1 are skipped.
                if (xml.GetAttribute(XML_ATTR_DICTIONARIESKEY1) != UNDEFINED_ELEMENT_ENTRY)
                {
                    return;
                }
                while (xml.Read())
                {
                    if (xml.NodeType == XmlNodeType.Element && xml.Name == XML_ELEM_DICTIONARIESITEM)
                    {
                        string key = xml.GetAttribute(XML_ATTR_DICTIONARIESITEMKEY);
                        string element = xml.ReadString();
                        if (String.IsNullOrEmpty(key))
                        {
                            this.UndefinedElementName = element;
                        }
                        else if (this.dimensionSpaces.Contains(key))
                        {
                            this.dimensionSpaces[key].UndefinedElementName = element;
                        }
                    }
                    else if (xml.NodeType == XmlNodeType.EndElement && xml.Name == XML_ELEM_DICTIONARIESENTRY)
                    {
                        break;
                    }
                }
            }
        }
        /// <summary>
        /// Writes the descriptions.
        /// </summary>
        /// <param name="xml">The XML.</param>
        void WriteDescriptions(XmlWriter xml)
        {
            // The Descriptions element is written only if at least one description is non-empty.
            bool save = !String.IsNullOrEmpty((string)Description);
            if (!save)
            {
                foreach (MeasureSpaceDef ms in this.measureSpaces)
                {
                    if (!String.IsNullOrEmpty((string)ms.Description))
                    {
                        save = true;
                    }
                    if (!save)
                    {
                        foreach (DataColumn dc in ms.DataColumns)
                        {
                            if (!String.IsNullOrEmpty((string)dc.Description))
                            {
                                save = true;
                                break;
                            }
                        }
                    }
                    if (save)
                    {
                        break;
                    }

                }
            }
            if (save)
            {
                xml.WriteStartElement(XML_ELEM_DESCRIPTIONS);
                if (!String.IsNullOrEmpty((string)Description))
                {
                    WriteDescriptionsElement(xml, null, (string)Description);
                }
                foreach (MeasureSpaceDef ms in this.measureSpaces)
                {
                    WriteDescriptionsElement(xml, ms.Name, (string)ms.Description);
                    foreach (DataColumn dc in ms.DataColumns)
                    {
                        WriteDescriptionsElement(xml, dc.Name, (string)dc.Description);
                    }
                }
                xml.WriteFullEndElement();
            }
        }
        /// <summary>
        /// Reads the descriptions.
        /// </summary>
        /// <param name="xml">The XML.</param>
        void ReadDescriptions(XmlReader xml)
        {
            if (xml.NodeType == XmlNodeType.Element)
            {
                if (xml.Name == XML_ELEM_DICTIONARY || xml.Name == XML_ELEM_DESCRIPTIONS)
                {
                    string id = null;
                    while (xml.Read())
                    {
                        if (xml.NodeType == XmlNodeType.Element && xml.Name == XML_ELEM_DESCRIPTIONITEM)
                        {
                            id = xml.GetAttribute(XML_ATTR_ID);
                        }
                        else if (xml.NodeType == XmlNodeType.CDATA)
                        {
                            if (String.IsNullOrEmpty(id))
                            {
                                // Description entries without an id are appended after a newline
                                // when the description already holds text.
                                Description = (Strings.ObjectDescription)(String.IsNullOrEmpty((string)Description) ? xml.Value : (string)Description + Environment.NewLine + xml.Value);
                            }
                            else
                            {
                                bool found = false;
                                foreach (MeasureSpaceDef ms in this.measureSpaces)
                                {
                                    // A matching measure space id ends only the inner search, not
                                    // the outer loop; data columns of later measure spaces are
                                    // still checked.
                                    if (ms.Name == id)
                                    {
                                        ms.Description = (Strings.ObjectDescription)xml.Value;
                                        break;
                                    }
                                    foreach (DataColumn dc in ms.DataColumns)
                                    {
                                        if (dc.Name == id)
                                        {
                                            dc.Description = (Strings.ObjectDescription)xml.Value;
                                            found = true;
                                            break;
                                        }
                                    }
                                    if (found)
                                    {
                                        break;
                                    }
                                }
                            }
                        }
                        else if (xml.NodeType == XmlNodeType.EndElement && (xml.Name == XML_ELEM_DICTIONARY || xml.Name == XML_ELEM_DESCRIPTIONS))
                        {
                            break;
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Gets the schema.
        /// </summary>
        /// <returns></returns>
        public XmlSchema GetSchema()
        {
            return null;
        }

        #endregion XML Serialization and Desserialization
        #region ISimplePropertyComboItem Members
        /// <summary>
        /// To the combo string.
        /// </summary>
        /// <returns></returns>
        public string ToComboString()
        {
            return this.lblTitle;
        }

        /// <summary>
        /// To the combo icon.
        /// </summary>
        /// <returns></returns>
        public Image ToComboIcon()
        {
            return Resources.Graphic.GetLocalIcon16(Assembly.GetExecutingAssembly(), IconResourceName).ToBitmap();
        }
        #endregion ISimplePropertyComboItem Members
        #region ILocalizable Members
        /// <summary>
        /// Applies local language to this object and its child objects.
        /// </summary>
        public void Localize()
        {
            this.lblTitle = Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), DataSpaceTemplate.XML_ELEM_DATASPACE);
        }
        #endregion ILocalizable Members
        /// <summary>
        /// Opens the document from a stream.
        /// </summary>
        /// <param name="stream">The stream.</param>
        /// <returns>true if successful</returns>
        public bool Open(Stream stream)
        {
            if (stream == null)
            {
                throw new ArgumentNullException("stream");
            }
            bool ret = false;
            // An unreadable stream returns false without throwing.
            if (stream.CanRead)
            {
                XmlReader xml = null;
                try
                {
                    // Read errors are swallowed and reported only as false; the definition may be
                    // partly replaced by then.
                    xml = new XmlTextReader(stream) { DtdProcessing = DtdProcessing.Ignore, XmlResolver = null };
                    this.ReadXml(xml);
                    ret = true;
                }
                catch
                {
                    // ignore errors
                }
                finally
                {
                    if (xml != null)
                    {
                        xml.Close();
                    }
                }
            }
            return ret;
        }

        /// <summary>
        /// Writes the document to a stream.
        /// </summary>
        /// <param name="stream">The stream.</param>
        /// <param name="metaData">The meta data.</param>
        /// <returns>true if successful</returns>
        public bool Save(Stream stream, CyraVex.Objects.CyraVexDocument.DocumentMetaData metaData)
        {
            if (stream == null)
            {
                throw new ArgumentNullException("stream");
            }
            // Metadata is rebuilt before writing and is filled even if the write fails.
            if (metaData != null)
            {
                metaData.Clear();
                this.GetDocumentMetaData(metaData);
            }
            bool ret = false;
            if (stream.CanWrite)
            {
                XmlTextWriter xml = null;
                try
                {
                    // Write errors are swallowed and reported only as false.
                    xml = new XmlTextWriter(stream, System.Text.Encoding.UTF8);
                    this.WriteXml(xml);
                    ret = true;
                }
                catch
                {
                    // ignore errors
                }
                finally
                {
                    xml.Flush();
                    xml.Close();
                }
            }
            return ret;
        }
        /// <summary>
        /// Gets the document meta data.
        /// </summary>
        /// <param name="metaData">The meta data.</param>
        void GetDocumentMetaData(CyraVex.Objects.CyraVexDocument.DocumentMetaData metaData)
        {
            // Settings are merged per variable id: a variable is Editable or Saveable if any
            // column bound to it is.
            Dictionary<string, VariableGroupSettings> varTypes = new Dictionary<string, VariableGroupSettings>();
            foreach (MeasureSpaceDef ms in this.measureSpaces)
            {
                foreach (DataColumn dc in ms.DataColumns)
                {
                    string varId = dc.Variable.Id;
                    if (!String.IsNullOrEmpty(varId))
                    {
                        if (!varTypes.ContainsKey(varId))
                        {
                            varTypes.Add(varId, new VariableGroupSettings());
                        }

                        VariableGroupSettings p = varTypes[varId];
                        if (!p.Editable && (dc.GetEffectiveReadOnly() & ColumnEffectiveSettingEnum.Yes) != 0)
                        {
                            p.Editable = true;
                        }
                        if (!p.Saveable && (dc.GetEffectiveAllowSaveData() & ColumnEffectiveSettingEnum.Yes) != 0)
                        {
                            p.Saveable = true;
                        }
                    }
                }
                foreach (ReferenceColumn rc in ms.RefColumns)
                {
                    if (rc.RefObjectType == DataSpaceObjectTypeEnum.DimensionSpace)
                    {
                        DimensionSpaceDef dimension = rc.RefObject as DimensionSpaceDef;
                        if (dimension != null && !String.IsNullOrEmpty(dimension.Group))
                        {
                            metaData.AddGroupRelation(dimension.Group, rc.IsBaseReference ? CyraVex.Objects.CyraVexDocument.DocumentMetaData.GroupRelationType.Inclusion : CyraVex.Objects.CyraVexDocument.DocumentMetaData.GroupRelationType.Context);
                        }
                    }
                }
                foreach (VariableDescriptor v in ms.PreLoader)
                {
                    if (!String.IsNullOrEmpty(v.Id))
                    {
                        metaData.AddVariableRelation(v.Id, CyraVex.Objects.CyraVexDocument.DocumentMetaData.VariableRelationType.Inclusion);
                    }
                }
            }
            foreach (string id in varTypes.Keys)
            {
                VariableGroupSettings opt = varTypes[id];
                // Every variable used by a data column is reported as Fact, with Editable and
                // Saveable added as flags.
                CyraVex.Objects.CyraVexDocument.DocumentMetaData.VariableRelationType t = CyraVex.Objects.CyraVexDocument.DocumentMetaData.VariableRelationType.Inclusion;
                if (opt.Editable)
                {
                    t |= CyraVex.Objects.CyraVexDocument.DocumentMetaData.VariableRelationType.Editable;
                }
                if (opt.Saveable)
                {
                    t |= CyraVex.Objects.CyraVexDocument.DocumentMetaData.VariableRelationType.Saveable;
                }
                metaData.AddVariableRelation(id, t);
            }
        }
        /// <summary>
        /// Setting related to variable group
        /// </summary>
        class VariableGroupSettings
        {
            /// <summary>
            /// May be edited
            /// </summary>
            public bool Editable;
            /// <summary>
            /// May be saved
            /// </summary>
            public bool Saveable;
        }

        /// <summary>
        /// Request to add a database hierarchy for the given group
        /// </summary>
        public delegate void RequestAddDBHierarchyDelegate(string groupIdStr);
        /// <summary>
        /// Request to show the expression editor for the given property
        /// </summary>
        public delegate void RequestExpressionEditorDialogDelegate(string propertyName);
    }
}
