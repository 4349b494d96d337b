/*
 * A tree node whose label is a filter string, with Filter reading that label back; a null or empty
 * filter leaves Text at its inherited value.
 */
#region Using Directives

using System;

using DalnoVo.Controls;

using CyraVex.Objects;

#endregion

namespace CyraVex.Data.Context.Selection
{
	class ObjectFilterTreeItem : TreeItem
	{
		#region Properties

		public string Filter
		{
			get { return this.Text; }
		}

		#endregion

		#region Construction

		public ObjectFilterTreeItem(string filter)
		{
			if (!String.IsNullOrEmpty(filter))
			{
				this.Text = filter;
			}
		}

		#endregion
	}
}
