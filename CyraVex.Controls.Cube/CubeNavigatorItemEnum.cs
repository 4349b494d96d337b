/*
 * Internal enum listing three item kinds: dimension, condition and row filters.
 */
namespace CyraVex.Controls.Cube
{
    internal enum CubeNavigatorItemEnum
    {
        DimensionFilter,
        ConditionFilter,
        RowFilter
    }
}
