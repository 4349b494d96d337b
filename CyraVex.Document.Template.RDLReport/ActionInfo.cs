using System;
using System.IO;
using System.Xml;

namespace CyraVex.Document.Template.RDLReport
{
	/// <summary>
	/// RDL 2008 ActionInfo: the item's Action, written inside an Actions element. Nothing is
	/// written while Action is null.
	/// </summary>
	public class ActionInfo
	{
		internal const string XmlName = "ActionInfo";

		Action action;

		public ActionInfo()
		{
		}

		public ActionInfo(XmlNode node)
		{
			LoadFromXML(node);
		}

		public Action Action
		{
			get { return action; }
			set { action = value; }
		}

		public void Write(XmlWriter writer, RDLVersion.Version version)
		{
			if (action == null)
				return;

			writer.WriteStartElement(XmlName);
			writer.WriteStartElement("Actions");
			action.Write(writer, version);
			writer.WriteEndElement();
			writer.WriteEndElement();
		}

		public void LoadFromXML(XmlNode node)
		{
			if (node == null || node.Name != XmlName)
				return;

			foreach (XmlNode child in node.ChildNodes)
			{
				if (child.Name == "Actions")
				{
					foreach (XmlNode a in child.ChildNodes)
						if (a.Name == Action.XmlName)
							action = new Action(a);
				}
			}
		}

		/// <summary>
		/// Copy made by writing the ActionInfo out and reading it back.
		/// </summary>
		public static ActionInfo CloneActionInfo(ActionInfo actionInfo)
		{
			if (actionInfo == null || actionInfo.Action == null)
				return new ActionInfo();

			StringWriter sw = new StringWriter();
			using (XmlWriter writer = XmlWriter.Create(sw))
				actionInfo.Write(writer, RDLVersion.Version.RDL2008);
			XmlDocument doc = new XmlDocument();
			doc.LoadXml(sw.ToString());
			return new ActionInfo(doc.DocumentElement);
		}
	}
}
