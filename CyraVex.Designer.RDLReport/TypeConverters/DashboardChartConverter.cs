/*
 * Hides selected members of a chart item in the property grid. It takes the descriptors the base
 * converter would return and drops those whose names are in a fixed set. It passes the rest on in
 * their original order.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using CyraVex.Types.Attribute;
using CyraVex.Designer.RDLReport.Types;
using CyraVex.Document.Template.RDLReport;

namespace CyraVex.Designer.RDLReport.TypeConverters
{
    internal class DashboardChartConverter : SimpleTypeConverter
    {
  
        public override PropertyDescriptorCollection GetProperties(ITypeDescriptorContext context, object value, Attribute[] attributes)
        {
            // Names are matched exactly, with the HashSet's default case-sensitive comparison. A
            // name here that the object does not expose is simply never matched, and nothing
            // fails.
            HashSet<string> removeProps = new HashSet<string>()
            {
                "Value",
                "LinkType",
                "LinkTab",
                 "BorderColor",
 "BorderWidth",
 "BorderStyle"

            };

            List<PropertyDescriptor> props = new List<PropertyDescriptor>();
            foreach (PropertyDescriptor pd in base.GetProperties(context, value, attributes))
                if (!removeProps.Contains(pd.Name))
                    props.Add(pd);
            return new PropertyDescriptorCollection(props.ToArray());
        }
    }
}
