/*
 * Gives the number of low bits a long flag property uses; the long flag converter masks with it,
 * and the editor lists that many bit rows.
 */
namespace CyraVex.Types.Attribute.Specialized
{
    #region Header

    using System;

    #endregion Header

    [AttributeUsage(AttributeTargets.Property)]
    public class SimpleLongFlagAttribute : System.Attribute
    {
        private Int32 length;

        public Int32 Length
        {
            get { return length; }
            set { length = value; }
        }

        /// <summary>ctor</summary>
        public SimpleLongFlagAttribute(Int32 length)
        {
            this.length = length;
        }
    }
}
