/*
 * Holds the starting state of a matrix cell resize: cell type, two indices, and start position and
 * size, initialized to None and zero.
 */
namespace CyraVex.Designer.RDLReport.Element
{
	public class MatrixCellResizeClass
	{
		public MatrixCellTypeEnum CellType;
		public int Idx1;
		public int Idx2;
		public int StartX;
		public int StartY;
		public int StartHeight;
		public int StartWidth;

		public MatrixCellResizeClass()
		{
			CellType = MatrixCellTypeEnum.None;
			StartX = 0;
			StartY = 0;
			StartWidth = 0;
			StartHeight = 0;
		}
	}
}
