namespace CyraVex.Explorer.PlugIn
{
    using System;

    /// <summary>
	/// provides a general global interface between how Layouts and Loopbacks work
	/// </summary>
    public class LayoutClosingArgs : EventArgs
    {
        /// <summary>
        /// Defaults to false, so closing proceeds unless some handler sets Abort.
        /// </summary>
        bool abort;

        /// <summary>
        /// if set to true, operation is cancelled
        /// </summary>
        public bool Abort
        {
            get { return abort; }
            set { abort = value; }
        }	
    }
}
