/*
 * Declares a parameterless, void delegate type nested in the partial TimeControl user control.
 */
using System.Windows.Forms;
using CyraVex.Resources;

namespace CyraVex.Controls.Data
{
    public partial class TimeControl : UserControl, ILocalizable
    {
        #region Declarations

        /// <summary>
        /// Handlers receive no sender or arguments, unlike the standard EventHandler pattern.
        /// </summary>
        public delegate void TimeModifiedEvent();

        #endregion
    }
}
