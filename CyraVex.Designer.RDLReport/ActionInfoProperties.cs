/*
 * Edits a working copy of an ActionInfo's navigation action, which is one of none, go to bookmark,
 * go to hyperlink, or drill-through to another stored report. The constructor that takes arguments
 * clones the action and calls LoadData, which checks the matching radio button and fills the combo
 * boxes. Each radio change runs UpdateNavigationControls, which enables only the controls of the
 * checked option. The chosen report id and its parameter collection live in fields shared by the
 * report picker, the parameter editor and SaveData. When the form closes with OK, SaveData writes
 * the choice into the copy, and only its Action is copied back to the original; the window
 * position and last folder are static and so carry over to the next dialog.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Windows.Forms;

using CyraVex.Document.Template.RDLReport;
using Action = CyraVex.Document.Template.RDLReport.Action;

namespace CyraVex.Designer.RDLReport
{
    /// <summary>
    /// Hyperlink action dialog.
    /// </summary>
    public partial class ActionInfoProperties : Form
    {
        #region Private Fields

        /// <summary>
        /// (-1000, -1000) means no position has been stored yet. FormClosing stores the position
        /// and the constructor applies it, so each new dialog opens where the last one closed.
        /// </summary>
        private static System.Drawing.Point initialLocation = new System.Drawing.Point(-1000, -1000);
        /// <summary>
        /// -1 means no report has been picked yet. It is set after a pick and used to open the file
        /// dialog in that folder when no report id is set.
        /// </summary>
        private static int lastFolderId = -1;

        /// <summary>
        /// This is passed to every value/text conversion and field symbol lookup. dataSetName is
        /// derived from it and goes only to the parameter editor.
        /// </summary>
        private string dataSetText;
        private string dataSetName;
        /// <summary>
        /// The dialog edits this clone. originalActionInfo receives its Action only on OK, so
        /// cancelling leaves the original untouched.
        /// </summary>
        private ActionInfo actionInfo;
        private ActionInfo originalActionInfo;
        private Report report;

        private ReportLayout reportLayout;
        /// <summary>
        /// This is the working parameter set for the drill-through. LoadData or
        /// UpdateNavigationControls fills it, the parameter editor changes it, and SaveData assigns
        /// it to the action.
        /// </summary>
        private ParameterCollection drillThroughParameters;

        /// <summary>
        /// An empty value means no report is chosen, and SaveData then stores no action. It is only
        /// set when the report name could be resolved or a report was picked.
        /// </summary>
        private string drillThroughReportIdStr = "";

        #endregion

        #region  Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="ActionInfoProperties"/> class.
        /// </summary>
        public ActionInfoProperties()
        {
            // The text and image loaders run after InitializeComponent because they write into
            // controls that it creates.
            InitializeComponent();
            LoadTextResources();
            LoadImageResources();
        }


        /// <summary>
        /// Initializes a new instance of the <see cref="ActionInfoProperties"/> class.
        /// </summary>
        /// <param name="actionInfo">Actioninfo to be edited</param>
        /// <param name="dataSetText">Text of the data source</param>
        /// <param name="reportLayout">ReportLayout</param>
        /// <param name="report">Report</param>
        public ActionInfoProperties(ActionInfo actionInfo, string dataSetText, ReportLayout reportLayout, Report report)
            : this()
        {
            this.dataSetText = dataSetText;
            this.dataSetName = reportLayout.Document.ConvertDataSetText2Name(dataSetText);
            this.originalActionInfo = actionInfo;
            // The clone lets edits made in the dialog be discarded on cancel.
            this.actionInfo = ActionInfo.CloneActionInfo(actionInfo);
            this.reportLayout = reportLayout;
            this.report = report;

            // All fields above must be set first. Checking a radio here fires CheckedChanged, and
            // UpdateNavigationControls then reads actionInfo.
            LoadData();

            // The stored position is applied only after a previous dialog has closed; otherwise
            // the designer's CenterScreen stays in effect.
            if (initialLocation.X != -1000 && initialLocation.Y != -1000)
            {
                this.StartPosition = FormStartPosition.Manual;
                this.DesktopLocation = initialLocation;
            }
        }

        #endregion

        #region Event Handling

        private void ActionInfoProperties_FormClosing(object sender, FormClosingEventArgs e)
        {
            // The position is saved on every close, whether OK or Cancel.
            initialLocation = this.DesktopLocation;

            // Escape (via CancelButton) and the window close box give a result other than OK, so
            // nothing is saved.
            if (this.DialogResult == DialogResult.OK)
            {
                SaveData();
                // Only the Action reference is copied back; other members of the original
                // ActionInfo keep their values.
                originalActionInfo.Action = actionInfo.Action;
            }
        }

        private void LoadData()
        {
            if (this.actionInfo.Action != null)
            {
                // The checks have a fixed priority: bookmark, then hyperlink, then drill-through.
                // An action with both a bookmark and a hyperlink opens as a bookmark.
                if (!String.IsNullOrEmpty(actionInfo.Action.BookmarkLink) || !String.IsNullOrEmpty(actionInfo.Action.Hyperlink) || actionInfo.Action.Drillthrough != null)
                {
                    if (!String.IsNullOrEmpty(actionInfo.Action.BookmarkLink))
                    {
                        this.rbNavigationGoToBookmark.Checked = true;
                        // ConvertValues2Texts turns the stored value into display text for this
                        // data set, and SaveData reverses it with ConvertTexts2Values.
                        this.cbNavigationGoToBookmark.Text = reportLayout.Document.ConvertValues2Texts(this.dataSetText, actionInfo.Action.BookmarkLink);
                    }
                    else if (!String.IsNullOrEmpty(actionInfo.Action.Hyperlink))
                    {
                        rbNavigationGoToHyperlink.Checked = true;
                        this.cbNavigationGoToHyperlink.Text = reportLayout.Document.ConvertValues2Texts(this.dataSetText, actionInfo.Action.Hyperlink);
                    }
                    else
                    {
                        rbNavigationGoToReport.Checked = true;
                        // If the report cannot be found, the name is empty and the id is not kept,
                        // so saving yields None until a new report is chosen. If it cannot be
                        // read, the id is shown and kept.
                        this.tbNavigationGoToReport.Text = GetNameOfDocument(actionInfo.Action.Drillthrough.ReportName);
                        if (!String.IsNullOrEmpty(this.tbNavigationGoToReport.Text))
                        {
                            this.drillThroughReportIdStr = actionInfo.Action.Drillthrough.ReportName;
                        }

                        if (actionInfo.Action.Drillthrough.Parameters != null)
                        {
                            // The parameter editor then works on its own collection rather than
                            // the one held by the action.
                            this.drillThroughParameters = actionInfo.Action.Drillthrough.Parameters.Clone() as ParameterCollection;
                        }
                        else
                        {
                            this.drillThroughParameters = new ParameterCollection();
                        }
                    }
                }
                else
                    rbNavigationNone.Checked = true;
            }
            else
                rbNavigationNone.Checked = true;

            // fill action page controls
            List<string> bookmarks = reportLayout.Document.GetAllBookmarks();
            foreach (string bookmark in bookmarks)
            {
                this.cbNavigationGoToBookmark.Items.Add(bookmark);
            }

            // add field symbol list
            List<string> fieldSymbols = reportLayout.Document.GetFieldSymbolsList(this.dataSetText,"");
            // Field symbols of the data set are offered as ready-made hyperlink choices.
            foreach (string fieldSymbol in fieldSymbols)
            {
                this.cbNavigationGoToHyperlink.Items.Add(fieldSymbol);
            }
        }

        private void LoadImageResources()
        {
            // Both expression buttons share one icon, and the report "..." button keeps its
            // designer text.
            btnNavigationGoToBookmark.Image = CyraVex.Resources.Graphic.GetLocalIcon16(Assembly.GetExecutingAssembly(), "Design.Report.Expression.ico").ToBitmap();
            btnNavigationGoToHyperlink.Image = CyraVex.Resources.Graphic.GetLocalIcon16(Assembly.GetExecutingAssembly(), "Design.Report.Expression.ico").ToBitmap();
        }

        /// <summary>
        /// Load texts
        /// </summary>
        private void LoadTextResources()
        {
            this.rbNavigationNone.Text = CyraVex.Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), "CyraVex.Designer.RDLReport.Common.None");
            // The colon is appended to the localized text, in keeping with the designer's labels.
            this.rbNavigationGoToBookmark.Text = CyraVex.Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), "CyraVex.Designer.RDLReport.Common.GoToBookmark") + ":";
            this.rbNavigationGoToHyperlink.Text = CyraVex.Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), "CyraVex.Designer.RDLReport.Common.GoToHyperlink") + ":";
            this.rbNavigationGoToReport.Text = CyraVex.Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), "CyraVex.Designer.RDLReport.Common.GoToReport") + ":";
            this.btnNavigationGoToReportParameters.Text = CyraVex.Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), "CyraVex.Designer.RDLReport.Common.Parameters");
            // OK and Cancel come from the shared text table rather than this assembly's resources.
            this.OKButton.Text = CyraVex.Resources.Text.Get("OK");
            this.btnCancel.Text = CyraVex.Resources.Text.Get("Cancel");
            this.Text = CyraVex.Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), "CyraVex.Designer.RDLReport.Common.HyperlinkAction");
        }

        /// <summary>
        /// Saves the selected action
        /// </summary>
        private void SaveData()
        {
            // A checked option with an empty selection falls through to the final else. For
            // example, "Go to bookmark" with an empty combo box saves no action at all.
            if (this.rbNavigationGoToBookmark.Checked && !String.IsNullOrEmpty(cbNavigationGoToBookmark.Text))
            {
                if (this.actionInfo.Action == null)
                {
                    // The constructor arguments are partly overwritten: the three assignments
                    // below set all three link kinds explicitly.
                    this.actionInfo.Action = new Action("", this.cbNavigationGoToBookmark.Text);
                }
                this.actionInfo.Action.BookmarkLink = reportLayout.Document.ConvertTexts2Values(this.dataSetText, this.cbNavigationGoToBookmark.Text);
                this.actionInfo.Action.Hyperlink = null;
                this.actionInfo.Action.Drillthrough = null;
            }
            else if (this.rbNavigationGoToHyperlink.Checked && !String.IsNullOrEmpty(cbNavigationGoToHyperlink.Text))
            {
                if (this.actionInfo.Action == null)
                {
                    this.actionInfo.Action = new Action(this.cbNavigationGoToHyperlink.Text, "");
                }
                this.actionInfo.Action.Hyperlink = reportLayout.Document.ConvertTexts2Values(this.dataSetText, this.cbNavigationGoToHyperlink.Text);
                this.actionInfo.Action.BookmarkLink = null;
                this.actionInfo.Action.Drillthrough = null;
            }
            else if (this.rbNavigationGoToReport.Checked && !String.IsNullOrEmpty(this.drillThroughReportIdStr))
            {
                if (this.actionInfo.Action == null)
                {
                    // The Drillthrough is created if either the action or its Drillthrough is
                    // missing, and ReportName is then set again from the field in every case.
                    this.actionInfo.Action = new Action(new Drillthrough(this.drillThroughReportIdStr));
                }
                if (this.actionInfo.Action.Drillthrough == null)
                {
                    this.actionInfo.Action.Drillthrough = new Drillthrough(this.drillThroughReportIdStr);
                }
                this.actionInfo.Action.Drillthrough.ReportName = this.drillThroughReportIdStr;
                this.actionInfo.Action.Drillthrough.Parameters = this.drillThroughParameters;
                // Here Hyperlink is "" instead of null; LoadData tests it with IsNullOrEmpty, so
                // on reload the action still opens as drill-through.
                this.actionInfo.Action.Hyperlink = "";
                this.actionInfo.Action.BookmarkLink = null;
            }
            else
                actionInfo.Action = null;
        }


		#endregion

		#region  Action Transitions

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
            // The id is copied so that the file dialog is preset from the report chosen before
            // this click.
            string IdStr = this.drillThroughReportIdStr;
            CyraVex.OpenSave.OpenSaveDialog dlg = new CyraVex.OpenSave.OpenSaveDialog(CyraVex.Designer.PlugIn.Context.Client);
            dlg.Mode = CyraVex.OpenSave.OpenSaveDialog.DialogMode.Open;
            dlg.MultiSelect = false;
            dlg.SetFileGroups(new CyraVex.Objects.CyraVexDocument.DocumentType[] { CyraVex.Objects.CyraVexDocument.DocumentType.RDLReportTemplate });

            // With a chosen report, the dialog opens in that report's folder with the report
            // selected; otherwise it falls back to the last folder used.
            if (!String.IsNullOrEmpty(IdStr))
            {
                CyraVex.Objects.CyraVexDocument currentDocument = CyraVex.Objects.CyraVexDocument.GetDocument(CyraVex.Designer.PlugIn.Context.Client.Connection, IdStr, false, true, false);
                if (currentDocument != null)
                {
                    dlg.SetCurrentFolder(currentDocument.ParentId);
                    dlg.SelectFile(currentDocument.Id);
                }
            }
            else if (lastFolderId != -1)
                dlg.SetCurrentFolder(lastFolderId);

            if (dlg.ShowDialog() == DialogResult.OK)
            {
                // LoadContent is true only while the selected item is read. Because MultiSelect is
                // false, index 0 is the single selection.
                dlg.LoadContent = true;
                CyraVex.Objects.CyraVexDocument selected = dlg.SelectedItems[0];
                dlg.LoadContent = false;
                this.tbNavigationGoToReport.Text = selected.Name;
                drillThroughReportIdStr = selected.IdStr;
                // The folder is remembered in the static field for later dialogs that start
                // without a report id.
                lastFolderId = selected.ParentId;
            }

            // The dialog is disposed whether or not a report was picked.
            dlg.Dispose();
        }

        private void btnNavigationGoToReportParameters_Click(object sender, EventArgs e)
        {
            CyraVex.Objects.CyraVexDocument document = null;
            List<string> gotoReportParameters = new List<string>();
            string IdStr = this.drillThroughReportIdStr;

            try
            {
                // The chosen report's content is parsed into a layout just to list its declared
                // parameter names.
                if (!String.IsNullOrEmpty(IdStr))
                {
                    document = CyraVex.Objects.CyraVexDocument.GetDocument(CyraVex.Designer.PlugIn.Context.Client.Connection, IdStr, false, true, false);
                    if (document != null)
                    {
                        System.IO.MemoryStream currentStream = new System.IO.MemoryStream(document.Content);
                        ReportDocumentLayout currentDocumentLayout = new ReportDocumentLayout(currentStream, CyraVex.Designer.PlugIn.Context.Client);
                        currentStream.Close();
                        if (currentDocumentLayout.Report.ReportParameters != null)
                        {
                            foreach (ReportParameter reportParameter in currentDocumentLayout.Report.ReportParameters)
                            {
                                // The two client and user parameter names are left out, so they
                                // are never offered as drill-through targets.
                                if (reportParameter.Name != ReportDocumentLayout.CyraVexClientParameterName && reportParameter.Name != ReportDocumentLayout.CyraVexUserParameterName)
                                {
                                    gotoReportParameters.Add(reportParameter.Name);
                                }
                            }
                        }

                    }
                }
            }
            catch (Exception ex)
            {
                // After an error the list keeps whatever was collected before the failure, and the
                // editor still opens.
                this.DisplayError(ex);
            }

            // drillThroughParameters is not null here: this button is only enabled while the
            // report option is checked, and UpdateNavigationControls creates the collection in
            // that case. With no report id the name list is empty.
            CyraVex.Designer.RDLReport.Editors.GoToReportParametersEditor parameterEditor = new CyraVex.Designer.RDLReport.Editors.GoToReportParametersEditor(this.drillThroughParameters, gotoReportParameters, reportLayout, this.dataSetName);
            parameterEditor.ShowDialog();
        }

        /// <summary>
        /// Returns "" for an empty id or a document that is not found, and the id itself for any
        /// exception while loading it.
        /// </summary>
        private string GetNameOfDocument(string IdStr)
        {
            // On success the document's name is returned.
            if (!String.IsNullOrEmpty(IdStr))
            {
                try
                {
                    CyraVex.Objects.CyraVexDocument document = CyraVex.Objects.CyraVexDocument.GetDocument(CyraVex.Designer.PlugIn.Context.Client.Connection, IdStr, false, true, false);
                    if (document != null)
                        return document.Name;
                }
                catch (Exception)
                { return IdStr; }
            }

            return "";
        }

        private void EditComboBoxExpression(ComboBox cb)
        {
            EditExpression EditExpression = new EditExpression();
            // An empty box starts the expression editor with "= ".
            if (String.IsNullOrEmpty(cb.Text))
                EditExpression.InitialValue = "= ";
            else
                EditExpression.InitialValue = cb.Text;

			// Without a layout the editor gets no report.
			EditExpression.Report = (reportLayout != null) ? reportLayout.Document.Report : null;
			EditExpression.ConstList = null;
			EditExpression.DataSetText = this.dataSetText;

            if (EditExpression.ShowDialog() == DialogResult.OK)
            {
                // A result of just "=" becomes empty, so SaveData treats it as no selection and
                // stores no action.
                cb.Text = EditExpression.Value.Trim() == "=" ? "" : EditExpression.Value;
            }
        }

        private void DisplayError(Exception e)
        {
            CyraVex.Log.Logger.Fatal(e);
            // The error is logged as fatal, and its full text is shown with the dialog title as
            // the caption.
            MessageBox.Show(e.ToString(), this.Text, MessageBoxButtons.OK, MessageBoxIcon.Error);
        }

        /// <summary>
        /// Enables only the controls of the selected action type
        /// </summary>
        private void UpdateNavigationControls()
        {
            // Radios in one container uncheck each other, so a switch fires CheckedChanged on both
            // the old and the new radio; each call rebuilds every row's enabled state from the
            // current flags.
            this.cbNavigationGoToBookmark.Enabled = rbNavigationGoToBookmark.Checked;
            this.btnNavigationGoToBookmark.Enabled = rbNavigationGoToBookmark.Checked;
            this.cbNavigationGoToHyperlink.Enabled = rbNavigationGoToHyperlink.Checked;
            this.btnNavigationGoToHyperlink.Enabled = rbNavigationGoToHyperlink.Checked;
            this.tbNavigationGoToReport.Enabled = rbNavigationGoToReport.Checked;
            this.btnNavigationGoToReportExpression.Enabled = this.rbNavigationGoToReport.Checked;
            this.btnNavigationGoToReportParameters.Enabled = rbNavigationGoToReport.Checked;
            // The collection is created lazily when the report option is picked. For example,
            // switching a hyperlink action to "Go to report" gets an empty collection, because the
            // action has no Drillthrough.
            if (this.rbNavigationGoToReport.Checked)
            {
                if (this.drillThroughParameters == null)
                {
                    if (this.actionInfo.Action != null && this.actionInfo.Action.Drillthrough != null && this.actionInfo.Action.Drillthrough.Parameters != null)
                    {
                        this.drillThroughParameters = this.actionInfo.Action.Drillthrough.Parameters.Clone() as ParameterCollection;
                    }
                    else
                    {
                        this.drillThroughParameters = new ParameterCollection();
                    }
                }
            }


        }

        #endregion

        #region Interface Event Handling


        /// <summary>
        /// All three handlers share one update. "None" has no handler of its own; checking it
        /// unchecks another radio, and that radio's handler disables its row.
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

        #endregion


    }
}
