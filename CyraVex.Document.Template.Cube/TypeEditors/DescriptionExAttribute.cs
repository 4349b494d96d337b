using System;
using System.ComponentModel;
using System.Reflection;

using CyraVex.Resources;

namespace CyraVex.Document.Template.Cube.TypeEditors
{
    /// <summary>
    /// A property description read from the string table under the given key.
    /// </summary>
    [AttributeUsage(AttributeTargets.Property)]
    internal class DescriptionExAttribute : DescriptionAttribute
    {
        public DescriptionExAttribute(string key)
            : base(key)
        {
        }

        public override string Description
        {
            get { return Text.GetLocal(Assembly.GetExecutingAssembly(), DescriptionValue); }
        }
    }
}
