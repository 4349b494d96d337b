/*
 * Runs one report job on a worker thread while a centred progress box with a Stop button sits over
 * the ReportViewer. The job either evaluates the viewer's report or exports its pages to PDF or
 * Excel. The constructor attaches the box to the viewer and calls EnableReport with 0, so it must
 * come before StartProcessing, which picks and starts the job. Progress events from the running
 * report or renderer are moved to the UI thread and repaint the bar. When the job finishes it
 * calls back through EvaluateComplete, passing the viewer any error text.
 */
using System;
using System.IO;
using System.Drawing;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using CyraVex.Rdl.Engine;
using Image = System.Drawing.Image;
using CyraVex.Rdl.Render;
using CyraVex.DataEngine;

namespace CyraVex.Rdl.Viewer
{
	class ProgressControl : Control
	{
		Image progressImage;
		string lblProcessing;
		string subProcessing;
		/// <summary>
		/// The last stage reported, drawn as a percentage; report runs start at 1, exports at 0.
		/// </summary>
		double progressProcessing;

		Thread thread;
		/// <summary>
		/// Whatever is running now, report or renderer; Stop and Dispose act on it.
		/// </summary>
		IProcessingEvaluating rendererObject;
		bool applyFilter;
		string fileName;
		string messageError;
		
		StringFormat sf;

		internal ProgressControl(ReportViewer viewer, int documentType)
		{
			this.progressProcessing = (documentType == (int)ProcessAction.ReportExecution ? 1 : 0);
			Assembly thisExe = System.Reflection.Assembly.GetExecutingAssembly();
			lblProcessing = Resources.Text.GetLocal(thisExe, documentType == (int)ProcessAction.ReportExecution ? "Processing" : "Exporting");
			progressImage = Resources.Graphic.GetLocalImage(thisExe, "Progress.png");

			Button btn = new Button();
			btn.Text = Resources.Text.GetLocal(thisExe, "Stop");
			btn.SetBounds(247, 115, 100, 30);
			btn.Click += new EventHandler(btn_Click);

			sf = new StringFormat();
			sf.LineAlignment = StringAlignment.Center;
			sf.Alignment = StringAlignment.Center;
			Font = new Font("Tahoma", 9, FontStyle.Bold);
			
			Controls.Add(btn);
			SetStyle(ControlStyles.UserPaint | ControlStyles.AllPaintingInWmPaint | ControlStyles.Opaque, true);
			SetBounds((int) (((viewer.Width - 400) * 0.5)), (int) (((viewer.Height - 200) * 0.5)), 380, 160);
			viewer.Controls.Add(this);
			viewer.EnableReport(0, null);

			BringToFront();
		}

		/// <summary>
		/// Asks the running job to stop and relabels the button. Before a job registers itself
		/// there is nothing to stop, and only the label changes.
		/// </summary>
		void btn_Click(object sender, EventArgs e)
		{
			if (rendererObject != null)
			{
				rendererObject.StopEvaluation();
			}
			(sender as Button).Text = CyraVex.Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), "Stopped");
		}

		void EvaluatePDF()
		{
			try
			{
				ReportViewer viewer = Parent as ReportViewer;
				if (viewer == null)
				{
					return;
				}
				RenderToPdf renderer = new RenderToPdf();
				rendererObject = renderer;
				if (this.rendererObject != null)
				{
					rendererObject.ProgressEvaluating += new ProgressEvaluatingDelegate(rendererObject_ProgressEvaluating);
				}
				// Writes the PDF straight into the file and opens it with Process.Start; any
				// failure lands in messageError.
				Stream ms = new FileStream(this.fileName, FileMode.Create, FileAccess.Write, FileShare.None);
				renderer.Render(viewer.PageSplitter, ms);
				ms.Close();
				System.Diagnostics.Process.Start(this.fileName);
			}
			catch (Exception ex)
			{
				messageError = ex.Message + "\n" + ex.StackTrace;
			}
			EvaluateComplete(new MethodInvoker(this.StopEvaluate));
		}

		void EvaluateExcel()
		{
			try
			{
				ReportViewer viewer = Parent as ReportViewer;
				if (viewer == null)
				{
					return;
				}
				byte[] bookContent = null;
				// The last letter of the file name picks the format, ignoring case: "book.xlsx"
				// ends in x and gets XLSX, "book.xls" gets XLS.
				if (char.ToUpper(this.fileName[this.fileName.Length - 1]) == 'X')
				{
					RenderToXLSX renderer = new RenderToXLSX();
					rendererObject = renderer;
					rendererObject.ProgressEvaluating += new ProgressEvaluatingDelegate(rendererObject_ProgressEvaluating);
					bookContent = renderer.Render(viewer.PageSplitter);
				}
				else
				{
					RenderToXls renderer = new RenderToXls();
					rendererObject = renderer;
					rendererObject.ProgressEvaluating += new ProgressEvaluatingDelegate(rendererObject_ProgressEvaluating);
					bookContent = renderer.Render(viewer.PageSplitter);
				}
				FileStream bookFile = new FileStream(this.fileName, FileMode.Create);
				BinaryWriter bw = new BinaryWriter(bookFile);
				bw.Write(bookContent);
				bw.Close();
				bookFile.Close();
				System.Diagnostics.Process.Start(this.fileName);
			}
			catch (Exception ex)
			{
				messageError = ex.Message + "\n" + ex.StackTrace;
			}
			EvaluateComplete(new MethodInvoker(this.StopEvaluate));
		}

		void EvaluateReport()
		{
			// Without a ReportViewer parent the job returns before any completion callback.
			ReportViewer viewer = Parent as ReportViewer;
			if (viewer == null)
			{
				return;
			}

			Report report = viewer.Report;

			try
			{
				if (report != null)
				{
					if (applyFilter)
					{
						report.DataSpace.ApplyFilter();
					}
					rendererObject = report;
					rendererObject.ProgressEvaluating += new ProgressEvaluatingDelegate(rendererObject_ProgressEvaluating);

					EvaluatedReport evaluatedReport = report.Evaluate();
					viewer.Viewer.PrepareReport(evaluatedReport);
				}
			} 
			catch(Exception e)
			{
				messageError = e.Message + "\n" + e.StackTrace;
			}
			// EnableEvaluate runs with code 1 as soon as evaluation ends, before images load;
			// StopEvaluate follows after them.
			EvaluateComplete(new MethodInvoker(this.EnableEvaluate));

			// Embeded images load
			if (report != null)
			{
				// Database images with no data yet are loaded one by one on this thread, notifying
				// the viewer after each.
				foreach (EmbeddedImage image in report.Images)
				{
					if (image.ImageData == null && image.Source == CyraVex.Rdl.Engine.Image.ImageSourceEnum.Database)
					{
						report.LoadImage(image, CyraVex.Rdl.Engine.Image.ImageSourceEnum.Database);
						viewer.ImageLoaded();
					}
				}
			}

			EvaluateComplete(new MethodInvoker(this.StopEvaluate));
		}

		/// <summary>
		/// Raised on the worker thread; BeginInvoke reposts it to the UI thread without blocking
		/// the job. A null message keeps the previous sub-line.
		/// </summary>
		void rendererObject_ProgressEvaluating(object sender, int stage, string stageMessage)
		{
			if (InvokeRequired)
			{
				BeginInvoke(new ProgressEvaluatingDelegate(rendererObject_ProgressEvaluating), sender, stage, stageMessage);
				return;
			}
			if (stageMessage != null)
			{
				subProcessing = stageMessage;
			}
			progressProcessing = stage;
			Invalidate();
		}

		protected override void OnPaint(PaintEventArgs e)
		{
			Graphics g = e.Graphics;

			g.FillRectangle(Brushes.White, 0, 0, Width, Height);
			g.DrawRectangle(Pens.Black, 0, 0, Width - 1, Height - 1);
			g.DrawRectangle(Pens.DimGray, 36, 63, 309, 35);

			g.DrawString(lblProcessing, Font, Brushes.DimGray, 190, 37, sf);
			g.DrawString(subProcessing, Font, Brushes.DimGray, 190, 53, sf);

			// Progress times 0.09 gives the number of blocks, placed 34 pixels apart. 50 gives
			// 4.5, so four whole images and one clipped to 16 pixels; 100 gives nine blocks.
			int n = (int) (progressProcessing * 0.09);

			for (int i = 0; i < n; i++)
			{
				g.DrawImageUnscaled(progressImage, 38 + i * 34, 65);
			}
			g.DrawImageUnscaledAndClipped(progressImage, new Rectangle(38 + n * 34, 65, (int) (((progressProcessing * 0.09 - n) * 32)), progressImage.Height));

			if (progressProcessing > 0)
			{
				// The quoted % is literal, so 50 prints as "50%" and is not multiplied by 100.
				g.DrawString(progressProcessing.ToString("#0'%"), Font, Brushes.Black, 191, 80, sf);
			}
		}

		/// <summary>
		/// Runs the callback synchronously on the UI thread, retrying up to five times 20 ms apart
		/// while the parent has no handle. If the parent is gone or never gets a handle, the
		/// callback is skipped.
		/// </summary>
		void EvaluateComplete(Delegate callDelegate)
		{
			if (Parent != null && !Parent.IsDisposed)
			{
				for (int i = 0; i < 5; i++)
				{
					if (Parent.IsHandleCreated)
					{
						Invoke(callDelegate);
						break;
					}
					else
					{
						Thread.Sleep(20);
					}
				}
			}
		}

		/// <summary>
		/// The final step of each completed job: clears the thread and reports code 3, with any
		/// error, to the viewer.
		/// </summary>
		void StopEvaluate()
		{
			thread = null;
			if (Parent != null)
			{
				(Parent as ReportViewer).EnableReport(3, messageError);
			}
		}

		void EnableEvaluate()
		{
			if (Parent != null)
			{
				(Parent as ReportViewer).EnableReport(1, messageError);
			}
		}

		internal void StartProcessing(int docType, string fileName, bool applyFilter)
		{
			this.applyFilter = applyFilter;
			this.fileName = fileName;
			switch (docType)
			{
				case (int)ProcessAction.XLSRendering:
					thread = new Thread(new ThreadStart(EvaluateExcel));
					break;
				case (int)ProcessAction.PDFRendering:
					thread = new Thread(new ThreadStart(EvaluatePDF));
					break;
				case (int)ProcessAction.ReportExecution:
					thread = new Thread(new ThreadStart(EvaluateReport));
					break;
			}
			if (thread != null)
			{
				thread.Start();
			}
		}

		/// <summary>
		///  Releases the resources used by the Control.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			// Unsubscribing with a new delegate works because delegates with the same target and
			// method compare equal. A still-running job thread is aborted.
			if (disposing)
			{
				if (rendererObject != null)
				{
					rendererObject.ProgressEvaluating -= new ProgressEvaluatingDelegate(rendererObject_ProgressEvaluating);
					rendererObject = null;
				}

				if (thread != null && thread.IsAlive)
				{
					thread.Abort();
				}
			}

			base.Dispose(disposing);
		}
	}
}
