namespace CyraVex.Resources
{
    /// <summary>A window or control that sets its texts from the string table.</summary>
    public interface ILocalizable
    {
        void Localize();
    }
}
