using System;
using System.Reflection;
using CyraVex.Document.Template.RDLReport;
using CyraVex.Resources;

namespace CyraVex.Designer.RDLReport
{
    /// <summary>
    /// Zestaw metod pomocniczych
    /// </summary>
    static class Utils
    {
        /// <summary>
        /// Zwraca określony tekst wyliczeniowy trybu dopasowania
        /// </summary>
        /// <param name="sizing">Enum trybu dopasowania</param>
        /// <returns>tekst trybu dopasowania w języku lokalnym</returns>
        public static string GetSizingEnumText(SizingEnum sizing)
        {
            // The resource key is "SizingEnum." followed by the enum member name, so renaming a
            // member needs a matching resource entry in this assembly.
            return Text.GetLocal(Assembly.GetExecutingAssembly(), "SizingEnum." + sizing.ToString());
        }
    }
}
