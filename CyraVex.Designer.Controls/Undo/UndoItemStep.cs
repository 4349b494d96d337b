namespace CyraVex.Designer.Controls.Undo
{
	/// <summary>
	/// Undo 항목단계를 처리
	/// </summary>
	public abstract class UndoItemStep
	{
		/// <summary>
		/// Undo 구현
		/// </summary>
		public abstract void Undo();

		/// <summary>
		/// Redo 구현
		/// </summary>
		public abstract void Redo();
	}
}
