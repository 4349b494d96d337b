/*
 * Builds a render element for a report line and marks it with the IsLine status flag.
 */
namespace CyraVex.Rdl.Render
{
    public class LineElement : Element
    {
        internal LineElement(Container parent, CyraVex.Rdl.Engine.ReportElement reportElement)
            : base(parent, reportElement)
        {
            Flag |= ElementStatusEnum.IsLine;
        }
    }
}
