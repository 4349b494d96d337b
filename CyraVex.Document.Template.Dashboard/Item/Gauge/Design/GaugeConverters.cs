using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using CyraVex.Document.Template.Dashboard.Design;

namespace CyraVex.Document.Template.Dashboard.Item.Gauge.Design
{
    /// <summary>
    /// The scale a zone or needle sits on, picked from 1..number of the gauge's scales.
    /// </summary>
    public class GaugeZoneScaleConverter : Int32Converter
    {
        protected virtual GaugeItem GetItem(object instance)
        {
            return ((GaugeZone)instance).Item;
        }

        public override bool GetStandardValuesSupported(ITypeDescriptorContext context)
        {
            return context != null && !(context.Instance is object[]);
        }

        public override StandardValuesCollection GetStandardValues(ITypeDescriptorContext context)
        {
            GaugeItem item = GetItem(context.Instance);
            List<int> values = new List<int>();
            for (int i = 1; item != null && item.Scales != null && i <= item.Scales.Length; i++)
            {
                values.Add(i);
            }
            return new StandardValuesCollection(values);
        }
    }

    public class GaugeNeedleScaleConverter : GaugeZoneScaleConverter
    {
        protected override GaugeItem GetItem(object instance)
        {
            return ((GaugeNeedle)instance).Item;
        }
    }

    /// <summary>
    /// The gauge's shape, shown in the grid as its expandable settings.
    /// </summary>
    public class GaugeShapeConverter : ReadOnlyConverter
    {
    }
}
