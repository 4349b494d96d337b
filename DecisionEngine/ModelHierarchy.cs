/*
 * Describes one master-to-slave relation between model spaces and emits code for it: the child
 * property on the master class, and the block that copies linked fields into each child and
 * registers it with the top-level object.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace DecisionEngine
{
	public class ModelHierarchy
	{
		public ModelDirectionEnum Direction  { get; private set; }
		public string Name { get; private set; }
		public string MasterSpace { get; private set; }
		public string SlaveSpace { get; private set; }
		public List<ModelHierarchyLink> Links { get; private set; }
		internal string SlaveSpaceName { get; private set; }
		internal string SlaveSpacePath { get; private set; }
		internal bool IsSingleRelation { get; private set; }
		internal bool IsSlaveSingleton { get; private set; }

		public ModelHierarchy(ModelDirectionEnum settings, string name, string masterSpace, string slaveSpace, string slaveSpaceName, bool isSingleRelation, bool isSingleSpace)
		{
			Direction = settings;
			Name = name;
			MasterSpace = DecisionLibrary.CorrectName(masterSpace);
			SlaveSpace = DecisionLibrary.CorrectName(slaveSpace);
			// Without a slave name the space name is used; otherwise "Head.Lines" gives path
			// "Head." and name "Lines", while with no dot pos is -1, the whole string is the name
			// and the path stays null, which StringBuilder appends as nothing.
			if (string.IsNullOrEmpty(slaveSpaceName)) SlaveSpaceName = SlaveSpace;
			else
			{
				int pos = slaveSpaceName.LastIndexOf('.');
				if (pos >= 0) SlaveSpacePath = slaveSpaceName.Substring(0, pos + 1);
				SlaveSpaceName = DecisionLibrary.CorrectName(slaveSpaceName.Substring(pos + 1));
			}
			Links = new List<ModelHierarchyLink>();
			IsSlaveSingleton = isSingleSpace;
			// A singleton slave always counts as a single relation.
			IsSingleRelation = isSingleRelation || isSingleSpace;
		}

		internal void CreateChildrenInjection(StringBuilder sb, bool simplifyContract)
		{
			sb.AppendLine();
			if (IsSingleRelation)
			{
				sb .Append("public ").Append(Direction).Append(SlaveSpace).Append(" ").Append(SlaveSpaceName).AppendLine(" { get; set; }")
					.Append("public bool ShouldSerialize").Append(SlaveSpaceName).Append("() { return (").Append(SlaveSpaceName).AppendLine(" != null); }");
			}
			else
			{
				// XmlElement makes XmlSerializer write list items directly, with no wrapping
				// element.
				if (simplifyContract) sb.AppendLine("[XmlElement]");
				sb .Append("public List<").Append(Direction).Append(SlaveSpace).Append("> ").Append(SlaveSpaceName).AppendLine(" { get; set; }")
					.Append("public bool ShouldSerialize").Append(SlaveSpaceName).Append("() { return (").Append(SlaveSpaceName).AppendLine(".Count > 0); }");
			}
		}
		/// <summary>
		/// Copies each linked master field onto the child, stores it in main (assigning a
		/// singleton, or appending with the new Count as its 1-based id), then recurses via
		/// SetChildren.
		/// </summary>
		internal void AssignValuesInjection(StringBuilder sb)
		{
			sb.AppendLine("{");
			if (IsSingleRelation)
			{
				sb.Append(Direction).Append(SlaveSpace).Append(" child = ").Append(SlaveSpacePath).Append(SlaveSpaceName).AppendLine(";");
				sb.AppendLine("if (child != null) {");
			}
			else
			{
				sb.Append("foreach (").Append(Direction).Append(SlaveSpace).Append(" child in ").Append(SlaveSpacePath).Append(SlaveSpaceName).AppendLine(")");
				sb.AppendLine("{");
			}
			foreach (ModelHierarchyLink link in Links)
				sb.Append("child.").Append(link.SlaveField).Append(" = this.").Append(link.MasterField).AppendLine(";");
			if (IsSlaveSingleton)
				sb.Append("main.").Append(SlaveSpace).AppendLine(" = child;\n int main_x_Id = 1;");
			else
				sb.Append("main.").Append(SlaveSpace).Append(".Add(child);\n int main_x_Id = main.").Append(SlaveSpace).AppendLine(".Count;");
			sb.AppendLine("if (child != null) child.SetChildren(main, main_x_Id);");
			sb.AppendLine("}}");
		}
	}
}
