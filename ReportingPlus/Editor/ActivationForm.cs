/*
 * Shows a fixed-size dialog with four licensing actions for one vendor: checking a download server
 * for a newer build, fetching and registering a license online, saving an encrypted request file,
 * and importing a license file. The constructor stores the vendor name in a field. Each license
 * button passes that name to the shared LicenseProxy.LicenseInstance. A successful registration or
 * import sets DialogResult to OK, which closes the form when it is shown modally. A failure shows
 * a message and leaves the dialog open.
 */
using System;
using System.Windows.Forms;
using System.Net;
using System.IO;
using ReportingPlus;

namespace ReportingPlus.Editor
{
    class ActivationForm : Form
    {
        private string vendorName;

        internal ActivationForm(string vendorName)
        {
            this.vendorName = vendorName;
            FormBorderStyle = FormBorderStyle.FixedDialog;
            Text = "Register reporting plus Editor ver. " + Application.ProductVersion;
            MinimizeBox = false;
            MaximizeBox = false;
            ClientSize = new System.Drawing.Size(400, 200);
            Button btn = new Button();
            btn.Text = "Check new version...";
            // The buttons are placed by absolute bounds inside a 400 by 200 client area, each 40
            // pixels below the one before. A one-pixel bordered label at y 60 serves as a
            // separator.
            btn.SetBounds(10, 17, 380, 30);
            btn.Click += new EventHandler(btn_VersionClick);
            Controls.Add(btn);
            Label split = new Label();
            split.BorderStyle = BorderStyle.FixedSingle;
            split.SetBounds(0, 60, 400, 1);
            Controls.Add(split);
            btn = new Button();
            btn.Text = "Get license from server...";
            btn.SetBounds(10, 76, 380, 30);
            btn.Click += new EventHandler(btnRegister_Click);
            Controls.Add(btn);
            btn = new Button();
            btn.Text = "Generate key for [" + vendorName + "]...";
            btn.SetBounds(10, 116, 380, 30);
            btn.Click += new EventHandler(btnSave_Click);
            Controls.Add(btn);
            btn = new Button();
            btn.Text = "Accept license from file...";
            btn.SetBounds(10, 156, 380, 30);
            btn.Click += new EventHandler(btnAccept_Click);
            Controls.Add(btn);
        }
        /// <summary>
        /// Call proper site to get current version
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btn_VersionClick(object sender, EventArgs e)
        {
            //Set only current TLS SecurityProtocol versions in .NET for the server connection
            int val = 0;
            // Ors together every defined protocol value whose number is at least that of Tls12.
            // This leaves out SystemDefault, Ssl3, Tls and Tls11, and the combined value is cast
            // back as a flags enum.
            foreach (int item in Enum.GetValues(typeof(SecurityProtocolType)))
                if (item >= (int)SecurityProtocolType.Tls12)
                    val |= item;
            System.Net.ServicePointManager.SecurityProtocol = (System.Net.SecurityProtocolType)val;
            CookieContainer cookies = new CookieContainer();
            HttpWebRequest wr = (HttpWebRequest)WebRequest.Create("https://downloads.example/wp-content/uploads/SetupInfo.txt");
            wr.Credentials = System.Net.CredentialCache.DefaultCredentials;
            //use proxy
            wr.Proxy = System.Net.WebRequest.GetSystemWebProxy();
            if (wr.Proxy != null)
                wr.Proxy.Credentials = System.Net.CredentialCache.DefaultCredentials;
            DateTime dateStamp;
            try
            {
                // Only the Last-Modified header of the response is used, and the body is never
                // read. A network or HTTP error status raises a WebException and ends the check
                // after its message is shown.
                dateStamp = ((HttpWebResponse)wr.GetResponse()).LastModified;
            }
            catch (WebException ex)
            {
                MessageBox.Show(ex.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }
            // The server file must be more than two days newer than the executable before the
            // update page opens. For example, a file modified on day 10 becomes day 8, which beats
            // an executable written on day 7 but not one written on day 8.
            dateStamp = dateStamp.AddDays(-2);
            DateTime lastWrite = System.IO.File.GetLastWriteTime(Application.ExecutablePath);
            if (dateStamp > lastWrite)
            {
                // Opens the address stored under the localized text entry versionPage with the
                // shell's default handler.
                System.Diagnostics.Process.Start(CyraVex.Resources.Text.GetLocal(System.Reflection.Assembly.GetExecutingAssembly(), "versionPage"));
            }
            else
                MessageBox.Show("There is no newer version of Reporting Plus Editor", "Info", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
        }
        private void btnRegister_Click(object sender, EventArgs e)
        {
            try
            {
                // GetLicense may already contact the server when the stored rights are more than
                // seven days old. RegisterLicense then asks again and returns the vendor of a
                // license issued for this machine, or null.
                LicenseProxy.LicenseInfo license = LicenseProxy.LicenseInstance.GetLicense(vendorName);
                if (LicenseProxy.LicenseInstance.RegisterLicense(license) != vendorName)
                    MessageBox.Show("License has not been accepted.", "Result", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                else
                {
                    MessageBox.Show("License has been accepted for [" + vendorName + "] vendor.", "Result", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                    DialogResult = DialogResult.OK;
                }
            }
            catch (Exception ex) { MessageBox.Show(ex.Message + "\n\n" + ex.StackTrace, "Result", MessageBoxButtons.OK, MessageBoxIcon.Error); }
        }

        private void btnSave_Click(object sender, EventArgs e)
        {
            SaveFileDialog dlg = new SaveFileDialog();
            dlg.RestoreDirectory = true;
            if (dlg.ShowDialog() == DialogResult.OK)
            {
                // The file receives the same encrypted request bytes that RegisterLicense sends to
                // the server.
                FileStream str = File.Create(dlg.FileName);
                byte[] buffer = LicenseProxy.LicenseInstance.GetVendorRequest(vendorName);
                str.Write(buffer, 0, buffer.Length);
                str.Close();
            }
        }
        private void btnAccept_Click(object sender, EventArgs e)
        {
            OpenFileDialog dlg = new OpenFileDialog();
            dlg.RestoreDirectory = true;
            if (dlg.ShowDialog() == DialogResult.OK)
            {
                byte[] license = File.ReadAllBytes(dlg.FileName);
                // With no vendor set, ApplyLicense accepts a license for any vendor as long as its
                // machine id matches. The rights land in this temporary object rather than in the
                // cached entry. The saved registry copy is read by GetLicense the next time that
                // vendor is first loaded.
                LicenseProxy.LicenseInfo licenseInfo = new LicenseProxy.LicenseInfo(null); //Local license, no vendor
                string vendor = LicenseProxy.LicenseInstance.ApplyLicense(license, licenseInfo, true);

                if (vendor == null)
                    MessageBox.Show("License has not been accepted.", "Result", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                else
                {
                    MessageBox.Show("License has been accepted for [" + vendor + "] vendor.", "Result", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                    DialogResult = DialogResult.OK;
                }
            }
        }

    }
}
