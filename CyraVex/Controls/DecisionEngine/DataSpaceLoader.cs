/*
 * Builds a data space on a thread-pool task while a modal, borderless progress dialog stays open,
 * and forwards each loading notification from the primary external space. Load hooks the primary's
 * loading event and calls EDSManager.SwapExternals when a complementary space is given. It then
 * starts GetDataSpace and shows the dialog. The dialog closes when the task completes, through a
 * continuation on the UI context, or when a notification of type 1024 arrives. Each notification
 * advances a weighted Stage counter. While Stage is negative, after the Cancel area has been
 * clicked, the handler returns 1. Afterwards the handler is unhooked, and SwapExternals is called
 * again with the same arguments.
 */
using System;
using System.Drawing;
using System.Reflection;
using System.Threading.Tasks;
using System.Windows.Forms;
using System.Windows.Forms.VisualStyles;
using CyraVex.DataEngine;
using CyraVex.Document.Template.ExternalDataSpace;
using CyraVex.Forms.Exceptions;
using CyraVex.Resources;

namespace CyraVex.Controls.DecisionEngine
{
    using DataSpace = CyraVex.DataEngine.DataSpace;
    public class DataSpaceLoader
    {
        /// <summary>
        /// Created anew in each Load; the handler tests it for null because the event is hooked
        /// before the form exists.
        /// </summary>
        private LoadingProgressForm loadingProgressForm;

        /// <summary>
        /// Raised with the same arguments as every primary notification, before the dialog is
        /// updated.
        /// </summary>
        public event ExternalMessage.ExternalDataSpaceLoadDelegate DataSpaceLoading;

        public DataSpace Load(ExternalDataSpace primary, ExternalDataSpace complementary)
        {
            // Hooked outside the try, and unhooked after it; the catch absorbs every failure, so
            // the unhook still runs.
            primary.DataSpaceLoading += Document_DataSpaceLoading;
            if (complementary != null)
                EDSManager.SwapExternals(complementary, primary);

            DataSpace dataSpace = null;
            try
            {
                loadingProgressForm = new LoadingProgressForm(primary.Spaces.Count, primary.Dimensions.Count);

                // GetDataSpace runs off the UI thread so the modal dialog's message loop keeps
                // painting and taking clicks.
                Task<DataSpace> builder = Task.Factory.StartNew(primary.GetDataSpace);
                // The scheduler is captured inside Shown, on the UI thread, so DialogResult is set
                // there. ContinueWith fires whether the task succeeds or faults, so a failed load
                // also closes the dialog.
                loadingProgressForm.Shown += (s, e) => builder.ContinueWith(t => ((Form)s).DialogResult = DialogResult.OK, TaskScheduler.FromCurrentSynchronizationContext());

                // ShowDialog blocks until the load handler sets DialogResult on the finish event or the task ends;
                // after that, Result either waits for the task or rethrows its failure.
                loadingProgressForm.ShowDialog();
                loadingProgressForm.Dispose();

                // If the dialog closed on a 1024 notice first, Result blocks until the task ends;
                // a task failure surfaces here as an AggregateException.
                dataSpace = builder.Result;
            }
            catch (Exception ex)
            {
                // Any failure is shown to the user, and Load then returns null.
                using (ExceptionDialog dlg = new ExceptionDialog(ex))
                    dlg.ShowDialog();
            }

            primary.DataSpaceLoading -= Document_DataSpaceLoading;
            if (complementary != null)
                EDSManager.SwapExternals(complementary, primary);

            return dataSpace;
        }

        private int Document_DataSpaceLoading(object sender, int procesType, int id, string description)
        {
            if (DataSpaceLoading != null)
                DataSpaceLoading(sender, procesType, id, description);

            if (loadingProgressForm != null)
            {
                // Weights: type 2 adds 6, type 3 adds 3, and every other type adds 1, including
                // 1024.
                if (procesType == 2)
                    loadingProgressForm.Stage += 6;     // Measure space - essential operation
                else
                    loadingProgressForm.Stage += procesType == 3 ? 3 : 1;    // Dimension space - note operation

                // 1024 is kept out of Operation because OnPaint uses Operation as an index into
                // the ten-slot Operations array.
                if (procesType == 1024)         // Finish operation
                    loadingProgressForm.DialogResult = DialogResult.OK;
                else
                    loadingProgressForm.Operation = procesType;
                loadingProgressForm.Message = description;
                loadingProgressForm.Invalidate();
            }

            return (loadingProgressForm != null && loadingProgressForm.Stage < 0) ? 1 : 0;
        }

        /// <summary>
        /// Owner-drawn dialog with a painted Cancel area that is not a real button; clicking it
        /// only changes Stage.
        /// </summary>
        private class LoadingProgressForm : Form
        {
            /// <summary>
            /// Must match the literal increments 6 and 3 in Document_DataSpaceLoading, or the
            /// percentage no longer reaches 100.
            /// </summary>
            internal const int MEASURE_STEP = 6;
            internal const int DIMENSION_STEP = 3;

            private const int PROGRES_ELEMENTS = 9;
            /// <summary>
            /// Turns a percentage into tiles: 100% × 0.09 = 9 tiles of 34 px.
            /// </summary>
            private const double SCALE_PROGRESS = PROGRES_ELEMENTS / 100d;
            private const int PROGRES_Y = 65;
            /// <summary>
            /// Negative, so the handler's Stage &lt; 0 test reports the cancellation.
            /// </summary>
            private const int CANCEL_STAGE = -10000;

            private StringFormat stringFormater;
            private Rectangle buttonRectangle;
            private Rectangle textRectangle;
            private int totalStages;
            private Image progressImage;
            private string[] Operations;
            private string cancelTxt;
            /// <summary>
            /// Records whether the hand cursor is showing, so Cursor is assigned only when the
            /// pointer crosses the button edge.
            /// </summary>
            private bool cursorType;

            internal string Message { get; set; }

            internal int Operation { get; set; }

            internal int Stage { get; set; }

            internal LoadingProgressForm(int measures, int dimensions)
            {
                stringFormater = new StringFormat {LineAlignment = StringAlignment.Center, Alignment = StringAlignment.Center};

                buttonRectangle = new Rectangle(145, PROGRES_Y + 49, 90, 28);
                textRectangle = new Rectangle(10, 10, 360, 22);

                Assembly assembly = Assembly.GetExecutingAssembly();
                progressImage = Graphic.GetLocalImage(assembly, "Progress.png");
                cancelTxt = CyraVex.Resources.Text.GetLocal(assembly, "Cancel");

                Stage = 0;
                // Example: 2 measures and 4 dimensions give 2·6 + 4·3 + 6 = 30 stages.
                totalStages = measures * MEASURE_STEP + dimensions * DIMENSION_STEP + MEASURE_STEP;     // Because first 6 states are operations for whole system.

                // Only indexes 0 to 6 get text, and Operation indexes this array, so stored types
                // must stay within 0 to 9.
                Operations = new string[10];
                for (int i = 0; i < 7; i++)
                    Operations[i] = CyraVex.Resources.Text.GetLocal(assembly, "Process" + i);

                ShowInTaskbar = false;
                ControlBox = false;

                FormBorderStyle = FormBorderStyle.None;
                // With Opaque and no background erase, OnPaint must cover the whole client area
                // itself, hence the full fill first.
                SetStyle(ControlStyles.UserPaint | ControlStyles.Opaque | ControlStyles.AllPaintingInWmPaint, true);

                ClientSize = new Size(380, 160);
                StartPosition = FormStartPosition.CenterParent;
            }

            protected override void OnPaint(PaintEventArgs e)
            {
                Graphics g = e.Graphics;

                // The background turns grey only while Stage equals exactly CANCEL_STAGE, until
                // the next increment moves it.
                g.FillRectangle(Stage != CANCEL_STAGE ? Brushes.White : Brushes.WhiteSmoke, 0, 0, Width, Height);
                g.DrawRectangle(Pens.Black, 0, 0, Width - 1, Height - 1);

                g.DrawString(Operations[Operation], Font, Brushes.Black, textRectangle, stringFormater);
                // The shared rectangle is moved down one line for the message and restored, so the
                // next paint starts from the same place.
                textRectangle.Y += textRectangle.Height;
                if (Message != null) 
                    g.DrawString(Message, Font, Brushes.Black, textRectangle, stringFormater);
                textRectangle.Y -= textRectangle.Height;

                ButtonRenderer.DrawButton(g, buttonRectangle, PushButtonState.Normal);
                g.DrawString(cancelTxt, Font, Brushes.Black, buttonRectangle, stringFormater);

                // Example: Stage 15 of 30 gives 50%, which is 4.5 tiles. Four full tiles are drawn
                // at x 38, 72, 106 and 140, then one tile clipped to (4.5 − 4)·32 = 16 px at x
                // 174.
                double progress = (Stage * 100d) / totalStages;
                int progressSteps = (int)(progress*SCALE_PROGRESS);
                // At zero or negative Stage only the frame is drawn.
                if (progress > 0)
                {
                    for (int i = 0; i < progressSteps; i++)
                        g.DrawImageUnscaled(progressImage, 38 + i*34, PROGRES_Y);

                    g.DrawImageUnscaledAndClipped(progressImage, new Rectangle(38 + progressSteps*34, PROGRES_Y, (int)((progress*SCALE_PROGRESS - progressSteps)*32), progressImage.Height));

                    // The quotes make % a literal; unquoted, the format would multiply the value
                    // by 100 again.
                    g.DrawString(progress.ToString("#0'%"), Font, Brushes.Black, 191, 80, stringFormater);
                }
                g.DrawRectangle(Pens.DimGray, 36, PROGRES_Y-2, 309, 35);
            }

            protected override void OnMouseMove(MouseEventArgs e)
            {
                bool type = buttonRectangle.Contains(e.Location);
                if (type != cursorType)
                    Cursor = (cursorType = type) ? Cursors.Hand : Cursors.Default;
            }

            /// <summary>
            /// The dialog is not closed here; the load keeps running and learns of the click only
            /// through the handler's return value.
            /// </summary>
            protected override void OnMouseDown(MouseEventArgs e)
            {
                if (buttonRectangle.Contains(e.Location))
                {
                    Stage = CANCEL_STAGE;
                    Invalidate();
                }
            }
        }
    }
}
