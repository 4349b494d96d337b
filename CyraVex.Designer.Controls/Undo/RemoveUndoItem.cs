using System.Collections.Generic;

namespace CyraVex.Designer.Controls.Undo
{
	/// <summary>
	/// 추가/제거 항목
	/// </summary>
	public class RemoveUndoItem : AddRemoveUndoItem
	{
		/// <summary>
		/// 초기화
		/// </summary>
		public RemoveUndoItem()
			: base(BaseType.Remove)
		{

		}

		/// <summary>
		/// 설정해주고 Add 처리해줌
		/// </summary>
		/// <param name="source">출발</param>
		/// <param name="item">항목</param>
		/// <param name="index">순서</param>
		public RemoveUndoItem(object source, object item, object index)
			: this()
		{
			// Records one remove step right away.
			Add(source, item, index);
		}
	}
}
