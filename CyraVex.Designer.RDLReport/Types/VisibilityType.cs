/*
 * Exposes an element's visibility settings as expandable sub-properties: an expression, a hidden
 * flag and a toggle item. It reads and writes the element's Item.Visibility directly, so there is
 * no separate copy to synchronize. Assigning the localized expression entry to Expression opens
 * the expression dialog instead of storing that text. When the layout document is available,
 * stored dataset values are shown as display texts while editing and converted back when saved.
 */
using System;
using System.Collections.Generic;
using CyraVex.Resources;
using CyraVex.Types.Attribute;
using System.ComponentModel;
using CyraVex.Designer.RDLReport.TypeConverters;
using CyraVex.Designer.RDLReport.Element;
using System.Reflection;

namespace CyraVex.Designer.RDLReport.Types
{
    [TypeConverter(typeof(SimpleTypeConverter))]
    public class VisibilityType
    {
        BaseElement element;
        [Browsable(false)]
        public BaseElement Element
        {
            get { return this.element; }
        }
        [TypeConverter(typeof(VisibilityTypeExpressionConverter))]
        [SimpleLocalize("CyraVex.Designer.RDLReport.Property.Display.VisibilityExpression", "CyraVex.Designer.RDLReport.Property.Display.VisibilityExpression.Description", "Property.Category.Display")]
        public string Expression
        {
            get { return this.element.Item.Visibility.Expression; }
            set 
            { 
                // The sentinel is compared against the current localized resource text. Every
                // other string, including empty, is stored as the expression directly.
                if (value == Text.GetLocal(Assembly.GetExecutingAssembly(), "CyraVex.Designer.RDLReport.Common.<Expression...>"))
                {
                    EditExpression ee = new EditExpression();
                    ee.Report = this.element.Report;
                    ee.ConstList = null;
                    ee.DataSetText = "";
                    // With a document, the element's DataSetName is looked up in the name-to-text
                    // map, so the dialog works with display texts. An unknown name leaves
                    // DataSetText as "". Without a document, the stored expression is passed as it
                    // is, without the "= " default.
                    if (this.element.ReportLayout != null && this.element.ReportLayout.Document != null)
                    {
                        Dictionary<string, string> l2t = this.element.ReportLayout.Document.GetDataSetsName2Text();
                        if (l2t.ContainsKey(this.element.DataSetName))
                            ee.DataSetText = l2t[this.element.DataSetName];
                        ee.InitialValue = this.element.ReportLayout.Document.ConvertValues2Texts(ee.DataSetText, string.IsNullOrEmpty(this.element.Item.Visibility.Expression) ? "= " : this.element.Item.Visibility.Expression);
                    }
                    else
                        ee.InitialValue = this.element.Item.Visibility.Expression;
                    if (ee.ShowDialog() == System.Windows.Forms.DialogResult.OK)
                    {
                        // A result of only "=" after trimming clears the expression. Otherwise the
                        // edited text is converted back to values when a document exists. A
                        // cancelled dialog changes nothing.
                        if (ee.Value.Trim() == "=")
                            this.element.Item.Visibility.Expression = "";
                        else
                        {
                                if (this.element.ReportLayout != null && this.element.ReportLayout.Document != null)
                                    this.element.Item.Visibility.Expression = this.element.ReportLayout.Document.ConvertTexts2Values(ee.DataSetText, ee.Value);
                                else
                                    this.element.Item.Visibility.Expression = ee.Value;
                        }
                    }
                }
                else
                    this.element.Item.Visibility.Expression = value; 
            }
        }
        [SimpleLocalize("CyraVex.Designer.RDLReport.Property.Display.VisibilityHidden", "CyraVex.Designer.RDLReport.Property.Display.VisibilityHidden.Description", "Property.Category.Display")]
        public bool Hidden
        {
            get { return this.element.Item.Visibility.Hidden; }
            set { this.element.Item.Visibility.Hidden = value; }
        }
        [SimpleLocalize("CyraVex.Designer.RDLReport.Property.Display.VisibilityToggleItem", "CyraVex.Designer.RDLReport.Property.Display.VisibilityToggleItem.Description", "Property.Category.Display")]
        public string ToggleItem
        {
            get { return this.element.Item.Visibility.ToggleItem; }
            set { this.element.Item.Visibility.ToggleItem = value; }
        }

        public VisibilityType(BaseElement element)
        {
            this.element = element;
        }
        /// <summary>
        /// Joins the three settings with ";", with the flag written as true or false. For example,
        /// expression "=x", hidden and toggle item "tb1" give "=x;true;tb1".
        /// </summary>
        public override string ToString()
        {
            return this.element.Item.Visibility.Expression + ";" + (this.element.Item.Visibility.Hidden ? "true" : "false") + ";" + this.element.Item.Visibility.ToggleItem;
        }
    }
}
