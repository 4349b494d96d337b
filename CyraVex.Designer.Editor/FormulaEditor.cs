using System.ComponentModel;
using System.Drawing.Design;
using CyraVex.Document.Template.DataSpace;

namespace CyraVex.Designer.Editor
{
	/// <summary>
	/// Property grid editor of the data space's formulas: asks whoever shows the data space for
	/// its expression editor dialog (a data column's formula, a measure space's filter, the
	/// template's code), which edits the object itself.
	/// </summary>
	public class FormulaEditor : UITypeEditor
	{
		public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context)
		{
			return UITypeEditorEditStyle.Modal;
		}

		public override object EditValue(ITypeDescriptorContext context, System.IServiceProvider provider, object value)
		{
			DataColumn column = context.Instance as DataColumn;
			MeasureSpaceDef measureSpace = context.Instance as MeasureSpaceDef;
			DataSpaceTemplate dataSpace = context.Instance as DataSpaceTemplate;
			if (column != null)
				column.RequestExpressionEditorDialog(column);
			else if (measureSpace != null)
				measureSpace.RequestExpressionFilterDialog();
			else if (dataSpace != null)
				dataSpace.RequestExpressionEditorDialog(context.PropertyDescriptor.Name);
			return context.PropertyDescriptor.GetValue(context.Instance);
		}
	}
}
