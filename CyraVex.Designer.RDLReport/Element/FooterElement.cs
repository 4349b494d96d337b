using System.Text;
using System.ComponentModel;
using System.Drawing;
using CyraVex.Types.Attribute;

namespace CyraVex.Designer.RDLReport.Element
{
    /// <summary>   report footer element</summary>
    public class FooterElement : StyleElement, IEditProperties
    {
        private CyraVex.Document.Template.RDLReport.PageFooter item;
        /// <summary>Sets the DataSetName to string.Empty</summary>
        [Browsable(false)]
        public override string DataSetName
        {
            get
            {
                // The footer is bound to no dataset, so this always returns an empty name and the
                // setter ignores any value assigned.
                return "";
            }
            set
            {
            }
        }

        /// <summary>   get or set PrintOnFirstPage property value </summary>
        [Browsable(true)]
        [SimpleLocalizeAttribute("CyraVex.Designer.RDLReport.Property.Layout.PrintOnFirstPage", "CyraVex.Designer.RDLReport.Property.Layout.PageBreakAtStart.Description", "Property.Category.Layout")]
        public bool PrintOnFirstPage
        {
            get { return this.item.PrintOnFirstPage; }
            set { this.item.PrintOnFirstPage = value; }
        }

        /// <summary>   get or set PrintOnLastPage property value </summary>
        [Browsable(true)]
        [SimpleLocalizeAttribute("CyraVex.Designer.RDLReport.Property.Layout.PrintOnLastPage", "CyraVex.Designer.RDLReport.Property.Layout.PageBreakAtEnd.Description", "Property.Category.Layout")]
        public bool PrintOnLastPage
        {
            get { return item.PrintOnLastPage; }
            set { this.item.PrintOnLastPage = value; }
        }

        /// <summary>Sets the ReportItems to Document.Template.RDLReport.ReportItemCollection</summary>
        [Browsable(false)]
        public override CyraVex.Document.Template.RDLReport.ReportItemCollection ReportItems
        {
            get { return item.ReportItems; }
            set { this.item.ReportItems = value; }
        }

        /// <summary>Gets or sets the DesignProperties to PropertiesElement</summary>
        [SimpleLocalizeAttribute("CyraVex.Designer.RDLReport.Common.Properties", "CyraVex.Designer.RDLReport.RectangleProperties", "CyraVex.Designer.RDLReport.Common.Properties")]
        [MergableProperty(false)]
        public PropertiesElement DesignProperties { get; set; }

        /// <summary>   Creates an instance Report footer with its properties.
        ///             This constructor also creates ReportItemcollection(ReportItems) instance if it is null. </summary>
        public FooterElement(CyraVex.Document.Template.RDLReport.PageFooter item)
            : base(item, null)
        {
            // The field is kept as the typed page footer so the print flags and item collection
            // read and write the model object directly.
            this.item = item;

            // Drop checks and painting of child items expect a collection, so a footer loaded
            // without items gets an empty one here.
            if (item.ReportItems == null)
            {
                item.ReportItems = new CyraVex.Document.Template.RDLReport.ReportItemCollection();
            }

            // The starting size follows the footer's width and height in report units, converted
            // to pixels; the minimum keeps it at least 100 by 10 pixels.
            this.DefaultSize = new System.Drawing.Size(CyraVex.Designer.RDLReport.ReportLayout.UnitToPixel(item.Width), CyraVex.Designer.RDLReport.ReportLayout.UnitToPixel(item.Height));
            this.MinimumSize = new System.Drawing.Size(100, 10);
        }

        /// <summary>   Draw element on graphics object. </summary>
        public override void OnPaint(CyraVex.Designer.Controls.Layout.GraphicContext context)
        {
            // The silver outline is drawn first so a footer with no style border still shows its
            // edges, and the style background and border paint over it.
            context.Graphics.DrawRectangle(System.Drawing.Pens.Silver, this.Bounds);
            this.PaintStyleBackground(context, this.Bounds);
            this.PaintStyleBorder(context, this.Bounds);
            // The base call comes last so child items paint on top of the background.
            base.OnPaint(context);
        }

        /// <summary>   Create a comboxbox text. </summary>
        public override string ToComboString()
        {
            StringBuilder text = new StringBuilder();
            text.Append(TypeName);
            text.Append(": ");
            text.Append(Name);
            return text.ToString();
        }

        /// <summary>   Report footer element to string</summary>
        public override string ToString()
        {
            return TypeName;
        }

        // header, footer only can contain static object
        protected override bool CanDropObject(BaseElement be)
        {
            // Only these four static kinds may be dropped; any other element, including a null
            // one, is refused.
            if (be is ImageElement)
                return true;
            if (be is LineElement)
                return true;
            if (be is RectangleElement)
                return true;
            if (be is TextBoxElement)
                return true;

            return false;
        }

        /// <summary>   Edit DesignProperties of a selected object</summary>
        public void EditProperties()
        {
            // Editing footer properties opens the report's own settings, taken from the first
            // layout item; if that item is not a ReportElement, nothing opens.
            ReportElement rptEle = ReportLayout.Items[0] as ReportElement;
            if (rptEle != null)
            {
                rptEle.EditProperties();
            }

        }

        /// <summary>   Report Footer Name </summary>
        public static string TypeName = "Footer";

    }
}
