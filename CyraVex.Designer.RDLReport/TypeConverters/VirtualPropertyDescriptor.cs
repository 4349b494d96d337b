/*
 * A property descriptor that wraps another descriptor. It swaps in its own converter, display name
 * and description, and passes category, type, browsability, read-only state, value access, reset
 * and serialization to the wrapped descriptor. Its one change in behaviour is in SetValue. When
 * the grid assigns the localized expression entry instead of a real value, it opens an expression
 * dialog for the report and dataset it was given, and stores what the dialog returns.
 */
using System;
using System.ComponentModel;
using CyraVex.Resources;
using System.Windows.Forms;
using System.Reflection;
using CyraVex.Document.Template.RDLReport;

namespace CyraVex.Designer.RDLReport.TypeConverters
{
    public class VirtualPropertyDescriptor : PropertyDescriptor
    {
        /// <summary>
        /// The wrapped descriptor: every read and write on the component goes through it, so it
        /// must not be null.
        /// </summary>
        PropertyDescriptor pd;
        TypeConverter converter;
        string displayName;
        string description;
        Report report;
        string dataSetText;
        public override string Category
        {
            get
            {
                return pd.Category;
            }
        }

        public override Type ComponentType
        {
            get
            {
                return pd.ComponentType;
            }
        }

        public override TypeConverter Converter
        {
            get
            {
                return converter;
            }
        }

        public override string Description
        {
            get
            {
                return description;
            }
        }

        public override string DisplayName
        {
            get
            {
                return displayName;
            }
        }

        public override bool IsBrowsable
        {
            get
            {
                return pd.IsBrowsable;
            }
        }

        public override bool IsReadOnly
        {
            get { return pd.IsReadOnly; }
        }

        public override string Name
        {
            get { return pd.Name; }
        }

        public override Type PropertyType
        {
            get { return pd.PropertyType; }
        }

        public VirtualPropertyDescriptor(PropertyDescriptor pd, TypeConverter converter, string displayName, string description, Report report, string dataSetText)
            : base(pd)
        {
            this.pd = pd;
            this.converter = converter;
            this.displayName = displayName;
            this.description = description;
            this.report = report;
            this.dataSetText = dataSetText;
        }

        public override bool CanResetValue(object component)
        {
            return pd.CanResetValue(component);
        }
        public override object GetValue(object component)
        {
            return pd.GetValue(component);
        }
        public override void ResetValue(object component)
        {
            pd.ResetValue(component);
        }
        public override void SetValue(object component, object value)
        {
            // The grid passes the localized expression entry as if it were a value. It is compared
            // against the current resource text, so a match opens the editor instead of storing
            // the text.
            if (value.ToString() == CyraVex.Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), "CyraVex.Designer.RDLReport.Common.<Expression...>"))
            {
                string v = Convert.ToString(pd.GetValue(component));
                EditExpression ee = new EditExpression();
                // An empty current value starts the dialog with "= ", so the user begins with an
                // expression prefix. Any other value, including an existing plain string, is shown
                // as it is.
                if (string.IsNullOrEmpty (v))
                    ee.InitialValue = "= " ;
                else
                    ee.InitialValue = v;
                ee.Report = this.report;
                ee.ConstList = null;
                ee.DataSetText = this.dataSetText;
                if (ee.ShowDialog() == System.Windows.Forms.DialogResult.OK)
                {
                    // A result that is only "=" after trimming (for example "= ") clears the
                    // property to "". Any other result is stored untrimmed. If the dialog is
                    // cancelled, nothing is written.
                    if (ee.Value.Trim() == "=")
                        pd.SetValue(component,"");
                    else
                        pd.SetValue(component, ee.Value);
                }
            }
            else
                pd.SetValue(component, value);
        }
        public override bool ShouldSerializeValue(object component)
        {
            return pd.ShouldSerializeValue(component);
        }
    }
}
