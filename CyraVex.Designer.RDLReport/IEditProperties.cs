namespace CyraVex.Designer.RDLReport
{
	/// <summary>
	/// An element that edits itself in its own dialog (PropertiesEditor).
	/// </summary>
	public interface IEditProperties
	{
		void EditProperties();
	}
}
