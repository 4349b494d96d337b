/*
 * Represents a report drillthrough action as a target report name plus an optional parameter
 * collection, and moves it to and from RDL XML. An instance is built either from a Drillthrough
 * XML node through LoadFromXML or directly from values. Write emits the same element, delegating
 * parameter output to ParameterCollection.
 */
using System.Linq;
using System.Xml;

namespace CyraVex.Document.Template.RDLReport.RDL2005
{
    /// <summary>
    /// Drillthrough action
    /// </summary>
    public class Drillthrough
    {
        #region XML
        /// <summary>
        /// Serves as both the element name Write emits and the exact node name LoadFromXML
        /// requires.
        /// </summary>
        internal const string XmlName = "Drillthrough";
        #endregion

        private string reportName;
        private ParameterCollection parameters;

        public string ReportName
        {
            get { return reportName; }
            set { reportName = value; }
        }

        public ParameterCollection Parameters
        {
            get { return parameters; }
            set { parameters = value; }
        }

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="node">xmldocument node</param>
        public Drillthrough(XmlNode node)
        {
            // A null node or one with another name leaves both fields null.
            LoadFromXML(node);
        }

        /// <summary>
        /// Contructor
        /// </summary>
        /// <param name="reportName">Target Reportname</param>
        public Drillthrough(string reportName)
            : this(reportName, null)
        {
        }

        /// <summary>
        /// Contructor
        /// </summary>
        /// <param name="reportName">Target Reportname</param>
        /// <param name="parameters">Drillthrough parameters</param>
        public Drillthrough(string reportName, ParameterCollection parameters)
        {
            this.reportName = reportName;
            // Parameters may stay null, in which case Write emits no parameter content.
            this.parameters = parameters;
        }

        /// <summary>
        /// Write xml
        /// </summary>
        /// <param name="writer">XMLWriter</param>
        public void Write(XmlWriter writer)
        {
            writer.WriteStartElement(XmlName);
            //ReportName			string
            if (!string.IsNullOrEmpty(ReportName))
            {
                // A null or empty name is skipped, so the element can be written without a
                // ReportName child.
                writer.WriteElementString("ReportName", ReportName);
            }

            //Parameters			Parameter []
            if (parameters != null)
            {
                parameters.Write(writer);
            }

            writer.WriteEndElement();
        }

        /// <summary>
        /// Load from xml
        /// </summary>
        /// <param name="node">Node data</param>
        public void LoadFromXML(XmlNode node)
        {
            // The comparison is exact and case-sensitive, and a mismatch returns quietly instead
            // of throwing.
            if (node == null || node.Name != XmlName)
            {
                return;
            }

            foreach (XmlNode child in node.ChildNodes)
            {
                // Unrecognised children are ignored, and a repeated ReportName keeps the last
                // value.
                if (child.Name == "ReportName")
                {
                    ReportName = child.InnerText;
                }
                else if (child.Name == "Parameters")
                {
                    // A repeated Parameters child replaces any collection parsed earlier.
                    parameters = new ParameterCollection(child);
                }
            }
        }
    }
}
