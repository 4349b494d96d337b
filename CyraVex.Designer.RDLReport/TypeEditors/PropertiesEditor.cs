/*
 * Offers a modal "..." button that hands editing to the instance itself. When the grid item
 * implements IEditProperties, it calls EditProperties.
 */
using System;
using System.Drawing.Design;
using CyraVex.Types.Attribute;
using System.ComponentModel;
using System.Windows.Forms;
using CyraVex.Designer.RDLReport.Types;
using CyraVex.Designer.RDLReport.Element;

namespace CyraVex.Designer.RDLReport.TypeEditors
{
    internal class PropertiesEditor : UITypeEditor
    {
        public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context)
        {
            return UITypeEditorEditStyle.Modal;
        }

        public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
        {

            if (context != null && context.Instance != null)
            {
                IEditProperties element = context.Instance as IEditProperties;
                if (element != null)
                {
                    element.EditProperties();
                }
            }
            // The value is not taken from the edit. Any change is made by EditProperties on the
            // instance, and the base call returns the value unchanged.
            return base.EditValue(context, provider, value);
        }
    }
}
