/*
 * A modal WinForms dialog that builds one DataSpaceValue: a measure, one of its columns, an
 * aggregation, a format string and optional filters, with a live preview of the result. Choices
 * cascade: picking a measure refills the column list and resets the filter control, and picking a
 * column refills the aggregation and format lists according to the column's data type. Each
 * handler ends in ApplyDisplay, which rebuilds a DataSpaceValue through the Selection getter and
 * asks DataSpaceOperation for its text. The measure and column handlers also call ApplyActionState
 * to gate OK. Assigning Selection replays this cascade in order, and the data space given to the
 * constructor is used by every later lookup.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.Reflection;

using CyraVex.Types;
using CyraVex.Resources;
using CyraVex.Document.Template.Dashboard.Enums.Data;
using CyraVex.DataEngine;
using CyraVex.Document.Template.Dashboard.Data.Def;
using CyraVex.Document.Template.Dashboard.Util;

namespace CyraVex.Document.Template.Dashboard.Data.Design.Forms
{
    using DataSpace = CyraVex.DataEngine.DataSpace;
    public class DataSpaceValueDialog : Form, ILocalizable
    {
        /// <summary>
        /// Read only inside the measure handler, so it must be set before a measure is picked (also
        /// through Selection) to affect the column list.
        /// </summary>
        private bool editableOnly;
        private AggregationType defaultAggregation;
        /// <summary>
        /// May be null. SetSelection then skips all measure, column, aggregation and format
        /// matching, and the handlers pass it unchanged to DataSpaceOperation.
        /// </summary>
        private DataSpace dataSpace;

        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.ComboBox cbFormat;
        private System.Windows.Forms.Label lFormat;
        private System.Windows.Forms.Label lInfo;
        private System.Windows.Forms.Label lValue;
        private System.Windows.Forms.Label lAgregation;
        private System.Windows.Forms.ComboBox cbAggregation;
        private System.Windows.Forms.Label lMeasure;
        private System.Windows.Forms.Label lColumn;
        private System.Windows.Forms.Button bCancel;
        private System.Windows.Forms.Button bOk;
        private System.Windows.Forms.ComboBox cbColumn;
        /// <summary>
        /// Its Selection becomes the Selections of every DataSpaceValue built by GetSelection. It
        /// is re-initialized with the measure space on each measure change.
        /// </summary>
        private DataSpaceFilterControl cSelection;
        private System.Windows.Forms.ComboBox cbMeasure;
        private GroupBox gbFilter;

        /// <summary>
        /// Wraps an AggregationType so the combo shows its localized name, looked up under
        /// "Enums.Data.AggregationType." plus the enum name.
        /// </summary>
        internal class AggregationComboItem
        {
            private AggregationType aggregation;

            public AggregationType Aggregation
            {
                get { return aggregation; }
            }

            public AggregationComboItem(AggregationType aggregation)
            {
                this.aggregation = aggregation;
            }

            public override string ToString()
            {
                // The text is looked up on each ToString call and not cached.
                return CyraVex.Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), "Enums.Data.AggregationType." + aggregation.ToString());
            }
        }

        /// <summary>
        /// Reading builds a new DataSpaceValue from the current controls each time. Writing goes
        /// through SetSelection and refreshes the OK state and preview.
        /// </summary>
        public DataSpaceValue Selection
        {
            // Each read allocates a new object, so ApplyDisplay always previews the controls as
            // they are at that moment.
            get { return GetSelection(); }
            // Assigning null skips all matching but still refreshes the OK state and the preview.
            set { SetSelection(value); }
        }

        /// <summary>
        /// Format editing is enabled only when both the label and the combo are enabled.
        /// </summary>
        public bool FormatEnabled
        {
            get { return this.cbFormat.Enabled && this.lFormat.Enabled; }
            set 
            { 
                // The column handler re-enables cbFormat only while lFormat is enabled, so lFormat
                // acts as the master switch. A string column can turn cbFormat off alone, and the
                // getter then reads false.
                this.lFormat.Enabled = value;
                this.cbFormat.Enabled = value;
            }
        }

        public bool EditableOnly
        {
            get { return editableOnly; }
            set { editableOnly = value; }
        }

        public AggregationType DefaultAggregation
        {
            get { return defaultAggregation; }
            set { defaultAggregation = value; }
        }

        /// <summary>
        /// SetDataSpace only fills the measure list and selects nothing, so no column, aggregation
        /// or format is set until a measure is chosen.
        /// </summary>
        public DataSpaceValueDialog(DataSpace dataSpace)
        {
            // Must run first, because Localize and the property setters below touch the designer
            // controls.
            InitializeComponent();
            Localize();

            this.FormatEnabled = true;
            this.EditableOnly = false;
            this.DefaultAggregation = AggregationType.None;
            SetDataSpace(dataSpace);
        }

        #region ILocalizable Members

        /// <summary>
        /// Every caption is read by key from the executing assembly's resources and replaces the
        /// placeholder text set in InitializeComponent.
        /// </summary>
        public void Localize()
        {
            Text = CyraVex.Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), "Form.DataSpaceValueDialog");
            lMeasure.Text = CyraVex.Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), "Form.DataSpaceValueDialog.Measure");
            lColumn.Text = CyraVex.Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), "Form.DataSpaceValueDialog.Column");
            this.gbFilter.Text = CyraVex.Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), "Form.DataSpaceValueDialog.Filter");
            lAgregation.Text = CyraVex.Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), "Form.DataSpaceValueDialog.Aggregation");
            lFormat.Text = CyraVex.Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), "Form.DataSpaceValueDialog.Format");
            lInfo.Text = CyraVex.Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), "Form.DataSpaceValueDialog.Sample");
            bOk.Text = CyraVex.Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), "Form.Ok");
            bCancel.Text = CyraVex.Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), "Form.Cancel");
        }

        #endregion

        /// <summary>
        /// Only the first LoadedMeasures measures are listed. A null data space leaves the list
        /// empty, and SetSelection then applies only the filters.
        /// </summary>
        private void SetDataSpace(DataSpace dataSpace)
        {
            if (dataSpace != null)
            {
                // LoadedMeasures bounds the loop, not the length of Measures.
                for (int i = 0; i < dataSpace.LoadedMeasures; i++)
                {
                    // cbMeasure is Sorted, so the list follows the items' text rather than the
                    // data space order.
                    this.cbMeasure.Items.Add(DataSpaceMeasure.Create(dataSpace.Measures[i]));
                }
            }
            // Stored even when null. The handlers and ApplyDisplay read it later.
            this.dataSpace = dataSpace;
        }

        /// <summary>
        /// The format comes from Text rather than SelectedItem, so a typed format string counts.
        /// Column and Measure are null when nothing is picked.
        /// </summary>
        private DataSpaceValue GetSelection()
        {
            // Aggregation falls back to None when nothing is selected, for example before any
            // column is picked.
            return new DataSpaceValue
            {
                Aggregation = this.cbAggregation.SelectedItem != null ?
                    ((AggregationComboItem)this.cbAggregation.SelectedItem).Aggregation : AggregationType.None,
                Column = (DataSpaceColumn)this.cbColumn.SelectedItem,
                FormatString = this.cbFormat.Text,
                Measure = (DataSpaceMeasure)this.cbMeasure.SelectedItem,
                Selections = this.cSelection.Selection
            };
        }

        /// <summary>
        /// The order of the steps matters. Picking the measure refills cbColumn and clears the
        /// filters. Picking the column refills cbAggregation and cbFormat and selects format index
        /// 1. So the format text and the filters must be applied after both.
        /// </summary>
        private void SetSelection(DataSpaceValue selection)
        {
            if (selection != null)
            {
                if (dataSpace != null)
                {
                    if (selection.Measure != null)
                    {
                        // Matching is by Name, and the loop does not stop at the first hit, so
                        // with duplicate names the last one wins. With no match, the previous
                        // selection stays.
                        foreach (DataSpaceMeasure m in this.cbMeasure.Items)
                        {
                            // Selecting a different measure raises cbMeasure_SelectedIndexChanged
                            // at once, which refills cbColumn before the column loop below reads
                            // it.
                            if (m.Name == selection.Measure.Name)
                                this.cbMeasure.SelectedItem = m;
                        }
                    }

                    if (selection.Column != null)
                    {
                        foreach (DataSpaceColumn col in this.cbColumn.Items)
                        {
                            // A new column likewise runs the column handler, which refills the
                            // aggregation and format lists and selects the default aggregation.
                            // The loop below may then replace that choice.
                            if (col.Name == selection.Column.Name)
                                this.cbColumn.SelectedItem = col;
                        }
                    }

                    foreach (AggregationComboItem aggr in this.cbAggregation.Items)
                    {
                        // If the stored aggregation is not offered for this column type, whatever
                        // the column handler selected stays.
                        if (aggr.Aggregation == selection.Aggregation)
                            this.cbAggregation.SelectedItem = aggr;
                    }

                    // This replaces the format at index 1 that the column handler selected.
                    SetComboText(this.cbFormat, selection.FormatString);
                }

                // Filters go last because the measure change above resets them to null.
                this.cSelection.Selection = selection.Selections;
            }

            // Evaluated against the column finally chosen above.
            ApplyActionState();
            ApplyDisplay();
        }

        /// <summary>
        /// Items are taken out while Text is set so the string stays as free text and is not
        /// matched against the list. The items are then put back in their original order. With an
        /// empty list only Text is set.
        /// </summary>
        private void SetComboText(ComboBox box, string text)
        {
            object[] list = null; 
            if (box.Items.Count > 0)
            {
                list = new object[box.Items.Count];
                for (int i = 0; i < list.Length; i++)
                {
                    list[i] = box.Items[i];
                }
                box.Items.Clear();
            }
            box.Text = text;
            if (list != null)
            {
                box.Items.AddRange(list);
            }
        }

        /// <summary>
        /// Any exception while computing the preview is discarded, and lValue keeps its last text.
        /// A null result shows the localized Empty text.
        /// </summary>
        private void ApplyDisplay()
        {
            try
            {
                // Because Selection reads cbFormat.Text, a format string that is only partly typed
                // is previewed too.
                this.lValue.Text = DataSpaceOperation.GetValueString(dataSpace, this.Selection) ?? CyraVex.Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), "Form.DataSpaceValueDialog.Empty");
            }
            catch (Exception)
            {
            }
        }

        private void cbMeasure_SelectedIndexChanged(object sender, EventArgs e)
        {
            // With no measure selected, the column list and filters keep their contents, and only
            // OK state and preview refresh.
            if (this.cbMeasure.SelectedItem != null)
            {
                // Paired with EndUpdate below so the list is not repainted while it is refilled.
                this.cbColumn.BeginUpdate();
                // The old column is dropped, and nothing in the new list is selected, so OK is
                // disabled at the end of this handler until a column is picked. cbAggregation and
                // cbFormat are not touched and keep the previous column's entries.
                this.cbColumn.Items.Clear();

                DataSpaceMeasure msc = (DataSpaceMeasure)this.cbMeasure.SelectedItem;
                // Looked up by measure name. The returned space feeds both the column list and the
                // filter control.
                CyraVex.DataEngine.MeasureSpace space = DataSpaceOperation.GetMeasureSpace(dataSpace, msc.Name);
                // LoadedColumns bounds the loop, not the length of Columns.
                for (int i = 0; i < space.LoadedColumns; i++)
                {
                    ColumnBase col = space.Columns[i];
                    // A column with any System flag bit set is never offered.
                    if (((int)col.Type & (int)ColumnBase.ColumnType.isAgregate) <= 0)
                    {
                        // EditableOnly restricts the list to Date, Text and Number columns without
                        // the ReadOnly flag.
                        if(editableOnly)
                        {
                            // With editableOnly set, a column is added only when its DataType is
                            // type_Double, type_String or type_Decimal. Other data types are left
                            // out.
                            if((col.DataType == ColumnBase.ColumnType.type_Double || 
                                col.DataType == ColumnBase.ColumnType.type_String ||
                                col.DataType == ColumnBase.ColumnType.type_Decimal) && 
                                ((int)col.Type & (int)ColumnBase.ColumnType.isAgregate) != (int)ColumnBase.ColumnType.isAgregate)
                                this.cbColumn.Items.Add(DataSpaceColumn.Create(col));
                        }
                        else
                        {
                            // Without editableOnly, every column that passed the isAgregate test
                            // is added, and the Sorted list orders them by text.
                            this.cbColumn.Items.Add(DataSpaceColumn.Create(col));
                        }
                    }
                }
                
                this.cbColumn.EndUpdate();

                // The filter control is rebuilt for the new space and its selection is cleared on
                // every measure change.
                cSelection.Init(space);
                // This runs before ApplyDisplay below, so the preview never combines the new
                // measure with old filters.
                cSelection.Selection = null;
            }

            ApplyActionState();
            ApplyDisplay();
        }

        private void cbColumn_SelectedIndexChanged(object sender, EventArgs e)
        {
            // With no column selected, the aggregation and format lists are left as they are.
            if (this.cbColumn.SelectedItem != null)
            {
                this.cbAggregation.BeginUpdate();
                this.cbFormat.BeginUpdate();

                this.cbAggregation.Items.Clear();
                this.cbFormat.Items.Clear();

                DataSpaceColumn col = (DataSpaceColumn)cbColumn.SelectedItem;
                // The lookup receives only the data space and the column name, not the selected
                // measure.
                ColumnBase colBase = DataSpaceOperation.GetColumnBase(dataSpace, col.Name);
                // This one type chooses both the aggregation list and the format list below.
                DataSpaceOperation.ColumnType type = DataSpaceOperation.GetDataType(colBase);

                switch (type)
                {
                    // Number columns get ten choices, including Sum, Average, ExpectedValue,
                    // StandardDeviation and External.
                    case DataSpaceOperation.ColumnType.Number:
                        this.cbAggregation.Items.Add(new AggregationComboItem(AggregationType.None));
                        this.cbAggregation.Items.Add(new AggregationComboItem(AggregationType.Sum));
                        this.cbAggregation.Items.Add(new AggregationComboItem(AggregationType.Average));
                        this.cbAggregation.Items.Add(new AggregationComboItem(AggregationType.Count));
                        this.cbAggregation.Items.Add(new AggregationComboItem(AggregationType.CountNotNull));
                        this.cbAggregation.Items.Add(new AggregationComboItem(AggregationType.Minimum));
                        this.cbAggregation.Items.Add(new AggregationComboItem(AggregationType.Maximum));
                        this.cbAggregation.Items.Add(new AggregationComboItem(AggregationType.ExpectedValue));
                        this.cbAggregation.Items.Add(new AggregationComboItem(AggregationType.StandardDeviation));
                        this.cbAggregation.Items.Add(new AggregationComboItem(AggregationType.External));
                        break;

                    // Any other type gets five choices: None, Count, CountNotNull, Minimum and
                    // Maximum.
                    default:
                        this.cbAggregation.Items.Add(new AggregationComboItem(AggregationType.None));
                        this.cbAggregation.Items.Add(new AggregationComboItem(AggregationType.Count));
                        this.cbAggregation.Items.Add(new AggregationComboItem(AggregationType.CountNotNull));
                        this.cbAggregation.Items.Add(new AggregationComboItem(AggregationType.Minimum));
                        this.cbAggregation.Items.Add(new AggregationComboItem(AggregationType.Maximum));
                        break;
                }

                // The default aggregation is selected only if this column type offers it. For
                // example, Sum on a text column leaves nothing selected, and GetSelection then
                // reports None. DefaultAggregation is read only here, so changing it affects later
                // column picks only.
                for (int i = 0; i < this.cbAggregation.Items.Count; i++)
                {
                    // Each list holds distinct values, so at most one index matches. For example,
                    // a default of Count selects index 1 on a text column and index 3 on a number
                    // column.
                    if (((AggregationComboItem)this.cbAggregation.Items[i]).Aggregation == defaultAggregation)
                    {
                        // BeginUpdate only holds painting, so this still raises
                        // cbAggregation_SelectedIndexChanged and refreshes the preview.
                        this.cbAggregation.SelectedIndex = i;
                    }
                }

                this.cbAggregation.EndUpdate();

                // Types other than Date, Number and String leave cbFormat empty and its Enabled
                // state unchanged.
                switch (type)
                {
                    case DataSpaceOperation.ColumnType.Date:
                        this.cbFormat.Items.AddRange(CyraVex.Types.Format.DefaultFormat.GetDateTimeFormatArray());
                        // Index 1 needs at least two entries in the default format array;
                        // otherwise setting SelectedIndex throws.
                        this.cbFormat.SelectedIndex = 1;
                        // Re-enabled only while lFormat is enabled, so FormatEnabled = false keeps
                        // formatting off for every column.
                        if (this.lFormat.Enabled) this.cbFormat.Enabled = true;
                        break;
                    case DataSpaceOperation.ColumnType.Number:
                        this.cbFormat.Items.AddRange(CyraVex.Types.Format.DefaultFormat.GetNumberFormatArray());
                        this.cbFormat.SelectedIndex = 1;
                        if (this.lFormat.Enabled) this.cbFormat.Enabled = true;
                        break;
                    // String columns get no format entries, and the format box is disabled.
                    case DataSpaceOperation.ColumnType.String:
                        // cbFormat stays disabled until a Date or Number column is picked while
                        // lFormat is enabled.
                        this.cbFormat.Enabled = false;
                        break;
                }

                this.cbFormat.EndUpdate();
            }

            // A column is now selected, so OK becomes enabled here.
            ApplyActionState();
            ApplyDisplay();
        }

        private void cSelection_OnSelectionChanged(object sender)
        {
            // Filter changes affect only the preview. The OK state depends on the column alone.
            ApplyDisplay();
        }

        private void cbAggregation_SelectedIndexChanged(object sender, EventArgs e)
        {
            ApplyDisplay();
        }

        private void cbFormat_SelectedIndexChanged(object sender, EventArgs e)
        {
            ApplyDisplay();
        }

        /// <summary>
        /// TextUpdate covers typed edits. SelectedIndexChanged fires only for picks from the list.
        /// </summary>
        private void cbFormat_TextUpdate(object sender, EventArgs e)
        {
            ApplyDisplay();
        }

        private void bOk_Click(object sender, EventArgs e)
        {
            // bOk has no DialogResult in the designer, so this assignment is what closes the modal
            // dialog with OK.
            this.DialogResult = DialogResult.OK;
        }

        private void bCancel_Click(object sender, EventArgs e)
        {
            // Matches the DialogResult that the designer already assigns to bCancel.
            this.DialogResult = DialogResult.Cancel;
        }

        /// <summary>
        /// OK needs a chosen column. It starts disabled in the designer and is updated after every
        /// measure, column or selection change.
        /// </summary>
        private void ApplyActionState()
        {
            // Measure, aggregation, format and filters are not required. A column can only be
            // chosen after a measure has filled the list.
            this.bOk.Enabled = this.cbColumn.SelectedItem != null;
        }

        protected override void Dispose(bool disposing)
        {
            // Designer components are released only on an explicit dispose. base.Dispose then
            // disposes the child controls.
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code
        
        /// <summary>
        /// Designer layout. cbMeasure, cbColumn and cbAggregation use DropDownList, so they accept
        /// only list picks, while cbFormat keeps the editable style whose Text GetSelection reads.
        /// cbMeasure and cbColumn are Sorted, and bOk starts disabled.
        /// </summary>
        private void InitializeComponent()
        {
            this.cbFormat = new ComboBox();
            this.lFormat = new Label();
            this.lInfo = new Label();
            this.lValue = new Label();
            this.lAgregation = new Label();
            this.cbAggregation = new ComboBox();
            this.lMeasure = new Label();
            this.lColumn = new Label();
            this.cbColumn = new ComboBox();
            this.bOk = new Button();
            this.bCancel = new Button();
            this.cbMeasure = new ComboBox();
            this.gbFilter = new GroupBox();
            this.cSelection = new DataSpaceFilterControl();
            this.gbFilter.SuspendLayout();
            this.SuspendLayout();
            // 
            // cbFormat
            // 
            this.cbFormat.Anchor = (System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right));
            this.cbFormat.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(238)));
            this.cbFormat.FormattingEnabled = true;
            this.cbFormat.Location = new System.Drawing.Point(147, 332);
            this.cbFormat.Margin = new System.Windows.Forms.Padding(3, 6, 3, 3);
            this.cbFormat.Name = "cbFormat";
            this.cbFormat.Size = new System.Drawing.Size(408, 21);
            this.cbFormat.TabIndex = 10;
            this.cbFormat.SelectedIndexChanged += new System.EventHandler(this.cbFormat_SelectedIndexChanged);
            this.cbFormat.TextUpdate += new System.EventHandler(this.cbFormat_TextUpdate);
            // 
            // lFormat
            // 
            this.lFormat.Anchor = (System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left);
            this.lFormat.AutoSize = true;
            this.lFormat.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(238)));
            this.lFormat.Location = new System.Drawing.Point(15, 335);
            this.lFormat.Margin = new System.Windows.Forms.Padding(3);
            this.lFormat.Name = "lFormat";
            this.lFormat.Size = new System.Drawing.Size(42, 13);
            this.lFormat.TabIndex = 8;
            this.lFormat.Text = "Format:";
            this.lFormat.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // lInfo
            // 
            this.lInfo.Anchor = (System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left);
            this.lInfo.AutoSize = true;
            this.lInfo.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(238)));
            this.lInfo.Location = new System.Drawing.Point(15, 360);
            this.lInfo.Margin = new System.Windows.Forms.Padding(3);
            this.lInfo.Name = "lInfo";
            this.lInfo.Size = new System.Drawing.Size(49, 13);
            this.lInfo.TabIndex = 10;
            this.lInfo.Text = "Podgląd:";
            this.lInfo.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // lValue
            // 
            this.lValue.Anchor = (System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right));
            this.lValue.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(238)));
            this.lValue.Location = new System.Drawing.Point(147, 356);
            this.lValue.Margin = new System.Windows.Forms.Padding(3, 6, 3, 3);
            this.lValue.Name = "lValue";
            this.lValue.Size = new System.Drawing.Size(408, 21);
            this.lValue.TabIndex = 11;
            this.lValue.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // lAgregation
            // 
            this.lAgregation.Anchor = (System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left);
            this.lAgregation.AutoSize = true;
            this.lAgregation.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(238)));
            this.lAgregation.Location = new System.Drawing.Point(15, 311);
            this.lAgregation.Margin = new System.Windows.Forms.Padding(3);
            this.lAgregation.Name = "lAgregation";
            this.lAgregation.Size = new System.Drawing.Size(58, 13);
            this.lAgregation.TabIndex = 12;
            this.lAgregation.Text = "Agregacja:";
            this.lAgregation.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // cbAggregation
            // 
            this.cbAggregation.Anchor = (System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right));
            this.cbAggregation.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbAggregation.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(238)));
            this.cbAggregation.FormattingEnabled = true;
            this.cbAggregation.Location = new System.Drawing.Point(147, 308);
            this.cbAggregation.Margin = new System.Windows.Forms.Padding(3, 6, 3, 3);
            this.cbAggregation.Name = "cbAggregation";
            this.cbAggregation.Size = new System.Drawing.Size(408, 21);
            this.cbAggregation.TabIndex = 11;
            this.cbAggregation.SelectedIndexChanged += new System.EventHandler(this.cbAggregation_SelectedIndexChanged);
            // 
            // lMeasure
            // 
            this.lMeasure.AutoSize = true;
            this.lMeasure.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(238)));
            this.lMeasure.Location = new System.Drawing.Point(12, 15);
            this.lMeasure.Margin = new System.Windows.Forms.Padding(3, 6, 3, 0);
            this.lMeasure.Name = "lMeasure";
            this.lMeasure.Size = new System.Drawing.Size(59, 13);
            this.lMeasure.TabIndex = 13;
            this.lMeasure.Text = "Przestrzeń:";
            this.lMeasure.TextAlign = System.Drawing.ContentAlignment.BottomLeft;
            // 
            // lColumn
            // 
            this.lColumn.AutoSize = true;
            this.lColumn.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(238)));
            this.lColumn.Location = new System.Drawing.Point(12, 39);
            this.lColumn.Margin = new System.Windows.Forms.Padding(3, 6, 3, 0);
            this.lColumn.Name = "lColumn";
            this.lColumn.Size = new System.Drawing.Size(51, 13);
            this.lColumn.TabIndex = 13;
            this.lColumn.Text = "Kolumna:";
            this.lColumn.TextAlign = System.Drawing.ContentAlignment.BottomLeft;
            // 
            // cbColumn
            // 
            this.cbColumn.Anchor = (System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right));
            this.cbColumn.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbColumn.FormattingEnabled = true;
            this.cbColumn.Location = new System.Drawing.Point(147, 36);
            this.cbColumn.Margin = new System.Windows.Forms.Padding(3, 0, 3, 3);
            this.cbColumn.Name = "cbColumn";
            this.cbColumn.Size = new System.Drawing.Size(408, 21);
            this.cbColumn.Sorted = true;
            this.cbColumn.TabIndex = 21;
            this.cbColumn.SelectedIndexChanged += new System.EventHandler(this.cbColumn_SelectedIndexChanged);
            // 
            // bOk
            // 
            this.bOk.Anchor = (System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right);
            this.bOk.Enabled = false;
            this.bOk.Location = new System.Drawing.Point(402, 386);
            this.bOk.Margin = new System.Windows.Forms.Padding(3, 6, 3, 6);
            this.bOk.Name = "bOk";
            this.bOk.Size = new System.Drawing.Size(75, 23);
            this.bOk.TabIndex = 0;
            this.bOk.Text = "Ok";
            this.bOk.UseVisualStyleBackColor = true;
            this.bOk.Click += new System.EventHandler(this.bOk_Click);
            // 
            // bCancel
            // 
            this.bCancel.Anchor = (System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right);
            this.bCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.bCancel.Location = new System.Drawing.Point(483, 386);
            this.bCancel.Margin = new System.Windows.Forms.Padding(3, 6, 6, 6);
            this.bCancel.Name = "bCancel";
            this.bCancel.Size = new System.Drawing.Size(72, 23);
            this.bCancel.TabIndex = 1;
            this.bCancel.Text = "Anuluj";
            this.bCancel.UseVisualStyleBackColor = true;
            this.bCancel.Click += new System.EventHandler(this.bCancel_Click);
            // 
            // cbMeasure
            // 
            this.cbMeasure.Anchor = (System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right));
            this.cbMeasure.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbMeasure.FormattingEnabled = true;
            this.cbMeasure.Location = new System.Drawing.Point(147, 12);
            this.cbMeasure.Margin = new System.Windows.Forms.Padding(3, 0, 3, 3);
            this.cbMeasure.Name = "cbMeasure";
            this.cbMeasure.Size = new System.Drawing.Size(408, 21);
            this.cbMeasure.Sorted = true;
            this.cbMeasure.TabIndex = 18;
            this.cbMeasure.SelectedIndexChanged += new System.EventHandler(this.cbMeasure_SelectedIndexChanged);
            // 
            // gbFilter
            // 
            this.gbFilter.Anchor = (System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right));
            this.gbFilter.Controls.Add(this.cSelection);
            this.gbFilter.Location = new System.Drawing.Point(15, 63);
            this.gbFilter.Name = "gbFilter";
            this.gbFilter.Size = new System.Drawing.Size(540, 242);
            this.gbFilter.TabIndex = 24;
            this.gbFilter.TabStop = false;
            this.gbFilter.Text = "Filtrowanie (opcjonalne):";
            // 
            // cSelection
            // 
            this.cSelection.Dock = System.Windows.Forms.DockStyle.Fill;
            this.cSelection.IndexSelect = true;
            this.cSelection.Location = new System.Drawing.Point(3, 16);
            this.cSelection.MultiSelect = true;
            this.cSelection.Name = "cSelection";
            this.cSelection.Size = new System.Drawing.Size(534, 223);
            this.cSelection.TabIndex = 22;
            this.cSelection.OnSelectionChanged += new DataSpaceFilterControl.SelectionChanged(this.cSelection_OnSelectionChanged);
            // 
            // DataSpaceValueDialog
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.ClientSize = new System.Drawing.Size(569, 422);
            this.Controls.Add(this.gbFilter);
            this.Controls.Add(this.lValue);
            this.Controls.Add(this.lInfo);
            this.Controls.Add(this.cbFormat);
            this.Controls.Add(this.cbAggregation);
            this.Controls.Add(this.cbColumn);
            this.Controls.Add(this.cbMeasure);
            this.Controls.Add(this.lFormat);
            this.Controls.Add(this.lMeasure);
            this.Controls.Add(this.lColumn);
            this.Controls.Add(this.lAgregation);
            this.Controls.Add(this.bCancel);
            this.Controls.Add(this.bOk);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.MinimumSize = new System.Drawing.Size(585, 458);
            this.Name = "DataSpaceValueDialog";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
            this.Text = "DataSpaceValueDialog";
            this.gbFilter.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();
        }
        
        #endregion
    }
}
