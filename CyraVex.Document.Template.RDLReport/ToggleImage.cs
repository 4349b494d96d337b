/*
 * Maps a toggle image's initial state to and from a ToggleImage element whose single InitialState
 * child holds "true", "false" or an expression string.
 */
using System.Xml;

namespace CyraVex.Document.Template.RDLReport
{
	/// <summary>
	/// Summary description for ToggleImage.
	/// </summary>
	public class ToggleImage
	{
		#region Private Fields
		
		internal const string XmlName = "ToggleImage";
		ToogleImageState state;
		string expression;

		#endregion

		#region Public Properties
		
		public ToogleImageState State
		{
			get
			{
				return state;
			}
			set
			{
				state = value;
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

		#endregion

		#region Constructors

		public ToggleImage()
		{
		}

		public ToggleImage(XmlNode node)
		{
			this.LoadFromXML(node);
		}

		#endregion

		#region Public Methods

		public void Write(XmlWriter writer)
		{
			// The None state writes nothing at all.
			if (this.state == ToogleImageState.None)
			{
				return;
			}

			string value = null;
			if (this.state == ToogleImageState.Collapsed)
			{
				value = "false";
			}
			else if (this.state == ToogleImageState.Expanded)
			{
				value = "true";
			}
			else if (this.state == ToogleImageState.Expression)
			{
				value = this.expression;
			}

			// value stays null for an Expression state with no expression, or for any other state,
			// and in that case no element is written.
			if (value != null)
			{
				writer.WriteStartElement(ToggleImage.XmlName);
				writer.WriteElementString("InitialState", value);
				writer.WriteEndElement();
			}
		}

		public void LoadFromXML(XmlNode node)
		{
			if (node == null || node.Name != XmlName)
			{
				return;
			}

			foreach (XmlNode xmlNode in node.ChildNodes)
			{
				if (xmlNode.Name == "InitialState")
				{
					string value = xmlNode.InnerText;
					// Matching is exact: "false" collapses, "true" expands, and any other text,
					// including "True", is kept as an expression.
					if (value == "false")
					{
						this.state = ToogleImageState.Collapsed;
						// Clears any earlier expression so that state and expression stay
						// consistent.
						this.expression = null;
					}
					else if (value == "true")
					{
						this.state = ToogleImageState.Expanded;
						this.expression = null;
					}
					else
					{
						this.state = ToogleImageState.Expression;
						this.expression = value;
					}
				}
			}
		}

		#endregion
	}
}
