namespace CyraVex.Designer.Controls.Undo
{
	/// <summary>
	/// 추가 항목
	/// </summary>
	public class AddUndoItem : AddRemoveUndoItem
	{
		/// <summary>
		/// 초기화
		/// </summary>
		public AddUndoItem() : base(BaseType.Add)
		{

		}

		/// <summary>
		/// 설정해주고 Add 처리해줌
		/// </summary>
		/// <param name="source">촐발</param>
		/// <param name="item">항목</param>
		/// <param name="index">순서</param>
		public AddUndoItem(object source, object item, object index) : this()
		{
			// Records one add step right away; more can be added through Add.
			Add(source, item, index);
		}
	}
}
