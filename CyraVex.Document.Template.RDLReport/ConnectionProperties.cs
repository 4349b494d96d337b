/*
 * Holds the provider, connection text and integrated-security flag of one data source, and moves
 * them between an XmlNode and an XmlWriter. LoadFromXML fills the three values from matching child
 * elements, and Write emits the same three child names, so a written element can be loaded back.
 */
namespace CyraVex.Document.Template.RDLReport
{
	using System;

	#region ConnectionProperties class
	/// <summary>
	/// ConnectionProperties class
	/// </summary>
	public class ConnectionProperties
	{
    internal const string XmlName = "ConnectionProperties";
		#region Fields
		// Elements
		private DataProviderEn dataProvider;
		private string connectString; // existing element name ConnectString
		private bool integratedSecurity;
		#endregion

	  #region Properties
	  /// <summary>
	  /// DataProvider
	  /// </summary>
	  public DataProviderEn DataProvider
	  {
	    get { return this.dataProvider; }
	    set { this.dataProvider = value; }
	  }

	  /// <summary>
	  /// ConnectString
	  /// </summary>
	  public string ConnectString
	  {
	    get { return this.connectString; }
	    set { this.connectString = value; }
	  }

	  /// <summary>
	  /// IntegratedSecurity
	  /// </summary>
	  public bool IntegratedSecurity
	  {
	    get { return this.integratedSecurity; }
	    set { this.integratedSecurity = value; }
	  }
	  #endregion

		#region LoadFromXML
		/// <summary>
		/// LoadFromXML
		/// </summary>
		/// <param name="node"></param>
		public void LoadFromXML(System.Xml.XmlNode node)
		{
			// A null node or a node with another name leaves every property as it was, so callers
			// can pass a missing element without checking it first.
			if(node == null || node.Name != XmlName)
				return;

			foreach(System.Xml.XmlNode child in node.ChildNodes)
			{
			  if (child.Name == "DataProvider")
			  {
			    // Empty elements are skipped and keep the previous value; a name that is not a
			    // member of DataProviderEn makes Enum.Parse throw.
			    if (!string.IsNullOrEmpty(child.InnerText))
			      DataProvider = (DataProviderEn) Enum.Parse(typeof (DataProviderEn), child.InnerText);
			  }
			  else if (child.Name == "ConnectString")
			  {
			    if (!string.IsNullOrEmpty(child.InnerText))
			      ConnectString = child.InnerText;
			  }
			  else if (child.Name == "IntegratedSecurity")
			  {
			    if (!string.IsNullOrEmpty(child.InnerText))
			      IntegratedSecurity = Convert.ToBoolean(child.InnerText);
			  }
			}
		}
		#endregion

    #region Write
    /// <summary>
    /// Writes the XML representation of this ConnectionProperties object to the current XmlWriter state
    /// </summary>
    /// <param name="writer"></param>
    public void Write(System.Xml.XmlWriter writer, RDLVersion.Version version)
    {
      writer.WriteStartElement(XmlName);
      writer.WriteElementString("DataProvider", this.DataProvider.ToString());
      writer.WriteElementString("ConnectString", this.ConnectString);
      // bool.ToString gives "True" or "False", so it is lowercased to "true" or "false";
      // Convert.ToBoolean in LoadFromXML accepts either case when reading it back.
      writer.WriteElementString("IntegratedSecurity", this.IntegratedSecurity.ToString().ToLower());
      writer.WriteEndElement();
    }
    #endregion
	}
	#endregion
}
