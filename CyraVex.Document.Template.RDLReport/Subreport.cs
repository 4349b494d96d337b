/*
 * Describes a subreport item that refers to another report by name, passes it a parameter
 * collection, and writes it as a Subreport element, with the common item properties supplied by
 * ReportItem.
 */
#region Imported Types

using System;
using System.Xml;
using CyraVex.Designer.Controls.Unit;

#endregion

namespace CyraVex.Document.Template.RDLReport
{
	using Version = RDLVersion.Version;
	public class Subreport : ReportItem
	{
		string reportName;

		ParameterCollection parameters;

		string noRows;

		bool mergeTransactions;

		#region Constructors (2) 

		/// <summary>
		/// Delegates to the full constructor, so even a default instance gets an empty
		/// ParameterCollection and an Empty width.
		/// </summary>
		public Subreport()
            : this(null, null, Unit.Empty)
		{
		}

		public Subreport(string name, string reportName, Unit width)
			: base(name)
		{
			this.reportName = reportName;
			
			Parameters = new ParameterCollection();
			
			Width = width;
		}

		#endregion Constructors 

		#region Properties (4) 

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

		public string NoRows
		{
			get { return noRows; }
			set { noRows = value; }
		}

		public bool MergeTransactions
		{
			get { return mergeTransactions; }
			set { mergeTransactions = value; }
		}

        #endregion Properties

        #region Methods (1) 

        // Public Methods (1) 

        #region Overrides

        public override void Write(XmlWriter writer, Version version)
		{
			// Without a report name nothing is written, not even the start tag, so the item is
			// left out of the output entirely.
			if (String.IsNullOrEmpty(reportName))
				return;

            writer.WriteStartElement("Subreport");

			// Write common properties

			base.Write(writer, version);

			writer.WriteElementString("ReportName", ReportName);

			
			Parameters.Write(writer, version);

			if (!String.IsNullOrEmpty(NoRows))
				writer.WriteElementString("NoRows", NoRows);

			// Written as lowercase "true" or "false" for every version.
			writer.WriteElementString("MergeTransactions", MergeTransactions.ToString().ToLower());

			// Write closing tag

			writer.WriteEndElement();
		}

        #endregion

        #endregion Methods
    }
}
