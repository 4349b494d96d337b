using System;

namespace CyraVex.Designer.Controls.Undo
{
	/// <summary>
	/// 직접 구현
	/// </summary>
	public class CustomUndoItem : UndoItem
	{
		/// <summary>
		/// 직접 구현
		/// </summary>
		public override BaseType Type
		{
			get
			{
				return BaseType.Custom;
			}
		}

		/// <summary>
		/// 초기화
		/// </summary>
		public CustomUndoItem()
		{
		}

		/// <summary>
		/// 단계 항목을 리스트에 추가함
		/// </summary>
		/// <param name="item">항목</param>
		public void Add(UndoItemStep item)
		{
			// Steps run in insertion order on both Undo and Redo.
			Steps.Add(item);
		}
	}
}
