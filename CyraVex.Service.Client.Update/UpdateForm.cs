/*
 * Shows a dialog that compares the installed version with one the update client can report, and
 * lets the user check for and start an update. The constructor stores the client, creates the
 * controls, applies localized texts and then fills the current-version fields, so Init relies on
 * InitializeComponent having run first. The Update button starts disabled and is enabled only
 * after a check reports an available version. The checkbox mirrors the inverse of the client's
 * skip flag.
 */
using System;
using System.Windows.Forms;
using CyraVex.Log;
using CyraVex.Resources;
using CyraVex.Service.Client.Shared;

namespace CyraVex.Service.Client.Update
{
    public partial class UpdateForm : Form, ILocalizable
    {
        /// <summary>
        /// Shared with the action dialog opened by the Update button; its address, Current time and
        /// SkipCheck flag feed this form.
        /// </summary>
        private UpdateClient client;
        
        public UpdateForm(UpdateClient client)
        {
            this.client = client;

            InitializeComponent();

            Localize();

            Init();
        }

        private void Init()
        {
            pbLogo.Image = Graphic.GetLocalImage(System.Reflection.Assembly.GetExecutingAssembly(),
                                                 "Update.Icon.png");

            // current
            lServerInfo.Text = client.Address;
            lCurrentVersion.Text = Version.CurrentVersion.Application.Version.ToString();
            // Shows the later of the build time and the client's Current time.
            lCurrentDateTime.Text = GetVersion(Version.CurrentVersion.Application.Time,
                                               client.Current);

            // other
            cbSkipCheck.Checked = !client.SkipCheck;
        }

        /// <summary>
        /// Picks the later of the two times and formats it, or returns an empty string when both
        /// are DateTime.MinValue, meaning neither is known. Example: v1 = MinValue and v2 = a real
        /// time gives v2 formatted.
        /// </summary>
        private string GetVersion(DateTime v1, DateTime v2)
        {
            DateTime dt = v1 > v2 ? v1 : v2;
            if (dt == DateTime.MinValue)
            {
                return String.Empty;
            }
            return dt.ToString();
        }

        #region ILocalizable Members

        /// <summary>
        /// Replaces the designer's texts with resources from this assembly; only the Close caption
        /// comes from the shared lookup.
        /// </summary>
        public void Localize()
        {
            Text = Resources.Text.GetLocal(System.Reflection.Assembly.GetExecutingAssembly(),
                                           "UpdateForm.Text");
            lCurrent.Text = Resources.Text.GetLocal(System.Reflection.Assembly.GetExecutingAssembly(),
                                                    "UpdateForm.Current");
            lAvailable.Text = Resources.Text.GetLocal(System.Reflection.Assembly.GetExecutingAssembly(),
                                                      "UpdateForm.Available");
            cbSkipCheck.Text = Resources.Text.GetLocal(System.Reflection.Assembly.GetExecutingAssembly(),
                                                       "UpdateForm.Auto");
            bUpdate.Text = Resources.Text.GetLocal(System.Reflection.Assembly.GetExecutingAssembly(),
                                                   "Update");
            bCheck.Text = Resources.Text.GetLocal(System.Reflection.Assembly.GetExecutingAssembly(),
                                                  "Check");
            bClose.Text = Resources.Text.Get("Close");
        }

        #endregion

        private void cbSkipCheck_CheckedChanged(object sender, EventArgs e)
        {
            // The checkbox means "check automatically", so it stores the inverse; Init sets it the
            // same way, so the flag round-trips unchanged.
            client.SkipCheck = !cbSkipCheck.Checked;
        }

        private void bUpdate_Click(object sender, EventArgs e)
        {
            new UpdateActionForm(client).ShowActionDialog(this);
        }

        private void bCheck_Click(object sender, EventArgs e)
        {
            try
            {
                Cursor = Cursors.WaitCursor;

                // True means a newer version is available.
                if (client.Check())
                {
                    lAvailableVersion.Text = client.AvailableVersion;
                    lAvailableDateTime.Text = client.AvailableDateTime.ToString();
                    bUpdate.Enabled = true;
                }
                else
                {
                    lAvailableVersion.Text = Resources.Text.GetLocal(System.Reflection.Assembly.GetExecutingAssembly(),
                                                                     "UpdateForm.Available.None");
                    lAvailableDateTime.Text = String.Empty;
                }
            }
            catch
            {
                // Any exception from Check lands here; the date label and the Update button keep
                // their previous state.
                lAvailableVersion.Text = Resources.Text.GetLocal(System.Reflection.Assembly.GetExecutingAssembly(),
                                                                 "UpdateForm.Available.Error");
            }
            finally
            {
                // Runs even if a resource lookup above throws, so the wait cursor never sticks.
                Cursor = Cursors.Default;
            }
        }

        private void bClose_Click(object sender, EventArgs e)
        {
            // Closes the form when it is shown modally; Escape reaches this button through
            // CancelButton.
            DialogResult = DialogResult.Cancel;
        }

        protected override void OnClosed(EventArgs e)
        {
            base.OnClosed(e);
        }
    }
}
