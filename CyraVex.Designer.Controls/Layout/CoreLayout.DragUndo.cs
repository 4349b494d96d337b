/*
 * Records one element moved by a z-order command, with its index before the move (UndoIndex) and
 * after it (RedoIndex); the undo and redo callbacks move the element to whichever index applies.
 */
#region Using directives

using System.Windows.Forms;

#endregion

namespace CyraVex.Designer.Controls.Layout
{
	public partial class CoreLayout
	{
		internal class ArrayItemTrack
		{
			private IElement item;
			private int undoIndex;
			private int redoIndex;

			public IElement Item
			{
				get { return this.item; }
			}

			public int UndoIndex
			{
				get { return this.undoIndex; }
			}

			public int RedoIndex
			{
				get { return this.redoIndex; }
			}

			public ArrayItemTrack(IElement item, int undoIndex, int redoIndex)
			{
				this.item = item;
				this.undoIndex = undoIndex;
				this.redoIndex = redoIndex;
			}
		}
	}
}
