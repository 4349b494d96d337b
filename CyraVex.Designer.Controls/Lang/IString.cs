/*
 * Contract for any object that supplies a read-only display text.
 */
namespace CyraVex.Designer.Controls.Lang
{
    public interface IString
    {
        string Text { get; }
    }
}
