/*
 * A box can only be handed a layout; it cannot be read back.
 */
namespace CyraVex.Designer.PlugIn
{
	public interface IBox
	{
        ILayout CurrentLayout { set; } 
	}
}
