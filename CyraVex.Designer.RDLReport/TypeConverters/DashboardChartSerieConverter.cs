/*
 * Hides two members of a chart series in the property grid. It filters the descriptors produced by
 * the base converter by exact name and keeps every other descriptor in its original order.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using CyraVex.Types.Attribute;
using CyraVex.Designer.RDLReport.Types;
using CyraVex.Document.Template.RDLReport;

namespace CyraVex.Designer.RDLReport.TypeConverters
{
    internal class DashboardChartSerieConverter : SimpleTypeConverter
    {
        public override PropertyDescriptorCollection GetProperties(ITypeDescriptorContext context, object value, Attribute[] attributes)
        {
            // Only these two exact, case-sensitive names are removed. Any name listed here that
            // the series does not have is ignored.
            HashSet<string> removeProps = new HashSet<string>()
            {
                "Text",
                "Agregation", 
            };

            List<PropertyDescriptor> props = new List<PropertyDescriptor>();
            foreach (PropertyDescriptor pd in base.GetProperties(context, value, attributes))
                if (!removeProps.Contains(pd.Name))
                    props.Add(pd);
            return new PropertyDescriptorCollection(props.ToArray());
        }
    }
}
