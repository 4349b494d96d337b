using System.Collections.Generic;
using System.Windows.Forms;

namespace CyraVex.Designer.Controls.Undo
{
	/// <summary>
	/// One undo entry: its kind and the steps UndoManager replays in order.
	/// </summary>
	public abstract class UndoItem
	{
		public enum BaseType
		{
			Add,
			Remove,
			Custom,
			Event,
			FieldChange,
			PropertyChange
		}

		private List<UndoItemStep> steps = new List<UndoItemStep>();

		public abstract BaseType Type { get; }

		public List<UndoItemStep> Steps
		{
			get { return steps; }
		}

		/// <summary>
		/// Entry for a value changed in the property grid: the changed property's path (dotted for
		/// nested properties) with its old value, for each object the grid shows.
		/// </summary>
		public static UndoItem FromGrid(object[] targets, GridItem changed, object oldValue)
		{
			string name = changed.PropertyDescriptor.Name;
			for (GridItem p = changed.Parent; p != null && p.GridItemType == GridItemType.Property; p = p.Parent)
			{
				name = p.PropertyDescriptor.Name + "." + name;
			}
			PropertyChangeUndoItem item = new PropertyChangeUndoItem();
			foreach (object target in targets)
			{
				item.Add(target, name, oldValue);
			}
			return item;
		}
	}
}
