/*
 * Models a Subreport report item that refers to another report by name, passes it a
 * ParameterCollection, and carries no-rows text and a merge-transactions flag. Only writing to XML
 * is provided here. The name, width and shared item properties go through the ReportItem base.
 */
using System;

namespace CyraVex.Document.Template.RDLReport.RDL2005
{
    public class Subreport : ReportItem
    {
        private string reportName;
        private ParameterCollection parameters;
        private string noRows;
        private bool mergeTransactions;

        public string ReportName
        {
            get
            {
                return this.reportName;
            }
            set
            {
                this.reportName = value;
            }
        }

        public ParameterCollection Parameters
        {
            get
            {
                return this.parameters;
            }
            set
            {
                this.parameters = value;
            }
        }

        public string NoRows
        {
            get
            {
                return this.noRows;
            }
            set
            {
                this.noRows = value;
            }
        }

        public bool MergeTransactions
        {
            get
            {
                return this.mergeTransactions;
            }
            set
            {
                this.mergeTransactions = value;
            }
        }

        /// <summary>
        /// Chains to the full constructor with null names and an empty width, so Parameters is
        /// still created.
        /// </summary>
        public Subreport()
            : this(null, null, CyraVex.Designer.Controls.Unit.Unit.Empty)
        {
        }

        public Subreport(string name, string reportName, CyraVex.Designer.Controls.Unit.Unit width)
            : base(name)
        {
            this.reportName = reportName;
            // Parameters is created here so Write can call it without a null check; an empty
            // collection writes nothing.
            this.Parameters = new ParameterCollection();
            this.Width = width;
        }

        public override void Write(System.Xml.XmlWriter writer)
        {
            // A subreport without a report name is not written at all, not even its base
            // properties.
            if (string.IsNullOrEmpty(this.reportName))
                return;
            writer.WriteStartElement("Subreport");
            base.Write(writer);
            writer.WriteElementString("ReportName", this.ReportName);
            this.Parameters.Write(writer);
            if (!string.IsNullOrEmpty(this.NoRows))
                writer.WriteElementString("NoRows", this.NoRows);
            // Always written, as lowercase true or false.
            writer.WriteElementString("MergeTransactions", this.MergeTransactions.ToString().ToLower());
            writer.WriteEndElement();
        }
    }
}
