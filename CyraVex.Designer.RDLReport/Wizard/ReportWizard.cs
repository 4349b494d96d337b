/*
 * Drives a two-page wizard that sets up a starting report on the ReportLayout passed to the
 * constructor. Almost every control change calls PreviewElements, which removes the previous
 * preview items through DeletePreviewElements. It then rebuilds the title, page header and page
 * footer from the current control values, using CreateTextBox and CreateStyle. The
 * previewElementsActive flag is shared by the constructor and PreviewElements: while it is set,
 * change events cannot start a nested rebuild. Choosing a dataspace stores it in the document and
 * enables Next, and Cancel removes the preview items again.
 */
using System;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using System.Xml;
using System.ComponentModel;

using CyraVex.DataEngine;
using CyraVex.Designer.Controls.Unit;
using CyraVex.Designer.PlugIn;
using CyraVex.Designer.RDLReport.Element;
using CyraVex.Document.Template.RDLReport;
using ReportImage=CyraVex.Document.Template.RDLReport.Image;
using CyraVex.OpenSave;
using CyraVex.Objects;
using CyraVex.Resources;
using CyraVexDataSpace=CyraVex.Types.Objects.CyraVexDataSpace;
using System.Drawing;


namespace CyraVex.Designer.RDLReport.Wizard
{
    using DataSpace = CyraVex.DataEngine.DataSpace;
    public partial class ReportWizard : Form
    {
        /// <summary>
        /// Dataspace picked in btnDataspace_Click; it stays null until the first pick is confirmed
        /// with OK. When it is set, the open dialog starts in its folder with it preselected, and
        /// picking the same document again keeps its selection.
        /// </summary>
        CyraVexDataSpace space;
        /// <summary>
        /// Layout whose Document is edited in place. PreviewElements and DeletePreviewElements add
        /// and remove items on its Report and expect Items[0] to be a ReportElement.
        /// </summary>
        ReportLayout reportLayout;
        /// <summary>
        /// Default size given to every textbox by CreateTextBox. It is passed to Unit without a
        /// unit type, and callers usually overwrite it.
        /// </summary>
        float cellWidth=120;
        float cellHeight=20;

        /// <summary>
        /// Name of the title textbox made by the last PreviewElements run, or empty when the report
        /// title box was empty.
        /// </summary>
        string lastReportTitleName="";

        /// <summary>
        /// Localized page size captions, filled by LoadTextResources. The constructor adds them to
        /// cbPageSize in the order A4 vertical, A4 horizontal, A3 vertical, A3 horizontal, which
        /// differs from the declaration order and must match the index branches in PreviewElements.
        /// </summary>
        string txtSizeA4Horizontal;
        string txtSizeA4Vertical;
        string txtSizeA3Horizontal;
        string txtSizeA3Vertical;

        /// <summary>
        /// Display captions for the footer page number formats, where N stands for the page number
        /// and M for the total page count. Their position in cbFooterPageNumber must match the
        /// index branches that build the expressions in PreviewElements.
        /// </summary>
        string txtPageNumberPageNumber;
        string txtPageNumberPageNumberSlashTotalCount;
        string txtPageNumberPagePegeNumber;
        string txtPageNumberPagePageNumberOfTotalCount;
        string txtPageNumberPagePageNumberSlashTotalCount;

        /// <summary>
        /// Guard checked at the start of PreviewElements. While it is true, the call returns at
        /// once. It is true during the constructor and during each rebuild, so control changes made
        /// at those times do not start another rebuild.
        /// </summary>
        bool previewElementsActive;

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="reportLayout">Report layout</param>
        public ReportWizard(ReportLayout reportLayout)
        {
          // Must run first, because every later step reads or writes controls that it creates.
          InitializeComponent();
          this.reportLayout=reportLayout;

          // Setting Text and SelectedIndex below raises TextChanged and SelectedIndexChanged, and
          // those handlers call PreviewElements. With the flag set, those calls return without
          // touching the layout.
          previewElementsActive=true;//temporarely disable preview elements while constructor is running

          // The text resources must be loaded before the combo boxes are filled, because the page
          // size and page number items are the strings this call assigns. Until then those fields
          // are null.
          LoadTextResources();
          LoadImageResources();

          //styles
          cbStyles.Items.Clear();
          // CreateStyle matches these names exactly, because PreviewElements passes cbStyles.Text.
          // "Generic" has no case of its own, so it falls to the default branch.
          cbStyles.Items.Add("Slate");//0
          cbStyles.Items.Add("Forest");//1
          cbStyles.Items.Add("Corporate");//2
          cbStyles.Items.Add("Bold");//3
          cbStyles.Items.Add("Ocean");//4
          cbStyles.Items.Add("Generic");//5
          // Index 0 selects Slate as the starting style.
          cbStyles.SelectedIndex=0;

          //page size
          cbPageSize.Items.Add(txtSizeA4Vertical);
          // Index order maps to sizes in PreviewElements: 0 = 21 x 29.7 cm, 1 = 29.7 x 21, 2 =
          // 29.7 x 42, 3 = 42 x 29.7.
          cbPageSize.Items.Add(txtSizeA4Horizontal);
          cbPageSize.Items.Add(txtSizeA3Vertical);
          cbPageSize.Items.Add(txtSizeA3Horizontal);
          cbPageSize.SelectedIndex=0;

          //footer page number pattern
          cbFooterPageNumber.Items.Add(txtPageNumberPageNumber);
          cbFooterPageNumber.Items.Add(txtPageNumberPageNumberSlashTotalCount);
          cbFooterPageNumber.Items.Add(txtPageNumberPagePegeNumber);
          cbFooterPageNumber.Items.Add(txtPageNumberPagePageNumberOfTotalCount);
          cbFooterPageNumber.Items.Add(txtPageNumberPagePageNumberSlashTotalCount);
          // Index 1 preselects the "N / M" format, which becomes the page-number / total-pages
          // expression.
          cbFooterPageNumber.SelectedIndex=1;
          
          // The flag is cleared before this single explicit call, so the starting preview is built
          // once, with all defaults in place.
          previewElementsActive=false;//enable preview elements
          PreviewElements();              
        }

        /// <summary>
        /// Method for loading images for UI elements from resources
        /// </summary>
        private void LoadImageResources()
        {
          // Replaces the header image loaded by the designer with an image from this assembly's
          // resources.
          Header.Image=Graphic.GetLocalImage(Assembly.GetExecutingAssembly(), "report_computer.jpg");          
        }

        /// <summary>
        /// Method for loading texts for UI elements from resources
        /// </summary>
        private void LoadTextResources()
        {
          // Each caption is looked up by key in the executing assembly's resources. Some lookups
          // get a colon or an arrow added outside the localized text.
          this.Text=CyraVex.Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), "CyraVex.Designer.RDLReport.ReportWizard.ReportWizard");

          // The arrows are added here rather than being part of the resource text.
          Wizard.TextBack="< "+CyraVex.Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), "CyraVex.Designer.RDLReport.ReportWizard.Back");
          Wizard.TextCancel=CyraVex.Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), "CyraVex.Designer.RDLReport.ReportWizard.Cancel");
          Wizard.TextFinish= CyraVex.Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), "CyraVex.Designer.RDLReport.ReportWizard.Finish");
          Wizard.TextNext=CyraVex.Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), "CyraVex.Designer.RDLReport.ReportWizard.Next")+" >";

          Header.Title=CyraVex.Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), "CyraVex.Designer.RDLReport.ReportWizard.BasicReportSettings");
          // Clears the placeholder description that the designer set.
          Header.Description="";

          lblDataspaceName.Text=CyraVex.Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), "CyraVex.Designer.RDLReport.ReportWizard.DataSpaceName")+":";

          //page size
          txtSizeA4Horizontal=CyraVex.Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), "CyraVex.Designer.RDLReport.ReportProperties.PageSizeA4Horizontal");
          // These four strings are read again in the constructor when cbPageSize is filled.
          txtSizeA4Vertical=CyraVex.Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), "CyraVex.Designer.RDLReport.ReportProperties.PageSizeA4Vertical");
          txtSizeA3Horizontal=CyraVex.Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), "CyraVex.Designer.RDLReport.ReportProperties.PageSizeA3Horizontal");
          txtSizeA3Vertical=CyraVex.Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), "CyraVex.Designer.RDLReport.ReportProperties.PageSizeA3Vertical");
          lblPageSize.Text=CyraVex.Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), "CyraVex.Designer.RDLReport.ReportProperties.PageSize")+":";

          //styles
          lblStyles.Text=CyraVex.Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), "CyraVex.Designer.RDLReport.ReportWizard.Style")+":";

          //header
          chbHeader.Text=CyraVex.Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), "CyraVex.Designer.RDLReport.ReportElement.ReportHeader");
          chbShowHeaderOnFirstPage.Text=CyraVex.Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), "CyraVex.Designer.RDLReport.Property.Layout.PrintOnFirstPage");
          chbShowHeaderOnLastPage.Text=CyraVex.Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), "CyraVex.Designer.RDLReport.Property.Layout.PrintOnLastPage");
          lblHeaderPageTitle.Text= CyraVex.Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), "CyraVex.Designer.RDLReport.ReportWizard.PageTitle")+":";
          chbHeaderLogoBitmap.Text=CyraVex.Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), "CyraVex.Designer.RDLReport.ReportWizard.LogoBitmap");

          //footer
          txtPageNumberPageNumber="N";
          // The first two formats are literal, not localized. The other three put the localized
          // "Page" text (and "Of") around N and M. PreviewElements uses the same resource keys
          // when it builds the matching expressions.
          txtPageNumberPageNumberSlashTotalCount="N / M";
          txtPageNumberPagePegeNumber=CyraVex.Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), "CyraVex.Designer.RDLReport.ReportWizard.Page")+" N";
          txtPageNumberPagePageNumberOfTotalCount=CyraVex.Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), "CyraVex.Designer.RDLReport.ReportWizard.Page")+" N "+CyraVex.Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), "CyraVex.Designer.RDLReport.ReportWizard.Of")+" M";
          txtPageNumberPagePageNumberSlashTotalCount=CyraVex.Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), "CyraVex.Designer.RDLReport.ReportWizard.Page")+" N / M";
          chbFooter.Text=CyraVex.Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), "CyraVex.Designer.RDLReport.ReportElement.ReportFooter");
          chbShowFooterOnFirstPage.Text=CyraVex.Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), "CyraVex.Designer.RDLReport.Property.Layout.PrintOnFirstPage");
          chbShowFooterOnLastPage.Text=CyraVex.Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), "CyraVex.Designer.RDLReport.Property.Layout.PrintOnLastPage");
          chbFooterPageNumber.Text=CyraVex.Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), "CyraVex.Designer.RDLReport.ReportWizard.PageNumber");
          chbFooterUserName.Text=CyraVex.Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), "CyraVex.Designer.RDLReport.ReportWizard.UserName");
          lblFooterUserNamePrefix.Text=CyraVex.Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), "CyraVex.Designer.RDLReport.ReportWizard.Prefix")+":";
          // Assigning default prefix text raises TextChanged. Here in the constructor that only
          // reaches PreviewElements while the guard flag is set, so no rebuild happens.
          tbFooterUserNameGenerationPrefix.Text=CyraVex.Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), "CyraVex.Designer.RDLReport.ReportWizard.User")+":";
          chbFooterGenerationDate.Text=CyraVex.Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), "CyraVex.Designer.RDLReport.ReportWizard.GenerationDate");
          lblFooterGenerationDatePrefix.Text=CyraVex.Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), "CyraVex.Designer.RDLReport.ReportWizard.Prefix")+":";
          tbFooterGenerationDatePrefix.Text=CyraVex.Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), "CyraVex.Designer.RDLReport.ReportWizard.Generated")+":";

          //report title
          lblReportTitle.Text= CyraVex.Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), "CyraVex.Designer.RDLReport.ReportWizard.ReportTitle")+":";
        }

        /// <summary>
        /// Wizard_Load
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Wizard_Load(object sender, EventArgs e)
        {
          // Next stays disabled until btnDataspace_Click gets a confirmed dataspace pick.
          Wizard.NextEnabled=false;
        }

        /// <summary>
        /// Method for converting dataspace from full version to "Stum" version
        /// </summary>
        /// <param name="content">DataSpace Full</param>
        /// <returns>DataSpace Stub</returns>
        private byte[] ConvertToDataspace(byte[] content)
        {
          // Loads a full dataspace from the given bytes. It then writes only its scheme as UTF-8
          // XML into a memory stream and returns those bytes.
          CyraVex.DataEngine.DataSpace ds=CyraVex.DataEngine.DataSpace.CreateDataSpace(new MemoryStream(content), true);//load DS
          MemoryStream memoryStream=new MemoryStream();
          XmlWriter writer=new XmlTextWriter(memoryStream, System.Text.Encoding.UTF8);
          ds.SaveScheme(writer);//save DS scheme to xml memory stream
          // Flush pushes buffered XML into the stream before ToArray reads it. Without it, the
          // returned array could miss output that is still held in the writer.
          writer.Flush();
          return memoryStream.ToArray();
        }


        /// <summary>
        /// btnDataspace_Click
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnDataspace_Click(object sender, EventArgs e)
        {
          // The dialog is set to open exactly one document.
          OpenSaveDialog dialog=new OpenSaveDialog(CyraVex.Designer.PlugIn.Context.Client);
          dialog.Mode=OpenSaveDialog.DialogMode.Open;
          dialog.MultiSelect=false;

          // Every file group passed here is a dataspace template, so only that document type is
          // offered.
          dialog.SetFileGroups(new Objects.CyraVexDocument.DocumentType[]
          {Objects.CyraVexDocument.DocumentType.DataSpaceTemplate,
           Objects.CyraVexDocument.DocumentType.DataSpaceTemplate,
           Objects.CyraVexDocument.DocumentType.DataSpaceTemplate});

          if(space!=null)
          {
            // When a dataspace was picked earlier, the dialog opens in its parent folder with that
            // document selected.
            dialog.SetCurrentFolder(space.ParentId);
            dialog.SelectFile(space.Id);
          }

          if(dialog.ShowDialog()==DialogResult.OK)
          {
            // LoadContent is true only while SelectedItems[0] is fetched and is then reset.
            // Content is read from the fetched document afterwards.
            dialog.LoadContent=true;
            CyraVexDocument cyraVexDocument=dialog.SelectedItems[0];
            dialog.LoadContent=false;
            byte[] content=cyraVexDocument.Content;

            // Picking the same document again (equal IdStr) keeps the earlier Selection. It is
            // saved before space is replaced, then put into a fresh Selections collection as the
            // default at index 0. A different document gets a new space with no selections set
            // here.
            if(space!=null && space.IdStr==cyraVexDocument.IdStr)
            {
              CyraVex.Types.Data.DataSelection dataSelection=space.Selection;
              space=new CyraVexDataSpace(cyraVexDocument.Id, cyraVexDocument.ParentId, cyraVexDocument.IdStr, (int)cyraVexDocument.Type, cyraVexDocument.Name, content);
              space.Selections=new CyraVex.Types.Data.DataSelections();
              space.Selections.Add(dataSelection);
              space.Selections.DefaultIndex=0;
            }
            else
            {
              space=new CyraVexDataSpace(cyraVexDocument.Id, cyraVexDocument.ParentId, cyraVexDocument.IdStr, (int)cyraVexDocument.Type, cyraVexDocument.Name, content);
            }
            // The pick goes into the layout's document right away, so it stays there even if the
            // wizard is later cancelled.
            this.reportLayout.Document.DataSpace=space;

            // The read-only textbox shows space.ToString(), and Next becomes available only after
            // this successful pick.
            tbDataspace.Text=space.ToString();
            Wizard.NextEnabled=true;
          }
          // The dialog is disposed on both OK and cancel, and the preview is rebuilt in both
          // cases.
          dialog.Dispose();
          PreviewElements();
        }

        /// <summary>
        /// Delete all preview items (page header, body items, footer)
        /// </summary>
        private void DeletePreviewElements()
        {
          //remove body child controls
          for(int i=reportLayout.Document.Report.Body.ReportItems.Count-1;i>=0;i--) reportLayout.Document.Report.Body.ReportItems.RemoveAt(i);

          //remove page header
          reportLayout.Document.Report.PageHeader=null;

          //remove page footer
          reportLayout.Document.Report.PageFooter=null;

          (reportLayout.Items[0] as ReportElement).ResetRaportAfterHeaderFooterChange();

          // Repaints the layout after every Body item, the page header and the page footer have
          // been removed and the first layout element has been reset.
          reportLayout.Invalidate();
        }

        /// <summary>
        /// Update preview elements, preview control is refreshed
        /// </summary>
        private void PreviewElements()
        {
          // Returns without work while the constructor runs or while an earlier call is still
          // rebuilding. Controls changed by the rebuild itself would otherwise re-enter this
          // method.
          if(previewElementsActive) return;//avoid previwing when during construction
          // The flag is cleared only by the last line, so an exception in between leaves every
          // later call returning at once.
          previewElementsActive=true;//disable gui events

          // Short alias for the document's report, which the steps below edit in place.
          Report report=reportLayout.Document.Report;//shortcut

          //set author
          if(CyraVex.Designer.PlugIn.Context.Client!=null && CyraVex.Designer.PlugIn.Context.Client.Connection!=null && CyraVex.Designer.PlugIn.Context.Client.Connection.UserInfo!=null)
          {
            // The author becomes the connected user's full name only when the client, its
            // connection and its user info are all non-null. Otherwise the existing author is
            // kept.
            report.Author=CyraVex.Designer.PlugIn.Context.Client.Connection.UserInfo.FullName;
          }
          
          // Each run starts from scratch. Every Body item (not only ones added by the wizard), the
          // page header and the page footer are removed, then rebuilt from the controls.
          DeletePreviewElements();

          //page size
          if(cbPageSize.SelectedIndex==0)
          {
            // Sizes are in centimetres. When nothing is selected (index -1), none of these
            // branches runs and the previous page size is kept.
            report.PageWidth=new Unit(21, Unit.UnitType.Cm);
            report.PageHeight=new Unit(29.7f, Unit.UnitType.Cm);
          } 
          else if(cbPageSize.SelectedIndex==1)
          {
            report.PageWidth=new Unit(29.7f, Unit.UnitType.Cm);
            report.PageHeight=new Unit(21, Unit.UnitType.Cm);
          } 
          else if(cbPageSize.SelectedIndex==2)
          {
            report.PageWidth=new Unit(29.7f, Unit.UnitType.Cm);
            report.PageHeight=new Unit(42, Unit.UnitType.Cm);
          } 
          else if(cbPageSize.SelectedIndex==3)
          {
            report.PageWidth=new Unit(42, Unit.UnitType.Cm);
            report.PageHeight=new Unit(29.7f, Unit.UnitType.Cm);
          } 

          //width of body, minus left and right margin
          Unit bodyWidth=report.PageWidth-report.LeftMargin-report.RightMargin;

          //currennt style
          string style=cbStyles.Text;

          //report title
          if(!String.IsNullOrEmpty(tbReportTitle.Text))
          {
            // The title uses the selected style with the Title element type. Its width is the body
            // width, which is page width minus left and right margins. For example, A4 vertical
            // with 2 cm margins gives 21 - 2 - 2 = 17 cm.
            Textbox textBoxReportTitle=CreateTextBox(reportLayout.Document.CreateUniqueElementName(TextBoxElement.TypeName), "", CreateStyle(style, ReportElementType.Title, 0));
            reportLayout.Document.Report.Body.ReportItems.Add(textBoxReportTitle);
            textBoxReportTitle.Value=tbReportTitle.Text;
            textBoxReportTitle.Width=bodyWidth;
            textBoxReportTitle.Height=new Unit(80);     
            // Kept so the title item created by this pass can be identified by name.
            lastReportTitleName=textBoxReportTitle.Name;
          }
          else
          {
            // An empty report title produces no title item and clears the stored name.
            lastReportTitleName="";
          }

          //page header + page footer
          if(chbHeader.Checked)//report header
          {
            // The header is recreated at height 80 on every pass, and its first-page and last-page
            // flags are copied from the two checkboxes.
            report.PageHeader=new PageHeader(new Unit(80));
            report.PageHeader.PrintOnFirstPage=chbShowHeaderOnFirstPage.Checked;
            report.PageHeader.PrintOnLastPage=chbShowHeaderOnLastPage.Checked;


            if(!String.IsNullOrEmpty(tbHeaderPageTitle.Text))
            {
              // "default" is not one of the style names, so CreateStyle uses its fallback:
              // transparent background, black Verdana 10 and no border. The selected style is
              // ignored here.
              Textbox textboxPageTitle=CreateTextBox(reportLayout.Document.CreateUniqueElementName(TextBoxElement.TypeName), "", CreateStyle("default", ReportElementType.Title, 0));

              textboxPageTitle.Value=tbHeaderPageTitle.Text;
              textboxPageTitle.Width=bodyWidth;
              // With the logo shown, the page title is narrowed by the logo width so the two do
              // not overlap. For a body width W, the title spans 0 to W-80 and the logo spans W-80
              // to W.
              if(chbHeaderLogoBitmap.Checked) textboxPageTitle.Width-=new Unit(80);
              textboxPageTitle.Height=new Unit(40);

              report.PageHeader.ReportItems.Add(textboxPageTitle);
            }

            if(chbHeaderLogoBitmap.Checked)
            {              
              // The image is embedded, and its Value is the name currently in tbHeaderLogoBitmap.
              // btnHeaderLogoBitmap_Click fills that name from the embedded image dialog.
              ReportImage reportLogoBitmap=new ReportImage(reportLayout.Document.CreateUniqueElementName(ImageElement.TypeName));
              reportLogoBitmap.Source=SourceEnum.Embedded;
              reportLogoBitmap.Height=new Unit(80);
              reportLogoBitmap.Width=new Unit(80);
              // Right-aligns the 80-unit logo with the body width.
              reportLogoBitmap.Left=bodyWidth-reportLogoBitmap.Width;
              reportLogoBitmap.Sizing=SizingEnum.Clip;
              reportLogoBitmap.Value=tbHeaderLogoBitmap.Text;
              report.PageHeader.ReportItems.Add(reportLogoBitmap);
            }
          }
          else
          {
            // With the header unchecked, the page header is left null, and its first-page,
            // last-page, title and logo controls are disabled.
            report.PageHeader=null;
          }

          if(chbFooter.Checked)//report footer
          {
            // The footer is recreated at height 40. Its three optional items share one row at Top
            // 0: user name at Left 0, page number at 240 and generation date at 480, each 240
            // wide.
            report.PageFooter=new PageFooter(new Unit(40));
            report.PageFooter.PrintOnFirstPage=chbShowFooterOnFirstPage.Checked;
            report.PageFooter.PrintOnLastPage=chbShowFooterOnLastPage.Checked;

            if(chbFooterPageNumber.Checked)
            {
              string pageNumberText="";
              // Maps the combo index to an RDL expression in the same order as the captions. For
              // example, with resource texts P and O, index 3 renders "P 3 O 10" on page 3 of 10.
              // Index -1 leaves the expression empty.
              if(cbFooterPageNumber.SelectedIndex==0) pageNumberText="= CStr(Globals!PageNumber)";
              else if(cbFooterPageNumber.SelectedIndex==1) pageNumberText="= CStr(Globals!PageNumber)&\" / \"&CStr(Globals!TotalPages)";
              else if(cbFooterPageNumber.SelectedIndex==2) pageNumberText="= \""+CyraVex.Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), "CyraVex.Designer.RDLReport.ReportWizard.Page")+" \" &CStr(Globals!PageNumber)";
              else if(cbFooterPageNumber.SelectedIndex==3) pageNumberText="= \""+CyraVex.Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), "CyraVex.Designer.RDLReport.ReportWizard.Page")+" \" &CStr(Globals!PageNumber)&\" "+CyraVex.Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), "CyraVex.Designer.RDLReport.ReportWizard.Of")+" \"&CStr(Globals!TotalPages)";
              else if(cbFooterPageNumber.SelectedIndex==4) pageNumberText="= \""+CyraVex.Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), "CyraVex.Designer.RDLReport.ReportWizard.Page")+" \" &CStr(Globals!PageNumber)&\" / \"&CStr(Globals!TotalPages)";

              // Footer items use the "default" fallback style, not the selected one.
              Textbox textBoxFooter=CreateTextBox(reportLayout.Document.CreateUniqueElementName(TextBoxElement.TypeName), "", CreateStyle("default", ReportElementType.Title, 0));
              textBoxFooter.Value=pageNumberText;
              textBoxFooter.Width=new Unit(240);
              textBoxFooter.Height=new Unit(20);
              textBoxFooter.Left=new Unit(240);//middle
              textBoxFooter.Top=new Unit(0);//top
              // TextAlign takes the enum member's name as a string.
              textBoxFooter.Style.TextAlign=TextAlignEnum.Center.ToString();
              report.PageFooter.ReportItems.Add(textBoxFooter);
            }

            if(chbFooterUserName.Checked)
            {
              // The expression reads the report parameter CyraVexUser, so the report needs a
              // parameter of that name when it is rendered. The prefix is placed inside a string
              // literal followed by a space.
              string userNameText="= \""+tbFooterUserNameGenerationPrefix.Text+" \"&Parameters!CyraVexUser.Value";

              Textbox textBoxFooter=CreateTextBox(reportLayout.Document.CreateUniqueElementName(TextBoxElement.TypeName), "", CreateStyle("default", ReportElementType.Title, 0));
              textBoxFooter.Value=userNameText;
              textBoxFooter.Width=new Unit(240);
              textBoxFooter.Height=new Unit(20);
              // The user name sits in the left slot of the footer row.
              textBoxFooter.Left=new Unit(0);//left
              textBoxFooter.Top=new Unit(0);//top
              report.PageFooter.ReportItems.Add(textBoxFooter);
            }

            if(chbFooterGenerationDate.Checked)
            {
              // Formats the report execution time as year-month-day with a four-digit year and
              // hyphens, after the prefix and a space.
              string generationDateText="= \""+tbFooterGenerationDatePrefix.Text+" \"&Format(Globals!ExecutionTime,\"yyyy-MM-dd\")";

              Textbox textBoxFooter=CreateTextBox(reportLayout.Document.CreateUniqueElementName(TextBoxElement.TypeName), "", CreateStyle("default", ReportElementType.Title, 0));
              textBoxFooter.Value=generationDateText;
              textBoxFooter.Width=new Unit(240);
              textBoxFooter.Height=new Unit(20);
              // The right slot starts at a fixed 480 whatever the page size, so the three slots
              // always span 0 to 720.
              textBoxFooter.Left=new Unit(480);//right
              textBoxFooter.Top=new Unit(0);//top
              report.PageFooter.ReportItems.Add(textBoxFooter);
            }
          }
          else
          {
            // With the footer unchecked, the page footer is left null, and its dependent controls
            // are disabled.
            report.PageFooter=null;
          }           
          
          (reportLayout.Items[0] as ReportElement).ResetRaportAfterHeaderFooterChange();

          // Repaints after the first layout element has been reset for the new header and footer.
          reportLayout.Invalidate();

          // Lets change events trigger rebuilds again.
          previewElementsActive=false;//enable gui events
        }

        /// <summary>
        /// Create new textbox
        /// </summary>
        /// <param name="name">Name of the textbox</param>
        /// <param name="value">Value of the textbox</param>
        /// <param name="style">Style of the textbox</param>
        /// <returns></returns>
        private Textbox CreateTextBox(string name, string value, Style style)
        {
          // The textbox starts at the origin with the default cell size and can grow. The given
          // style's values are copied into the textbox's own Style object, and callers then set
          // value, size and position.
          Textbox textBox=new Textbox(name);
          textBox.Left=new Unit(0);
          textBox.Top=new Unit(0);
          textBox.Width=new Unit(cellWidth);
          textBox.CanGrow=true;
          textBox.Height=new Unit(cellHeight);
          textBox.Value=value;
          StyleElement.CopyStyle(textBox.Style, style);

          return textBox;
        }

        /// <summary>
        /// Create new style for element
        /// </summary>
        /// <param name="styleName">Style name: Slate, Forest, Corporate, Bold, Ocean, Generic</param>
        /// <param name="ret">Report elemnt type (title, header, group, details)</param>
        /// <param name="groupIdx">Group index >=0 means first sub level group</param>
        /// <returns>Style</returns>
        public static Style CreateStyle(string styleName, ReportElementType ret, int groupIdx)
        {
          // Every style starts with a solid 1-pixel border in the default border color and 2pt
          // padding on each side. The switch then sets colors and font by style name and element
          // type. Title entries remove the border. Element types not listed in a named style keep
          // only this base, with no colors or font set.
          string padding="2pt";
          Style style=new Style();
          style.BorderColor.Default=new ReportColor(StyleElement.DefaultBorderColor);
          style.BorderStyle.Default=BorderStyleEnum.Solid;
          style.BorderWidth.Default=new Unit(1, Unit.UnitType.Pixel);
          style.PaddingBottom=padding;
          style.PaddingLeft=padding;
          style.PaddingRight=padding;
          style.PaddingTop=padding;
          // Matching is exact and case-sensitive. Any other name, including "Generic" and
          // "default", goes to the last branch, which ignores the element type and group index.
          switch(styleName)
          {
            //Slate
            case "Slate":
               switch(ret)
               {
                 case ReportElementType.Title:
                   style.BackgroundColor=new ReportColor(Color.Transparent);
                   style.Color=new ReportColor(Color.SteelBlue);
                   style.SetFont(new Font("Verdana", 20, FontStyle.Bold));
                   style.BorderStyle.Default=BorderStyleEnum.None;
                   break;
                 case ReportElementType.Header:
                   style.BackgroundColor=new ReportColor(Color.SteelBlue);
                   style.Color=new ReportColor(Color.White);
                   style.SetFont(new Font("Verdana", 11, FontStyle.Bold));
                   break;
                 case ReportElementType.Group:
                   // Group -1 repeats the Header look, 0 and 1 are two lighter levels, and any
                   // other index falls to the default case. So Slate with group 2 gives an
                   // RGB(143, 160, 176) background.
                   switch(groupIdx)
                   {
                     case -1:
                       style.BackgroundColor=new ReportColor(Color.SteelBlue);
                       style.Color=new ReportColor(Color.White);
                       style.SetFont(new Font("Verdana", 11, FontStyle.Bold));
                       break;
                     case 0:
                       style.BackgroundColor=new ReportColor(Color.FromArgb(110, 158, 202));
                       style.Color=new ReportColor(Color.White);
                       style.SetFont(new Font("Verdana", 10, FontStyle.Bold));
                       break;
                     case 1:
                       style.BackgroundColor=new ReportColor(Color.SlateGray);
                       style.Color=new ReportColor(Color.White);
                       style.SetFont(new Font("Verdana", 10, FontStyle.Bold));
                       break;
                     default:
                       style.BackgroundColor=new ReportColor(Color.FromArgb(143, 160, 176));
                       style.Color=new ReportColor(Color.White);
                       style.SetFont(new Font("Verdana", 10, FontStyle.Bold));
                       break;
                   }
                   break;
                 case ReportElementType.Details:
                   style.BackgroundColor=new ReportColor(Color.Transparent);
                   style.Color=new ReportColor(Color.Black);
                   style.SetFont(new Font("Verdana", 9, FontStyle.Regular));
                   break;
               }
               break;
            //Forest
            case "Forest":
               switch(ret)
               {
                 case ReportElementType.Title:
                   style.BackgroundColor=new ReportColor(Color.Transparent);
                   style.Color=new ReportColor(Color.FromArgb(54, 88, 56));
                   style.SetFont(new Font("Verdana", 18, FontStyle.Regular));
                   style.BorderStyle.Default=BorderStyleEnum.None;
                   break;
                 case ReportElementType.Header:
                   style.BackgroundColor=new ReportColor(Color.FromArgb(54, 88, 56));
                   style.Color=new ReportColor(Color.White);
                   style.SetFont(new Font("Verdana", 11, FontStyle.Bold));
                   break;
                 case ReportElementType.Group:
                   switch(groupIdx)
                   {
                     case -1:
                       style.BackgroundColor=new ReportColor(Color.FromArgb(54, 88, 56));
                       style.Color=new ReportColor(Color.White);
                       style.SetFont(new Font("Verdana", 11, FontStyle.Bold));
                       break;
                     case 0:
                       style.BackgroundColor=new ReportColor(Color.FromArgb(74, 115, 73));
                       style.Color=new ReportColor(Color.White);
                       style.SetFont(new Font("Verdana", 10, FontStyle.Regular));
                       break;
                     case 1:
                       style.BackgroundColor=new ReportColor(Color.FromArgb(163, 203, 163));
                       style.Color=new ReportColor(Color.Black);
                       style.SetFont(new Font("Verdana", 10, FontStyle.Regular));
                       break;
                     default:
                       style.BackgroundColor=new ReportColor(Color.FromArgb(222, 218, 181));
                       style.Color=new ReportColor(Color.Black);
                       style.SetFont(new Font("Verdana", 10, FontStyle.Regular));
                       break;
                  }
                  break;
                 case ReportElementType.Details:
                   style.BackgroundColor=new ReportColor(Color.Transparent);
                   style.Color=new ReportColor(Color.Black);
                   style.SetFont(new Font("Verdana", 9, FontStyle.Regular));
                   break;
               }
               break; 
            //Corporate
            case "Corporate":
               switch(ret)
               {
                 case ReportElementType.Title:
                   style.BackgroundColor=new ReportColor(Color.Transparent);
                   style.Color=new ReportColor(Color.FromArgb(28, 58, 112));
                   style.SetFont(new Font("Verdana", 18, FontStyle.Regular));
                   style.BorderStyle.Default=BorderStyleEnum.None;
                   break;
                 case ReportElementType.Header:
                   style.BackgroundColor=new ReportColor(Color.FromArgb(28, 58, 112));
                   style.Color=new ReportColor(Color.White);
                   style.SetFont(new Font("Verdana", 11, FontStyle.Bold));
                   break;
                 case ReportElementType.Group:
                   switch(groupIdx)
                   {
                     case -1:
                       style.BackgroundColor=new ReportColor(Color.FromArgb(28, 58, 112));
                       style.Color=new ReportColor(Color.White);
                       style.SetFont(new Font("Verdana", 11, FontStyle.Bold));
                       break;
                     case 0:
                       style.BackgroundColor=new ReportColor(Color.FromArgb(96, 117, 155));
                       style.Color=new ReportColor(Color.White);
                       style.SetFont(new Font("Verdana", 10, FontStyle.Regular));
                       break;
                     case 1:
                       style.BackgroundColor=new ReportColor(Color.LightSteelBlue);
                       style.Color=new ReportColor(Color.Black);
                       style.SetFont(new Font("Verdana", 10, FontStyle.Regular));
                       break;
                     default:
                       style.BackgroundColor=new ReportColor(Color.FromArgb(202, 216, 234));
                       style.Color=new ReportColor(Color.Black);
                       style.SetFont(new Font("Verdana", 10, FontStyle.Regular));
                       break;
                   }
                   break;
                 case ReportElementType.Details:
                   style.BackgroundColor=new ReportColor(Color.Transparent);
                   style.Color=new ReportColor(Color.Black);
                   style.SetFont(new Font("Verdana", 9, FontStyle.Regular));
                   break;
               }
               break;  
            //Bold
            case "Bold":
               switch(ret)
               {
                 case ReportElementType.Title:
                   style.BackgroundColor=new ReportColor(Color.Transparent);
                   style.Color=new ReportColor(Color.DarkRed);
                   style.SetFont(new Font("Verdana", 16, FontStyle.Regular));
                   style.BorderStyle.Default=BorderStyleEnum.None;
                   break;
                 case ReportElementType.Header:
                   style.BackgroundColor=new ReportColor(Color.FromArgb(78, 0, 0));
                   style.Color=new ReportColor(Color.White);
                   style.SetFont(new Font("Verdana", 11, FontStyle.Bold));
                   break;
                 case ReportElementType.Group:
                   switch(groupIdx)
                   {
                     case -1:
                       style.BackgroundColor=new ReportColor(Color.FromArgb(78, 0, 0));
                       style.Color=new ReportColor(Color.White);
                       style.SetFont(new Font("Verdana", 11, FontStyle.Bold));
                       break;
                     case 0:
                       style.BackgroundColor=new ReportColor(Color.Maroon);
                       style.Color=new ReportColor(Color.White);
                       style.SetFont(new Font("Verdana", 10, FontStyle.Bold));
                       break;
                     case 1:
                       style.BackgroundColor=new ReportColor(Color.Brown);
                       style.Color=new ReportColor(Color.White);
                       style.SetFont(new Font("Verdana", 10, FontStyle.Bold));
                       break;
                     default:
                       style.BackgroundColor=new ReportColor(Color.FromArgb(206, 137, 85));
                       style.Color=new ReportColor(Color.White);
                       style.SetFont(new Font("Verdana", 10, FontStyle.Bold));
                       break;
                   }
                   break;
                 case ReportElementType.Details:
                   style.BackgroundColor=new ReportColor(Color.Transparent);
                   style.Color=new ReportColor(Color.Black);
                   style.SetFont(new Font("Verdana", 9, FontStyle.Regular));
                   break;
               }
               break;
            //Ocean
            case "Ocean":
               switch(ret)
               {
                 case ReportElementType.Title:
                   style.BackgroundColor=new ReportColor(Color.Transparent);
                   style.Color=new ReportColor(Color.Black);
                   style.SetFont(new Font("Verdana", 18, FontStyle.Regular));
                   style.BorderStyle.Default=BorderStyleEnum.None;
                   break;
                 case ReportElementType.Header:
                   style.BackgroundColor=new ReportColor(Color.CornflowerBlue);
                   style.Color=new ReportColor(Color.White);
                   style.SetFont(new Font("Verdana", 11, FontStyle.Bold));
                   break;
                 case ReportElementType.Group:
                   switch(groupIdx)
                   {
                     case -1:
                       style.BackgroundColor=new ReportColor(Color.CornflowerBlue);
                       style.Color=new ReportColor(Color.White);
                       style.SetFont(new Font("Verdana", 11, FontStyle.Bold));
                       break;
                     case 0:
                       style.BackgroundColor=new ReportColor(Color.FromArgb(143, 179, 243));
                       style.Color=new ReportColor(Color.Black);
                       style.SetFont(new Font("Verdana", 10, FontStyle.Regular));
                       break;
                     case 1:
                       style.BackgroundColor=new ReportColor(Color.FromArgb(199, 217, 249));
                       style.Color=new ReportColor(Color.Black);
                       style.SetFont(new Font("Verdana", 10, FontStyle.Regular));
                       break;
                     default:
                       style.BackgroundColor=new ReportColor(Color.FromArgb(230, 238, 252));
                       style.Color=new ReportColor(Color.Black);
                       style.SetFont(new Font("Verdana", 10, FontStyle.Regular));
                       break;
                  }
                  break;
                case ReportElementType.Details:
                  style.BackgroundColor=new ReportColor(Color.Transparent);
                  style.Color=new ReportColor(Color.Black);
                  style.SetFont(new Font("Verdana", 9, FontStyle.Regular));
                  break;
               }
               break;
            // Fallback used for unknown names: transparent background, black Verdana 10 and no
            // border for every element type.
            default://Default
              style.BackgroundColor=new ReportColor(Color.Transparent);
              style.Color=new ReportColor(Color.Black);
              style.SetFont(new Font("Verdana", 10, FontStyle.Regular));              
              style.BorderStyle.Default=BorderStyleEnum.None;
              break;
          }
          return style;
        }

        /// <summary>
        /// Textbox TextChanged
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void tbReportTitle_TextChanged(object sender, EventArgs e)
        {
          // Rebuilds the whole preview, like the other change handlers. While the guard flag is
          // set, the call does nothing.
          PreviewElements(); 
        }

        /// <summary>
        /// Wizard closed by cancel
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Wizard_CloseFromCancel(object sender, CancelEventArgs e)
        {
           // Removes every Body item, the page header and the page footer. The page size, author,
           // dataspace and embedded images set during the wizard are not reset.
           DeletePreviewElements(); 
        }

        /// <summary>
        /// page size combobox selection changed
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void cbPageSize_SelectedIndexChanged(object sender, EventArgs e)
        {
          PreviewElements();        
        }

        /// <summary>
        /// Page width textbox changed
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void tbPageWidth_TextChanged(object sender, EventArgs e)
        {
          // PreviewElements reads no width, height or margin control. Page size comes only from
          // cbPageSize, and margins come from the report as it stands.
          PreviewElements();
        }

        /// <summary>
        /// Page height textbox changed
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void tbPageHeight_TextChanged(object sender, EventArgs e)
        {
          PreviewElements();        
        }

        /// <summary>
        /// Left margin textbox changed
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void tbLeftMargin_TextChanged(object sender, EventArgs e)
        {
          PreviewElements();        
        }

        /// <summary>
        /// Right margin textbox changed
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void tbRightMargin_TextChanged(object sender, EventArgs e)
        {
          PreviewElements();        
        }

        /// <summary>
        /// Top margin textbox changed
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void tbTopMargin_TextChanged(object sender, EventArgs e)
        {
          PreviewElements();        
        }

        /// <summary>
        /// Bottom margin textbox changed
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void tbBottomMargin_TextChanged(object sender, EventArgs e)
        {
          PreviewElements();        
        }

        /// <summary>
        /// Report title textbox changed
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void tbReportTitle_TextChanged_1(object sender, EventArgs e)
        {
          PreviewElements();
        }

        /// <summary>
        /// Style combobox changed
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void cbStyles_SelectedIndexChanged(object sender, EventArgs e)
        {
          PreviewElements();
        }

        /// <summary>
        /// Enabled or disable header and footer group controls
        /// </summary>
        private void EnableHeaderFooterControls()
        {
          // Each dependent control is enabled only while its section checkbox is checked.
          // Sub-fields also need their own checkbox, so the logo path and button need both Header
          // and Logo bitmap checked. Checked values are not changed, and PreviewElements reads
          // sub-options only inside a checked section.
          chbShowHeaderOnFirstPage.Enabled=chbHeader.Checked;
          chbShowHeaderOnLastPage.Enabled=chbHeader.Checked;
          lblHeaderPageTitle.Enabled=chbHeader.Checked;
          tbHeaderPageTitle.Enabled=chbHeader.Checked;
          chbHeaderLogoBitmap.Enabled=chbHeader.Checked;
          tbHeaderLogoBitmap.Enabled=chbHeader.Checked && chbHeaderLogoBitmap.Checked;
          btnHeaderLogoBitmap.Enabled=chbHeader.Checked && chbHeaderLogoBitmap.Checked;

          chbShowFooterOnFirstPage.Enabled=chbFooter.Checked;
          chbShowFooterOnLastPage.Enabled=chbFooter.Checked;
          chbFooterPageNumber.Enabled=chbFooter.Checked;
          cbFooterPageNumber.Enabled=chbFooter.Checked && chbFooterPageNumber.Checked;
          chbFooterUserName.Enabled=chbFooter.Checked;
          lblFooterUserNamePrefix.Enabled=chbFooter.Checked && chbFooterUserName.Checked;
          tbFooterUserNameGenerationPrefix.Enabled=chbFooter.Checked && chbFooterUserName.Checked;
          chbFooterGenerationDate.Enabled=chbFooter.Checked;
          lblFooterGenerationDatePrefix.Enabled=chbFooter.Checked && chbFooterGenerationDate.Checked;
          tbFooterGenerationDatePrefix.Enabled=chbFooter.Checked && chbFooterGenerationDate.Checked;
        }

        /// <summary>
        /// Report header checkbox checked changed
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void chbHeader_CheckedChanged(object sender, EventArgs e)
        {
          // Updates which controls are enabled first, then rebuilds the preview with the new
          // header state.
          EnableHeaderFooterControls();
          PreviewElements();
        }

        /// <summary>
        /// Header page title textbox changed
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void tbHeaderPageTitle_TextChanged(object sender, EventArgs e)
        {
          PreviewElements();
        }

        /// <summary>
        /// Header logo bitmap checkbox changed
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void chbHeaderLogoBitmap_CheckedChanged(object sender, EventArgs e)
        {
          EnableHeaderFooterControls();
          PreviewElements();
        }

        /// <summary>
        /// Button logo bitman
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnHeaderLogoBitmap_Click(object sender, EventArgs e)
        {
          // The dialog edits the document's embedded image list. Choosing an image with OK copies
          // its name into the logo textbox.
          EmbeddedImagesForm dialog=new EmbeddedImagesForm();
          dialog.EditEnabled=true;
          dialog.Images=reportLayout.Document.EmbeddedImages;
          if(dialog.ShowDialog()==DialogResult.OK)
          {
            if(dialog.SelectedImage!=null)
            {
              tbHeaderLogoBitmap.Text=dialog.SelectedImage.Name;
            }
          }
          // The edited list is written back whenever it changed, even when the dialog was
          // cancelled. The preview is rebuilt in every case.
          if(dialog.ImageListChanged) reportLayout.Document.EmbeddedImages=dialog.Images;
          PreviewElements();
        }

        /// <summary>
        /// Report footer checkbox changed
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void chbFooter_CheckedChanged(object sender, EventArgs e)
        {
          EnableHeaderFooterControls();
          PreviewElements();
        }

        /// <summary>
        /// Page number checkbox changed
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void chbFooterPageNumber_CheckedChanged(object sender, EventArgs e)
        {
          EnableHeaderFooterControls();
          PreviewElements();
        }

        /// <summary>
        /// Page number combobox selection changed
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void cbFooterPageNumber_SelectedIndexChanged(object sender, EventArgs e)
        {
          PreviewElements();
        }

        /// <summary>
        /// Footer user name checkbox changed
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void chbFooterUserName_CheckedChanged(object sender, EventArgs e)
        {
          EnableHeaderFooterControls();
          PreviewElements();
        }

        /// <summary>
        /// Footer user name prefix changed
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void tbFooterUserNameGenerationPrefix_TextChanged(object sender, EventArgs e)
        {
          PreviewElements();
        }

        /// <summary>
        /// Footer generation date checkbox changed
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void chbFooterGenerationDate_CheckedChanged(object sender, EventArgs e)
        {
          EnableHeaderFooterControls();
          PreviewElements();
        }

        /// <summary>
        /// Footer generation date prefix textbox changed
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void tbFooterGenerationDatePrefix_TextChanged(object sender, EventArgs e)
        {
          PreviewElements();
        }

        /// <summary>
        /// Runs when the header and footer page is reached with Next, and switches the banner title
        /// to the header/footer settings text.
        /// </summary>
        private void wpHeaderFooter_ShowFromNext(object sender, EventArgs e)
        {
          Header.Title=CyraVex.Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), "CyraVex.Designer.RDLReport.ReportWizard.HeaderFooterSettings");        
        }

        /// <summary>
        /// Runs when the general page is shown again with Back, and restores the title first set in
        /// LoadTextResources.
        /// </summary>
        private void wpDataSource_ShowFromBack(object sender, EventArgs e)
        {
          Header.Title=CyraVex.Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), "CyraVex.Designer.RDLReport.ReportWizard.BasicReportSettings");        
        }
    }
}
