/*
 * Edits the date range of one or more VariableDescriptorDesigner instances in a modal
 * DateRangeEditorDialog. The first designer supplies the granularity and the starting range. After
 * OK the edited range is cloned, copied into each other selected designer, and returned.
 */
using System;
using System.ComponentModel;
using System.Drawing.Design;
using System.Windows.Forms;
using CyraVex.Forms;
using CyraVex.Types.Design.Variable;
using CyraVex.Types.Time;

namespace CyraVex.Types.Design.Data
{
	sealed class DateDescriptionEditor : UITypeEditor
	{
		public DateDescriptionEditor()
		{
		}

		public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context)
		{
			return UITypeEditorEditStyle.Modal;
		}

		public override Object EditValue(ITypeDescriptorContext context, IServiceProvider provider, Object value)
		{
			object[] instances = null;
			VariableDescriptorDesigner vdd = null;

			// Multi-select: any component that is not a VariableDescriptorDesigner, or whose
			// granularity is None, returns null. Every one is checked, and the first one is
			// used as the source.
			if (context.Instance is object[])
			{
				instances = context.Instance as object[];
				foreach (object o in instances)
				{
					if (o is VariableDescriptorDesigner == false)
						return null;
					if (((VariableDescriptorDesigner)o).Granularity == Granularity.None)
						return null;
					if (vdd == null)
					{
						vdd = (VariableDescriptorDesigner)o;
						continue;
					}
				}
			}
			else if (context.Instance is VariableDescriptorDesigner)
			{
				// A single designer is used as it is, without the Granularity.None check that the
				// multi-select path applies.
				vdd = (VariableDescriptorDesigner)context.Instance;
			}
			else
			{
				return null;
			}

			DateRangeDescriptor dateRange;

			using (DateRangeEditorDialog drEditor = new DateRangeEditorDialog(vdd.Granularity, vdd.DateDescription))
			{
				if (DialogResult.OK == drEditor.ShowDialog())
				{
					dateRange = (DateRangeDescriptor)drEditor.EditedRange.Clone();
				}
				else
				{
					// On cancel the base editor hands back the value passed in, and no designer is
					// changed.
					dateRange = (DateRangeDescriptor)base.EditValue(context, provider, value);
					return dateRange;
				}
			}

			if (instances != null)
			{
				foreach (VariableDescriptorDesigner o in instances)
				{
					// Each other designer gets its own clone, so no two designers share one range
					// object. The first designer is skipped here because it receives the returned
					// range.
					if (!o.Equals(vdd))
					{
						o.DateDescription = (DateRangeDescriptor)dateRange.Clone();
					}
				}
			}

			return dateRange;
		}
	}
}
