/*
 * Edits one report textbox through a tabbed modal form. The constructor stores the textbox,
 * layout, dataset name and owner element, reworks the navigation tab when the textbox sits in a
 * header or footer, and then calls LoadData to turn stored values into display text in the
 * controls. CheckedChanged handlers enable or disable dependent controls. The expression, format,
 * style, report-picker and parameter buttons open sub-dialogs whose results go into controls or
 * into working copies held by the form. When the form closes with OK, FormClosing checks the
 * normalized name, SaveData converts every control back into stored values on the textbox, and the
 * document's toggle items are refreshed last.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Reflection;
using System.Windows.Forms;
using CyraVex.Document.Template.RDLReport;
using CyraVex.Forms.Exceptions;
using CyraVex.Designer.RDLReport.Editors;
using CyraVex.Log;
using CyraVex.Objects;
using CyraVex.Designer.PlugIn;
using CyraVex.Designer.RDLReport.Element;
using CyraVex.OpenSave;
using CyraVex.Resources;

namespace CyraVex.Designer.RDLReport 
{
    /// <summary>
    /// Modal dialog that edits one report textbox. All tabs are filled from the textbox on open and
    /// written back only when the dialog closes with OK and a unique name.
    /// </summary>
    public class TextboxProperties : System.Windows.Forms.Form 
    {
        /// <summary>
        /// The textbox being edited. SaveData writes to this object directly, so every holder of
        /// the same reference sees the new values once the form closes with OK.
        /// </summary>
        private Textbox textbox;
        /// <summary>
        /// Non-null only when the owner element's Item is a Table. It supplies the hide-duplicates
        /// group choices, and it is passed, possibly null, to the sort target and sort scope
        /// lookups.
        /// </summary>
        private Table table;
        private Matrix matrix;
        /// <summary>
        /// Document source for every value/text conversion, field list, bookmark list, rename and
        /// name check. Most methods read it without a null check, so the four-argument constructor
        /// must have run before any handler fires.
        /// </summary>
        private ReportLayout reportLayout;
        /// <summary>
        /// The dataset name as passed in. It goes unchanged to the style form and the parameters
        /// editor, while every conversion in this form uses dataSetText instead.
        /// </summary>
        private string datasetName;
        /// <summary>
        /// Holds the document id string of the drill-through target, not its display name. Empty
        /// means no report is chosen, and SaveData then writes no drill-through action.
        /// </summary>
        private string DrillThroughReportIdStr = "";
        /// <summary>
        /// May be empty. In that case the interactive sort code takes its dataset from the sort
        /// target when loading, and from the chosen sort region when saving.
        /// </summary>
        private string dataSetText;
        /// <summary>
        /// Gates the repeat-with controls and the hide-duplicates option. LoadData and SaveData
        /// both test it, so the two always agree on which of the pair applies.
        /// </summary>
        private bool standAlone;
        /// <summary>
        /// Shared by every instance for the life of the process. It holds the folder of the report
        /// picked last, and -1 means none has been picked yet. The report picker opens in that
        /// folder when this textbox has no drill-through report.
        /// </summary>
        private static int lastFolderId=-1;
        /// <summary>
        /// A null value means SaveData leaves the textbox style object as it is. A non-null value
        /// means the style button was used at least once.
        /// </summary>
        private Style style = null;
        /// <summary>
        /// The parameters editor changes this very object, and SaveData assigns the same object to
        /// the drillthrough. Parameter edits made before a Cancel therefore never reach the
        /// textbox.
        /// </summary>
        private ParameterCollection drillThroughParameters = null;
        /// <summary>
        /// Stays null when the owner is null or is not a BaseElement. GetReferences walks its
        /// Parent chain, the constructor walks it to detect header or footer placement, and it is
        /// passed to the expression editors.
        /// </summary>
        private CyraVex.Designer.RDLReport.Element.BaseElement parent;

        #region Constructors
        /// <summary>
        /// Builds the controls and applies localized captions and icons. This constructor alone
        /// leaves textbox and reportLayout null, and almost every handler reads them, so the
        /// four-argument constructor is the one that makes the form usable.
        /// </summary>
        public TextboxProperties() 
        {
            // Has to run first, because both resource loaders assign Text and Image to controls
            // that it creates.
            InitializeComponent();
            LoadTextResources();
            LoadImageResources();
        }

        /// <summary>
        /// Chains to the parameterless constructor, so the controls exist and carry their captions
        /// before any field is set or LoadData runs.
        /// </summary>
        public TextboxProperties(Textbox tb, ReportLayout rtl, string DatasetName,object owner)
            : this()
        {
            textbox = tb;
            reportLayout = rtl;

            datasetName = DatasetName;
            // The display form of the dataset name, used for every value-to-text conversion in
            // both directions.
            dataSetText = reportLayout.Document.ConvertDataSetName2Text(datasetName);

            // A null owner means a stand-alone item. A non-null owner that is not a BaseElement
            // leaves parent null, yet the item is not treated as stand-alone.
            standAlone = (owner == null);
            parent = owner as CyraVex.Designer.RDLReport.Element.BaseElement;
            if (parent != null)
            {
                // Each of these stays null unless the owner's Item is of that type. Only table is
                // read later, by the hide-duplicates and interactive sort code.
                table = parent.Item as Table;
                matrix = parent.Item as Matrix;
            }
            //Visibility. tpVisibility
            CyraVex.Designer.RDLReport.Element.BaseElement b = parent;
            while ((b != null) && (!(b is HeaderElement)) && (!(b is FooterElement))) b = b.Parent;
            // Inside a header or footer, the document map label and bookmark id controls are
            // hidden and the hyperlink group moves to the top. Their combo boxes still load and
            // save the existing values.
            if ((b is FooterElement) || (b is HeaderElement))
            {
                lblNavigationDocumentMapLabel.Visible = false;
                cbNavigationDocumentMapLabel.Visible = false;
                btnNavigationDocumentMapLabel.Visible = false;

                lblBookmarkId.Visible = false;
                cbNavigationBookmarkId.Visible = false;
                btnNavigationBookmarkId.Visible = false;

                // Places the hyperlink group at the top left of the tab, into the space left by
                // the hidden label and bookmark rows. Its layout position is otherwise (10, 109).
                gbNavigationHyperlinkAction.Location = new Point(10, 10);
            }
            // Must run after the fields and control visibility above are set, because loading
            // reads all of them.
            LoadData();
            // Gives focus to the value box, which LoadData has just filled.
            this.cbGeneralValue.Select();
        }
        #endregion

        #region Events

        private void btnFormatFormatCode_Click(object sender, EventArgs e)
        {
            // Uses the language of the textbox's current style, not the copy edited through the
            // style button.
            FormatProperties form = new FormatProperties(textbox.Style.Language, this.tbFormatFormatCode.Text);
            // Only an OK result replaces the box text. The format string is converted to a stored
            // value later, in SaveData.
            if (form.ShowDialog() == DialogResult.OK)
            {
                tbFormatFormatCode.Text = form.Format;
            }
        }

        private void btnInteractiveSortExpression_Click(object sender, EventArgs e)
        {
            // The sort expression box is edited like the other combo boxes. Its text is converted
            // with the sort dataset only when the form saves.
            EditComboBoxExpression(cbInteractiveSortExpression);
        }

        private void btnGeneralTooltip_Click(object sender, EventArgs e)
        {
            this.EditTextBoxExpression(this.tbGeneralTooltip);
        }

        private void btnGeneralValue_Click(object sender, EventArgs e)
        {
            this.EditComboBoxExpression(this.cbGeneralValue);
        }

        private void btnGeneralValueStyle_Click(object sender, EventArgs e)
        {
            // The first click copies the textbox's style. Later clicks reuse that copy, so edits
            // accumulate, and the copy replaces the textbox style only in SaveData.
            if (style == null)
            {
                style = new Style();
                StyleElement.CopyStyle(style, textbox.Style);
            }
            // Limits the style form to the font, border, fill and image tabs, with the
            // WithoutGradient flag. The layout and stored dataset name go along for its expression
            // editing.
            StyleProperties styleForm = new StyleProperties(style, StylePropertiesTabsEn.Font | StylePropertiesTabsEn.Border | StylePropertiesTabsEn.Fill | StylePropertiesTabsEn.Image | StylePropertiesTabsEn.WithoutGradient, reportLayout, datasetName);
            // The dialog result is not checked here. Any change to the copy is made by the style
            // form itself.
            styleForm.ShowDialog();
        }

        private void btnNavigationBookmarkId_Click(object sender, EventArgs e)
        {
            this.EditComboBoxExpression(this.cbNavigationBookmarkId);
        }

        private void btnNavigationDocumentMapLabel_Click(object sender, EventArgs e)
        {
            this.EditComboBoxExpression(this.cbNavigationDocumentMapLabel);
        }

        private void btnNavigationGoToBookmark_Click(object sender, EventArgs e)
        {
            this.EditComboBoxExpression(this.cbNavigationGoToBookmark);
        }

        private void btnNavigationGoToHyperlink_Click(object sender, EventArgs e)
        {
            this.EditComboBoxExpression(this.cbNavigationGoToHyperlink);
        }

        private void btnNavigationGoToReportExpression_Click(object sender, EventArgs e)
        {
            // A report already chosen opens the picker at its folder with it selected. Otherwise
            // the picker opens at the last folder used in any instance.
            string reportStr=DrillThroughReportIdStr;
            // The picker uses the plug-in client. It is set to open a single item, and its file
            // groups are report templates and folders.
            OpenSaveDialog dlg = new OpenSaveDialog(CyraVex.Designer.PlugIn.Context.Client);
            dlg.Mode = OpenSaveDialog.DialogMode.Open;
            dlg.MultiSelect = false;
            dlg.SetFileGroups(new CyraVexDocument.DocumentType[] { CyraVexDocument.DocumentType.RDLReportTemplate, CyraVexDocument.DocumentType.Folder, CyraVexDocument.DocumentType.Folder });
            
            if(!String.IsNullOrEmpty(reportStr))
            {
                // A null result leaves the picker at its default folder and selects nothing. The
                // lookup flags are the same as those used by the other document lookups in this
                // form.
                CyraVexDocument doc = CyraVexDocument.GetDocument(CyraVex.Designer.PlugIn.Context.Client.Connection,reportStr,false,true,false);
                if (doc != null)
                {
                    // Opens in the folder that holds the current report and preselects that
                    // report, so confirming without a change keeps the same id.
                    dlg.SetCurrentFolder(doc.ParentId);
                    dlg.SelectFile(doc.Id);
                }
            }
            else if(lastFolderId!=-1)
            {
                dlg.SetCurrentFolder(lastFolderId);
            }
            if (dlg.ShowDialog() == DialogResult.OK)
            {
                // LoadContent is on only while the chosen item is fetched, and is switched off
                // again straight after.
                dlg.LoadContent = true;
                CyraVexDocument selectedItem = dlg.SelectedItems[0];
                dlg.LoadContent = false;
                // The box shows the document name, while the field keeps the id that SaveData
                // writes as the drill-through report name.
                tbNavigationGoToReport.Text = selectedItem.Name;
                DrillThroughReportIdStr = selectedItem.IdStr;
                // Remembered statically so the next dialog opens in the same folder.
                lastFolderId = selectedItem.ParentId;
            }
            // Runs after the picker closes, whether or not a report was chosen.
            dlg.Dispose();
        }

        /// <summary>
        /// Lists the target report's parameters, leaving out the client and user parameters, which
        /// are not offered for editing. A load failure is shown, and the editor still opens with
        /// whatever names were collected, possibly none.
        /// </summary>
        private void btnNavigationGoToReportParameters_Click(object sender, EventArgs e)
        {
            CyraVexDocument reportDoc = null;
            List<string> reportParameters = new List<string>();
            string report = DrillThroughReportIdStr;
            try
            {
                if (!String.IsNullOrEmpty(report))
                {
                    // No id means no lookup, and the editor below opens with an empty name list.
                    reportDoc = CyraVexDocument.GetDocument(CyraVex.Designer.PlugIn.Context.Client.Connection, report, false, true, false);

                    // Only a report template is parsed. A folder or any other document type adds
                    // no names.
                    if ((reportDoc != null) && (reportDoc.Type == CyraVexDocument.DocumentType.RDLReportTemplate))
                    {
                        System.IO.MemoryStream stream = new System.IO.MemoryStream(reportDoc.Content);
                        // The document content is parsed into a throwaway layout only to read its
                        // parameter list. Nothing from it is kept on this form.
                        ReportDocumentLayout reportLayoutTmp = new ReportDocumentLayout(stream, CyraVex.Designer.PlugIn.Context.Client);
                        // The stream is closed right after construction, so the layout must have
                        // read everything it needs by then.
                        stream.Close();

                        if (reportLayoutTmp.Report.ReportParameters != null)
                            foreach (ReportParameter p in reportLayoutTmp.Report.ReportParameters)
                            {
                                // For example, a report with parameters Year, the client parameter
                                // and Region yields the list Year, Region, in the report's own
                                // order.
                                if ((p.Name != ReportDocumentLayout.CyraVexClientParameterName) &&
                                    (p.Name != ReportDocumentLayout.CyraVexUserParameterName))
                                    reportParameters.Add(p.Name);
                            }
                    }
                }
            }
            catch (Exception ex)
            {
                // Parsing or lookup errors are logged and shown, and the list keeps any names
                // gathered before the failure.
                DisplayError(ex);
            }
            
            // The editor receives drillThroughParameters itself. Its changes reach the textbox
            // only through SaveData.
            GoToReportParametersEditor form = new GoToReportParametersEditor(drillThroughParameters,reportParameters, reportLayout, datasetName);
            // The dialog result is not checked here, so the collection keeps whatever the editor
            // left in it, whichever way the editor closes.
            form.ShowDialog();
        }

        private void btnVisibilityExpression_Click(object sender, EventArgs e)
        {
            this.EditTextBoxExpression(this.tbVisibilityExpression);
        }

        private void btnVisibilityImageExpression_Click(object sender, EventArgs e)
        {
            this.EditTextBoxExpression(this.tbVisibilityImageExpression);
        }

        /// <summary>
        /// Checked raises this event only when its value changes. For that reason LoadData also
        /// sets the containing-group controls directly rather than relying on this handler.
        /// </summary>
        private void cbGeneralHideDuplicates_CheckedChanged(object sender, EventArgs e)
        {
            this.lblGeneralContainingGroup.Enabled = this.cbGeneralHideDuplicates.Checked;
            this.cbGeneralContainingGroup.Enabled = this.cbGeneralHideDuplicates.Checked;
        }

        /// <summary>
        /// Only the region box follows the check box. Both are hidden in the layout, and LoadData
        /// disables both for items that are not stand-alone.
        /// </summary>
        private void cbGeneralRepeat_CheckedChanged(object sender, EventArgs e)
        {
            this.cbGeneralDataRegion.Enabled = this.cbGeneralRepeat.Checked;
        }

        /// <summary>
        /// Enables or disables everything else on the sort tab. The two group boxes carry their
        /// radio buttons and region boxes with them, while those inner boxes are further gated by
        /// their own radio buttons.
        /// </summary>
        private void cbInteractiveSortAdd_CheckedChanged(object sender, EventArgs e)
        {
            this.lblInteractiveSortExpression.Enabled = this.cbInteractiveSortAdd.Checked;
            this.cbInteractiveSortExpression.Enabled = this.cbInteractiveSortAdd.Checked;
            this.btnInteractiveSortExpression.Enabled = this.cbInteractiveSortAdd.Checked;
            this.gbInteractiveSortDataRegion.Enabled = this.cbInteractiveSortAdd.Checked;
            this.gbInteractiveSortDetailScope.Enabled = this.cbInteractiveSortAdd.Checked;
        }

        /// <summary>
        /// SaveData ignores the report item text while this box is unchecked, so disabling the box
        /// here matches what gets saved.
        /// </summary>
        private void cbVisibilityCanBeToggled_CheckedChanged(object sender, EventArgs e)
        {
            this.lblVisibilityReportItem.Enabled = this.cbVisibilityCanBeToggled.Checked;
            this.cbVisibilityReportItem.Enabled = this.cbVisibilityCanBeToggled.Checked;
        }

        /// <summary>
        /// Logs the exception as fatal and shows its full text, stack trace included.
        /// </summary>
        private void DisplayError(Exception e)
        {
            Logger.Fatal(e);
            // The message box uses the form's caption as its title and shows only an OK button.
            MessageBox.Show(e.ToString(), this.Text, MessageBoxButtons.OK, MessageBoxIcon.Hand);
        }

        /// <summary>
        /// Collects the names of other textboxes the expression editor may reference. The textbox
        /// itself is always left out, and the scope depends on the parent kind. Header, body and
        /// footer give their direct children. A table gives its own children plus its parent's
        /// children. A list or rectangle gives its children and every ancestor's children up to the
        /// root, but nothing at all if any ancestor is a matrix. Any other parent, including none,
        /// gives an empty list.
        /// </summary>
        private List<string> GetReferences()
        {
            List<string> References = new List<string>();
            if (parent is HeaderElement || parent is BodyElement || parent is FooterElement)
            {
                foreach (CyraVex.Designer.RDLReport.Element.BaseElement be in parent.Childs)
                {
                    if (be is TextBoxElement)
                    {
                        // Names are compared as exact strings, so any element whose name equals
                        // this textbox's name is left out as well.
                        if (be.Name != textbox.Name)
                            References.Add(be.Name);
                    }
                }
            }

            if (parent is TableElement)
            {
                foreach (CyraVex.Designer.RDLReport.Element.BaseElement be in parent.Childs)
                {
                    if (be is TextBoxElement)
                    {
                        if (be.Name != textbox.Name)
                            References.Add(be.Name);
                    }
                }

                // The table element's Parent is read without a check, so a table must have a
                // parent element here. Its siblings' textboxes follow the table's own in the list.
                foreach (CyraVex.Designer.RDLReport.Element.BaseElement be in parent.Parent.Childs)
                {
                    if (be is TextBoxElement)
                    {
                        if (be.Name != textbox.Name)
                            References.Add(be.Name);
                    }
                }
            }

            if (parent is ListElement || parent is RectangleElement)
            {
                // Walks from parent up to the root. Finding a MatrixElement anywhere on the way
                // stops every name from being added.
                bool containsByMatrix = false;
                CyraVex.Designer.RDLReport.Element.BaseElement b = parent;
                while (b != null)
                {
                    if (b is MatrixElement)
                    {
                        containsByMatrix = true;
                        break;
                    }
                    b = b.Parent;
                }
                if (!containsByMatrix)
                {
                    foreach (CyraVex.Designer.RDLReport.Element.BaseElement be in parent.Childs)
                    {
                        if (be is TextBoxElement)
                        {
                            if (be.Name != textbox.Name)
                                References.Add(be.Name);
                        }
                    }

                    // Example: a rectangle in a list in the body yields the rectangle's textboxes,
                    // then the list's, then the body's, then those of each element above, in that
                    // order.
                    b = parent.Parent;
                    while (b != null)
                    {
                        foreach (CyraVex.Designer.RDLReport.Element.BaseElement be in b.Childs)
                        {
                            if (be is TextBoxElement)
                            {
                                if (be.Name != textbox.Name)
                                    References.Add(be.Name);
                            }
                        }

                        b = b.Parent;
                    }
                }
            }

            return References;
        }

        #region Common Utilities
        /// <summary>
        /// An empty field opens the editor with "= ". A result that is only "=" after trimming,
        /// e.g. " = ", is stored as an empty field so a bare equals sign is never kept.
        /// </summary>
        private void EditComboBoxExpression(ComboBox cb)
        {
            EditExpression dlg = new EditExpression();

            if (String.IsNullOrEmpty(cb.Text))
                dlg.InitialValue = "= ";
            else
                dlg.InitialValue = cb.Text;

            // The editor gets the report, the dataset display text, textbox values and reference
            // names, and it opens on the current box text.
            dlg.Report = (reportLayout != null) ? reportLayout.Document.Report : null;
            dlg.ConstList= null;
            dlg.DataSetText = dataSetText;
            // Textbox values come from the document and are filtered by the dataset text and the
            // owner element.
            dlg.TextBoxValues = reportLayout.Document.GetTextBoxValues(dlg.DataSetText,this.parent);
            // Recomputed on every call from the current element tree, so nothing is cached between
            // edits.
            dlg.References = GetReferences();

            // Only the combo box variant passes the parent element to the expression editor.
            dlg.ElementParent = parent;

            // Example: a result of "=" or " = " clears the box, while "=Fields!A.Value" is stored
            // exactly as returned, untrimmed.
            if (dlg.ShowDialog() == DialogResult.OK)
                cb.Text = (dlg.Value.Trim() == "=") ? "" : dlg.Value;
        }

        /// <summary>
        /// Mirrors EditComboBoxExpression for plain text boxes, with the same "= " start and
        /// bare-"=" rule, but never sets ElementParent on the editor.
        /// </summary>
        private void EditTextBoxExpression(TextBox tb)
        {
            EditExpression dlg = new EditExpression();
            
            if (String.IsNullOrEmpty(tb.Text))
                dlg.InitialValue = "= ";
            else
                dlg.InitialValue = tb.Text;

            dlg.Report = (reportLayout != null) ? reportLayout.Document.Report : null;
            dlg.ConstList = null;
            dlg.DataSetText = dataSetText;
            dlg.TextBoxValues = reportLayout.Document.GetTextBoxValues(dlg.DataSetText, this.parent);
            dlg.References = GetReferences();
            
            // A Cancel leaves the text box untouched. The result is converted to a stored value
            // only in SaveData.
            if (dlg.ShowDialog() == DialogResult.OK) 
                tb.Text = (dlg.Value.Trim()=="=") ? "" : dlg.Value;
        }
        #endregion


        /// <summary>
        /// Returns an empty string for an empty id or an unknown document, and the id itself for any
        /// lookup exception. Callers treat an empty name as "no report".
        /// </summary>
        private string GetNameOfDocument(string IdStr)
        {
            if (!String.IsNullOrEmpty(IdStr))
            {
                try
                {
                    // Uses the same lookup flags as the report picker and the parameter lookup in
                    // this form.
                    CyraVexDocument doc = CyraVexDocument.GetDocument(CyraVex.Designer.PlugIn.Context.Client.Connection, IdStr, false, true, false);
                    if (doc != null)
                        return doc.Name;
                }
                catch (Exception) { return IdStr; }
            }
            return "";
        }

        /// <summary>
        /// KeyPreview makes this fire for Return in any child control. Setting DialogResult closes
        /// the modal dialog, which runs the OK path in FormClosing.
        /// </summary>
        private void TextboxProperties_KeyUp(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Return)
            {
                e.Handled = true;
                e.SuppressKeyPress = true;
                // This takes the same close path as the OK button, so a duplicate name still keeps
                // the form open after Return.
                this.DialogResult = System.Windows.Forms.DialogResult.OK;
            }
        }

        #region Interactive sort events

        /// <summary>
        /// The region text may come wrapped in braces, as written by LoadData for a dataset target,
        /// so the braces are trimmed first. The field list is rebuilt for that dataset, and an
        /// expression still in stored form ("Fields!") is converted to display text for it.
        /// </summary>
        private void cbInteractiveSortDataRegion_TextChanged(object sender, EventArgs e)
        {
            string s = cbInteractiveSortDataRegion.Text;
            // Example: "{Orders}" becomes "Orders". A region name without braces passes through
            // unchanged.
            s = s.Trim("{}".ToCharArray());
            cbInteractiveSortExpression.Items.Clear();
            // Suggestions are replaced on every text change, and each list is built from the
            // fields of the trimmed region name.
            foreach (string o in reportLayout.Document.GetFieldSymbolsList(s, ""))
            {
                cbInteractiveSortExpression.Items.Add(o);
            }
            // LoadData sets the region text after it has filled the sort expression, so this
            // handler also runs during loading.
            if (cbInteractiveSortExpression.Text.Contains("Fields!"))
                cbInteractiveSortExpression.Text = reportLayout.Document.ConvertValues2Texts(s, cbInteractiveSortExpression.Text);
        }
        #endregion

        /// <summary>
        /// Fills every tab from the textbox, converting stored values to display text with
        /// dataSetText. SaveData applies the inverse conversions.
        /// </summary>
        private void LoadData()
        {
            // The name is shown as stored. SaveData normalizes the box text before the uniqueness
            // check and before writing it.
            this.tbGeneralName.Text = textbox.Name;
            this.tbGeneralTooltip.Text = reportLayout.Document.ConvertValues2Texts(dataSetText, textbox.ToolTip);

            //General
            if (standAlone)
            {
                this.cbGeneralRepeat.Enabled = true;
                // The repeat-with value is shown raw, with no conversion, and SaveData writes the
                // box text back raw.
                this.cbGeneralDataRegion.Text = textbox.RepeatWith;

                // Choices are added after the text is set, so a stored value shows even if it is
                // not among them.
                foreach (string o in reportLayout.Document.GetRepeatWithItems(textbox))
                    this.cbGeneralDataRegion.Items.Add(o);
            }
            else
            {
                // Not editable when the item is not stand-alone, and SaveData then writes an empty
                // RepeatWith.
                this.cbGeneralRepeat.Enabled = false;
                this.cbGeneralDataRegion.Enabled = false;
            }

            // Items are appended without clearing, which is fine because LoadData runs once, from
            // the constructor.
            this.cbGeneralValue.Text = reportLayout.Document.ConvertValues2Texts(dataSetText, textbox.Value);

            // The value list offers each field plain and also with Sum and Count.
            foreach (string o in reportLayout.Document.GetFieldSymbolsList(dataSetText, ""))
                this.cbGeneralValue.Items.Add(o);

            foreach (string o in reportLayout.Document.GetFieldSymbolsList(dataSetText, "Sum"))
                this.cbGeneralValue.Items.Add(o);

            foreach (string o in reportLayout.Document.GetFieldSymbolsList(dataSetText, "Count"))
                this.cbGeneralValue.Items.Add(o);

            if (standAlone)
            {
                // Stand-alone items cannot hide duplicates, and SaveData then writes an empty
                // scope whatever the controls show.
                this.cbGeneralHideDuplicates.Enabled = false;
                this.lblGeneralContainingGroup.Enabled = false;
                this.cbGeneralContainingGroup.Enabled = false;
            }
            else
            {
                this.cbGeneralHideDuplicates.Enabled = true;
                // A non-empty HideDuplicates scope means the option is on. Its containing group
                // choices are offered only when the parent is a table.
                this.cbGeneralHideDuplicates.Checked = (!String.IsNullOrEmpty(textbox.HideDuplicates));
                this.lblGeneralContainingGroup.Enabled = this.cbGeneralHideDuplicates.Checked;
                this.cbGeneralContainingGroup.Enabled = this.cbGeneralHideDuplicates.Checked;

                // The stored scope is a dataset name shown as display text. SaveData maps the box
                // text back with ConvertDataSetText2Name.
                this.cbGeneralContainingGroup.Text = reportLayout.Document.ConvertDataSetName2Text(textbox.HideDuplicates);

                if (table != null)
                {
                    foreach (string o in reportLayout.Document.GetHideDuplicatesScope(textbox, table))
                        this.cbGeneralContainingGroup.Items.Add(o);
                }
            }

            //Visibility. tpVisibility
            if (!String.IsNullOrEmpty(textbox.Visibility.Expression))
            {
                // An expression takes precedence over the Hidden flag. SaveData's expression
                // branch writes only Expression and leaves Hidden as it was.
                rbVisibilityExpression.Checked = true;
                tbVisibilityExpression.Text = reportLayout.Document.ConvertValues2Texts(dataSetText,textbox.Visibility.Expression);
            }
            else if (textbox.Visibility.Hidden)
            {
                rbVisibilityHidden.Checked = true;
            }
            else
            {
                rbVisibilityVisible.Checked = true;
            }
            if (!String.IsNullOrEmpty(textbox.Visibility.ToggleItem))
            {
                // Checking the box raises its CheckedChanged, which enables the report item label
                // and box.
                cbVisibilityCanBeToggled.Checked = true;
                cbVisibilityReportItem.Text = textbox.Visibility.ToggleItem;
            }

            // Toggle candidates are listed whether or not toggling is on, so turning it on later
            // finds the list already filled.
            foreach (string o in reportLayout.Document.GetVisibilityToggleItems(textbox))
                cbVisibilityReportItem.Items.Add(o);

            // A missing toggle image is shown as Collapsed.
            if ((textbox.ToggleImage == null) || (textbox.ToggleImage.State == ToogleImageState.Collapsed))
            {
                rbVisibilityImageCollapsed.Checked = true;
            }
            else if (textbox.ToggleImage.State == ToogleImageState.Expression)
            {
                rbVisibilityImageExpression.Checked = true;
                // Only the expression state fills the text box. Expanded and collapsed leave it
                // empty and disabled.
                tbVisibilityImageExpression.Text = reportLayout.Document.ConvertValues2Texts(dataSetText,textbox.ToggleImage.Expression);
            }
            else
            {
                rbVisibilityImageExpanded.Checked = true;
            }

            //Navigation. tpNavigation
            ReportItem ri = textbox;
            cbNavigationDocumentMapLabel.Text = reportLayout.Document.ConvertValues2Texts(dataSetText,ri.Label);
            foreach (string o in reportLayout.Document.GetFieldSymbolsList(dataSetText, ""))
                cbNavigationDocumentMapLabel.Items.Add(o);

            cbNavigationBookmarkId.Text =  reportLayout.Document.ConvertValues2Texts(dataSetText,ri.Bookmark);
            foreach (string o in reportLayout.Document.GetFieldSymbolsList(dataSetText, ""))
                cbNavigationBookmarkId.Items.Add(o);

            // When several links are set, the first non-empty one wins: bookmark, then hyperlink,
            // then drill-through.
            if (ri.Action != null)
            {
                if (!String.IsNullOrEmpty(ri.Action.BookmarkLink))
                {
                    rbNavigationGoToBookmark.Checked = true;
                    cbNavigationGoToBookmark.Text = reportLayout.Document.ConvertValues2Texts(dataSetText, ri.Action.BookmarkLink);
                }
                else if (!String.IsNullOrEmpty(ri.Action.Hyperlink))
                {
                    rbNavigationGoToHyperlink.Checked = true;
                    cbNavigationGoToHyperlink.Text =  reportLayout.Document.ConvertValues2Texts(dataSetText,ri.Action.Hyperlink);
                }
                else if (ri.Action.Drillthrough != null)
                {
                    // Checking this radio button already raises CheckedChanged, which runs
                    // UpdateNavigationControls and may set drillThroughParameters. The assignment
                    // below replaces that value with a fresh clone.
                    rbNavigationGoToReport.Checked = true;
                    // The stored report name is a document id. It is shown as the resolved
                    // document name, as empty if the id is unknown, or as the id itself if the
                    // lookup fails.
                    tbNavigationGoToReport.Text = GetNameOfDocument(ri.Action.Drillthrough.ReportName);
                    // The stored id is kept unless it is unknown. If it is unknown, the id stays
                    // empty, and saving with "Go to report" selected but no new report picked
                    // removes the action altogether.
                    if (!String.IsNullOrEmpty(tbNavigationGoToReport.Text))
                        DrillThroughReportIdStr = ri.Action.Drillthrough.ReportName;
                    if (ri.Action.Drillthrough.Parameters != null)
                        drillThroughParameters = ri.Action.Drillthrough.Parameters.Clone() as ParameterCollection;
                    else
                        drillThroughParameters = new ParameterCollection();
                }
                else rbNavigationNone.Checked = true;
            }
            else rbNavigationNone.Checked = true;


            // Bookmarks are gathered from the whole document, while the hyperlink list below
            // offers the current dataset's fields.
            foreach (string o in reportLayout.Document.GetAllBookmarks())
                cbNavigationGoToBookmark.Items.Add(o);

            foreach (string o in reportLayout.Document.GetFieldSymbolsList(dataSetText, ""))
                cbNavigationGoToHyperlink.Items.Add(o);

            //Format. tpFormat
            tbFormatFormatCode.Text = reportLayout.Document.ConvertValues2Texts(dataSetText,textbox.Style.Format);

            //LineHeight
            if (!textbox.Style.LineHeight.IsEmpty)
            {
                // An empty line height leaves the field blank, and SaveData turns a blank field
                // back into an empty Unit.
                cbFormatLineHeight.Text = textbox.Style.LineHeight.ToString();
            }

            // Line height suggestions reuse the font size names, and the box itself is hidden in
            // the layout.
            foreach (string nm in CyraVex.Designer.RDLReport.Element.StyleNames.FontSizeNames)
                this.cbFormatLineHeight.Items.Add(nm);

            //TextAlign
            foreach (string name in Enum.GetNames(typeof(TextAlignEnum)))
                this.cbFormatHorizontalAligne.Items.Add(name);
            // The list holds the enum member names, so the stored alignment is shown by its name.
            this.cbFormatHorizontalAligne.Text = textbox.Style.TextAlign.ToString();

            //VerticalAlign
            foreach (string name in Enum.GetNames(typeof(VerticalAlignEnum)))
                this.cbFormatVerticalAligne.Items.Add(name);
            // SaveData parses this text back with Enum.Parse. Empty or unknown text throws there
            // and stops the remaining writes.
            this.cbFormatVerticalAligne.Text = textbox.Style.VerticalAlign.ToString();

            //Can Growth/Shrink. Text height
            cbFormatHeightCanIncrease.Checked = textbox.CanGrow;
            cbFormatHeightCanDecrease.Checked = textbox.CanShrink;

            //Padding
            foreach (string name in CyraVex.Designer.RDLReport.Element.StyleNames.PaddingSizeNames)
            {
                // All four sides get the same suggestion list, and the group holding them is
                // hidden in the layout.
                this.cbFormatPaddingLeft.Items.Add(name);
                this.cbFormatPaddingRight.Items.Add(name);
                this.cbFormatPaddingTop.Items.Add(name);
                this.cbFormatPaddingBottom.Items.Add(name);
            }
            // Padding values go through the same expression conversion as the other text fields
            // and are written back the same way.
            cbFormatPaddingLeft.Text = reportLayout.Document.ConvertValues2Texts(dataSetText, textbox.Style.PaddingLeft);
            cbFormatPaddingRight.Text = reportLayout.Document.ConvertValues2Texts(dataSetText, textbox.Style.PaddingRight);
            cbFormatPaddingTop.Text = reportLayout.Document.ConvertValues2Texts(dataSetText, textbox.Style.PaddingTop);
            cbFormatPaddingBottom.Text = reportLayout.Document.ConvertValues2Texts(dataSetText, textbox.Style.PaddingBottom);

            //Direction
            foreach (string name in Enum.GetNames(typeof(TextDirectionEnum)))
                this.cbFormatTextDirection.Items.Add(name);
            // The direction box is hidden in the layout, yet its text is loaded here and parsed
            // with Enum.Parse on save.
            this.cbFormatTextDirection.Text = textbox.Style.Direction.ToString();

            //Writing Mode
            cbFormatWritingMode.Items.Add("Horizontal");
            cbFormatWritingMode.Items.Add("Vertical");
            // Only tb_rl shows as Vertical, and every other mode shows as Horizontal. On save,
            // index 0 writes lr_tb, so any mode other than these two becomes lr_tb.
            cbFormatWritingMode.SelectedIndex = textbox.Style.WritingMode == WritingModeEnum.TbRl ? 1 : 0;

            //Interactive sort. tpInteractiveSort
            if (tpFont.TabPages.Contains(tpInteractiveSort))
            {
                //pattern: Fields!% - on client must change datasetname
                string dataSet = dataSetText;
                // A textbox with no dataset of its own takes its field list from the dataset named
                // by the sort target, when the target is a known dataset name.
                if (String.IsNullOrEmpty(dataSet) && !String.IsNullOrEmpty(textbox.UserSort.SortTarget))
                {
                    //sortTarget for dataregion or group on this dataset
                    Dictionary<string, string> dslist = reportLayout.Document.GetDataSetsName2Text();
                    // Example: a sort target "Orders" that is among the dataset names gives that
                    // dataset's display text. An unknown target leaves dataSet empty, and the
                    // field list is built for an empty name.
                    if (dslist.ContainsKey(textbox.UserSort.SortTarget))
                        dataSet = dslist[textbox.UserSort.SortTarget];
                }
                foreach (string o in reportLayout.Document.GetFieldSymbolsList(dataSet, ""))
                    cbInteractiveSortExpression.Items.Add(o);
                // table is null for stand-alone items and for owners that are not tables, and both
                // lookups receive it as it is.
                foreach (string o in reportLayout.Document.GetSortTarget(table, textbox))
                    cbInteractiveSortDataRegion.Items.Add(o);
                foreach (string o in reportLayout.Document.GetSortExpressionScope(table, textbox))
                    cbInteractiveSortEvaluateDataRegion.Items.Add(o);

                // Target and scope are shown only when a sort expression exists. Otherwise the tab
                // keeps its designer defaults.
                if (!String.IsNullOrEmpty(textbox.UserSort.SortExpression))
                {
                    cbInteractiveSortAdd.Checked = true;
                    cbInteractiveSortExpression.Text = reportLayout.Document.ConvertValues2Texts(dataSet,textbox.UserSort.SortExpression);
                    if (!String.IsNullOrEmpty(textbox.UserSort.SortTarget))
                    {
                        rbInteractiveSortDataRegion.Checked = true;
                        Dictionary<string, string> d = reportLayout.Document.GetDataSetsName2Text();
                        if (d.ContainsKey(textbox.UserSort.SortTarget))
                            cbInteractiveSortDataRegion.Text = "{" + d[textbox.UserSort.SortTarget] + "}";
                        else
                            cbInteractiveSortDataRegion.Text = textbox.UserSort.SortTarget;
                    }
                    if (!String.IsNullOrEmpty(textbox.UserSort.SortExpressionScope))
                    {
                        rbInteractiveSortEvaluateDataRegion.Checked = true;
                        // The scope is shown as stored and saved from the box text, with no
                        // conversion either way.
                        cbInteractiveSortEvaluateDataRegion.Text = textbox.UserSort.SortExpressionScope;
                    }
                }
            }
        }

        /// <summary>
        /// Puts a 16-pixel icon on eleven editor buttons, all sharing the expression icon except
        /// the style button. The report picker and Parameters buttons keep their text captions.
        /// </summary>
        private void LoadImageResources()
        {
            // The icons are read from this assembly's own resources.
            System.Reflection.Assembly a = System.Reflection.Assembly.GetExecutingAssembly();
            this.btnGeneralTooltip.Image = CyraVex.Resources.Graphic.GetLocalIcon16(a, "Design.Report.Expression.ico").ToBitmap();
            this.btnGeneralValueStyle.Image = CyraVex.Resources.Graphic.GetLocalIcon16(a, "Design.Report.Style.ico").ToBitmap();
            this.btnGeneralValue.Image = CyraVex.Resources.Graphic.GetLocalIcon16(a, "Design.Report.Expression.ico").ToBitmap();
            this.btnVisibilityExpression.Image = CyraVex.Resources.Graphic.GetLocalIcon16(a, "Design.Report.Expression.ico").ToBitmap();
            this.btnVisibilityImageExpression.Image = CyraVex.Resources.Graphic.GetLocalIcon16(a, "Design.Report.Expression.ico").ToBitmap();
            this.btnNavigationDocumentMapLabel.Image = CyraVex.Resources.Graphic.GetLocalIcon16(a, "Design.Report.Expression.ico").ToBitmap();
            this.btnNavigationBookmarkId.Image = CyraVex.Resources.Graphic.GetLocalIcon16(a, "Design.Report.Expression.ico").ToBitmap();
            this.btnNavigationGoToBookmark.Image = CyraVex.Resources.Graphic.GetLocalIcon16(a, "Design.Report.Expression.ico").ToBitmap();
            this.btnNavigationGoToHyperlink.Image = CyraVex.Resources.Graphic.GetLocalIcon16(a, "Design.Report.Expression.ico").ToBitmap();
            this.btnFormatFormatCode.Image = CyraVex.Resources.Graphic.GetLocalIcon16(a, "Design.Report.Expression.ico").ToBitmap();
            this.btnInteractiveSortExpression.Image = CyraVex.Resources.Graphic.GetLocalIcon16(a, "Design.Report.Expression.ico").ToBitmap();
        }

        /// <summary>
        /// Replaces the layout captions with localized text. Labels and several radio buttons get a
        /// colon appended here, and the two Expanded and Collapsed options get their (-) and (+)
        /// marks.
        /// </summary>
        private void LoadTextResources()
        {
            System.Reflection.Assembly a = System.Reflection.Assembly.GetExecutingAssembly();
            // OK and Cancel come from the shared text table, while every other caption comes from
            // this assembly's local resources.
            btnOK.Text = CyraVex.Resources.Text.Get("OK");
            btnCancel.Text = CyraVex.Resources.Text.Get("Cancel");
            tpGeneral.Text = CyraVex.Resources.Text.GetLocal(a, "CyraVex.Designer.RDLReport.Common.General");
            tpVisibility.Text = CyraVex.Resources.Text.GetLocal(a, "CyraVex.Designer.RDLReport.Common.Visibility");
            tpNavigation.Text = CyraVex.Resources.Text.GetLocal(a, "CyraVex.Designer.RDLReport.Common.Navigation");
            tpFormat.Text = CyraVex.Resources.Text.GetLocal(a, "CyraVex.Designer.RDLReport.Common.Format");
            tpInteractiveSort.Text = CyraVex.Resources.Text.GetLocal(a, "CyraVex.Designer.RDLReport.TextboxProperties.InteractiveSort");

            lblGeneralName.Text = CyraVex.Resources.Text.GetLocal(a, "CyraVex.Designer.RDLReport.Common.Name") + ":";
            lblGeneralTooltip.Text = CyraVex.Resources.Text.GetLocal(a, "CyraVex.Designer.RDLReport.Common.Tooltip") + ":";
            cbGeneralRepeat.Text = CyraVex.Resources.Text.GetLocal(a, "CyraVex.Designer.RDLReport.Common.RepeatReportItemWithDataRegionOnEveryPage");
            lblGeneralDataRegion.Text = CyraVex.Resources.Text.GetLocal(a, "CyraVex.Designer.RDLReport.Common.DataRegion") + ":";
            lblGeneralValue.Text = CyraVex.Resources.Text.GetLocal(a, "CyraVex.Designer.RDLReport.Common.Value") + ":";
            cbGeneralHideDuplicates.Text = CyraVex.Resources.Text.GetLocal(a, "CyraVex.Designer.RDLReport.TextboxProperties.HideDuplicates");
            lblGeneralContainingGroup.Text = CyraVex.Resources.Text.GetLocal(a, "CyraVex.Designer.RDLReport.TextboxProperties.ContainingGroupOrDataset") + ":";

            gbVisibilityInitialVisibility.Text =CyraVex.Resources.Text.GetLocal(a, "CyraVex.Designer.RDLReport.Common.InitialVisibility");
            rbVisibilityVisible.Text = CyraVex.Resources.Text.GetLocal(a, "CyraVex.Designer.RDLReport.Common.Visible");
            rbVisibilityHidden.Text = CyraVex.Resources.Text.GetLocal(a, "CyraVex.Designer.RDLReport.Common.Hidden");
            rbVisibilityExpression.Text = CyraVex.Resources.Text.GetLocal(a, "CyraVex.Designer.RDLReport.Common.ConditionallyHidden");
            cbVisibilityCanBeToggled.Text = CyraVex.Resources.Text.GetLocal(a, "CyraVex.Designer.RDLReport.Common.VisibilityCanBeToggledByAnotherReportItem");
            lblVisibilityReportItem.Text = CyraVex.Resources.Text.GetLocal(a, "CyraVex.Designer.RDLReport.Common.ReportItem") + ":";
            gbVisibilityInitialAppearance.Text = CyraVex.Resources.Text.GetLocal(a, "CyraVex.Designer.RDLReport.TextboxProperties.InitialAppearanceOfTheToggleImageForThisReportItem");
            rbVisibilityImageExpanded.Text = CyraVex.Resources.Text.GetLocal(a, "CyraVex.Designer.RDLReport.TextboxProperties.Expanded") + " (-)";
            rbVisibilityImageCollapsed.Text = CyraVex.Resources.Text.GetLocal(a, "CyraVex.Designer.RDLReport.TextboxProperties.Collapsed") + " (+)";
            rbVisibilityImageExpression.Text = CyraVex.Resources.Text.GetLocal(a, "CyraVex.Designer.RDLReport.Common.ConditionallyExpanded");

            lblNavigationDocumentMapLabel.Text = CyraVex.Resources.Text.GetLocal(a, "CyraVex.Designer.RDLReport.Common.DocumentMapLabel") + ":";
            lblBookmarkId.Text = CyraVex.Resources.Text.GetLocal(a, "CyraVex.Designer.RDLReport.Common.BookmarkID") + ":";
            gbNavigationHyperlinkAction.Text = CyraVex.Resources.Text.GetLocal(a, "CyraVex.Designer.RDLReport.Common.HyperlinkAction");
            rbNavigationNone.Text = CyraVex.Resources.Text.GetLocal(a, "CyraVex.Designer.RDLReport.Common.None");
            rbNavigationGoToBookmark.Text = CyraVex.Resources.Text.GetLocal(a, "CyraVex.Designer.RDLReport.Common.GoToBookmark") + ":";
            rbNavigationGoToHyperlink.Text = CyraVex.Resources.Text.GetLocal(a, "CyraVex.Designer.RDLReport.Common.GoToHyperlink") + ":";
            rbNavigationGoToReport.Text = CyraVex.Resources.Text.GetLocal(a, "CyraVex.Designer.RDLReport.Common.GoToReport") + ":";
            btnNavigationGoToReportParameters.Text = CyraVex.Resources.Text.GetLocal(a, "CyraVex.Designer.RDLReport.Common.Parameters");

            lblFormatFormatCode.Text = CyraVex.Resources.Text.GetLocal(a, "CyraVex.Designer.RDLReport.Common.FormatCode") + ":";
            lblFormatLineHeight.Text = CyraVex.Resources.Text.GetLocal(a, "CyraVex.Designer.RDLReport.TextboxProperties.LineHeight") + ":";
            gbFormatTextboxHeight.Text = CyraVex.Resources.Text.GetLocal(a, "CyraVex.Designer.RDLReport.TextboxProperties.TextboxHeight");
            cbFormatHeightCanIncrease.Text = CyraVex.Resources.Text.GetLocal(a, "CyraVex.Designer.RDLReport.TextboxProperties.CanIncreaseToAccomodateContents");
            cbFormatHeightCanDecrease.Text = CyraVex.Resources.Text.GetLocal(a, "CyraVex.Designer.RDLReport.TextboxProperties.CanDecreaseToAccomodateContents");
            gbFormatAmmountOfSpace.Text = CyraVex.Resources.Text.GetLocal(a, "CyraVex.Designer.RDLReport.TextboxProperties.AmountOfSpaceToLeaveOnEachSideOfReportItem");
            lblFormatPaddingLeft.Text = CyraVex.Resources.Text.GetLocal(a, "CyraVex.Designer.RDLReport.TextboxProperties.Left") + ":";
            lblFormatPaddingRight.Text = CyraVex.Resources.Text.GetLocal(a, "CyraVex.Designer.RDLReport.TextboxProperties.Right") + ":";
            lblFormatPaddingTop.Text = CyraVex.Resources.Text.GetLocal(a, "CyraVex.Designer.RDLReport.TextboxProperties.Top") + ":";
            lblFormatPaddingBottom.Text = CyraVex.Resources.Text.GetLocal(a, "CyraVex.Designer.RDLReport.TextboxProperties.Bottom") + ":";
            lblFormatTextDirection.Text = CyraVex.Resources.Text.GetLocal(a, "CyraVex.Designer.RDLReport.Common.Direction") + ":";
            lblFormatWritingMode.Text = CyraVex.Resources.Text.GetLocal(a, "CyraVex.Designer.RDLReport.TextboxProperties.Mode") + ":";

            cbInteractiveSortAdd.Text = CyraVex.Resources.Text.GetLocal(a, "CyraVex.Designer.RDLReport.TextboxProperties.AddAnInteractiveSortActionToThisTextbox");
            lblInteractiveSortExpression.Text = CyraVex.Resources.Text.GetLocal(a, "CyraVex.Designer.RDLReport.TextboxProperties.SortExpression") + ":";
            gbInteractiveSortDataRegion.Text = CyraVex.Resources.Text.GetLocal(a, "CyraVex.Designer.RDLReport.TextboxProperties.DataRegionOrGroupingToSort");
            rbInteractiveSortCurrentScope.Text = CyraVex.Resources.Text.GetLocal(a, "CyraVex.Designer.RDLReport.TextboxProperties.CurrentScope");
            rbInteractiveSortDataRegion.Text = CyraVex.Resources.Text.GetLocal(a, "CyraVex.Designer.RDLReport.TextboxProperties.ChooseDataRegionOrGrouping") + ":";
            gbInteractiveSortDetailScope.Text = CyraVex.Resources.Text.GetLocal(a, "CyraVex.Designer.RDLReport.TextboxProperties.EvaluateSortExpressionInThisScope");
            rbInteractiveSortEvaluateDataRegion.Text = CyraVex.Resources.Text.GetLocal(a, "CyraVex.Designer.RDLReport.TextboxProperties.ChooseDataRegionOrGrouping") + ":";
            rbInteractiveSortDetailScope.Text = CyraVex.Resources.Text.GetLocal(a, "CyraVex.Designer.RDLReport.TextboxProperties.DetailScope");
            lblFormatHorizontalAligne.Text = CyraVex.Resources.Text.GetLocal(a, "CyraVex.Designer.RDLReport.TextboxProperties.HorizontalAligne") + ":";
            lblFormatVerticalAligne.Text = CyraVex.Resources.Text.GetLocal(a, "CyraVex.Designer.RDLReport.TextboxProperties.VerticalAligne") + ":";

            // The form caption is taken from the resource key that matches the class's full name.
            Text = CyraVex.Resources.Text.GetLocal(a, "CyraVex.Designer.RDLReport.TextboxProperties");
        }

        /// <summary>
        /// The region box follows its radio button, and the group box around it is also gated by
        /// the sort check box.
        /// </summary>
        private void rbInteractiveSortDataRegion_CheckedChanged(object sender, EventArgs e)
        {
            this.cbInteractiveSortDataRegion.Enabled = this.rbInteractiveSortDataRegion.Checked;
        }

        /// <summary>
        /// The scope box follows its radio button in the same way as the region box.
        /// </summary>
        private void rbInteractiveSortEvaluateDataRegion_CheckedChanged(object sender, EventArgs e)
        {
            this.cbInteractiveSortEvaluateDataRegion.Enabled = this.rbInteractiveSortEvaluateDataRegion.Checked;
        }

        /// <summary>
        /// All four navigation options share UpdateNavigationControls. Checking one option unchecks
        /// another, so both raise CheckedChanged and each switch runs the update twice.
        /// </summary>
        private void rbNavigationGoToBookmark_CheckedChanged(object sender, EventArgs e)
        {
            UpdateNavigationControls();
        }

        private void rbNavigationGoToHyperlink_CheckedChanged(object sender, EventArgs e)
        {
            UpdateNavigationControls();
        }

        private void rbNavigationGoToReport_CheckedChanged(object sender, EventArgs e)
        {
            UpdateNavigationControls();
        }

        private void rbNavigationNone_CheckedChanged(object sender, EventArgs e)
        {
            UpdateNavigationControls();
        }

        private void rbVisibilityExpression_CheckedChanged(object sender, EventArgs e)
        {
            this.tbVisibilityExpression.Enabled = this.rbVisibilityExpression.Checked;
            this.btnVisibilityExpression.Enabled = this.rbVisibilityExpression.Checked;
        }

        private void rbVisibilityImageExpression_CheckedChanged(object sender, EventArgs e)
        {
            this.tbVisibilityImageExpression.Enabled = this.rbVisibilityImageExpression.Checked;
            this.btnVisibilityImageExpression.Enabled = this.rbVisibilityImageExpression.Checked;
        }

        /// <summary>
        /// Copies the dialog state back to the textbox tab by tab, converting display text back to
        /// stored values with the same dataset text used when loading. An exception stops the
        /// remaining writes. Fields written before it keep their new values, and the dialog still
        /// closes.
        /// </summary>
        private void SaveData() 
        {
            try
            {
                //General. tpGeneral
                string name = ReportDocumentLayout.Simple_CLS_Compliant_Normalizator(tbGeneralName.Text, true);
                // Textbox references across the document are renamed before the new name is
                // assigned, e.g. from Textbox1 to Total. The update is skipped when normalization
                // gives back the current name.
                if (textbox.Name != name)
                {
                    reportLayout.Document.UpdateTextboxReferences(textbox.Name, name);
                }
                textbox.Name = name;

                textbox.ToolTip = reportLayout.Document.ConvertTexts2Values(dataSetText, tbGeneralTooltip.Text);

                // RepeatWith is cleared unless the item is stand-alone and repeat is checked.
                if ((standAlone) && (cbGeneralRepeat.Checked))
                    textbox.RepeatWith = this.cbGeneralDataRegion.Text;
                else
                    textbox.RepeatWith = "";

                textbox.Value = reportLayout.Document.ConvertTexts2Values(dataSetText, cbGeneralValue.Text);

                // The style is replaced only if the style button was used.
                if (style != null) textbox.Style = style;

                // ConvertDataSetText2Name reverses the ConvertDataSetName2Text used when loading
                // the containing group.
                if ((!standAlone) && (cbGeneralHideDuplicates.Checked))
                    textbox.HideDuplicates = reportLayout.Document.ConvertDataSetText2Name(cbGeneralContainingGroup.Text);
                else textbox.HideDuplicates = "";

                //Visibility. tpVisibility
                if (rbVisibilityExpression.Checked)
                {
                    textbox.Visibility.Expression = reportLayout.Document.ConvertTexts2Values(dataSetText, tbVisibilityExpression.Text);
                }
                else if (rbVisibilityVisible.Checked)
                {
                    // Choosing Visible or Hidden clears any visibility expression.
                    textbox.Visibility.Expression = "";
                    textbox.Visibility.Hidden = false;
                }
                else
                {
                    textbox.Visibility.Expression = "";
                    textbox.Visibility.Hidden = true;
                }

                // A toggle item is saved only when toggling is on and an item is named. Otherwise
                // it is cleared.
                if ((cbVisibilityCanBeToggled.Checked) && (!String.IsNullOrEmpty(cbVisibilityReportItem.Text)))
                    textbox.Visibility.ToggleItem = cbVisibilityReportItem.Text;
                else
                    textbox.Visibility.ToggleItem = "";

                // Created before a state is set, because every branch below writes into it.
                if (textbox.ToggleImage == null)
                    textbox.ToggleImage = new ToggleImage();
                // An expression choice with an empty expression is not kept. Unless Expanded is
                // checked, the state falls to Collapsed. ToggleImage is never null after saving.
                if ((rbVisibilityImageExpression.Checked) && (!String.IsNullOrEmpty(tbVisibilityImageExpression.Text)))
                {
                    // The Expanded and Collapsed branches leave any earlier Expression value in
                    // place and change only the state.
                    textbox.ToggleImage.State = ToogleImageState.Expression;
                    textbox.ToggleImage.Expression = reportLayout.Document.ConvertTexts2Values(dataSetText, tbVisibilityImageExpression.Text);
                }
                else if (rbVisibilityImageExpanded.Checked)
                {
                    textbox.ToggleImage.State = ToogleImageState.Expanded;
                }
                else
                {
                    textbox.ToggleImage.State = ToogleImageState.Collapsed;
                }

                //Navigation. tpNavigation
                ReportItem ri = textbox;
                ri.Label = reportLayout.Document.ConvertTexts2Values(dataSetText, cbNavigationDocumentMapLabel.Text);
                ri.Bookmark = reportLayout.Document.ConvertTexts2Values(dataSetText, cbNavigationBookmarkId.Text);

                // Exactly one action kind survives. The chosen kind clears the other two. If the
                // chosen kind's field is empty, control falls through to the last branch and the
                // whole action is removed.
                if ((rbNavigationGoToBookmark.Checked) && (!String.IsNullOrEmpty(cbNavigationGoToBookmark.Text)))
                {
                    // A missing action is created first, and BookmarkLink is then set to the
                    // converted text in either case.
                    if (ri.Action == null) ri.Action = new CyraVex.Document.Template.RDLReport.Action("", cbNavigationGoToBookmark.Text);
                    ri.Action.BookmarkLink = reportLayout.Document.ConvertTexts2Values(dataSetText, cbNavigationGoToBookmark.Text);
                    ri.Action.Hyperlink = null;
                    ri.Action.Drillthrough = null;
                }
                else if ((rbNavigationGoToHyperlink.Checked) && (!String.IsNullOrEmpty(cbNavigationGoToHyperlink.Text)))
                {
                    if (ri.Action == null) ri.Action = new CyraVex.Document.Template.RDLReport.Action(cbNavigationGoToHyperlink.Text, "");
                    ri.Action.Hyperlink = reportLayout.Document.ConvertTexts2Values(dataSetText, cbNavigationGoToHyperlink.Text);
                    ri.Action.BookmarkLink = null;
                    ri.Action.Drillthrough = null;
                }
                else if ((rbNavigationGoToReport.Checked) && (!String.IsNullOrEmpty(DrillThroughReportIdStr)))
                {
                    // Both null checks are needed: the action may be new, or it may have held a
                    // bookmark or hyperlink without a drillthrough.
                    if (ri.Action == null) ri.Action = new CyraVex.Document.Template.RDLReport.Action(new Drillthrough(DrillThroughReportIdStr));
                    if (ri.Action.Drillthrough == null) ri.Action.Drillthrough = new Drillthrough(DrillThroughReportIdStr);
                    // Overwrites the report id of an existing drillthrough, e.g. after a different
                    // report was picked.
                    ri.Action.Drillthrough.ReportName = DrillThroughReportIdStr;
                    // Assigns the dialog's own collection by reference, the same object the
                    // parameters editor changed.
                    ri.Action.Drillthrough.Parameters = this.drillThroughParameters;
                    // In the drill-through branch Hyperlink is set to an empty string, while
                    // BookmarkLink is set to null.
                    ri.Action.Hyperlink = "";
                    ri.Action.BookmarkLink = null;
                }
                else
                {
                    ri.Action = null;
                }

                //Format. tpFormat
                textbox.Style.Format = reportLayout.Document.ConvertTexts2Values(dataSetText, this.tbFormatFormatCode.Text);

                //LineHeight
                if (String.IsNullOrEmpty(cbFormatLineHeight.Text))
                    textbox.Style.LineHeight = new CyraVex.Designer.Controls.Unit.Unit();
                else
                    textbox.Style.LineHeight = CyraVex.Designer.Controls.Unit.Unit.Parse(cbFormatLineHeight.Text);

                textbox.Style.TextAlign = reportLayout.Document.ConvertTexts2Values(dataSetText, cbFormatHorizontalAligne.Text);

                //VerticalAlign
                textbox.Style.VerticalAlign = (VerticalAlignEnum)Enum.Parse(typeof(VerticalAlignEnum), cbFormatVerticalAligne.Text);

                //Can Growth/Shrink. Text height
                textbox.CanGrow = cbFormatHeightCanIncrease.Checked;
                textbox.CanShrink = cbFormatHeightCanDecrease.Checked;

                //Padding
                textbox.Style.PaddingLeft = reportLayout.Document.ConvertTexts2Values(dataSetText, cbFormatPaddingLeft.Text);
                textbox.Style.PaddingRight = reportLayout.Document.ConvertTexts2Values(dataSetText, cbFormatPaddingRight.Text);
                textbox.Style.PaddingTop = reportLayout.Document.ConvertTexts2Values(dataSetText, cbFormatPaddingTop.Text);
                textbox.Style.PaddingBottom = reportLayout.Document.ConvertTexts2Values(dataSetText, cbFormatPaddingBottom.Text);

                //Direction
                textbox.Style.Direction = (TextDirectionEnum)Enum.Parse(typeof(TextDirectionEnum), this.cbFormatTextDirection.Text);

                //Writing Mode
                textbox.Style.WritingMode = cbFormatWritingMode.SelectedIndex == 0 ? WritingModeEnum.LrTb : WritingModeEnum.TbRl;

                //Interactive sort. tpInteractiveSort
                if (cbInteractiveSortAdd.Checked && !String.IsNullOrEmpty(cbInteractiveSortExpression.Text))
                {
                    // When the textbox has no dataset, the dataset text comes from the chosen sort
                    // region with its braces stripped, e.g. "{Orders}" becomes "Orders".
                    string dataSet = dataSetText;
                    if (String.IsNullOrEmpty(dataSet))
                        dataSet = cbInteractiveSortDataRegion.Text.Trim("{}".ToCharArray());
                    // The expression is converted with the dataset chosen just above, so a textbox
                    // with no dataset of its own uses the sort region's dataset.
                    textbox.UserSort.SortExpression = reportLayout.Document.ConvertTexts2Values(dataSet, cbInteractiveSortExpression.Text);
                    if (rbInteractiveSortDataRegion.Checked && !String.IsNullOrEmpty(cbInteractiveSortDataRegion.Text))
                    {
                        textbox.UserSort.SortTarget = reportLayout.Document.ConvertTexts2Values(dataSet, cbInteractiveSortDataRegion.Text);
                        // Surrounding double quotes are removed from the converted target, e.g.
                        // "\"Orders\"" becomes "Orders".
                        textbox.UserSort.SortTarget = textbox.UserSort.SortTarget.Trim("\"".ToCharArray());
                    }
                    else textbox.UserSort.SortTarget = "";

                    // The scope is written as raw text, matching the way LoadData shows it.
                    if (rbInteractiveSortEvaluateDataRegion.Checked && !String.IsNullOrEmpty(cbInteractiveSortEvaluateDataRegion.Text))
                        textbox.UserSort.SortExpressionScope = cbInteractiveSortEvaluateDataRegion.Text;
                    else
                        textbox.UserSort.SortExpressionScope = "";
                }
                else
                {
                    // An unchecked box or an empty expression removes the whole sort, target and
                    // scope included.
                    textbox.UserSort.SortExpression = "";
                    textbox.UserSort.SortTarget = "";
                    textbox.UserSort.SortExpressionScope = "";
                }
            }
            catch (Exception exc)
            {
                new ExceptionDialog(exc).ShowDialog();
            }
        }

        /// <summary>
        /// Applies the same normalization as SaveData, so the check tests the exact name that would
        /// be written. The textbox being edited is passed along with it.
        /// </summary>
        private bool CheckNameIsUnique()
        {
            return (reportLayout.Document.CheckReportItemNameIsUnique(ReportDocumentLayout.Simple_CLS_Compliant_Normalizator(tbGeneralName.Text, true),textbox));
        }

        /// <summary>
        /// Writes back only when the dialog closes with OK; Cancel leaves the textbox untouched. A
        /// name that is not unique cancels the close and keeps the dialog open, so nothing is
        /// saved.
        /// </summary>
        private void TextboxProperties_FormClosing(object sender, FormClosingEventArgs e)
        {
            // Cancel, Escape through CancelButton, and the window's close box all give a result
            // other than OK and skip saving.
            if (this.DialogResult == System.Windows.Forms.DialogResult.OK)
            {
                if (!CheckNameIsUnique())
                {
                    MessageBox.Show(CyraVex.Resources.Text.GetLocal(Assembly.GetExecutingAssembly(),"CyraVex.Designer.RDLReport.Common.NameMustBeUnique"));
                    e.Cancel = true;
                    return;
                }
                // SaveData catches its own exceptions, so the toggle item refresh below still runs
                // after a failed save.
                SaveData();
                // Runs after SaveData so the document-wide toggle items see the new name and the
                // new toggle settings.
                this.reportLayout.Document.UpdateVisibilityToggleItems();
            }
        }

        /// <summary>
        /// Enables only the controls of the checked link kind.
        /// </summary>
        private void UpdateNavigationControls()
        {
            this.cbNavigationGoToBookmark.Enabled = this.rbNavigationGoToBookmark.Checked;
            this.btnNavigationGoToBookmark.Enabled = this.rbNavigationGoToBookmark.Checked;

            this.cbNavigationGoToHyperlink.Enabled = this.rbNavigationGoToHyperlink.Checked;
            this.btnNavigationGoToHyperlink.Enabled = this.rbNavigationGoToHyperlink.Checked;

            // The report box is read-only, so enabling it only changes how it looks. Its text
            // changes only through the picker.
            this.tbNavigationGoToReport.Enabled = rbNavigationGoToReport.Checked;
            this.btnNavigationGoToReportExpression.Enabled = rbNavigationGoToReport.Checked;
            this.btnNavigationGoToReportParameters.Enabled = rbNavigationGoToReport.Checked;
            // Creates the drill-through parameter collection the first time "Go to report" is
            // checked. It is a clone of the textbox's parameters or an empty collection, so the
            // Parameters button, which is enabled only here, never gets null. Edits stay in the
            // clone until SaveData assigns it.
            if (rbNavigationGoToReport.Checked && (drillThroughParameters == null))
            {
                if ((this.textbox.Action != null) && (this.textbox.Action.Drillthrough != null) && (this.textbox.Action.Drillthrough.Parameters != null))
                    drillThroughParameters = this.textbox.Action.Drillthrough.Parameters.Clone() as ParameterCollection;
                else
                    drillThroughParameters = new ParameterCollection();
            }
        }

        #endregion

        #region Windows Form Designer generated code

        /// <summary>
        /// No component is added to it in InitializeComponent, so it stays null and Dispose skips
        /// it.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Disposes the component container when there is one, then lets the base form dispose
        /// itself and its controls.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds five tab pages in tpFont with default states that LoadData later overrides, and
        /// wires the Click, CheckedChanged, TextChanged, FormClosing and KeyUp handlers. KeyPreview
        /// is on, btnOK and btnCancel set DialogResult, and the tooltip, repeat, data region, line
        /// height, direction, padding and style controls start hidden.
        /// </summary>
        private void InitializeComponent()
        {
            this.tpFont = new System.Windows.Forms.TabControl();
            this.tpGeneral = new System.Windows.Forms.TabPage();
            this.cbGeneralContainingGroup = new System.Windows.Forms.ComboBox();
            this.lblGeneralContainingGroup = new System.Windows.Forms.Label();
            this.cbGeneralHideDuplicates = new System.Windows.Forms.CheckBox();
            this.btnGeneralValue = new System.Windows.Forms.Button();
            this.btnGeneralValueStyle = new System.Windows.Forms.Button();
            this.cbGeneralValue = new System.Windows.Forms.ComboBox();
            this.lblGeneralValue = new System.Windows.Forms.Label();
            this.cbGeneralDataRegion = new System.Windows.Forms.ComboBox();
            this.lblGeneralDataRegion = new System.Windows.Forms.Label();
            this.cbGeneralRepeat = new System.Windows.Forms.CheckBox();
            this.btnGeneralTooltip = new System.Windows.Forms.Button();
            this.tbGeneralTooltip = new System.Windows.Forms.TextBox();
            this.lblGeneralTooltip = new System.Windows.Forms.Label();
            this.tbGeneralName = new System.Windows.Forms.TextBox();
            this.lblGeneralName = new System.Windows.Forms.Label();
            this.tpVisibility = new System.Windows.Forms.TabPage();
            this.gbVisibilityInitialAppearance = new System.Windows.Forms.GroupBox();
            this.btnVisibilityImageExpression = new System.Windows.Forms.Button();
            this.tbVisibilityImageExpression = new System.Windows.Forms.TextBox();
            this.rbVisibilityImageExpression = new System.Windows.Forms.RadioButton();
            this.rbVisibilityImageCollapsed = new System.Windows.Forms.RadioButton();
            this.rbVisibilityImageExpanded = new System.Windows.Forms.RadioButton();
            this.cbVisibilityReportItem = new System.Windows.Forms.ComboBox();
            this.lblVisibilityReportItem = new System.Windows.Forms.Label();
            this.cbVisibilityCanBeToggled = new System.Windows.Forms.CheckBox();
            this.gbVisibilityInitialVisibility = new System.Windows.Forms.GroupBox();
            this.btnVisibilityExpression = new System.Windows.Forms.Button();
            this.tbVisibilityExpression = new System.Windows.Forms.TextBox();
            this.rbVisibilityExpression = new System.Windows.Forms.RadioButton();
            this.rbVisibilityHidden = new System.Windows.Forms.RadioButton();
            this.rbVisibilityVisible = new System.Windows.Forms.RadioButton();
            this.tpFormat = new System.Windows.Forms.TabPage();
            this.cbFormatVerticalAligne = new System.Windows.Forms.ComboBox();
            this.lblFormatVerticalAligne = new System.Windows.Forms.Label();
            this.gbFormatAmmountOfSpace = new System.Windows.Forms.GroupBox();
            this.cbFormatPaddingBottom = new System.Windows.Forms.ComboBox();
            this.lblFormatPaddingBottom = new System.Windows.Forms.Label();
            this.cbFormatPaddingTop = new System.Windows.Forms.ComboBox();
            this.lblFormatPaddingTop = new System.Windows.Forms.Label();
            this.cbFormatPaddingRight = new System.Windows.Forms.ComboBox();
            this.lblFormatPaddingRight = new System.Windows.Forms.Label();
            this.cbFormatPaddingLeft = new System.Windows.Forms.ComboBox();
            this.lblFormatPaddingLeft = new System.Windows.Forms.Label();
            this.cbFormatHorizontalAligne = new System.Windows.Forms.ComboBox();
            this.gbFormatTextboxHeight = new System.Windows.Forms.GroupBox();
            this.cbFormatHeightCanDecrease = new System.Windows.Forms.CheckBox();
            this.cbFormatHeightCanIncrease = new System.Windows.Forms.CheckBox();
            this.lblFormatHorizontalAligne = new System.Windows.Forms.Label();
            this.cbFormatWritingMode = new System.Windows.Forms.ComboBox();
            this.cbFormatLineHeight = new System.Windows.Forms.ComboBox();
            this.lblFormatWritingMode = new System.Windows.Forms.Label();
            this.lblFormatLineHeight = new System.Windows.Forms.Label();
            this.cbFormatTextDirection = new System.Windows.Forms.ComboBox();
            this.btnFormatFormatCode = new System.Windows.Forms.Button();
            this.lblFormatTextDirection = new System.Windows.Forms.Label();
            this.tbFormatFormatCode = new System.Windows.Forms.TextBox();
            this.lblFormatFormatCode = new System.Windows.Forms.Label();
            this.tpNavigation = new System.Windows.Forms.TabPage();
            this.gbNavigationHyperlinkAction = new System.Windows.Forms.GroupBox();
            this.btnNavigationGoToReportParameters = new System.Windows.Forms.Button();
            this.btnNavigationGoToReportExpression = new System.Windows.Forms.Button();
            this.tbNavigationGoToReport = new System.Windows.Forms.TextBox();
            this.rbNavigationGoToReport = new System.Windows.Forms.RadioButton();
            this.btnNavigationGoToHyperlink = new System.Windows.Forms.Button();
            this.cbNavigationGoToHyperlink = new System.Windows.Forms.ComboBox();
            this.rbNavigationGoToHyperlink = new System.Windows.Forms.RadioButton();
            this.btnNavigationGoToBookmark = new System.Windows.Forms.Button();
            this.cbNavigationGoToBookmark = new System.Windows.Forms.ComboBox();
            this.rbNavigationGoToBookmark = new System.Windows.Forms.RadioButton();
            this.rbNavigationNone = new System.Windows.Forms.RadioButton();
            this.btnNavigationBookmarkId = new System.Windows.Forms.Button();
            this.cbNavigationBookmarkId = new System.Windows.Forms.ComboBox();
            this.lblBookmarkId = new System.Windows.Forms.Label();
            this.btnNavigationDocumentMapLabel = new System.Windows.Forms.Button();
            this.cbNavigationDocumentMapLabel = new System.Windows.Forms.ComboBox();
            this.lblNavigationDocumentMapLabel = new System.Windows.Forms.Label();
            this.tpInteractiveSort = new System.Windows.Forms.TabPage();
            this.gbInteractiveSortDetailScope = new System.Windows.Forms.GroupBox();
            this.cbInteractiveSortEvaluateDataRegion = new System.Windows.Forms.ComboBox();
            this.rbInteractiveSortEvaluateDataRegion = new System.Windows.Forms.RadioButton();
            this.rbInteractiveSortDetailScope = new System.Windows.Forms.RadioButton();
            this.gbInteractiveSortDataRegion = new System.Windows.Forms.GroupBox();
            this.cbInteractiveSortDataRegion = new System.Windows.Forms.ComboBox();
            this.rbInteractiveSortDataRegion = new System.Windows.Forms.RadioButton();
            this.rbInteractiveSortCurrentScope = new System.Windows.Forms.RadioButton();
            this.btnInteractiveSortExpression = new System.Windows.Forms.Button();
            this.cbInteractiveSortExpression = new System.Windows.Forms.ComboBox();
            this.lblInteractiveSortExpression = new System.Windows.Forms.Label();
            this.cbInteractiveSortAdd = new System.Windows.Forms.CheckBox();
            this.btnOK = new System.Windows.Forms.Button();
            this.btnCancel = new System.Windows.Forms.Button();
            this.tpFont.SuspendLayout();
            this.tpGeneral.SuspendLayout();
            this.tpVisibility.SuspendLayout();
            this.gbVisibilityInitialAppearance.SuspendLayout();
            this.gbVisibilityInitialVisibility.SuspendLayout();
            this.tpFormat.SuspendLayout();
            this.gbFormatAmmountOfSpace.SuspendLayout();
            this.gbFormatTextboxHeight.SuspendLayout();
            this.tpNavigation.SuspendLayout();
            this.gbNavigationHyperlinkAction.SuspendLayout();
            this.tpInteractiveSort.SuspendLayout();
            this.gbInteractiveSortDetailScope.SuspendLayout();
            this.gbInteractiveSortDataRegion.SuspendLayout();
            this.SuspendLayout();
            // 
            // tpFont
            // 
            this.tpFont.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                        | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.tpFont.Controls.Add(this.tpGeneral);
            this.tpFont.Controls.Add(this.tpFormat);
            this.tpFont.Controls.Add(this.tpVisibility);
            this.tpFont.Controls.Add(this.tpNavigation);
            this.tpFont.Controls.Add(this.tpInteractiveSort);
            this.tpFont.Location = new System.Drawing.Point(10, 6);
            this.tpFont.Name = "tpFont";
            this.tpFont.SelectedIndex = 0;
            this.tpFont.Size = new System.Drawing.Size(498, 344);
            this.tpFont.TabIndex = 0;
            // 
            // tpGeneral
            // 
            this.tpGeneral.BackColor = System.Drawing.SystemColors.ButtonFace;
            this.tpGeneral.Controls.Add(this.cbGeneralContainingGroup);
            this.tpGeneral.Controls.Add(this.lblGeneralContainingGroup);
            this.tpGeneral.Controls.Add(this.cbGeneralHideDuplicates);
            this.tpGeneral.Controls.Add(this.btnGeneralValue);
            this.tpGeneral.Controls.Add(this.btnGeneralValueStyle);
            this.tpGeneral.Controls.Add(this.cbGeneralValue);
            this.tpGeneral.Controls.Add(this.lblGeneralValue);
            this.tpGeneral.Controls.Add(this.cbGeneralDataRegion);
            this.tpGeneral.Controls.Add(this.lblGeneralDataRegion);
            this.tpGeneral.Controls.Add(this.cbGeneralRepeat);
            this.tpGeneral.Controls.Add(this.btnGeneralTooltip);
            this.tpGeneral.Controls.Add(this.tbGeneralTooltip);
            this.tpGeneral.Controls.Add(this.lblGeneralTooltip);
            this.tpGeneral.Controls.Add(this.tbGeneralName);
            this.tpGeneral.Controls.Add(this.lblGeneralName);
            this.tpGeneral.Location = new System.Drawing.Point(4, 22);
            this.tpGeneral.Name = "tpGeneral";
            this.tpGeneral.Padding = new System.Windows.Forms.Padding(3);
            this.tpGeneral.Size = new System.Drawing.Size(490, 318);
            this.tpGeneral.TabIndex = 0;
            this.tpGeneral.Text = "General";
            // 
            // cbGeneralContainingGroup
            // 
            this.cbGeneralContainingGroup.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.cbGeneralContainingGroup.Enabled = false;
            this.cbGeneralContainingGroup.FormattingEnabled = true;
            this.cbGeneralContainingGroup.Location = new System.Drawing.Point(31, 129);
            this.cbGeneralContainingGroup.Name = "cbGeneralContainingGroup";
            this.cbGeneralContainingGroup.Size = new System.Drawing.Size(442, 21);
            this.cbGeneralContainingGroup.TabIndex = 14;
            // 
            // lblGeneralContainingGroup
            // 
            this.lblGeneralContainingGroup.AutoSize = true;
            this.lblGeneralContainingGroup.Enabled = false;
            this.lblGeneralContainingGroup.Location = new System.Drawing.Point(28, 113);
            this.lblGeneralContainingGroup.Name = "lblGeneralContainingGroup";
            this.lblGeneralContainingGroup.Size = new System.Drawing.Size(140, 13);
            this.lblGeneralContainingGroup.TabIndex = 13;
            this.lblGeneralContainingGroup.Text = "Containing group or dataset:";
            // 
            // cbGeneralHideDuplicates
            // 
            this.cbGeneralHideDuplicates.AutoSize = true;
            this.cbGeneralHideDuplicates.Location = new System.Drawing.Point(10, 93);
            this.cbGeneralHideDuplicates.Name = "cbGeneralHideDuplicates";
            this.cbGeneralHideDuplicates.Size = new System.Drawing.Size(99, 17);
            this.cbGeneralHideDuplicates.TabIndex = 12;
            this.cbGeneralHideDuplicates.Text = "Hide duplicates";
            this.cbGeneralHideDuplicates.UseVisualStyleBackColor = true;
            this.cbGeneralHideDuplicates.CheckedChanged += new System.EventHandler(this.cbGeneralHideDuplicates_CheckedChanged);
            // 
            // btnGeneralValue
            // 
            this.btnGeneralValue.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnGeneralValue.Location = new System.Drawing.Point(443, 64);
            this.btnGeneralValue.Name = "btnGeneralValue";
            this.btnGeneralValue.Size = new System.Drawing.Size(29, 23);
            this.btnGeneralValue.TabIndex = 4;
            this.btnGeneralValue.UseVisualStyleBackColor = true;
            this.btnGeneralValue.Click += new System.EventHandler(this.btnGeneralValue_Click);
            // 
            // btnGeneralValueStyle
            // 
            this.btnGeneralValueStyle.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnGeneralValueStyle.Location = new System.Drawing.Point(444, 89);
            this.btnGeneralValueStyle.Name = "btnGeneralValueStyle";
            this.btnGeneralValueStyle.Size = new System.Drawing.Size(29, 23);
            this.btnGeneralValueStyle.TabIndex = 5;
            this.btnGeneralValueStyle.UseVisualStyleBackColor = true;
            this.btnGeneralValueStyle.Visible = false;
            this.btnGeneralValueStyle.Click += new System.EventHandler(this.btnGeneralValueStyle_Click);
            // 
            // cbGeneralValue
            // 
            this.cbGeneralValue.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.cbGeneralValue.FormattingEnabled = true;
            this.cbGeneralValue.Location = new System.Drawing.Point(10, 66);
            this.cbGeneralValue.Name = "cbGeneralValue";
            this.cbGeneralValue.Size = new System.Drawing.Size(427, 21);
            this.cbGeneralValue.TabIndex = 3;
            // 
            // lblGeneralValue
            // 
            this.lblGeneralValue.AutoSize = true;
            this.lblGeneralValue.Location = new System.Drawing.Point(10, 49);
            this.lblGeneralValue.Name = "lblGeneralValue";
            this.lblGeneralValue.Size = new System.Drawing.Size(37, 13);
            this.lblGeneralValue.TabIndex = 2;
            this.lblGeneralValue.Text = "Value:";
            // 
            // cbGeneralDataRegion
            // 
            this.cbGeneralDataRegion.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.cbGeneralDataRegion.FormattingEnabled = true;
            this.cbGeneralDataRegion.Location = new System.Drawing.Point(31, 210);
            this.cbGeneralDataRegion.Name = "cbGeneralDataRegion";
            this.cbGeneralDataRegion.Size = new System.Drawing.Size(441, 21);
            this.cbGeneralDataRegion.TabIndex = 11;
            this.cbGeneralDataRegion.Visible = false;
            // 
            // lblGeneralDataRegion
            // 
            this.lblGeneralDataRegion.AutoSize = true;
            this.lblGeneralDataRegion.Location = new System.Drawing.Point(28, 194);
            this.lblGeneralDataRegion.Name = "lblGeneralDataRegion";
            this.lblGeneralDataRegion.Size = new System.Drawing.Size(65, 13);
            this.lblGeneralDataRegion.TabIndex = 10;
            this.lblGeneralDataRegion.Text = "Data region:";
            this.lblGeneralDataRegion.Visible = false;
            // 
            // cbGeneralRepeat
            // 
            this.cbGeneralRepeat.AutoSize = true;
            this.cbGeneralRepeat.Checked = true;
            this.cbGeneralRepeat.CheckState = System.Windows.Forms.CheckState.Checked;
            this.cbGeneralRepeat.Location = new System.Drawing.Point(10, 174);
            this.cbGeneralRepeat.Name = "cbGeneralRepeat";
            this.cbGeneralRepeat.Size = new System.Drawing.Size(262, 17);
            this.cbGeneralRepeat.TabIndex = 9;
            this.cbGeneralRepeat.Text = "Repeat report item with data region on every page";
            this.cbGeneralRepeat.UseVisualStyleBackColor = true;
            this.cbGeneralRepeat.Visible = false;
            this.cbGeneralRepeat.CheckedChanged += new System.EventHandler(this.cbGeneralRepeat_CheckedChanged);
            // 
            // btnGeneralTooltip
            // 
            this.btnGeneralTooltip.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnGeneralTooltip.Location = new System.Drawing.Point(444, 249);
            this.btnGeneralTooltip.Name = "btnGeneralTooltip";
            this.btnGeneralTooltip.Size = new System.Drawing.Size(29, 23);
            this.btnGeneralTooltip.TabIndex = 8;
            this.btnGeneralTooltip.UseVisualStyleBackColor = true;
            this.btnGeneralTooltip.Visible = false;
            this.btnGeneralTooltip.Click += new System.EventHandler(this.btnGeneralTooltip_Click);
            // 
            // tbGeneralTooltip
            // 
            this.tbGeneralTooltip.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.tbGeneralTooltip.Location = new System.Drawing.Point(10, 251);
            this.tbGeneralTooltip.Name = "tbGeneralTooltip";
            this.tbGeneralTooltip.Size = new System.Drawing.Size(427, 20);
            this.tbGeneralTooltip.TabIndex = 7;
            this.tbGeneralTooltip.Visible = false;
            // 
            // lblGeneralTooltip
            // 
            this.lblGeneralTooltip.AutoSize = true;
            this.lblGeneralTooltip.Location = new System.Drawing.Point(10, 234);
            this.lblGeneralTooltip.Name = "lblGeneralTooltip";
            this.lblGeneralTooltip.Size = new System.Drawing.Size(38, 13);
            this.lblGeneralTooltip.TabIndex = 6;
            this.lblGeneralTooltip.Text = "Tolltip:";
            this.lblGeneralTooltip.Visible = false;
            // 
            // tbGeneralName
            // 
            this.tbGeneralName.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.tbGeneralName.Location = new System.Drawing.Point(10, 24);
            this.tbGeneralName.Name = "tbGeneralName";
            this.tbGeneralName.Size = new System.Drawing.Size(463, 20);
            this.tbGeneralName.TabIndex = 1;
            // 
            // lblGeneralName
            // 
            this.lblGeneralName.AutoSize = true;
            this.lblGeneralName.Location = new System.Drawing.Point(7, 7);
            this.lblGeneralName.Name = "lblGeneralName";
            this.lblGeneralName.Size = new System.Drawing.Size(38, 13);
            this.lblGeneralName.TabIndex = 0;
            this.lblGeneralName.Text = "Name:";
            // 
            // tpVisibility
            // 
            this.tpVisibility.BackColor = System.Drawing.SystemColors.ButtonFace;
            this.tpVisibility.Controls.Add(this.gbVisibilityInitialAppearance);
            this.tpVisibility.Controls.Add(this.cbVisibilityReportItem);
            this.tpVisibility.Controls.Add(this.lblVisibilityReportItem);
            this.tpVisibility.Controls.Add(this.cbVisibilityCanBeToggled);
            this.tpVisibility.Controls.Add(this.gbVisibilityInitialVisibility);
            this.tpVisibility.Location = new System.Drawing.Point(4, 22);
            this.tpVisibility.Name = "tpVisibility";
            this.tpVisibility.Padding = new System.Windows.Forms.Padding(3);
            this.tpVisibility.Size = new System.Drawing.Size(490, 318);
            this.tpVisibility.TabIndex = 1;
            this.tpVisibility.Text = "Visibility";
            // 
            // gbVisibilityInitialAppearance
            // 
            this.gbVisibilityInitialAppearance.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.gbVisibilityInitialAppearance.Controls.Add(this.btnVisibilityImageExpression);
            this.gbVisibilityInitialAppearance.Controls.Add(this.tbVisibilityImageExpression);
            this.gbVisibilityInitialAppearance.Controls.Add(this.rbVisibilityImageExpression);
            this.gbVisibilityInitialAppearance.Controls.Add(this.rbVisibilityImageCollapsed);
            this.gbVisibilityInitialAppearance.Controls.Add(this.rbVisibilityImageExpanded);
            this.gbVisibilityInitialAppearance.Location = new System.Drawing.Point(7, 199);
            this.gbVisibilityInitialAppearance.Name = "gbVisibilityInitialAppearance";
            this.gbVisibilityInitialAppearance.Size = new System.Drawing.Size(471, 99);
            this.gbVisibilityInitialAppearance.TabIndex = 0;
            this.gbVisibilityInitialAppearance.TabStop = false;
            this.gbVisibilityInitialAppearance.Text = "Initial appearance of the toggle image for this report item";
            // 
            // btnVisibilityImageExpression
            // 
            this.btnVisibilityImageExpression.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnVisibilityImageExpression.Enabled = false;
            this.btnVisibilityImageExpression.Location = new System.Drawing.Point(436, 66);
            this.btnVisibilityImageExpression.Name = "btnVisibilityImageExpression";
            this.btnVisibilityImageExpression.Size = new System.Drawing.Size(29, 23);
            this.btnVisibilityImageExpression.TabIndex = 4;
            this.btnVisibilityImageExpression.UseVisualStyleBackColor = true;
            this.btnVisibilityImageExpression.Click += new System.EventHandler(this.btnVisibilityImageExpression_Click);
            // 
            // tbVisibilityImageExpression
            // 
            this.tbVisibilityImageExpression.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.tbVisibilityImageExpression.Enabled = false;
            this.tbVisibilityImageExpression.Location = new System.Drawing.Point(171, 68);
            this.tbVisibilityImageExpression.Name = "tbVisibilityImageExpression";
            this.tbVisibilityImageExpression.Size = new System.Drawing.Size(259, 20);
            this.tbVisibilityImageExpression.TabIndex = 3;
            // 
            // rbVisibilityImageExpression
            // 
            this.rbVisibilityImageExpression.AutoSize = true;
            this.rbVisibilityImageExpression.Location = new System.Drawing.Point(7, 68);
            this.rbVisibilityImageExpression.Name = "rbVisibilityImageExpression";
            this.rbVisibilityImageExpression.Size = new System.Drawing.Size(79, 17);
            this.rbVisibilityImageExpression.TabIndex = 2;
            this.rbVisibilityImageExpression.Text = "Expression:";
            this.rbVisibilityImageExpression.UseVisualStyleBackColor = true;
            this.rbVisibilityImageExpression.CheckedChanged += new System.EventHandler(this.rbVisibilityImageExpression_CheckedChanged);
            // 
            // rbVisibilityImageCollapsed
            // 
            this.rbVisibilityImageCollapsed.AutoSize = true;
            this.rbVisibilityImageCollapsed.Checked = true;
            this.rbVisibilityImageCollapsed.Location = new System.Drawing.Point(7, 44);
            this.rbVisibilityImageCollapsed.Name = "rbVisibilityImageCollapsed";
            this.rbVisibilityImageCollapsed.Size = new System.Drawing.Size(86, 17);
            this.rbVisibilityImageCollapsed.TabIndex = 1;
            this.rbVisibilityImageCollapsed.TabStop = true;
            this.rbVisibilityImageCollapsed.Text = "Collapsed (+)";
            this.rbVisibilityImageCollapsed.UseVisualStyleBackColor = true;
            // 
            // rbVisibilityImageExpanded
            // 
            this.rbVisibilityImageExpanded.AutoSize = true;
            this.rbVisibilityImageExpanded.Location = new System.Drawing.Point(7, 20);
            this.rbVisibilityImageExpanded.Name = "rbVisibilityImageExpanded";
            this.rbVisibilityImageExpanded.Size = new System.Drawing.Size(85, 17);
            this.rbVisibilityImageExpanded.TabIndex = 0;
            this.rbVisibilityImageExpanded.Text = "Expanded (-)";
            this.rbVisibilityImageExpanded.UseVisualStyleBackColor = true;
            // 
            // cbVisibilityReportItem
            // 
            this.cbVisibilityReportItem.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.cbVisibilityReportItem.Enabled = false;
            this.cbVisibilityReportItem.FormattingEnabled = true;
            this.cbVisibilityReportItem.Location = new System.Drawing.Point(39, 163);
            this.cbVisibilityReportItem.Name = "cbVisibilityReportItem";
            this.cbVisibilityReportItem.Size = new System.Drawing.Size(291, 21);
            this.cbVisibilityReportItem.TabIndex = 4;
            // 
            // lblVisibilityReportItem
            // 
            this.lblVisibilityReportItem.AutoSize = true;
            this.lblVisibilityReportItem.Enabled = false;
            this.lblVisibilityReportItem.Location = new System.Drawing.Point(36, 146);
            this.lblVisibilityReportItem.Name = "lblVisibilityReportItem";
            this.lblVisibilityReportItem.Size = new System.Drawing.Size(64, 13);
            this.lblVisibilityReportItem.TabIndex = 3;
            this.lblVisibilityReportItem.Text = "Report item:";
            // 
            // cbVisibilityCanBeToggled
            // 
            this.cbVisibilityCanBeToggled.AutoSize = true;
            this.cbVisibilityCanBeToggled.Location = new System.Drawing.Point(7, 122);
            this.cbVisibilityCanBeToggled.Name = "cbVisibilityCanBeToggled";
            this.cbVisibilityCanBeToggled.Size = new System.Drawing.Size(241, 17);
            this.cbVisibilityCanBeToggled.TabIndex = 2;
            this.cbVisibilityCanBeToggled.Text = "Visibility can be toggled by another report item";
            this.cbVisibilityCanBeToggled.UseVisualStyleBackColor = true;
            this.cbVisibilityCanBeToggled.CheckedChanged += new System.EventHandler(this.cbVisibilityCanBeToggled_CheckedChanged);
            // 
            // gbVisibilityInitialVisibility
            // 
            this.gbVisibilityInitialVisibility.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.gbVisibilityInitialVisibility.Controls.Add(this.btnVisibilityExpression);
            this.gbVisibilityInitialVisibility.Controls.Add(this.tbVisibilityExpression);
            this.gbVisibilityInitialVisibility.Controls.Add(this.rbVisibilityExpression);
            this.gbVisibilityInitialVisibility.Controls.Add(this.rbVisibilityHidden);
            this.gbVisibilityInitialVisibility.Controls.Add(this.rbVisibilityVisible);
            this.gbVisibilityInitialVisibility.Location = new System.Drawing.Point(7, 7);
            this.gbVisibilityInitialVisibility.Name = "gbVisibilityInitialVisibility";
            this.gbVisibilityInitialVisibility.Size = new System.Drawing.Size(471, 99);
            this.gbVisibilityInitialVisibility.TabIndex = 1;
            this.gbVisibilityInitialVisibility.TabStop = false;
            this.gbVisibilityInitialVisibility.Text = "Initial visibility";
            // 
            // btnVisibilityExpression
            // 
            this.btnVisibilityExpression.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnVisibilityExpression.Enabled = false;
            this.btnVisibilityExpression.Location = new System.Drawing.Point(436, 66);
            this.btnVisibilityExpression.Name = "btnVisibilityExpression";
            this.btnVisibilityExpression.Size = new System.Drawing.Size(29, 23);
            this.btnVisibilityExpression.TabIndex = 4;
            this.btnVisibilityExpression.UseVisualStyleBackColor = true;
            this.btnVisibilityExpression.Click += new System.EventHandler(this.btnVisibilityExpression_Click);
            // 
            // tbVisibilityExpression
            // 
            this.tbVisibilityExpression.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.tbVisibilityExpression.Enabled = false;
            this.tbVisibilityExpression.Location = new System.Drawing.Point(193, 67);
            this.tbVisibilityExpression.Name = "tbVisibilityExpression";
            this.tbVisibilityExpression.Size = new System.Drawing.Size(237, 20);
            this.tbVisibilityExpression.TabIndex = 3;
            // 
            // rbVisibilityExpression
            // 
            this.rbVisibilityExpression.AutoSize = true;
            this.rbVisibilityExpression.Location = new System.Drawing.Point(7, 68);
            this.rbVisibilityExpression.Name = "rbVisibilityExpression";
            this.rbVisibilityExpression.Size = new System.Drawing.Size(79, 17);
            this.rbVisibilityExpression.TabIndex = 2;
            this.rbVisibilityExpression.Text = "Expression:";
            this.rbVisibilityExpression.UseVisualStyleBackColor = true;
            this.rbVisibilityExpression.CheckedChanged += new System.EventHandler(this.rbVisibilityExpression_CheckedChanged);
            // 
            // rbVisibilityHidden
            // 
            this.rbVisibilityHidden.AutoSize = true;
            this.rbVisibilityHidden.Location = new System.Drawing.Point(7, 44);
            this.rbVisibilityHidden.Name = "rbVisibilityHidden";
            this.rbVisibilityHidden.Size = new System.Drawing.Size(59, 17);
            this.rbVisibilityHidden.TabIndex = 1;
            this.rbVisibilityHidden.Text = "Hidden";
            this.rbVisibilityHidden.UseVisualStyleBackColor = true;
            // 
            // rbVisibilityVisible
            // 
            this.rbVisibilityVisible.AutoSize = true;
            this.rbVisibilityVisible.Checked = true;
            this.rbVisibilityVisible.Location = new System.Drawing.Point(7, 20);
            this.rbVisibilityVisible.Name = "rbVisibilityVisible";
            this.rbVisibilityVisible.Size = new System.Drawing.Size(55, 17);
            this.rbVisibilityVisible.TabIndex = 0;
            this.rbVisibilityVisible.TabStop = true;
            this.rbVisibilityVisible.Text = "Visible";
            this.rbVisibilityVisible.UseVisualStyleBackColor = true;
            // 
            // tpFormat
            // 
            this.tpFormat.BackColor = System.Drawing.SystemColors.ButtonFace;
            this.tpFormat.Controls.Add(this.cbFormatVerticalAligne);
            this.tpFormat.Controls.Add(this.lblFormatVerticalAligne);
            this.tpFormat.Controls.Add(this.gbFormatAmmountOfSpace);
            this.tpFormat.Controls.Add(this.cbFormatHorizontalAligne);
            this.tpFormat.Controls.Add(this.gbFormatTextboxHeight);
            this.tpFormat.Controls.Add(this.lblFormatHorizontalAligne);
            this.tpFormat.Controls.Add(this.cbFormatWritingMode);
            this.tpFormat.Controls.Add(this.cbFormatLineHeight);
            this.tpFormat.Controls.Add(this.lblFormatWritingMode);
            this.tpFormat.Controls.Add(this.lblFormatLineHeight);
            this.tpFormat.Controls.Add(this.cbFormatTextDirection);
            this.tpFormat.Controls.Add(this.btnFormatFormatCode);
            this.tpFormat.Controls.Add(this.lblFormatTextDirection);
            this.tpFormat.Controls.Add(this.tbFormatFormatCode);
            this.tpFormat.Controls.Add(this.lblFormatFormatCode);
            this.tpFormat.Location = new System.Drawing.Point(4, 22);
            this.tpFormat.Name = "tpFormat";
            this.tpFormat.Padding = new System.Windows.Forms.Padding(3);
            this.tpFormat.Size = new System.Drawing.Size(490, 318);
            this.tpFormat.TabIndex = 3;
            this.tpFormat.Text = "Format";
            // 
            // cbFormatVerticalAligne
            // 
            this.cbFormatVerticalAligne.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbFormatVerticalAligne.FormattingEnabled = true;
            this.cbFormatVerticalAligne.Location = new System.Drawing.Point(212, 67);
            this.cbFormatVerticalAligne.Name = "cbFormatVerticalAligne";
            this.cbFormatVerticalAligne.Size = new System.Drawing.Size(145, 21);
            this.cbFormatVerticalAligne.TabIndex = 8;
            // 
            // lblFormatVerticalAligne
            // 
            this.lblFormatVerticalAligne.AutoSize = true;
            this.lblFormatVerticalAligne.Location = new System.Drawing.Point(209, 51);
            this.lblFormatVerticalAligne.Name = "lblFormatVerticalAligne";
            this.lblFormatVerticalAligne.Size = new System.Drawing.Size(76, 13);
            this.lblFormatVerticalAligne.TabIndex = 7;
            this.lblFormatVerticalAligne.Text = "Vertical aligne:";
            // 
            // gbFormatAmmountOfSpace
            // 
            this.gbFormatAmmountOfSpace.Controls.Add(this.cbFormatPaddingBottom);
            this.gbFormatAmmountOfSpace.Controls.Add(this.lblFormatPaddingBottom);
            this.gbFormatAmmountOfSpace.Controls.Add(this.cbFormatPaddingTop);
            this.gbFormatAmmountOfSpace.Controls.Add(this.lblFormatPaddingTop);
            this.gbFormatAmmountOfSpace.Controls.Add(this.cbFormatPaddingRight);
            this.gbFormatAmmountOfSpace.Controls.Add(this.lblFormatPaddingRight);
            this.gbFormatAmmountOfSpace.Controls.Add(this.cbFormatPaddingLeft);
            this.gbFormatAmmountOfSpace.Controls.Add(this.lblFormatPaddingLeft);
            this.gbFormatAmmountOfSpace.Location = new System.Drawing.Point(14, 225);
            this.gbFormatAmmountOfSpace.Name = "gbFormatAmmountOfSpace";
            this.gbFormatAmmountOfSpace.Size = new System.Drawing.Size(455, 76);
            this.gbFormatAmmountOfSpace.TabIndex = 14;
            this.gbFormatAmmountOfSpace.TabStop = false;
            this.gbFormatAmmountOfSpace.Text = "Amount of space to leave on each side of report item";
            this.gbFormatAmmountOfSpace.Visible = false;
            // 
            // cbFormatPaddingBottom
            // 
            this.cbFormatPaddingBottom.FormattingEnabled = true;
            this.cbFormatPaddingBottom.Location = new System.Drawing.Point(287, 42);
            this.cbFormatPaddingBottom.Name = "cbFormatPaddingBottom";
            this.cbFormatPaddingBottom.Size = new System.Drawing.Size(59, 21);
            this.cbFormatPaddingBottom.TabIndex = 7;
            // 
            // lblFormatPaddingBottom
            // 
            this.lblFormatPaddingBottom.AutoSize = true;
            this.lblFormatPaddingBottom.Location = new System.Drawing.Point(284, 25);
            this.lblFormatPaddingBottom.Name = "lblFormatPaddingBottom";
            this.lblFormatPaddingBottom.Size = new System.Drawing.Size(43, 13);
            this.lblFormatPaddingBottom.TabIndex = 3;
            this.lblFormatPaddingBottom.Text = "Bottom:";
            // 
            // cbFormatPaddingTop
            // 
            this.cbFormatPaddingTop.FormattingEnabled = true;
            this.cbFormatPaddingTop.Location = new System.Drawing.Point(198, 42);
            this.cbFormatPaddingTop.Name = "cbFormatPaddingTop";
            this.cbFormatPaddingTop.Size = new System.Drawing.Size(59, 21);
            this.cbFormatPaddingTop.TabIndex = 6;
            // 
            // lblFormatPaddingTop
            // 
            this.lblFormatPaddingTop.AutoSize = true;
            this.lblFormatPaddingTop.Location = new System.Drawing.Point(195, 25);
            this.lblFormatPaddingTop.Name = "lblFormatPaddingTop";
            this.lblFormatPaddingTop.Size = new System.Drawing.Size(29, 13);
            this.lblFormatPaddingTop.TabIndex = 2;
            this.lblFormatPaddingTop.Text = "Top:";
            // 
            // cbFormatPaddingRight
            // 
            this.cbFormatPaddingRight.FormattingEnabled = true;
            this.cbFormatPaddingRight.Location = new System.Drawing.Point(106, 42);
            this.cbFormatPaddingRight.Name = "cbFormatPaddingRight";
            this.cbFormatPaddingRight.Size = new System.Drawing.Size(59, 21);
            this.cbFormatPaddingRight.TabIndex = 5;
            // 
            // lblFormatPaddingRight
            // 
            this.lblFormatPaddingRight.AutoSize = true;
            this.lblFormatPaddingRight.Location = new System.Drawing.Point(103, 25);
            this.lblFormatPaddingRight.Name = "lblFormatPaddingRight";
            this.lblFormatPaddingRight.Size = new System.Drawing.Size(35, 13);
            this.lblFormatPaddingRight.TabIndex = 1;
            this.lblFormatPaddingRight.Text = "Right:";
            // 
            // cbFormatPaddingLeft
            // 
            this.cbFormatPaddingLeft.FormattingEnabled = true;
            this.cbFormatPaddingLeft.Location = new System.Drawing.Point(20, 42);
            this.cbFormatPaddingLeft.Name = "cbFormatPaddingLeft";
            this.cbFormatPaddingLeft.Size = new System.Drawing.Size(62, 21);
            this.cbFormatPaddingLeft.TabIndex = 4;
            // 
            // lblFormatPaddingLeft
            // 
            this.lblFormatPaddingLeft.AutoSize = true;
            this.lblFormatPaddingLeft.Location = new System.Drawing.Point(17, 25);
            this.lblFormatPaddingLeft.Name = "lblFormatPaddingLeft";
            this.lblFormatPaddingLeft.Size = new System.Drawing.Size(28, 13);
            this.lblFormatPaddingLeft.TabIndex = 0;
            this.lblFormatPaddingLeft.Text = "Left:";
            // 
            // cbFormatHorizontalAligne
            // 
            this.cbFormatHorizontalAligne.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbFormatHorizontalAligne.FormattingEnabled = true;
            this.cbFormatHorizontalAligne.Location = new System.Drawing.Point(34, 70);
            this.cbFormatHorizontalAligne.Name = "cbFormatHorizontalAligne";
            this.cbFormatHorizontalAligne.Size = new System.Drawing.Size(145, 21);
            this.cbFormatHorizontalAligne.TabIndex = 6;
            // 
            // gbFormatTextboxHeight
            // 
            this.gbFormatTextboxHeight.Controls.Add(this.cbFormatHeightCanDecrease);
            this.gbFormatTextboxHeight.Controls.Add(this.cbFormatHeightCanIncrease);
            this.gbFormatTextboxHeight.Location = new System.Drawing.Point(14, 150);
            this.gbFormatTextboxHeight.Name = "gbFormatTextboxHeight";
            this.gbFormatTextboxHeight.Size = new System.Drawing.Size(455, 69);
            this.gbFormatTextboxHeight.TabIndex = 13;
            this.gbFormatTextboxHeight.TabStop = false;
            this.gbFormatTextboxHeight.Text = "Textbox height";
            // 
            // cbFormatHeightCanDecrease
            // 
            this.cbFormatHeightCanDecrease.AutoSize = true;
            this.cbFormatHeightCanDecrease.Location = new System.Drawing.Point(20, 43);
            this.cbFormatHeightCanDecrease.Name = "cbFormatHeightCanDecrease";
            this.cbFormatHeightCanDecrease.Size = new System.Drawing.Size(210, 17);
            this.cbFormatHeightCanDecrease.TabIndex = 1;
            this.cbFormatHeightCanDecrease.Text = "Can decrease to accomodate contents";
            this.cbFormatHeightCanDecrease.UseVisualStyleBackColor = true;
            // 
            // cbFormatHeightCanIncrease
            // 
            this.cbFormatHeightCanIncrease.AutoSize = true;
            this.cbFormatHeightCanIncrease.Checked = true;
            this.cbFormatHeightCanIncrease.CheckState = System.Windows.Forms.CheckState.Checked;
            this.cbFormatHeightCanIncrease.Location = new System.Drawing.Point(20, 19);
            this.cbFormatHeightCanIncrease.Name = "cbFormatHeightCanIncrease";
            this.cbFormatHeightCanIncrease.Size = new System.Drawing.Size(206, 17);
            this.cbFormatHeightCanIncrease.TabIndex = 0;
            this.cbFormatHeightCanIncrease.Text = "Can increase to accomodate contents";
            this.cbFormatHeightCanIncrease.UseVisualStyleBackColor = true;
            // 
            // lblFormatHorizontalAligne
            // 
            this.lblFormatHorizontalAligne.AutoSize = true;
            this.lblFormatHorizontalAligne.Location = new System.Drawing.Point(34, 53);
            this.lblFormatHorizontalAligne.Name = "lblFormatHorizontalAligne";
            this.lblFormatHorizontalAligne.Size = new System.Drawing.Size(88, 13);
            this.lblFormatHorizontalAligne.TabIndex = 5;
            this.lblFormatHorizontalAligne.Text = "Horizontal aligne:";
            // 
            // cbFormatWritingMode
            // 
            this.cbFormatWritingMode.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbFormatWritingMode.FormattingEnabled = true;
            this.cbFormatWritingMode.Location = new System.Drawing.Point(34, 114);
            this.cbFormatWritingMode.Name = "cbFormatWritingMode";
            this.cbFormatWritingMode.Size = new System.Drawing.Size(145, 21);
            this.cbFormatWritingMode.TabIndex = 12;
            // 
            // cbFormatLineHeight
            // 
            this.cbFormatLineHeight.FormattingEnabled = true;
            this.cbFormatLineHeight.Location = new System.Drawing.Point(212, 20);
            this.cbFormatLineHeight.Name = "cbFormatLineHeight";
            this.cbFormatLineHeight.Size = new System.Drawing.Size(145, 21);
            this.cbFormatLineHeight.TabIndex = 4;
            this.cbFormatLineHeight.Visible = false;
            // 
            // lblFormatWritingMode
            // 
            this.lblFormatWritingMode.AutoSize = true;
            this.lblFormatWritingMode.Location = new System.Drawing.Point(31, 98);
            this.lblFormatWritingMode.Name = "lblFormatWritingMode";
            this.lblFormatWritingMode.Size = new System.Drawing.Size(37, 13);
            this.lblFormatWritingMode.TabIndex = 11;
            this.lblFormatWritingMode.Text = "Mode:";
            // 
            // lblFormatLineHeight
            // 
            this.lblFormatLineHeight.AutoSize = true;
            this.lblFormatLineHeight.Location = new System.Drawing.Point(209, 3);
            this.lblFormatLineHeight.Name = "lblFormatLineHeight";
            this.lblFormatLineHeight.Size = new System.Drawing.Size(62, 13);
            this.lblFormatLineHeight.TabIndex = 3;
            this.lblFormatLineHeight.Text = "Line height:";
            this.lblFormatLineHeight.Visible = false;
            // 
            // cbFormatTextDirection
            // 
            this.cbFormatTextDirection.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbFormatTextDirection.FormattingEnabled = true;
            this.cbFormatTextDirection.Location = new System.Drawing.Point(215, 114);
            this.cbFormatTextDirection.Name = "cbFormatTextDirection";
            this.cbFormatTextDirection.Size = new System.Drawing.Size(145, 21);
            this.cbFormatTextDirection.TabIndex = 10;
            this.cbFormatTextDirection.Visible = false;
            // 
            // btnFormatFormatCode
            // 
            this.btnFormatFormatCode.Location = new System.Drawing.Point(150, 20);
            this.btnFormatFormatCode.Name = "btnFormatFormatCode";
            this.btnFormatFormatCode.Size = new System.Drawing.Size(29, 23);
            this.btnFormatFormatCode.TabIndex = 2;
            this.btnFormatFormatCode.UseVisualStyleBackColor = true;
            this.btnFormatFormatCode.Click += new System.EventHandler(this.btnFormatFormatCode_Click);
            // 
            // lblFormatTextDirection
            // 
            this.lblFormatTextDirection.AutoSize = true;
            this.lblFormatTextDirection.Location = new System.Drawing.Point(215, 97);
            this.lblFormatTextDirection.Name = "lblFormatTextDirection";
            this.lblFormatTextDirection.Size = new System.Drawing.Size(52, 13);
            this.lblFormatTextDirection.TabIndex = 9;
            this.lblFormatTextDirection.Text = "Direction:";
            this.lblFormatTextDirection.Visible = false;
            // 
            // tbFormatFormatCode
            // 
            this.tbFormatFormatCode.Location = new System.Drawing.Point(34, 22);
            this.tbFormatFormatCode.Name = "tbFormatFormatCode";
            this.tbFormatFormatCode.Size = new System.Drawing.Size(106, 20);
            this.tbFormatFormatCode.TabIndex = 1;
            // 
            // lblFormatFormatCode
            // 
            this.lblFormatFormatCode.AutoSize = true;
            this.lblFormatFormatCode.Location = new System.Drawing.Point(34, 5);
            this.lblFormatFormatCode.Name = "lblFormatFormatCode";
            this.lblFormatFormatCode.Size = new System.Drawing.Size(69, 13);
            this.lblFormatFormatCode.TabIndex = 0;
            this.lblFormatFormatCode.Text = "Format code:";
            // 
            // tpNavigation
            // 
            this.tpNavigation.BackColor = System.Drawing.SystemColors.ButtonFace;
            this.tpNavigation.Controls.Add(this.gbNavigationHyperlinkAction);
            this.tpNavigation.Controls.Add(this.btnNavigationBookmarkId);
            this.tpNavigation.Controls.Add(this.cbNavigationBookmarkId);
            this.tpNavigation.Controls.Add(this.lblBookmarkId);
            this.tpNavigation.Controls.Add(this.btnNavigationDocumentMapLabel);
            this.tpNavigation.Controls.Add(this.cbNavigationDocumentMapLabel);
            this.tpNavigation.Controls.Add(this.lblNavigationDocumentMapLabel);
            this.tpNavigation.Location = new System.Drawing.Point(4, 22);
            this.tpNavigation.Name = "tpNavigation";
            this.tpNavigation.Padding = new System.Windows.Forms.Padding(3);
            this.tpNavigation.Size = new System.Drawing.Size(490, 318);
            this.tpNavigation.TabIndex = 2;
            this.tpNavigation.Text = "Navigation";
            // 
            // gbNavigationHyperlinkAction
            // 
            this.gbNavigationHyperlinkAction.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.gbNavigationHyperlinkAction.Controls.Add(this.btnNavigationGoToReportParameters);
            this.gbNavigationHyperlinkAction.Controls.Add(this.btnNavigationGoToReportExpression);
            this.gbNavigationHyperlinkAction.Controls.Add(this.tbNavigationGoToReport);
            this.gbNavigationHyperlinkAction.Controls.Add(this.rbNavigationGoToReport);
            this.gbNavigationHyperlinkAction.Controls.Add(this.btnNavigationGoToHyperlink);
            this.gbNavigationHyperlinkAction.Controls.Add(this.cbNavigationGoToHyperlink);
            this.gbNavigationHyperlinkAction.Controls.Add(this.rbNavigationGoToHyperlink);
            this.gbNavigationHyperlinkAction.Controls.Add(this.btnNavigationGoToBookmark);
            this.gbNavigationHyperlinkAction.Controls.Add(this.cbNavigationGoToBookmark);
            this.gbNavigationHyperlinkAction.Controls.Add(this.rbNavigationGoToBookmark);
            this.gbNavigationHyperlinkAction.Controls.Add(this.rbNavigationNone);
            this.gbNavigationHyperlinkAction.Location = new System.Drawing.Point(10, 109);
            this.gbNavigationHyperlinkAction.Name = "gbNavigationHyperlinkAction";
            this.gbNavigationHyperlinkAction.Size = new System.Drawing.Size(468, 199);
            this.gbNavigationHyperlinkAction.TabIndex = 6;
            this.gbNavigationHyperlinkAction.TabStop = false;
            this.gbNavigationHyperlinkAction.Text = "Hyperlink action";
            // 
            // btnNavigationGoToReportParameters
            // 
            this.btnNavigationGoToReportParameters.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnNavigationGoToReportParameters.Enabled = false;
            this.btnNavigationGoToReportParameters.Location = new System.Drawing.Point(373, 166);
            this.btnNavigationGoToReportParameters.Name = "btnNavigationGoToReportParameters";
            this.btnNavigationGoToReportParameters.Size = new System.Drawing.Size(89, 23);
            this.btnNavigationGoToReportParameters.TabIndex = 10;
            this.btnNavigationGoToReportParameters.Text = "Parameters";
            this.btnNavigationGoToReportParameters.UseVisualStyleBackColor = true;
            this.btnNavigationGoToReportParameters.Click += new System.EventHandler(this.btnNavigationGoToReportParameters_Click);
            // 
            // btnNavigationGoToReportExpression
            // 
            this.btnNavigationGoToReportExpression.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnNavigationGoToReportExpression.Enabled = false;
            this.btnNavigationGoToReportExpression.Location = new System.Drawing.Point(338, 166);
            this.btnNavigationGoToReportExpression.Name = "btnNavigationGoToReportExpression";
            this.btnNavigationGoToReportExpression.Size = new System.Drawing.Size(29, 23);
            this.btnNavigationGoToReportExpression.TabIndex = 9;
            this.btnNavigationGoToReportExpression.Text = "...";
            this.btnNavigationGoToReportExpression.UseVisualStyleBackColor = true;
            this.btnNavigationGoToReportExpression.Click += new System.EventHandler(this.btnNavigationGoToReportExpression_Click);
            // 
            // tbNavigationGoToReport
            // 
            this.tbNavigationGoToReport.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.tbNavigationGoToReport.Enabled = false;
            this.tbNavigationGoToReport.Location = new System.Drawing.Point(26, 168);
            this.tbNavigationGoToReport.Name = "tbNavigationGoToReport";
            this.tbNavigationGoToReport.ReadOnly = true;
            this.tbNavigationGoToReport.Size = new System.Drawing.Size(306, 20);
            this.tbNavigationGoToReport.TabIndex = 8;
            // 
            // rbNavigationGoToReport
            // 
            this.rbNavigationGoToReport.AutoSize = true;
            this.rbNavigationGoToReport.Location = new System.Drawing.Point(7, 144);
            this.rbNavigationGoToReport.Name = "rbNavigationGoToReport";
            this.rbNavigationGoToReport.Size = new System.Drawing.Size(84, 17);
            this.rbNavigationGoToReport.TabIndex = 7;
            this.rbNavigationGoToReport.Text = "Go to report:";
            this.rbNavigationGoToReport.UseVisualStyleBackColor = true;
            this.rbNavigationGoToReport.CheckedChanged += new System.EventHandler(this.rbNavigationGoToReport_CheckedChanged);
            // 
            // btnNavigationGoToHyperlink
            // 
            this.btnNavigationGoToHyperlink.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnNavigationGoToHyperlink.Enabled = false;
            this.btnNavigationGoToHyperlink.Location = new System.Drawing.Point(433, 116);
            this.btnNavigationGoToHyperlink.Name = "btnNavigationGoToHyperlink";
            this.btnNavigationGoToHyperlink.Size = new System.Drawing.Size(29, 23);
            this.btnNavigationGoToHyperlink.TabIndex = 6;
            this.btnNavigationGoToHyperlink.UseVisualStyleBackColor = true;
            this.btnNavigationGoToHyperlink.Click += new System.EventHandler(this.btnNavigationGoToHyperlink_Click);
            // 
            // cbNavigationGoToHyperlink
            // 
            this.cbNavigationGoToHyperlink.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.cbNavigationGoToHyperlink.Enabled = false;
            this.cbNavigationGoToHyperlink.FormattingEnabled = true;
            this.cbNavigationGoToHyperlink.Location = new System.Drawing.Point(26, 117);
            this.cbNavigationGoToHyperlink.Name = "cbNavigationGoToHyperlink";
            this.cbNavigationGoToHyperlink.Size = new System.Drawing.Size(401, 21);
            this.cbNavigationGoToHyperlink.TabIndex = 5;
            // 
            // rbNavigationGoToHyperlink
            // 
            this.rbNavigationGoToHyperlink.AutoSize = true;
            this.rbNavigationGoToHyperlink.Location = new System.Drawing.Point(6, 95);
            this.rbNavigationGoToHyperlink.Name = "rbNavigationGoToHyperlink";
            this.rbNavigationGoToHyperlink.Size = new System.Drawing.Size(99, 17);
            this.rbNavigationGoToHyperlink.TabIndex = 4;
            this.rbNavigationGoToHyperlink.Text = "Go to hyperlink:";
            this.rbNavigationGoToHyperlink.UseVisualStyleBackColor = true;
            this.rbNavigationGoToHyperlink.CheckedChanged += new System.EventHandler(this.rbNavigationGoToHyperlink_CheckedChanged);
            // 
            // btnNavigationGoToBookmark
            // 
            this.btnNavigationGoToBookmark.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnNavigationGoToBookmark.Enabled = false;
            this.btnNavigationGoToBookmark.Location = new System.Drawing.Point(433, 68);
            this.btnNavigationGoToBookmark.Name = "btnNavigationGoToBookmark";
            this.btnNavigationGoToBookmark.Size = new System.Drawing.Size(29, 23);
            this.btnNavigationGoToBookmark.TabIndex = 3;
            this.btnNavigationGoToBookmark.UseVisualStyleBackColor = true;
            this.btnNavigationGoToBookmark.Click += new System.EventHandler(this.btnNavigationGoToBookmark_Click);
            // 
            // cbNavigationGoToBookmark
            // 
            this.cbNavigationGoToBookmark.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.cbNavigationGoToBookmark.Enabled = false;
            this.cbNavigationGoToBookmark.FormattingEnabled = true;
            this.cbNavigationGoToBookmark.Location = new System.Drawing.Point(26, 68);
            this.cbNavigationGoToBookmark.Name = "cbNavigationGoToBookmark";
            this.cbNavigationGoToBookmark.Size = new System.Drawing.Size(401, 21);
            this.cbNavigationGoToBookmark.TabIndex = 2;
            // 
            // rbNavigationGoToBookmark
            // 
            this.rbNavigationGoToBookmark.AutoSize = true;
            this.rbNavigationGoToBookmark.Location = new System.Drawing.Point(7, 44);
            this.rbNavigationGoToBookmark.Name = "rbNavigationGoToBookmark";
            this.rbNavigationGoToBookmark.Size = new System.Drawing.Size(104, 17);
            this.rbNavigationGoToBookmark.TabIndex = 1;
            this.rbNavigationGoToBookmark.Text = "Go to bookmark:";
            this.rbNavigationGoToBookmark.UseVisualStyleBackColor = true;
            this.rbNavigationGoToBookmark.CheckedChanged += new System.EventHandler(this.rbNavigationGoToBookmark_CheckedChanged);
            // 
            // rbNavigationNone
            // 
            this.rbNavigationNone.AutoSize = true;
            this.rbNavigationNone.Checked = true;
            this.rbNavigationNone.Location = new System.Drawing.Point(7, 20);
            this.rbNavigationNone.Name = "rbNavigationNone";
            this.rbNavigationNone.Size = new System.Drawing.Size(51, 17);
            this.rbNavigationNone.TabIndex = 0;
            this.rbNavigationNone.TabStop = true;
            this.rbNavigationNone.Text = "None";
            this.rbNavigationNone.UseVisualStyleBackColor = true;
            this.rbNavigationNone.CheckedChanged += new System.EventHandler(this.rbNavigationNone_CheckedChanged);
            // 
            // btnNavigationBookmarkId
            // 
            this.btnNavigationBookmarkId.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnNavigationBookmarkId.Location = new System.Drawing.Point(449, 67);
            this.btnNavigationBookmarkId.Name = "btnNavigationBookmarkId";
            this.btnNavigationBookmarkId.Size = new System.Drawing.Size(29, 23);
            this.btnNavigationBookmarkId.TabIndex = 5;
            this.btnNavigationBookmarkId.UseVisualStyleBackColor = true;
            this.btnNavigationBookmarkId.Click += new System.EventHandler(this.btnNavigationBookmarkId_Click);
            // 
            // cbNavigationBookmarkId
            // 
            this.cbNavigationBookmarkId.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.cbNavigationBookmarkId.FormattingEnabled = true;
            this.cbNavigationBookmarkId.Location = new System.Drawing.Point(10, 69);
            this.cbNavigationBookmarkId.Name = "cbNavigationBookmarkId";
            this.cbNavigationBookmarkId.Size = new System.Drawing.Size(433, 21);
            this.cbNavigationBookmarkId.TabIndex = 4;
            // 
            // lblBookmarkId
            // 
            this.lblBookmarkId.AutoSize = true;
            this.lblBookmarkId.Location = new System.Drawing.Point(7, 52);
            this.lblBookmarkId.Name = "lblBookmarkId";
            this.lblBookmarkId.Size = new System.Drawing.Size(72, 13);
            this.lblBookmarkId.TabIndex = 3;
            this.lblBookmarkId.Text = "Bookmark ID:";
            // 
            // btnNavigationDocumentMapLabel
            // 
            this.btnNavigationDocumentMapLabel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnNavigationDocumentMapLabel.Location = new System.Drawing.Point(449, 24);
            this.btnNavigationDocumentMapLabel.Name = "btnNavigationDocumentMapLabel";
            this.btnNavigationDocumentMapLabel.Size = new System.Drawing.Size(29, 23);
            this.btnNavigationDocumentMapLabel.TabIndex = 2;
            this.btnNavigationDocumentMapLabel.UseVisualStyleBackColor = true;
            this.btnNavigationDocumentMapLabel.Click += new System.EventHandler(this.btnNavigationDocumentMapLabel_Click);
            // 
            // cbNavigationDocumentMapLabel
            // 
            this.cbNavigationDocumentMapLabel.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.cbNavigationDocumentMapLabel.FormattingEnabled = true;
            this.cbNavigationDocumentMapLabel.Location = new System.Drawing.Point(10, 24);
            this.cbNavigationDocumentMapLabel.Name = "cbNavigationDocumentMapLabel";
            this.cbNavigationDocumentMapLabel.Size = new System.Drawing.Size(433, 21);
            this.cbNavigationDocumentMapLabel.TabIndex = 1;
            // 
            // lblNavigationDocumentMapLabel
            // 
            this.lblNavigationDocumentMapLabel.AutoSize = true;
            this.lblNavigationDocumentMapLabel.Location = new System.Drawing.Point(7, 7);
            this.lblNavigationDocumentMapLabel.Name = "lblNavigationDocumentMapLabel";
            this.lblNavigationDocumentMapLabel.Size = new System.Drawing.Size(107, 13);
            this.lblNavigationDocumentMapLabel.TabIndex = 0;
            this.lblNavigationDocumentMapLabel.Text = "Document map label:";
            // 
            // tpInteractiveSort
            // 
            this.tpInteractiveSort.BackColor = System.Drawing.SystemColors.ButtonFace;
            this.tpInteractiveSort.Controls.Add(this.gbInteractiveSortDetailScope);
            this.tpInteractiveSort.Controls.Add(this.gbInteractiveSortDataRegion);
            this.tpInteractiveSort.Controls.Add(this.btnInteractiveSortExpression);
            this.tpInteractiveSort.Controls.Add(this.cbInteractiveSortExpression);
            this.tpInteractiveSort.Controls.Add(this.lblInteractiveSortExpression);
            this.tpInteractiveSort.Controls.Add(this.cbInteractiveSortAdd);
            this.tpInteractiveSort.Location = new System.Drawing.Point(4, 22);
            this.tpInteractiveSort.Name = "tpInteractiveSort";
            this.tpInteractiveSort.Padding = new System.Windows.Forms.Padding(3);
            this.tpInteractiveSort.Size = new System.Drawing.Size(490, 318);
            this.tpInteractiveSort.TabIndex = 4;
            this.tpInteractiveSort.Text = "Interactive Sort";
            // 
            // gbInteractiveSortDetailScope
            // 
            this.gbInteractiveSortDetailScope.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.gbInteractiveSortDetailScope.Controls.Add(this.cbInteractiveSortEvaluateDataRegion);
            this.gbInteractiveSortDetailScope.Controls.Add(this.rbInteractiveSortEvaluateDataRegion);
            this.gbInteractiveSortDetailScope.Controls.Add(this.rbInteractiveSortDetailScope);
            this.gbInteractiveSortDetailScope.Enabled = false;
            this.gbInteractiveSortDetailScope.Location = new System.Drawing.Point(28, 190);
            this.gbInteractiveSortDetailScope.Name = "gbInteractiveSortDetailScope";
            this.gbInteractiveSortDetailScope.Size = new System.Drawing.Size(447, 100);
            this.gbInteractiveSortDetailScope.TabIndex = 5;
            this.gbInteractiveSortDetailScope.TabStop = false;
            this.gbInteractiveSortDetailScope.Text = "Evaluate sort expression in this scope";
            // 
            // cbInteractiveSortEvaluateDataRegion
            // 
            this.cbInteractiveSortEvaluateDataRegion.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.cbInteractiveSortEvaluateDataRegion.Enabled = false;
            this.cbInteractiveSortEvaluateDataRegion.FormattingEnabled = true;
            this.cbInteractiveSortEvaluateDataRegion.Location = new System.Drawing.Point(26, 68);
            this.cbInteractiveSortEvaluateDataRegion.Name = "cbInteractiveSortEvaluateDataRegion";
            this.cbInteractiveSortEvaluateDataRegion.Size = new System.Drawing.Size(406, 21);
            this.cbInteractiveSortEvaluateDataRegion.TabIndex = 2;
            // 
            // rbInteractiveSortEvaluateDataRegion
            // 
            this.rbInteractiveSortEvaluateDataRegion.AutoSize = true;
            this.rbInteractiveSortEvaluateDataRegion.Location = new System.Drawing.Point(7, 44);
            this.rbInteractiveSortEvaluateDataRegion.Name = "rbInteractiveSortEvaluateDataRegion";
            this.rbInteractiveSortEvaluateDataRegion.Size = new System.Drawing.Size(173, 17);
            this.rbInteractiveSortEvaluateDataRegion.TabIndex = 1;
            this.rbInteractiveSortEvaluateDataRegion.Text = "Choose data region or grouping";
            this.rbInteractiveSortEvaluateDataRegion.UseVisualStyleBackColor = true;
            this.rbInteractiveSortEvaluateDataRegion.CheckedChanged += new System.EventHandler(this.rbInteractiveSortEvaluateDataRegion_CheckedChanged);
            // 
            // rbInteractiveSortDetailScope
            // 
            this.rbInteractiveSortDetailScope.AutoSize = true;
            this.rbInteractiveSortDetailScope.Checked = true;
            this.rbInteractiveSortDetailScope.Location = new System.Drawing.Point(7, 20);
            this.rbInteractiveSortDetailScope.Name = "rbInteractiveSortDetailScope";
            this.rbInteractiveSortDetailScope.Size = new System.Drawing.Size(84, 17);
            this.rbInteractiveSortDetailScope.TabIndex = 0;
            this.rbInteractiveSortDetailScope.TabStop = true;
            this.rbInteractiveSortDetailScope.Text = "Detail scope";
            this.rbInteractiveSortDetailScope.UseVisualStyleBackColor = true;
            // 
            // gbInteractiveSortDataRegion
            // 
            this.gbInteractiveSortDataRegion.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.gbInteractiveSortDataRegion.Controls.Add(this.cbInteractiveSortDataRegion);
            this.gbInteractiveSortDataRegion.Controls.Add(this.rbInteractiveSortDataRegion);
            this.gbInteractiveSortDataRegion.Controls.Add(this.rbInteractiveSortCurrentScope);
            this.gbInteractiveSortDataRegion.Enabled = false;
            this.gbInteractiveSortDataRegion.Location = new System.Drawing.Point(28, 30);
            this.gbInteractiveSortDataRegion.Name = "gbInteractiveSortDataRegion";
            this.gbInteractiveSortDataRegion.Size = new System.Drawing.Size(447, 100);
            this.gbInteractiveSortDataRegion.TabIndex = 1;
            this.gbInteractiveSortDataRegion.TabStop = false;
            this.gbInteractiveSortDataRegion.Text = "Data region or grouping to sort";
            // 
            // cbInteractiveSortDataRegion
            // 
            this.cbInteractiveSortDataRegion.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.cbInteractiveSortDataRegion.Enabled = false;
            this.cbInteractiveSortDataRegion.FormattingEnabled = true;
            this.cbInteractiveSortDataRegion.Location = new System.Drawing.Point(26, 68);
            this.cbInteractiveSortDataRegion.Name = "cbInteractiveSortDataRegion";
            this.cbInteractiveSortDataRegion.Size = new System.Drawing.Size(406, 21);
            this.cbInteractiveSortDataRegion.TabIndex = 2;
            this.cbInteractiveSortDataRegion.TextChanged += new System.EventHandler(this.cbInteractiveSortDataRegion_TextChanged);
            // 
            // rbInteractiveSortDataRegion
            // 
            this.rbInteractiveSortDataRegion.AutoSize = true;
            this.rbInteractiveSortDataRegion.Location = new System.Drawing.Point(7, 44);
            this.rbInteractiveSortDataRegion.Name = "rbInteractiveSortDataRegion";
            this.rbInteractiveSortDataRegion.Size = new System.Drawing.Size(176, 17);
            this.rbInteractiveSortDataRegion.TabIndex = 1;
            this.rbInteractiveSortDataRegion.Text = "Choose data region or grouping:";
            this.rbInteractiveSortDataRegion.UseVisualStyleBackColor = true;
            this.rbInteractiveSortDataRegion.CheckedChanged += new System.EventHandler(this.rbInteractiveSortDataRegion_CheckedChanged);
            // 
            // rbInteractiveSortCurrentScope
            // 
            this.rbInteractiveSortCurrentScope.AutoSize = true;
            this.rbInteractiveSortCurrentScope.Checked = true;
            this.rbInteractiveSortCurrentScope.Location = new System.Drawing.Point(7, 20);
            this.rbInteractiveSortCurrentScope.Name = "rbInteractiveSortCurrentScope";
            this.rbInteractiveSortCurrentScope.Size = new System.Drawing.Size(91, 17);
            this.rbInteractiveSortCurrentScope.TabIndex = 0;
            this.rbInteractiveSortCurrentScope.TabStop = true;
            this.rbInteractiveSortCurrentScope.Text = "Current scope";
            this.rbInteractiveSortCurrentScope.UseVisualStyleBackColor = true;
            // 
            // btnInteractiveSortExpression
            // 
            this.btnInteractiveSortExpression.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnInteractiveSortExpression.Enabled = false;
            this.btnInteractiveSortExpression.Location = new System.Drawing.Point(446, 160);
            this.btnInteractiveSortExpression.Name = "btnInteractiveSortExpression";
            this.btnInteractiveSortExpression.Size = new System.Drawing.Size(29, 23);
            this.btnInteractiveSortExpression.TabIndex = 4;
            this.btnInteractiveSortExpression.UseVisualStyleBackColor = true;
            this.btnInteractiveSortExpression.Click += new System.EventHandler(this.btnInteractiveSortExpression_Click);
            // 
            // cbInteractiveSortExpression
            // 
            this.cbInteractiveSortExpression.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.cbInteractiveSortExpression.Enabled = false;
            this.cbInteractiveSortExpression.FormattingEnabled = true;
            this.cbInteractiveSortExpression.Location = new System.Drawing.Point(28, 160);
            this.cbInteractiveSortExpression.Name = "cbInteractiveSortExpression";
            this.cbInteractiveSortExpression.Size = new System.Drawing.Size(412, 21);
            this.cbInteractiveSortExpression.TabIndex = 3;
            // 
            // lblInteractiveSortExpression
            // 
            this.lblInteractiveSortExpression.AutoSize = true;
            this.lblInteractiveSortExpression.Enabled = false;
            this.lblInteractiveSortExpression.Location = new System.Drawing.Point(25, 143);
            this.lblInteractiveSortExpression.Name = "lblInteractiveSortExpression";
            this.lblInteractiveSortExpression.Size = new System.Drawing.Size(82, 13);
            this.lblInteractiveSortExpression.TabIndex = 2;
            this.lblInteractiveSortExpression.Text = "Sort expression:";
            // 
            // cbInteractiveSortAdd
            // 
            this.cbInteractiveSortAdd.AutoSize = true;
            this.cbInteractiveSortAdd.Location = new System.Drawing.Point(7, 7);
            this.cbInteractiveSortAdd.Name = "cbInteractiveSortAdd";
            this.cbInteractiveSortAdd.Size = new System.Drawing.Size(232, 17);
            this.cbInteractiveSortAdd.TabIndex = 0;
            this.cbInteractiveSortAdd.Text = "Add an interactive sort action to this textbox";
            this.cbInteractiveSortAdd.UseVisualStyleBackColor = true;
            this.cbInteractiveSortAdd.CheckedChanged += new System.EventHandler(this.cbInteractiveSortAdd_CheckedChanged);
            // 
            // btnOK
            // 
            this.btnOK.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnOK.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.btnOK.Location = new System.Drawing.Point(348, 356);
            this.btnOK.Name = "btnOK";
            this.btnOK.Size = new System.Drawing.Size(75, 23);
            this.btnOK.TabIndex = 1;
            this.btnOK.Text = "OK";
            this.btnOK.UseVisualStyleBackColor = true;
            // 
            // btnCancel
            // 
            this.btnCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.Location = new System.Drawing.Point(429, 356);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(75, 23);
            this.btnCancel.TabIndex = 2;
            this.btnCancel.Text = "Cancel";
            this.btnCancel.UseVisualStyleBackColor = true;
            // 
            // TextboxProperties
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.btnCancel;
            this.ClientSize = new System.Drawing.Size(520, 389);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.btnOK);
            this.Controls.Add(this.tpFont);
            this.KeyPreview = true;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.MinimumSize = new System.Drawing.Size(465, 419);
            this.Name = "TextboxProperties";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "TextboxProperties";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.TextboxProperties_FormClosing);
            this.KeyUp += new System.Windows.Forms.KeyEventHandler(this.TextboxProperties_KeyUp);
            this.tpFont.ResumeLayout(false);
            this.tpGeneral.ResumeLayout(false);
            this.tpGeneral.PerformLayout();
            this.tpVisibility.ResumeLayout(false);
            this.tpVisibility.PerformLayout();
            this.gbVisibilityInitialAppearance.ResumeLayout(false);
            this.gbVisibilityInitialAppearance.PerformLayout();
            this.gbVisibilityInitialVisibility.ResumeLayout(false);
            this.gbVisibilityInitialVisibility.PerformLayout();
            this.tpFormat.ResumeLayout(false);
            this.tpFormat.PerformLayout();
            this.gbFormatAmmountOfSpace.ResumeLayout(false);
            this.gbFormatAmmountOfSpace.PerformLayout();
            this.gbFormatTextboxHeight.ResumeLayout(false);
            this.gbFormatTextboxHeight.PerformLayout();
            this.tpNavigation.ResumeLayout(false);
            this.tpNavigation.PerformLayout();
            this.gbNavigationHyperlinkAction.ResumeLayout(false);
            this.gbNavigationHyperlinkAction.PerformLayout();
            this.tpInteractiveSort.ResumeLayout(false);
            this.tpInteractiveSort.PerformLayout();
            this.gbInteractiveSortDetailScope.ResumeLayout(false);
            this.gbInteractiveSortDetailScope.PerformLayout();
            this.gbInteractiveSortDataRegion.ResumeLayout(false);
            this.gbInteractiveSortDataRegion.PerformLayout();
            this.ResumeLayout(false);
        }

        /// <summary>
        /// The form's only tab control, holding the General, Format, Visibility, Navigation and
        /// Interactive Sort pages in that order.
        /// </summary>
        private System.Windows.Forms.TabControl tpFont;
        private System.Windows.Forms.TabPage tpGeneral;
        private System.Windows.Forms.TabPage tpVisibility;
        /// <summary>
        /// Its DialogResult is OK, so clicking it runs the name check and the save in FormClosing.
        /// </summary>
        private System.Windows.Forms.Button btnOK;
        /// <summary>
        /// Also the form's CancelButton, so Escape closes the form without saving.
        /// </summary>
        private System.Windows.Forms.Button btnCancel;
        private System.Windows.Forms.TabPage tpNavigation;
        private System.Windows.Forms.TabPage tpFormat;
        private System.Windows.Forms.TabPage tpInteractiveSort;
        /// <summary>
        /// Hidden in the layout and checked by default. SaveData writes RepeatWith from
        /// cbGeneralDataRegion only for stand-alone items with this box checked.
        /// </summary>
        private System.Windows.Forms.CheckBox cbGeneralRepeat;
        private System.Windows.Forms.Button btnGeneralTooltip;
        /// <summary>
        /// Hidden in the layout, yet the tooltip is still loaded into it and saved from it.
        /// </summary>
        private System.Windows.Forms.TextBox tbGeneralTooltip;
        private System.Windows.Forms.Label lblGeneralTooltip;
        /// <summary>
        /// The name is normalized before the uniqueness check and before saving, so the stored name
        /// may differ from what was typed.
        /// </summary>
        private System.Windows.Forms.TextBox tbGeneralName;
        private System.Windows.Forms.Label lblGeneralName;
        private System.Windows.Forms.Button btnGeneralValue;
        /// <summary>
        /// Hidden in the layout. Its click handler is the only place where the style copy is made.
        /// </summary>
        private System.Windows.Forms.Button btnGeneralValueStyle;
        /// <summary>
        /// The main value box. It offers each field plain, with Sum and with Count.
        /// </summary>
        private System.Windows.Forms.ComboBox cbGeneralValue;
        private System.Windows.Forms.Label lblGeneralValue;
        private System.Windows.Forms.ComboBox cbGeneralDataRegion;
        private System.Windows.Forms.Label lblGeneralDataRegion;
        /// <summary>
        /// Enabled only while hide duplicates is checked, and it holds the display text of a
        /// dataset or group.
        /// </summary>
        private System.Windows.Forms.ComboBox cbGeneralContainingGroup;
        private System.Windows.Forms.Label lblGeneralContainingGroup;
        private System.Windows.Forms.CheckBox cbGeneralHideDuplicates;
        private System.Windows.Forms.GroupBox gbVisibilityInitialAppearance;
        /// <summary>
        /// Accepts free text as well as the listed toggle items, and the text is saved as typed
        /// when toggling is on.
        /// </summary>
        private System.Windows.Forms.ComboBox cbVisibilityReportItem;
        private System.Windows.Forms.Label lblVisibilityReportItem;
        private System.Windows.Forms.CheckBox cbVisibilityCanBeToggled;
        private System.Windows.Forms.GroupBox gbVisibilityInitialVisibility;
        private System.Windows.Forms.Button btnVisibilityExpression;
        private System.Windows.Forms.TextBox tbVisibilityExpression;
        private System.Windows.Forms.RadioButton rbVisibilityExpression;
        private System.Windows.Forms.RadioButton rbVisibilityHidden;
        private System.Windows.Forms.RadioButton rbVisibilityVisible;
        private System.Windows.Forms.Button btnVisibilityImageExpression;
        /// <summary>
        /// Its text is saved only when the expression option is checked and the text is not empty.
        /// </summary>
        private System.Windows.Forms.TextBox tbVisibilityImageExpression;
        private System.Windows.Forms.RadioButton rbVisibilityImageExpression;
        private System.Windows.Forms.RadioButton rbVisibilityImageCollapsed;
        private System.Windows.Forms.RadioButton rbVisibilityImageExpanded;
        /// <summary>
        /// Moved to the top of the navigation tab when the textbox sits in a header or footer.
        /// </summary>
        private System.Windows.Forms.GroupBox gbNavigationHyperlinkAction;
        private System.Windows.Forms.Button btnNavigationBookmarkId;
        private System.Windows.Forms.ComboBox cbNavigationBookmarkId;
        private System.Windows.Forms.Label lblBookmarkId;
        private System.Windows.Forms.Button btnNavigationDocumentMapLabel;
        private System.Windows.Forms.ComboBox cbNavigationDocumentMapLabel;
        private System.Windows.Forms.Label lblNavigationDocumentMapLabel;
        private System.Windows.Forms.Button btnNavigationGoToBookmark;
        private System.Windows.Forms.ComboBox cbNavigationGoToBookmark;
        private System.Windows.Forms.RadioButton rbNavigationGoToBookmark;
        private System.Windows.Forms.RadioButton rbNavigationNone;
        /// <summary>
        /// Hidden in the layout. Empty text saves an empty line height, and any other text goes
        /// through Unit.Parse.
        /// </summary>
        private System.Windows.Forms.ComboBox cbFormatLineHeight;
        private System.Windows.Forms.Label lblFormatLineHeight;
        private System.Windows.Forms.Button btnFormatFormatCode;
        private System.Windows.Forms.TextBox tbFormatFormatCode;
        private System.Windows.Forms.Label lblFormatFormatCode;
        /// <summary>
        /// Index 0 is Horizontal and index 1 is Vertical, the only two items LoadData adds.
        /// </summary>
        private System.Windows.Forms.ComboBox cbFormatWritingMode;
        private System.Windows.Forms.Label lblFormatWritingMode;
        /// <summary>
        /// A drop-down list of TextDirectionEnum names, hidden in the layout.
        /// </summary>
        private System.Windows.Forms.ComboBox cbFormatTextDirection;
        private System.Windows.Forms.Label lblFormatTextDirection;
        /// <summary>
        /// Hidden in the layout, while the four padding boxes inside it are still loaded and saved.
        /// </summary>
        private System.Windows.Forms.GroupBox gbFormatAmmountOfSpace;
        private System.Windows.Forms.ComboBox cbFormatPaddingBottom;
        private System.Windows.Forms.Label lblFormatPaddingBottom;
        private System.Windows.Forms.ComboBox cbFormatPaddingTop;
        private System.Windows.Forms.Label lblFormatPaddingTop;
        private System.Windows.Forms.ComboBox cbFormatPaddingRight;
        private System.Windows.Forms.Label lblFormatPaddingRight;
        private System.Windows.Forms.ComboBox cbFormatPaddingLeft;
        private System.Windows.Forms.Label lblFormatPaddingLeft;
        private System.Windows.Forms.GroupBox gbFormatTextboxHeight;
        private System.Windows.Forms.CheckBox cbFormatHeightCanDecrease;
        private System.Windows.Forms.CheckBox cbFormatHeightCanIncrease;
        /// <summary>
        /// The master switch for the sort tab. Its handler enables or disables every other control
        /// on the page.
        /// </summary>
        private System.Windows.Forms.CheckBox cbInteractiveSortAdd;
        private System.Windows.Forms.GroupBox gbInteractiveSortDataRegion;
        private System.Windows.Forms.Button btnInteractiveSortExpression;
        private System.Windows.Forms.ComboBox cbInteractiveSortExpression;
        private System.Windows.Forms.Label lblInteractiveSortExpression;
        private System.Windows.Forms.RadioButton rbInteractiveSortDataRegion;
        private System.Windows.Forms.RadioButton rbInteractiveSortCurrentScope;
        private System.Windows.Forms.GroupBox gbInteractiveSortDetailScope;
        private System.Windows.Forms.ComboBox cbInteractiveSortEvaluateDataRegion;
        private System.Windows.Forms.RadioButton rbInteractiveSortEvaluateDataRegion;
        private System.Windows.Forms.RadioButton rbInteractiveSortDetailScope;
        /// <summary>
        /// Shows a dataset target as "{name}" and other targets as stored. Its TextChanged handler
        /// rebuilds the expression list.
        /// </summary>
        private System.Windows.Forms.ComboBox cbInteractiveSortDataRegion;
        private System.Windows.Forms.ComboBox cbFormatVerticalAligne;
        private System.Windows.Forms.Label lblFormatVerticalAligne;
        private System.Windows.Forms.ComboBox cbFormatHorizontalAligne;
        private System.Windows.Forms.Label lblFormatHorizontalAligne;
        private System.Windows.Forms.Button btnNavigationGoToHyperlink;
        private System.Windows.Forms.ComboBox cbNavigationGoToHyperlink;
        private System.Windows.Forms.RadioButton rbNavigationGoToHyperlink;
        /// <summary>
        /// Checking it creates drillThroughParameters through UpdateNavigationControls when the
        /// collection is still null.
        /// </summary>
        private System.Windows.Forms.RadioButton rbNavigationGoToReport;
        /// <summary>
        /// Read-only display of the picked report's name, while the id itself is kept in
        /// DrillThroughReportIdStr.
        /// </summary>
        private System.Windows.Forms.TextBox tbNavigationGoToReport;
        private System.Windows.Forms.Button btnNavigationGoToReportExpression;
        /// <summary>
        /// Enabled together with the Go to report option. It lists the picked report's parameters
        /// and opens the parameter editor.
        /// </summary>
        private System.Windows.Forms.Button btnNavigationGoToReportParameters;

        #endregion
    }
}
