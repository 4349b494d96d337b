/*
 * Models report variables as Name/Value pairs held in a Variables list, read from and written to
 * Variable and Variables XML elements. Variables loads only children named Variable, and each
 * Variable writes both of its children every time.
 */
using System;
using System.Xml;
using System.Collections.Generic;

namespace CyraVex.Document.Template.RDLReport
{
	/// <summary>
	/// Summary description for Variable.
	/// </summary>
	public class Variable
	{
		#region Private Fields

		internal const string XmlName = "Variable";
		string name, aValue;
		#endregion

		#region Public Properties

		public string Name
		{
			get
			{
				return name;
			}
			set
			{
				name = value;
			}
		}

		public string Value
		{
			get
			{
				return aValue;
			}
			set
			{
				aValue = value;
			}
		}

		#endregion

		#region Constructors
		/// <summary>
		/// Starts both fields as empty strings. The XmlNode constructor does not do this, so a node
		/// without Name or Value leaves that field null.
		/// </summary>
		public Variable()
		{
			name = String.Empty;
			aValue = String.Empty;
		}

		public Variable(XmlNode node)
		{
			LoadFromXML(node);
		}
		#endregion

		#region Public Methods

		/// <summary>
		/// The version argument is not used here, and both elements are written even when empty.
		/// </summary>
		public void Write(XmlWriter writer, RDLVersion.Version version)
		{
			writer.WriteStartElement(Variable.XmlName);
			writer.WriteElementString("Name", this.name);
			writer.WriteElementString("Value", this.aValue);
			writer.WriteEndElement();
		}

		public void LoadFromXML(XmlNode node)
		{
			if (node == null || node.Name != XmlName)
			{
				return;
			}

			// A later Name or Value overwrites an earlier one, and any other children are ignored.
			foreach (XmlNode xmlNode in node.ChildNodes)
			{
				if (xmlNode.Name == "Name")
				{
					name = xmlNode.InnerText;
				}
				else if (xmlNode.Name == "Value")
				{
					aValue = xmlNode.InnerText;
				}
			}
		}
		#endregion
	}

	/// <summary>
	/// Summary description for Variables.
	/// </summary>
	public class Variables : List<Variable>
	{
		#region Private Fields

		internal const string XmlName = "Variables";

		#endregion

		#region Constructors

		public Variables()
		{
		}

		public Variables(XmlNode node)
		{
			LoadFromXML(node);
		}

		#endregion

		#region Public Methods

		public void Write(XmlWriter writer, RDLVersion.Version version)
		{
			writer.WriteStartElement(Variables.XmlName);

			foreach (Variable var in this)
			{
				var.Write(writer, version);
			}

			writer.WriteEndElement();
		}

		public void LoadFromXML(XmlNode node)
		{
			if (node == null || node.Name != XmlName)
			{
				return;
			}

			foreach (XmlNode nd in node.ChildNodes)
			{
				// Unlike Paragraphs and TextRuns, this skips children with any other name, such as
				// comment or whitespace nodes.
				if (nd.Name == "Variable")
				{
					Variable var = new Variable(nd);
					this.Add(var);
				}
			}
		}

		#endregion
	}
}
