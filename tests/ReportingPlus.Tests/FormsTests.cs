/*
 * Checks the shared WinForms dialogs by building an exception dialog and a standard dialog and
 * inspecting their controls, and by clicking a button in a modal custom message box from an
 * Application.Idle handler. The recursive All helper flattens a control tree so the tests can
 * search the text and buttons of every nested control.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using CyraVex.Forms;
using CyraVex.Forms.Exceptions;
using CyraVex.Forms.Messages;
using Xunit;

namespace ReportingPlus.Tests
{
    public class FormsTests
    {
        /// <summary>
        /// Yields every descendant depth-first, each child before its own children, but never the
        /// starting control itself.
        /// </summary>
        private static IEnumerable<Control> All(Control control)
        {
            foreach (Control child in control.Controls)
            {
                yield return child;
                foreach (Control grandChild in All(child))
                    yield return grandChild;
            }
        }

        private class Dialog : StandardDialog
        {
            public Button OK { get { return btnOK; } }
        }

        [Fact]
        public void ExceptionDialogShowsTheMessageAndTheExceptionAsDetails()
        {
            using (ExceptionDialog dialog = new ExceptionDialog(new InvalidOperationException("Disk full")))
            {
                List<string> texts = All(dialog).Select(c => c.Text).ToList();
                Assert.Contains(texts, t => t.StartsWith("Disk full"));
                Assert.Contains(texts, t => t.StartsWith("System.InvalidOperationException: Disk full"));
            }
        }

        [Fact]
        public void CustomMessageBoxReturnsTheIndexOfTheClickedButton()
        {
            // The handler starts as null so the lambda can unsubscribe itself. It runs on idle
            // ticks while ShowCustomDialog's modal loop pumps, and it does nothing until a
            // SimpleExceptionBox is open.
            EventHandler idle = null;
            idle = (s, e) =>
            {
                Form box = Application.OpenForms.OfType<SimpleExceptionBox>().FirstOrDefault();
                if (box == null)
                    return;
                Application.Idle -= idle;
                All(box).OfType<Button>().Single(b => b.Text == "Read only").PerformClick();
            };
            Application.Idle += idle;

            // Read only is the second button text, so clicking it must return the zero-based index
            // 1.
            Assert.Equal(1, SimpleMessageBox.ShowCustomDialog(null, "Locked by another user", "Warning", MessageBoxImage.Warning, 1, "Cancel", "Read only", "Unlock"));
        }

        [Fact]
        public void StandardDialogOkButtonEndsWithOk()
        {
            using (Dialog dialog = new Dialog())
            {
                // The dialog is shown first because PerformClick has no effect on a button that
                // cannot be selected, such as one on a hidden form.
                dialog.Show();
                Assert.Equal("OK", dialog.OK.Text);
                dialog.OK.PerformClick();
                Assert.Equal(DialogResult.OK, dialog.DialogResult);
            }
        }
    }
}
