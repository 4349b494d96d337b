/*
 * Builds a tree of column groups from dotted paths and writes the nested C# classes, constructors,
 * hierarchy-linking code and YAML schemas for that tree. A node holds its own columns, hierarchy
 * links to other spaces and named child nodes; the root node has an empty name and emits no class
 * of its own. Every generator recurses over Subtypes.Values and extends a name prefix by each node
 * name, so the class names from CreateSubtypeClasses match the property types, constructor calls
 * and $ref targets written elsewhere. Fields() flattens the columns depth-first, the order
 * ModelSpace uses for its generated arrays.
 */
using System;
using System.Collections.Generic;
using System.Text;

namespace DecisionEngine
{
    public class ModelSubtype
    {
        internal string Name;
        internal List<ModelColumn> Columns;
        /// <summary>
        /// Hierarchy and Subtypes stay null until their first entry is added, and the generators
        /// test for null instead of for an empty collection.
        /// </summary>
        internal List<ModelHierarchy> Hierarchy;
        internal Dictionary<string, ModelSubtype> Subtypes;

        internal ModelSubtype(string name)
        {
            Name = name;
            Columns = new List<ModelColumn>();
        }
        /// <summary>
        /// A null Path keeps the field here. Any other path is split on dots with empty segments
        /// dropped, so "Address.City" files the field under Subtypes["Address"].Subtypes["City"],
        /// and an empty path also keeps it here.
        /// </summary>
        internal void Add(ModelColumn field)
        {
            if (field.Path == null)
            {
                Columns.Add(field);
            }
            else
            {
                CompleteStructure(field.Path.Split(new char[] { '.' }, StringSplitOptions.RemoveEmptyEntries), field, 0);
            }
        }
        /// <summary>
        /// Hierarchies follow SlaveSpacePath the same way; a null or empty path keeps them at this
        /// level.
        /// </summary>
        internal void Add(ModelHierarchy hierarchy)
        {
            if (string.IsNullOrEmpty(hierarchy.SlaveSpacePath))
            {
                if (Hierarchy == null)
                {
                    Hierarchy = new List<ModelHierarchy>();
                }
                Hierarchy.Add(hierarchy);
            }
            else
            {
                CompleteStructure(hierarchy.SlaveSpacePath.Split(new char[] { '.' }, StringSplitOptions.RemoveEmptyEntries), hierarchy, 0);
            }
        }
        /// <summary>
        /// Each call consumes one segment, creating a missing child or reusing an existing one, so
        /// fields that share a prefix land in one subtype. The node of the last segment receives
        /// the field in its own Columns.
        /// </summary>
        private void CompleteStructure(string[] path, ModelColumn field, int index)
        {
            if (path.Length == 0)
            {
                Columns.Add(field);
                return;
            }
            if (Subtypes == null)
            {
                Subtypes = new Dictionary<string, ModelSubtype>();
            }
            // An empty split array, from a path made only of dots such as ".", keeps the field
            // at this level.
            string name = path[index];
            ModelSubtype node;
            if (!Subtypes.TryGetValue(name, out node))
            {
                Subtypes.Add(name, node = new ModelSubtype(name));
            }
            if (++index < path.Length)
            {
                node.CompleteStructure(path, field, index);
            }
            else
            {
                node.Columns.Add(field);
            }
        }
        /// <summary>
        /// The same walk for hierarchies; the node of the last segment gets the hierarchy in its
        /// lazily created Hierarchy list.
        /// </summary>
        private void CompleteStructure(string[] path, ModelHierarchy hierarchy, int index)
        {
            if (Subtypes == null)
            {
                Subtypes = new Dictionary<string, ModelSubtype>();
            }
            string name = path[index];
            ModelSubtype node;
            if (!Subtypes.TryGetValue(name, out node))
            {
                Subtypes.Add(name, node = new ModelSubtype(name));
            }
            if (++index < path.Length)
            {
                node.CompleteStructure(path, hierarchy, index);
            }
            else
            {
                if (node.Hierarchy == null)
                {
                    node.Hierarchy = new List<ModelHierarchy>();
                }
                node.Hierarchy.Add(hierarchy);
            }
        }

        internal bool IsUsed
        {
            get
            {
                return Columns.Count > 0 || Subtypes != null || Hierarchy != null;
            }
        }
        /// <summary>
        /// Yields this node's own columns, then each child's fields recursively: root columns A and
        /// B plus C under a child give A, B, C. Hierarchies are not included. The order of children
        /// follows dictionary enumeration, which repeats across calls while the tree is unchanged.
        /// </summary>
        internal IEnumerable<ModelColumn> Fields()
        {
            foreach (ModelColumn mc in Columns)
            {
                yield return mc;
            }
            if (Subtypes != null)
            {
                foreach (ModelSubtype node in Subtypes.Values)
                {
                    foreach (ModelColumn mc in node.Fields())
                    {
                        yield return mc;
                    }
                }
            }
        }
        
        /// <summary>
        /// Emits a constructor only when there are children or hierarchies. It creates each
        /// list-type hierarchy collection and each child object, so the generated nested properties
        /// start non-null, while single relations are left unset.
        /// </summary>
        internal void CreateConstructor(StringBuilder sb, ModelDirectionEnum direction, string prefix)
        {
            if (Subtypes == null && Hierarchy == null)
            {
                return;
            }
            sb.Append("public ").Append(direction).Append(prefix).AppendLine("() {");
            if (Hierarchy != null)
            {
                foreach (ModelHierarchy link in Hierarchy)
                {
                    if (!link.IsSingleRelation)
                    {
                        sb.Append(link.SlaveSpaceName).Append(" = new List<").Append(direction).Append(link.SlaveSpace).AppendLine(">();");
                    }
                }
            }
            if (Subtypes != null)
            {
                foreach (ModelSubtype node in Subtypes.Values)
                {
                    // Child class names are direction plus prefix plus child name: In, Order and
                    // Address give new InOrderAddress().
                    sb.Append(node.Name).Append(" = new ").Append(direction).Append(prefix).Append(node.Name).AppendLine("();");
                }
            }
            sb.AppendLine("}");
        }

        /// <summary>
        /// The root node, whose Name is empty, writes no class and only recurses. Each named node
        /// writes the class direction plus prefix plus Name and passes prefix plus Name down, so
        /// Order with Address and Address.Geo yields InOrderAddress and InOrderAddressGeo.
        /// </summary>
        internal void CreateSubtypeClasses(StringBuilder sb, ModelDirectionEnum direction, string prefix, bool simplifyContract)
        {
            if (!string.IsNullOrEmpty(Name))
            {
                sb.AppendLine().AppendLine("[Serializable]");
                sb.Append("public class ").Append(direction).Append(prefix).Append(Name).AppendLine(" {");
                CreateSubtypeComponentsInjection(sb, direction, prefix, simplifyContract);
                CreateConstructor(sb, direction, prefix + Name);
                sb.AppendLine("}");
            }
            if (Subtypes != null)
            {
                foreach (ModelSubtype node in Subtypes.Values)
                {
                    node.CreateSubtypeClasses(sb, direction, prefix + Name, simplifyContract);
                }
            }
        }

        /// <summary>
        /// Writes members into the class being generated: column properties, one property per child
        /// typed with the class from CreateSubtypeClasses, and the hierarchy child members.
        /// </summary>
        internal void CreateSubtypeComponentsInjection(StringBuilder sb, ModelDirectionEnum direction, string prefix, bool simplifyContract)
        {
            foreach (ModelColumn node in Columns)
            {
                node.CreateProperty(sb, direction);
            }
            if (Subtypes != null)
            {
                foreach (ModelSubtype node in Subtypes.Values)
                {
                    sb.AppendLine().Append("public ").Append(direction).Append(prefix).Append(Name).Append(node.Name).Append(" ").Append(node.Name).AppendLine(" { get; set; }");
                }
            }
            if (Hierarchy != null)
            {
                foreach (ModelHierarchy hierarchy in Hierarchy)
                {
                    hierarchy.CreateChildrenInjection(sb, simplifyContract);
                }
            }
        }

        /// <summary>
        /// Collects the hierarchy assignments of this node and all its descendants for ModelSpace's
        /// generated SetChildren.
        /// </summary>
        internal void AssignValuesInjection(StringBuilder sb)
        {
            if (Hierarchy != null)
            {
                foreach (ModelHierarchy hierarchy in Hierarchy)
                {
                    hierarchy.AssignValuesInjection(sb);
                }
            }
            if (Subtypes != null)
            {
                foreach (ModelSubtype node in Subtypes.Values)
                {
                    node.AssignValuesInjection(sb);
                }
            }
        }
        /// <summary>
        /// Emits code that attaches slave rows to master rows after loading. When the hierarchy has
        /// a Name, the data column named C plus that name gives, for slave row i, the master
        /// position indexer[i]; if that column is absent, the block does nothing. Without a Name,
        /// every slave goes to the first master, [0].
        /// </summary>
        internal void SetParent_FromSpace_Injection(StringBuilder sb, bool isSingleton)
        {
            if (Hierarchy != null)
            {
                foreach (ModelHierarchy hierarchy in Hierarchy)
                {
                    sb.AppendLine("{");
                    bool useIndexer = !string.IsNullOrEmpty(hierarchy.Name);
                    if (useIndexer)
                    {
                        sb.Append("int columnIndex = dataSpace.ConvertNameToIndex(\"C").Append(hierarchy.Name).AppendLine("\");");
                        sb.AppendLine("if (columnIndex >= 0) {");
                        sb.AppendLine("int[] indexer = dataSpace.Columns[columnIndex].integerData;");
                    }
                    // A singleton slave skips the loop and is attached once.
                    if (!hierarchy.IsSlaveSingleton)
                    {
                        sb.Append("for (int i = 0; i < this.").Append(hierarchy.SlaveSpace).AppendLine(".Count; i++)");
                    }
                    sb.AppendLine("{");
                    // isSingleton describes the master: a single master object is null-checked and
                    // not indexed.
                    if (isSingleton)
                    {
                        sb.Append("if (this.").Append(hierarchy.MasterSpace).Append(" != null) ");
                    }
                    sb.Append("this.").Append(hierarchy.MasterSpace);
                    if (!isSingleton)
                    {
                        sb.Append(useIndexer ? "[indexer[i]]" : "[0]");
                    }
                    sb.Append(".").Append(hierarchy.SlaveSpacePath).Append(hierarchy.SlaveSpaceName);
                    // A single relation assigns the slave and replaces any earlier one; otherwise
                    // the slave is added to the master's list.
                    sb.Append(hierarchy.IsSingleRelation ? " = " : ".Add( ");
                    sb.Append("this.").Append(hierarchy.SlaveSpace);
                    if (!hierarchy.IsSlaveSingleton)
                    {
                        sb.AppendLine("[i]");
                    }
                    sb.Append(hierarchy.IsSingleRelation ? ";" : ");");
                    sb.AppendLine("}");
                    if (useIndexer)
                    {
                        sb.AppendLine("}");
                    }
                    sb.AppendLine("}");
                }
            }
            if (Subtypes != null)
            {
                foreach (ModelSubtype node in Subtypes.Values)
                {
                    node.SetParent_FromSpace_Injection(sb, isSingleton);
                }
            }
        }
        /// <summary>
        /// Emits code that links slaves to masters again from object fields instead of data
        /// columns. Each slave that is not null goes to the single master, or else to the first
        /// master whose every link has MasterField equal to SlaveField.
        /// </summary>
        internal void RebuildHierarchy_Injection(StringBuilder sb, bool isSingleton, ModelDirectionEnum direction)
        {
            if (Hierarchy != null)
            {
                foreach (ModelHierarchy hierarchy in Hierarchy)
                {
                    sb.AppendLine("{");
                    if (hierarchy.IsSlaveSingleton)
                    {
                        sb.Append(direction).Append(hierarchy.SlaveSpace).Append(" xQaSlave = this.").Append(hierarchy.SlaveSpace).AppendLine(";");
                    }
                    else
                    {
                        sb.Append("foreach (").Append(direction).Append(hierarchy.SlaveSpace).Append(" xQaSlave in this.").Append(hierarchy.SlaveSpace).AppendLine(")");
                    }
                    sb.AppendLine("if (xQaSlave != null) {");
                    if (isSingleton)
                    {
                        sb.Append("if (this.").Append(hierarchy.MasterSpace).Append("!= null)");
                        sb.Append(" this.").Append(hierarchy.MasterSpace).Append(".").Append(hierarchy.SlaveSpacePath).Append(hierarchy.SlaveSpaceName);
                        sb.Append(hierarchy.IsSingleRelation ? " = " : ".Add").AppendLine("(xQaSlave);");
                    }
                    else
                    {
                        int n;
                        sb.Append("    foreach (").Append(direction).Append(hierarchy.MasterSpace).Append(" xQaMaster in this.").Append(hierarchy.MasterSpace).AppendLine(")");
                        sb.Append("    if (");
                        n = 0;
                        foreach (ModelHierarchyLink link in hierarchy.Links)
                        {
                            if (n++ > 0)
                            {
                                sb.Append(" && ");
                            }
                            sb.Append("(xQaMaster.").Append(link.MasterField).Append(" == xQaSlave.").Append(link.SlaveField).Append(")");
                        }
                        // With no links the condition becomes true, so every slave joins the first
                        // master in the list.
                        if (n == 0)
                        {
                            sb.Append("true");
                        }
                        sb.Append(") { xQaMaster.").Append(hierarchy.SlaveSpacePath).Append(hierarchy.SlaveSpaceName);
                        // break stops at the first matching master, so a slave is attached at most
                        // once.
                        sb.Append(hierarchy.IsSingleRelation ? " = " : ".Add").AppendLine("(xQaSlave); break; }");
                    }
                    // Closes the null check and the block opened for this hierarchy.
                    sb.AppendLine("}}");
                }
            }
            if (Subtypes != null)
            {
                foreach (ModelSubtype node in Subtypes.Values)
                {
                    node.RebuildHierarchy_Injection(sb, isSingleton, direction);
                }
            }
        }

        /// <summary>
        /// Writes a contract property that forwards to the child of the same name on the space
        /// property; prefix Order and Name Address give an InOrderAddress property named Address
        /// that reads Order.Address.
        /// </summary>
        internal void FlatProperty(StringBuilder sb, ModelDirectionEnum direction, string prefix)
        {
            sb.Append("public ").Append(direction).Append(prefix).Append(Name).Append(' ').AppendLine(Name).AppendLine("{");
            sb.Append("  get { return ").Append(prefix).Append('.').Append(Name).AppendLine("; }");
            sb.Append("  set { ").Append(prefix).Append('.').Append(Name).AppendLine(" = value; }");
            sb.AppendLine("}");
        }
        /// <summary>
        /// Collects the checks of every field, nested ones included, into a new builder; an empty
        /// result tells ModelSpace to emit nothing.
        /// </summary>
        internal StringBuilder CheckRequiredInjection()
        {
            StringBuilder sb = new StringBuilder();

            foreach (ModelColumn column in Fields())
            {
                column.CheckRequiredInjection(sb);
            }
            return sb;
        }

        /// <summary>
        /// Writes property entries at the given level: columns through ModelColumn, children as a
        /// $ref to their own schema, and hierarchies as a $ref or an array of $ref. The returned
        /// required list covers only this node's own columns, and the caller writes the required:
        /// key before it.
        /// </summary>
        internal string CreateYAMLContent(StringBuilder sb, int level, ModelDirectionEnum direction, string prefix)
        {
            foreach (ModelColumn mc in Columns)
            {
                mc.CreateYAML(sb, level, direction);
            }
            if (Subtypes != null)
            {
                foreach (ModelSubtype node in Subtypes.Values)
                {
                    sb.Append(' ', level * 2).Append(node.Name).AppendLine(":");
                    sb.Append(' ', level * 2 + 2).Append("$ref: '#/components/schemas/").Append(direction).Append(prefix).Append(node.Name).AppendLine("'");
                }
            }
            if (Hierarchy != null)
            {
                foreach (ModelHierarchy link in Hierarchy)
                {
                    sb.Append(' ', level * 2).Append(link.SlaveSpaceName).AppendLine(":");
                    if (!link.IsSingleRelation)
                    {
                        sb.Append(' ', level * 2 + 2).AppendLine("type: array");
                        sb.Append(' ', level * 2 + 2).AppendLine("items:");
                    }
                    // A single relation puts $ref directly under the property; a list puts it
                    // under items:, two spaces deeper.
                    sb.Append(' ', level * 2 + (link.IsSingleRelation ? 2 : 4)).Append("$ref: '#/components/schemas/").Append(direction).Append(link.SlaveSpace).AppendLine("'");
                }
            }
            StringBuilder required = new StringBuilder();
            foreach (ModelColumn mc in Columns)
            {
                if (mc.IsRequired)
                {
                    required.Append(' ', level * 2).Append("- ").AppendLine(mc.Name);
                }
            }
            return required.ToString();
        }

        /// <summary>
        /// Writes one schema per child at the same level as the parent's schema, then recurses, so
        /// nested groups appear as sibling schemas whose names match the $ref targets from
        /// CreateYAMLContent.
        /// </summary>
        internal void CreateYAML(StringBuilder sb, int level, ModelDirectionEnum direction, string prefix)
        {
            if (Subtypes != null)
            {
                foreach (ModelSubtype node in Subtypes.Values)
                {
                    sb.Append(' ', level * 2).Append(direction).Append(prefix).Append(node.Name).AppendLine(":");
                    sb.Append(' ', level * 2 + 2).AppendLine("properties:");
                    string required = node.CreateYAMLContent(sb, level + 2, direction, prefix + node.Name);
                    if (required.Length > 0)
                    {
                        sb.Append(' ', level * 2 + 2).AppendLine("required:");
                        sb.Append(required);
                    }
                    sb.AppendLine();
                    node.CreateYAML(sb, level, direction, prefix + node.Name);
                }
            }
        }
    }
}
