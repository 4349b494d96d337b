/*
 * Holds a report item's interactive sort settings and reads and writes them as a UserSort element
 * with SortTarget, SortExpression and SortExpressionScope children.
 */
using System;
using System.Xml;

namespace CyraVex.Document.Template.RDLReport
{
	/// <summary>
	/// Summary description for UserSort.
	/// </summary>
	public class UserSort
	{
		#region Private Fields
		
		internal const string XmlName = "UserSort";
		string sortExpression;
		String sortExpressionScope;
		String sortTarget;

		#endregion

		#region Public Properties
		
		public String SortExpression
		{
			get
			{
				return sortExpression;
			}
			set
			{
				sortExpression = value;
			}
		}

		public String SortExpressionScope
		{
			get
			{
				return sortExpressionScope;
			}
			set
			{
				sortExpressionScope = value;
			}
		}

		public String SortTarget
		{
			get
			{
				return sortTarget;
			}
			set
			{
				sortTarget = value;
			}
		}

		#endregion

		#region Constructors

		/// <summary>
		/// Only the expression is set here; target and scope stay null, and Write leaves them out.
		/// </summary>
		public UserSort(string sortExpression)
		{
			this.sortExpression = sortExpression;
		}

		public UserSort(XmlNode node)
		{
			LoadFromXML(node);
		}

		#endregion

		#region Public Methods

		public void Write(XmlWriter writer)
		{
			// Nothing is written when all three strings are null or empty.
			if (String.IsNullOrEmpty(this.SortTarget) &&
				String.IsNullOrEmpty(this.SortExpression) &&
				String.IsNullOrEmpty(this.SortExpressionScope))
			{
				return;
			}
			
			writer.WriteStartElement(UserSort.XmlName);

			if (!String.IsNullOrEmpty(this.SortTarget))
			{
				writer.WriteElementString("SortTarget", this.SortTarget);
			}
			// SortExpression is written whenever the element is, so a sort with only a SortTarget
			// still emits a SortExpression element.
			writer.WriteElementString("SortExpression", this.SortExpression);
			if (!String.IsNullOrEmpty(this.SortExpressionScope))
			{
				writer.WriteElementString("SortExpressionScope", this.SortExpressionScope);
			}
			
			writer.WriteEndElement();
		}

		public void LoadFromXML(XmlNode node)
		{
			if (node == null || node.Name != XmlName)
			{
				return;
			}

			foreach (XmlNode xmlNode in node.ChildNodes)
			{
				// Children with empty content are skipped, so <SortTarget/> leaves sortTarget at
				// its earlier value, which is null for an instance built from a node.
				if (!String.IsNullOrEmpty(xmlNode.InnerXml))
				{
					if (xmlNode.Name == "SortTarget")
					{
						this.sortTarget = xmlNode.InnerText;
					}
					else if (xmlNode.Name == "SortExpression")
					{
						this.SortExpression = xmlNode.InnerText;
					}
					else if (xmlNode.Name == "SortExpressionScope")
					{
						this.SortExpressionScope = xmlNode.InnerText;
					}
				}
			}
		}

		#endregion
	}
}
