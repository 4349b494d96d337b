using System;

namespace CyraVex.Designer.ExternalDataSpace
{
	/// <summary>What the internal data's definition dialog (SourceDefinition) offers.</summary>
	[Flags]
	public enum SourceDefinitionShowOptions
	{
		/// <summary>Fields can be added, removed and typed.</summary>
		EnableEditFields = 1,
		/// <summary>The import menu (schema from a connected source).</summary>
		ImportOptions = 2,
		/// <summary>Import of schema and data.</summary>
		MenuSchemaData = 4,
		/// <summary>Import of data into the existing fields.</summary>
		MenuToSchema = 8,
		/// <summary>The field's dictionary list.</summary>
		Dictionary = 16,
		/// <summary>The data grid.</summary>
		DataPanel = 32,
		All = EnableEditFields | ImportOptions | MenuSchemaData | MenuToSchema | Dictionary | DataPanel,
	}

	/// <summary>Kinds of the error list's rows (its first column): the data space's messages (see HistoryLogTypes) and the designer's own.</summary>
	internal enum ERROR_LIST_STATUS
	{
		/// <summary>Data that does not fit (ids, types).</summary>
		CONNECTION_FIX = -2,
		/// <summary>The model's design (columns, links).</summary>
		DESIGN = -3,
		/// <summary>A source that could not be read.</summary>
		CONNECTION = -4,
		/// <summary>A macro or formula that does not evaluate.</summary>
		MACRO = -5,
		/// <summary>An add-in the document names is not here.</summary>
		MISSING_ADDIN = -6,
	}

	/// <summary>Bits of a structure tree's ExtraFlag: a tree of measure spaces (its menu offers the filter).</summary>
	internal enum Flag
	{
		MEASURE = 1,
	}

	/// <summary>A combo entry that paints its title in its own colour.</summary>
	internal interface IExpandComboColor
	{
		System.Drawing.Brush GetDescriptionColor();
	}
}
