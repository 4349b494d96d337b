namespace CyraVex.Types.Attribute.Grid
{
    #region Header

    using System;

    #endregion Header
    
    /// <summary>Declares a request to show or hide a member on the property grid.</summary>
    [AttributeUsage(AttributeTargets.Property)]
    public class SimpleArrayModifyAttribute : System.Attribute
    {
        /// <summary>
        /// Default false means the feature is off unless the attribute passes true.
        /// </summary>
        private Boolean enabled = false;

        /// <summary>Gets a boolean value to display or hide this property.</summary>
        public Boolean Enabled { get { return enabled; } }

        /// <summary>ctor</summary>
        public SimpleArrayModifyAttribute(Boolean enabled)
        {
            this.enabled = enabled;
        }
    }
}
