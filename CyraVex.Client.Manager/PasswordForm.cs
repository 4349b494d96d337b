/*
 * Dialog in which the connected user changes their own password. The constructor creates the
 * controls, loads the logo, fills in localized texts and keeps the client. On OK, the typed
 * current password is compared with the password held in the client's connection info, then the
 * two new entries are compared, and only then is the UserManager business object asked to change
 * the password. Setting DialogResult to OK ends the dialog when it was opened with ShowDialog;
 * every error path leaves the dialog open.
 */
using CyraVex.Forms;
using CyraVex.Log;
using CyraVex.Resources;
using System;
using System.Drawing;
using System.Reflection;
using System.Windows.Forms;
using CyraVex.Client.Manager.User;

namespace CyraVex.Client.Manager
{
    /// <summary>
    /// Form to change password
    /// </summary>
    public partial class PasswordForm : Form, ILocalizable
    {
        #region Private Members
        /// <summary>
        /// Current client
        /// </summary>
        private CyraVexClient client;
        #endregion

        #region Constructor
        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="client">Current client</param>
        public PasswordForm(CyraVexClient client)
        {
            // Checked before anything else so a missing client fails at construction rather than
            // later in bOk_Click.
            if (client == null)
                throw (new Exception("Invalid client"));

            // Must run first: the logo and Localize set properties on controls that are only
            // created here.
            InitializeComponent();

            //Add logo to form
            pbLogo.Image = Graphic.GetLocalImage(Assembly.GetExecutingAssembly(), "Logo.png");

            // Localize form
            Localize();

            this.client = client;
        }
        #endregion

        #region Interface ILocalizable
        /// <summary>
        /// Localize form
        /// </summary>
        public void Localize()
        {
            this.Text = CyraVex.Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), "PasswordForm.Text");

            // Labels
            lCurrent.Text = CyraVex.Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), "Label.Password.Current");
            // The designer gives these AutoSize labels no text, so their captions come only from
            // these calls.
            lChange1.Text = CyraVex.Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), "Label.Password.Change1");
            lChange2.Text = CyraVex.Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), "Label.Password.Change2");

            // Buttons
            bOk.Text = CyraVex.Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), "Ok");
            bCancel.Text = CyraVex.Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), "Cancel");
        }
        #endregion

        #region UI Events
        /// <summary>
        /// 'Ok' button clicked
        /// </summary>
        private void bOk_Click(object sender, EventArgs e)
        {
            // Exceptions from the business object lookup, the cast or ChangePassword all land in
            // the catch below.
            try
            {
                //Check password of current user
                if (tbCurrent.Text != client.Connection.ConnectionInfo.Password)
                {
                    MessageBox.Show(CyraVex.Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), "Text.PasswordNotMatch"), CyraVex.Resources.Text.Get("Error"), MessageBoxButtons.OK, MessageBoxIcon.Error);
                    // Returning without setting DialogResult keeps the dialog open so the user can
                    // retry.
                    return;
                }

                //Check if new passwords match
                if (tbChange1.Text != tbChange2.Text)
                {
                    // The comparison is ordinal and case-sensitive, so "Abc" and "abc" differ; two
                    // empty boxes are equal and pass.
                    MessageBox.Show(CyraVex.Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), "Text.PasswordNotEqual"), CyraVex.Resources.Text.Get("Error"), MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return;
                }

                //Change password
                ((UserManager)client.GetBusinessObject(typeof(UserManager))).ChangePassword(tbChange1.Text);

                //Show message
                MessageBox.Show(CyraVex.Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), "Text.PasswordChanged"), CyraVex.Resources.Text.Get("Information"), MessageBoxButtons.OK, MessageBoxIcon.Information);
                //Close form
                this.DialogResult = DialogResult.OK;
            }
            catch (Exception ex)
            {
                Logger.Error(ex);
                // The exception text is the message body and the localized error text is the
                // caption.
                MessageBox.Show(ex.Message, CyraVex.Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), "Message.ErrorChangePassword"), MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// 'Cancel' button clicked
        /// </summary>
        private void bCancel_Click(object sender, EventArgs e)
        {
            // bCancel also has DialogResult.Cancel in the designer, and Escape reaches it through
            // CancelButton.
            this.DialogResult = DialogResult.Cancel;
        }
        #endregion
    }
}
