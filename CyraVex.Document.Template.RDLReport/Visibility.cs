/*
 * Reads and writes a report item's visibility, made of a Hidden flag or expression plus an
 * optional ToggleItem name. LoadFromXML splits Hidden into either a bool or an expression, and
 * Write merges them back. Write omits the element entirely when nothing differs from the defaults.
 */
using System;
using System.Xml;

namespace CyraVex.Document.Template.RDLReport
{
	/// <summary>
	/// Summary description for Visibility.
	/// </summary>
	public class Visibility
	{
		#region Private Fields

		internal const string XmlName = "Visibility";
		bool hidden;
		string expression;
		string toggleItem;
		#endregion

		#region Public Properties
		public bool Hidden
		{
			get
			{
				return hidden;
			}
			set
			{
				hidden = value;
			}
		}

		public string Expression
		{
			get
			{
				return expression;
			}
			set
			{
				expression = value;
			}
		}

		public string ToggleItem
		{
			get
			{
				return this.toggleItem;
			}
			set
			{
				this.toggleItem = value;
			}
		}
		#endregion

		#region Constructors
		/// <summary>
		/// The default state is visible, with no toggle item and no expression.
		/// </summary>
		public Visibility():this(false, "")
		{}

		/// <summary>
		/// Chains to the defaults first so that children missing from the node keep them.
		/// </summary>
		public Visibility(XmlNode node):this(false, "")
		{
			LoadFromXML(node);
		}

		public Visibility(bool _hidden, string _toogleItem)
		{
			hidden = _hidden;
			toggleItem = _toogleItem;
			expression = null;
		}
		#endregion

		#region Public Methods
		public void LoadFromXML(XmlNode node)
		{
			if (node == null || node.Name != XmlName)
			{
				return;
			}
			foreach (XmlNode xmlNode in node.ChildNodes)
			{
				if (xmlNode.Name == "Hidden")
				{
					// Only "true" or "false", in any letter case, become the bool. Any other text,
					// for example "=Code.IsHidden()", is kept as an expression and hidden is reset
					// to false.
					if (String.Compare(xmlNode.InnerText, "true", true) == 0 || 
						String.Compare(xmlNode.InnerText, "false", true) == 0)
					{
						this.hidden = Convert.ToBoolean(xmlNode.InnerText);
						this.expression = null;
					}
					else
					{
						this.expression = xmlNode.InnerText;
						this.hidden = false;
					}
				}
				else if (xmlNode.Name == "ToggleItem")
				{
					this.ToggleItem = xmlNode.InnerText;
				}
			}
		}

		public void Write(XmlWriter writer, RDLVersion.Version version)
		{
			if (!hidden && String.IsNullOrEmpty(ToggleItem) && String.IsNullOrEmpty(expression))
			{
				return;
			}
			writer.WriteStartElement(Visibility.XmlName);
			// An expression takes precedence over the bool, and the bool is written in lower case;
			// for example, hidden true gives "true".
			if (!String.IsNullOrEmpty(expression))
			{
				writer.WriteElementString("Hidden", expression);
			}
			else
			{
				writer.WriteElementString("Hidden", hidden.ToString().ToLower());
			}
			if (!String.IsNullOrEmpty(this.ToggleItem))
			{
				writer.WriteElementString("ToggleItem", this.ToggleItem);
			}
			writer.WriteEndElement();
		}
		#endregion
	}
}
