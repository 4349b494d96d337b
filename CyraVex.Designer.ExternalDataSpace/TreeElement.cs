/*
 * A tree item that keeps a reference to an external element in Link and starts expanded.
 */
using DalnoVo.Controls;
using CyraVex.Document.Template.ExternalDataSpace;

namespace CyraVex.Designer.ExternalDataSpace
{
    internal class TreeElement : TreeItem
    {
	    #region Fields (1) 

        public ExternalElement Link;

	    #endregion Fields 

	    #region Constructors (1) 

        public TreeElement(ExternalElement element)
			: base()
        {
            // Every new item starts expanded, whatever element it links.
            this.Expanded = true;
            this.Link = element;
        }

	    #endregion Constructors 
    }
}
