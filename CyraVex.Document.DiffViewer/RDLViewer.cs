/*
 * Form whose report viewer fills its client area. Start reads one of two embedded report
 * definitions, loads it against the given data space and shows the form only when the loaded
 * report's Source is null or empty. Dispose releases the viewer before the base form.
 */
using System;
using System.Windows.Forms;
using CyraVex.Rdl.Engine;
using CyraVex.DataEngine;

namespace CyraVex.Document.DiffViewer {
  using DataSpace = CyraVex.DataEngine.DataSpace;
  internal class RDLViewer : Form {
    private CyraVex.Rdl.Viewer.ReportViewer viewer;

    public RDLViewer () {
      this.SetBounds(100, 100, 1024, 768);

      viewer = new CyraVex.Rdl.Viewer.ReportViewer ();
      viewer.Dock = DockStyle.Fill;
      this.Controls.Add (viewer);      
    }


    internal void Start (DataSpace dataSpace, bool showDoc) {
      
      if (viewer == null)
        return;
     

      // The showDoc flag alone picks the resource, and the stream is closed once Load returns.
      System.IO.Stream reportStream = System.Reflection.Assembly.GetExecutingAssembly()
        .GetManifestResourceStream(showDoc ? "CyraVex.Document.DiffViewer.Files.RaportDoc.i3rdl" : "CyraVex.Document.DiffViewer.Files.RaportRoznic.i3rdl");

      Report report = new Report(); 
      report.Load(reportStream, null, dataSpace);
      reportStream.Close();

      // When Source is set, nothing is displayed and the form stays hidden.
      if (string.IsNullOrEmpty(report.Source)) {
        viewer.SetPage(report.InteractiveHeight);
        viewer.SetReport (report);
        System.Windows.Forms.Application.DoEvents();

        Show();       
        BringToFront();
      }

      
    }

    protected override void Dispose (bool disposing) {
      if (disposing && viewer != null) {
        viewer.Dispose ();
        this.Controls.Remove (viewer);
        // Clearing the field makes a repeated Dispose skip the viewer and makes Start return
        // early.
        viewer = null;
      }

      base.Dispose (disposing);

      GC.Collect();
    }
  }
}
