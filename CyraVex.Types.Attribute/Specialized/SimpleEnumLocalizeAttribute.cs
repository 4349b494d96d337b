/*
 * Attaches a resource key to an enum member; the localize converter and the flag editor resolve it
 * to get that member's display text.
 */
namespace CyraVex.Types.Attribute.Specialized
{
    #region Header

    using System;

    #endregion Header

    public class SimpleEnumLocalizeAttribute : System.Attribute
    {
        private String key;

        public String Key
        {
            get { return key; }
            set { key = value; }
        }

        /// <summary>ctor</summary>
        public SimpleEnumLocalizeAttribute(String key)
        {
            this.key = key;
        }
    }
}
