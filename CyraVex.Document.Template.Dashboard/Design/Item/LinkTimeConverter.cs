/*
 * Property-grid converter that picks one time dimension from a dashboard item's loaded data. The
 * standard values are the loaded dimensions whose name is not used as a column reference by any
 * dimension and whose GroupIdStr DataSpaceOperation.DateType accepts, each wrapped in a new
 * DataSpaceDimension. Values go out as their ToString text and come back by matching a loaded
 * dimension's display Text.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using CyraVex.Document.Template.Dashboard.Item.Base;
using CyraVex.Document.Template.Dashboard.Util;
using CyraVex.Document.Template.Dashboard.Data.Def;
using CyraVex.DataEngine;

namespace CyraVex.Document.Template.Dashboard.Design.Item
{
    public class LinkTimeConverter : TypeConverter
    {
        public override bool GetStandardValuesSupported(ITypeDescriptorContext context)
        {
            // Always reports support, even when GetStandardValues finds no data and returns null.
            return true;
        }

        public override StandardValuesCollection GetStandardValues(ITypeDescriptorContext context)
        {
            if (context != null && context.Instance != null)
            {
                // The instance must be a single DashboardItem or this cast fails.
                DashboardItem item = (DashboardItem)context.Instance;

                if (item != null && item.Context != null && item.Context.Data != null)
                {
                    // Names referenced as columns are excluded from the list. Unlike the
                    // link-argument editor, dimensions that CheckConvertToDimension accepts are
                    // not excluded here.
                    HashSet<string> columns = new HashSet<string>(); 

                    for (int i = 0; i < item.Context.Data.LoadedDimensions; i++)
                    {
                        if (item.Context.Data.Dimensions[i].Columns != null)
                        {
                            for (int j = 0; j < item.Context.Data.Dimensions[i].LoadedColumns; j++)
                            {
                                columns.Add(item.Context.Data.Dimensions[i].Columns[j].ReferenceName);
                            }   
                        }
                    }

                    List<DataSpaceDimension> times = new List<DataSpaceDimension>();

                    for (int i = 0; i < item.Context.Data.LoadedDimensions; i++)
                    {
                        if (!columns.Contains(item.Context.Data.Dimensions[i].Name) &&
                            DataSpaceOperation.DateType(item.Context.Data.Dimensions[i].GroupIdStr))
                        {
                            times.Add(DataSpaceDimension.Create(item.Context.Data.Dimensions[i]));   
                        }
                    }
                    
                    return new StandardValuesCollection(times);
                }
            }

            return null;
        }

        public override bool CanConvertTo(ITypeDescriptorContext context, Type destinationType)
        {
            return destinationType == typeof(string);
        }

        public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType)
        {
            if (value != null)
            {
                return value.ToString();
            }

            // A null value converts to null, not an empty string.
            return null;
        }

        public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType)
        {
            return sourceType == typeof (string);
        }

        public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value)
        {
            if (context != null && context.Instance != null)
            {
                DashboardItem item = (DashboardItem)context.Instance;

                if (item != null && item.Context != null && item.Context.Data != null && value != null)
                {
                    for (int i = 0; i < item.Context.Data.LoadedDimensions; i++)
                    {
                        // The first dimension whose Text exactly equals the input wins, so
                        // duplicate texts resolve to the earliest one. No match, missing data or a
                        // null input yields null.
                        if (item.Context.Data.Dimensions[i].Text == value.ToString())
                        {
                            return new DataSpaceDimension(item.Context.Data.Dimensions[i].Name, item.Context.Data.Dimensions[i].Text);
                        }
                    }
                }
            }

            return null;
        }
    }
}
