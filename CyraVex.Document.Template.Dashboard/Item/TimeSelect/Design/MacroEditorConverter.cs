using System.ComponentModel;

namespace CyraVex.Document.Template.Dashboard.Item.TimeSelect.Design
{
    /// <summary>
    /// The time macro an external data space is read with, typed as text; an empty text clears
    /// it (null).
    /// </summary>
    public class MacroEditorConverter : StringConverter
    {
        public override object ConvertFrom(ITypeDescriptorContext context, System.Globalization.CultureInfo culture, object value)
        {
            string s = value as string;
            return string.IsNullOrEmpty(s) ? null : s;
        }
    }
}
