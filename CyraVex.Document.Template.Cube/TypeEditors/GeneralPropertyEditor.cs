using System;
using System.ComponentModel;
using System.Drawing.Design;

namespace CyraVex.Document.Template.Cube.TypeEditors
{
    /// <summary>
    /// The "..." button of a CubeTemplate property: it asks the template to raise
    /// DocumentPropertyChanged with the property's name, so whoever shows the template (the cube
    /// layout) runs its own dialog for it, then hands back the property's new value.
    /// </summary>
    public class GeneralPropertyEditor : UITypeEditor
    {
        public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context)
        {
            return UITypeEditorEditStyle.Modal;
        }

        public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
        {
            CubeTemplate template = (CubeTemplate)context.Instance;
            template.DoGeneralPropertyEditor(context.PropertyDescriptor.Name);
            return context.PropertyDescriptor.GetValue(template);
        }
    }
}
