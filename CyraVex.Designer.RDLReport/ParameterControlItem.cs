/*
 * Bundles a report parameter with its label and input control so the three can be stored and
 * passed around together.
 */
using System.Windows.Forms;

using CyraVex.Document.Template.RDLReport;

namespace CyraVex.Designer.RDLReport
{
	public class ParameterControlItem
	{
		public Label Label;
		public Control Control;
		public ReportParameter Parameter;

		public ParameterControlItem(Label label, Control control, ReportParameter parameter)
		{
			Label = label;
			Control = control;
			Parameter = parameter;
		}
	}
}
