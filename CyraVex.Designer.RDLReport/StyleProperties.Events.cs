/*
 * Event handlers for a style-properties dialog that let the user enter style values as expressions
 * and keep related controls in step. Each expression handler opens an EditExpression dialog seeded
 * with a combo box's current text and the form's shared Report and dataSetText fields. The result
 * is copied back into that combo box only when the dialog returns OK. Picking a fill gradient
 * turns the end-colour controls on or off, and Dispose releases the designer's component
 * container.
 */
using System;
using System.Windows.Forms;
using CyraVex.Document.Template.RDLReport;


namespace CyraVex.Designer.RDLReport
{
    public partial class StyleProperties: Form
    {
        private void btnHorizontalAlignExpression_Click(object sender, EventArgs e)
        {
            var f = new EditExpression();
            f.InitialValue = cbHorizontalAlign.Text;
            f.Report = Report;
            f.DataSetText = dataSetText;
            // If the dialog is cancelled, the combo box keeps its previous text.
            if (f.ShowDialog() == DialogResult.OK)
            {
                cbHorizontalAlign.Text = f.Value;
            }
        }

        private void btnFormatCodeExpression_Click(object sender, EventArgs e)
        {
            var f = new EditExpression();
            f.InitialValue = cbFormatFormatCode.Text;
            f.Report = Report;
            f.DataSetText = dataSetText;
            if (f.ShowDialog() == DialogResult.OK)
            {
                cbFormatFormatCode.Text = f.Value;
            }
        }

        private void btnFontFamilyExpression_Click(object sender, EventArgs e)
        {
            var f = new EditExpression();
            f.InitialValue = cbFontFamily.Text;
            f.Report = Report;
            f.DataSetText = dataSetText;
            if (f.ShowDialog() == DialogResult.OK)
            {
                cbFontFamily.Text = f.Value;
            }
        }

        private void btnLanguageExpression_Click(object sender, EventArgs e)
        {
            var f = new EditExpression();
            f.InitialValue = cbLanguage.Text;
            f.Report = Report;
            f.DataSetText = dataSetText;
            if (f.ShowDialog() == DialogResult.OK)
            {
                cbLanguage.Text = f.Value;
            }
        }

        private void cbFillGradient_SelectedIndexChanged(object sender, EventArgs e)
        {
            // An end colour only applies to a gradient, so text equal to the None enum name
            // disables all five end-colour controls. Any other text, including a typed expression,
            // enables them.
            if (cbFillGradient.Text == BackgroundGradientTypeEnum.None.ToString())
            {
                lblFillEndColor.Enabled = false;
                lblFillEndColorColor.Enabled = false;
                cbFillEndColorName.Enabled = false;
                btnFillEndColorExpression.Enabled = false;
                btnFillEndColor.Enabled = false;
            }
            else
            {
                lblFillEndColor.Enabled = true;
                lblFillEndColorColor.Enabled = true;
                cbFillEndColorName.Enabled = true;
                btnFillEndColorExpression.Enabled = true;
                btnFillEndColor.Enabled = true;
            }
        }

        /// <summary>
        /// One handler serves the four padding buttons and picks the target combo box by the
        /// sender's Name. Renaming a button in the designer breaks its mapping without an error.
        /// For example, clicking cmdLeftMarginFx seeds the dialog from cbPaddingLeft and writes the
        /// result back to it.
        /// </summary>
        private void MarginFx_Click(object sender, EventArgs e)
        {
            Button b = sender as Button;
            // Senders that are not buttons are ignored.
            if (b == null)
                return;

            // The using block disposes the dialog once it has been read.
            using (var f = new EditExpression())
            {
                // For an unmatched name, InitialValue stays unset and the second switch writes
                // nothing back.
                switch (b.Name)
                {
                    case "cmdBottomMarginFx":
                        f.InitialValue = cbPaddingBottom.Text;
                        break;
                    case "cmdLeftMarginFx":
                        f.InitialValue = cbPaddingLeft.Text;
                        break;
                    case "cmdTopMarginFx":
                        f.InitialValue = cbPaddingTop.Text;
                        break;
                    case "cmdRightMarginFx":
                        f.InitialValue = cbPaddingRight.Text;
                        break;
                }
                f.Report = Report;
                f.DataSetText = dataSetText;
                if (f.ShowDialog() == DialogResult.OK)
                {
                    switch (b.Name)
                    {
                        case "cmdBottomMarginFx":
                            cbPaddingBottom.Text = f.Value;
                            break;
                        case "cmdLeftMarginFx":
                            cbPaddingLeft.Text = f.Value;
                            break;
                        case "cmdTopMarginFx":
                            cbPaddingTop.Text = f.Value;
                            break;
                        case "cmdRightMarginFx":
                            cbPaddingRight.Text = f.Value;
                            break;
                    }

                }
            }
        }

        protected override void Dispose(bool disposing)
		{
			// The components container is created by the designer and may be null, so it is
			// checked first; the base Dispose still runs in either case.
			if (disposing && this.components != null)
			{
				this.components.Dispose();
			}
			base.Dispose(disposing);
		}
    }
}
