/*
 * Contract that creates a dashboard item from a type string, and a sub-item from a type string and
 * its parent item.
 */
using CyraVex.Document.Template.Dashboard.Item.Base;

namespace CyraVex.Document.Template.Dashboard.Factory
{
    public interface DocumentFactory
    {
        DashboardItem GetItem(string type);
        DashboardSubItem GetSubItem(string type, DashboardItem item);
    }
}
