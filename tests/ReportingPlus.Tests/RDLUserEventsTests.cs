/*
 * Checks that UserEvents.GetDocumentContent returns the bytes that a handler on the static
 * OnGetDocumentContent event gives for an id.
 */
using CyraVex.Designer.RDLReport;
using Xunit;

namespace ReportingPlus.Tests
{
    public class RDLUserEventsTests
    {
        [Fact]
        public void ReportDocumentFunctionGetsTheContentFromTheHost()
        {
            GetDocumentContentEventDelegate hook = id => id == "logo" ? new byte[] { 1, 2 } : null;
            UserEvents.OnGetDocumentContent += hook;
            try
            {
                Assert.Equal(new byte[] { 1, 2 }, UserEvents.GetDocumentContent("logo"));
            }
            finally
            {
                // The event is static, so the handler is removed in finally to keep it from
                // answering in other tests.
                UserEvents.OnGetDocumentContent -= hook;
            }
        }
    }
}
