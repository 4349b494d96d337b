/*
 * Adapters letting objects provide a property target or a combo entry's text and icon.
 */
using System.Drawing;

namespace CyraVex.Designer.Controls.Property
{
    public interface ISimplePropertyObject
    {
        object PropertyObject { get; }
    }

    public interface ISimplePropertyComboItem
    {
        string ToComboString();

        Image ToComboIcon();
    }
}
