/*
 * Generates C# source text and a YAML schema fragment for one measure of a data space, treated as
 * an input or output contract. The constructor picks the measure's columns by a flag value (4 for
 * input, 16 for output), reads a description and contract flags from the data space's
 * descriptions, and groups the columns into a ModelSubtype tree by their dotted paths.
 * CreateProperty and CreateClass then write the property on the owning contract and the class
 * itself, whose generated FromSpace, ToSpace and ToTable methods copy values between the object
 * and the measure's column arrays. Each generated array and field loop walks Columns.Fields() in
 * the same order, so positions in the index and props arrays line up.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Data;
using CyraVex.DataEngine;
using CyraVex.Document.Template.ExternalDataSpace;

namespace DecisionEngine
{
    /// <summary>
    /// Name is used as the property name on the owning contract and, after the direction prefix, as
    /// the generated class name; for example direction In and Name Order give the class InOrder.
    /// </summary>
    public class ModelSpace
    {
        /// <summary>
        /// IsSingleton treats the measure as one row when Settings shifted right by
        /// CARDINALITY_SHIFT equals CARDINALITY_ONE_ROW; for example Settings 2048 gives 2048
        /// &gt;&gt; 11 = 1.
        /// </summary>
        private const int CARDINALITY_ONE_ROW = 1;
        private const int CARDINALITY_SHIFT = 11;
        /// <summary>
        /// ENFORCE_ARRAY is used in three roles: as the column flag that selects output columns, as
        /// the ContractSettings bit that turns a singleton into a list, and as the offset added to
        /// the ToTable type code for output spaces.
        /// </summary>
        private const int ENFORCE_ARRAY = 16;

        internal string Name;
        internal int Index;
        /// <summary>
        /// Copied from the measure; apart from the cardinality bits, CreateProperty tests the value
        /// 8 for input or 32 for output to hide the generated property from XML serialization.
        /// </summary>
        internal int Settings;
        internal ModelDirectionEnum Direction;
        internal ModelSubtype Columns;

        internal string Description;
        internal string ContractHierarchyName;
        /// <summary>
        /// Stays 0 when no Flag description exists; the value 1 or 2 marks a root space for input
        /// or output, and 16 forces a list.
        /// </summary>
        internal int ContractSettings;

        public ModelSpace(MeasureSpace measure, int index, ModelDirectionEnum type)
        {
            Name = DecisionLibrary.CorrectName(measure.Text);
            Index = index;
            Direction = type;
            Settings = measure.Settings;

            // Descriptions are looked up by measure.Name, while the generated identifiers come
            // from the corrected measure.Text.
            GetContractSettings(measure.Name, measure.DataSpace.Descriptions);

            // Each ModelColumn keeps i, the column's position in measure.Columns, which later
            // becomes its entry in the generated index array.
            Columns = type == ModelDirectionEnum.In ? GetInputParameters(measure) : GetOutputParameters(measure);
        }

        /// <summary>
        /// Only the first LoadedColumns entries are scanned; a column qualifies for input when its
        /// Flags contains 4. With no such column the result is a root ModelSubtype with no fields.
        /// </summary>
        private ModelSubtype GetInputParameters(MeasureSpace measure)
        {
            ModelSubtype node = new ModelSubtype(string.Empty);
            for (int i = 0; i < measure.LoadedColumns; i++)
            {
                ColumnBase mc = measure.Columns[i];
                if ((mc.Flags & 4) > 0)
                {
                    node.Add(new ModelColumn(measure, mc, i));
                }
            }
            return node;
        }
        private ModelSubtype GetOutputParameters(MeasureSpace measure)
        {
            ModelSubtype node = new ModelSubtype(string.Empty);
            for (int i = 0; i < measure.LoadedColumns; i++)
            {
                ColumnBase mc = measure.Columns[i];
                // A column whose Flags contain both 4 and 16 appears in the input and the output
                // model.
                if ((mc.Flags & ENFORCE_ARRAY) > 0)
                {
                    node.Add(new ModelColumn(measure, mc, i));
                }
            }
            return node;
        }

        /// <summary>
        /// Three descriptions are read: under key, under key plus Tech, and under key plus Flag.
        /// </summary>
        private void GetContractSettings(string key, MultiDescription settings)
        {
            string text = settings.GetDescription(key);
            this.Description = text;
            text = settings.GetDescription(key + "Tech");
            this.ContractHierarchyName = DecisionLibrary.CorrectName(text);
            text = settings.GetDescription(key + "Flag");
            if (!string.IsNullOrEmpty(text))
            {
                // int.Parse throws on non-numeric text or a value outside the Int32 range, so such
                // a flag makes the constructor fail.
                this.ContractSettings = int.Parse(text);
            }
        }
        /// <summary>
        /// ModelSubtype.Add places the hierarchy under the subtype named by its SlaveSpacePath, or
        /// at the top level when the path is empty.
        /// </summary>
        internal void AddHierarchy(ModelHierarchy hierarchy)
        {
            Columns.Add(hierarchy);
        }

        /// <summary>
        /// Emits the members the owning contract class needs for this space: the property, its
        /// ShouldSerialize method, which XmlSerializer consults by naming convention, and a static
        /// array of measure column positions.
        /// </summary>
        internal void CreateProperty(StringBuilder sb, bool simplifyContract)
        {
            if (simplifyContract)
            {
                sb.AppendLine("[XmlElement]");
            }

            // A root space is always treated as simplified, so its property gets [XmlIgnore] and
            // its ShouldSerialize method returns false.
            bool simplify = ((this.Settings & (Direction == ModelDirectionEnum.In ? 8 : 32)) > 0);
            if (IsRoot) simplify = true;

            if (simplify)
            {
                sb.AppendLine("[XmlIgnore]");
            }
            if (IsSingleton)
            {
                // A singleton becomes one object property that is serialized only when it is not
                // null; for example In and Order give "public InOrder Order { get; set; }".
                sb.Append("public ").Append(Direction).Append(Name).Append(" ").Append(Name).AppendLine(" { get; set; }");
                sb.Append("public bool ShouldSerialize")
                    .Append(Name).Append("() { return (")
                    .AppendLine(simplify ? "false); }" : Name + " != null); }");
            }
            else
            {
                // Otherwise the property is a list, and ShouldSerialize returns a constant instead
                // of testing the list.
                sb.Append("public List<").Append(this.Direction).Append(Name).Append("> ").Append(this.Name).AppendLine(" { get; set; }");
                sb.Append("public bool ShouldSerialize").Append(Name).Append("() { return ").AppendLine(simplify ? "false; }" : "true; }");
            }
            // The array lists each field's measure column position in Fields() order; fields at
            // positions 3 and 7 give "{3,7}". The generated FromSpace reads the array by the same
            // position, so the two orders must match.
            sb.Append("private static int[] index").Append(Name).Append(" = new int[] {");
            int n = 0;
            foreach (ModelColumn mc in Columns.Fields())
            {
                if (n++ > 0)
                {
                    sb.Append(",");
                }
                sb.Append(mc.Index);
            }
            sb.AppendLine("};");
        }
        /// <summary>
        /// Writes the nested subtype classes first, then the space's own class. Input classes
        /// always get ToSpace; output classes get it only when allMethods is set.
        /// </summary>
        internal void CreateClass(StringBuilder sb, string contractName, bool allMethods, bool simplifyContract)
        {
            Columns.CreateSubtypeClasses(sb, Direction, Name, simplifyContract);

            sb.AppendLine("[Serializable]");
            sb.Append("public class ").Append(Direction).AppendLine(Name);
            sb.AppendLine("{");

            // props holds path plus name for each field in Fields() order, so props[k] names the
            // same column as index{Name}[k]; ToTableByType relies on this.
            sb.Append("private static string[] props").Append(" = new string[] {");
            int n = 0;
            foreach (ModelColumn mc in Columns.Fields())
            {
                if (n++ > 0)
                {
                    sb.Append(",");
                }
                sb.Append('"').Append(mc.Path).Append(mc.Name).Append('"');
            }
            sb.AppendLine("};");

            sb.AppendLine("public static string[] Props { get { return props; } }");
            // xRowId is set by the generated SetChildren and by the rows built in
            // InsertRowsInjection, which numbers them from 1.
            sb.AppendLine("internal int xRowId;");

            Columns.CreateSubtypeComponentsInjection(sb, Direction, Name, simplifyContract);
            Columns.CreateConstructor(sb, Direction, Name);
            SetChildren(sb, contractName);
            FromSpace(sb);
            if ((Direction == ModelDirectionEnum.In) | allMethods)
            {
                ToSpace(sb);
            }
            ToTable(sb);

            sb.AppendLine("}");
        }

        /// <summary>
        /// The generated SetChildren stores the row id, then runs the hierarchy assignments
        /// gathered from every subtype level.
        /// </summary>
        private void SetChildren(StringBuilder sb, string contractName)
        {
            sb.AppendLine();
            sb.Append("internal void SetChildren(").Append(contractName).AppendLine(" main, int id)");
            sb.AppendLine("{");

            sb.AppendLine("xRowId = id;");
            Columns.AssignValuesInjection(sb);

            sb.AppendLine("}");
        }

        private void ToSpace(StringBuilder sb)
        {
            sb.AppendLine();
            sb.AppendLine("public void ToSpace(CyraVex.DataEngine.MeasureSpace measure)");
            sb.AppendLine("{");
            // The target row comes from DecisionCompositeBase.GetDataRow, so the generated method
            // writes a single row of the measure.
            sb.AppendLine("int row = DecisionCompositeBase.GetDataRow(measure);");
            sb.AppendLine("CyraVex.DataEngine.ColumnBase[] mc = measure.Columns;");

            // ifField is 0 for input, so the mask test is always zero and every input field is
            // guarded by ShouldSerialize; an output field whose Settings contain 32 is guarded by
            // HasValue instead, except the field named schemeId.
            int ifField = Direction == ModelDirectionEnum.In ? 0 : 32;

            foreach (ModelColumn mc in Columns.Fields())
            {
                sb.Append("if (this.").Append(mc.Path).Append((mc.Settings & ifField) == 0 || mc.Name == "schemeId" ? "ShouldSerialize" : "HasValue").Append(mc.Name).Append("()) ");
                switch (mc.DataType)
                {
                    case ColumnBase.ExternalTypeEnum.String:
                        {
                            sb.Append("mc[").Append(mc.Index).Append("].stringData[row]");
                            // ArrayType 0 means a plain string; other array types are joined into
                            // one string by arrayConvert.ToString before they are stored.
                            if ((int)mc.ArrayType == 0)
                            {
                                sb.Append(" = this.").Append(mc.Path).Append(mc.Name);
                            }
                            else
                            {
                                sb.Append(" = CyraVex.DataEngine.arrayConvert.ToString(this.").Append(mc.Path).Append(mc.Name).Append(")");
                            }
                        }
                        break;
                    case ColumnBase.ExternalTypeEnum.Decimal:
                        sb.Append("mc[").Append(mc.Index).Append("].decimalData[row]").Append(" = this.").Append(mc.Path).Append(mc.Name);
                        break;
                    case ColumnBase.ExternalTypeEnum.Double:
                        // Boolean properties stored in a double column are written as 1 or 0.
                        sb.Append("mc[").Append(mc.Index).Append("].doubleData[row]").Append(" = this.").Append(mc.Path).Append(mc.Name).Append(mc.IsBoolean ? " ? 1 : 0" : string.Empty);
                        break;
                    case ColumnBase.ExternalTypeEnum.Date:
                        // Date columns have no storage of their own and write into doubleData.
                        sb.Append("mc[").Append(mc.Index).Append("].doubleData[row]").Append(" = this.").Append(mc.Path).Append(mc.Name).Append(".ToOADate() - 2");
                        break;
                    case ColumnBase.ExternalTypeEnum.Boolean:
                        break;
                }
                sb.AppendLine(";");
            }

            sb.AppendLine("}");
        }
        /// <summary>
        /// The generated FromSpace reads one row through a ContainerLibrary. Each field is read
        /// with index[i], where i counts fields in Fields() order, so callers pass the index{Name}
        /// array written by CreateProperty, as InsertRowsInjection does.
        /// </summary>
        private void FromSpace(StringBuilder sb)
        {
            sb.AppendLine();
            sb.AppendLine("public void FromSpace(ComputationalNodeBase loger, CyraVex.DataEngine.MeasureSpace measure, int[] index, int row)");
            sb.AppendLine("{");
            sb.AppendLine("ContainerLibrary xCl = new ContainerLibrary(loger, measure, row);");
            int i = 0;
            foreach (ModelColumn mc in Columns.Fields())
            {
                sb.Append("this.").Append(mc.Path).Append(mc.Name).Append(" = xCl.");
                switch (mc.DataType)
                {
                    case ColumnBase.ExternalTypeEnum.String:
                        {
                            if ((int)mc.ArrayType == 0)
                            {
                                sb.Append("GetString(");
                            }
                            else
                            {
                                // Array columns call a getter named after the array type; an
                                // ArrayType printed as X gives GetArrayXs(.
                                sb.Append("GetArray").Append(mc.ArrayType).Append("s(");
                            }
                            break;
                        }
                    case ColumnBase.ExternalTypeEnum.Decimal:
                        sb.Append("GetDecimal(");
                        break;
                    case ColumnBase.ExternalTypeEnum.Double:
                        // Boolean properties kept in double columns are read with GetBoolean,
                        // which matches the 1 or 0 written by ToSpace.
                        if (mc.IsBoolean)
                        {
                            sb.Append("GetBoolean(");
                        }
                        else
                        {
                            sb.Append("GetDouble(");
                        }
                        break;
                    case ColumnBase.ExternalTypeEnum.Date:
                        sb.Append("GetDate(");
                        break;
                    case ColumnBase.ExternalTypeEnum.Boolean:
                        break;
                }
                sb.Append("index[").Append(i++).AppendLine("]);");
            }
            sb.AppendLine("}");
        }

        /// <summary>
        /// The generated ToTable fills a shared object[] row buffer: slot 1 gets the row number,
        /// then each type pass sets slots 4 to 6 and passes the buffer to the ContractBase send
        /// helpers. Only Double, Date and String columns are handled by the three passes.
        /// </summary>
        private void ToTable(StringBuilder sb)
        {
            sb.AppendLine();
            sb.AppendLine("internal void ToTable(System.Data.DataRowCollection rows, object[] row, int rowNbr)");
            sb.AppendLine("{");
            sb.Append("row[").Append(1).AppendLine("] = rowNbr;");
            ToTableByType(sb, ColumnBase.ExternalTypeEnum.Double);
            ToTableByType(sb, ColumnBase.ExternalTypeEnum.Date);
            ToTableByType(sb, ColumnBase.ExternalTypeEnum.String);
            sb.AppendLine("}");
        }
        private void ToTableByType(StringBuilder sb, ColumnBase.ExternalTypeEnum type)
        {
            bool first = true;
            // index counts every field, whether it matches the type or not, so props[index] names
            // the same field as in the props array.
            int index = 0;
            int ifField = Direction == ModelDirectionEnum.In ? 0 : 32;

            foreach (ModelColumn mc in Columns.Fields())
            {
                if (mc.DataType == type)
                {
                    // Before the first field of this type, slot 4 receives a type code of 3 for
                    // Double, 2 for Date or 1 for String, plus 16 for output, so an output Date
                    // pass writes 18; slots 5 and 6 are cleared. A type with no fields writes
                    // nothing.
                    if (first) { sb.Append("row[").Append(4).Append("] = ").Append((type == ColumnBase.ExternalTypeEnum.Date ? 2 : type == ColumnBase.ExternalTypeEnum.String ? 1 : 3) + (Direction == ModelDirectionEnum.In ? 0 : ENFORCE_ARRAY)).AppendLine(";"); sb.Append("row[").Append(5).AppendLine("] = null;"); sb.Append("row[").Append(6).AppendLine("] = null;"); first = false; }
                    sb.Append("if (this.").Append(mc.Path).Append((mc.Settings & ifField) == 0 || mc.Name == "schemeId" ? "ShouldSerialize" : "HasValue").Append(mc.Name).Append("()) ");
                    switch (mc.DataType)
                    {
                        case ColumnBase.ExternalTypeEnum.String:
                            sb.Append("ContractBase.SendText(rows, row, ");
                            if ((int)mc.ArrayType == 0)
                            {
                                sb.Append("this.").Append(mc.Path).Append(mc.Name).Append(", props[").Append(index).AppendLine("]);");
                            }
                            else
                            {
                                sb.Append("CyraVex.DataEngine.arrayConvert.ToString(this.").Append(mc.Path).Append(mc.Name).Append("), props[").Append(index).AppendLine("]);");
                            }
                            break;
                        case ColumnBase.ExternalTypeEnum.Date:
                            sb.Append("ContractBase.SendDate(rows, row, this.").Append(mc.Path).Append(mc.Name).Append(", props[").Append(index).AppendLine("]);");
                            break;
                        default:
                            sb.Append("ContractBase.SendNumber(rows, row, this.").Append(mc.Path).Append(mc.Name).Append(mc.IsBoolean ? " ? 1 : 0" : string.Empty).Append(", props[").Append(index).AppendLine("]);");
                            break;
                    }
                }
                index++;
            }
        }

        /// <summary>
        /// Emits code that runs only when dataSpace.Measures[Index] is not null. It builds one
        /// Out{Name} object per loaded row, fills it with FromSpace using index{Name}, and stores
        /// it on the contract. The class name is always prefixed with Out.
        /// </summary>
        internal void InsertRowsInjection(StringBuilder sb)
        {
            sb.Append("if ((measure = dataSpace.Measures[")
                .Append(Index)
                .AppendLine("]) != null) {");
            sb.AppendLine("for (int i = 0; i < measure.LoadedRows; i++)");
            sb.AppendLine("{");

            sb.Append("Out").Append(Name).Append(" row = new Out").Append(Name).AppendLine("() { xRowId = i + 1 };");
            sb.Append("row.FromSpace(loger, measure, index")
                .Append(Name)
                .AppendLine(", i);");

            // For a singleton each row overwrites the property, so with several rows the last one
            // remains; otherwise rows are appended in measure order.
            sb.Append("this.")
                .Append(Name)
                .AppendLine(IsSingleton ? " = row;" : ".Add(row);");

            sb.AppendLine("}");
            sb.AppendLine("}");
        }

        /// <summary>
        /// Writes this space's schema, named by Direction plus Name and indented two spaces per
        /// level, then the schemas of its subtypes. A root space writes no schema of its own, but
        /// its subtypes are still written.
        /// </summary>
        internal void CreateYAML(StringBuilder sb, int level)
        {
            if (!IsRoot)
            {
                sb.Append(' ', level * 2).Append(Direction).Append(Name).AppendLine(":");
                if (!string.IsNullOrEmpty(Description))
                {
                    sb.Append(' ', level * 2 + 2).Append("description: ").AppendLine(Description);
                }

                // This is the same test as Columns.IsUsed; a space with no fields, subtypes or
                // hierarchies is described as a bare object.
                if (Columns.Columns.Count > 0 || Columns.Subtypes != null || Columns.Hierarchy != null)
                {
                    sb.Append(' ', level * 2 + 2).AppendLine("properties:");
                    string required = Columns.CreateYAMLContent(sb, level + 2, Direction, Name);
                    if (required.Length > 0)
                    {
                        // The required lines come back already indented at (level + 2) * 2 spaces,
                        // two deeper than the required: key.
                        sb.Append(' ', level * 2 + 2).AppendLine("required:").Append(required);
                    }
                }
                else
                {
                    sb.Append(' ', level * 2 + 2).AppendLine("type: object");
                }
                sb.AppendLine();
            }
            Columns.CreateYAML(sb, level, Direction, Name);
        }

        /// <summary>
        /// A nonzero LegacyContract makes every space a list. Otherwise Settings &gt;&gt; 11 must
        /// equal exactly 1, so any higher bit also fails: 2048 gives a singleton, while 6144 gives
        /// 3 and a list. The value 16 in ContractSettings forces a list regardless.
        /// </summary>
        internal bool IsSingleton
        {
            get
            {
                if (DecisionLibrary.LegacyContract != 0)
                {
                    return false;
                }
                return ((Settings >> CARDINALITY_SHIFT) == CARDINALITY_ONE_ROW && (this.ContractSettings & ENFORCE_ARRAY) == 0);
            }
        }
        /// <summary>
        /// A root must be a singleton and have ContractSettings 1 for input or 2 for output;
        /// ContractSettings 3 makes the space root in either direction.
        /// </summary>
        internal bool IsRoot
        {
            get
            {
                return (IsSingleton & (this.ContractSettings & (this.Direction == ModelDirectionEnum.In ? 1 : 2)) > 0);
            }
        }

        /// <summary>
        /// Writes forwarding members for the top-level columns and the first-level subtypes only;
        /// deeper subtypes and hierarchies get none.
        /// </summary>
        internal void FlatProperties(StringBuilder sb)
        {
            foreach (ModelColumn mc in Columns.Columns)
            {
                mc.FlatProperty(sb, Name);
            }
            if (Columns.Subtypes != null)
            {
                foreach (ModelSubtype mcSubtype in Columns.Subtypes.Values)
                {
                    mcSubtype.FlatProperty(sb, Direction, Name);
                }
            }
        }

        /// <summary>
        /// The per-field checks refer to a local named xXspace: a singleton binds it once inside a
        /// block, and a list loops over every element. Nothing is emitted when no field produces a
        /// check.
        /// </summary>
        internal void CheckRequiredInjection(StringBuilder sb)
        {
            StringBuilder sb2 = Columns.CheckRequiredInjection();
            if (sb2.Length > 0)
            {
                if (IsSingleton)
                {
                    sb.AppendLine("{").Append(Direction).Append(Name).Append(" xXspace = ").Append(Name).AppendLine(";");
                }
                else
                {
                    sb.Append("foreach (").Append(Direction).Append(Name).Append(" xXspace in ").Append(Name).AppendLine(") { ");
                }
                sb.Append(sb2);
                sb.AppendLine("}");
            }
        }

        /// <summary>
        /// Unlike IsSingleton, this masks the shifted value to two bits and ignores the contract
        /// flags and LegacyContract; 10240 &gt;&gt; 11 is 5, which masks to 1, so it counts as
        /// single.
        /// </summary>
        internal static bool IsSingleInstance(ExternalSpace space)
        {
            return ((space.UnifiedSettings >> ModelSpace.CARDINALITY_SHIFT) & 3) == CARDINALITY_ONE_ROW;
        }
    }
}
