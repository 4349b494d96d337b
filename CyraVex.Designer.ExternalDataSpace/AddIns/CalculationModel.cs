using System.Collections.Generic;
using System.Text.RegularExpressions;
using CyraVex.Document.Template.ExternalDataSpace;

namespace CyraVex.Designer.ExternalDataSpace.AddIns
{
	/// <summary>What one field's formulas read and which fields read it (ids of fields).</summary>
	internal class CalculationElement
	{
		/// <summary>Fields this field's formula, initial value and final block read.</summary>
		internal readonly Dictionary<int, bool> Use = new Dictionary<int, bool>();
		/// <summary>Fields whose formulas read this field.</summary>
		internal readonly Dictionary<int, bool> IsUsed = new Dictionary<int, bool>();
	}

	/// <summary>
	/// The calculation links of a data space's fields, read from the column tokens "[C&lt;id&gt;]"
	/// of their formulas.
	/// </summary>
	internal class CalculationModel
	{
		static readonly Regex COLUMN = new Regex(@"\[C(\d+)\]");
		readonly Dictionary<int, CalculationElement> elements = new Dictionary<int, CalculationElement>();
		CyraVex.Document.Template.ExternalDataSpace.ExternalDataSpace document;

		/// <summary>The field's element; with create, made when the field has none.</summary>
		internal CalculationElement GetElement(int id, bool create)
		{
			CalculationElement element;
			if (!elements.TryGetValue(id, out element) && create)
				elements.Add(id, element = new CalculationElement());
			return element;
		}

		/// <summary>Reads the links of every field of the document again.</summary>
		internal void Recalculate(CyraVex.Document.Template.ExternalDataSpace.ExternalDataSpace document)
		{
			this.document = document;
			elements.Clear();
			foreach (ExternalSpace space in document.Spaces)
				Collect(space.Fields);
		}

		void Collect(ExternalFieldCollection fields)
		{
			if (fields == null)
				return;
			foreach (ExternalField field in fields)
			{
				foreach (Match match in COLUMN.Matches(field.Formula + " " + field.InitBlock + " " + field.FinalBlock))
				{
					int used = int.Parse(match.Groups[1].Value);
					GetElement(field.Id, true).Use[used] = true;
					GetElement(used, true).IsUsed[field.Id] = true;
				}
				Collect(field.Fields);
			}
		}

		/// <summary>The formula with each column token written as the field's name.</summary>
		internal string DecompileToString(string formula)
		{
			if (string.IsNullOrEmpty(formula))
				return string.Empty;
			return COLUMN.Replace(formula, match =>
			{
				ExternalElement element = document != null ? document.Find(int.Parse(match.Groups[1].Value)) : null;
				return element != null ? "[" + element + "]" : match.Value;
			});
		}
	}

	/// <summary>The links of one field: fields it points to (To) and fields pointing to it (From), by space.</summary>
	internal class ReferenceModel
	{
		internal readonly Dictionary<int, int> To = new Dictionary<int, int>();
		internal readonly Dictionary<int, int> From = new Dictionary<int, int>();
	}
}

namespace CyraVex.Designer.ExternalDataSpace
{
	using CyraVex.Designer.ExternalDataSpace.AddIns;

	/// <summary>The link fields of the designer's measure spaces, kept per field id.</summary>
	internal class ReferenceManager
	{
		internal readonly Dictionary<int, ReferenceModel> References = new Dictionary<int, ReferenceModel>();

		/// <summary>Forgets the links the slave space made.</summary>
		internal void ResetSpace(int slaveSpaceId)
		{
			foreach (ReferenceModel model in References.Values)
			{
				model.To.Remove(slaveSpaceId);
				model.From.Remove(slaveSpaceId);
			}
		}

		/// <summary>Records that the field links to another field through the slave space's link (to: the field is the slave's).</summary>
		internal void AddReference(int fieldId, int slaveSpaceId, int otherFieldId, bool to)
		{
			ReferenceModel model;
			if (!References.TryGetValue(fieldId, out model))
				References.Add(fieldId, model = new ReferenceModel());
			(to ? model.To : model.From)[slaveSpaceId] = otherFieldId;
		}
	}
}
