namespace CyraVex.Controls.Cube
{
    /// <summary>
    /// Public contract for writing a Cube to a named file, returning an int.
    /// </summary>
    public interface ICubeExport
    {
        int Export(Cube cube, string fileName);
    }
}
