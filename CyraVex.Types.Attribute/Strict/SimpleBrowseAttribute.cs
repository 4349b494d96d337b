namespace CyraVex.Types.Attribute.Strict
{
    #region Header

    using System;

    #endregion Header

    /// <summary>Declares a request to show or hide a member on the property grid.</summary>
    [AttributeUsage(AttributeTargets.Property)]
    public class SimpleBrowseAttribute : System.Attribute
    {
        /// <summary>
        /// Default false means the property is hidden unless the attribute passes true.
        /// </summary>
        private Boolean browse = false;

        /// <summary>Gets a boolean value to display or hide this property.</summary>
        public Boolean Browse { get { return browse; } }

        /// <summary>ctor</summary>
        public SimpleBrowseAttribute(Boolean browse)
        {
            this.browse = browse;
        }
    }
}
