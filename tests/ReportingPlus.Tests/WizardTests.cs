/*
 * Drives a Wizard inside a modal form by clicking its buttons from the form's Shown handler, then
 * checks the dialog result. FindButton searches only the wizard's direct child controls for a
 * button by its caption, so it depends on the exact caption texts and returns null when none
 * matches.
 */
using System.Windows.Forms;
using DalnoVo.Controls.Wizard;
using Xunit;

namespace ReportingPlus.Tests
{
    public class WizardTests
    {
        static Button FindButton(Control wizard, string text)
        {
            foreach (Control c in wizard.Controls)
                if (c is Button && c.Text == text)
                    return (Button)c;
            return null;
        }

        [Fact]
        public void NextEntersTheFollowingPageAndFinishClosesTheFormWithOk()
        {
            using (Form form = new Form())
            {
                Wizard wizard = new Wizard();
                WizardPage first = new WizardPage(), last = new WizardPage();
                wizard.Controls.Add(first);
                wizard.Controls.Add(last);
                // Each page is both added as a child control and listed in Pages before the form
                // is shown.
                wizard.Pages.AddRange(new WizardPage[] { first, last });
                wizard.Dock = DockStyle.Fill;
                form.Controls.Add(wizard);
                int entered = 0;
                bool finishBeforeLast = true;
                // Counts arrivals at the last page through Next, which must happen exactly once.
                last.ShowFromNext += delegate { entered++; };
                form.Shown += delegate
                {
                    // Read before any move, while the first page is shown, where Finish must be
                    // disabled.
                    finishBeforeLast = FindButton(wizard, "Finish").Enabled;
                    FindButton(wizard, "Next >").PerformClick();
                    FindButton(wizard, "Finish").PerformClick();
                };

                Assert.Equal(DialogResult.OK, form.ShowDialog());
                Assert.Equal(1, entered);
                Assert.False(finishBeforeLast);
            }
        }

        [Fact]
        public void CancelledCloseFromCancelKeepsTheFormOpen()
        {
            using (Form form = new Form())
            {
                Wizard wizard = new Wizard();
                WizardPage page = new WizardPage();
                wizard.Controls.Add(page);
                wizard.Pages.Add(page);
                form.Controls.Add(wizard);
                int asked = 0;
                // Cancels only the first close request. The first Cancel click leaves the form
                // open, and the second closes it with Cancel, leaving asked at 2.
                wizard.CloseFromCancel += (s, e) => { e.Cancel = ++asked == 1; };
                form.Shown += delegate
                {
                    FindButton(wizard, "Cancel").PerformClick();
                    FindButton(wizard, "Cancel").PerformClick();
                };

                Assert.Equal(DialogResult.Cancel, form.ShowDialog());
                Assert.Equal(2, asked);
            }
        }
    }
}
