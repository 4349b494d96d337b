/*
 * Wraps a ReportLayout as an IElementContext; the Layout property hands back the same instance the
 * constructor received, with no null check.
 */
using CyraVex.Designer.Controls.Layout;

namespace CyraVex.Designer.RDLReport
{
    public class ReportTemplateElementContext : IElementContext
    {

        private ReportLayout layout;
        public ReportTemplateElementContext(ReportLayout layout)
        {
            this.layout = layout;
        }

        public ReportLayout Layout {
            get { return this.layout; }
        }
	

    }
}
