/*
 * Event arguments carrying a settable Abort flag, which is false by default, so handlers can set
 * it to true.
 */
using System;

namespace CyraVex.Designer.PlugIn
{
    public class LayoutClosingArgs : EventArgs
    {
        private bool abort;
        public bool Abort
        {
            get { return abort; }
            set { abort = value; }
        }
        public LayoutClosingArgs()
        {
        }
    }
}
