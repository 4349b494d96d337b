/*
 * Describes the contracts a grid editor works through. The model supplies column count, headers,
 * editor types, per-column comparisons, the identity column and new rows. Each row element reads,
 * writes and reports attributes for its data by column index.
 */
#define OWN_GRID_COMPARE
using System;
using System.ComponentModel;
using System.Windows.Forms;


using DalnoVo.Controls.Grid;

namespace CyraVex.Forms.GridEditor
{
	[Flags]
	public enum EditAttributesFlags
	{
		None = 0, ReadOnly = 1
	};


	public interface IEditDataElement
	{
		object GetData(int columnIndex);
		/// <summary>
		/// The bool result tells the caller whether the value was accepted.
		/// </summary>
		bool SetData(object value, int columnIndex);
		EditAttributesFlags GetAttributes(int columnIndex);
		bool CanDelete { get; }

		IValueEditor GetEditor(int columnIndex);
	}

	public interface IEditDataModel
	{
		int ColumnCount { get; }
		Type GetEditorType(int columnIndex);
		string GetColumnText(int columnIndex);
		int GetIdentityColumnIndex();
		IEditDataElement Create();

		/// <summary>
		/// Returns the comparison used to order rows by the given column.
		/// </summary>
		Comparison<IEditDataElement> GetComparison(int columnIndex);
    } // end interface IEditDataModel
}
