/*
 * Defines a measure space inside a data space template. It holds an ordered collection of
 * reference columns, which point to dimension spaces or to other measure spaces. It also holds a
 * list of data columns, a pre-loader of variable descriptors, a filter formula and one packed
 * integer of tri-state settings. Every data column created by AddDataColumn or ReadXml has its six
 * request events wired to private handlers, which forward to this object's own events, so a host
 * subscribes here once rather than on each column. Persistence is XML: ReadXml rebuilds the
 * reference columns from child elements and WriteXml writes only non-default attributes. Most
 * other operations go through DataSpace, the owning template, and need it to be set.
 */
namespace CyraVex.Document.Template.DataSpace
{
    using CyraVex.Designer.Controls.Property;
    using CyraVex.Document.Template.DataSpace.Strings;
    using CyraVex.Resources;
    using CyraVex.Types;
    using CyraVex.Types.Attribute;
    using CyraVex.Types.Data;
    using CyraVex.Types.Time;
    using System;
    using System.ComponentModel;
    using System.Drawing;
    using System.IO;
    using System.Reflection;
    using System.Text;
    using System.Xml;

    /// <summary>
    /// The combo-item interface is served by ToComboString and ToComboIcon, ICloneable by Clone,
    /// and the additive-model settings back IAdditiveModel.
    /// </summary>
    [TypeConverter(typeof(SimpleTypeConverter))]
    public sealed class MeasureSpaceDef : SpaceDef, ISimplePropertyComboItem, ICloneable, IAdditiveModel
    {
        /// <summary>
        /// The bool result is passed back to the data column that raised the request;
        /// newDataColumn_RequestExpressionEditorDialog yields false when nothing is subscribed.
        /// </summary>
        public delegate bool RequestExpressionEditorDialogDelegate(DataColumn column);

        /// <summary>
        /// Raised only through RequestExpressionFilterDialog; it carries no arguments and returns
        /// nothing.
        /// </summary>
        public delegate void RequestFilterEditorDialogDelegate();

        /// <summary>
        /// Subscribing here covers every data column this space creates or reads, because each
        /// column's own editor request is routed to this handler list by
        /// newDataColumn_RequestExpressionEditorDialog.
        /// </summary>
        public event RequestExpressionEditorDialogDelegate RequestExpressionEditorDialog
        {
            add
            {
                this.requestExpressionEditorDialog += value;
            }
            remove
            {
                this.requestExpressionEditorDialog -= value;
            }
        }

        /// <summary>
        /// Fed by each data column's event of the same name through
        /// newDataColumn_RequestCheckDimensionsForVariable and OnRequestCheckDimensionsForVariable.
        /// </summary>
        public event DataColumn.RequestCheckDimensionsForVariableDelegate RequestCheckDimensionsForVariable
        {
            add
            {
                this.requestCheckDimensionsForVariable += value;
            }
            remove
            {
                this.requestCheckDimensionsForVariable -= value;
            }
        }

        /// <summary>
        /// Returns false when no handler is attached. With several handlers the multicast call
        /// returns only the last handler's result, so earlier answers are discarded.
        /// </summary>
        private bool OnRequestCheckDimensionsForVariable(DataColumn column)
        {
            return ((this.requestCheckDimensionsForVariable != null) && this.requestCheckDimensionsForVariable(column));
        }

        /// <summary>
        /// Uses the same delegate type as RequestCheckDimensionsForVariable but a separate backing
        /// field, so handlers on one event never see requests from the other.
        /// </summary>
        public event DataColumn.RequestCheckDimensionsForVariableDelegate RequestCheckExpandSpaceVariable
        {
            add
            {
                this.requestCheckExpandSpaceVariable += value;
            }
            remove
            {
                this.requestCheckExpandSpaceVariable -= value;
            }
        }

        /// <summary>
        /// Same rule as OnRequestCheckDimensionsForVariable: false with no subscriber, otherwise
        /// the last handler's answer.
        /// </summary>
        private bool OnRequestCheckExpandSpaceVariable(DataColumn column)
        {
            return ((this.requestCheckExpandSpaceVariable != null) && this.requestCheckExpandSpaceVariable(column));
        }

        /// <summary>
        /// Columns raise this to get a database-side description for their variable; the answer
        /// comes back through OnRequestVariableDBDescription.
        /// </summary>
        public event DataColumn.RequestVariableDBDescriptionDelegate RequestVariableDBDescription
        {
            add
            {
                this.requestVariableDBDescription += value;
            }
            remove
            {
                this.requestVariableDBDescription -= value;
            }
        }

        /// <summary>
        /// A null result means no handler is attached, and the requesting column receives that
        /// null.
        /// </summary>
        private string OnRequestVariableDBDescription(DataColumn column)
        {
            if (this.requestVariableDBDescription != null)
            {
                return this.requestVariableDBDescription(column);
            }
            return null;
        }

        /// <summary>
        /// Columns raise this to get a database-side format for their variable; the answer comes
        /// back through OnRequestVariableDBFormat.
        /// </summary>
        public event DataColumn.RequestVariableDBFormatDelegate RequestVariableDBFormat
        {
            add
            {
                this.requestVariableDBFormat += value;
            }
            remove
            {
                this.requestVariableDBFormat -= value;
            }
        }

        /// <summary>
        /// Returns null when nobody is subscribed, the same convention as the description request.
        /// </summary>
        private string OnRequestVariableDBFormat(DataColumn column)
        {
            if (this.requestVariableDBFormat != null)
            {
                return this.requestVariableDBFormat(column);
            }
            return null;
        }

        /// <summary>
        /// Lets a host rate how well a column matches its variable; the column's RequestMatchPower
        /// event is routed here.
        /// </summary>
        public event DataColumn.RequestMatchPowerDelegate RequestVariableMatchPower
        {
            add
            {
                this.requestVariableMatchPower += value;
            }
            remove
            {
                this.requestVariableMatchPower -= value;
            }
        }

        /// <summary>
        /// DataColumnMatchPower.None is the fallback when no handler is attached.
        /// </summary>
        private DataColumnMatchPower OnRequestVariableMatchPower(DataColumn column)
        {
            if (this.requestVariableMatchPower != null)
            {
                return this.requestVariableMatchPower(column);
            }
            return DataColumnMatchPower.None;
        }

        /// <summary>
        /// The public event name differs from the method that raises it,
        /// RequestExpressionFilterDialog, because that method name is already taken.
        /// </summary>
        public event RequestFilterEditorDialogDelegate RequestExpressionFilterDialogEvent
        {
            add
            {
                this.requestExpressionFilterDialog += value;
            }
            remove
            {
                this.requestExpressionFilterDialog -= value;
            }
        }

        /// <summary>
        /// Does nothing when no handler is attached, so it is safe to call from code that runs
        /// without a designer host.
        /// </summary>
        internal void RequestExpressionFilterDialog()
        {
            if (this.requestExpressionFilterDialog != null)
            {
                this.requestExpressionFilterDialog();
            }
        }

        /// <summary>
        /// This tag differs from the element name written and read by WriteXml and ReadXml, which
        /// is "MeasureSpace".
        /// </summary>
        public const string SERIALIZATION_TAG = "MeasureSpaceDef";
        private MeasureSpaceDef.RequestExpressionEditorDialogDelegate requestExpressionEditorDialog;
        private DataColumn.RequestCheckDimensionsForVariableDelegate requestCheckDimensionsForVariable;
        private DataColumn.RequestCheckDimensionsForVariableDelegate requestCheckExpandSpaceVariable;
        private DataColumn.RequestVariableDBDescriptionDelegate requestVariableDBDescription;
        private DataColumn.RequestVariableDBFormatDelegate requestVariableDBFormat;
        private DataColumn.RequestMatchPowerDelegate requestVariableMatchPower;
        private MeasureSpaceDef.RequestFilterEditorDialogDelegate requestExpressionFilterDialog;
        /// <summary>
        /// The read and write code uses matching literal strings rather than these constants, so
        /// changing a constant alone does not change the XML format.
        /// </summary>
        internal const string XML_ELEM_MEASURESPACE = "MeasureSpace";
        private const string XML_ATTR_ORDER = "Order";
        internal const string XML_ATTR_COLUMNID = "Id";
        private const string XML_ATTR_FILTER = "Filter";
        private const string XML_ATTR_QUERYPLAN = "SQLHint";
        /// <summary>
        /// Written to XML only when it differs from orderByDimension, and read back with that same
        /// default.
        /// </summary>
        private MeasureSpaceOrderEnum order;
        /// <summary>
        /// Position matters here: ReorderDimension, DeleteDimensionRef and ChangeHierarchy all keep
        /// or move entries by index. Entries are also looked up by reference name.
        /// </summary>
        private ReferenceColumnCollection refColumns;
        private string filter;
        /// <summary>
        /// Exposed to callers only through the DataColumns wrapper; the add and delete methods
        /// change it directly.
        /// </summary>
        private System.Collections.Generic.List<DataColumn> dataColumns;
        /// <summary>
        /// Packs every tri-state column setting into one integer. Each property reads and writes
        /// its own flag through DataColumn.GetSettings and SetSettings. The integer is saved as
        /// "Settings", left out when 0, and read back as 0 when missing or unparsable.
        /// </summary>
        private int columnSettings;
        /// <summary>
        /// Created in both constructors with this space as its owner, and handed to the property
        /// grid through AdditiveModelDesign.
        /// </summary>
        private AdditiveModelProperty additiveModelDesign;
        /// <summary>
        /// Created by both constructors before any XML is read, because ReadXml forwards a
        /// "PreLoader" child element to it. Clone replaces it with a copy.
        /// </summary>
        private PreLoader preLoader;
        private const MeasureSpaceOrderEnum DEFAULT_ORDER = MeasureSpaceOrderEnum.orderByDimension;
        private const string IconResourceName = "OLAP.Measures.ico";

        /// <summary>
        /// The getter is unchanged; the setter adds uniqueness and propagation when the space
        /// belongs to a data space.
        /// </summary>
        [SimpleLocalize("SpaceDef_Text_DisplayName", "SpaceDef_Text_Description", "Category.Common")]
        public override string Text
        {
            get
            {
                return base.Text;
            }
            set
            {
                if (this.DataSpace != null)
                {
                    // Makes the requested text unique among the other measure spaces' texts, so
                    // the value actually stored can differ from the value assigned.
                    base.Text = Helper.GetUniqueText(value, this.DataSpace.GetMeasureSpacesTexts(this));
                    // Every measure space in the data space is scanned, this one included, for
                    // references that point at this space by name.
                    foreach (MeasureSpaceDef measureSpace in this.DataSpace.MeasureSpaces)
                    {
                        foreach (ReferenceColumn column in measureSpace.RefColumns)
                        {
                            if (column.Reference == this.Name)
                            {
                                // Copies the stored, possibly adjusted, text rather than the
                                // requested value, so the referring columns show exactly what this
                                // space shows.
                                column.Text = base.Text;
                                // Only the first matching reference column in each measure space
                                // is renamed; the scan then moves on to the next measure space.
                                break;
                            }
                        }
                    }
                }
                else
                {
                    // With no data space, for example while the private constructor runs, the text
                    // is stored unchanged and no uniqueness check applies.
                    base.Text = value;
                }
            }
        }

        [System.ComponentModel.DefaultValue(MeasureSpaceOrderEnum.orderByDimension)]
        [SimpleLocalize("MeasureSpaceDef_Order_DisplayName", "MeasureSpaceDef_Order_Description", "Category.Advanced")]
        public MeasureSpaceOrderEnum Order
        {
            get
            {
                return this.order;
            }
            set
            {
                this.order = value;
            }
        }

        /// <summary>
        /// Returns the live collection, so callers that add, remove or reorder entries change this
        /// space directly.
        /// </summary>
        [System.ComponentModel.Browsable(false)]
        public ReferenceColumnCollection RefColumns
        {
            get
            {
                return this.refColumns;
            }
        }

        /// <summary>
        /// The setter is private, so outside code changes the filter through SetFilter. Clone
        /// rewrites the filter's ids for the copy.
        /// </summary>
        [System.ComponentModel.Editor(typeof(CyraVex.Designer.Editor.FormulaEditor), typeof(System.Drawing.Design.UITypeEditor)), SimpleLocalize("MeasureSpaceDef_Filter", "MeasureSpaceDef_Filter_Description", "Category.Filter"), System.ComponentModel.TypeConverter(typeof(MeasureSpaceFilterTypeConverter))]
        public string Filter
        {
            get
            {
                return this.filter;
            }
            private set
            {
                this.filter = value;
            }
        }

        /// <summary>
        /// A new DataColumnCollection wraps the list on every call. Every constructor creates the
        /// list, so the null branch is not reached after construction.
        /// </summary>
        [System.ComponentModel.Browsable(false)]
        public DataColumnCollection DataColumns
        {
            get
            {
                if (this.dataColumns == null)
                {
                    return null;
                }
                return new DataColumnCollection(this.dataColumns);
            }
        }

        /// <summary>
        /// True when each data column's DefaultFormat reports IsDefault, and also true when there
        /// are no data columns at all.
        /// </summary>
        [System.ComponentModel.Browsable(false)]
        internal bool DefaultFormat
        {
            get
            {
                bool allDefault = true;
                foreach (DataColumn column in this.dataColumns)
                {
                    if (!column.DefaultFormat.IsDefault)
                    {
                        allDefault = false;
                        break;
                    }
                }
                return allDefault;
            }
        }

        /// <summary>
        /// Overridden only to hide the inherited property from the property grid; reading and
        /// writing go straight to the base.
        /// </summary>
        [System.ComponentModel.Browsable(false)]
        public override SpaceSortEnum Sort
        {
            get
            {
                return base.Sort;
            }
            set
            {
                base.Sort = value;
            }
        }

        /// <summary>
        /// ReadOnly and ExpandSpace pass an extra true to GetSettings and SetSettings that the
        /// other settings do not pass, so they follow a different flag handling.
        /// </summary>
        [System.ComponentModel.DefaultValue(ColumnSettingsValueEnum.Inherit), SimpleLocalize("MeasureSpaceDef_ReadOnly_DisplayName", "MeasureSpaceDef_ReadOnly_Description", "Category.Edit")]
        public ColumnSettingsValueEnum ReadOnly
        {
            get
            {
                return DataColumn.GetSettings(this.columnSettings, ColumnSettingsFlagEnum.ReadOnly, true);
            }
            set
            {
                DataColumn.SetSettings(ref this.columnSettings, value, ColumnSettingsFlagEnum.ReadOnly, true);
            }
        }

        /// <summary>
        /// The design-time face of the additive-model settings; SimpleMethod names the controller
        /// the grid uses for it.
        /// </summary>
        [SimpleLocalize("Column_AdditiveModel_DisplayName", "Column_AdditiveModel_Description", "Property.Category.Edit"), SimpleMethod("AdditiveModelController"), System.ComponentModel.MergableProperty(false)]
        public AdditiveModelProperty AdditiveModelDesign
        {
            get
            {
                return this.additiveModelDesign;
            }
            set
            {
                this.additiveModelDesign = value;
            }
        }

        /// <summary>
        /// Hidden from the grid; it is edited through AdditiveModelDesign.
        /// GetEffectiveAdditiveModel resolves it against the data space.
        /// </summary>
        [System.ComponentModel.Browsable(false)]
        public ColumnSettingsValueEnum AdditiveModel
        {
            get
            {
                return DataColumn.GetSettings(this.columnSettings, ColumnSettingsFlagEnum.AdditiveModel);
            }
            set
            {
                DataColumn.SetSettings(ref this.columnSettings, value, ColumnSettingsFlagEnum.AdditiveModel);
            }
        }

        /// <summary>
        /// Builds the effective value. If the Inherit bit is set, the result is Inherit plus Yes or
        /// No, taken from the data space's AdditiveModel Yes bit. Otherwise it is Blank plus Yes or
        /// No, taken from this space's own Yes bit. Example: own value Inherit with the data space
        /// set to Yes gives Inherit|Yes; an own value with neither bit gives Blank|No. Only the
        /// Inherit branch touches DataSpace.
        /// </summary>
        internal ColumnEffectiveSettingEnum GetEffectiveAdditiveModel()
        {
            ColumnEffectiveSettingEnum blank = ColumnEffectiveSettingEnum.Blank;
            if ((this.AdditiveModel & ColumnSettingsValueEnum.Inherit) != 0)
            {
                blank |= ColumnEffectiveSettingEnum.Inherit;
                blank |= ((this.DataSpace.AdditiveModel & ColumnSettingsValueEnum.Yes) != 0) ? ColumnEffectiveSettingEnum.Yes : ColumnEffectiveSettingEnum.No;
                return blank;
            }
            return (blank | (((this.AdditiveModel & ColumnSettingsValueEnum.Yes) != 0) ? ColumnEffectiveSettingEnum.Yes : ColumnEffectiveSettingEnum.No));
        }

        [System.ComponentModel.Browsable(false)]
        public ColumnSettingsValueEnum AdditiveModelFirst
        {
            get
            {
                return DataColumn.GetSettings(this.columnSettings, ColumnSettingsFlagEnum.AdditiveModelFirst);
            }
            set
            {
                DataColumn.SetSettings(ref this.columnSettings, value, ColumnSettingsFlagEnum.AdditiveModelFirst);
            }
        }

        /// <summary>
        /// Same resolution as GetEffectiveAdditiveModel, but it reads the AdditiveModelFirst flag
        /// here and on the data space.
        /// </summary>
        internal ColumnEffectiveSettingEnum GetEffectiveAdditiveModelFirst()
        {
            ColumnEffectiveSettingEnum blank = ColumnEffectiveSettingEnum.Blank;
            if ((this.AdditiveModelFirst & ColumnSettingsValueEnum.Inherit) != 0)
            {
                blank |= ColumnEffectiveSettingEnum.Inherit;
                blank |= ((this.DataSpace.AdditiveModelFirst & ColumnSettingsValueEnum.Yes) != 0) ? ColumnEffectiveSettingEnum.Yes : ColumnEffectiveSettingEnum.No;
                return blank;
            }
            return (blank | (((this.AdditiveModelFirst & ColumnSettingsValueEnum.Yes) != 0) ? ColumnEffectiveSettingEnum.Yes : ColumnEffectiveSettingEnum.No));
        }

        [System.ComponentModel.Browsable(false)]
        public ColumnSettingsValueEnum AdditiveModelRange
        {
            get
            {
                return DataColumn.GetSettings(this.columnSettings, ColumnSettingsFlagEnum.AdditiveModelRange);
            }
            set
            {
                DataColumn.SetSettings(ref this.columnSettings, value, ColumnSettingsFlagEnum.AdditiveModelRange);
            }
        }

        /// <summary>
        /// Same resolution as GetEffectiveAdditiveModel, but it reads the AdditiveModelRange flag
        /// here and on the data space.
        /// </summary>
        internal ColumnEffectiveSettingEnum GetEffectiveAdditiveModelRange()
        {
            ColumnEffectiveSettingEnum blank = ColumnEffectiveSettingEnum.Blank;
            if ((this.AdditiveModelRange & ColumnSettingsValueEnum.Inherit) != 0)
            {
                blank |= ColumnEffectiveSettingEnum.Inherit;
                blank |= ((this.DataSpace.AdditiveModelRange & ColumnSettingsValueEnum.Yes) != 0) ? ColumnEffectiveSettingEnum.Yes : ColumnEffectiveSettingEnum.No;
                return blank;
            }
            return (blank | (((this.AdditiveModelRange & ColumnSettingsValueEnum.Yes) != 0) ? ColumnEffectiveSettingEnum.Yes : ColumnEffectiveSettingEnum.No));
        }

        [System.ComponentModel.DefaultValue(ColumnSettingsValueEnum.Inherit), SimpleLocalize("Column_ParentChildModel_DisplayName", "Column_ParentChildModel_Description", "Property.Category.Edit")]
        public ColumnSettingsValueEnum ParentChildModel
        {
            get
            {
                return DataColumn.GetSettings(this.columnSettings, ColumnSettingsFlagEnum.ParentChildModel);
            }
            set
            {
                DataColumn.SetSettings(ref this.columnSettings, value, ColumnSettingsFlagEnum.ParentChildModel);
            }
        }

        /// <summary>
        /// The data space's ParentChildModel is a plain bool, so in the Inherit branch it is used
        /// directly instead of testing a Yes bit.
        /// </summary>
        internal ColumnEffectiveSettingEnum GetEffectiveParentChildModel()
        {
            ColumnEffectiveSettingEnum blank = ColumnEffectiveSettingEnum.Blank;
            if ((this.ParentChildModel & ColumnSettingsValueEnum.Inherit) != 0)
            {
                blank |= ColumnEffectiveSettingEnum.Inherit;
                blank |= this.DataSpace.ParentChildModel ? ColumnEffectiveSettingEnum.Yes : ColumnEffectiveSettingEnum.No;
                return blank;
            }
            return (blank | (((this.ParentChildModel & ColumnSettingsValueEnum.Yes) != 0) ? ColumnEffectiveSettingEnum.Yes : ColumnEffectiveSettingEnum.No));
        }

        /// <summary>
        /// Inherit takes Yes or No from the data space's bool ReadOnly; otherwise this space's own
        /// Yes bit decides.
        /// </summary>
        internal ColumnEffectiveSettingEnum GetEffectiveReadOnly()
        {
            ColumnEffectiveSettingEnum blank = ColumnEffectiveSettingEnum.Blank;
            if ((this.ReadOnly & ColumnSettingsValueEnum.Inherit) != 0)
            {
                blank |= ColumnEffectiveSettingEnum.Inherit;
                blank |= this.DataSpace.ReadOnly ? ColumnEffectiveSettingEnum.Yes : ColumnEffectiveSettingEnum.No;
                return blank;
            }
            return (blank | (((this.ReadOnly & ColumnSettingsValueEnum.Yes) != 0) ? ColumnEffectiveSettingEnum.Yes : ColumnEffectiveSettingEnum.No));
        }

        [System.ComponentModel.DefaultValue(ColumnSettingsValueEnum.Inherit), SimpleLocalize("MeasureSpaceDef_AllowSaveData_DisplayName", "MeasureSpaceDef_AllowSaveData_Description", "Category.Edit")]
        public ColumnSettingsValueEnum AllowSaveData
        {
            get
            {
                return DataColumn.GetSettings(this.columnSettings, ColumnSettingsFlagEnum.AllowDataSave);
            }
            set
            {
                DataColumn.SetSettings(ref this.columnSettings, value, ColumnSettingsFlagEnum.AllowDataSave);
            }
        }

        /// <summary>
        /// Inherit takes Yes or No from the data space's bool AllowSaveData; otherwise this space's
        /// own Yes bit decides.
        /// </summary>
        internal ColumnEffectiveSettingEnum GetEffectiveAllowSaveData()
        {
            ColumnEffectiveSettingEnum blank = ColumnEffectiveSettingEnum.Blank;
            if ((this.AllowSaveData & ColumnSettingsValueEnum.Inherit) != 0)
            {
                blank |= ColumnEffectiveSettingEnum.Inherit;
                blank |= this.DataSpace.AllowSaveData ? ColumnEffectiveSettingEnum.Yes : ColumnEffectiveSettingEnum.No;
                return blank;
            }
            return (blank | (((this.AllowSaveData & ColumnSettingsValueEnum.Yes) != 0) ? ColumnEffectiveSettingEnum.Yes : ColumnEffectiveSettingEnum.No));
        }

        [System.ComponentModel.DefaultValue(ColumnSettingsValueEnum.Inherit), SimpleLocalize("MeasureSpaceDef_ExpandSpace_DisplayName", "MeasureSpaceDef_ExpandSpace_Description", "Category.Filter")]
        public ColumnSettingsValueEnum ExpandSpace
        {
            get
            {
                return DataColumn.GetSettings(this.columnSettings, ColumnSettingsFlagEnum.ExpandSpace, true);
            }
            set
            {
                DataColumn.SetSettings(ref this.columnSettings, value, ColumnSettingsFlagEnum.ExpandSpace, true);
            }
        }

        /// <summary>
        /// Inherit takes Yes or No from the data space's bool ExpandSpace; otherwise this space's
        /// own Yes bit decides.
        /// </summary>
        internal ColumnEffectiveSettingEnum GetEffectiveExpandSpace()
        {
            ColumnEffectiveSettingEnum blank = ColumnEffectiveSettingEnum.Blank;
            if ((this.ExpandSpace & ColumnSettingsValueEnum.Inherit) != 0)
            {
                blank |= ColumnEffectiveSettingEnum.Inherit;
                blank |= this.DataSpace.ExpandSpace ? ColumnEffectiveSettingEnum.Yes : ColumnEffectiveSettingEnum.No;
                return blank;
            }
            return (blank | (((this.ExpandSpace & ColumnSettingsValueEnum.Yes) != 0) ? ColumnEffectiveSettingEnum.Yes : ColumnEffectiveSettingEnum.No));
        }

        /// <summary>
        /// Hidden from the grid and has no effective-value resolver here; it is still stored in the
        /// packed settings and copied by Clone.
        /// </summary>
        [System.ComponentModel.DefaultValue(ColumnSettingsValueEnum.Inherit), SimpleLocalize("MeasureSpaceDef_CartesianProduct_DisplayName", "MeasureSpaceDef_CartesianProduct_Description", "Category.Common"), System.ComponentModel.Browsable(false)]
        public ColumnSettingsValueEnum CartesianProduct
        {
            get
            {
                return DataColumn.GetSettings(this.columnSettings, ColumnSettingsFlagEnum.UseForCartesianProduct);
            }
            set
            {
                DataColumn.SetSettings(ref this.columnSettings, value, ColumnSettingsFlagEnum.UseForCartesianProduct);
            }
        }

        [System.ComponentModel.DefaultValue(ColumnSettingsValueEnum.Inherit), SimpleLocalize("MeasureSpaceDef_IgnoreNulls_DisplayName", "MeasureSpaceDef_IgnoreNulls_Description", "Category.Filter")]
        public ColumnSettingsValueEnum IgnoreNulls
        {
            get
            {
                return DataColumn.GetSettings(this.columnSettings, ColumnSettingsFlagEnum.IgnoreNulls);
            }
            set
            {
                DataColumn.SetSettings(ref this.columnSettings, value, ColumnSettingsFlagEnum.IgnoreNulls);
            }
        }

        /// <summary>
        /// SaveOnlyNotNulls and DeleteBeforeSave name the same controller method, which ties their
        /// grid behaviour to the save-data setting.
        /// </summary>
        [System.ComponentModel.DefaultValue(ColumnSettingsValueEnum.Inherit), SimpleLocalize("MeasureSpaceDef_SaveOnlyNotNulls_DisplayName", "MeasureSpaceDef_SaveOnlyNotNulls_Description", "Category.Edit"), SimpleMethod("AllowSaveDataController")]
        public ColumnSettingsValueEnum SaveOnlyNotNulls
        {
            get
            {
                return DataColumn.GetSettings(this.columnSettings, ColumnSettingsFlagEnum.SaveOnlyNotNulls);
            }
            set
            {
                DataColumn.SetSettings(ref this.columnSettings, value, ColumnSettingsFlagEnum.SaveOnlyNotNulls);
            }
        }

        [SimpleLocalize("MeasureSpaceDef_DeleteBeforeSave_DisplayName", "MeasureSpaceDef_DeleteBeforeSave_Description", "Category.Edit"), System.ComponentModel.DefaultValue(ColumnSettingsValueEnum.Inherit), SimpleMethod("AllowSaveDataController")]
        public ColumnSettingsValueEnum DeleteBeforeSave
        {
            get
            {
                return DataColumn.GetSettings(this.columnSettings, ColumnSettingsFlagEnum.DeleteBeforeSave);
            }
            set
            {
                DataColumn.SetSettings(ref this.columnSettings, value, ColumnSettingsFlagEnum.DeleteBeforeSave);
            }
        }

        [System.ComponentModel.Browsable(false)]
        public PreLoader PreLoader
        {
            get
            {
                return this.preLoader;
            }
        }

        /// <summary>
        /// Stored on the pre-loader itself. WriteXml writes the pre-loader element only while this
        /// is true, so turning it off also leaves its descriptors out of the saved XML.
        /// </summary>
        [System.ComponentModel.DefaultValue(false), SimpleLocalize("PreLoad_Display", "PreLoad_Description", "Category.Filter")]
        public bool PreLoadEnabled
        {
            get
            {
                return this.preLoader.Enabled;
            }
            set
            {
                this.preLoader.Enabled = value;
            }
        }

        /// <summary>
        /// Converted to and from string for XML: the "SQLHint" attribute is written only when the
        /// string form is non-empty.
        /// </summary>
        [SimpleLocalize("QueryPlan_Name", "QueryPlan_Description", "Category.Advanced")]
        public Strings.QueryPlan QueryPlan
        {
            get;
            set;
        }

        /// <summary>
        /// The public way to set the filter, because the Filter setter is private. The value is
        /// stored as given, with no id rewriting.
        /// </summary>
        public void SetFilter(string _filter)
        {
            this.filter = _filter;
        }

        /// <summary>
        /// Writes nothing when every column format is default; otherwise it writes each column's
        /// DefaultFormat in list order. It returns true on both paths.
        /// </summary>
        internal bool WriteDefaultFormat(XmlWriter xml)
        {
            if (this.DefaultFormat)
            {
                return true;
            }
            foreach (DataColumn column in this.dataColumns)
            {
                column.DefaultFormat.WriteXml(xml);
            }
            return true;
        }

        /// <summary>
        /// Expects the reader to be positioned on the MeasureSpace start element; DeserializeString
        /// and the XML constructor both arrange this.
        /// </summary>
        public override void ReadXml(XmlReader xml)
        {
            if (xml == null)
            {
                throw new ArgumentNullException("xml");
            }
            // Only reference columns are cleared. Data columns read below are appended to any
            // already in the list.
            this.refColumns.Clear();
            base.ReadXml(xml);
            // Without attributes, order, filter, settings and query plan keep their current
            // values. A missing Filter attribute reads as null, and an absent Order or Settings
            // attribute falls back to orderByDimension or 0.
            if (xml.HasAttributes)
            {
                this.order = Helper.TryParseEnum<MeasureSpaceOrderEnum>(xml.GetAttribute("Order"), MeasureSpaceOrderEnum.orderByDimension);
                this.filter = xml.GetAttribute("Filter");
                this.columnSettings = Helper.TryParseInt(xml.GetAttribute("Settings"), 0);
                this.QueryPlan = (Strings.QueryPlan)xml.GetAttribute("SQLHint");
            }
            // An element written as a self-closing tag has no children, so the child loop is
            // skipped.
            if (!xml.IsEmptyElement)
            {
                while (xml.Read())
                {
                    if (xml.NodeType == XmlNodeType.Element)
                    {
                        string name = xml.Name;
                        switch (name)
                        {
                            // One element name serves both column kinds; the Ref and Type
                            // attributes decide which kind is built.
                            case "Column":
                                string reference = xml.GetAttribute("Ref");
                                // A missing or unparsable Type is taken as 1.
                                int type = Helper.TryParseInt(xml.GetAttribute("Type"), 1);
                                // A Column becomes a ReferenceColumn only when Ref is non-empty
                                // and Type lacks the 0x100 bit. Example: Ref set and no Type gives
                                // type 1, bit clear, so it is a reference; an empty Ref always
                                // gives a DataColumn.
                                if (!(string.IsNullOrEmpty(reference) || ((type & 0x100) != 0)))
                                {
                                    ReferenceColumn refColumn = new ReferenceColumn(this);
                                    refColumn.ReadXml(xml);
                                    this.refColumns.Add(refColumn);
                                    // Skips the data-column code below and resumes the outer read
                                    // loop.
                                    continue;
                                }
                                DataColumn column = new DataColumn(this);
                                column.ReadXml(xml);
                                // The same six subscriptions as in AddDataColumn, so columns
                                // loaded from XML forward their requests to this space's events
                                // just like new ones.
                                column.RequestExpressionEditorDialogEvent += new DataColumn.RequestExpressionEditorDialogDelegate(this.newDataColumn_RequestExpressionEditorDialog);
                                column.RequestCheckDimensionsForVariable += new DataColumn.RequestCheckDimensionsForVariableDelegate(this.newDataColumn_RequestCheckDimensionsForVariable);
                                column.RequestCheckExpandSpaceVariable += new DataColumn.RequestCheckDimensionsForVariableDelegate(this.newDataColumn_RequestCheckExpandSpaceVariable);
                                column.RequestVariableDBDescription += new DataColumn.RequestVariableDBDescriptionDelegate(this.newDataColumn_RequestVariableDBDescription);
                                column.RequestVariableDBFormat += new DataColumn.RequestVariableDBFormatDelegate(this.newDataColumn_RequestVariableDBFormat);
                                column.RequestMatchPower += new DataColumn.RequestMatchPowerDelegate(this.newDataColumn_RequestMatchPower);
                                this.dataColumns.Add(column);
                                break;
                            case "PreLoader":
                                // The pre-loader reads its own element.
                                this.preLoader.ReadXml(xml);
                                break;
                        }
                        // Any other element is ignored, and reading moves to the next node.
                        continue;
                    }
                    // Stops only at the MeasureSpace end tag; end tags of children are passed over
                    // by the loop.
                    if ((xml.NodeType == XmlNodeType.EndElement) && (xml.Name == "MeasureSpace"))
                    {
                        break;
                    }
                }
            }
        }

        /// <summary>
        /// Attributes that hold their default value are left out, and ReadXml restores those same
        /// defaults. Only errors while writing the start tag and attributes are wrapped in
        /// CyraVexException.
        /// </summary>
        public override void WriteXml(XmlWriter xml)
        {
            if (xml == null)
            {
                throw new ArgumentNullException("xml");
            }
            try
            {
                xml.WriteStartElement("MeasureSpace");
                base.WriteXml(xml);
                // Skipping default values keeps the XML short, and ReadXml restores them.
                if (this.order != MeasureSpaceOrderEnum.orderByDimension)
                {
                    xml.WriteAttributeString("Order", Enum.GetName(typeof(MeasureSpaceOrderEnum), this.order));
                }
                // An empty filter is not written, so it reads back as null, not as an empty
                // string.
                if (!string.IsNullOrEmpty(this.filter))
                {
                    xml.WriteAttributeString("Filter", this.filter);
                }
                if (this.columnSettings != 0)
                {
                    xml.WriteAttributeString("Settings", this.columnSettings.ToString());
                }
                if (!string.IsNullOrEmpty((string) this.QueryPlan))
                {
                    xml.WriteAttributeString("SQLHint", (string) this.QueryPlan);
                }
            }
            catch (Exception exception)
            {
                throw new CyraVexException(exception);
            }
            // References whose target type is Unknown are not written, so they are gone after a
            // save and reload.
            foreach (ReferenceColumn column in this.refColumns)
            {
                if (column.RefObjectType != DataSpaceObjectTypeEnum.Unknown)
                {
                    column.WriteXml(xml);
                }
            }
            // Data columns follow the reference columns. ReadXml routes each Column element by its
            // attributes, so this order only sets list order.
            foreach (DataColumn dataColumn in this.dataColumns)
            {
                dataColumn.WriteXml(xml);
            }
            if (this.preLoader.Enabled)
            {
                this.preLoader.WriteXml(xml);
            }
            // Writes an explicit end tag even with no children, so ReadXml sees a non-empty
            // element and its loop stops on this end tag.
            xml.WriteFullEndElement();
        }

        /// <summary>
        /// Serializes to an indented fragment with no XML declaration. Closing the writer flushes
        /// it into the StringBuilder before the text is taken.
        /// </summary>
        public string SerializeString()
        {
            StringBuilder output = new StringBuilder();
            XmlWriterSettings settings = new XmlWriterSettings();
            settings.CloseOutput = true;
            settings.OmitXmlDeclaration = true;
            settings.Indent = true;
            XmlWriter xml = XmlWriter.Create(output, settings);
            this.WriteXml(xml);
            xml.Close();
            return output.ToString();
        }

        /// <summary>
        /// Moves to the first MeasureSpace element anywhere in the string. If there is none,
        /// nothing is read and this object is unchanged. Otherwise ReadXml replaces the reference
        /// columns and appends data columns.
        /// </summary>
        public void DeserializeString(string serialization)
        {
            StringReader input = new StringReader(serialization);
            XmlReader reader = XmlReader.Create(input);
            if (reader.ReadToFollowing("MeasureSpace"))
            {
                this.ReadXml(reader);
            }
            reader.Close();
            input.Close();
        }

        /// <summary>
        /// Builds the object through the private constructor, which passes a null data space to the
        /// base. Text is therefore stored without the uniqueness check.
        /// </summary>
        public static MeasureSpaceDef Deserialize(string serialization)
        {
            MeasureSpaceDef def = new MeasureSpaceDef();
            def.DeserializeString(serialization);
            return def;
        }

        /// <summary>
        /// Sets the inherited sort field directly instead of going through the Sort property. It
        /// creates every collection and helper with this space as owner before anything can use
        /// them.
        /// </summary>
        internal MeasureSpaceDef(DataSpaceTemplate dataSpace, string name, string text, SpaceSortEnum sort, MeasureSpaceOrderEnum order) : base(dataSpace, name, text)
        {
            this.sort = sort;
            this.order = order;
            this.refColumns = new ReferenceColumnCollection();
            this.dataColumns = new System.Collections.Generic.List<DataColumn>();
            this.preLoader = new PreLoader(this);
            this.additiveModelDesign = new AdditiveModelProperty(this);
        }

        /// <summary>
        /// Defaults to no sorting and to ordering by dimension.
        /// </summary>
        internal MeasureSpaceDef(DataSpaceTemplate dataSpace, string name, string text) : this(dataSpace, name, text, SpaceSortEnum.sortNone, MeasureSpaceOrderEnum.orderByDimension)
        {
        }

        /// <summary>
        /// The collections must exist before ReadXml runs, because it clears refColumns, appends to
        /// dataColumns and hands a PreLoader element to preLoader.
        /// </summary>
        internal MeasureSpaceDef(DataSpaceTemplate dataSpace, XmlReader xml) : base(dataSpace)
        {
            this.refColumns = new ReferenceColumnCollection();
            this.dataColumns = new System.Collections.Generic.List<DataColumn>();
            this.preLoader = new PreLoader(this);
            this.additiveModelDesign = new AdditiveModelProperty(this);
            this.ReadXml(xml);
        }

        /// <summary>
        /// Used only by Deserialize; it leaves the space without a data space and with empty name
        /// and text until the XML is read.
        /// </summary>
        private MeasureSpaceDef() : this(null, string.Empty, string.Empty)
        {
        }

        /// <summary>
        /// Keyed on the dimension's Name. If a reference already exists it is reused and the name
        /// and text arguments are ignored, but IsBaseReference is overwritten either way. Example:
        /// calling first with true and then with false leaves the reference non-base.
        /// </summary>
        internal ReferenceColumn AddDimensionRefColumn(string name, DimensionSpaceDef parentDimension, bool isBaseDimension)
        {
            ReferenceColumn column;
            if (!this.refColumns.Contains(parentDimension.Name))
            {
                column = new ReferenceColumn(this, name, parentDimension.ToString(), parentDimension.Name);
                this.refColumns.Add(column);
            }
            else
            {
                column = this.refColumns[parentDimension.Name];
            }
            column.IsBaseReference = isBaseDimension;
            return column;
        }

        /// <summary>
        /// Same reuse-by-name rule as AddDimensionRefColumn, but the base-reference flag is never
        /// touched.
        /// </summary>
        internal ReferenceColumn AddMeasureSpaceRefColumn(string name, MeasureSpaceDef parentMeasureSpace)
        {
            ReferenceColumn column;
            if (!this.refColumns.Contains(parentMeasureSpace.Name))
            {
                column = new ReferenceColumn(this, name, parentMeasureSpace.ToString(), parentMeasureSpace.Name);
                this.refColumns.Add(column);
            }
            else
            {
                column = this.refColumns[parentMeasureSpace.Name];
            }
            return column;
        }

        /// <summary>
        /// A new descriptor gets the group name as given, even null. An existing one with the same
        /// Id always gets the new granularity, but its group name changes only when the new value
        /// is non-empty.
        /// </summary>
        internal VariableDescriptor AddMeasureSpacePreLoadFilter(string variableId, Granularity variableGranularity, string varDbGroupName)
        {
            VariableDescriptor descriptor = this.preLoader.Find(vd => vd.Id == variableId);
            if (descriptor == null)
            {
                descriptor = new VariableDescriptor(this.preLoader, variableId, variableGranularity);
                descriptor.DBVariableGroupName = varDbGroupName;
                this.preLoader.Add(descriptor);
                return descriptor;
            }
            descriptor.Granularity = variableGranularity;
            if (!string.IsNullOrEmpty(varDbGroupName))
            {
                descriptor.DBVariableGroupName = varDbGroupName;
            }
            return descriptor;
        }

        /// <summary>
        /// Lazily yields the current column texts. AddDataColumn passes them to GetUniqueText so a
        /// new column's text differs from every existing one.
        /// </summary>
        private System.Collections.Generic.IEnumerable<string> GetColumnNames()
        {
            foreach (DataColumn column in this.dataColumns)
            {
                yield return column.Text;
            }
        }

        /// <summary>
        /// Adds a column with no variable group, database name, description or output format.
        /// </summary>
        internal DataColumn AddDataColumn(string name, string text, string variableId, string variableField, Granularity variableGranularity, DbType dbType)
        {
            return this.AddDataColumn(name, text, variableId, variableField, variableGranularity, dbType, null, null, null, null);
        }

        /// <summary>
        /// An empty name also throws ArgumentNullException. The editor type is derived from dbType,
        /// and the variable metadata is set through explicit conversions from string.
        /// </summary>
        internal DataColumn AddDataColumn(string name, string text, string variableId, string variableField, Granularity variableGranularity, DbType dbType, string variableGroupDbName, string variableDBName, string description, string outputFormat)
        {
            if (string.IsNullOrEmpty(name))
            {
                throw new ArgumentNullException("name");
            }
            ColumnEditorTypeEnum type = DataColumn.DbType2EditorType(dbType);
            DataColumn column = new DataColumn(this, name, Helper.GetUniqueText(text, this.GetColumnNames()), variableId, variableField, variableGranularity, type);
            column.Variable.DBVariableGroupName = variableGroupDbName;
            column.Variable.DBVariableName = variableDBName;
            column.Variable.Description = (VariableDescription) description;
            column.Variable.OutputFormat = (VariableOutputFormat) outputFormat;
            this.dataColumns.Add(column);
            column.RequestExpressionEditorDialogEvent += new DataColumn.RequestExpressionEditorDialogDelegate(this.newDataColumn_RequestExpressionEditorDialog);
            column.RequestCheckDimensionsForVariable += new DataColumn.RequestCheckDimensionsForVariableDelegate(this.newDataColumn_RequestCheckDimensionsForVariable);
            column.RequestCheckExpandSpaceVariable += new DataColumn.RequestCheckDimensionsForVariableDelegate(this.newDataColumn_RequestCheckExpandSpaceVariable);
            column.RequestVariableDBDescription += new DataColumn.RequestVariableDBDescriptionDelegate(this.newDataColumn_RequestVariableDBDescription);
            column.RequestVariableDBFormat += new DataColumn.RequestVariableDBFormatDelegate(this.newDataColumn_RequestVariableDBFormat);
            column.RequestMatchPower += new DataColumn.RequestMatchPowerDelegate(this.newDataColumn_RequestMatchPower);
            return column;
        }

        /// <summary>
        /// Adds a column with no variable, dynamic granularity and the given editor type. The same
        /// uniqueness and event wiring as the variable overload apply.
        /// </summary>
        internal DataColumn AddDataColumn(string name, string text, ColumnEditorTypeEnum edType)
        {
            if (string.IsNullOrEmpty(name))
            {
                throw new ArgumentNullException("name");
            }
            DataColumn column = new DataColumn(this, name, Helper.GetUniqueText(text, this.GetColumnNames()), null, null, Granularity.DYNAMIC, edType);
            this.dataColumns.Add(column);
            column.RequestExpressionEditorDialogEvent += new DataColumn.RequestExpressionEditorDialogDelegate(this.newDataColumn_RequestExpressionEditorDialog);
            column.RequestCheckDimensionsForVariable += new DataColumn.RequestCheckDimensionsForVariableDelegate(this.newDataColumn_RequestCheckDimensionsForVariable);
            column.RequestCheckExpandSpaceVariable += new DataColumn.RequestCheckDimensionsForVariableDelegate(this.newDataColumn_RequestCheckExpandSpaceVariable);
            column.RequestVariableDBDescription += new DataColumn.RequestVariableDBDescriptionDelegate(this.newDataColumn_RequestVariableDBDescription);
            column.RequestVariableDBFormat += new DataColumn.RequestVariableDBFormatDelegate(this.newDataColumn_RequestVariableDBFormat);
            column.RequestMatchPower += new DataColumn.RequestMatchPowerDelegate(this.newDataColumn_RequestMatchPower);
            return column;
        }

        /// <summary>
        /// This and the next four handlers forward a column's request to this space's matching
        /// event and return the host's answer, or the fallback when nobody listens.
        /// </summary>
        private DataColumnMatchPower newDataColumn_RequestMatchPower(DataColumn column)
        {
            return this.OnRequestVariableMatchPower(column);
        }

        private string newDataColumn_RequestVariableDBFormat(DataColumn column)
        {
            return this.OnRequestVariableDBFormat(column);
        }

        private string newDataColumn_RequestVariableDBDescription(DataColumn column)
        {
            return this.OnRequestVariableDBDescription(column);
        }

        private bool newDataColumn_RequestCheckDimensionsForVariable(DataColumn column)
        {
            return this.OnRequestCheckDimensionsForVariable(column);
        }

        private bool newDataColumn_RequestCheckExpandSpaceVariable(DataColumn column)
        {
            return this.OnRequestCheckExpandSpaceVariable(column);
        }

        /// <summary>
        /// Raises the space-level event directly and returns false when nothing is subscribed.
        /// </summary>
        private bool newDataColumn_RequestExpressionEditorDialog(DataColumn column)
        {
            return ((this.requestExpressionEditorDialog != null) && this.requestExpressionEditorDialog(column));
        }

        /// <summary>
        /// Throws for null and for a column that does not belong to this space, so a false Remove
        /// result is never silently ignored.
        /// </summary>
        internal void DeleteDataColumn(DataColumn column)
        {
            if (column == null)
            {
                throw new ArgumentNullException("column");
            }
            if (!this.dataColumns.Contains(column))
            {
                throw new ArgumentOutOfRangeException("column", "Column " + column.ToString() + " does not exist.");
            }
            this.dataColumns.Remove(column);
        }

        /// <summary>
        /// Finds this space's base reference to a dimension of the given group. A later match in
        /// the outer loop overwrites an earlier one, because the break leaves only the inner loop.
        /// Then it counts how many of that dimension's own references also appear in this space;
        /// deletion is refused once the count passes 1. Example: shared references A and B give a
        /// count of 2, so the result is false. No base match, or at most one shared reference,
        /// gives true.
        /// </summary>
        public bool CanDeleteDimension(string groupIdStr)
        {
            DimensionSpaceDef refDimension = null;
            foreach (DimensionSpaceDef groupDimension in this.DataSpace.DimensionSpaces.GetDimsByGroup(groupIdStr))
            {
                foreach (ReferenceColumn column in this.refColumns)
                {
                    if ((column.RefObject == groupDimension) && column.IsBaseReference)
                    {
                        refDimension = column.RefObject as DimensionSpaceDef;
                        break;
                    }
                }
            }
            if (refDimension != null)
            {
                int sharedCount = 0;
                foreach (ReferenceColumn dimensionReference in refDimension.RefColumns)
                {
                    // The counter advances only when the reference is shared, because of the
                    // short-circuit &&.
                    if (this.refColumns.Contains(dimensionReference.Reference) && (++sharedCount > 1))
                    {
                        return false;
                    }
                }
            }
            return true;
        }

        /// <summary>
        /// For a non-time dimension with a base reference here, it remembers that reference's index
        /// and the nearest higher reference before removing it. Afterwards it promotes the higher
        /// reference to base and moves it into the freed slot. Example: [D(base), X, H] with H
        /// higher becomes [X, H], then H is marked base and moved to index 0, giving [H, X]. Time
        /// dimensions are only removed.
        /// </summary>
        internal bool DeleteDimensionRef(DimensionSpaceDef dimensionToDelete)
        {
            bool removed = false;
            if (this.refColumns.Contains(dimensionToDelete.Name))
            {
                ReferenceColumn higherColumn = null;
                int index = -1;
                if (!this.DataSpace.IsTimeDimension(dimensionToDelete, TimeDimensionTypeEnum.AnyTimeDimension))
                {
                    ReferenceColumn column = null;
                    foreach (ReferenceColumn candidate in this.refColumns)
                    {
                        if (candidate.IsBaseReference && (dimensionToDelete == (candidate.RefObject as DimensionSpaceDef)))
                        {
                            column = candidate;
                            break;
                        }
                    }
                    if (column != null)
                    {
                        higherColumn = this.FindHigherRef(dimensionToDelete);
                        index = this.refColumns.IndexOf(column);
                    }
                }
                removed = this.refColumns.Remove(dimensionToDelete.Name);
                if ((higherColumn != null) && (index != -1))
                {
                    higherColumn.IsBaseReference = true;
                    // When the deleted reference was last, its index now equals Count. The higher
                    // reference is still made base but stays where it is.
                    if (index < this.refColumns.Count)
                    {
                        this.refColumns.Remove(higherColumn);
                        this.refColumns.Insert(index, higherColumn);
                    }
                }
            }
            return removed;
        }

        /// <summary>
        /// Returns the first of the deleted dimension's own references whose target dimension is
        /// also referenced by this space, or null when none is.
        /// </summary>
        private ReferenceColumn FindHigherRef(DimensionSpaceDef dimensionToDelete)
        {
            ReferenceColumn column = null;
            foreach (ReferenceColumn dimensionReference in dimensionToDelete.RefColumns)
            {
                DimensionSpaceDef refObject = dimensionReference.RefObject as DimensionSpaceDef;
                if ((refObject != null) && this.refColumns.Contains(refObject.Name))
                {
                    column = this.refColumns[refObject.Name];
                    break;
                }
            }
            return column;
        }

        /// <summary>
        /// Throws when the descriptor is null or not in the pre-loader; otherwise it returns the
        /// pre-loader's Remove result.
        /// </summary>
        internal bool DeletePreLoadVariable(VariableDescriptor variable)
        {
            if (variable == null)
            {
                throw new ArgumentNullException("variable");
            }
            if (!this.preLoader.Contains(variable))
            {
                throw new ArgumentOutOfRangeException("variable", "Variable " + variable.ToString() + " does not exist.");
            }
            return this.preLoader.Remove(variable);
        }

        /// <summary>
        /// Lazily yields the dimensions in reference order; the type check comes before the cast,
        /// so other reference kinds are skipped.
        /// </summary>
        public System.Collections.Generic.IEnumerable<DimensionSpaceDef> RefDimensions()
        {
            foreach (ReferenceColumn column in this.refColumns)
            {
                if (column.RefObjectType == DataSpaceObjectTypeEnum.DimensionSpace)
                {
                    yield return (DimensionSpaceDef)column.RefObject;
                }
            }
        }

        /// <summary>
        /// Lazily yields referenced measure spaces in reference order, skipping every other kind.
        /// </summary>
        public System.Collections.Generic.IEnumerable<MeasureSpaceDef> RefMeasureSpaces()
        {
            foreach (ReferenceColumn column in this.refColumns)
            {
                if (column.RefObjectType == DataSpaceObjectTypeEnum.MeasureSpace)
                {
                    yield return (MeasureSpaceDef)column.RefObject;
                }
            }
        }

        /// <summary>
        /// Yields data-column variable versions first, then pre-loader versions. Empty versions are
        /// skipped; repeated versions are yielded each time they occur.
        /// </summary>
        internal System.Collections.Generic.IEnumerable<string> GetDataSets()
        {
            foreach (DataColumn column in this.dataColumns)
            {
                if ((column.Variable != null) && !string.IsNullOrEmpty((string) column.Variable.Version))
                {
                    yield return (string) column.Variable.Version;
                }
            }
            foreach (VariableDescriptor variable in this.preLoader)
            {
                if (!string.IsNullOrEmpty((string) variable.Version))
                {
                    yield return (string) variable.Version;
                }
            }
        }

        /// <summary>
        /// Matches the data space's name for the requested time type against each referenced
        /// dimension's Group. Returns the first match in reference order, or null.
        /// </summary>
        internal DimensionSpaceDef GetTimeDimension(TimeDimensionTypeEnum timeDimType)
        {
            string timeDimensionName = DataSpaceTemplate.GetTimeDimensionName(timeDimType);
            DimensionSpaceDef def = null;
            foreach (ReferenceColumn column in this.refColumns)
            {
                if (column.RefObjectType != DataSpaceObjectTypeEnum.DimensionSpace)
                {
                    continue;
                }
                DimensionSpaceDef refObject = column.RefObject as DimensionSpaceDef;
                if ((refObject != null) && (refObject.Group == timeDimensionName))
                {
                    def = refObject;
                    break;
                }
            }
            return def;
        }

        /// <summary>
        /// Only base references take part; both must be found or nothing moves. The target's index
        /// is taken before removal, so a backward move lands before the target and a forward move
        /// lands after it. Example: [A,B,C] moving C onto A gives [C,A,B], and moving A onto C
        /// gives [B,C,A].
        /// </summary>
        public bool ReorderDimension(DimensionSpaceDef dimension, DimensionSpaceDef targetDimension)
        {
            ReferenceColumn column = null;
            ReferenceColumn targetColumn = null;
            foreach (ReferenceColumn candidate in this.refColumns)
            {
                if (candidate.IsBaseReference)
                {
                    if ((column == null) && (candidate.RefObject == dimension))
                    {
                        column = candidate;
                    }
                    if ((targetColumn == null) && (candidate.RefObject == targetDimension))
                    {
                        targetColumn = candidate;
                    }
                }
                if ((column != null) && (targetColumn != null))
                {
                    break;
                }
            }
            if ((column == null) || (targetColumn == null))
            {
                return false;
            }
            int index = this.refColumns.IndexOf(targetColumn);
            this.refColumns.Remove(column);
            this.refColumns.Insert(index, column);
            return true;
        }

        /// <summary>
        /// Collects, in reference order, each referenced dimension the data space treats as any
        /// kind of time dimension.
        /// </summary>
        internal System.Collections.Generic.List<DimensionSpaceDef> GetAllTimeDimensions()
        {
            System.Collections.Generic.List<DimensionSpaceDef> list = new System.Collections.Generic.List<DimensionSpaceDef>();
            foreach (ReferenceColumn column in this.refColumns)
            {
                if (column.RefObjectType == DataSpaceObjectTypeEnum.DimensionSpace)
                {
                    DimensionSpaceDef refObject = column.RefObject as DimensionSpaceDef;
                    if ((refObject != null) && this.DataSpace.IsTimeDimension(refObject, TimeDimensionTypeEnum.AnyTimeDimension))
                    {
                        list.Add(refObject);
                    }
                }
            }
            return list;
        }

        /// <summary>
        /// true asks the data space to add the time dimension of this type, false asks it to remove
        /// it; the data space decides what actually changes.
        /// </summary>
        private void SynchronizeTimeDimension(TimeDimensionTypeEnum timeDimType, bool syncDir)
        {
            if (syncDir)
            {
                this.DataSpace.AddMeasureSpaceTimeDimension(this, timeDimType);
            }
            else
            {
                this.DataSpace.RemoveMeasureSpaceTimeDimension(this, timeDimType);
            }
        }

        /// <summary>
        /// Each time-dimension flag reads as true while a matching reference exists, and writing it
        /// delegates to SynchronizeTimeDimension. SimpleOrder sets the grid order, and
        /// DateDimension carries no order.
        /// </summary>
        [SimpleLocalize("MeasureSpaceDef.MonthDimension.DisplayName", "MeasureSpaceDef.MonthDimension.Description", CategoryKey="Category.Time"), System.ComponentModel.DefaultValue(false), System.ComponentModel.Browsable(false), SimpleOrder(1)]
        public bool MonthDimension
        {
            get
            {
                return (this.GetTimeDimension(TimeDimensionTypeEnum.MonthTimeDimension) != null);
            }
            set
            {
                this.SynchronizeTimeDimension(TimeDimensionTypeEnum.MonthTimeDimension, value);
            }
        }

        [System.ComponentModel.DefaultValue(false), SimpleLocalize("MeasureSpaceDef.QuarterDimension.DisplayName", "MeasureSpaceDef.QuarterDimension.Description", CategoryKey="Category.Time"), System.ComponentModel.Browsable(false), SimpleOrder(2)]
        public bool QuarterDimension
        {
            get
            {
                return (this.GetTimeDimension(TimeDimensionTypeEnum.QuarterTimeDimension) != null);
            }
            set
            {
                this.SynchronizeTimeDimension(TimeDimensionTypeEnum.QuarterTimeDimension, value);
            }
        }

        [SimpleLocalize("MeasureSpaceDef.DateDimension.DisplayName", "MeasureSpaceDef.DateDimension.Description", "Category.Time"), System.ComponentModel.Browsable(false), System.ComponentModel.DefaultValue(false)]
        public bool DateDimension
        {
            get
            {
                return (this.GetTimeDimension(TimeDimensionTypeEnum.DateTimeDimension) != null);
            }
            set
            {
                this.SynchronizeTimeDimension(TimeDimensionTypeEnum.DateTimeDimension, value);
            }
        }

        [SimpleOrder(3), System.ComponentModel.Browsable(false), System.ComponentModel.DefaultValue(false), SimpleLocalize("MeasureSpaceDef.YearDimension.DisplayName", "MeasureSpaceDef.YearDimension.Description", "Category.Time")]
        public bool YearDimension
        {
            get
            {
                return (this.GetTimeDimension(TimeDimensionTypeEnum.YearTimeDimension) != null);
            }
            set
            {
                this.SynchronizeTimeDimension(TimeDimensionTypeEnum.YearTimeDimension, value);
            }
        }

        [System.ComponentModel.Browsable(false), SimpleOrder(4), System.ComponentModel.DefaultValue(false), SimpleLocalize("MeasureSpaceDef.WeekDimension.DisplayName", "MeasureSpaceDef.WeekDimension.Description", "Category.Time")]
        public bool WeekDimension
        {
            get
            {
                return (this.GetTimeDimension(TimeDimensionTypeEnum.WeekTimeDimension) != null);
            }
            set
            {
                this.SynchronizeTimeDimension(TimeDimensionTypeEnum.WeekTimeDimension, value);
            }
        }

        [SimpleLocalize("MeasureSpaceDef.WeekDayDimension.DisplayName", "MeasureSpaceDef.WeekDayDimension.Description", "Category.Time"), SimpleOrder(5), System.ComponentModel.Browsable(false), System.ComponentModel.DefaultValue(false)]
        public bool WeekDayDimension
        {
            get
            {
                return (this.GetTimeDimension(TimeDimensionTypeEnum.WeekDayTimeDimension) != null);
            }
            set
            {
                this.SynchronizeTimeDimension(TimeDimensionTypeEnum.WeekDayTimeDimension, value);
            }
        }

        [System.ComponentModel.DefaultValue(false), System.ComponentModel.Browsable(false), SimpleOrder(6), SimpleLocalize("MeasureSpaceDef.WeekYearDimension.DisplayName", "MeasureSpaceDef.WeekYearDimension.Description", "Category.Time")]
        public bool WeekYearDimension
        {
            get
            {
                return (this.GetTimeDimension(TimeDimensionTypeEnum.WeekYearTimeDimension) != null);
            }
            set
            {
                this.SynchronizeTimeDimension(TimeDimensionTypeEnum.WeekYearTimeDimension, value);
            }
        }

        /// <summary>
        /// The combo text is the display text, which can differ from Name.
        /// </summary>
        public string ToComboString()
        {
            return this.Text;
        }

        /// <summary>
        /// Loads the embedded icon and converts it to a new bitmap on every call.
        /// </summary>
        public Image ToComboIcon()
        {
            return Graphic.GetLocalIcon16(Assembly.GetExecutingAssembly(), "OLAP.Measures.ico").ToBitmap();
        }

        /// <summary>
        /// The copy is created through the data space, so it is registered there and may get an
        /// adjusted text. The listed settings and a cloned pre-loader are then copied one by one.
        /// This method needs DataSpace.
        /// </summary>
        public object Clone()
        {
            MeasureSpaceDef def = this.DataSpace.AddMeasureSpace(this.Text);
            def.AllowSaveData = this.AllowSaveData;
            def.CartesianProduct = this.CartesianProduct;
            def.ExpandSpace = this.ExpandSpace;
            def.ReadOnly = this.ReadOnly;
            def.Order = this.Order;
            def.Sort = this.Sort;
            def.QueryPlan = this.QueryPlan;
            def.preLoader = (PreLoader) this.preLoader.Clone();
            def.DeleteBeforeSave = this.DeleteBeforeSave;
            def.SaveOnlyNotNulls = this.SaveOnlyNotNulls;
            def.IgnoreNulls = this.IgnoreNulls;
            def.Description = this.Description;
            def.AdditiveModel = this.AdditiveModel;
            def.AdditiveModelFirst = this.AdditiveModelFirst;
            def.AdditiveModelRange = this.AdditiveModelRange;
            // Maps old column and reference names to the copy's names, so formulas and the filter
            // can be retargeted at the end. Dictionary.Add throws on a repeated key, so names must
            // be distinct across both sets.
            System.Collections.Generic.Dictionary<string, string> replaceIds = new System.Collections.Generic.Dictionary<string, string>();
            // Iterates over a snapshot of the list, so changes made to this space's list while the
            // copy is built cannot break the enumeration.
            foreach (DataColumn column in new System.Collections.Generic.List<DataColumn>(this.dataColumns))
            {
                DataColumn newColumn;
                if (column.Variable != null)
                {
                    // Columns with a variable pass its id, field, granularity and metadata; the
                    // DbType is always Undefined here.
                    newColumn = this.DataSpace.AddMeasureSpaceDataColumn(def, column.Text, column.Variable.Id, column.Variable.Field, column.Variable.Granularity, DbType.Undefined, column.Variable.DBVariableGroupName, column.Variable.DBVariableName, (string) column.Variable.Description, (string) column.Variable.OutputFormat);
                }
                else
                {
                    newColumn = this.DataSpace.AddMeasureSpaceDataColumn(def, column.Text, null, null, Granularity.DYNAMIC, DbType.Undefined, null, null, null, null);
                }
                // Copies column settings into the new column, with this space's columns and
                // references and the copy as context.
                column.CopyTo(newColumn, true, this.DataColumns, this.RefColumns, newColumn.Name, def);
                replaceIds.Add(column.Name, newColumn.Name);
            }
            foreach (ReferenceColumn reference in new System.Collections.Generic.List<ReferenceColumn>(this.refColumns))
            {
                ReferenceColumn newReference = null;
                if (reference.RefObjectType == DataSpaceObjectTypeEnum.MeasureSpace)
                {
                    newReference = this.DataSpace.AddMeasureSpaceRelation(def, (MeasureSpaceDef) reference.RefObject);
                }
                else if (reference.RefObjectType == DataSpaceObjectTypeEnum.DimensionSpace)
                {
                    // If the copy already holds a reference to the same object, the old name is
                    // mapped to that existing reference instead of adding a duplicate.
                    bool addRelation = true;
                    foreach (ReferenceColumn existing in def.RefColumns)
                    {
                        if (existing.RefObjectName == reference.RefObjectName)
                        {
                            addRelation = false;
                            replaceIds.Add(reference.Name, existing.Name);
                            break;
                        }
                    }
                    if (addRelation)
                    {
                        newReference = this.DataSpace.AddMeasureSpaceDimensionRelation(def, (DimensionSpaceDef) reference.RefObject, reference.IsBaseReference);
                    }
                }
                // Only newly added references get settings copied and a mapping. References of any
                // other target type are neither copied nor mapped.
                if (newReference != null)
                {
                    reference.CopyTo(newReference);
                    replaceIds.Add(reference.Name, newReference.Name);
                }
            }
            // Runs after every mapping is known, so formulas that point at columns or references
            // added later are also retargeted.
            foreach (DataColumn copiedColumn in def.dataColumns)
            {
                copiedColumn.Formula.ReplaceIds(replaceIds);
            }
            // Each measure space that refers to this one gets a matching reference to the copy,
            // with the settings of its first such reference.
            foreach (MeasureSpaceDef measureSpace in this.DataSpace.MeasureSpaces)
            {
                ReferenceColumn relationToThis = null;
                foreach (ReferenceColumn candidate in measureSpace.RefColumns)
                {
                    if ((candidate.RefObjectType == DataSpaceObjectTypeEnum.MeasureSpace) && (candidate.RefObject == this))
                    {
                        relationToThis = candidate;
                        break;
                    }
                }
                if (relationToThis != null)
                {
                    ReferenceColumn relationToCopy = this.DataSpace.AddMeasureSpaceRelation(measureSpace, def);
                    relationToThis.CopyTo(relationToCopy);
                }
            }
            // The filter is retargeted last with the full id map; the copy's own filter field is
            // written directly.
            def.filter = FormulaDescriptor.ReplaceFormulaIds(this.filter, replaceIds);
            return def;
        }

        /// <summary>
        /// Each base dimension reference of this space must be covered by refMeasure. It is covered
        /// by an identical base dimension, by one that refObject.IsMasterDimension accepts, by any
        /// time dimension when refObject is also a time dimension, or by a data column converting
        /// into a dimension of that name. One uncovered dimension gives false; no base dimension
        /// references gives true.
        /// </summary>
        public bool IsMasterMesureSpace(MeasureSpaceDef refMeasure)
        {
            foreach (ReferenceColumn column in this.refColumns)
            {
                if (!column.IsBaseReference)
                {
                    continue;
                }
                DimensionSpaceDef refObject = column.RefObject as DimensionSpaceDef;
                if (refObject == null)
                {
                    continue;
                }
                bool covered = false;
                foreach (ReferenceColumn otherColumn in refMeasure.refColumns)
                {
                    if (!otherColumn.IsBaseReference)
                    {
                        continue;
                    }
                    DimensionSpaceDef otherDimension = otherColumn.RefObject as DimensionSpaceDef;
                    if (otherDimension == null)
                    {
                        continue;
                    }
                    if ((refObject == otherDimension) || refObject.IsMasterDimension(otherDimension))
                    {
                        covered = true;
                        break;
                    }
                    if ((this.DataSpace.IsTimeDimension(refObject, TimeDimensionTypeEnum.AnyTimeDimension) && this.DataSpace.IsTimeDimension(otherDimension, TimeDimensionTypeEnum.AnyTimeDimension)))
                    {
                        covered = true;
                        break;
                    }
                }
                if (!covered)
                {
                    foreach (DataColumn dataColumn in refMeasure.DataColumns)
                    {
                        ConvertToDimension convertToDimension = dataColumn.ConvertToDimension;
                        if (((convertToDimension != null) && convertToDimension.Convert) && (refObject.Name == ((string) convertToDimension.RefDimension)))
                        {
                            covered = true;
                            break;
                        }
                    }
                }
                if (!covered)
                {
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Order matters: every dimension in the data space is first stamped with its depth, then
        /// each referenced dimension runs ClearState(true). A reference ends up as base only when
        /// its dimension's state is still above 0. This overwrites TemporaryState on every
        /// dimension.
        /// </summary>
        public void RecalculateBaseDimensions()
        {
            foreach (DimensionSpaceDef def in this.DataSpace.DimensionSpaces)
            {
                def.TemporaryState = def.GetDepth();
            }
            foreach (DimensionSpaceDef refDimension in this.RefDimensions())
            {
                refDimension.ClearState(true);
            }
            foreach (ReferenceColumn column in this.refColumns)
            {
                DimensionSpaceDef refObject = column.RefObject as DimensionSpaceDef;
                if (refObject != null)
                {
                    column.IsBaseReference = refObject.TemporaryState > 0;
                }
            }
        }

        /// <summary>
        /// Marks every referenced dimension with state 1 and lets the given dimension run
        /// ClearState(false). Returns true when any referenced dimension's state dropped to 0. The
        /// changed TemporaryState values are left in place.
        /// </summary>
        public bool IsDimensionRelated(DimensionSpaceDef dimension)
        {
            foreach (ReferenceColumn column in this.refColumns)
            {
                DimensionSpaceDef refObject = column.RefObject as DimensionSpaceDef;
                if (refObject != null)
                {
                    refObject.TemporaryState = 1;
                }
            }
            dimension.ClearState(false);
            foreach (ReferenceColumn column in this.refColumns)
            {
                DimensionSpaceDef refObject = column.RefObject as DimensionSpaceDef;
                if ((refObject != null) && (refObject.TemporaryState == 0))
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// FillUpHierarchy fills the table, which is looked up by dimension Group, with a null
        /// group read as an empty string. A reference whose group has a bound dimension is
        /// repointed to it. Removing it and inserting it again at index i keeps its position while
        /// it is re-added under the new reference.
        /// </summary>
        public void ChangeHierarchy(DimensionSpaceDef dimension)
        {
            System.Collections.Hashtable bindings = new System.Collections.Hashtable();
            dimension.FillUpHierarchy(bindings);
            for (int i = 0; i < this.refColumns.Count; i++)
            {
                ReferenceColumn column = this.refColumns[i];
                DimensionSpaceDef refObject = column.RefObject as DimensionSpaceDef;
                if (refObject != null)
                {
                    DimensionSpaceDef boundDimension = bindings[refObject.Group ?? string.Empty] as DimensionSpaceDef;
                    if (boundDimension != null)
                    {
                        this.refColumns.Remove(column);
                        column.Reference = boundDimension.Name;
                        column.Text = boundDimension.Text;
                        this.refColumns.Insert(i, column);
                    }
                }
            }
        }

        /// <summary>
        /// Each data column refreshes its own variable state; this space keeps none of its own.
        /// </summary>
        public void RefreshVariableState()
        {
            foreach (DataColumn column in this.dataColumns)
            {
                column.RefreshVariableState();
            }
        }

        /// <summary>
        /// Checks only for the date time type, unlike GetIsTimeOnly and GetAllTimeDimensions, which
        /// accept any time dimension.
        /// </summary>
        public bool HasTimeRelation()
        {
            foreach (DimensionSpaceDef def in this.RefDimensions())
            {
                if (this.DataSpace.IsTimeDimension(def, TimeDimensionTypeEnum.DateTimeDimension))
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// True when every base dimension reference points to a time dimension. Base references to
        /// non-dimensions are ignored, and a space with no such references also gives true.
        /// </summary>
        internal bool GetIsTimeOnly()
        {
            foreach (ReferenceColumn column in this.refColumns)
            {
                if (column.IsBaseReference)
                {
                    DimensionSpaceDef refObject = column.RefObject as DimensionSpaceDef;
                    if ((refObject != null) && !this.DataSpace.IsTimeDimension(refObject, TimeDimensionTypeEnum.AnyTimeDimension))
                    {
                        return false;
                    }
                }
            }
            return true;
        }
    }
}
