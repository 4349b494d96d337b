/*
 * Hosts WizardPage controls, shows one at a time and drives four buttons laid out in a 48-pixel
 * band at the bottom. Back and Next call Show with the neighbouring index. Show makes only that
 * page visible, resets Back and Next, tells the page which direction it was reached from, and lets
 * UpdateFinish adjust Finish and Next. Finish and Cancel raise their own hooks first, then close
 * the form that contains the control.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;

namespace DalnoVo.Controls.Wizard
{
    /// <summary>
    /// Steps through its Pages in order with Back, Next, Finish and Cancel buttons along the
    /// bottom. Finish closes the owning form with DialogResult.OK (after WizardFinish, when set);
    /// Cancel raises CloseFromCancel and, unless cancelled, closes it with DialogResult.Cancel.
    /// </summary>
    public class Wizard : UserControl
    {
        public class PageCollection : List<WizardPage>
        {
        }

        const int BUTTON_BAND = 48;
        readonly PageCollection pages = new PageCollection();
        readonly Button btnBack = new Button(), btnNext = new Button(), btnFinish = new Button(), btnCancel = new Button();
        /// <summary>
        /// -1 until the first page is shown, and Page returns null for it.
        /// </summary>
        int current = -1;

        public event CancelEventHandler CloseFromCancel;

        /// <summary>Called on Finish before the form closes.</summary>
        public EventHandler WizardFinish { get; set; }

        public Wizard()
        {
            Button[] buttons = { btnBack, btnNext, btnFinish, btnCancel };
            for (int i = 0; i < buttons.Length; i++)
            {
                buttons[i].Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
                buttons[i].Size = new System.Drawing.Size(80, 23);
                Controls.Add(buttons[i]);
            }
            // Show ignores indexes outside the page list, so Back on the first page or Next on the
            // last does nothing.
            btnBack.Click += delegate { Show(current - 1, false); };
            btnNext.Click += delegate { Show(current + 1, true); };
            btnFinish.Click += new EventHandler(btnFinish_Click);
            btnCancel.Click += new EventHandler(btnCancel_Click);
            TextBack = "< Back";
            TextNext = "Next >";
            TextFinish = "Finish";
            TextCancel = "Cancel";
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public PageCollection Pages { get { return pages; } }

        public string TextBack { get { return btnBack.Text; } set { btnBack.Text = value; } }
        public string TextNext { get { return btnNext.Text; } set { btnNext.Text = value; } }
        public string TextFinish { get { return btnFinish.Text; } set { btnFinish.Text = value; } }
        public string TextCancel { get { return btnCancel.Text; } set { btnCancel.Text = value; } }

        /// <summary>
        /// Setting NextEnabled also runs UpdateFinish, so Next stays off on the last page whatever
        /// value is set.
        /// </summary>
        public bool NextEnabled { get { return btnNext.Enabled; } set { btnNext.Enabled = value; UpdateFinish(); } }

        public bool BackEnabled { get { return btnBack.Enabled; } set { btnBack.Enabled = value; } }

        public WizardPage Page { get { return current < 0 ? null : pages[current]; } }

        protected override void OnLoad(EventArgs e)
        {
            // The first page is shown before base.OnLoad raises Load, so Load handlers already see
            // Page set. With no pages, nothing is shown.
            Show(0, true);
            base.OnLoad(e);
        }

        protected override void OnLayout(LayoutEventArgs e)
        {
            base.OnLayout(e);
            // The buttons sit 12 pixels into the band, right-aligned: Cancel is 12 pixels from the
            // right edge, with Finish, Next and Back further left. The pages fill the space above
            // the band.
            int y = Height - BUTTON_BAND + 12;
            btnCancel.Location = new System.Drawing.Point(Width - 92, y);
            btnFinish.Location = new System.Drawing.Point(Width - 178, y);
            btnNext.Location = new System.Drawing.Point(Width - 264, y);
            btnBack.Location = new System.Drawing.Point(Width - 346, y);
            foreach (WizardPage page in pages)
            {
                page.Dock = DockStyle.None;
                page.SetBounds(0, 0, Width, Height - BUTTON_BAND);
            }
        }

        void Show(int index, bool forward)
        {
            if (index < 0 || index >= pages.Count)
                return;
            current = index;
            for (int i = 0; i < pages.Count; i++)
                pages[i].Visible = i == index;
            btnBack.Enabled = index > 0;
            // A finish page gets no Next, even if pages follow it.
            btnNext.Enabled = index < pages.Count - 1 && !pages[index].IsFinishPage;
            if (forward) pages[index].OnShowFromNext(); else pages[index].OnShowFromBack();
            UpdateFinish();
        }

        void UpdateFinish()
        {
            WizardPage page = Page;
            // Finish is on for a finish page, a page that asks for it, or the last page. With
            // three pages, index 2 turns Finish on and Next off.
            btnFinish.Enabled = page != null && (page.IsFinishPage || page.IsShowFinishButton || current == pages.Count - 1);
            if (current == pages.Count - 1)
                btnNext.Enabled = false;
        }

        void btnFinish_Click(object sender, EventArgs e)
        {
            // WizardFinish runs before the form closes and cannot stop it.
            if (WizardFinish != null)
                WizardFinish(this, EventArgs.Empty);
            Form form = FindForm();
            if (form != null)
            {
                form.DialogResult = DialogResult.OK;
                form.Close();
            }
        }

        void btnCancel_Click(object sender, EventArgs e)
        {
            CancelEventArgs args = new CancelEventArgs();
            // A CloseFromCancel handler keeps the form open by setting Cancel. Without handlers,
            // the form closes.
            if (CloseFromCancel != null)
                CloseFromCancel(this, args);
            Form form = FindForm();
            // Outside a form, the control only raises the event.
            if (!args.Cancel && form != null)
            {
                form.DialogResult = DialogResult.Cancel;
                form.Close();
            }
        }
    }
}
