/*
 * Exposes the box's current layout as an ILayout: reading casts the base value with as, which
 * gives null when the stored control is not an ILayout, and writing hands the value on as a
 * Control.
 */
using System.Windows.Forms;
using System.Drawing.Design;
using System.ComponentModel.Design;

using CyraVex.Designer.Controls;
using CyraVex.Designer.Controls.Layout;
using CyraVex.Designer.PlugIn;
using CyraVex.Designer.Controls.Layout.Box;

namespace CyraVex.Designer.Shared.Layout.Box
{
    public class DefaultBox : CoreBox, IBox
    {
        public ILayout CurrentLayout
        {
            get
            {
                return base.CurrentLayout as ILayout;
            }
            set
            {
                // A value that is not a Control reaches SetCurrentLayout as null.
                SetCurrentLayout( value as Control );
            }
        }
    }
}
