using System;

namespace CyraVex.Designer.Controls.Undo
{
	/// <summary>
	/// 배열 변경 항목
	/// </summary>
	public class ArrayChangeUndoItemStep : UndoItemStep
	{
		private object item;
		private int index;
		private object value;

		/// <summary>
		/// 대상
		/// </summary>
		public object Item
		{
			get
			{
				return item;
			}
		}

		/// <summary>
		/// 순서
		/// </summary>
		public int Index
		{
			get
			{
				return index;
			}
		}

		/// <summary>
		/// 값
		/// </summary>
		public object Value
		{
			get
			{
				return value;
			}
			set
			{
				this.value = value;
			}
		}

		/// <summary>
		/// 대상/순서/값을 설정할 수 있게 만들어줌
		/// </summary>
		/// <param name="item">대상</param>
		/// <param name="index">순서</param>
		/// <param name="value">값</param>
		public ArrayChangeUndoItemStep(object item, int index, object value)
		{
			this.item = item;
			this.index = index;
			// Holds the value to write back on the next Undo or Redo.
			this.value = value;
		}

		/// <summary>
		/// 처리하기
		/// </summary>
		public override void Undo()
		{
			((Array)item).SetValue(value, index);
		}

		/// <summary>
		/// Undo 함수를 호출해서 처리함
		/// </summary>
		public override void Redo()
		{
			// Both directions write the stored value back, so Redo restores whatever Undo wrote
			// unless Value is updated in between.
			Undo();
		}
	}
}
