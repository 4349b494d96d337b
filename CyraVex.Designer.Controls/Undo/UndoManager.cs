using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace CyraVex.Designer.Controls.Undo
{
	/// <summary>
	/// ToolStripButton 등록에 따른 Undo/Redo 동작 형태 매니저
	/// </summary>
	public class UndoManager
	{
		/// <summary>
		/// Undo Item 추가
		/// </summary>
		/// <param name="item">항목</param>
		public delegate void AddUndoItemDelegate(UndoItem item);

		/// <summary>
		/// 상태
		/// </summary>
		public event AddUndoItemDelegate AddUndoItem;

		/// <summary>
		/// Undo 상태 변경시의 이벤트
		/// </summary>
		/// <param name="sender">송신</param>
		/// <param name="args">인수</param>
		public delegate void OnStateChanged(object sender, UndoEventArgs args);

		/// <summary>
		/// 상태 변경
		/// </summary>
		public event OnStateChanged StateChanged;

		private ToolStripButton bUndo;
		private ToolStripButton bRedo;

		private List<UndoItem> items;
		/// <summary>
		/// Index of the last applied item; -1 means nothing is left to undo.
		/// </summary>
		private int index;

		/// <summary>
		/// 초기화 처리
		/// </summary>
		public UndoManager()
		{
			items = new List<UndoItem>();
			index = -1;
		}

		/// <summary>
		/// 모두 지우기
		/// </summary>
		public void Clear()
		{
			lock (items)
			{
				// Index is not reset here, so after Clear it can point past the end; Undo's range
				// check then does nothing, while the next AddItem resets it.
				items.Clear();
			}
		}

		/// <summary>
		/// Undo Steps에 하나의 데이터를 기록, 현재 위치 이후의 항목은 제거함
		/// </summary>
		/// <param name="item">항목</param>
		public void AddItem(UndoItem item)
		{
			lock (items)
			{
				// Adding after an undo discards the redo tail. With 5 items and index 2, items 3
				// and 4 are removed.
				if (0 < items.Count && items.Count - 1 != index)
				{
					items.RemoveRange(index + 1, items.Count - (index + 1));
				}

				items.Add(item);
				index = items.Count - 1;
				// RegisterUndo and RegisterRedo have to be called before the first AddItem,
				// because the buttons are used without a null check.
				bUndo.Enabled = true;
				bRedo.Enabled = index + 1 < items.Count;
			}

			// Raised outside the lock, so handlers may call back into this manager.
			if (AddUndoItem != null)
			{
				AddUndoItem(item);
			}
		}

		/// <summary>
		/// Undo 구현
		/// </summary>
		public void Undo()
		{
			lock (items)
			{
				if (-1 < index && index < items.Count)
				{
					UndoItem item = items[index];

					// Steps run in reverse insertion order.
					for (int i = item.Steps.Count - 1; i >= 0; --i)
					{
						item.Steps[i].Undo();
					}

					--index;
					bUndo.Enabled = -1 < index;
					bRedo.Enabled = index + 1 < items.Count;

					if (StateChanged != null)
					{
						UndoJob job;

						// Undoing an Add asks listeners to remove the item, and undoing a Remove
						// asks them to add it back.
						switch (item.Type)
						{
							case UndoItem.BaseType.Add: job = UndoJob.ToRemove; break;
							case UndoItem.BaseType.Remove: job = UndoJob.ToAdd; break;
							default: job = UndoJob.None; break;
						}

						// Raised while the lock is held; the lock is re-entrant on the same
						// thread.
						StateChanged(this, new UndoEventArgs(item, UndoType.Undo, job));
					}
				}
			}
		}

		/// <summary>
		/// Redo 구현
		/// </summary>
		public void Redo()
		{
			lock (items)
			{
				// The first check is always true once index is at least -1; only the upper bound
				// matters.
				if (-1 < index + 1 && index + 1 < items.Count)
				{
					UndoItem item = items[index + 1];

					for (int i = 0; i < item.Steps.Count; ++i)
					{
						item.Steps[i].Redo();
					}

					++index;
					bUndo.Enabled = -1 < index;
					bRedo.Enabled = index + 1 < items.Count;

					if (StateChanged != null)
					{
						UndoJob job;

						switch (item.Type)
						{
							// Redo repeats the original action: Add stays ToAdd and Remove stays
							// ToRemove.
							case UndoItem.BaseType.Add: job = UndoJob.ToAdd; break;
							case UndoItem.BaseType.Remove: job = UndoJob.ToRemove; break;
							default: job = UndoJob.None; break;
						}

						StateChanged(this, new UndoEventArgs(item, UndoType.Redo, job));
					}
				}
			}
		}

		/// <summary>
		/// Undo 처리함
		/// </summary>
		/// <param name="b">버튼</param>
		public void RegisterUndo(ToolStripButton b)
		{
			// Both buttons share one handler, which tells them apart by sender; registering the
			// same button twice adds a second Click handler.
			b.Click += new EventHandler(b_Click);
			bUndo = b;
			bUndo.Enabled = -1 < index;
		}

		/// <summary>
		/// Redo 처리함
		/// </summary>
		/// <param name="b">버튼</param>
		public void RegisterRedo(ToolStripButton b)
		{
			b.Click += new EventHandler(b_Click);
			bRedo = b;
			bRedo.Enabled = index + 1 < items.Count;
		}

		private void b_Click(object sender, EventArgs e)
		{
			if (sender == bUndo)
			{
				this.Undo();
			}
			else if (sender == bRedo)
			{
				this.Redo();
			}
		}

		/// <summary>
		/// Undo Job 형태
		/// </summary>
		public enum UndoJob
		{
			/// <summary>
			/// None
			/// </summary>
			None,

			/// <summary>
			/// ToAdd
			/// </summary>
			ToAdd,

			/// <summary>
			/// ToRemove
			/// </summary>
			ToRemove
		}

		/// <summary>
		/// Undo Type
		/// </summary>
		public enum UndoType
		{
			/// <summary>
			/// Undo
			/// </summary>
			Undo,

			/// <summary>
			/// Redo
			/// </summary>
			Redo
		}

		/// <summary>
		/// Undo 속성
		/// </summary>
		public class UndoEventArgs : EventArgs
		{
			private UndoItem item;
			private UndoType type;
			private UndoJob job;

			/// <summary>
			/// 대상
			/// </summary>
			public UndoItem Item
			{
				get
				{
					return item;
				}
			}

			/// <summary>
			/// Undo Type
			/// </summary>
			public UndoType Type
			{
				get
				{
					return type;
				}
			}

			/// <summary>
			/// Job 형태
			/// </summary>
			public UndoJob Job
			{
				get
				{
					return job;
				}
			}

			internal UndoEventArgs(UndoItem item, UndoType type, UndoJob job)
			{
				this.item = item;
				this.type = type;
				this.job = job;
			}
		}
	}
}
