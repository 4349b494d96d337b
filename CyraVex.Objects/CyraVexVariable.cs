/*
 * Holds one variable record: its type with typed field definitions, its group assignments, and a
 * flags value that mixes language bits with audit flags. GetVariables loads every variable through
 * the connection-specific DbVariable and returns null when Load reports a nonzero result. The
 * GetAudit helpers build field descriptors for the audit columns. CloneTo deep-copies the nested
 * type and each group, so a copy shares no lists with its source. CyraVexVariableData passes data
 * requests straight to the database-specific DbVariableData.
 */
using System;
using System.Collections.Generic;

using CyraVex.Types.Data;
using CyraVex.Objects.DB;
using CyraVex.Client;
using CyraVex.Types.Time;

namespace CyraVex.Objects
{
	public class CyraVexVariable : ICloneable 
	{
		private int id = 0;
		private string idStr;
		private int parentId = 0;
		private string name;
		private string rTFDescription;
		public int Id { get { return id; } set { id = value; } }
		public string IdStr { get { return idStr; } set { idStr = value; } }
		public int ParentId { get { return parentId; } set { parentId = value; } }
		public string Name { get { return name; } set { name = value; } }
		public string RTFDescription { get { return rTFDescription; } set { rTFDescription = value; } }
		public VariableType Type { get { return type; } set { type = value; } }
		private CyraVex.Types.Time.Granularity granularity;
		public CyraVex.Types.Time.Granularity Granularity { get { return granularity; } set { granularity = value; } }
		private AttribLang language;
		public AttribLang Language { get { return language; } set { language = value; } }
		public List<VariableGroup> Groups { get { return groups; } set { groups = value; } }
		/// <summary>
		/// Starts as a new VariableType whose Id is 0, so IsFolder is false for a fresh instance;
		/// the null branch in CloneTo applies only after a caller sets Type to null.
		/// </summary>
		private VariableType type = new VariableType();
		/// <summary>
		/// Starts empty, so Clone's fresh destination ends up holding exactly the source's groups.
		/// </summary>
		private List<VariableGroup> groups = new List<VariableGroup>();

		/// <summary>
		/// Type must be non-null here; true only when the type Id equals FOLDER (1).
		/// </summary>
		public bool IsFolder
		{
			get { return this.type.Id == VariableType.FOLDER; }
		}

		/// <summary>
		/// Each name is used as both IdStr and Name of the matching audit field descriptor.
		/// </summary>
		public const string COLUMN_AUDIT_USER = "UPD_AUDIT_USER";
		public const string COLUMN_AUDIT_DATE = "UPD_AUDIT_DATE";

		/// <summary>
		/// Assigns a variable to a group within a dimension; Clone copies every field one by one,
		/// and all of them are ints or strings.
		/// </summary>
		public class VariableGroup : ICloneable
		{
			private int variableId;
			private int dimensionId;
			private int groupId;
			private string groupIdStr;
			public int VariableId { get { return variableId; } set { variableId = value; } }
			public int DimensionId { get { return dimensionId; } set { dimensionId = value; } }
			public int GroupId { get { return groupId; } set { groupId = value; } }
			public string GroupIdStr { get { return groupIdStr; } set { groupIdStr = value; } }

			public object Clone()
			{
					return new VariableGroup() { variableId = variableId, dimensionId = dimensionId, groupId = groupId, groupIdStr = groupIdStr };
			}
		}

		/// <summary>
		/// Clone gives the copy its own list of cloned fields, and a null list stays null.
		/// </summary>
		public class VariableType : ICloneable
		{
			public const int FOLDER = 1;
			
			private int id;
			private string idStr;
			private string name;
			public int Id { get { return id; } set { id = value; } }
			public string IdStr { get { return idStr; } set { idStr = value; } }
			public string Name { get { return name; } set { name = value; } }
			public List<VariableTypeField> Fields { get { return fields; } set { fields = value; } }
			private List<VariableTypeField> fields = new List<VariableTypeField>();

			public object Clone()
			{
				VariableType clone = new VariableType();
				clone.id = id;
				clone.idStr = idStr;
				clone.name = name;

				// clone.fields is already a new empty list, so each cloned field is added to it
				// and none is shared with the source.
				if (fields != null)
					foreach (VariableTypeField v in fields)
						clone.fields.Add((VariableTypeField)v.Clone());
				else
					clone.fields = null;

				return clone;
			}
		}

		public class VariableTypeField : ICloneable 
		{
			private int id;
			private string idStr;
			private int variableTypeId;
			private string name;
			private CyraVex.Types.Data.DbType type;
			private int length;
			private int prec;
			private bool nullable;
			private string description;
			private string outputFormat;
			public int Id { get { return id; } set { id = value; } }
			public string IdStr { get { return idStr; } set { idStr = value; } }
			public int VariableTypeId { get { return variableTypeId; } set { variableTypeId = value; } }
			public string Name { get { return name; } set { name = value; } }
			public CyraVex.Types.Data.DbType Type { get { return type; } set { type = value; } }
			public int Length { get { return length; } set { length = value; } }
			public int Prec { get { return prec; } set { prec = value; } }
			public bool Nullable { get { return nullable; } set { nullable = value; } }
			public string Description { get { return description; } set { description = value; } }
			public string OutputFormat { get { return outputFormat; } set { outputFormat = value; } }

			public object Clone()
			{
				return new VariableTypeField()
					{
						id = this.id,
						idStr = this.idStr,
						variableTypeId = this.variableTypeId,
						name = this.name,
						type = this.type,
						length = this.length,
						prec = this.prec,
						nullable = this.nullable,
						description = this.description,
						outputFormat = this.outputFormat
					};
			}
		}

		/// <summary>
		/// Language bits sit low and audit flags high, so one value can hold both: English |
		/// AuditUserFlag = 0x10004.
		/// </summary>
		[Flags]
		public enum AttribLang
		{
			None = 0,
			Polski = 0x01,
			Deutsch = 0x02,
			English = 0x04,
			AuditUserFlag = 0x10000,
			AuditDateFlag = 0x20000
		}

		public bool IsUserAuditable
		{
			get
			{
				// Masks out all other bits: Language 0x30001 & 0x10000 gives 0x10000, so this
				// returns true; with 0x00001 it returns false.
				return (this.Language & AttribLang.AuditUserFlag) == AttribLang.AuditUserFlag;
			}
		}

		public bool IsDateAuditable
		{
			get
			{
				return (this.Language & AttribLang.AuditDateFlag) == AttribLang.AuditDateFlag;
			}
		}

		/// <summary>
		/// A nonzero Load result gives null rather than a partly filled list, so callers must check
		/// for null.
		/// </summary>
		public static List<CyraVexVariable> GetVariables(CyraVexConnection connection)
		{
			List<CyraVexVariable> variables = new List<CyraVexVariable>();
            if (DbVariable.CreateInstance(connection).Load(variables) != 0)
				return null;
			return variables;
		}

		/// <summary>
		/// Only IdStr, Name, Nullable and Type are set; Id, Length and Prec stay 0.
		/// </summary>
		public static VariableTypeField GetAuditUserTypeField()
		{
			return new VariableTypeField()
			{
				IdStr = COLUMN_AUDIT_USER,
				Name = COLUMN_AUDIT_USER,
				Nullable = true,
				Type = DbType.String
			};
		}

		public static VariableTypeField GetAuditDateTypeField()
		{
			return new VariableTypeField()
			{
				IdStr = COLUMN_AUDIT_DATE,
				Name = COLUMN_AUDIT_DATE,
				Nullable = true,
				Type = DbType.DateTime
			};
		}

		/// <summary>
		/// Returns null when Name has not been set.
		/// </summary>
		public override string ToString()
		{
			return Name;
		}

		/// <summary>
		/// Clone and CloneTo share one copy routine.
		/// </summary>
		public object Clone()
		{
			return CloneTo(new CyraVexVariable());
		}

		/// <summary>
		/// Copies into an existing instance so derived types can reuse the same copying; a
		/// destination that is not an CyraVexVariable is handed back unchanged.
		/// </summary>
		public object CloneTo(object destination)
		{
			CyraVexVariable clone = destination as CyraVexVariable;
			if (null == clone) return destination;

			// Scalars and strings are assigned directly; the type and the groups are cloned below.
			clone.id = this.id;
			clone.idStr = this.idStr;
			clone.parentId = this.parentId;
			clone.name = this.name;
			clone.rTFDescription = this.rTFDescription;

			if (this.type != null)
				clone.type = (VariableType)this.type.Clone();
			else
				clone.type = null;

			clone.granularity = this.granularity;
			clone.language = this.language;

			// Cloned groups are appended to the destination's existing list, not swapped in for
			// it; a null source list sets the destination's list to null.
			if (groups != null)
				foreach (VariableGroup g in groups)
					clone.groups.Add((VariableGroup)g.Clone());
			else
				clone.groups = null;

			return clone;
		}
	}

	/// <summary>
	/// GetData returns null for an unknown id, while GetCleanData throws ArgumentException for one.
	/// </summary>
	public class CyraVexVariableData
	{
		public static System.Data.DataTable GetData(CyraVexConnection connection, string variableIdStr)
		{
			return DbVariableData.CreateInstance(connection).GetData(variableIdStr);
		}

		public static System.Data.DataTable GetCleanData(CyraVexConnection connection, string variableIdStr)
		{
			return DbVariableData.CreateInstance(connection).GetCleanData(variableIdStr);
		}
	}
}
