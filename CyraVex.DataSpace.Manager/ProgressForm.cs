/*
 * Runs a data space load or save on a thread-pool thread while a modal dialog with a marquee bar
 * blocks the caller. Each Show*Dialog sets the localized caption and hands Run a delegate that
 * builds a fresh loader or saver around the shared client. The worker stores its result or its
 * exception in fields, then closes the dialog through the UI thread. Once ShowDialog returns, Run
 * hands back the error list or rethrows the exception on the caller's thread.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Reflection;
using System.Windows.Forms;
using CyraVex.Client;
using CyraVex.Resources;
using CyraVex.Types.Data;

namespace CyraVex.DataSpace.Manager
{
    /// <summary>
    /// A small modal window with a running bar, shown while a data space loads or saves through
    /// DataSpaceLoader/DataSpaceSaver on a worker thread; it closes itself when the work ends.
    /// </summary>
    public class ProgressForm : Form
    {
        private CyraVexClient client;
        /// <summary>
        /// Written by the worker and read only after ShowDialog returns; stays null when the work
        /// throws.
        /// </summary>
        private List<OperationErrorArgs> errors;
        private Exception failure;

        public ProgressForm(CyraVexClient client)
        {
            this.client = client;
            FormBorderStyle = FormBorderStyle.FixedDialog;
            StartPosition = FormStartPosition.CenterScreen;
            // Without a close box, the worker's Close call is the only way the dialog ends.
            ControlBox = false;
            ShowInTaskbar = false;
            ClientSize = new Size(320, 40);
            ProgressBar bar = new ProgressBar();
            bar.Style = ProgressBarStyle.Marquee;
            bar.SetBounds(10, 10, 300, 20);
            Controls.Add(bar);
        }

        public List<OperationErrorArgs> ShowLoadDialog(CyraVex.DataEngine.DataSpace dataSpace, DataSelection selection, Text.Languages language)
        {
            Text = CyraVex.Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), "ProgressForm.Load");
            return Run(delegate { return new DataSpaceLoader(client).Load(dataSpace, selection, language); });
        }

        public List<OperationErrorArgs> ShowSaveDialog(CyraVex.DataEngine.DataSpace dataSpace, Text.Languages language)
        {
            Text = CyraVex.Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), "ProgressForm.Save");
            return Run(delegate { return new DataSpaceSaver(client).Save(dataSpace, language); });
        }

        private List<OperationErrorArgs> Run(Func<List<OperationErrorArgs>> work)
        {
            // Starting in Shown means the window handle already exists when the worker calls
            // BeginInvoke, which needs one.
            Shown += delegate
            {
                System.Threading.ThreadPool.QueueUserWorkItem(delegate
                {
                    try { errors = work(); }
                    catch (Exception ex) { failure = ex; }
                    // Runs after both the try and the catch, so the dialog closes on success and
                    // on failure; BeginInvoke moves Close onto the UI thread.
                    BeginInvoke((MethodInvoker)Close);
                });
            };
            ShowDialog();
            if (failure != null)
            {
                // Re-raises the worker's exception here, so callers see it as if Load or Save had
                // thrown directly.
                throw failure;
            }
            return errors;
        }
    }
}
