/*
 * Shows an evaluated report in a print preview window and prints it, mapping report pages onto
 * printer paper. The preview control and the print dialog share one PrintDocument, and
 * GetPrintableDocument resets the per-run state before either uses it. In each run, the first
 * QueryPageSettings builds a PageSpliter at the current zoom and fixes the page range. After that,
 * each QueryPageSettings picks paper for one page, and each PrintPage renders the page at
 * printerPageCount and advances it. Clearing printerPageSpliter ends the run and makes the next
 * run split the report again.
 */
using System;
using System.Drawing;
using System.Drawing.Printing;
using System.Reflection;
using System.Collections.Generic;
using CyraVex.Rendering;
using CyraVex.Rdl.Render;
using CyraVex.Rdl.Engine;
using System.Windows.Forms;

namespace CyraVex.Rdl.Viewer
{
	class PrintPreview : Form
	{
		PrintPreviewControl printPreview;
		EvaluatedReport evalReport;
		PrintDocument printableDocument;
		/// <summary>
		/// Built lazily on the first QueryPageSettings of a run. It is set to null when the run
		/// ends or the preview time limit passes, and null means the next QueryPageSettings must
		/// split the report again.
		/// </summary>
		PageSpliter printerPageSpliter;
		/// <summary>
		/// DateTime.MaxValue marks a real print, which turns on the dialog's page range and turns
		/// off the time limit. Any other value is the moment the current preview run finished
		/// splitting.
		/// </summary>
		DateTime printStart;
		/// <summary>
		/// Zero-based index of the page the next QueryPageSettings/PrintPage pair handles;
		/// printerPageFrom and printerPageTo bound it inclusively.
		/// </summary>
		int printerPageCount;
		int printerPageFrom;
		int printerPageTo;
		/// <summary>
		/// The number of pages the arrow keys move by, equal to columns times rows of the current
		/// preview layout.
		/// </summary>
		int pageStep = 1;

		/// <summary>
		/// Sets how much report goes on one sheet: the split page size is the paper size times this
		/// factor, and printing scales back by its inverse. So 2 puts twice the length of report on
		/// each sheet at half size.
		/// </summary>
		double canvasScale = 1.0;

		/// <summary>
		/// Holds PageSettings per report page size, keyed like "595x842". GetPrintableDocument
		/// empties it, so each run chooses paper again.
		/// </summary>
		Dictionary<string, PageSettings> pageCache = new Dictionary<string, PageSettings>();

		ToolStripTextBox toolPage;
		ToolStripLabel labelPage;
		/// <summary>
		/// Dividing a report length by this gives hundredths of an inch, the unit of PageSettings
		/// and Margins; multiplying converts back.
		/// </summary>
		const double PRINTER_SCALE = 0.72;
		const string PRINTER_SCALE_PARAM = "PrintScale";

		public PrintPreview(EvaluatedReport evaluatedReport)
		{
			ShowInTaskbar = false;
			MinimizeBox = false;
			Size = new System.Drawing.Size(800, 600);

			Assembly thisExe = System.Reflection.Assembly.GetExecutingAssembly();
			Text = Resources.Text.GetLocal(thisExe, "PrintPreview");

			ToolStrip toolStrip = new ToolStrip();
			toolStrip.Dock = DockStyle.Top;

			ToolStripButton toolPrint = new ToolStripButton();
			toolPrint.Image = Resources.Graphic.GetLocalImage(thisExe, "Print.png");

			ToolStripButton toolPageSetup = new ToolStripButton();
			toolPageSetup.Image = Resources.Graphic.GetLocalImage(Assembly.GetExecutingAssembly(), "PageSetup.png");

			ToolStripButton toolPageFirst = new ToolStripButton();
			// The four navigation buttons carry relative page steps in Tag. Plus or minus 1000000
			// overshoots any page count, and MovePage clamps the lower end at 0.
			toolPageFirst.Tag = -1000000;
			toolPageFirst.Image = Resources.Graphic.GetLocalImage(thisExe, "first.png");

			ToolStripButton toolPagePrev = new ToolStripButton();
			toolPagePrev.Tag = -1;
			toolPagePrev.Image = Resources.Graphic.GetLocalImage(thisExe, "prev.png");

			toolPage = new ToolStripTextBox();
			toolPage.Text = "1";
			toolPage.TextBoxTextAlign = HorizontalAlignment.Right;

			labelPage = new ToolStripLabel();
			labelPage.Text = "/1";

			ToolStripButton toolPageNext = new ToolStripButton();
			toolPageNext.Tag = 1;
			toolPageNext.Image = Resources.Graphic.GetLocalImage(thisExe, "next.png");

			ToolStripButton toolPageLast = new ToolStripButton();
			toolPageLast.Tag = 1000000;
			toolPageLast.Image = Resources.Graphic.GetLocalImage(thisExe, "last.png");

			ToolStripMenuItem menuPageView = new ToolStripMenuItem();
			ToolStripComboBox toolZoomBox = new ToolStripComboBox();
			toolZoomBox.DropDownStyle = ComboBoxStyle.DropDownList;
			toolZoomBox.AutoSize = false;
			toolZoomBox.Width = 54;

			toolStrip.Items.AddRange(new ToolStripItem[]{
				toolPrint, toolPageSetup, toolZoomBox,
				new ToolStripSeparator(), 
				toolPageFirst, toolPagePrev, toolPage, labelPage, toolPageNext, toolPageLast,
				new ToolStripSeparator(),
				menuPageView
			});

			toolPrint.Click += new EventHandler(toolPrint_Click);
			toolPageSetup.Click += new EventHandler(toolPrintPageSetup_Click);
			toolPageFirst.Click += new EventHandler(toolPage_Click);
			toolPagePrev.Click += new EventHandler(toolPage_Click);

			toolPage.Size = new System.Drawing.Size(35, 23);
			toolPage.KeyDown += new KeyEventHandler(toolPage_KeyDown);
			toolPage.Validating += new System.ComponentModel.CancelEventHandler(toolPage_Validating);

			toolPageNext.Click += new EventHandler(toolPage_Click);
			toolPageLast.Click += new EventHandler(toolPage_Click);

			// Each layout Tag packs the column count above the low two bits and the row count in
			// them, e.g. 14 = 3 << 2 | 2 gives 3 columns and 2 rows.
			ToolStripMenuItem mn = new ToolStripMenuItem("1 × 1");
			mn.Tag = 5;
			mn.Image = Resources.Graphic.GetLocalImage(Assembly.GetExecutingAssembly(), "p1.png");
			menuPageView.DropDownItems.Add(mn);

			mn = new ToolStripMenuItem("2 × 1");
			mn.Tag = 9;
			mn.Image = Resources.Graphic.GetLocalImage(Assembly.GetExecutingAssembly(), "p2.png");
			menuPageView.DropDownItems.Add(mn);

			mn = new ToolStripMenuItem("3 × 1");
			mn.Tag = 13;
			mn.Image = Resources.Graphic.GetLocalImage(Assembly.GetExecutingAssembly(), "p3.png");
			menuPageView.DropDownItems.Add(mn);

			mn = new ToolStripMenuItem("2 × 2");
			mn.Tag = 10;
			mn.Image = Resources.Graphic.GetLocalImage(Assembly.GetExecutingAssembly(), "p4.png");
			menuPageView.DropDownItems.Add(mn);

			mn = new ToolStripMenuItem("3 × 2");
			mn.Tag = 14;
			mn.Image = Resources.Graphic.GetLocalImage(Assembly.GetExecutingAssembly(), "p6.png");
			menuPageView.Image = Resources.Graphic.GetLocalImage(Assembly.GetExecutingAssembly(), "p1.png");
			menuPageView.DropDownItems.Add(mn);

			menuPageView.DropDownItemClicked += new ToolStripItemClickedEventHandler(toolArange_DropDownItemClicked);

			// The first six entries match the fixed factors in toolScale_SelectedIndexChanged; the
			// last three are the fit modes.
			toolZoomBox.Items.AddRange(new object[]{"100%", "125%", "150%", "175%", "200%", "300%", 
				Resources.Text.GetLocal(thisExe, "Fit1"), 
				Resources.Text.GetLocal(thisExe, "Fit2"), 
				Resources.Text.GetLocal(thisExe, "Fit3")});
			toolZoomBox.DropDownWidth = 84;
			toolZoomBox.SelectedIndexChanged += new EventHandler(toolScale_SelectedIndexChanged);

			toolPrint.ToolTipText = Resources.Text.GetLocal(thisExe, "Print");
			toolPageSetup.ToolTipText = Resources.Text.GetLocal(thisExe, "PageStrup");
			toolPageNext.ToolTipText = Resources.Text.GetLocal(thisExe, "NextPage");
			toolPagePrev.ToolTipText = Resources.Text.GetLocal(thisExe, "PrevPage");
			toolPageFirst.ToolTipText = Resources.Text.GetLocal(thisExe, "FirstPage");
			toolPageLast.ToolTipText = Resources.Text.GetLocal(thisExe, "LastPage");
			menuPageView.ToolTipText = Resources.Text.GetLocal(thisExe, "PageView");

			evalReport = evaluatedReport;
			printPreview = new PrintPreviewControl();
			printPreview.StartPageChanged += new EventHandler(printPreview_StartPageChanged);

			printableDocument = new PrintDocument();
			// The default page is the paper matched to the report's own page size and margins.
			printableDocument.DefaultPageSettings = GetPage(evalReport.Report.PageWidth, evalReport.Report.PageHeight, evalReport.Report);
			printableDocument.QueryPageSettings += new QueryPageSettingsEventHandler(printableDocument_QueryPageSettings);
			printableDocument.PrintPage += new PrintPageEventHandler(printableDocument_PrintPage);

			printPreview.Document = printableDocument;
			printPreview.Dock = DockStyle.Fill;
			printPreview.PreviewKeyDown += new PreviewKeyDownEventHandler(printPreview_PreviewKeyDown);

			Controls.Add(printPreview);
			Controls.Add(toolStrip);
			// Must run after evalReport is set, because SetScale reads it. Setting the index
			// raises SelectedIndexChanged, which starts the first preview.
			toolZoomBox.SelectedIndex = SetScale(evaluatedReport);
		}

		/// <summary>
		/// Returns the zoom list index from the PrintScale report parameter when it parses to 0–8,
		/// covering all nine entries. Any other value, or no such parameter, gives 0 (100%).
		/// </summary>
		int SetScale(EvaluatedReport evaluatedReport)
		{
			if (evalReport.Report != null && evalReport.Report.ReportParameters != null)
			{
				foreach (string k in evalReport.Report.ReportParameters.Keys)
				{
					if (k == PRINTER_SCALE_PARAM)
					{
						int scaleValue = 0;
						if (int.TryParse(evalReport.Report.ReportParameters[k].Value.ToString(), out scaleValue))
						{
							if (scaleValue >= 0 && scaleValue < 9)
							{
								return scaleValue;
							}
						}
					}
				}
			}
			return 0;
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				printerPageSpliter = null;
				printableDocument.Dispose();

				evalReport = null;
			}
			base.Dispose(disposing);
		}

		void toolScale_SelectedIndexChanged(object sender, EventArgs e)
		{
			double[] scaleValues = new double[]{1.0, 1.25, 1.5, 1.75, 2, 3};
			int i = (sender as ToolStripComboBox).SelectedIndex;
			
			if (i < scaleValues.Length)
			{
				canvasScale = scaleValues[i];
			} 
			else
			{
				// Fit entries i = 6, 7, 8 give k = i - 5 = 1, 2, 3. Ten fixed-point steps solve
				// scale = (W·scale + margins·0.72·k) / (bounds·scale·0.72·k). With W = 1000,
				// margins 200, bounds 850 and k = 1, it settles near 1.767, and the extra 4% gives
				// about 1.838.
				double scale = 1.0;
				for (int m = 0; m < 10; m++)
				{
					scale = (evalReport.BodyContainer.Width * scale + 
						(printableDocument.DefaultPageSettings.Margins.Left + printableDocument.DefaultPageSettings.Margins.Right) 
						* PRINTER_SCALE * (i - scaleValues.Length + 1)) / 
						(printableDocument.DefaultPageSettings.Bounds.Width * scale * PRINTER_SCALE * (i - scaleValues.Length + 1));
				}
				canvasScale = scale * 1.04;
			}
			// Resets the run state so the preview splits again at the new canvasScale.
			printPreview.Document = GetPrintableDocument(true);
			printPreview.Focus();
		}
		
		void printPreview_PreviewKeyDown(object sender, PreviewKeyDownEventArgs e)
		{
			switch (e.KeyCode)
			{
				case Keys.Left:
				case Keys.Up:
					MovePage(-pageStep);
					break;
				case Keys.Right:
				case Keys.Down:
					MovePage(pageStep);
					break;
			}
		}

		void toolArange_DropDownItemClicked(object sender, ToolStripItemClickedEventArgs e)
		{
			(sender as ToolStripItem).Image = e.ClickedItem.Image;

			// Columns come from Tag >> 2 and rows from Tag % 4: 5 gives 1 × 1, 9 gives 2 × 1, 10
			// gives 2 × 2.
			int arrangeValue = (int) e.ClickedItem.Tag;
			printPreview.Columns = arrangeValue >> 2;
			printPreview.Rows = arrangeValue % 4;
			pageStep = printPreview.Columns * printPreview.Rows;
		}

		void printPreview_StartPageChanged(object sender, EventArgs e)
		{
			// StartPage is zero-based; the box shows it one-based.
			toolPage.Text = (printPreview.StartPage + 1).ToString();
		}

		//
		//	Page Navigator
		//
		void toolPage_Validating(object sender, System.ComponentModel.CancelEventArgs e)
		{
			int n;
			if (int.TryParse(toolPage.Text, out n))
			{
				// Turns the one-based number into a step relative to the current start page, so
				// retyping the shown page gives step 0 and nothing moves. Text that does not parse
				// is ignored.
				MovePage(n - 1 - printPreview.StartPage);
			}
		}

		void toolPage_KeyDown(object sender, KeyEventArgs e)
		{
			if (e.KeyCode == Keys.Return)
			{
				// Enter applies the number at once; the handler never reads its event argument, so
				// null is passed.
				toolPage_Validating(sender, null);
			}
		}

		void toolPage_Click(object sender, EventArgs e)
		{
			MovePage((int)(sender as ToolStripItem).Tag);
		}

		/// <summary>
		/// Moves the first shown page by step and clamps only the lower end, at 0. A step of 0
		/// returns early.
		/// </summary>
		void MovePage(int step)
		{
			if (step == 0)
			{
				return;
			}
			int page = printPreview.StartPage + step;
			if (page < 0)
			{
				page = 0;
			}
			printPreview.StartPage = page;
		}

		//
		//	Tools
		//
		void toolPrint_Click(object sender, EventArgs e)
		{
			PrintDialog printDlg = new PrintDialog();
			printDlg.UseEXDialog = true;
			printDlg.AllowSomePages = true;
			// Passing false puts the run in print mode, so the dialog's page range is honoured and
			// the time limit is off.
			printDlg.Document = GetPrintableDocument(false);
			
			if (printDlg.ShowDialog(this) == DialogResult.OK)
			{
				// The preview control left its own (preview) controller on the shared document.
				printDlg.Document.PrintController = new StandardPrintController();
				printDlg.Document.Print();				
			}
		}

		/// <summary>
		/// Converts a report page size to hundredths of an inch, less 2 as tolerance. It picks the
		/// listed paper whose Height is at least the longer side, with the smallest excess;
		/// orientation comes from Landscape. For example, 595 × 842 gives 824 × 1167, and a paper
		/// 1169 high wins with a difference of 2.
		/// </summary>
		PageSettings GetPage(int pageWidth, int pageHeight, Report report)
		{
			PageSettings cachedPage;
			string key = pageWidth.ToString() + "x" + pageHeight.ToString();
			if (!pageCache.TryGetValue(key, out cachedPage))
			{
				cachedPage = new PageSettings(new PrinterSettings());
				int w = (int) (pageWidth / PRINTER_SCALE) - 2;
				int h = (int) (pageHeight / PRINTER_SCALE) - 2;
				PaperSize nearestPaper = null;
				int nearestSize = int.MaxValue;
				int diagSize = h > w ? h : w;
				foreach (PaperSize paperSize in cachedPage.PrinterSettings.PaperSizes)
				{
					int diagDiff = paperSize.Height - diagSize;
					if (diagDiff >= 0 && diagDiff < nearestSize)
					{
						nearestSize = diagDiff;
						nearestPaper = paperSize;
					}
				}
				cachedPage.PaperSize = nearestPaper;
				// Margins takes left, right, top and bottom, converted from report units the same
				// way.
				cachedPage.Margins = new Margins(
					(int) (report.LeftMargin / PRINTER_SCALE), (int) (report.RightMargin / PRINTER_SCALE), 
					(int) (report.TopMargin / PRINTER_SCALE), (int) (report.BottomMargin / PRINTER_SCALE));
				cachedPage.Landscape = pageWidth > pageHeight;
				pageCache.Add(key, cachedPage);
			}
			return cachedPage;
		}

		PrintDocument GetPrintableDocument(bool forPreview)
		{
			// Clears the cached paper choices and the splitter, so the next QueryPageSettings
			// rebuilds both for the current settings and zoom.
			pageCache.Clear();
			printStart = forPreview ? DateTime.UtcNow : DateTime.MaxValue;
			printerPageSpliter = null;
			return printableDocument;
		}

		/// <summary>
		/// Raised before every page. The first call of a run splits the report and sets the page
		/// range. Each call then supplies paper for the page at printerPageCount: its own size when
		/// PageFlag &gt; 1, otherwise the default.
		/// </summary>
		void printableDocument_QueryPageSettings(object sender, QueryPageSettingsEventArgs e)
		{
			if (evalReport != null)
			{
				if (printerPageSpliter == null)
				{
					PrintDocument pd = sender as PrintDocument;
					PageSettings p = pd.DefaultPageSettings;
					
					// Converts the margins back to report units for the splitter; Padding takes
					// left, top, right and bottom.
					Padding m = new Padding(
						(int) (p.Margins.Left * PRINTER_SCALE),
						(int) (p.Margins.Top * PRINTER_SCALE),
						(int) (p.Margins.Right * PRINTER_SCALE),
						(int) (p.Margins.Bottom * PRINTER_SCALE));
					
					// Passes the page length and width in report units, scaled by canvasScale and
					// rounded. The paper's two sides swap when Landscape is set.
					printerPageSpliter = new PageSpliter(evalReport, (int) (((p.Landscape ? p.PaperSize.Width : p.PaperSize.Height) * PRINTER_SCALE * canvasScale) + 0.5), m);
					printerPageSpliter.HorizontalSplit((int) (((p.Landscape ? p.PaperSize.Height : p.PaperSize.Width) * PRINTER_SCALE * canvasScale) + 0.5));
					
					labelPage.Text = "/" + printerPageSpliter.Pages.Count.ToString();

					// Only a real print with a page range chosen uses the dialog's one-based
					// From/To; a preview always spans all pages.
					printerPageFrom = printStart == DateTime.MaxValue && pd.PrinterSettings.PrintRange == PrintRange.SomePages ? pd.PrinterSettings.FromPage - 1 : 0;
					printerPageTo = printStart == DateTime.MaxValue && pd.PrinterSettings.PrintRange == PrintRange.SomePages ? pd.PrinterSettings.ToPage - 1 : printerPageSpliter.Pages.Count - 1;
					
					// Clamps the range into 0..count-1 with to >= from. For example, 10 pages and
					// a request of 8–15 give from 7 and to 9, written back to the dialog as 8–10.
					if (printerPageFrom < 0)
					{
						printerPageFrom = 0;
					}
					if (printerPageFrom >= printerPageSpliter.Pages.Count)
					{
						printerPageFrom = printerPageSpliter.Pages.Count - 1;
					}
					if (printerPageFrom > printerPageTo)
					{
						printerPageTo = printerPageFrom;
					}
					
					if (printerPageTo >= printerPageSpliter.Pages.Count)
					{
						printerPageTo = printerPageSpliter.Pages.Count - 1;
					}

					if (printStart == DateTime.MaxValue && pd.PrinterSettings.PrintRange == PrintRange.SomePages)
					{
						pd.PrinterSettings.FromPage = printerPageFrom + 1;
						pd.PrinterSettings.ToPage = printerPageTo + 1;
					}

					// Preview timing restarts after splitting, so the 4-second limit in PrintPage
					// counts rendering only.
					if (printStart != DateTime.MaxValue)
					{
						printStart = DateTime.UtcNow;
					}

					printerPageCount = printerPageFrom;
				}

				SinglePage page = printerPageSpliter.Pages[printerPageCount];
				if (page.PageFlag > 1)
				{
					Size sz = printerPageSpliter.PageSize(page);
					e.PageSettings = GetPage(sz.Width, sz.Height, evalReport.Report);
				} 
				else
				{
					e.PageSettings = printableDocument.DefaultPageSettings;
				}
			}
		}

		void printableDocument_PrintPage(object sender, PrintPageEventArgs e)
		{
			if (evalReport != null)
			{
				WindowsGraphics metaG = new WindowsGraphics(e.Graphics);
				RenderToMetaghaphics renderer = new RenderToMetaghaphics();
				SinglePage singlePage = printerPageSpliter.Pages[printerPageCount];
				// Pages with their own paper size render at 1; the rest scale by 1 / canvasScale
				// to undo the zoom applied when splitting.
				renderer.CanvasScale = singlePage.PageFlag > 1 ? 1.0f : (float) (1.0 / canvasScale);
				// 0.72 equals PRINTER_SCALE; its inverse matches the division used for paper and
				// margins.
				renderer.Scale = 1 / 0.72;
				renderer.RenderPage(printerPageSpliter, printerPageCount, metaG);
				metaG.Dispose();

				// A preview run past 4 seconds drops the splitter, which ends the run with the
				// pages made so far. In print mode printStart is MaxValue, so the difference is
				// negative and this never fires.
				if (DateTime.UtcNow.Subtract(printStart).TotalSeconds > 4)
				{
					printerPageSpliter = null;
				}
				// After printerPageTo the run ends; clearing the splitter also makes the next run
				// split again.
				if (++printerPageCount > printerPageTo)
				{
					printerPageSpliter = null;
				}
				e.HasMorePages = printerPageSpliter != null;
			}
		}

		void toolPrintPageSetup_Click(object sender, EventArgs e)
		{
			PageSetupDialog psd = new PageSetupDialog();
			psd.EnableMetric = true;
			// The dialog edits the shared default page settings; on OK the document is assigned
			// again so the preview is rebuilt with them.
			psd.PageSettings = GetPrintableDocument(true).DefaultPageSettings;
			if (psd.ShowDialog(this) == DialogResult.OK)
			{
				printPreview.Document = GetPrintableDocument(true);
			}
		}
	}
}
