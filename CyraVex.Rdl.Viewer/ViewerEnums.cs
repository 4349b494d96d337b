namespace CyraVex.Rdl.Viewer
{
    /// <summary>The navigator (document map) pane: PageViewer.NavigatorStatus.</summary>
    public enum NavigatorStatusEnum
    {
        Off = 0,
        Open = 1,
        Hidden = 2
    }

    /// <summary>The jobs a ProgressControl runs (its document type: 0 Excel, 1 PDF, 2 evaluation).</summary>
    public enum ProcessAction
    {
        XLSRendering = 0,
        PDFRendering = 1,
        ReportExecution = 2,
        ReportRendering = 2
    }
}
