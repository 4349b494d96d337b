/*
 * Edits the properties of one report image item in a modal dialog with General, Visibility and
 * Navigation pages. The constructor stores the element, its layout and its dataset name, sets
 * localized texts, then LoadData copies each stored value into the controls, turning stored values
 * into display texts with ConvertValues2Texts. Radio and check box handlers enable only the
 * controls of the chosen option, and picker buttons open expression editors, document pickers or
 * the embedded image list. Only when the form closes with OK and the normalized name is unique
 * does SaveData write everything back, turning texts into values and replacing the document's
 * embedded image list.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System;
using System.Windows.Forms;
using CyraVex.Document.Template.RDLReport;
using Action = CyraVex.Document.Template.RDLReport.Action;
using CyraVex.Designer.RDLReport.Element;
using CyraVex.Designer.RDLReport.Editors;
using CyraVex.OpenSave;
using CyraVex.Resources;
using CyraVex.Objects;
using CyraVex.Designer.PlugIn;
using PlugInContext = CyraVex.Designer.PlugIn.Context;

namespace CyraVex.Designer.RDLReport
{
    public partial class ImageProperties : Form
    {
        /// <summary>
        /// The element that owns the image; used for its parent chain, its CanBeAutoSize flag, its
        /// current embedded image and a preview refresh after saving.
        /// </summary>
        ImageElement imageElement;
        /// <summary>
        /// The report item being edited, taken from imageElement.Item; LoadData reads from it and
        /// SaveData writes into it directly.
        /// </summary>
        Image image;
        ReportLayout reportLayout;
        /// <summary>
        /// The dataset name as passed in; the parameters editor and the embedded image list rebuild
        /// use it, while the value and text conversions use dataSetText.
        /// </summary>
        string datasetName;
        /// <summary>
        /// Display form of datasetName from ConvertDataSetName2Text, passed to every conversion and
        /// GetFieldSymbolsList call in LoadData and SaveData and to the expression editor.
        /// </summary>
        string dataSetText;
        /// <summary>
        /// Working list of embedded images for the whole document; EditImageProperties may replace
        /// it with the list from EmbeddedImagesForm, and SaveData writes it back to the document on
        /// OK.
        /// </summary>
        List<EmbeddedImageInfo> EmbeddedImages;
        /// <summary>
        /// Loaded from the image by LoadData and set by EditDatabaseImageProperties.
        /// </summary>
        string MimeType;

        string expression = "";
        string ascending = "Ascending";
        string descending = "Descending";

        /// <summary>
        /// Working drillthrough parameters, filled with a clone of the item's collection or a new
        /// empty one, so edits stay on this object until SaveData assigns it to the drillthrough on
        /// OK.
        /// </summary>
        ParameterCollection drillThroughParameters;
        /// <summary>
        /// Empty means no report is chosen, and then SaveData stores no drillthrough action.
        /// </summary>
        string DrillThroughReportIdStr = "";   //"id of the drillThrough report"

        /// <summary>
        /// Builds the controls and sets the button icons only; texts, data and the header or footer
        /// layout are set up by the other constructor.
        /// </summary>
        public ImageProperties()
        {
            InitializeComponent();
            LoadImageResources();
        }

        /// <summary>
        /// Chains to the parameterless constructor first, so the controls and their event handlers
        /// exist before LoadData sets radio buttons and check boxes.
        /// </summary>
        public ImageProperties(ImageElement imageElement, ReportLayout reportLayout, string datasetName)
            : this()
        {
            this.image = imageElement.Item as Image;
            this.imageElement = imageElement;
            this.reportLayout = reportLayout;
            this.datasetName = datasetName;

            // EmbeddedImages and dataSetText must be set before LoadData, which reads both.
            this.EmbeddedImages = this.reportLayout.Document.EmbeddedImages;
            this.dataSetText = reportLayout.Document.ConvertDataSetName2Text(datasetName);

            LoadTextResources();
            // Because the CheckedChanged handlers are already wired by InitializeComponent, each
            // radio or check box LoadData sets also enables the matching combo boxes and buttons,
            // so no separate enable step follows.
            LoadData();

            // Moves the focus to the source field LoadData made active; a database source gets no
            // focus change.
            if (this.rbImageSourceEmbeded.Checked)
            {
                this.cbEmbededImage.Select();
            }
            else if (this.rbImageSourceExternal.Checked)
            {
                this.cbExternalImage.Select();
            }

            // Walks up the parent chain until a header or footer element is found or the chain
            // ends at null.
            BaseElement parent = imageElement.Parent;
            while ((parent != null) && !((parent is HeaderElement) || (parent is FooterElement)))
            {
                parent = parent.Parent;
            }
            // For an image inside a header or footer, the document map label and bookmark ID rows
            // are hidden and the hyperlink group moves to the top of the Navigation page in their
            // place. Their combo texts are still loaded and still written back by SaveData.
            if ((parent is HeaderElement) || (parent is FooterElement))
            {
                this.lblNavigationDocumentMapLabel.Visible = false;
                this.cbNavigationDocumentMapLabel.Visible = false;
                this.btnNavigationDocumentMapLabel.Visible = false;
                this.lblBookmarkId.Visible = false;
                this.cbNavigationBookmarkId.Visible = false;
                this.btnNavigationBookmarkId.Visible = false;
                this.gbNavigationHyperlinkAction.Location = new System.Drawing.Point(10, 10);
            }
        }

        /// <summary>
        /// Checks the normalized name that SaveData stores.
        /// </summary>
        bool CheckNameIsUnique()
        {
            // The image itself is passed along with the name to CheckReportItemNameIsUnique;
            // ImageProperties_FormClosing uses the result to decide whether the form may close.
            return reportLayout.Document.CheckReportItemNameIsUnique(ReportDocumentLayout.Simple_CLS_Compliant_Normalizator(tbGeneralName.Text, true), image);
        }

        /// <summary>
        /// Writes the exception to the fatal log and shows its full ToString text, stack trace
        /// included, in an error box titled with the form caption.
        /// </summary>
        void DisplayError(Exception e)
        {
            Log.Logger.Fatal(e);
            MessageBox.Show(e.ToString(), this.Text, MessageBoxButtons.OK, MessageBoxIcon.Error);
        }

        /// <summary>
        /// Opens the expression editor on a text box and writes the result back only when the
        /// editor returns OK; Cancel leaves the text unchanged.
        /// </summary>
        void EditTextBoxExpression(TextBox tb)
        {
            EditExpression EE = new EditExpression();
            // An empty box starts the editor with "= ".
            if (string.IsNullOrEmpty(tb.Text))
            {
                EE.InitialValue = "= ";
            }
            else
            {
                EE.InitialValue = tb.Text;
            }
            // With no layout the editor gets no report; ConstList is always null here, and the
            // dataset display text is passed in.
            EE.Report = (reportLayout != null) ? reportLayout.Document.Report : null;
            EE.ConstList = null;
            EE.DataSetText = dataSetText;
            if (EE.ShowDialog() == DialogResult.OK)
            {
                // A result that trims to a bare "=" counts as no expression and clears the box: an
                // untouched "= " becomes "", while "= 1" is stored as given.
                if (EE.Value.Trim() == "=")
                {
                    tb.Text = "";
                }
                else
                {
                    tb.Text = EE.Value;
                }
            }
        }

        /// <summary>
        /// Same steps as EditTextBoxExpression but on a combo box's Text; every expression button
        /// except the tooltip's uses this one, with the same "= " start and bare "=" clearing.
        /// </summary>
        void EditComboBoxExpression(ComboBox cb)
        {
            EditExpression EE = new EditExpression();
            if (string.IsNullOrEmpty(cb.Text))
            {
                EE.InitialValue = "= ";
            }
            else
            {
                EE.InitialValue = cb.Text;
            }
            EE.Report = (reportLayout != null) ? reportLayout.Document.Report : null;
            EE.ConstList = null;
            EE.DataSetText = dataSetText;
            if (EE.ShowDialog() == DialogResult.OK)
            {
                if (EE.Value.Trim() == "=")
                {
                    cb.Text = "";
                }
                else
                {
                    cb.Text = EE.Value;
                }
            }
        }

        /// <summary>
        /// Turns a drillthrough report id into the document name for display, looking the document
        /// up over the plug-in client's connection.
        /// </summary>
        string GetNameOfDocument(string IdStr)
        {
            if (!string.IsNullOrEmpty(IdStr))
            {
                try
                {
                    CyraVexDocument doc = CyraVexDocument.GetDocument(PlugInContext.Client.Connection, IdStr, false, false, false);
                    if (doc != null)
                        return doc.Name;
                }
                catch
                {
                    return IdStr;
                }
            }
            // An empty id or a missing document gives "". An exception from the lookup gives the
            // id itself. Callers treat "" as "no report".
            return "";
        }

        /// <summary>
        /// Runs on every close, but only an OK close validates and saves; Cancel, Escape through
        /// CancelButton and the close box leave the item untouched.
        /// </summary>
        void ImageProperties_FormClosing(object sender, FormClosingEventArgs e)
        {
            if (this.DialogResult == DialogResult.OK)
            {
                if (!CheckNameIsUnique())
                {
                    MessageBox.Show(CyraVex.Resources.Text.GetLocal(System.Reflection.Assembly.GetExecutingAssembly(), "CyraVex.Designer.RDLReport.Common.NameMustBeUnique"));
                    // Cancelling the close keeps the dialog open so the name can be changed;
                    // nothing has been saved yet at this point.
                    e.Cancel = true;
                }
                else
                {
                    // SaveData runs only after the uniqueness check passes, and
                    // UpdateVisibilityToggleItems follows it so it works on the toggle item just
                    // written.
                    SaveData();
                    reportLayout.Document.UpdateVisibilityToggleItems();
                    imageElement.Value = imageElement.Value;    //to refresh the image preview
                }
            }
        }

        /// <summary>
        /// With KeyPreview on, the form gets Enter before the focused control; setting DialogResult
        /// closes a modally shown dialog through the same FormClosing checks as the OK button.
        /// </summary>
        void ImageProperties_KeyUp(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Return)
            {
                this.DialogResult = DialogResult.OK;
                e.Handled = true;
            }
        }

        /// <summary>
        /// Marks the Enter character as handled so it is not passed on as a key press; the closing
        /// itself happens in KeyUp.
        /// </summary>
        void ImageProperties_KeyPress(object sender, KeyPressEventArgs e)
        {
            if (e.KeyChar == (char)13)
            {
                e.Handled = true;
            }
        }

        /// <summary>
        /// Replaces the InitializeComponent texts with localized strings; label texts get a
        /// trailing colon appended here, and OK and Cancel use the global Text.Get keys instead of
        /// this assembly's local ones.
        /// </summary>
        void LoadTextResources()
        {
            this.expression = CyraVex.Resources.Text.GetLocal(System.Reflection.Assembly.GetExecutingAssembly(), "CyraVex.Designer.RDLReport.Common.<Expression...>");
            this.ascending = CyraVex.Resources.Text.GetLocal(System.Reflection.Assembly.GetExecutingAssembly(), "CyraVex.Designer.RDLReport.Common.Ascending");
            this.descending = CyraVex.Resources.Text.GetLocal(System.Reflection.Assembly.GetExecutingAssembly(), "CyraVex.Designer.RDLReport.Common.Descending");

            this.tpGeneral.Text = CyraVex.Resources.Text.GetLocal(System.Reflection.Assembly.GetExecutingAssembly(), "CyraVex.Designer.RDLReport.Common.General");
            this.cbGeneralRepeat.Text = CyraVex.Resources.Text.GetLocal(System.Reflection.Assembly.GetExecutingAssembly(), "CyraVex.Designer.RDLReport.Common.RepeatReportItemWithDataRegionOnEveryPage");
            this.lblGeneralDataRegion.Text = CyraVex.Resources.Text.GetLocal(System.Reflection.Assembly.GetExecutingAssembly(), "CyraVex.Designer.RDLReport.Common.DataRegion") + ":";
            this.tpVisibility.Text = CyraVex.Resources.Text.GetLocal(System.Reflection.Assembly.GetExecutingAssembly(), "CyraVex.Designer.RDLReport.Common.Visibility");
            this.btnOK.Text = CyraVex.Resources.Text.Get("OK");
            this.btnCancel.Text = CyraVex.Resources.Text.Get("CANCEL");
            this.tpNavigation.Text = CyraVex.Resources.Text.GetLocal(System.Reflection.Assembly.GetExecutingAssembly(), "CyraVex.Designer.RDLReport.Common.Navigation");

            this.lblGeneralName.Text = CyraVex.Resources.Text.GetLocal(System.Reflection.Assembly.GetExecutingAssembly(), "CyraVex.Designer.RDLReport.Common.Name") + ":";
            this.lblGeneralToolTip.Text = CyraVex.Resources.Text.GetLocal(System.Reflection.Assembly.GetExecutingAssembly(), "CyraVex.Designer.RDLReport.Common.Tooltip") + ":";

            this.gbImageSource.Text = CyraVex.Resources.Text.GetLocal(System.Reflection.Assembly.GetExecutingAssembly(), "CyraVex.Designer.RDLReport.ImageProperties.ImageSource");
            this.rbImageSourceEmbeded.Text = CyraVex.Resources.Text.GetLocal(System.Reflection.Assembly.GetExecutingAssembly(), "CyraVex.Designer.RDLReport.ImageProperties.ImageSourceEmbeded") + ":";
            this.rbImageSourceExternal.Text = CyraVex.Resources.Text.GetLocal(System.Reflection.Assembly.GetExecutingAssembly(), "CyraVex.Designer.RDLReport.ImageProperties.ImageSourceExternal") + ":";
            this.rbImageSourceDatabase.Text = CyraVex.Resources.Text.GetLocal(System.Reflection.Assembly.GetExecutingAssembly(), "CyraVex.Designer.RDLReport.ImageProperties.ImageSourceDatabase") + ":";
            this.rbVisibilityExpression.Text = CyraVex.Resources.Text.GetLocal(System.Reflection.Assembly.GetExecutingAssembly(), "CyraVex.Designer.RDLReport.Common.ConditionallyHidden");
            this.rbVisibilityHidden.Text = CyraVex.Resources.Text.GetLocal(System.Reflection.Assembly.GetExecutingAssembly(), "CyraVex.Designer.RDLReport.Common.Hidden");
            this.rbVisibilityVisible.Text = CyraVex.Resources.Text.GetLocal(System.Reflection.Assembly.GetExecutingAssembly(), "CyraVex.Designer.RDLReport.Common.Visible");
            this.lblVisibilityInitialVisibility.Text = CyraVex.Resources.Text.GetLocal(System.Reflection.Assembly.GetExecutingAssembly(), "CyraVex.Designer.RDLReport.Common.InitialVisibility") + ":";
            this.lblVisibilityReportItem.Text = CyraVex.Resources.Text.GetLocal(System.Reflection.Assembly.GetExecutingAssembly(), "CyraVex.Designer.RDLReport.Common.ReportItem") + ":";
            this.cbVisibilityCanBeToggled.Text = CyraVex.Resources.Text.GetLocal(System.Reflection.Assembly.GetExecutingAssembly(), "CyraVex.Designer.RDLReport.Common.VisibilityCanBeToggledByAnotherReportItem");

            this.lblBookmarkId.Text = CyraVex.Resources.Text.GetLocal(System.Reflection.Assembly.GetExecutingAssembly(), "CyraVex.Designer.RDLReport.Common.BookmarkID") + ":";
            this.lblNavigationDocumentMapLabel.Text = CyraVex.Resources.Text.GetLocal(System.Reflection.Assembly.GetExecutingAssembly(), "CyraVex.Designer.RDLReport.Common.DocumentMapLabel") + ":";
            this.rbNavigationGoToReport.Text = CyraVex.Resources.Text.GetLocal(System.Reflection.Assembly.GetExecutingAssembly(), "CyraVex.Designer.RDLReport.Common.GoToReport") + ":";
            this.btnNavigationGoToReportParameters.Text = CyraVex.Resources.Text.GetLocal(System.Reflection.Assembly.GetExecutingAssembly(), "CyraVex.Designer.RDLReport.Common.Parameters");
            this.gbNavigationHyperlinkAction.Text = CyraVex.Resources.Text.GetLocal(System.Reflection.Assembly.GetExecutingAssembly(), "CyraVex.Designer.RDLReport.Common.HyperlinkAction");
            this.rbNavigationNone.Text = CyraVex.Resources.Text.GetLocal(System.Reflection.Assembly.GetExecutingAssembly(), "CyraVex.Designer.RDLReport.Common.None");
            this.rbNavigationGoToBookmark.Text = CyraVex.Resources.Text.GetLocal(System.Reflection.Assembly.GetExecutingAssembly(), "CyraVex.Designer.RDLReport.Common.GoToBookmark") + ":";
            this.rbNavigationGoToHyperlink.Text = CyraVex.Resources.Text.GetLocal(System.Reflection.Assembly.GetExecutingAssembly(), "CyraVex.Designer.RDLReport.Common.GoToHyperlink") + ":";
            this.lblImageSizing.Text = CyraVex.Resources.Text.GetLocal(System.Reflection.Assembly.GetExecutingAssembly(), "CyraVex.Designer.RDLReport.ImageProperties.ImageSizing") + ":";
            // The caption set here is also the title of DisplayError's message box.
            this.Text = CyraVex.Resources.Text.GetLocal(System.Reflection.Assembly.GetExecutingAssembly(), "CyraVex.Designer.RDLReport.ImageProperties.ImageProperties");
        }

        /// <summary>
        /// Gives each picker button its icon: the expression icon for each expression editor button
        /// and the image icon for the embedded and database image pickers.
        /// </summary>
        void LoadImageResources()
        {
            this.btnGeneralToolTip.Image = Graphic.GetLocalIcon16(System.Reflection.Assembly.GetExecutingAssembly(), "Design.Report.Expression.ico").ToBitmap();
            this.btnVisibilityExpression.Image = Graphic.GetLocalIcon16(System.Reflection.Assembly.GetExecutingAssembly(), "Design.Report.Expression.ico").ToBitmap();
            this.btnNavigationDocumentMapLabel.Image = Graphic.GetLocalIcon16(System.Reflection.Assembly.GetExecutingAssembly(), "Design.Report.Expression.ico").ToBitmap();
            this.btnNavigationBookmarkId.Image = Graphic.GetLocalIcon16(System.Reflection.Assembly.GetExecutingAssembly(), "Design.Report.Expression.ico").ToBitmap();
            this.btnNavigationGoToBookmark.Image = Graphic.GetLocalIcon16(System.Reflection.Assembly.GetExecutingAssembly(), "Design.Report.Expression.ico").ToBitmap();
            this.btnNavigationGoToHyperlink.Image = Graphic.GetLocalIcon16(System.Reflection.Assembly.GetExecutingAssembly(), "Design.Report.Expression.ico").ToBitmap();
            this.btnEmbededImageExpression.Image = Graphic.GetLocalIcon16(System.Reflection.Assembly.GetExecutingAssembly(), "Design.Report.Expression.ico").ToBitmap();
            this.btnEmbededImage.Image = Graphic.GetLocalIcon16(System.Reflection.Assembly.GetExecutingAssembly(), "Design.Image.ico").ToBitmap();
            this.btnExternalImageExpression.Image = Graphic.GetLocalIcon16(System.Reflection.Assembly.GetExecutingAssembly(), "Design.Report.Expression.ico").ToBitmap();
            this.btnDatabaseImageExpression.Image = Graphic.GetLocalIcon16(System.Reflection.Assembly.GetExecutingAssembly(), "Design.Report.Expression.ico").ToBitmap();
            this.btnDatabaseImage.Image = Graphic.GetLocalIcon16(System.Reflection.Assembly.GetExecutingAssembly(), "Design.Image.ico").ToBitmap();
        }

        /// <summary>
        /// Copies the item into the controls. Every stored expression passes through
        /// ConvertValues2Texts with dataSetText, matching the ConvertTexts2Values calls in
        /// SaveData, and each combo box gets its suggestion list after its current text is set.
        /// </summary>
        void LoadData()
        {
            this.tbGeneralName.Text = image.Name;
            this.tbGeneralToolTip.Text = reportLayout.Document.ConvertValues2Texts(dataSetText, image.ToolTip);
            // The repeat box starts checked from InitializeComponent, so it is cleared only when
            // RepeatWith is empty; its handler then disables the data region combo and label.
            if (string.IsNullOrEmpty(image.RepeatWith))
            {
                cbGeneralRepeat.Checked = false;
            }
            this.cbGeneralDataRegion.Text = image.RepeatWith;
            foreach (string item in reportLayout.Document.GetRepeatWithItems(image))
            {
                cbGeneralDataRegion.Items.Add(item);
            }
            // A Source that matches none of the three branches checks no radio, so all source
            // fields stay disabled.
            if (image.Source == SourceEnum.Embedded)
            {
                this.rbImageSourceEmbeded.Checked = true;
                this.cbEmbededImage.Text = reportLayout.Document.ConvertValues2Texts(dataSetText, image.Value);
            }
            else if (image.Source == SourceEnum.External)
            {
                this.rbImageSourceExternal.Checked = true;
                this.cbExternalImage.Text = reportLayout.Document.ConvertValues2Texts(dataSetText, image.Value);
            }
            else if (image.Source == SourceEnum.Database)
            {
                this.rbImageSourceDatabase.Checked = true;
                this.cbDatabaseImage.Text = reportLayout.Document.ConvertValues2Texts(dataSetText, image.Value);
                this.MimeType = image.MIMEType;
            }
            // Embedded image names come first in the list, followed by the field symbols.
            if (EmbeddedImages != null)
            {
                foreach (EmbeddedImageInfo eii in EmbeddedImages)
                {
                    this.cbEmbededImage.Items.Add(eii.Name);
                }
            }
            foreach (string item in reportLayout.Document.GetFieldSymbolsList(dataSetText, ""))
            {
                cbEmbededImage.Items.Add(item);
                cbExternalImage.Items.Add(item);
            }
            // The database combo gets its own symbol list, requested with DocumentFunctionPrefix
            // instead of an empty prefix.
            foreach (string item in reportLayout.Document.GetFieldSymbolsList(dataSetText, ReportDocumentLayout.DocumentFunctionPrefix))
            {
                cbDatabaseImage.Items.Add(item);
            }
            this.cbImageSizing.Text = Utils.GetSizingEnumText(SizingEnum.Fit);
            foreach (SizingEnum value in Enum.GetValues(typeof(SizingEnum)))
            {
                // AutoSize is offered only when the element reports CanBeAutoSize. If the stored
                // Sizing is AutoSize but the element cannot auto-size, this loop selects no item,
                // and SaveData then keeps the stored value because SelectedItem is null.
                if ((value != SizingEnum.AutoSize) || this.imageElement.CanBeAutoSize)
                {
                    SizingEnumItem item = new SizingEnumItem(value);
                    int i = this.cbImageSizing.Items.Add(item);
                    // The index comes from Items.Add, so selecting by it stays right even when
                    // AutoSize is skipped.
                    if (value == this.image.Sizing)
                    {
                        this.cbImageSizing.SelectedIndex = i;
                    }
                }
            }
            // A non-empty expression wins over the Hidden flag; Visible is the fallback and is
            // checked even though InitializeComponent already checks it.
            if (!string.IsNullOrEmpty(image.Visibility.Expression))
            {
                this.rbVisibilityExpression.Checked = true;
                this.cbVisibilityExpression.Text = reportLayout.Document.ConvertValues2Texts(dataSetText, image.Visibility.Expression);
            }
            else if (image.Visibility.Hidden)
            {
                this.rbVisibilityHidden.Checked = true;
            }
            else
            {
                this.rbVisibilityVisible.Checked = true;
            }
            // Checking the toggle box fires its handler, which enables the report item combo and
            // its label.
            if (!string.IsNullOrEmpty(image.Visibility.ToggleItem))
            {
                this.cbVisibilityCanBeToggled.Checked = true;
                this.cbVisibilityReportItem.Text = image.Visibility.ToggleItem;
            }
            foreach (string item in reportLayout.Document.GetVisibilityToggleItems(image))
            {
                cbVisibilityReportItem.Items.Add(item);
            }
            foreach (string item in reportLayout.Document.GetFieldSymbolsList(dataSetText, ""))
            {
                cbVisibilityExpression.Items.Add(item);
            }
            // Label, Bookmark and Action are read through the ReportItem type of the same object.
            ReportItem ri = image;
            this.cbNavigationDocumentMapLabel.Text = reportLayout.Document.ConvertValues2Texts(dataSetText, ri.Label);
            foreach (string item in reportLayout.Document.GetFieldSymbolsList(dataSetText, ""))
            {
                cbNavigationDocumentMapLabel.Items.Add(item);
            }
            this.cbNavigationBookmarkId.Text = reportLayout.Document.ConvertValues2Texts(dataSetText, ri.Bookmark);
            foreach (string item in reportLayout.Document.GetFieldSymbolsList(dataSetText, ""))
            {
                cbNavigationBookmarkId.Items.Add(item);
            }
            // Only one hyperlink action is shown, chosen in the order bookmark link, hyperlink,
            // drillthrough; an Action with all three empty counts as None.
            if ((ri.Action != null) && (!string.IsNullOrEmpty(ri.Action.BookmarkLink) || !string.IsNullOrEmpty(ri.Action.Hyperlink) || (ri.Action.Drillthrough != null)))
            {
                if (!string.IsNullOrEmpty(ri.Action.BookmarkLink))
                {
                    this.rbNavigationGoToBookmark.Checked = true;
                    this.cbNavigationGoToBookmark.Text = reportLayout.Document.ConvertValues2Texts(dataSetText, ri.Action.BookmarkLink);
                }
                else if (!string.IsNullOrEmpty(ri.Action.Hyperlink))
                {
                    this.rbNavigationGoToHyperlink.Checked = true;
                    this.cbNavigationGoToHyperlink.Text = reportLayout.Document.ConvertValues2Texts(dataSetText, ri.Action.Hyperlink);
                }
                else
                {
                    // Checking this radio fires UpdateNavigationControls, which already sets
                    // drillThroughParameters to a clone of the stored parameters; the lines below
                    // replace it with another clone, or with an empty collection when none is
                    // stored.
                    this.rbNavigationGoToReport.Checked = true;
                    this.tbNavigationGoToReport.Text = GetNameOfDocument(ri.Action.Drillthrough.ReportName);
                    // DrillThroughReportIdStr is taken only when GetNameOfDocument returns a
                    // non-empty text. If GetNameOfDocument returns "", the id stays empty, and
                    // SaveData then sets the action to null on OK.
                    if (!string.IsNullOrEmpty(this.tbNavigationGoToReport.Text))
                    {
                        this.DrillThroughReportIdStr = ri.Action.Drillthrough.ReportName;
                    }
                    if (ri.Action.Drillthrough.Parameters != null)
                    {
                        this.drillThroughParameters = ri.Action.Drillthrough.Parameters.Clone() as ParameterCollection;
                    }
                    else
                    {
                        this.drillThroughParameters = new ParameterCollection();
                    }
                }
            }
            else
            {
                this.rbNavigationNone.Checked = true;
            }

            // Bookmark suggestions come from every bookmark in the document, not from the field
            // symbols.
            foreach (string item in reportLayout.Document.GetAllBookmarks())
            {
                cbNavigationGoToBookmark.Items.Add(item);
            }
            foreach (string item in reportLayout.Document.GetFieldSymbolsList(dataSetText, ""))
            {
                cbNavigationGoToHyperlink.Items.Add(item);
            }

        }

        /// <summary>
        /// Writes the controls back into the item, turning each expression text into a value with
        /// ConvertTexts2Values and dataSetText. Options that are not chosen clear their stored
        /// value (repeat, visibility expression, toggle item, action), except the image source
        /// fields, which only the checked source overwrites.
        /// </summary>
        void SaveData()
        {
            // Uses the same normalization as CheckNameIsUnique, so the stored name is the one that
            // passed the check; the text box itself is not updated.
            this.image.Name = ReportDocumentLayout.Simple_CLS_Compliant_Normalizator(this.tbGeneralName.Text, true);
            this.image.ToolTip = reportLayout.Document.ConvertTexts2Values(dataSetText, tbGeneralToolTip.Text);
            // When unchecked, RepeatWith becomes "", which LoadData reads back as an unchecked
            // box.
            if (this.cbGeneralRepeat.Checked)
            {
                this.image.RepeatWith = this.cbGeneralDataRegion.Text;
            }
            else
            {
                this.image.RepeatWith = "";
            }
            // All three sources write into the same Value property, so switching sources replaces
            // the old value. MIMEType is written only for database images, from the value LoadData
            // or EditDatabaseImageProperties set.
            if (this.rbImageSourceEmbeded.Checked)
            {
                this.image.Source = SourceEnum.Embedded;
                this.image.Value = reportLayout.Document.ConvertTexts2Values(dataSetText, this.cbEmbededImage.Text);
            }
            else if (this.rbImageSourceExternal.Checked)
            {
                this.image.Source = SourceEnum.External;
                this.image.Value = reportLayout.Document.ConvertTexts2Values(dataSetText, this.cbExternalImage.Text);
            }
            else if (this.rbImageSourceDatabase.Checked)
            {
                this.image.Source = SourceEnum.Database;
                this.image.Value = reportLayout.Document.ConvertTexts2Values(dataSetText, this.cbDatabaseImage.Text);
                this.image.MIMEType = this.MimeType;
            }
            // SelectedItem is null when LoadData selected no entry; Sizing then keeps its stored
            // value.
            SizingEnumItem size = (SizingEnumItem)this.cbImageSizing.SelectedItem;
            if (size != null)
                this.image.Sizing = size.value;
            // The expression radio with empty text falls to the else branch: Expression becomes ""
            // and Hidden becomes false because the Hidden radio is not checked, so the item ends
            // up visible. When an expression is stored, Hidden is left as it was.
            if (rbVisibilityExpression.Checked && !string.IsNullOrEmpty(cbVisibilityExpression.Text))
            {
                image.Visibility.Expression = reportLayout.Document.ConvertTexts2Values(dataSetText, cbVisibilityExpression.Text);
            }
            else
            {
                image.Visibility.Expression = "";
                image.Visibility.Hidden = rbVisibilityHidden.Checked;
            }
            // A checked toggle box with empty report item text stores "" just like an unchecked
            // one.
            if (cbVisibilityCanBeToggled.Checked && !string.IsNullOrEmpty(cbVisibilityReportItem.Text))
            {
                image.Visibility.ToggleItem = cbVisibilityReportItem.Text;
            }
            else
            {
                image.Visibility.ToggleItem = "";
            }

            ReportItem ri = image;
            ri.Label = reportLayout.Document.ConvertTexts2Values(dataSetText, cbNavigationDocumentMapLabel.Text);
            ri.Bookmark = reportLayout.Document.ConvertTexts2Values(dataSetText, cbNavigationBookmarkId.Text);
            // Each branch needs both its radio and a non-empty target; Go to bookmark with an
            // empty combo, for example, falls through to the last else and removes the action.
            if (rbNavigationGoToBookmark.Checked && !string.IsNullOrEmpty(cbNavigationGoToBookmark.Text))
            {
                if (ri.Action == null)
                {
                    // The new Action is built from the raw text; its BookmarkLink is overwritten
                    // just below with the converted value, and the other two targets are cleared.
                    ri.Action = new Action("", cbNavigationGoToBookmark.Text);
                }
                ri.Action.BookmarkLink = reportLayout.Document.ConvertTexts2Values(dataSetText, cbNavigationGoToBookmark.Text);
                ri.Action.Hyperlink = null;
                ri.Action.Drillthrough = null;
            }
            else if (rbNavigationGoToHyperlink.Checked && !string.IsNullOrEmpty(cbNavigationGoToHyperlink.Text))
            {
                if (ri.Action == null)
                {
                    // As in the bookmark branch, the raw text given here is replaced by the
                    // converted Hyperlink on the next line.
                    ri.Action = new Action(cbNavigationGoToHyperlink.Text, "");
                }
                ri.Action.Hyperlink = reportLayout.Document.ConvertTexts2Values(dataSetText, cbNavigationGoToHyperlink.Text);
                ri.Action.BookmarkLink = null;
                ri.Action.Drillthrough = null;
            }
            else if (rbNavigationGoToReport.Checked && !string.IsNullOrEmpty(DrillThroughReportIdStr))
            {
                // The action and its Drillthrough are created only when missing; an existing one
                // is reused and its report id and parameters are overwritten.
                if (ri.Action == null)
                {
                    ri.Action = new Action(new Drillthrough(DrillThroughReportIdStr));
                }
                if (ri.Action.Drillthrough == null)
                {
                    ri.Action.Drillthrough = new Drillthrough(DrillThroughReportIdStr);
                }
                ri.Action.Drillthrough.ReportName = DrillThroughReportIdStr;
                // The working collection object itself is assigned, so the stored drillthrough
                // holds the collection handed to the parameters editor.
                ri.Action.Drillthrough.Parameters = this.drillThroughParameters;
                ri.Action.Hyperlink = "";
                ri.Action.BookmarkLink = null;
            }
            else
            {
                // Reached for None and for any chosen option whose target is empty.
                ri.Action = null;
            }
            // The list is written back even when EditImageProperties was never used; it is then
            // the list read in the constructor.
            reportLayout.Document.EmbeddedImages = this.EmbeddedImages;
        }

        #region MISCELLANEOUS EVENTS

        private void btnGeneralToolTip_Click(object sender, EventArgs e)
        {
            this.EditTextBoxExpression(this.tbGeneralToolTip);
        }

        /// <summary>
        /// The data region combo and label follow the repeat box; InitializeComponent creates all
        /// repeat controls hidden.
        /// </summary>
        private void cbGeneralRepeat_CheckedChanged(object sender, EventArgs e)
        {
            this.cbGeneralDataRegion.Enabled = this.cbGeneralRepeat.Checked;
            this.lblGeneralDataRegion.Enabled = this.cbGeneralRepeat.Checked;
        }

        /// <summary>
        /// Only the Expression radio has a handler; checking Visible or Hidden unchecks it, which
        /// fires this handler and disables the expression combo and button.
        /// </summary>
        private void rbVisibilityExpression_CheckedChanged(object sender, EventArgs e)
        {
            this.cbVisibilityExpression.Enabled = this.rbVisibilityExpression.Checked;
            this.btnVisibilityExpression.Enabled = this.rbVisibilityExpression.Checked;
        }

        private void cbVisibilityCanBeToggled_CheckedChanged(object sender, EventArgs e)
        {
            this.cbVisibilityReportItem.Enabled = this.cbVisibilityCanBeToggled.Checked;
            this.lblVisibilityReportItem.Enabled = this.cbVisibilityCanBeToggled.Checked;
        }

        private void btnVisibilityExpression_Click(object sender, EventArgs e)
        {
            EditComboBoxExpression(this.cbVisibilityExpression);
        }

        /// <summary>
        /// Enables the controls of the checked navigation option. On Go to report it also makes
        /// sure drillThroughParameters exists, cloning the item's stored parameters if any, so the
        /// parameters editor and SaveData's drillthrough branch always get a collection.
        /// </summary>
        void UpdateNavigationControls()
        {
            this.cbNavigationGoToBookmark.Enabled = this.rbNavigationGoToBookmark.Checked;
            this.btnNavigationGoToBookmark.Enabled = this.rbNavigationGoToBookmark.Checked;
            this.cbNavigationGoToHyperlink.Enabled = this.rbNavigationGoToHyperlink.Checked;
            this.btnNavigationGoToHyperlink.Enabled = this.rbNavigationGoToHyperlink.Checked;
            this.tbNavigationGoToReport.Enabled = this.rbNavigationGoToReport.Checked;
            this.btnNavigationGoToReportExpression.Enabled = this.rbNavigationGoToReport.Checked;
            this.btnNavigationGoToReportParameters.Enabled = this.rbNavigationGoToReport.Checked;
            if (this.rbNavigationGoToReport.Checked)
            {
                if (this.drillThroughParameters == null)
                {
                    if ((this.image.Action != null) && (this.image.Action.Drillthrough != null) && (this.image.Action.Drillthrough.Parameters != null))
                    {
                        this.drillThroughParameters = this.image.Action.Drillthrough.Parameters.Clone() as ParameterCollection;
                    }
                    else
                    {
                        this.drillThroughParameters = new ParameterCollection();
                    }
                }
            }
        }

        /// <summary>
        /// All four navigation radios call the same update, so the result depends only on which
        /// radio is checked, not on which event fired.
        /// </summary>
        private void rbNavigationNone_CheckedChanged(object sender, EventArgs e)
        {
            this.UpdateNavigationControls();
        }

        private void rbNavigationGoToBookmark_CheckedChanged(object sender, EventArgs e)
        {
            this.UpdateNavigationControls();
        }

        private void rbNavigationGoToHyperlink_CheckedChanged(object sender, EventArgs e)
        {
            this.UpdateNavigationControls();
        }

        private void rbNavigationGoToReport_CheckedChanged(object sender, EventArgs e)
        {
            this.UpdateNavigationControls();
        }

        private void btnNavigationDocumentMapLabel_Click(object sender, EventArgs e)
        {
            EditComboBoxExpression(this.cbNavigationDocumentMapLabel);
        }

        private void btnNavigationBookmarkId_Click(object sender, EventArgs e)
        {
            EditComboBoxExpression(this.cbNavigationBookmarkId);
        }

        private void btnNavigationGoToBookmark_Click(object sender, EventArgs e)
        {
            EditComboBoxExpression(this.cbNavigationGoToBookmark);
        }

        private void btnNavigationGoToHyperlink_Click(object sender, EventArgs e)
        {
            EditComboBoxExpression(this.cbNavigationGoToHyperlink);
        }

        /// <summary>
        /// Picks the drillthrough target with the document picker, limited to RDL report templates
        /// and opened at the current report's folder and file when an id is set.
        /// </summary>
        private void btnNavigationGoToReportExpression_Click(object sender, EventArgs e)
        {
            string IdStrOfDocument = this.DrillThroughReportIdStr;
            OpenSaveDialog osd = new OpenSaveDialog(PlugInContext.Client);
            osd.Mode = OpenSaveDialog.DialogMode.Open;
            osd.MultiSelect = false;
            osd.SetFileGroups(new CyraVexDocument.DocumentType[] { CyraVexDocument.DocumentType.RDLReportTemplate });
            if (!string.IsNullOrEmpty(IdStrOfDocument))
            {
                CyraVexDocument doc = CyraVexDocument.GetDocument(PlugInContext.Client.Connection, IdStrOfDocument, false, true, false);
                if (doc != null)
                {
                    osd.SetCurrentFolder(doc.ParentId);
                    osd.SelectFile(doc.Id);
                }
            }
            // On OK the chosen document's name is shown and its IdStr becomes the drillthrough id;
            // Cancel keeps both. The parameter collection stays as it is either way.
            if (osd.ShowDialog() == DialogResult.OK)
            {
                // LoadContent is on only while the selected item is read and is switched off right
                // after.
                osd.LoadContent = true;
                CyraVexDocument item = osd.SelectedItems[0];
                osd.LoadContent = false;
                tbNavigationGoToReport.Text = item.Name;
                DrillThroughReportIdStr = item.IdStr;
            }
            osd.Dispose();
        }

        /// <summary>
        /// Collects the target report's parameter names and opens the parameters editor on the
        /// working collection.
        /// </summary>
        private void btnNavigationGoToReportParameters_Click(object sender, EventArgs e)
        {
            CyraVexDocument doc = null;
            List<string> drillThroughReportParameterNames = new List<string>();
            string IdStrOfDocument = DrillThroughReportIdStr;
            try
            {
                if (!string.IsNullOrEmpty(IdStrOfDocument))
                {
                    doc = CyraVexDocument.GetDocument(PlugInContext.Client.Connection, IdStrOfDocument, false, true, false);
                    if (doc != null)
                    {
                        // The report content is parsed into a temporary layout only to read its
                        // ReportParameters.
                        System.IO.MemoryStream ms = new System.IO.MemoryStream(doc.Content);
                        ReportDocumentLayout tmpReportLayout = new ReportDocumentLayout(ms, PlugInContext.Client);
                        ms.Close();
                        if (tmpReportLayout.Report.ReportParameters != null)
                        {
                            foreach (ReportParameter reportParameter in tmpReportLayout.Report.ReportParameters)
                            {
                                // The built-in client and user parameters are left out of the
                                // offered names.
                                if ((reportParameter.Name != ReportDocumentLayout.CyraVexClientParameterName) &&
                                    (reportParameter.Name != ReportDocumentLayout.CyraVexUserParameterName))
                                {
                                    drillThroughReportParameterNames.Add(reportParameter.Name);
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // A failed lookup or parse is shown, and the editor still opens below with the
                // names collected so far, possibly none.
                DisplayError(ex);
            }
            // drillThroughParameters is passed as the same object SaveData later assigns; the
            // editor's dialog result is not checked.
            GoToReportParametersEditor GRPE = new GoToReportParametersEditor(this.drillThroughParameters, drillThroughReportParameterNames, this.reportLayout, this.datasetName);
            GRPE.ShowDialog();
        }

        #endregion MISCELLANEOUS EVENTS

        #region IMAGE EVENTS AND FUNCTIONS

        /// <summary>
        /// Enables the combo and buttons of the checked image source and disables the rest; all
        /// three source radios call it.
        /// </summary>
        void UpdateImageImageSourceControls()
        {
            this.cbEmbededImage.Enabled = this.rbImageSourceEmbeded.Checked;
            this.btnEmbededImage.Enabled = this.rbImageSourceEmbeded.Checked;
            this.btnEmbededImageExpression.Enabled = this.rbImageSourceEmbeded.Checked;
            this.cbExternalImage.Enabled = this.rbImageSourceExternal.Checked;
            this.btnExternalImageExpression.Enabled = this.rbImageSourceExternal.Checked;
            this.cbDatabaseImage.Enabled = this.rbImageSourceDatabase.Checked;
            this.btnDatabaseImage.Enabled = this.rbImageSourceDatabase.Checked;
            this.btnDatabaseImageExpression.Enabled = this.rbImageSourceDatabase.Checked;
        }

        private void rbImageSourceEmbeded_CheckedChanged(object sender, EventArgs e)
        {
            this.UpdateImageImageSourceControls();
        }

        private void rbExternalImage_CheckedChanged(object sender, EventArgs e)
        {
            this.UpdateImageImageSourceControls();
        }

        private void rbImageSourceDatabase_CheckedChanged(object sender, EventArgs e)
        {
            this.UpdateImageImageSourceControls();
        }

        private void btnEmbededImage_Click(object sender, EventArgs e)
        {
            this.EditImageProperties();
        }
        
        private void btnEmbededImageExpression_Click(object sender, EventArgs e)
        {
            EditComboBoxExpression(this.cbEmbededImage);
        }

        private void btnExternalImageExpression_Click(object sender, EventArgs e)
        {
            EditComboBoxExpression(this.cbExternalImage);
        }

        private void btnDatabaseImage_Click(object sender, EventArgs e)
        {
            this.EditDatabaseImageProperties();
        }

        private void btnDatabaseImageExpression_Click(object sender, EventArgs e)
        {
            EditComboBoxExpression(this.cbDatabaseImage);
        }

        /// <summary>
        /// Opens the embedded image list with editing on, preselecting the element's current
        /// embedded image.
        /// </summary>
        void EditImageProperties()
        {
            EmbeddedImagesForm eif = new EmbeddedImagesForm();
            eif.EditEnabled = true;
            eif.Images = EmbeddedImages;
            eif.SelectedImage = imageElement.EmbeddedImageInfo;
            // On OK with a selection, only the combo text changes to the selected name; OK with no
            // selection changes nothing here.
            if (eif.ShowDialog() == DialogResult.OK)
            {
                if (eif.SelectedImage != null)
                {
                    cbEmbededImage.Text = eif.SelectedImage.Name;
                }
            }
            // A changed image list is taken over even when the dialog was cancelled, and the
            // suggestions are rebuilt: image names first, then the field symbols returned for
            // datasetName.
            if (eif.ImageListChanged)
            {
                EmbeddedImages = eif.Images;
                cbEmbededImage.Items.Clear();
                foreach (EmbeddedImageInfo eii in EmbeddedImages)
                {
                    cbEmbededImage.Items.Add(eii.Name);
                }
                foreach (string item in reportLayout.Document.GetFieldSymbolsList(datasetName, ""))
                {
                    cbEmbededImage.Items.Add(item);
                }
            }
        }

        /// <summary>
        /// Picks a stored image document for a database source, starting at the document named by
        /// the current combo text, and records both its value and its MIME type.
        /// </summary>
        void EditDatabaseImageProperties()
        {
            // GetIdStrFromDatabaseValue takes the document id from the current value; an empty id
            // opens the picker with no preselection.
            string IdStrOfDocument = ImageElement.GetIdStrFromDatabaseValue(cbDatabaseImage.Text);
            OpenSaveDialog osd = new OpenSaveDialog(PlugInContext.Client);
            osd.Mode = OpenSaveDialog.DialogMode.Open;
            osd.MultiSelect = false;
            osd.SetFileGroups(new CyraVexDocument.DocumentType[] { CyraVexDocument.DocumentType.Image });
            if (!string.IsNullOrEmpty(IdStrOfDocument))
            {
                CyraVexDocument doc = CyraVexDocument.GetDocument(PlugInContext.Client.Connection, IdStrOfDocument, false, true, false);
                if (doc != null)
                {
                    osd.SetCurrentFolder(doc.ParentId);
                    osd.SelectFile(doc.Id);
                }
            }
            if (osd.ShowDialog() == DialogResult.OK)
            {
                osd.LoadContent = true;
                CyraVexDocument item = osd.SelectedItems[0];
                osd.LoadContent = false;
                // With the CyraVex render type the bare document id is stored. Other render types
                // store the form built by GetDatabaseValueFromIdStr.
                if (reportLayout.Document.RenderType == ReportDocumentLayout.RenderTypeEnum.CyraVex)
                {
                    cbDatabaseImage.Text = item.IdStr;
                }
                else
                {
                    cbDatabaseImage.Text = ImageElement.GetDatabaseValueFromIdStr(item.IdStr);
                }
                // The MIME type comes from decoding the picked content as an image, not from the
                // document record, and is kept in MimeType for SaveData.
                CyraVex.Document.Template.RDLReport.MimeTypeEn mimeType = ImageElement.GetImageReportMimeType(System.Drawing.Image.FromStream(new System.IO.MemoryStream(item.Content)));
                MimeType = EmbeddedImage.GetMimeTypeName(mimeType);
            }
            osd.Dispose();
        }

        #endregion IMAGE EVENTS AND FUNCTIONS

        /// <summary>
        /// Wraps a SizingEnum so the sizing combo shows its localized text through ToString while
        /// SaveData reads the enum back from SelectedItem.
        /// </summary>
        private class SizingEnumItem
        {
            public SizingEnum value
            {
                get;
                set;
            }

            public override string ToString()
            {
                return Utils.GetSizingEnumText(value);
            }

            public SizingEnumItem(SizingEnum value)
            {
                this.value = value;
            }
        }

    }
}
