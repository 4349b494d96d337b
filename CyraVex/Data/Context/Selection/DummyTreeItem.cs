/*
 * A TreeItem that adds no data or behavior; only its type sets it apart from other tree items.
 */
#region Using Directives


using DalnoVo.Controls;

using CyraVex.Objects;

#endregion

namespace CyraVex.Data.Context.Selection
{
	class DummyTreeItem : TreeItem
	{
		#region Construction

		public DummyTreeItem()
		{
		}

		#endregion
	}
}
