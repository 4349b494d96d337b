/*
 * A drop-down editor for a Border's style. It lists every value of the style's enum type, closes
 * the drop-down when the selection changes, and then writes the chosen value as the default style
 * with UseDefault switched on. The list box, the editor service and the focus flag are kept in
 * fields, because the event handlers reach them after EditValue has started the drop-down. For any
 * other instance, or when no editor service is available, editing falls back to the base
 * UITypeEditor.
 */
using System;
using System.Drawing.Design;
using System.ComponentModel;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using CyraVex.Designer.RDLReport.Element;
using CyraVex.Types.Attribute;
using CyraVex.Designer.RDLReport.Types;
using CyraVex.Document.Template.RDLReport;
using Border = CyraVex.Designer.RDLReport.Types.Border;
using BorderStyle = System.Windows.Forms.BorderStyle;


namespace CyraVex.Designer.RDLReport.TypeEditors
{
    internal class BorderStyleTypeEditor : UITypeEditor
    {
        IWindowsFormsEditorService edSvc;
        ListBox lbxValues;
        /// <summary>
        /// Records that the LostFocus handler has been attached, so that later mouse presses do not
        /// attach it again.
        /// </summary>
        bool handleLostfocus = false;
        public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context)
        {
            if (context != null && context.Instance != null)
                return UITypeEditorEditStyle.DropDown;

            return base.GetEditStyle(context);
        }

        public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
        {
            if (context != null && context.Instance != null)
            {
                if (provider != null)
                {
                    if (context.Instance is Border)
                    {
                        edSvc = (IWindowsFormsEditorService)provider.GetService(typeof(IWindowsFormsEditorService));
                        if (edSvc != null)
                        {
                            lbxValues = new ListBox();
                            lbxValues.BorderStyle = BorderStyle.None;
                            lbxValues.SelectedValueChanged += SelectedValueChanged;
                            lbxValues.MouseDown += OnMouseDown;
                            Border borderInfo = (Border)context.Instance;
                            // Every value of the current default's enum type is listed. The entry
                            // is marked as selected only when the border uses the default style
                            // and that value equals the current default.
                            foreach (BorderStyleEnum bse in Enum.GetValues(borderInfo.BorderStyle.Default.GetType()))
                            {
                                lbxValues.Items.Add(bse);
                                if (borderInfo.BorderStyle.UseDefault && borderInfo.BorderStyle.Default == bse)
                                {
                                    lbxValues.SelectedValue = bse;
                                }
                            }
                            // DropDownControl blocks until the drop-down is closed, either by the
                            // handlers below or by the grid. Only then is the selection read.
                            edSvc.DropDownControl(lbxValues);
                            if (lbxValues.SelectedIndex >= 0)
                            {
                                borderInfo.BorderStyle.Default = (BorderStyleEnum)lbxValues.SelectedItem;
                                borderInfo.BorderStyle.UseDefault = true;
                            }
                            return borderInfo.BorderStyle;

                        }
                    }
                }
            }
            return base.EditValue(context, provider, value);
        }
        /// <summary>
        /// The first press inside the list box hooks LostFocus, so that moving focus away from the
        /// list also closes the drop-down.
        /// </summary>
        void OnMouseDown(object sender, MouseEventArgs e)
        {
            if (!handleLostfocus)
            {
                if (lbxValues.ClientRectangle.Contains(lbxValues.PointToClient(new System.Drawing.Point(e.X, e.Y))))
                {
                    lbxValues.LostFocus += ValueChanged;
                    handleLostfocus = true;
                }
            }
        }
        void ValueChanged(object sender, EventArgs e)
        {
            if (edSvc != null)
                edSvc.CloseDropDown();
        }
        /// <summary>
        /// Any change of selection closes the drop-down at once, so one click both picks a style
        /// and commits it.
        /// </summary>
        void SelectedValueChanged(object sender, EventArgs e)
        {
            if (edSvc != null)
                edSvc.CloseDropDown();
        }
    }
}
