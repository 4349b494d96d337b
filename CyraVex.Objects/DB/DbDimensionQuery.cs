/*
 * Holds the SQL text that reads dimension ids and names.
 */
namespace CyraVex.Objects.DB
{
	internal abstract class DbDimensionQuery
	{
		internal virtual string SelectDimensions {
			get { return "SELECT Id, Name FROM Dimension"; }
		}
	}
}
