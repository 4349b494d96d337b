/*
 * Generates the C# source of one model's request or response envelope class, and its OpenAPI
 * schema fragment, by appending text to a caller's StringBuilder. CreateClass first emits each
 * space's own class, then the envelope with its properties and constructor, then data-moving
 * methods chosen by direction and flags; each private helper emits one such method. Space class
 * names are built by appending the direction enum, so a space "Client" becomes "InClient" or
 * "OutClient". Spaces must be filled before either generator runs.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Xml.Serialization;

namespace DecisionEngine
{
	public class ModelContract
	{
		private string Name;
		private ModelDirectionEnum Direction;
		public List<ModelSpace> Spaces { get; private set; }

		public ModelContract(string name, ModelDirectionEnum type)
		{
			Name = DecisionLibrary.CorrectName(name);
			Direction = type;
			Spaces = new List<ModelSpace>();
		}

		public void CreateClass(StringBuilder sb, bool allMethods, bool simplifyContract)
		{
			// Envelope type name: for Name "Score" this is "RequestScore" for In and
			// "ResponseScore" for Out; each space class is generated with it too.
			string Type = ((Direction == ModelDirectionEnum.In) ? "Request" : "Response") + Name;
			foreach (ModelSpace space in Spaces)
				space.CreateClass(sb, Type, allMethods, simplifyContract);
			sb .AppendLine("[Serializable]")
				.Append("public class ")
				.Append(Type)
				.AppendLine(" : IEnvelope\n{")
				.AppendLine("public string RequestId { get; set; }");
			// Responses omit an empty RequestId; requests always serialize it.
			if (Direction == ModelDirectionEnum.Out)
				sb.AppendLine("public bool ShouldSerializeRequestId() { return (string.IsNullOrEmpty(RequestId) == false); }");
			// Only the request's TokenId is excluded from XML.
			if (Direction == ModelDirectionEnum.In) sb.AppendLine("[XmlIgnore]");
			sb .AppendLine("public string TokenId { get; set; }")
				.AppendLine("[XmlIgnore] public string TraceId { get; set; }")
				.AppendLine("public bool ShouldSerializeTraceId() { return false; }");
			// Root spaces add their columns directly as envelope properties.
			foreach (ModelSpace space in Spaces)
				if (space.IsRoot) space.FlatProperties(sb);
			foreach (ModelSpace space in Spaces)
				space.CreateProperty(sb, simplifyContract);
			sb.Append("public ").Append(Type).AppendLine("()").AppendLine("{");
			// Multi-row spaces start as empty lists so later Add and foreach never meet null;
			// singletons are created only when root and otherwise stay null.
			foreach (ModelSpace space in Spaces)
				if (!space.IsSingleton)
					sb.Append(space.Name).Append(" = new List<").Append(Direction).Append(space.Name).AppendLine(">();");
				else if (space.IsRoot)
					sb.Append(space.Name).Append(" = new ").Append(Direction).Append(space.Name).AppendLine("();");
			sb.AppendLine("}");
			// Responses get FromSpace, requests or any allMethods contract get ToSpace,
			// RebuildHierarchy needs both Out and allMethods, and ToTable is always emitted.
			if (Direction == ModelDirectionEnum.Out)
				FromSpace(sb);
			if ((Direction == ModelDirectionEnum.In) || allMethods)
				ToSpace(sb);
			if ((Direction == ModelDirectionEnum.Out) && allMethods)
				RebuildHierarchy(sb);
			ToTable(sb);
			if (Direction == ModelDirectionEnum.Out)
			{
				sb.AppendLine("public DiagItem Diagnostics { get; set; }");
				sb.AppendLine("public bool ShouldSerializeDiagnostics() { return (Diagnostics != null); }");
			}
			else
			{
				CheckRequired(sb);
			}
			sb.AppendLine("}");
		}

		/// <summary>
		/// Indents two spaces per level: at level 2 the schema name sits at 4 spaces, "properties:"
		/// at 6, each property at 8.
		/// </summary>
		internal void CreateYAML(StringBuilder sb, int level)
		{
			sb.Append(' ', level * 2).Append(((Direction == ModelDirectionEnum.In) ? "Request" : "Response") + Name).AppendLine(":");
			sb.Append(' ', level * 2 + 2).AppendLine("properties:");
			if (Direction == ModelDirectionEnum.Out)
			{
				sb.Append(' ', level * 2 + 4).AppendLine("TokenId:");
				sb.Append(' ', level * 2 + 6).AppendLine("type: string");
			}
			sb.Append(' ', level * 2 + 4).AppendLine("RequestId:");
			sb.Append(' ', level * 2 + 6).AppendLine("type: string");
			string required = null;
			// A space becomes a property unless Settings bit 8 (request) or 32 (response) is set;
			// root spaces inline their columns and return the required text, others become a $ref
			// wrapped in an array when multi-row.
			foreach (ModelSpace space in Spaces)
				if ((space.Settings & ((Direction == ModelDirectionEnum.In) ? 8 : 32)) == 0)
					if (space.IsRoot)
						required = space.Columns.CreateYAMLContent(sb, level + 2, Direction, space.Name);
					else
					{
						sb.Append(' ', level * 2 + 4).Append(space.Name).AppendLine(":");
						if (!space.IsSingleton)
						{
							sb.Append(' ', level * 2 + 6).AppendLine("type: array");
							sb.Append(' ', level * 2 + 6).AppendLine("items:");
						}
						sb.Append(' ', level * 2 + (space.IsSingleton ? 6 : 8)).Append("$ref: '#/components/schemas/").Append(Direction).Append(space.Name).AppendLine("'");
					}
			if ((required != null) && (required.Length > 0))
				sb.Append(' ', level * 2 + 2).AppendLine("required:").Append(required);
			sb.AppendLine();

			// Bit 4 or 16 is the bit ModelDocument uses to place a measure in the In or Out
			// contract; matching spaces get their own schema.
			foreach (ModelSpace space in Spaces)
				if ((space.Settings & ((Direction == ModelDirectionEnum.In) ? 4 : 16)) != 0)
					space.CreateYAML(sb, level);
		}

		/// <summary>
		/// Each space is written back to dataSpace.Measures at its loaded index; a null measure or
		/// null singleton is skipped.
		/// </summary>
		private void ToSpace(StringBuilder sb)
		{
			sb.AppendLine("public void ToSpace(CyraVex.DataEngine.DataSpace dataSpace, bool loadStructure)")
				.AppendLine("{")
				.AppendLine("CyraVex.DataEngine.MeasureSpace measure;");
			foreach (ModelSpace space in Spaces)
			{
				sb.Append("measure = dataSpace.Measures[").Append(space.Index).AppendLine("];");
				if (space.IsSingleton)
					sb.Append("if ((measure != null) && (").Append(space.Name).Append(" != null)) ").Append(space.Name).AppendLine(".ToSpace(measure);");
				else
					sb.Append("if (measure != null) foreach (").Append(Direction).Append(space.Name).Append(" aZqQx in this.").Append(space.Name).AppendLine(") aZqQx.ToSpace(measure);");
			}
			sb.AppendLine("}");
		}

		/// <summary>
		/// Rows for all spaces are inserted before any parent links are set.
		/// </summary>
		private void FromSpace(StringBuilder sb)
		{
			sb.AppendLine("public void FromSpace(ComputationalNodeBase loger, CyraVex.DataEngine.DataSpace dataSpace)")
				.AppendLine("{")
				.AppendLine("CyraVex.DataEngine.MeasureSpace measure;");
			foreach (ModelSpace space in Spaces)
				space.InsertRowsInjection(sb);
			foreach (ModelSpace space in Spaces)
				space.Columns.SetParent_FromSpace_Injection(sb, space.IsSingleton);
			sb.AppendLine("}");
		}

		/// <summary>
		/// Slot 2 of the shared row gets the space name; items are numbered from 1, so a singleton
		/// is row 1 and a three-item list passes 1, 2, 3.
		/// </summary>
		private void ToTable(StringBuilder sb)
		{
			sb.AppendLine("public void ToTable(System.Data.DataRowCollection rows, object[] row)")
				.AppendLine("{")
				.AppendLine("int xZqInternalRow;");
			foreach (ModelSpace space in Spaces)
			{
				sb.Append("row[").Append(2).Append("] = \"").Append(space.Name).AppendLine("\";");
				sb.AppendLine("xZqInternalRow = 0;");
				if (space.IsSingleton)
					sb.Append("if (").Append(space.Name).Append(" != null) ").Append(space.Name).AppendLine(".ToTable(rows, row, 1);");
				else
					sb.Append("foreach (").Append(Direction).Append(space.Name).Append(" aZqQx in ").Append(space.Name).AppendLine(") aZqQx.ToTable(rows, row, ++xZqInternalRow);");
			}
			sb.AppendLine("}");
		}

		private void RebuildHierarchy(StringBuilder sb)
		{
			sb.AppendLine("public void RebuildHierarchy()")
				.AppendLine("{");
			foreach (ModelSpace space in Spaces)
				space.Columns.RebuildHierarchy_Injection(sb, space.IsSingleton, space.Direction);
			sb.AppendLine("}");
		}

		/// <summary>
		/// Children are linked only when loadStructure is true and Settings bit 8 is clear; the
		/// per-space required checks run in either case.
		/// </summary>
		private void CheckRequired(StringBuilder sb)
		{
			sb.AppendLine("public void CheckRequired(bool loadStructure)")
				.AppendLine("{")
					.AppendLine("if (loadStructure) {");
			foreach (ModelSpace space in Spaces)
				if ((space.Settings & 8) == 0)
				{
					// In the emitted loop X[i] is read before ++i runs, so element 0 gets index 1
					// and the argument also advances the loop.
					if (space.IsSingleton)
						sb.Append("if (").Append(space.Name).Append(" != null) ").Append(space.Name).AppendLine(".SetChildren(this, 1);");
					else
						sb.Append("for (int i = 0; i < ").Append(space.Name).Append(".Count; ) ").Append(space.Name).AppendLine("[i].SetChildren(this, ++i);");
				}
			sb .AppendLine("}");
			foreach (ModelSpace space in Spaces)
				space.CheckRequiredInjection(sb);
			sb.AppendLine("}");
		}
	}
}
