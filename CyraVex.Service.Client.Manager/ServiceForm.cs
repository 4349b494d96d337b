/*
 * Lets the user edit the service address, starting from the manager's current one, and the caller
 * reads Address after an OK result. Search opens a search dialog and copies its first result into
 * the box, which stays unchanged when the search is cancelled or finds nothing.
 */
using System;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using CyraVex.Resources;

namespace CyraVex.Service.Client.Manager
{
    /// <summary>
    /// Asks for the CyraVex service's address when the service does not answer; Search looks for
    /// it on the network (ServiceSearchForm) and takes the first one found.
    /// </summary>
    public class ServiceForm : Form
    {
        private readonly ServiceClientManager manager;
        private readonly TextBox tbAddress = new TextBox();

        public string Address
        {
            get { return tbAddress.Text; }
        }

        public ServiceForm(ServiceClientManager manager)
        {
            this.manager = manager;
            Assembly self = Assembly.GetExecutingAssembly();
            Text = CyraVex.Resources.Text.GetLocal(self, "ServiceForm.Text");
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MinimizeBox = MaximizeBox = false;
            StartPosition = FormStartPosition.CenterScreen;
            ClientSize = new System.Drawing.Size(400, 80);
            tbAddress.Text = manager.Address;
            tbAddress.SetBounds(12, 12, 376, 20);
            Button bSearch = new Button() { Text = CyraVex.Resources.Text.GetLocal(self, "Search") };
            bSearch.SetBounds(12, 45, 90, 25);
            bSearch.Click += bSearch_Click;
            // OK and Cancel close the dialog with their DialogResult when it is shown modally;
            // AcceptButton and CancelButton bind them to Enter and Escape.
            Button bOk = new Button() { Text = CyraVex.Resources.Text.Get("OK"), DialogResult = DialogResult.OK };
            bOk.SetBounds(202, 45, 90, 25);
            Button bCancel = new Button() { Text = CyraVex.Resources.Text.Get("Cancel"), DialogResult = DialogResult.Cancel };
            bCancel.SetBounds(298, 45, 90, 25);
            Controls.AddRange(new Control[] { tbAddress, bSearch, bOk, bCancel });
            AcceptButton = bOk;
            CancelButton = bCancel;
        }

        private void bSearch_Click(object sender, EventArgs e)
        {
            using (ServiceSearchForm search = new ServiceSearchForm(manager)) {
                // Only the first address found is used; Any guards against an empty result.
                if (search.ShowSearchDialog(this) == DialogResult.OK && search.Address.Any()) {
                    tbAddress.Text = search.Address.First();
                }
            }
        }
    }
}
