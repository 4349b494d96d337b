/*
 * Opens the embedded-images dialog for an image element or a background image. The dialog works on
 * the embedded images of the report being edited, reached through the instance. Changes to that
 * image list are written back even when the dialog is not confirmed. The selected image becomes
 * the new value only on OK.
 */
using System;
using System.Drawing.Design;
using CyraVex.Types.Attribute;
using System.ComponentModel;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using CyraVex.Designer.RDLReport.Element;
using CyraVex.Designer.PlugIn;
using CyraVex.Types;
using CyraVex.Objects;
using CyraVex.OpenSave;
using CyraVex.Document.Template.RDLReport;
using CyraVex.Designer.RDLReport.Types;

namespace CyraVex.Designer.RDLReport.TypeEditors
{
    internal class EmbeddedImageTypeEditor : UITypeEditor
    {
        IWindowsFormsEditorService edSvc;
        public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context)
        {
            if (context != null && context.Instance != null)
                return UITypeEditorEditStyle.Modal;

            return base.GetEditStyle(context);
        }

        public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
        {
            if (context != null && context.Instance != null)
            {
                if (provider != null)
                {

                    edSvc = (IWindowsFormsEditorService)provider.GetService(typeof(IWindowsFormsEditorService));
                    if (edSvc != null)
                    {
                        EmbeddedImagesForm ef = new EmbeddedImagesForm();
                        ef.EditEnabled = true;
                        // The image list is looked up differently for each instance type: through
                        // the element's template context for an ImageElement, and through the
                        // layout for a BackgroundImageType. Any other instance leaves the dialog's
                        // Images unset.
                        if (context.Instance is ImageElement)
                        {
                            ReportTemplateElementContext rtec = ((ImageElement)context.Instance).Context as ReportTemplateElementContext;
                            ef.Images = rtec.Layout.Document.EmbeddedImages;
                        }
                        else if (context.Instance is BackgroundImageType)
                        {
                            BackgroundImageType bi =(BackgroundImageType)context.Instance;
                            ef.Images = bi.Layout.EmbeddedImages ; 
                        }
                        if (value != null && value is EmbeddedImageInfo)
                        {
                            ef.SelectedImage = (EmbeddedImageInfo)value;

                        }
                        DialogResult dr = ef.ShowDialog();
                        // This check runs before the dialog result is tested, so images added or
                        // removed in the dialog are kept even when the user cancels.
                        if (ef.ImageListChanged)
                        {
                            if (context.Instance is ImageElement)
                            {
                                ReportTemplateElementContext rtec = ((ImageElement)context.Instance).Context as ReportTemplateElementContext;
                                rtec.Layout.Document.EmbeddedImages = ef.Images;
                            }
                            else if (context.Instance is BackgroundImageType)
                            {
                                BackgroundImageType bi = (BackgroundImageType)context.Instance;
                                bi.Layout.EmbeddedImages = ef.Images;
                            }
                        }
                        // On OK, the dialog's SelectedImage is returned as it is, whether or not
                        // it differs from the incoming value.
                        if (dr == DialogResult.OK)
                        {
                            return ef.SelectedImage;
                        }
                        else
                            return value;
                    }
                }
            }
            // When there is no context, instance, provider or editor service, the value is
            // returned unchanged and no dialog is shown.
            return value;
        }
    }
}
