/*
 * An ObjectTreeItem subtype that adds nothing, so it has the same label and Added coloring; only
 * its type distinguishes it.
 */
#region Using Directives


using DalnoVo.Controls;

using CyraVex.Objects;

#endregion

namespace CyraVex.Data.Context.Selection
{
	class ObjectNegationTreeItem : ObjectTreeItem
	{
		#region Construction

		public ObjectNegationTreeItem(CyraVexObject object_)
			: base(object_)
		{
		}

		#endregion
	}
}
