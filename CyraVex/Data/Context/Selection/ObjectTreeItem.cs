/*
 * A rich tree node wrapping an object, labeled with the object's ToString result unless the object
 * is null. The Added flag switches the node's text brush to red when set and back to null when
 * cleared.
 */
#region Using Directives

using System;
using System.Drawing;

using DalnoVo.Controls;

using CyraVex.Objects;

#endregion

namespace CyraVex.Data.Context.Selection
{
	class ObjectTreeItem : RichTreeItem
	{
		#region Variables

		private CyraVexObject object_;
		private bool added;

		#endregion

		#region Properties

		public CyraVexObject Object
		{
			get { return object_; }
		}

		public bool Added
		{
			get { return added; }
			set
			{
				added = value;

				if (value)
				{
					this.ForeBrush = Brushes.Red;
				}
				else
				{
					// Clearing resets the brush to null rather than restoring any brush set
					// earlier.
					this.ForeBrush = null;
				}
			}
		}

		#endregion

		#region Construction

		public ObjectTreeItem(CyraVexObject object_)
		{
			this.object_ = object_;

			if (object_ != null)
			{
				this.Text = object_.ToString();
			}
		}

		#endregion
	}
}
