/*
 * Wraps an RDL Subreport template item as a designer element, passing its subreport settings
 * straight through to that item so edits land in the template. The four pass-through properties
 * are hidden from property browsing, and the two string methods supply labels: one with the
 * element's name and one with the bare type name.
 */
namespace CyraVex.Designer.RDLReport.Element
{
    using CyraVex.Document.Template.RDLReport;
    using System.ComponentModel;
    using System.Text;

    public class SubreportElement : StyleElement
    {
        /// <summary>
        /// Shared label prefix used by both string methods; as a public non-readonly static,
        /// changing it affects every instance.
        /// </summary>
        public static string TypeName = "Subreport";
        private Subreport item;

        public SubreportElement() : this(new Subreport())
        {
        }

        /// <summary>
        /// Keeps its own reference to the same item given to the base, so the properties below read
        /// and write that item directly.
        /// </summary>
        public SubreportElement(Subreport item) : base(item, null)
        {
            this.item = item;
            this.ParentDataSet = false;
        }

        [Browsable(false)]
        public bool MergeTransactions
        {
            get
            {
                return this.item.MergeTransactions;
            }
            set
            {
                this.item.MergeTransactions = value;
            }
        }

        [Browsable(false)]
        public string NoRows
        {
            get
            {
                return this.item.NoRows;
            }
            set
            {
                this.item.NoRows = value;
            }
        }

        [Browsable(false)]
        public ParameterCollection Parameters
        {
            get
            {
                return this.item.Parameters;
            }
            set
            {
                this.item.Parameters = value;
            }
        }

        [Browsable(false)]
        public string ReportName
        {
            get
            {
                return this.item.ReportName;
            }
            set
            {
                this.item.ReportName = value;
            }
        }

        /// <summary>
        /// For an element named Sub1 this yields "Subreport: Sub1".
        /// </summary>
        public override string ToComboString()
        {
            StringBuilder builder = new StringBuilder();
            builder.Append(TypeName);
            builder.Append(": ");
            builder.Append(this.Name);
            return builder.ToString();
        }

        public override string ToString()
        {
            return TypeName;
        }
    }
}
