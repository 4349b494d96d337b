/*
 * Sets localized captions and icons on the style dialog's controls, then writes the edited values
 * back into a report Style when the form closes with OK. After saving, it copies each property
 * that differs between OldStyle and the edited Style onto every Style in the Styles list. SaveData
 * runs before PropagateStyle in the closing handler, so the comparison sees the values just saved.
 * The three image-source radio buttons share one enabling routine. Each expression button opens an
 * EditExpression dialog seeded from its combo box and writes the result back on OK; SaveData reads
 * that text later.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.Collections.Generic;
using CyraVex.Document.Template.RDLReport;
using Unit = CyraVex.Designer.Controls.Unit;
using Image = System.Drawing.Image;

namespace CyraVex.Designer.RDLReport
{
    public partial class StyleProperties : Form
    {
        /// <summary>
        /// Loads every button icon from resources embedded in the executing assembly. Each button
        /// gets the bitmap from its own ToBitmap call, so no two buttons are handed the same Image
        /// instance. The style-colour buttons, the expression (fx) buttons and the two image-picker
        /// buttons each use their own resource name.
        /// </summary>
        private void LoadImageResources()
        {
            System.Reflection.Assembly objAssembly = System.Reflection.Assembly.GetExecutingAssembly();
            // The form's Icon property takes the Icon itself, while Button.Image needs an Image,
            // which is why the buttons below convert with ToBitmap.
            Icon = CyraVex.Resources.Graphic.GetLocalIcon16(objAssembly, "Design.Report.Style.ico");

            btnFontColor.Image = CyraVex.Resources.Graphic.GetLocalIcon16(objAssembly, "Design.Report.Style.ico").ToBitmap();
            btnBorderColorDefault.Image = CyraVex.Resources.Graphic.GetLocalIcon16(objAssembly, "Design.Report.Style.ico").ToBitmap();
            btnBorderColorTop.Image = CyraVex.Resources.Graphic.GetLocalIcon16(objAssembly, "Design.Report.Style.ico").ToBitmap();
            btnBorderColorRight.Image = CyraVex.Resources.Graphic.GetLocalIcon16(objAssembly, "Design.Report.Style.ico").ToBitmap();
            btnBorderColorBottom.Image = CyraVex.Resources.Graphic.GetLocalIcon16(objAssembly, "Design.Report.Style.ico").ToBitmap();
            btnBorderColorLeft.Image = CyraVex.Resources.Graphic.GetLocalIcon16(objAssembly, "Design.Report.Style.ico").ToBitmap();
            btnFillColor.Image = CyraVex.Resources.Graphic.GetLocalIcon16(objAssembly, "Design.Report.Style.ico").ToBitmap();
            btnFillEndColor.Image = CyraVex.Resources.Graphic.GetLocalIcon16(objAssembly, "Design.Report.Style.ico").ToBitmap();
            // Every button whose name ends in Expression, and each margin Fx button, uses the
            // expression resource rather than the style one.
            btnBorderColorExpressionDefault.Image = CyraVex.Resources.Graphic.GetLocalIcon16(objAssembly, "Design.Report.Expression.ico").ToBitmap();
            btnBorderColorExpressionTop.Image = CyraVex.Resources.Graphic.GetLocalIcon16(objAssembly, "Design.Report.Expression.ico").ToBitmap();
            btnBorderColorExpressionRight.Image = CyraVex.Resources.Graphic.GetLocalIcon16(objAssembly, "Design.Report.Expression.ico").ToBitmap();
            btnBorderColorExpressionBottom.Image = CyraVex.Resources.Graphic.GetLocalIcon16(objAssembly, "Design.Report.Expression.ico").ToBitmap();
            btnBorderColorExpressionLeft.Image = CyraVex.Resources.Graphic.GetLocalIcon16(objAssembly, "Design.Report.Expression.ico").ToBitmap();
            btnFontColorExpression.Image = CyraVex.Resources.Graphic.GetLocalIcon16(objAssembly, "Design.Report.Expression.ico").ToBitmap();
            btnFillColorExpression.Image = CyraVex.Resources.Graphic.GetLocalIcon16(objAssembly, "Design.Report.Expression.ico").ToBitmap();
            btnFillEndColorExpression.Image = CyraVex.Resources.Graphic.GetLocalIcon16(objAssembly, "Design.Report.Expression.ico").ToBitmap();
            btnEmbededImage.Image = CyraVex.Resources.Graphic.GetLocalIcon16(objAssembly, "Design.Image.ico").ToBitmap();
            btnEmbededImageExpression.Image = CyraVex.Resources.Graphic.GetLocalIcon16(objAssembly, "Design.Report.Expression.ico").ToBitmap();
            btnExternalImageExpression.Image = CyraVex.Resources.Graphic.GetLocalIcon16(objAssembly, "Design.Report.Expression.ico").ToBitmap();
            btnDatabaseImage.Image = CyraVex.Resources.Graphic.GetLocalIcon16(objAssembly, "Design.Image.ico").ToBitmap();
            btnDatabaseImageExpression.Image = CyraVex.Resources.Graphic.GetLocalIcon16(objAssembly, "Design.Report.Expression.ico").ToBitmap();
            btnFontStyleExpression.Image = CyraVex.Resources.Graphic.GetLocalIcon16(objAssembly, "Design.Report.Expression.ico").ToBitmap();
            btnWeightExpression.Image = CyraVex.Resources.Graphic.GetLocalIcon16(objAssembly, "Design.Report.Expression.ico").ToBitmap();
            btnFontDecorationExpression.Image = CyraVex.Resources.Graphic.GetLocalIcon16(objAssembly, "Design.Report.Expression.ico").ToBitmap();
            btnHorizontalAlignExpression.Image = CyraVex.Resources.Graphic.GetLocalIcon16(objAssembly, "Design.Report.Expression.ico").ToBitmap();
            btnSizeExpression.Image = CyraVex.Resources.Graphic.GetLocalIcon16(objAssembly, "Design.Report.Expression.ico").ToBitmap();
            btnFontFamilyExpression.Image = CyraVex.Resources.Graphic.GetLocalIcon16(objAssembly, "Design.Report.Expression.ico").ToBitmap();
            btnFormatCodeExpression.Image = CyraVex.Resources.Graphic.GetLocalIcon16(objAssembly, "Design.Report.Expression.ico").ToBitmap();
            btnLanguageExpression.Image = CyraVex.Resources.Graphic.GetLocalIcon16(objAssembly, "Design.Report.Expression.ico").ToBitmap();
            cmdBottomMarginFx.Image = CyraVex.Resources.Graphic.GetLocalIcon16(objAssembly, "Design.Report.Expression.ico").ToBitmap();
            cmdLeftMarginFx.Image = CyraVex.Resources.Graphic.GetLocalIcon16(objAssembly, "Design.Report.Expression.ico").ToBitmap();
            cmdRightMarginFx.Image = CyraVex.Resources.Graphic.GetLocalIcon16(objAssembly, "Design.Report.Expression.ico").ToBitmap();
            cmdTopMarginFx.Image = CyraVex.Resources.Graphic.GetLocalIcon16(objAssembly, "Design.Report.Expression.ico").ToBitmap();
        }
        /// <summary>
        /// Fills control captions from localized strings looked up by key in this assembly. Field
        /// labels get a trailing ":" appended, while tab pages, radio buttons, the form title and
        /// the command buttons use the string as returned.
        /// </summary>
        private void LoadTextResources()
        {
            tpBorderAndLine.Text = CyraVex.Resources.Text.GetLocal(System.Reflection.Assembly.GetExecutingAssembly(), "CyraVex.Designer.RDLReport.StyleProperties.BorderAndLine");
            tpFont.Text = CyraVex.Resources.Text.GetLocal(System.Reflection.Assembly.GetExecutingAssembly(), "CyraVex.Designer.RDLReport.StyleProperties.Text");
            lblFontDecoration.Text = CyraVex.Resources.Text.GetLocal(System.Reflection.Assembly.GetExecutingAssembly(), "CyraVex.Designer.RDLReport.StyleProperties.Decoration")+":";
            lblFontColor.Text = CyraVex.Resources.Text.GetLocal(System.Reflection.Assembly.GetExecutingAssembly(), "CyraVex.Designer.RDLReport.StyleProperties.Color") + ":";
            lblFontWeight.Text = CyraVex.Resources.Text.GetLocal(System.Reflection.Assembly.GetExecutingAssembly(), "CyraVex.Designer.RDLReport.StyleProperties.Weight") + ":";
            lblFontStyle.Text = CyraVex.Resources.Text.GetLocal(System.Reflection.Assembly.GetExecutingAssembly(), "CyraVex.Designer.RDLReport.StyleProperties.Style") + ":";
            lblFontSize.Text = CyraVex.Resources.Text.GetLocal(System.Reflection.Assembly.GetExecutingAssembly(), "CyraVex.Designer.RDLReport.StyleProperties.Size") + ":";
            lblFontFamily.Text = CyraVex.Resources.Text.GetLocal(System.Reflection.Assembly.GetExecutingAssembly(), "CyraVex.Designer.RDLReport.StyleProperties.Family") + ":";
            lblHorizontalAlign.Text = CyraVex.Resources.Text.GetLocal(System.Reflection.Assembly.GetExecutingAssembly(),"CyraVex.Designer.RDLReport.StyleProperties.HorizontalAlaign") + ":";
            lblVerticalAlaign.Text = CyraVex.Resources.Text.GetLocal(System.Reflection.Assembly.GetExecutingAssembly(), "CyraVex.Designer.RDLReport.StyleProperties.VerticalAlaign") + ":";
            lblLanguage.Text = CyraVex.Resources.Text.GetLocal(System.Reflection.Assembly.GetExecutingAssembly(), "CyraVex.Designer.RDLReport.StyleProperties.Language") + ":";
            lblFormatFormatCode.Text = CyraVex.Resources.Text.GetLocal(System.Reflection.Assembly.GetExecutingAssembly(), "CyraVex.Designer.RDLReport.Common.FormatCode") + ":";
            lblBorderColorDefault.Text = CyraVex.Resources.Text.GetLocal(System.Reflection.Assembly.GetExecutingAssembly(), "CyraVex.Designer.RDLReport.StyleProperties.ColorDefault") + ":";
            lblBorderColorTop.Text = CyraVex.Resources.Text.GetLocal(System.Reflection.Assembly.GetExecutingAssembly(), "CyraVex.Designer.RDLReport.StyleProperties.ColorTop") + ":";
            lblBorderColorRight.Text = CyraVex.Resources.Text.GetLocal(System.Reflection.Assembly.GetExecutingAssembly(), "CyraVex.Designer.RDLReport.StyleProperties.ColorRight") + ":";
            lblBorderColorBottom.Text = CyraVex.Resources.Text.GetLocal(System.Reflection.Assembly.GetExecutingAssembly(), "CyraVex.Designer.RDLReport.StyleProperties.ColorBottom") + ":";
            lblBorderColorLeft.Text = CyraVex.Resources.Text.GetLocal(System.Reflection.Assembly.GetExecutingAssembly(), "CyraVex.Designer.RDLReport.StyleProperties.ColorLeft") + ":";
            lblBorderWidthDefault.Text = CyraVex.Resources.Text.GetLocal(System.Reflection.Assembly.GetExecutingAssembly(), "CyraVex.Designer.RDLReport.StyleProperties.WidthDefault") + ":";
            lblBorderWidthTop.Text = CyraVex.Resources.Text.GetLocal(System.Reflection.Assembly.GetExecutingAssembly(), "CyraVex.Designer.RDLReport.StyleProperties.WidthTop") + ":";
            lblBorderWidthRight.Text = CyraVex.Resources.Text.GetLocal(System.Reflection.Assembly.GetExecutingAssembly(), "CyraVex.Designer.RDLReport.StyleProperties.WidthRight") + ":";
            lblBorderWidthBottom.Text = CyraVex.Resources.Text.GetLocal(System.Reflection.Assembly.GetExecutingAssembly(), "CyraVex.Designer.RDLReport.StyleProperties.WidthBottom") + ":";
            lblBorderWidthLeft.Text = CyraVex.Resources.Text.GetLocal(System.Reflection.Assembly.GetExecutingAssembly(), "CyraVex.Designer.RDLReport.StyleProperties.WidthLeft") + ":";
            lblBorderStyleDefault.Text = CyraVex.Resources.Text.GetLocal(System.Reflection.Assembly.GetExecutingAssembly(), "CyraVex.Designer.RDLReport.StyleProperties.StyleDefault") + ":";
            lblBorderStyleTop.Text = CyraVex.Resources.Text.GetLocal(System.Reflection.Assembly.GetExecutingAssembly(), "CyraVex.Designer.RDLReport.StyleProperties.StyleTop") + ":";
            lblBorderStyleRight.Text = CyraVex.Resources.Text.GetLocal(System.Reflection.Assembly.GetExecutingAssembly(), "CyraVex.Designer.RDLReport.StyleProperties.StyleRight") + ":";
            lblBorderStyleBottom.Text = CyraVex.Resources.Text.GetLocal(System.Reflection.Assembly.GetExecutingAssembly(), "CyraVex.Designer.RDLReport.StyleProperties.StyleBottom") + ":";
            lblBorderStyleLeft.Text = CyraVex.Resources.Text.GetLocal(System.Reflection.Assembly.GetExecutingAssembly(), "CyraVex.Designer.RDLReport.StyleProperties.StyleLeft") + ":";
            tpFill.Text = CyraVex.Resources.Text.GetLocal(System.Reflection.Assembly.GetExecutingAssembly(), "CyraVex.Designer.RDLReport.StyleProperties.Fill");
            lblFillEndColor.Text = CyraVex.Resources.Text.GetLocal(System.Reflection.Assembly.GetExecutingAssembly(), "CyraVex.Designer.RDLReport.StyleProperties.EndColor") + ":";
            lblFillGradient.Text = CyraVex.Resources.Text.GetLocal(System.Reflection.Assembly.GetExecutingAssembly(), "CyraVex.Designer.RDLReport.StyleProperties.Gradient") + ":";
            // The fill colour label reuses the same Color key as the font colour label, so both
            // show the same localized word.
            lblFillColor.Text = CyraVex.Resources.Text.GetLocal(System.Reflection.Assembly.GetExecutingAssembly(), "CyraVex.Designer.RDLReport.StyleProperties.Color") + ":";
            tpPadding.Text = CyraVex.Resources.Text.GetLocal(System.Reflection.Assembly.GetExecutingAssembly(), "CyraVex.Designer.RDLReport.StyleProperties.Padding");
            lblPaddingTop.Text = CyraVex.Resources.Text.GetLocal(System.Reflection.Assembly.GetExecutingAssembly(), "CyraVex.Designer.RDLReport.StyleProperties.PaddingTop") + ":";
            lblPaddingRight.Text = CyraVex.Resources.Text.GetLocal(System.Reflection.Assembly.GetExecutingAssembly(), "CyraVex.Designer.RDLReport.StyleProperties.PaddingRight") + ":";
            lblPaddingBottom.Text = CyraVex.Resources.Text.GetLocal(System.Reflection.Assembly.GetExecutingAssembly(), "CyraVex.Designer.RDLReport.StyleProperties.PaddingBottom") + ":";
            lblPaddingLeft.Text = CyraVex.Resources.Text.GetLocal(System.Reflection.Assembly.GetExecutingAssembly(), "CyraVex.Designer.RDLReport.StyleProperties.PaddingLeft") + ":";
            tpImage.Text = CyraVex.Resources.Text.GetLocal(System.Reflection.Assembly.GetExecutingAssembly(), "CyraVex.Designer.RDLReport.StyleProperties.Image");
            lblImageSource.Text = CyraVex.Resources.Text.GetLocal(System.Reflection.Assembly.GetExecutingAssembly(), "CyraVex.Designer.RDLReport.StyleProperties.BackgroundImageSource") + ":";
            rbImageSourceEmbeded.Text = CyraVex.Resources.Text.GetLocal(System.Reflection.Assembly.GetExecutingAssembly(), "CyraVex.Designer.RDLReport.StyleProperties.Embeded");
            rbImageSourceExternal.Text = CyraVex.Resources.Text.GetLocal(System.Reflection.Assembly.GetExecutingAssembly(),  "CyraVex.Designer.RDLReport.StyleProperties.External");
            rbImageSourceDatabase.Text = CyraVex.Resources.Text.GetLocal(System.Reflection.Assembly.GetExecutingAssembly(),  "CyraVex.Designer.RDLReport.StyleProperties.Database");
            lbBackgroundRepeat.Text = CyraVex.Resources.Text.GetLocal(System.Reflection.Assembly.GetExecutingAssembly(), "CyraVex.Designer.RDLReport.StyleProperties.BackgroundRepeat") + ":";
            // Assigning Text here sets the form's title bar caption.
            Text = CyraVex.Resources.Text.GetLocal(System.Reflection.Assembly.GetExecutingAssembly(),"CyraVex.Designer.RDLReport.StyleProperties.StyleProperties");
            btnCopyStyle.Text = CyraVex.Resources.Text.GetLocal(System.Reflection.Assembly.GetExecutingAssembly(),"CyraVex.Designer.RDLReport.StyleProperties.CopyStyle");
            btnPastStyle.Text = CyraVex.Resources.Text.GetLocal(System.Reflection.Assembly.GetExecutingAssembly(),"CyraVex.Designer.RDLReport.StyleProperties.PastStyle");
            btnEditStyleList.Text = CyraVex.Resources.Text.GetLocal(System.Reflection.Assembly.GetExecutingAssembly(), "CyraVex.Designer.RDLReport.StyleProperties.EditStyleList");
            // OK and Cancel are fetched with Text.Get and a plain key, without the assembly
            // argument that every other lookup here passes.
            btnOK.Text = CyraVex.Resources.Text.Get("OK");
            btnCancel.Text = CyraVex.Resources.Text.Get("Cancel");
        }

        /// <summary>
        /// Pushes an edit made to one style onto a set of styles without overwriting settings the
        /// user left alone. Each property is copied to a target only when oldStyle and newStyle
        /// differ on it. Example: old FontSize "10pt", new "12pt", target "8pt": the target becomes
        /// "12pt". If FontFamily was not changed, the target keeps its own family. An empty list
        /// changes nothing.
        /// </summary>
        private void PropagateStyle(List<Style> styles, Style oldStyle, Style newStyle)
        {
            // Every comparison reads only oldStyle and newStyle, so the outcome for one target
            // does not depend on the targets handled before it.
            foreach (Style style in styles)
            {
                //Font
                if (oldStyle.FontFamily != newStyle.FontFamily)
                    style.FontFamily = newStyle.FontFamily;

                // Font size, style and weight are compared as whole values, so any change to the
                // stored text, even one between equivalent spellings, is propagated.
                if (oldStyle.FontSize != newStyle.FontSize)
                    style.FontSize = newStyle.FontSize;

                if (oldStyle.FontStyle != newStyle.FontStyle)
                    style.FontStyle = newStyle.FontStyle;

                if (oldStyle.FontWeight != newStyle.FontWeight)
                    style.FontWeight = newStyle.FontWeight;

                // Colour is a ReportColor built by SaveData, and the != here decides whether it is
                // copied.
                if (oldStyle.Color != newStyle.Color)
                    style.Color = newStyle.Color;

                if (oldStyle.TextDecoration != newStyle.TextDecoration)
                    style.TextDecoration = newStyle.TextDecoration;

                if (oldStyle.TextAlign != newStyle.TextAlign)
                    style.TextAlign = newStyle.TextAlign;

                if (oldStyle.VerticalAlign != newStyle.VerticalAlign)
                    style.VerticalAlign = newStyle.VerticalAlign;

                if (oldStyle.Language != newStyle.Language)
                    style.Language = newStyle.Language;

                // Format is the last text setting. Together with Language and the alignments, it
                // is handled the same way as the font fields.
                if (oldStyle.Format != newStyle.Format)
                    style.Format = newStyle.Format;


                //Border
                if(oldStyle.BorderStyle.Default!=newStyle.BorderStyle.Default)
                    style.BorderStyle.Default=newStyle.BorderStyle.Default;

                // Border settings are compared per side and per attribute. Changing only the
                // default width leaves each target's Top, Right, Bottom and Left widths as they
                // were.
                if(oldStyle.BorderWidth.Default!=newStyle.BorderWidth.Default)
                    style.BorderWidth.Default=newStyle.BorderWidth.Default;

                if(oldStyle.BorderColor.Default!=newStyle.BorderColor.Default)
                    style.BorderColor.Default=newStyle.BorderColor.Default;

                // The Top side is independent of Default. A target whose Top differs from Default
                // keeps that override unless the Top value itself was edited.
                if(oldStyle.BorderStyle.Top!=newStyle.BorderStyle.Top)
                    style.BorderStyle.Top=newStyle.BorderStyle.Top;

                if(oldStyle.BorderWidth.Top!=newStyle.BorderWidth.Top)
                    style.BorderWidth.Top=newStyle.BorderWidth.Top;

                if(oldStyle.BorderColor.Top!=newStyle.BorderColor.Top)
                    style.BorderColor.Top=newStyle.BorderColor.Top;

                if(oldStyle.BorderStyle.Right!=newStyle.BorderStyle.Right)
                    style.BorderStyle.Right=newStyle.BorderStyle.Right;

                if(oldStyle.BorderWidth.Right!=newStyle.BorderWidth.Right)
                    style.BorderWidth.Right=newStyle.BorderWidth.Right;

                if(oldStyle.BorderColor.Right!=newStyle.BorderColor.Right)
                    style.BorderColor.Right=newStyle.BorderColor.Right;

                // Bottom follows the same per-attribute rule as the other sides, so style, width
                // and colour can each propagate alone.
                if(oldStyle.BorderStyle.Bottom!=newStyle.BorderStyle.Bottom)
                    style.BorderStyle.Bottom=newStyle.BorderStyle.Bottom;

                if(oldStyle.BorderWidth.Bottom!=newStyle.BorderWidth.Bottom)
                    style.BorderWidth.Bottom=newStyle.BorderWidth.Bottom;

                if(oldStyle.BorderColor.Bottom!=newStyle.BorderColor.Bottom)
                    style.BorderColor.Bottom=newStyle.BorderColor.Bottom;

                if(oldStyle.BorderStyle.Left!=newStyle.BorderStyle.Left)
                    style.BorderStyle.Left=newStyle.BorderStyle.Left;

                if(oldStyle.BorderWidth.Left!=newStyle.BorderWidth.Left)
                    style.BorderWidth.Left=newStyle.BorderWidth.Left;

                if(oldStyle.BorderColor.Left!=newStyle.BorderColor.Left)
                    style.BorderColor.Left=newStyle.BorderColor.Left;

                //Fill
                if (oldStyle.BackgroundColor != newStyle.BackgroundColor)
                    style.BackgroundColor = newStyle.BackgroundColor;

                // The gradient type and the end colour are propagated separately from
                // BackgroundColor. Changing only the end colour leaves each target's gradient type
                // untouched.
                if (oldStyle.BackgroundGradientType != newStyle.BackgroundGradientType)
                    style.BackgroundGradientType = newStyle.BackgroundGradientType;

                if (oldStyle.BackgroundGradientEndColor != newStyle.BackgroundGradientEndColor)
                    style.BackgroundGradientEndColor = newStyle.BackgroundGradientEndColor;

                //Padding
                if (oldStyle.PaddingTop != newStyle.PaddingTop)
                    style.PaddingTop = newStyle.PaddingTop;

                // Padding values are the converted text from SaveData, so the comparison is on
                // that stored text.
                if (oldStyle.PaddingRight != newStyle.PaddingRight)
                    style.PaddingRight = newStyle.PaddingRight;

                if (oldStyle.PaddingBottom != newStyle.PaddingBottom)
                    style.PaddingBottom = newStyle.PaddingBottom;

                if (oldStyle.PaddingLeft != newStyle.PaddingLeft)
                    style.PaddingLeft = newStyle.PaddingLeft;

                //Image
                if (oldStyle.BackgroundImage.BackgroundRepeat != newStyle.BackgroundImage.BackgroundRepeat)
                    style.BackgroundImage.BackgroundRepeat = image.BackgroundRepeat;

                // The image branch compares oldStyle.BackgroundImage with newStyle.BackgroundImage
                // but takes the value to assign from the image field, which SaveData filled from
                // the Image tab.
                if (oldStyle.BackgroundImage.MIMEType != newStyle.BackgroundImage.MIMEType)
                    style.BackgroundImage.MIMEType = image.MIMEType;

                // The source kind (Embedded, External or Database) is copied separately from
                // Value, so a target can receive a new source while keeping its own value, if only
                // the source was changed.
                if (oldStyle.BackgroundImage.Source != newStyle.BackgroundImage.Source)
                    style.BackgroundImage.Source = image.Source;

                if (oldStyle.BackgroundImage.Value != newStyle.BackgroundImage.Value)
                    style.BackgroundImage.Value = image.Value;
            }
        }
        /// <summary>
        /// All three image-source radio buttons route to the same routine. Whichever button fires,
        /// the enabled state is recomputed from all three Checked flags.
        /// </summary>
        private void rbExternalImage_CheckedChanged(object sender, EventArgs e)
        {
            UpdateImageImageSourceControls();
        }
        private void rbImageSourceDatabase_CheckedChanged(object sender, EventArgs e)
        {
            UpdateImageImageSourceControls();
        }
        private void rbImageSourceEmbeded_CheckedChanged(object sender, EventArgs e)
        {
            UpdateImageImageSourceControls();
        }
        /// <summary>
        /// Overwrites the style's font, border, fill and padding settings with the current control
        /// text. Most free-text fields pass through reportLayout.Document.ConvertTexts2Values with
        /// dataSetText, while enum fields use Enum.Parse on the raw combo text. Enum.Parse throws
        /// ArgumentException when the text is not an enum name. Because this runs from FormClosing,
        /// such an exception leaves the closing handler before PropagateStyle runs.
        /// </summary>
        private void SaveData(Style style)
        {
            //Font	
            style.FontFamily = reportLayout.Document.ConvertTexts2Values(dataSetText, cbFontFamily.Text);
            // Font size is kept as converted text rather than parsed into a Unit, so expressions
            // beginning with "=" can be stored here.
            style.FontSize = reportLayout.Document.ConvertTexts2Values(dataSetText, cbFontSize.Text);
            style.FontStyle = reportLayout.Document.ConvertTexts2Values(dataSetText, cbFontStyle.Text);
            style.FontWeight = reportLayout.Document.ConvertTexts2Values(dataSetText, cbFontWeight.Text);
            // ReportColor takes the converted colour text and a System.Drawing colour. Font colour
            // passes Black, borders Silver, fill White and the gradient end Transparent.
            style.Color = new ReportColor(reportLayout.Document.ConvertTexts2Values(dataSetText, cbFontColorName.Text), System.Drawing.Color.Black);
            style.TextDecoration = reportLayout.Document.ConvertTexts2Values(dataSetText, cbFontDecoration.Text);
            style.TextAlign = reportLayout.Document.ConvertTexts2Values(dataSetText, cbHorizontalAlign.Text);
            // Vertical alignment skips ConvertTexts2Values and must be an exact VerticalAlignEnum
            // name, so no expression can be saved for it.
            style.VerticalAlign = (VerticalAlignEnum)Enum.Parse(typeof(VerticalAlignEnum), cbVerticalAlaign.Text);

            // Language starts empty. If displayNameToName is null, or the text neither starts with
            // "=" nor matches a key, the style ends with an empty Language. Example: an unknown
            // plain name typed by hand saves "".
            style.Language = "";
            if (displayNameToName != null)
            {
                string schLanguage = cbLanguage.Text;
                // An expression may mention languages by their display names inside quotes. Each
                // quoted display name is replaced by its mapped name before conversion. Example:
                // with a map entry "A" to "a1", the text ="A" becomes ="a1".
                if (cbLanguage.Text.StartsWith("="))
                {
                    foreach (string strSchemeDisplayName in displayNameToName.Keys)
                    {
                        // Only quoted occurrences are matched, so a display name written without
                        // quotes, or as part of a longer quoted string, stays as typed.
                        if (schLanguage.Contains("\"" + strSchemeDisplayName + "\""))
                        {
                            schLanguage = schLanguage.Replace("\"" + strSchemeDisplayName + "\"", "\"" + displayNameToName[strSchemeDisplayName] + "\"");
                        }
                    }                    
                    // Only the expression path goes through ConvertTexts2Values. A plain selection
                    // stores the mapped name directly.
                    style.Language = reportLayout.Document.ConvertTexts2Values(dataSetText,schLanguage);
                }
                else if (displayNameToName.ContainsKey(cbLanguage.Text))
                {
                    // A plain entry must match a map key exactly. The stored value is the mapped
                    // name, not the text shown in the combo box.
                    style.Language = displayNameToName[cbLanguage.Text];
                }
            }

            style.Format = reportLayout.Document.ConvertTexts2Values(dataSetText, cbFormatFormatCode.Text);

            //Border		
            style.BorderStyle.Default = (BorderStyleEnum)Enum.Parse(typeof(BorderStyleEnum), cbBorderStyleDefault.Text);
            // Border widths are parsed with Unit.Unit.Parse and not passed through
            // ConvertTexts2Values. The default width reads cbBorderAndLineWidth, which is the box
            // for the Default row.
            style.BorderWidth.Default = Unit.Unit.Parse(cbBorderAndLineWidth.Text);
            // The default border colour and each side colour are converted separately, so sides
            // left at their own text do not follow Default here.
            style.BorderColor.Default = new ReportColor(reportLayout.Document.ConvertTexts2Values(dataSetText, cbBorderColorNameDefault.Text), System.Drawing.Color.Silver);

            // Each side's border style is parsed like Default. A blank or unknown side entry
            // throws in the same way.
            style.BorderStyle.Top = (BorderStyleEnum)Enum.Parse(typeof(BorderStyleEnum), cbBorderStyleTop.Text);
            style.BorderWidth.Top = Unit.Unit.Parse(cbBorderWidthTop.Text);
            style.BorderColor.Top = new ReportColor(reportLayout.Document.ConvertTexts2Values(dataSetText, cbBorderColorNameTop.Text), System.Drawing.Color.Silver);

            style.BorderStyle.Right = (BorderStyleEnum)Enum.Parse(typeof(BorderStyleEnum), cbBorderStyleRight.Text);
            style.BorderWidth.Right = Unit.Unit.Parse(cbBorderWidthRight.Text);
            style.BorderColor.Right = new ReportColor(reportLayout.Document.ConvertTexts2Values(dataSetText, cbBorderColorNameRight.Text), System.Drawing.Color.Silver);

            style.BorderStyle.Bottom = (BorderStyleEnum)Enum.Parse(typeof(BorderStyleEnum), cbBorderStyleBottom.Text);
            style.BorderWidth.Bottom = Unit.Unit.Parse(cbBorderWidthBottom.Text);
            style.BorderColor.Bottom = new ReportColor(reportLayout.Document.ConvertTexts2Values(dataSetText, cbBorderColorNameBottom.Text), System.Drawing.Color.Silver);

            style.BorderStyle.Left = (BorderStyleEnum)Enum.Parse(typeof(BorderStyleEnum), cbBorderStyleLeft.Text);
            style.BorderWidth.Left = Unit.Unit.Parse(cbBorderWidthLeft.Text);
            style.BorderColor.Left = new ReportColor(reportLayout.Document.ConvertTexts2Values(dataSetText, cbBorderColorNameLeft.Text), System.Drawing.Color.Silver);

            //Fill
            style.BackgroundColor = new ReportColor(reportLayout.Document.ConvertTexts2Values(dataSetText, cbFillColorName.Text), Color.White);
            // The gradient type is parsed directly from cbFillGradient's text, so it accepts only
            // BackgroundGradientTypeEnum names.
            style.BackgroundGradientType = (BackgroundGradientTypeEnum)Enum.Parse(typeof(BackgroundGradientTypeEnum), cbFillGradient.Text);
            // The end colour is saved whatever the gradient type, so a value entered under one
            // gradient type is kept if the type changes.
            style.BackgroundGradientEndColor = new ReportColor(reportLayout.Document.ConvertTexts2Values(dataSetText, cbFillEndColorName.Text), Color.Transparent);

            //Padding
            style.PaddingTop = reportLayout.Document.ConvertTexts2Values(dataSetText, cbPaddingTop.Text);
            // Padding is stored as converted text with no unit parsing, so a malformed size is not
            // caught at this point.
            style.PaddingRight = reportLayout.Document.ConvertTexts2Values(dataSetText, cbPaddingRight.Text);
            style.PaddingBottom = reportLayout.Document.ConvertTexts2Values(dataSetText, cbPaddingBottom.Text);
            style.PaddingLeft = reportLayout.Document.ConvertTexts2Values(dataSetText, cbPaddingLeft.Text);

            //Image	
            if (rbImageSourceEmbeded.Checked)
            {
                // The image settings go to the image field, not to style.BackgroundImage. If no
                // source radio button is checked, Source and Value keep whatever image held
                // before.
                image.Source = SourceEnum.Embedded;
                image.Value = reportLayout.Document.ConvertTexts2Values(dataSetText, cbEmbededImage.Text);
            }
            else if (rbImageSourceExternal.Checked)
            {
                image.Source = SourceEnum.External;
                // External images store the converted text of cbExternalImage as Value. There is
                // no picker button for this source, only the expression button.
                image.Value = reportLayout.Document.ConvertTexts2Values(dataSetText, cbExternalImage.Text);
            }
            else if (rbImageSourceDatabase.Checked)
            {
                image.Source = SourceEnum.Database;
                // Database images take their value from cbDatabaseImage. This is the only branch
                // that also sets a MIME type.
                image.Value = reportLayout.Document.ConvertTexts2Values(dataSetText, cbDatabaseImage.Text);

                // MIMEType is set only when the MimeType string equals an enum name exactly, with
                // a case-sensitive compare. Enum names are unique, so at most one value matches.
                // With no match, image.MIMEType keeps its previous value.
                foreach (MimeTypeEn mt in Enum.GetValues(typeof(MimeTypeEn)))
                {
                    if (mt.ToString() == MimeType)
                        image.MIMEType = mt;
                }
            }

            // Background repeat is parsed for every source, including when no source radio button
            // is checked.
            image.BackgroundRepeat = (BackgroundRepeatEn)Enum.Parse(typeof(BackgroundRepeatEn), cbImageBackgroundRepeat.Text);

            // The document's EmbeddedImages property is assigned the form's EmbeddedImages. Images
            // added through this dialog therefore reach the document when OK is pressed.
            reportLayout.Document.EmbeddedImages = EmbeddedImages;
        }
        /// <summary>
        /// Runs on every close. The location is stored before the result check, so it is recorded
        /// whether the dialog was accepted or cancelled.
        /// </summary>
        private void StyleProperties_FormClosing(object sender, FormClosingEventArgs e)
        {
            initialLocation = DesktopLocation;

            if(DialogResult==DialogResult.OK)
            {                
                // SaveData must run first so that Style holds the edited values when
                // PropagateStyle compares it with OldStyle. Reversing the two calls would
                // propagate the differences from before this edit.
                SaveData(Style);
                // Only an OK result reaches here. A cancelled dialog leaves Style and every entry
                // of Styles unchanged.
                PropagateStyle(Styles, OldStyle, Style);
            }
        }
        /// <summary>
        /// Enables only the controls belonging to the checked image source. Because each Enabled
        /// flag copies its radio button's Checked state, no source's controls are enabled when none
        /// is checked.
        /// </summary>
        private void UpdateImageImageSourceControls()
        {
            // The embedded source has a combo box, a picker button and an expression button, and
            // all three follow rbImageSourceEmbeded.
            cbEmbededImage.Enabled = rbImageSourceEmbeded.Checked;
            btnEmbededImage.Enabled = rbImageSourceEmbeded.Checked;
            btnEmbededImageExpression.Enabled = rbImageSourceEmbeded.Checked;

            // The external source has no picker button, so only its combo box and expression
            // button are toggled.
            cbExternalImage.Enabled = rbImageSourceExternal.Checked;
            btnExternalImageExpression.Enabled = rbImageSourceExternal.Checked;

            // The database source toggles three controls, like the embedded one.
            cbDatabaseImage.Enabled = rbImageSourceDatabase.Checked;
            btnDatabaseImage.Enabled = rbImageSourceDatabase.Checked;
            btnDatabaseImageExpression.Enabled = rbImageSourceDatabase.Checked;
        }

        /// <summary>
        /// Opens the expression editor seeded with the current font size text and the report and
        /// data set context. The combo box text is replaced only on OK, so Cancel leaves it as it
        /// was. SaveData later converts whatever text ends up in the box.
        /// </summary>
        private void btnSizeExpression_Click(object sender, EventArgs e)
        {
            EditExpression editExpression = new EditExpression();
            editExpression.InitialValue = cbFontSize.Text;
            editExpression.Report        = Report;
            editExpression.DataSetText = dataSetText;
            if (editExpression.ShowDialog() == DialogResult.OK)
            {
                cbFontSize.Text = editExpression.Value;
            }
        }
        /// <summary>
        /// Follows the same edit-on-OK pattern for the font weight box, whose text SaveData passes
        /// through ConvertTexts2Values into FontWeight.
        /// </summary>
        private void btnWeightExpression_Click(object sender, EventArgs e)
        {
            EditExpression editExpression = new EditExpression();
            editExpression.InitialValue = cbFontWeight.Text;
            editExpression.Report        = Report;
            editExpression.DataSetText = dataSetText;
            if (editExpression.ShowDialog() == DialogResult.OK)
            {
                cbFontWeight.Text = editExpression.Value;
            }
        }
        /// <summary>
        /// Follows the same pattern for the font style box. An expression written here is saved as
        /// text, not checked against fixed style names.
        /// </summary>
        private void btnFontStyleExpression_Click(object sender, EventArgs e)
        {
            EditExpression editExpression = new EditExpression();
            editExpression.InitialValue = cbFontStyle.Text;
            editExpression.Report        = Report;
            editExpression.DataSetText = dataSetText;
            if (editExpression.ShowDialog() == DialogResult.OK)
            {
                cbFontStyle.Text = editExpression.Value;
            }
        }
        /// <summary>
        /// Follows the same pattern for the text decoration box. A cancelled edit leaves the
        /// previous decoration text in place for SaveData.
        /// </summary>
        private void btnFontDecorationExpression_Click(object sender, EventArgs e)
        {
            EditExpression editExpression = new EditExpression();
            editExpression.InitialValue = cbFontDecoration.Text;
            editExpression.Report        = Report;
            editExpression.DataSetText = dataSetText;
            if (editExpression.ShowDialog() == DialogResult.OK)
            {
                cbFontDecoration.Text = editExpression.Value;
            }
        }
    }
}
