/*
 * A tree node wrapping a group, labeled with the group's name; a null group leaves Text unset
 * while Group returns null, and the group cannot be replaced after construction.
 */
#region Using Directives


using DalnoVo.Controls;

using CyraVex.Objects;

#endregion

namespace CyraVex.Data.Context.Selection
{
	class GroupTreeItem : TreeItem
	{
		#region Variables

		private CyraVexGroup group;

		#endregion

		#region Properties

		public CyraVexGroup Group
		{
			get { return group; }
		}

		#endregion

		#region Construction

		public GroupTreeItem(CyraVexGroup group)
		{
			this.group = group;

			if (group != null)
			{
				this.Text = group.Name;
			}
		}

		#endregion
	}
}
