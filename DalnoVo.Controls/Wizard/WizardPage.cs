using System;
using System.Windows.Forms;

namespace DalnoVo.Controls.Wizard
{
    /// <summary>
    /// One page of a Wizard. ShowFromNext and ShowFromBack are raised when the page is entered by
    /// Next or by Back.
    /// </summary>
    public class WizardPage : Panel
    {
        /// <summary>The wizard may finish on this page (Finish replaces Next).</summary>
        public bool IsFinishPage { get; set; }

        /// <summary>The Finish button shows beside Next on this page.</summary>
        public bool IsShowFinishButton { get; set; }

        public event EventHandler ShowFromNext;
        public event EventHandler ShowFromBack;

        internal void OnShowFromNext()
        {
            if (ShowFromNext != null) ShowFromNext(this, EventArgs.Empty);
        }

        internal void OnShowFromBack()
        {
            if (ShowFromBack != null) ShowFromBack(this, EventArgs.Empty);
        }
    }
}
