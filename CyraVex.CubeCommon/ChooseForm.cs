/*
 * A modal dialog that lets the user pick one parameter set from a collection. The static Choose
 * method builds the private form, binds its drop-down list to the collection, shows it modally and
 * returns the selected item on OK, or null otherwise. The constructor lays out fixed-size controls
 * with localized text and an image.
 */
using CyraVex.Resources;
using System.Windows.Forms;
using CyraVex.Document.Template.Cube;

namespace CyraVex.CubeCommon
{
    /// <summary>
    /// Dialog for choosing a parameter set
    /// </summary>
    public class ChooseForm : Form
    {
        Label lblCaption;
        Label lblQuestion;
        ComboBox cmbParams;
        Button btnOK;
        Button btnCancel;

        /// <summary>
        /// Returns null without showing the dialog when the collection is empty, and also when the
        /// user cancels or closes the window; parameters must not be null, since Count is read
        /// directly.
        /// </summary>
        public static ParameterSet Choose(ParameterSets parameters)
        {
            ParameterSet result = null;
            if (parameters.Count > 0)
            {
                ChooseForm choose = new ChooseForm();
                choose.cmbParams.DataSource = parameters;
                if (choose.ShowDialog() == DialogResult.OK)
                    result = choose.cmbParams.SelectedItem as ParameterSet;
                // Clearing the binding before Dispose detaches the combo box from the caller's
                // collection.
                choose.cmbParams.DataSource = null;
                choose.Dispose();
            }
            return result;
        }

        /// <summary>
        /// Private so that only Choose creates and shows this form.
        /// </summary>
        private ChooseForm()
        {
            StartPosition = FormStartPosition.CenterParent;
            Text = CyraVex.Resources.Text.GetLocal(System.Reflection.Assembly.GetExecutingAssembly(), "ParameterSets");
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MinimizeBox = false;
            MaximizeBox = false;
            ClientSize = new System.Drawing.Size(450, 150);

            lblCaption = new Label();
            lblCaption.SetBounds(10, 10, 128, 128);
            Controls.Add(lblCaption);
            lblCaption.Image = Graphic.GetLocalImage(System.Reflection.Assembly.GetExecutingAssembly(), "filterCube.png");

            lblQuestion = new Label();
            lblQuestion.Text = CyraVex.Resources.Text.GetLocal(System.Reflection.Assembly.GetExecutingAssembly(),"CubeLayout.ChooseParameterSet");
            lblQuestion.SetBounds(158, 26, 200, 18);
            Controls.Add(lblQuestion);

            cmbParams = new ComboBox();
            cmbParams.DropDownStyle = ComboBoxStyle.DropDownList;
            // The width is derived from the client size: 450 - 180 = 270, so the box spans x 160
            // to 430 and leaves a 20 pixel right margin.
            cmbParams.SetBounds(160, 44, ClientSize.Width - 180, 24);
            cmbParams.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            Controls.Add(cmbParams);


            btnOK = new Button();
            // Buttons are placed from the bottom-right corner: OK at x 242, Cancel at x 342, both
            // at y 112, with a 10 pixel gap and an 18 pixel right margin.
            btnOK.SetBounds(ClientSize.Width - 208, ClientSize.Height - 38, 90, 26);
            btnOK.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            // A button's DialogResult closes the modal form when clicked and becomes the value
            // ShowDialog returns, so no click handler is needed.
            btnOK.DialogResult = DialogResult.OK;
            btnOK.Text = CyraVex.Resources.Text.Get("OK");
            Controls.Add(btnOK);

            btnCancel = new Button();
            btnCancel.SetBounds(ClientSize.Width - 108, ClientSize.Height - 38, 90, 26);
            btnCancel.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            btnCancel.DialogResult = DialogResult.Cancel;
            btnCancel.Text = CyraVex.Resources.Text.Get("Cancel");
            Controls.Add(btnCancel);
        }



    }

}
