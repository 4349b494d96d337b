using System;

namespace CyraVex.Designer.Controls.Undo
{
	/// <summary>
	/// 추가/제거 항목
	/// </summary>
	public class AddRemoveUndoItem : UndoItem
	{
		/// <summary>
		/// Holds Add or Remove, fixed by the subclass constructor.
		/// </summary>
		private BaseType type;

		/// <summary>
		/// 기본 형식
		/// </summary>
		public override BaseType Type
		{
			get
			{
				return type;
			}
		}

		/// <summary>
		/// 내부용 / 기본 형식을 받아서 세팅할 수 있게 만들어줌
		/// </summary>
		/// <param name="type"></param>
		internal AddRemoveUndoItem(BaseType type)
		{
			this.type = type;
		}

		/// <summary>
		/// 추가하는 함수
		/// </summary>
		/// <param name="source">출발</param>
		/// <param name="item">항목</param>
		/// <param name="index">순서</param>
		public void Add(object source, object item, object index)
		{
			// Only records what changed; these steps do nothing on Undo or Redo, so UndoManager's
			// StateChanged job (ToAdd/ToRemove) is the only way the change gets applied.
			Steps.Add(new AddRemoveUndoItemStep(source, item, index));
		}
	}

	/// <summary>
	/// 추가/제거 항목
	/// </summary>
	public class AddRemoveUndoItemStep : UndoItemStep
	{
		private object source;
		private object item;
		private object index;

		/// <summary>
		/// 출발
		/// </summary>
		public object Source
		{
			get
			{
				return source;
			}
		}

		/// <summary>
		/// 대상항목
		/// </summary>
		public object Item
		{
			get
			{
				return item;
			}
		}

		/// <summary>
		/// 위치
		/// </summary>
		public object Index
		{
			get
			{
				return index;
			}
		}

		/// <summary>
		/// 객체/항목/위치를 모두 세팅해줌
		/// </summary>
		/// <param name="source">출발</param>
		/// <param name="item">항목</param>
		/// <param name="index">위치</param>
		public AddRemoveUndoItemStep(object source, object item, object index)
		{
			// Source, item and index are stored untyped; listeners handling StateChanged have to
			// cast them.
			this.source = source;
			this.item = item;
			this.index = index;
		}

		/// <summary>
		/// 처리하지 않음
		/// </summary>
		public override void Undo()
		{
			//do nothing
		}

		/// <summary>
		/// 처리하지 않음
		/// </summary>
		public override void Redo()
		{
			//do nothing
		}
	}
}
