/*
 * Lets the user pick an image document stored in the database for an image property. It decodes
 * the stored value into a document id, opens the open dialog filtered to image documents, and
 * preselects the current document and its folder when one is found. On OK, it encodes the chosen
 * document's id as the new value. It also sets the instance's MIME type by decoding the picked
 * image's content. In every other case, the incoming value is returned unchanged.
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
using System.Drawing;
using System.IO;
using CyraVex.Document.Template.RDLReport;
using CyraVex.Designer.RDLReport.Types;
using Image = System.Drawing.Image;

namespace CyraVex.Designer.RDLReport.TypeEditors
{
    internal class DatabaseImageTypeEditor : UITypeEditor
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
                        if (value != null && value is string)
                        {
                            string currentValue = (string)value;
                            // The stored property value is not the raw id. ImageElement converts
                            // between the stored form and the id string, both here and in
                            // GetDatabaseValueFromIdStr below.
                            string idStr = ImageElement.GetIdStrFromDatabaseValue(currentValue);
                            OpenSaveDialog osd = new OpenSaveDialog(Context.Client);
                            osd.Mode = OpenSaveDialog.DialogMode.Open;
                            osd.MultiSelect = false;
                            osd.SetFileGroups(new CyraVexDocument.DocumentType[] { CyraVexDocument.DocumentType.Image });

                            // With an empty id, or when no document is found for it, the dialog
                            // opens at its default location with nothing selected.
                            if (!String.IsNullOrEmpty(idStr))
                            {
                                CyraVexDocument curDoc = CyraVexDocument.GetDocument(Context.Client.Connection, idStr, false, true, false);
                                if (curDoc != null)
                                {
                                    osd.SetCurrentFolder(curDoc.ParentId);
                                    osd.SelectFile(curDoc.Id);
                                }
                            }

                            if (osd.ShowDialog() == DialogResult.OK)
                            {
                                // LoadContent is on only while SelectedItems[0] is read. That
                                // item's Content bytes are used below to decode the image.
                                // MultiSelect is off, so index 0 is the single pick.
                                osd.LoadContent = true;

                                CyraVexDocument selDoc = osd.SelectedItems[0];
                                osd.LoadContent = false;
                                currentValue = ImageElement.GetDatabaseValueFromIdStr(selDoc.IdStr);
                                // The MIME type comes from decoding the image itself, not from the
                                // document's name. It is written only to an ImageElement or a
                                // BackgroundImageType instance.
                                MimeTypeEn mimeType = ImageElement.GetImageReportMimeType(Image.FromStream(new MemoryStream(selDoc.Content)));
                                if (context.Instance is ImageElement)
                                {
                                    ((ImageElement)context.Instance).MimeType = mimeType;
                                }
                                else if (context.Instance is BackgroundImageType)
                                {
                                    ((BackgroundImageType)context.Instance).MimeType = mimeType;
                                }
                                return currentValue;

                            }
                            else
                                osd.Dispose();
                        }
                        // Reached when the value is not a string or the dialog was not confirmed.
                        // The property keeps its old value.
                        return value;
                    }
                }
            }
            return value;
        }
    }
}
