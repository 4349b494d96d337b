/*
 * Adds a context-menu command to the open/save dialog that records a recovery point for the
 * selected document. Init builds the menu item from localized resources, wraps it in
 * MyContextMenuItem and registers it. OnOpen enables the item only when exactly one document other
 * than MyComputer is selected. A click opens VersionerDlg with the document's version number
 * filled in, and OK passes the entered version and description to SetRecoveryPoint.
 */
using System;
using System.Windows.Forms;
using CyraVex.Client;
using CyraVex.OpenSave;
using CyraVex.OpenSave.PlugIn;
using CyraVex.OpenSave.PlugIn.UI;
using CyraVex.Resources;

namespace CyraVex.OpenSave.Versioner
{
    public class PlugIn : OpenSavePlugIn
    {
        private CyraVexClient client;
        private OpenSaveDialog dialog;
        private ToolStripItem tsi;

        #region Plug-in

        /// <summary>
        /// The text and icon come from the assembly that defines OpenSaveDialog, not from this
        /// plug-in's assembly. The dialog stored here is also used by the click handler.
        /// </summary>
        public void Init(PlugInContext context)
        {
            client = context.Client;
            dialog = context.Dialog;

            System.Reflection.Assembly assembly = System.Reflection.Assembly.GetAssembly(typeof(OpenSaveDialog));
            string text = Text.GetLocal(assembly, "NotifyVersion");
            System.Drawing.Image image = Graphic.GetLocalIcon16(assembly, "Action.HistoryFolder.ico").ToBitmap();

            tsi = new ToolStripMenuItem(text, image);
            tsi.Click += new EventHandler(tsi_Click);

            // The wrapper gets the same ToolStripItem instance, so OnOpen can change its Enabled
            // state before the menu appears.
            ContextMenuItem cmi = new MyContextMenuItem(tsi, dialog);
            context.RegisterUI(cmi);
        }
        #endregion

        private void tsi_Click(object sender, EventArgs e)
        {
            // Only the first selected document is used, which depends on OnOpen having enabled the
            // item just for a single selection.
            Objects.CyraVexDocument[] docs = dialog.GetCurrentSelection();
            VersionerDlg dlg = new VersionerDlg();
            string vn = docs[0].VersionNumber;
            // A null or empty version number falls back to "1.0" as the suggested value.
            dlg.version.Text = String.IsNullOrEmpty(vn) ? "1.0" : vn;
            if (dlg.ShowDialog() == DialogResult.OK)
            {
                docs[0].SetRecoveryPoint(dlg.GetVersion, dlg.GetDescription);
            }
            // The form is disposed explicitly, because a form shown with ShowDialog is not
            // disposed when it closes.
            dlg.Dispose();
        }

    }

    public class MyContextMenuItem : ContextMenuItem
    {
         private ToolStripItem item;
         private OpenSaveDialog dialog;

         public ToolStripItem Item { get { return item; } }

         public void OnOpen()
         {
             Objects.CyraVexDocument[] docs = dialog.GetCurrentSelection();
             // The item is disabled for a null selection, an empty selection, a selection of two
             // or more documents, or a MyComputer entry.
             item.Enabled = (docs != null && docs.Length == 1 && docs[0].Type != Objects.CyraVexDocument.DocumentType.MyComputer);
         }

         public MyContextMenuItem(ToolStripItem item, OpenSaveDialog dialog)
         {
             this.item = item;
             this.dialog = dialog;
         }
    }

    /// <summary>
    /// The layout is built in code: a single-line version box limited to 16 characters and a
    /// multiline description box limited to 110. Both boxes are anchored on all sides, so they
    /// resize with the form.
    /// </summary>
    internal class VersionerDlg : System.Windows.Forms.Form
    {
        internal System.Windows.Forms.TextBox version;
        private System.Windows.Forms.TextBox text;

        internal VersionerDlg()
        {
            System.Reflection.Assembly self = System.Reflection.Assembly.GetAssembly(typeof(OpenSaveDialog));
            this.Text = Resources.Text.GetLocal(self, "RecoveryPoint");
            Icon = Resources.Graphic.GetLocalIcon16(self, "Action.HistoryFolder.ico");
            MinimizeBox = false;
            MaximizeBox = false;
            ClientSize = new System.Drawing.Size(500, 300);
            this.MinimumSize = new System.Drawing.Size(400, 240);

            System.Windows.Forms.Label lab = new Label();
            lab.Text = Resources.Text.GetLocal(self, "VersionNumber");
            lab.SetBounds(14, 20, 300, 20);
            Controls.Add(lab);

            version = new TextBox();
            version.MaxLength = 16;
            version.Multiline = false;
            version.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            version.SetBounds(15, 40, 470, 26);
            Controls.Add(version);

            lab = new Label();
            lab.Text = Resources.Text.GetLocal(self, "VersionDesc");
            lab.SetBounds(14, 70, 300, 20);
            Controls.Add(lab);

            text = new TextBox();
            text.MaxLength = 110;
            text.Multiline = true;
            text.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            text.SetBounds(15, 90, 470, 156);
            Controls.Add(text);

            System.Windows.Forms.Button button = new System.Windows.Forms.Button();
            button.Text = Resources.Text.Get("OK");
            button.DialogResult = System.Windows.Forms.DialogResult.OK;
            button.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            button.SetBounds(300, 261, 90, 30);
            Controls.Add(button);
            // Enter activates OK and Escape activates Cancel. Each button closes the modal form
            // with its own DialogResult.
            this.AcceptButton = button;

            button = new System.Windows.Forms.Button();
            button.Text = Resources.Text.Get("Cancel");
            button.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            button.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            button.SetBounds(395, 261, 90, 30);
            Controls.Add(button);
            this.CancelButton = button;

            // Focus starts in the description box, because the caller usually fills in the version
            // box beforehand.
            text.Select();
        }

        internal String GetDescription { get { return text.Text; } }
        internal String GetVersion { get { return version.Text; } }

    }
}
