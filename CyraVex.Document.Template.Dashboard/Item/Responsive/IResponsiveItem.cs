/*
 * Contract for items that expose responsive layout properties and a readable, writable integer
 * height.
 */
namespace CyraVex.Document.Template.Dashboard.Item.Responsive
{
    public interface IResponsiveItem
    {
        ResponsiveItemProperties Properties { get; }

        int Height { get; set; }
    }
}
