/*
 * Abstract base for columns that add a reference string to what BaseColumn keeps. Outside the
 * assembly the reference can be read but is set only through the constructor or the internal
 * setter, and it is hidden from property grids.
 */
using System.ComponentModel;
using System.Xml.Schema;
using System.Xml.Serialization;

namespace CyraVex.Document.Template.DataSpace
{
    public abstract class ReferenceBaseColumn : BaseColumn
	{
        #region --- Members ---

        protected const int TYPE_REFERENCE =                      0;

        internal const string XML_ATTR_REFERENCE =                "Ref";

        protected string reference;

        #endregion

		#region --- Constructors ---

        /// <summary>
        /// This leaves name, text and reference null for the caller to fill in later.
        /// </summary>
        internal ReferenceBaseColumn(SpaceDef container)
            : base(container, null, null)
        {
        }
        
        internal ReferenceBaseColumn(SpaceDef container, string name, string text, string reference)
            : base(container, name, text)
        {
            this.reference = reference;
        }

		#endregion

		#region --- Properties ---

        [Browsable(false)]
        public string Reference
        {
            get { return reference;  }

            internal set { reference = value; }
        }
        
        #endregion
    }
}
