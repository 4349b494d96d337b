/*
 * A modal editor for long text. It shows a resizable multi-line text box in a small form built in
 * code, and returns the edited text on OK or the original value otherwise.
 */
using System;
using System.Drawing.Design;
using CyraVex.Types.Attribute;
using System.ComponentModel;
using System.Windows.Forms;
using CyraVex.Designer.RDLReport.Element;
using CyraVex.Resources;
using System.Reflection;
using System.Drawing;

namespace CyraVex.Designer.RDLReport.TypeEditors
{
    public class StringEditor : UITypeEditor
    {
        public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context)
        {
            return UITypeEditorEditStyle.Modal;
        }

        public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
        {
            StringBox sb = new StringBox();
            // The value is cast directly, so it must be a string or null; any other type fails the
            // cast.
            sb.SetText((string)value);
            if (sb.ShowDialog() == DialogResult.OK)
            {
                return sb.GetText();
            }
            return value;
        }

        internal class StringBox : Form
        {
            TextBox tb;
            Button bOk;
            Button bCancel;


            public StringBox()
            {
                this.StartPosition = FormStartPosition.CenterScreen;

                tb = new TextBox();
                tb.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
                tb.Multiline = true;
                this.Controls.Add(tb);

                bOk = new Button();
                bOk.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
                bOk.Click += new EventHandler(bOk_Click);
                this.Controls.Add(bOk);

                bCancel = new Button();
                bCancel.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
                this.Controls.Add(bCancel);

                // Setting this makes Esc trigger the Cancel button. bCancel has no click handler
                // of its own.
                this.CancelButton = bCancel;

                this.MaximizeBox = false;
                this.MinimizeBox = false;
                this.ShowIcon = false;
                this.ShowInTaskbar = false;
                // The layout is computed once from the client size, and anchors keep it as the
                // form is resized. The text box fills the full width and stops bCancel.Height + 20
                // above the bottom edge. Both buttons sit 10 px above the bottom. Cancel is 10 px
                // from the right edge, and OK is 5 px to its left. With the default 75 px button
                // width, OK's left edge is ClientSize.Width − 165.
                this.Size = new Size(644, 370);
                tb.Location = new Point(0, 0);
                tb.Size = new Size(this.ClientSize.Width, this.ClientSize.Height - bCancel.Height - 20);
                bOk.Location = new Point(this.ClientSize.Width - bCancel.Width - bOk.Width - 10 - 5, this.ClientSize.Height - bOk.Height - 10);
                bCancel.Location = new Point(this.ClientSize.Width - bCancel.Width - 10, this.ClientSize.Height - bCancel.Height - 10);


                this.Text = Text = global::CyraVex.Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), "CyraVex.Designer.RDLReport.Description");
                bOk.Text = global::CyraVex.Resources.Text.Get("OK");
                bCancel.Text = global::CyraVex.Resources.Text.Get("CANCEL");
            }


            void bOk_Click(object sender, EventArgs e)
            {
                // Setting DialogResult on a modally shown form closes it, and ShowDialog then
                // returns OK.
                this.DialogResult = System.Windows.Forms.DialogResult.OK;
            }

            public void SetText(string s)
            {
                tb.Text = s;
            }
            public string GetText()
            {
                return tb.Text;
            }
        }
    }
}
