/*
 * A style-properties dialog for report elements. The constructor takes one or several styles,
 * merges them into a single working Style through GetCommonStyle and keeps a copy of it in
 * OldStyle. It then builds the controls and removes tab pages or hides controls according to bits
 * in the tabs and options flags, before handing the working style to LoadData. Border preset
 * buttons write BorderStyleEnum names into the five border style combo boxes, and each color
 * button routes its combo box to EditColor or EditColorExpression. TextChanged handlers recolor
 * the swatch labels from the combo box text. The copy, paste and edit-style-list buttons open
 * StyleListEditor dialogs.
 */
#region Using

using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Reflection;
using System.Windows.Forms;
using CyraVex.Designer.RDLReport.Element;
using CyraVex.Document.Template.RDLReport;
using CyraVex.Resources;
using System.Globalization;
using Rectangle = System.Drawing.Rectangle;

#endregion

namespace CyraVex.Designer.RDLReport
{
    /// <summary>
    /// Summary description for StyleProperties.
    /// </summary>
    public partial class StyleProperties : System.Windows.Forms.Form
    { 
        #region Fields
        /// <summary>
        /// Static, so all instances of the dialog share it; (-1000, -1000) marks "no stored
        /// position". The constructor applies it only when both X and Y differ from -1000, so a
        /// point such as (-1000, 200) also leaves the default start position in place.
        /// </summary>
        private static System.Drawing.Point initialLocation = new Point(-1000, -1000);

		/// <summary>
		/// Defaults to true. The setter shows or hides the copy, paste and edit-style-list buttons
		/// together, so the three always share one visibility after each assignment.
		/// </summary>
		private bool enableStyleList = true;
		public bool EnableStyleList
		{
			get { return enableStyleList; }
			// The setter touches controls created by InitializeComponent, so it only works on a
			// constructed dialog.
			set {
				enableStyleList = value;
				this.btnCopyStyle.Visible = this.enableStyleList;
				this.btnPastStyle.Visible = this.enableStyleList;
				this.btnEditStyleList.Visible = this.enableStyleList;
			}
		}

        /// <summary>
        /// The styles passed in by the caller; the dialog shows their merged values.
        /// </summary>
        private List<Style> Styles;
        /// <summary>
        /// Working style produced by GetCommonStyle from Styles; the constructor passes it to
        /// LoadData.
        /// </summary>
        private Style	  Style;
        /// <summary>
        /// A separate Style instance that receives the working style's values through CopyStyle
        /// during construction. The copy-style button starts from it.
        /// </summary>
        private Style     OldStyle;

        /// <summary>
        /// Flag set that decides which tab pages stay and which controls are hidden; see the checks
        /// in the constructor.
        /// </summary>
        private StylePropertiesTabsEn Tabs;

        private ReportLayout reportLayout;
        
        /// <summary>
        /// Taken from reportLayout.Document.Report; the format editor reads its Style.Language.
        /// </summary>
        private Report	  Report;
        private string    DataSetName;
        /// <summary>
        /// Display text for DataSetName, obtained from the document's ConvertDataSetName2Text.
        /// </summary>
        private string    dataSetText;

        /// <summary>
        /// Maps culture display names, kept sorted by key, to culture names or an expression. It is
        /// built only when the ShowLanguage option is set and stays null otherwise.
        /// </summary>
        private SortedDictionary<string, string> displayNameToName;

		/// <summary>
		/// The document's embedded image list, taken by reference from reportLayout.Document.
		/// </summary>
		private List<EmbeddedImageInfo> EmbeddedImages;  
        /// <summary>
        /// Starts as OldStyle.BackgroundImage, read after the copy into OldStyle has been made.
        /// </summary>
        private BackgroundImage image;
        private string    MimeType;
        #endregion

        #region Controls
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.TabControl tabControl;
        private System.Windows.Forms.TabPage tpFont;
        private System.Windows.Forms.TabPage tpBorderAndLine;
        private System.Windows.Forms.Button btnOK;
        private System.Windows.Forms.Button btnCancel;
        private System.Windows.Forms.TabPage tpFill;
        private System.Windows.Forms.Label lblFontFamily;
        private System.Windows.Forms.ComboBox cbFontFamily;
        private System.Windows.Forms.ComboBox cbFontStyle;
        private System.Windows.Forms.Label lblFontStyle;
        private System.Windows.Forms.ComboBox cbFontSize;
        private System.Windows.Forms.Label lblFontSize;
        private System.Windows.Forms.Label lblFontWeight;
        private System.Windows.Forms.Label lblFontColorColor;
        private System.Windows.Forms.Label lblFontColor;
        private System.Windows.Forms.ComboBox cbFontWeight;
        private System.Windows.Forms.ComboBox cbFontDecoration;
        private System.Windows.Forms.Label lblFontDecoration;
        private System.Windows.Forms.Button btnFontColor;
        private System.Windows.Forms.Button btnBorderColorDefault;
        private System.Windows.Forms.Label lblBorderAndLineColorColor;
        private System.Windows.Forms.Label lblBorderColorTop;
        private System.Windows.Forms.ComboBox cbBorderAndLineWidth;
        private System.Windows.Forms.Label lblBorderWidthDefault;
        private System.Windows.Forms.ComboBox cbBorderStyleDefault;
        private System.Windows.Forms.Label lblBorderStyleDefault;
        private System.Windows.Forms.Button btnFillEndColor;
        private System.Windows.Forms.Label lblFillEndColorColor;
        private System.Windows.Forms.Label lblFillEndColor;
        private System.Windows.Forms.ComboBox cbFillGradient;
        private System.Windows.Forms.Label lblFillGradient;
        private System.Windows.Forms.Button btnFillColor;
        private System.Windows.Forms.Label lblFillColorColor;
        private System.Windows.Forms.Label lblFillColor;
        private System.Windows.Forms.ComboBox cbFontColorName;
        private System.Windows.Forms.ComboBox cbBorderColorNameDefault;
        private System.Windows.Forms.ComboBox cbFillEndColorName;
        private System.Windows.Forms.ComboBox cbFillColorName;
        private System.Windows.Forms.Button btnFontColorExpression;
        private System.Windows.Forms.Button btnBorderColorExpressionDefault;
        private System.Windows.Forms.Button btnFillEndColorExpression;
        private System.Windows.Forms.Button btnFillColorExpression;
        private System.Windows.Forms.Label lblBorderWidthRight;
        private System.Windows.Forms.Label lblBorderWidthTop;
        private System.Windows.Forms.ComboBox cbBorderWidthLeft;
        private System.Windows.Forms.ComboBox cbBorderStyleLeft;
        private System.Windows.Forms.Label lblBorderStyleBottom;
        private System.Windows.Forms.ComboBox cbBorderWidthBottom;
        private System.Windows.Forms.ComboBox cbBorderStyleBottom;
        private System.Windows.Forms.Label lblBorderStyleLeft;
        private System.Windows.Forms.ComboBox cbBorderWidthRight;
        private System.Windows.Forms.ComboBox cbBorderStyleRight;
        private System.Windows.Forms.Label lblBorderStyleRight;
        private System.Windows.Forms.ComboBox cbBorderWidthTop;
        private System.Windows.Forms.ComboBox cbBorderStyleTop;
        private System.Windows.Forms.Label lblBorderStyleTop;
        private System.Windows.Forms.Label lblBorderWidthLeft;
        private System.Windows.Forms.Label lblBorderWidthBottom;
        private System.Windows.Forms.Button btnBorderColorExpressionLeft;
        private System.Windows.Forms.ComboBox cbBorderColorNameLeft;
        private System.Windows.Forms.Button btnBorderColorLeft;
        private System.Windows.Forms.Label lblBorderColorColorLeft;
        private System.Windows.Forms.Label lblBorderColorBottom;
        private System.Windows.Forms.Button btnBorderColorExpressionBottom;
        private System.Windows.Forms.ComboBox cbBorderColorNameBottom;
        private System.Windows.Forms.Button btnBorderColorBottom;
        private System.Windows.Forms.Label lblBorderColorColorBottom;
        private System.Windows.Forms.Label lblBorderColorLeft;
        private System.Windows.Forms.Button btnBorderColorExpressionRight;
        private System.Windows.Forms.ComboBox cbBorderColorNameRight;
        private System.Windows.Forms.Button btnBorderColorRight;
        private System.Windows.Forms.Label lblBorderColorColorRight;
        private System.Windows.Forms.Label lblBorderColorRight;
        private System.Windows.Forms.Button btnBorderColorExpressionTop;
        private System.Windows.Forms.ComboBox cbBorderColorNameTop;
        private System.Windows.Forms.Button btnBorderColorTop;
        private System.Windows.Forms.Label lblBorderColorColorTop;
        private System.Windows.Forms.Label lblBorderColorDefault;
        private System.Windows.Forms.Button btnBorderNone;
        private System.Windows.Forms.Button btnBorderAll;
        private System.Windows.Forms.Button btnBorderLeftRight;
        private System.Windows.Forms.Button btnBorderTopBottom;
        private System.Windows.Forms.Button btnBorderLeft;
        private System.Windows.Forms.Button btnBorderBottom;
        private System.Windows.Forms.Button btnBorderRight;
        private System.Windows.Forms.Button btnBorderTop;
        private System.Windows.Forms.Panel pBorderDetails;
        private System.Windows.Forms.ComboBox cbVerticalAlaign;
        private System.Windows.Forms.Label lblVerticalAlaign;
        private System.Windows.Forms.ComboBox cbHorizontalAlign;
        private System.Windows.Forms.Label lblHorizontalAlign;
        private System.Windows.Forms.TabPage tpPadding;
        private System.Windows.Forms.ComboBox cbPaddingLeft;
        private System.Windows.Forms.Label lblPaddingLeft;
        private System.Windows.Forms.ComboBox cbPaddingBottom;
        private System.Windows.Forms.Label lblPaddingBottom;
        private System.Windows.Forms.ComboBox cbPaddingRight;
        private System.Windows.Forms.Label lblPaddingRight;
        private System.Windows.Forms.ComboBox cbPaddingTop;
        private System.Windows.Forms.Label lblPaddingTop;
        private System.Windows.Forms.ComboBox cbLanguage;
        private System.Windows.Forms.Label lblLanguage;
        private System.Windows.Forms.Button btnPastStyle;
        private System.Windows.Forms.Button btnCopyStyle;
        private System.Windows.Forms.Button btnFormatFormatCode;
        private System.Windows.Forms.Label lblFormatFormatCode;
        private System.Windows.Forms.Button btnEditStyleList;
        private System.Windows.Forms.TabPage tpImage;
        private System.Windows.Forms.Button btnDatabaseImage;
        private System.Windows.Forms.ComboBox cbImageBackgroundRepeat;
        private System.Windows.Forms.Button btnDatabaseImageExpression;
        private System.Windows.Forms.Label lbBackgroundRepeat;
        private System.Windows.Forms.ComboBox cbDatabaseImage;
        private System.Windows.Forms.RadioButton rbImageSourceDatabase;
        private System.Windows.Forms.RadioButton rbImageSourceEmbeded;
        private System.Windows.Forms.Button btnEmbededImageExpression;
        private System.Windows.Forms.ComboBox cbEmbededImage;
        private System.Windows.Forms.Button btnExternalImageExpression;
        private System.Windows.Forms.RadioButton rbImageSourceExternal;
        private System.Windows.Forms.Button btnEmbededImage;
        private System.Windows.Forms.ComboBox cbExternalImage;
        private System.Windows.Forms.Label lblImageSource;
        private System.Windows.Forms.ComboBox cbFormatFormatCode;
        private System.Windows.Forms.Button btnSizeExpression;
        private System.Windows.Forms.Button btnFormatCodeExpression;
        private System.Windows.Forms.Button btnFontFamilyExpression;
        private System.Windows.Forms.Button btnLanguageExpression;
        private System.Windows.Forms.Button btnWeightExpression;
        private System.Windows.Forms.Button btnFontStyleExpression;
        private System.Windows.Forms.Button btnFontDecorationExpression;
        private System.Windows.Forms.Button btnHorizontalAlignExpression;
        private System.Windows.Forms.Button cmdBottomMarginFx;
        private System.Windows.Forms.Button cmdRightMarginFx;
        private System.Windows.Forms.Button cmdTopMarginFx;
        private System.Windows.Forms.Button cmdLeftMarginFx;
        #endregion

        #region Constructors & Dispose
        /// <summary>
        /// Wraps a single style in a one-element list so the single-style constructor can chain
        /// into the list constructor. A null style gives a list holding one null entry.
        /// </summary>
        public static List<Style> CreateOneElementList(Style style)
        {
            return new List<Style>(new Style[] { style });
        }

        /// <summary>
        /// Single-style entry point; it behaves like the list constructor with a one-element list
        /// and no options.
        /// </summary>
        public StyleProperties(Style style, StylePropertiesTabsEn tabs, ReportLayout reportLayout, string dataSetName) :
            this(CreateOneElementList(style), tabs, reportLayout, dataSetName)
        {
        }

        /// <summary>
        /// List entry point with StylePropertiesOptions.NONE, so the language controls are hidden.
        /// </summary>
        public StyleProperties(List<Style> styles, StylePropertiesTabsEn tabs, ReportLayout reportLayout, string dataSetName) :
            this(styles, tabs, reportLayout, dataSetName, StylePropertiesOptions.NONE)
        {
        }

        /// <summary>
        /// Main constructor. Its order matters: the style fields are set first, then the controls
        /// are created, then tabs and visibility are adjusted, and LoadData runs last so it works
        /// on the final control set.
        /// </summary>
        public StyleProperties(List<Style> styles, StylePropertiesTabsEn tabs, ReportLayout reportLayout, string dataSetName, StylePropertiesOptions options)
        {
            this.reportLayout = reportLayout;
            
            // reportLayout is dereferenced below (Document), so a null layout throws during
            // construction.
            Styles   = styles;
            Style    = GetCommonStyle(Styles);
            // OldStyle is a new instance rather than a reference to Style. In both CopyStyle calls
            // in this class the first argument is the freshly created target.
            OldStyle = new Style();

            StyleElement.CopyStyle(this.OldStyle, this.Style);

            Tabs     = tabs;

            Report = this.reportLayout.Document.Report;
            DataSetName = dataSetName;
            // Both the raw data set name and its display text are kept, for use by other members
            // of the class.
            dataSetText = reportLayout.Document.ConvertDataSetName2Text(dataSetName);
			EmbeddedImages = this.reportLayout.Document.EmbeddedImages;

            image = OldStyle.BackgroundImage;
            //
            // Required for Windows Form Designer support
            //
            InitializeComponent();
            LoadTextResources();
            LoadImageResources();

            //---- Tabs
            if ((tabs & StylePropertiesTabsEn.Font) != StylePropertiesTabsEn.Font)
            {
                // The Font, Border and Fill pages are opt-in. A page stays only when its bit is
                // set in tabs, because each check compares (tabs & flag) with the flag itself.
                this.tabControl.TabPages.Remove(this.tpFont);
            }

            if ((tabs & StylePropertiesTabsEn.Border) != StylePropertiesTabsEn.Border)
            {
                this.tabControl.TabPages.Remove(this.tpBorderAndLine);
            }

            if ((tabs & StylePropertiesTabsEn.Fill) != StylePropertiesTabsEn.Fill)
            {
                this.tabControl.TabPages.Remove(this.tpFill);
            }

            // The image page is removed whatever the tabs value is, so the image controls are
            // never reachable through the tab control here.
            this.tabControl.TabPages.Remove(tpImage);
           
            if ((tabs & StylePropertiesTabsEn.WithoutMargins) == StylePropertiesTabsEn.WithoutMargins)
            {
                // Padding works the other way round from Font, Border and Fill: the page is
                // removed when the WithoutMargins bit is set and kept otherwise.
                this.tabControl.TabPages.Remove(this.tpPadding);
            }

            //---- Other
            if ((tabs & StylePropertiesTabsEn.WithoutAligning) == StylePropertiesTabsEn.WithoutAligning)
            {
                // Hides both alignment pickers and their labels. The alignment expression button
                // is not touched here.
                this.cbHorizontalAlign.Visible = false;
                this.lblHorizontalAlign.Visible = false;
                this.cbVerticalAlaign.Visible = false;
                this.lblVerticalAlaign.Visible = false;
            }

            if ((tabs & StylePropertiesTabsEn.WithoutFontButVerticalAligning) == StylePropertiesTabsEn.WithoutFontButVerticalAligning)
            {
                // Hides the font controls, horizontal alignment, language and format code. The
                // vertical alignment pair is left as it is, so it stays visible unless
                // WithoutAligning also hid it above.
                this.lblFontFamily.Visible = false;
                this.cbFontFamily.Visible = false;
                this.lblFontStyle.Visible = false;
                this.cbFontStyle.Visible = false;
                this.lblFontSize.Visible = false;
                this.cbFontSize.Visible = false;
                this.lblFontWeight.Visible = false;
                this.cbFontWeight.Visible = false;
                this.lblFontColor.Visible = false;
                this.lblFontColorColor.Visible = false;
                this.cbFontColorName.Visible = false;
                this.btnFontColorExpression.Visible = false;
                this.btnFontColor.Visible = false;
                this.lblFontDecoration.Visible = false;
                this.cbFontDecoration.Visible = false;
                this.lblHorizontalAlign.Visible = false;
                this.cbHorizontalAlign.Visible = false;
                this.lblLanguage.Visible = false;
                this.cbLanguage.Visible = false;
                this.lblFormatFormatCode.Visible = false;
                this.cbFormatFormatCode.Visible = false;
                this.btnFormatFormatCode.Visible = false;
            }

            if ((tabs & StylePropertiesTabsEn.WithoutExpressionColors) == StylePropertiesTabsEn.WithoutExpressionColors)
            {
                // Hides the expression buttons of all eight color pickers: fill, fill end, font,
                // and border default, top, right, bottom and left. The color buttons and name
                // combo boxes stay visible.
                this.btnFillColorExpression.Visible = false;
                this.btnFillEndColorExpression.Visible = false;
                this.btnFontColorExpression.Visible = false;
                this.btnBorderColorExpressionDefault.Visible = false;
                this.btnBorderColorExpressionTop.Visible = false;
                this.btnBorderColorExpressionRight.Visible = false;
                this.btnBorderColorExpressionBottom.Visible = false;
                this.btnBorderColorExpressionLeft.Visible = false;
            }

            // ShowLanguage is tested for any set bit, unlike the tab checks, which compare against
            // the whole flag value.
            if ((options & StylePropertiesOptions.ShowLanguage) == 0)
            {
				// Hide the Language.
				this.lblLanguage.Visible = this.cbLanguage.Visible = this.btnLanguageExpression.Visible = false;
            }
            else
            {
				// Show the Language.
				CreateLanguageLists();
            }

            // Runs after CreateLanguageLists, so when languages are shown the name map exists
            // before the style data is loaded.
            LoadData(Style);

            if (initialLocation.X != -1000 && initialLocation.Y != -1000)
            {
                // Manual start position is required, or the form ignores DesktopLocation and uses
                // its designer start position.
                StartPosition = System.Windows.Forms.FormStartPosition.Manual;
                DesktopLocation = initialLocation;
            }

        }
        #endregion

        #region Window Code
        /// <summary>
        /// Each border preset sets the default style to None and then sets all four sides
        /// explicitly, so the result never depends on what the default showed before. Enum.GetName
        /// yields the member name, so here Top, Right, Bottom and Left receive "Solid" and the
        /// default receives "None".
        /// </summary>
        private void btnBorderAll_Click(object sender, System.EventArgs e)
        {
            this.cbBorderStyleDefault.Text = Enum.GetName(typeof(BorderStyleEnum), BorderStyleEnum.None);
            this.cbBorderStyleTop.Text = Enum.GetName(typeof(BorderStyleEnum), BorderStyleEnum.Solid);
            this.cbBorderStyleRight.Text = Enum.GetName(typeof(BorderStyleEnum), BorderStyleEnum.Solid);
            this.cbBorderStyleBottom.Text = Enum.GetName(typeof(BorderStyleEnum), BorderStyleEnum.Solid);
            this.cbBorderStyleLeft.Text = Enum.GetName(typeof(BorderStyleEnum), BorderStyleEnum.Solid);
        }

        /// <summary>
        /// The default-border color button edits cbBorderColorNameDefault. Its swatch updates
        /// through that combo box's TextChanged handler, not here.
        /// </summary>
        private void btnBorderAndLineColor_Click(object sender, System.EventArgs e)
        {
            EditColor(this.cbBorderColorNameDefault);
        }

        /// <summary>
        /// Expression editing for the default border color works on the same combo box as the color
        /// button, so both write to one Text value.
        /// </summary>
        private void btnBorderAndLineColorExpression_Click(object sender, System.EventArgs e)
        {
            EditColorExpression(this.cbBorderColorNameDefault);
        }

        /// <summary>
        /// Preset: only the bottom side gets Solid, and the default and the other three sides get
        /// None.
        /// </summary>
        private void btnBorderBottom_Click(object sender, System.EventArgs e)
        {
            this.cbBorderStyleDefault.Text = Enum.GetName(typeof(BorderStyleEnum), BorderStyleEnum.None);
            this.cbBorderStyleTop.Text = Enum.GetName(typeof(BorderStyleEnum), BorderStyleEnum.None);
            this.cbBorderStyleRight.Text = Enum.GetName(typeof(BorderStyleEnum), BorderStyleEnum.None);
            this.cbBorderStyleBottom.Text = Enum.GetName(typeof(BorderStyleEnum), BorderStyleEnum.Solid);
            this.cbBorderStyleLeft.Text = Enum.GetName(typeof(BorderStyleEnum), BorderStyleEnum.None);
        }

        /// <summary>
        /// The per-side color buttons each pass their own side's name combo box to the shared
        /// editors.
        /// </summary>
        private void btnBorderColorBottom_Click(object sender, System.EventArgs e)
        {
            EditColor(this.cbBorderColorNameBottom);
        }

        private void btnBorderColorExpressionBottom_Click(object sender, System.EventArgs e)
        {
            EditColorExpression(this.cbBorderColorNameBottom);
        }

        private void btnBorderColorExpressionLeft_Click(object sender, System.EventArgs e)
        {
            EditColorExpression(this.cbBorderColorNameLeft);
        }

        private void btnBorderColorExpressionRight_Click(object sender, System.EventArgs e)
        {
            EditColorExpression(this.cbBorderColorNameRight);
        }

        private void btnBorderColorExpressionTop_Click(object sender, System.EventArgs e)
        {
            EditColorExpression(this.cbBorderColorNameTop);
        }

        private void btnBorderColorLeft_Click(object sender, System.EventArgs e)
        {
            EditColor(this.cbBorderColorNameLeft);
        }

        private void btnBorderColorRight_Click(object sender, System.EventArgs e)
        {
            EditColor(this.cbBorderColorNameRight);
        }

        private void btnBorderColorTop_Click(object sender, System.EventArgs e)
        {
            EditColor(this.cbBorderColorNameTop);
        }

        /// <summary>
        /// Preset: only the left side gets Solid.
        /// </summary>
        private void btnBorderLeft_Click(object sender, System.EventArgs e)
        {
            this.cbBorderStyleDefault.Text = Enum.GetName(typeof(BorderStyleEnum), BorderStyleEnum.None);
            this.cbBorderStyleTop.Text = Enum.GetName(typeof(BorderStyleEnum), BorderStyleEnum.None);
            this.cbBorderStyleRight.Text = Enum.GetName(typeof(BorderStyleEnum), BorderStyleEnum.None);
            this.cbBorderStyleBottom.Text = Enum.GetName(typeof(BorderStyleEnum), BorderStyleEnum.None);
            this.cbBorderStyleLeft.Text = Enum.GetName(typeof(BorderStyleEnum), BorderStyleEnum.Solid);
        }

        /// <summary>
        /// Preset: left and right get Solid, and top and bottom get None.
        /// </summary>
        private void btnBorderLeftRight_Click(object sender, System.EventArgs e)
        {
            this.cbBorderStyleDefault.Text = Enum.GetName(typeof(BorderStyleEnum), BorderStyleEnum.None);
            this.cbBorderStyleTop.Text = Enum.GetName(typeof(BorderStyleEnum), BorderStyleEnum.None);
            this.cbBorderStyleRight.Text = Enum.GetName(typeof(BorderStyleEnum), BorderStyleEnum.Solid);
            this.cbBorderStyleBottom.Text = Enum.GetName(typeof(BorderStyleEnum), BorderStyleEnum.None);
            this.cbBorderStyleLeft.Text = Enum.GetName(typeof(BorderStyleEnum), BorderStyleEnum.Solid);
        }

        /// <summary>
        /// Clears every border style, default included, to None.
        /// </summary>
        private void btnBorderNone_Click(object sender, System.EventArgs e)
        {
            this.cbBorderStyleDefault.Text = Enum.GetName(typeof(BorderStyleEnum), BorderStyleEnum.None);
            this.cbBorderStyleTop.Text = Enum.GetName(typeof(BorderStyleEnum), BorderStyleEnum.None);
            this.cbBorderStyleRight.Text = Enum.GetName(typeof(BorderStyleEnum), BorderStyleEnum.None);
            this.cbBorderStyleBottom.Text = Enum.GetName(typeof(BorderStyleEnum), BorderStyleEnum.None);
            this.cbBorderStyleLeft.Text = Enum.GetName(typeof(BorderStyleEnum), BorderStyleEnum.None);
        }

        /// <summary>
        /// Preset: only the right side gets Solid.
        /// </summary>
        private void btnBorderRight_Click(object sender, System.EventArgs e)
        {
            this.cbBorderStyleDefault.Text = Enum.GetName(typeof(BorderStyleEnum), BorderStyleEnum.None);
            this.cbBorderStyleTop.Text = Enum.GetName(typeof(BorderStyleEnum), BorderStyleEnum.None);
            this.cbBorderStyleRight.Text = Enum.GetName(typeof(BorderStyleEnum), BorderStyleEnum.Solid);
            this.cbBorderStyleBottom.Text = Enum.GetName(typeof(BorderStyleEnum), BorderStyleEnum.None);
            this.cbBorderStyleLeft.Text = Enum.GetName(typeof(BorderStyleEnum), BorderStyleEnum.None);
        }

        /// <summary>
        /// Preset: only the top side gets Solid.
        /// </summary>
        private void btnBorderTop_Click(object sender, System.EventArgs e)
        {
            this.cbBorderStyleDefault.Text = Enum.GetName(typeof(BorderStyleEnum), BorderStyleEnum.None);
            this.cbBorderStyleTop.Text = Enum.GetName(typeof(BorderStyleEnum), BorderStyleEnum.Solid);
            this.cbBorderStyleRight.Text = Enum.GetName(typeof(BorderStyleEnum), BorderStyleEnum.None);
            this.cbBorderStyleBottom.Text = Enum.GetName(typeof(BorderStyleEnum), BorderStyleEnum.None);
            this.cbBorderStyleLeft.Text = Enum.GetName(typeof(BorderStyleEnum), BorderStyleEnum.None);
        }

        /// <summary>
        /// Preset: top and bottom get Solid, and left and right get None.
        /// </summary>
        private void btnBorderTopBottom_Click(object sender, System.EventArgs e)
        {
            this.cbBorderStyleDefault.Text = Enum.GetName(typeof(BorderStyleEnum), BorderStyleEnum.None);
            this.cbBorderStyleTop.Text = Enum.GetName(typeof(BorderStyleEnum), BorderStyleEnum.Solid);
            this.cbBorderStyleRight.Text = Enum.GetName(typeof(BorderStyleEnum), BorderStyleEnum.None);
            this.cbBorderStyleBottom.Text = Enum.GetName(typeof(BorderStyleEnum), BorderStyleEnum.Solid);
            this.cbBorderStyleLeft.Text = Enum.GetName(typeof(BorderStyleEnum), BorderStyleEnum.None);
        }

        /// <summary>
        /// Builds a fresh Style from OldStyle and runs SaveData on that copy, so Style and OldStyle
        /// themselves are not passed to SaveData here. The copy goes to a modal StyleListEditor,
        /// and the editor's dialog result is ignored.
        /// </summary>
        private void btnCopyStyle_Click(object sender, System.EventArgs e)
        {
            Style style = new Style();
            StyleElement.CopyStyle(style, this.OldStyle);
            SaveData(style);
            StyleListEditor editor = new StyleListEditor(this.reportLayout, style);
            editor.ShowDialog();
        }

        /// <summary>
        /// The image handlers below act on cbDatabaseImage, cbEmbededImage and cbExternalImage,
        /// which sit on the image page the constructor always removes.
        /// </summary>
        private void btnDatabaseImage_Click(object sender, System.EventArgs e)
        {
            EditDatabaseImageProperties();
        }

        private void btnDatabaseImageExpression_Click(object sender, System.EventArgs e)
        {
            this.EditComboBoxExpression(this.cbDatabaseImage);
        }

        /// <summary>
        /// Opens the style list editor with no style to add. The dialog result is discarded, so
        /// nothing in this form changes afterwards.
        /// </summary>
        private void btnEditStyleList_Click(object sender, System.EventArgs e)
        {
            StyleListEditor editor = new StyleListEditor(this.reportLayout, null);
            editor.ShowDialog();
        }

        private void btnEmbededImage_Click(object sender, System.EventArgs e)
        {
            EditImageProperties();
        }

        private void btnEmbededImageExpression_Click(object sender, System.EventArgs e)
        {
            this.EditComboBoxExpression(this.cbEmbededImage);
        }

        private void btnExternalImageExpression_Click(object sender, System.EventArgs e)
        {
            this.EditComboBoxExpression(this.cbExternalImage);
        }

        private void btnFillColor_Click(object sender, System.EventArgs e)
        {
            EditColor(this.cbFillColorName);
        }

        private void btnFillColorExpression_Click(object sender, System.EventArgs e)
        {
            EditColorExpression(this.cbFillColorName);
        }

        private void btnFillEndColor_Click(object sender, System.EventArgs e)
        {
            EditColor(this.cbFillEndColorName);
        }

        private void btnFillEndColorExpression_Click(object sender, System.EventArgs e)
        {
            EditColorExpression(this.cbFillEndColorName);
        }

        private void btnFontColor_Click(object sender, System.EventArgs e)
        {
            EditColor(this.cbFontColorName);
        }

        private void btnFontColorExpression_Click(object sender, System.EventArgs e)
        {
            EditColorExpression(this.cbFontColorName);
        }

        /// <summary>
        /// The format dialog is seeded with the report-level language, not the language chosen in
        /// this form, and with the current format text. Only OK writes the new format back; Cancel
        /// leaves the combo box unchanged.
        /// </summary>
        private void btnFormatFormatCode_Click(object sender, System.EventArgs e)
        {
            FormatProperties properties = new FormatProperties(Report.Style.Language, this.cbFormatFormatCode.Text);
            if (properties.ShowDialog() == DialogResult.OK)
            {
                this.cbFormatFormatCode.Text = properties.Format;
            }
        }

        /// <summary>
        /// Only OK applies the chosen style, through LoadData. Styles and OldStyle are not changed
        /// by pasting.
        /// </summary>
        private void btnPastStyle_Click(object sender, System.EventArgs e)
        {
            StyleListEditor editor = new StyleListEditor(this.reportLayout, null);
            if (editor.ShowDialog() == DialogResult.OK)
            {
                LoadData(editor.SelectedStyle);
            }
        }

        private void cbBorderAndLineColorName_TextChanged(object sender, System.EventArgs e)
        {
            // The default border swatch passes Color.Silver as ReportColor's second argument,
            // whereas the side swatches pass Transparent, the font swatch Black and the fill
            // swatch Transparent.
            this.lblBorderAndLineColorColor.BackColor = new ReportColor(this.cbBorderColorNameDefault.Text, Color.Silver).Color;
        }

        /// <summary>
        /// Each side swatch tracks only its own side's combo box, so changing the default border
        /// color leaves the side swatches as they were.
        /// </summary>
        private void cbBorderColorNameBottom_TextChanged(object sender, System.EventArgs e)
        {
            this.lblBorderColorColorBottom.BackColor = new ReportColor(this.cbBorderColorNameBottom.Text, Color.Transparent).Color;
        }

        private void cbBorderColorNameLeft_TextChanged(object sender, System.EventArgs e)
        {
            this.lblBorderColorColorLeft.BackColor = new ReportColor(this.cbBorderColorNameLeft.Text, Color.Transparent).Color;
        }

        private void cbBorderColorNameRight_TextChanged(object sender, System.EventArgs e)
        {
            this.lblBorderColorColorRight.BackColor = new ReportColor(this.cbBorderColorNameRight.Text, Color.Transparent).Color;
        }
        
        private void cbBorderColorNameTop_TextChanged(object sender, System.EventArgs e)
        {
            this.lblBorderColorColorTop.BackColor = new ReportColor(this.cbBorderColorNameTop.Text, Color.Transparent).Color;
        }

        /// <summary>
        /// Owner-draw handler for the color combo boxes. It draws a color square followed by the
        /// item's color name.
        /// </summary>
        private void cbColor_DrawItem(object sender, System.Windows.Forms.DrawItemEventArgs e)
        {
            // Index is negative when there is no item to paint, for example an empty edit area, so
            // only the background and focus rectangle are drawn.
            if (e.Index < 0)
            {
                e.DrawBackground();
                e.DrawFocusRectangle();
                return;
            }
            
            ComboBox cb = (ComboBox)sender;
            // Color.FromName returns a color even for an unknown name. Its Name is the text that
            // was given and its ARGB values are zero, so the square is transparent and the text
            // still shows.
            Color c = Color.FromName(cb.Items[e.Index].ToString());
            // The square is as wide as the item is high and 4 pixels shorter, starting at x = 2
            // rather than at Bounds.Left. For an item at Top 32 with Height 16 this gives (2, 34,
            // 16, 12).
            Rectangle rect = new Rectangle(2, e.Bounds.Top + 2, e.Bounds.Height, e.Bounds.Height - 4);
            
            e.DrawBackground();
            e.DrawFocusRectangle();
            
            Brush fontBrush;
            // Selected items are painted on the highlight background, so their text switches to
            // white.
            if ((e.State & DrawItemState.Selected) == DrawItemState.Selected)
            {
                fontBrush = Brushes.White;
            }
            else
            {
                fontBrush = Brushes.Black;
            }

            // The pen and fill brush are created per item and disposed right after use.
            // Brushes.White, Brushes.Black and Pens.Black are shared system objects and are not
            // disposed.
            Pen pen = new Pen(c);
            Brush fillBrush = new SolidBrush(c);
            e.Graphics.DrawRectangle(pen, rect);
            e.Graphics.FillRectangle(fillBrush, rect);
            pen.Dispose();
            fillBrush.Dispose();

            // Growing the rectangle by 1 on each side gives a black outline around the color fill.
            // The 16x12 example becomes (1, 33, 18, 14).
            rect.Inflate(1,1);
            
            e.Graphics.DrawRectangle(Pens.Black, rect);
            
            // Text starts at x = Height + 5 and is centered vertically with integer division. With
            // Height 16, font height 13 and Top 32, that is x = 21 and y = (16 - 13) / 2 + 32 =
            // 33.
            e.Graphics.DrawString(c.Name, cb.Font, fontBrush, e.Bounds.Height + 5, (e.Bounds.Height - cb.Font.Height) / 2 + e.Bounds.Top);
        }

        private void cbFillColorName_TextChanged(object sender, System.EventArgs e)
        {
            // An empty fill name shows white; any other text goes through ReportColor with a
            // Transparent second argument.
            if (!string.IsNullOrEmpty(cbFillColorName.Text))
            {
                this.lblFillColorColor.BackColor = new ReportColor(this.cbFillColorName.Text, Color.Transparent).Color;
            }
            else
            {
                this.lblFillColorColor.BackColor = Color.White;
            }
        }

        private void cbFontColorName_TextChanged(object sender, System.EventArgs e)
        {
            // The font swatch passes Black as ReportColor's second argument.
            this.lblFontColorColor.BackColor = new ReportColor(this.cbFontColorName.Text, Color.Black).Color;
        }

   		/// <summary>
   		/// Fills displayNameToName from every culture the runtime reports, plus one extra entry
   		/// that maps to an expression instead of a culture name.
   		/// </summary>
   		private void CreateLanguageLists()
		{
            this.displayNameToName = new SortedDictionary<string, string>();

            // The entry's display text comes from localized resources with a space in front, and
            // its value is the expression "= User.Language" rather than a culture name.
            this.displayNameToName.Add(" " + CyraVex.Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), "CyraVex.Designer.RDLReport.StyleProperties.UserLanguage"), "= User.Language");

            // AllCultures includes neutral and specific cultures, so the map can be large.
            foreach (CultureInfo culture in CultureInfo.GetCultures(CultureTypes.AllCultures))
            {
                // Several cultures can share one display name. The first one enumerated keeps the
                // key, and the guard avoids the ArgumentException that SortedDictionary.Add throws
                // on a duplicate key.
                if (!displayNameToName.ContainsKey(culture.DisplayName))
                {
                    this.displayNameToName.Add(culture.DisplayName, culture.Name);
                }
            }
		}
		#endregion
    }
}
