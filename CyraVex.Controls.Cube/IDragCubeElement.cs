/*
 * Internal contract exposing integer element lists, the selected ones, cube columns and a Refresh
 * method.
 */
namespace CyraVex.Controls.Cube
{
    using System.Collections.Generic;

    internal interface IDragCubeElement
    {
        List<int> ListElements { get; }

        List<int> SelectedElements { get; }

        List<CubeColumn> CubeColumns { get; }

        void Refresh();
    }
}
