/*
 * Maps a dashboard item type string to a new responsive item object, and passes this factory to
 * each item it creates. Type strings that match no case produce null.
 */
using System;
using CyraVex.Document.Template.Dashboard.Item.Base;
using CyraVex.Document.Template.Dashboard.Item.Responsive;

namespace CyraVex.Document.Template.Dashboard.Factory
{
    public class ResponsiveDefaultDocumentFactory : DefaultDocumentFactory
    {
        public override DashboardItem GetItem(String type)
        {
            switch (type)
            {
                case "TimeSelect":
                    return new ResponsiveTimeSelectItem(this);
                case "ObjectSelect":
                    return new ResponsiveObjectSelectItem(this);

                case "Table":
                    return new ResponsiveTableItem(this);
                case "Chart":
                    return new ResponsiveChartItem(this);
                case "Gauge":
                    return new ResponsiveGaugeItem(this);

                case "Image":
                    return new ResponsiveImageItem(this);
                case "Label":
                    return new ResponsiveLabelItem(this);
                case "Status":
                    return new ResponsiveStatusItem(this);
                case "Text":
                    return new ResponsiveTextItem(this);
                case "Shape":
                    return new ResponsiveShapeItem(this);

                case "Grid":
                    return new Responsive.ResponsiveGridItem(this);
            }
            // Any other type string, including null, ends here; the base factory's GetItem is
            // never called, so callers must handle a null result.
            return null;
        }
    }
}
