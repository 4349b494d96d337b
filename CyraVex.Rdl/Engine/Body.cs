/*
 * Parses the report body and the page header or footer from their RDL nodes and renders each into
 * a container it is given. Both classes read child nodes by lower-cased name: they keep their item
 * collection and height and pass any other name to the base parser. Rendering then sets the
 * container's height and registers the element's style with the evaluated report when one is set.
 * Only after that do the items fill the container.
 */
using System.Xml;
using CyraVex.Rdl.Render;
using CyraVex.Rdl.Runtime;

namespace CyraVex.Rdl.Engine
{
    /// <summary>The report's body: its items laid out on the body container.</summary>
    public class Body : ReportElement
    {
        ReportItems items;
        int height;

        internal Body(XmlNode node, ReportElement parent) : base(node, parent)
        {
        }

        protected override void ParseAttribute(XmlNode attr)
        {
            switch (attr.Name.ToLower())
            {
                case "reportitems": items = new ReportItems(attr, this); break;
                // SizeConverter turns size text from the definition into the integer size the
                // containers use.
                case "height": height = SizeConverter.Convert(attr.InnerText); break;
                default: base.ParseAttribute(attr); break;
            }
        }

        internal void Render(Container box, Context context)
        {
            box.Height = height;
            // Without a style of its own, the element leaves the container's StyleIndex as it is.
            if (_style != null)
                box.StyleIndex = box.EvaluatedReport.AddBoxStyle(_style, context);
            if (items != null)
                items.Render(box, context);
        }
    }

    /// <summary>The page header or footer: its items, repeated on the pages it prints on.</summary>
    public class PageHeaderFooter : ReportElement
    {
        public enum HeaderFooterEnum
        {
            Header,
            Footer
        }

        public readonly HeaderFooterEnum Kind;
        /// <summary>
        /// Both flags start true, so a header or footer whose definition lacks these elements
        /// prints on the first and last pages as well.
        /// </summary>
        public bool PrintOnFirstPage = true;
        public bool PrintOnLastPage = true;
        public int Height;
        ReportItems items;

        internal PageHeaderFooter(XmlNode node, ReportElement parent, HeaderFooterEnum kind) : base(node, parent)
        {
            Kind = kind;
        }

        protected override void ParseAttribute(XmlNode attr)
        {
            switch (attr.Name.ToLower())
            {
                case "reportitems": items = new ReportItems(attr, this); break;
                case "height": Height = SizeConverter.Convert(attr.InnerText); break;
                case "printonfirstpage": PrintOnFirstPage = ParseBool(attr); break;
                case "printonlastpage": PrintOnLastPage = ParseBool(attr); break;
                default: base.ParseAttribute(attr); break;
            }
        }

        internal void Render(Container box, Context context)
        {
            box.Height = Height;
            if (_style != null)
                box.StyleIndex = box.EvaluatedReport.AddBoxStyle(_style, context);
            if (items != null)
                items.Render(box, context);
        }
    }
}
