/*
 * Opens a report layout in a window of its own. Start serializes the layout into memory and loads
 * it into a report engine object with the client and the layout's data space. It then registers
 * the layout's chart items as chart templates. If the report's Source comes back empty, the report
 * is shown in the viewer; otherwise the start of Source appears in a message box. The form owns
 * one viewer, which is created in the constructor and released on dispose.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Windows.Forms;
using System.Xml.Serialization;
using CyraVex.Client;
using CyraVex.Document.Template.Dashboard.Item;
using CyraVex.Document.Template.RDLReport;
using CyraVex.Resources;
using CyraVex.Rdl.Viewer;
using CyraVex.Rdl.Engine;
using Report = CyraVex.Rdl.Engine.Report;

namespace CyraVex.Designer.RDLReport
{
    /// <summary>
    /// Formatka podglądu raportu
    /// </summary>
    internal class RDLPreview : Form
    {
        /// <summary>
        /// Becomes null after dispose, which makes Start return without doing anything.
        /// </summary>
        private ReportViewer viewer = null;

        public RDLPreview()
        {
            this.Icon = Graphic.GetIcon("Document.Type.RDLReportTemplate.ico");
            this.SetBounds(100, 100, 1024, 768);
            viewer = new ReportViewer();
            viewer.Dock = DockStyle.Fill;
            this.Controls.Add(viewer);
        }

        /// <summary>
        /// Metoda wywołuje uruchomienie procesu generowania i wyświadomenia raportu.
        /// </summary>
        /// <param name="client"></param>
        /// <param name="document"></param>
        internal void Start(CyraVexClient client, ReportDocumentLayout document)
        {
            if (viewer == null) return;
            MemoryStream buffer = new MemoryStream();
            document.Serialize(buffer, false);
            buffer.Flush();
            // Position is reset to 0 so Load reads from the first written byte, not from where
            // writing stopped.
            buffer.Position = 0;
            Report rdlReport = new Report();
            rdlReport.Load(buffer, client, document.ProcesingDataSpace);
            // The report's charts draw the dashboard charts it keeps for them (by chart name).
            foreach (KeyValuePair<string, IXmlSerializable> kept in document.Extensions.Items)
                if (kept.Value is ChartItem)
                    rdlReport.AddChartTemplate(kept.Key, ((ChartItem)kept.Value).GetChart());
            // An empty Source means the report is shown. Any text in it goes to the user instead,
            // and the form stays hidden.
            if (String.IsNullOrEmpty(rdlReport.Source))
            {
                // no problem, run report
                viewer.SetPage(rdlReport.InteractiveHeight);
                // The title gets the document name and the time the window was opened, but only
                // when a document is attached.
                if (document.document != null)
                    this.Text = document.document.Name + " [" + DateTime.Now.ToString() + "]";
                viewer.SetReport(rdlReport);
                this.Show();
            }
            else
            {
                int i = rdlReport.Source.Length;
                // The message is limited to 2000 characters. For example, a 5000-character Source
                // shows its first 2000, while a 300-character one is shown whole.
                if (i > 2000) i = 2000;
                MessageBox.Show(rdlReport.Source.Substring(0, i), "Błędy raportu", MessageBoxButtons.OK, MessageBoxIcon.Information);
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && viewer != null)
            {
                viewer.Dispose();
                this.Controls.Remove(viewer);
                // The field is cleared so that a later Start call returns early.
                viewer = null;
            }

            base.Dispose(disposing);
            GC.Collect();
        }
    }
}
