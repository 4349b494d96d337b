/*
 * Abstract base giving report items a Style that the constructor creates, so it starts non-null.
 */
namespace CyraVex.Document.Template.RDLReport
{
	/// <summary>
	/// Summary description for StyleItem.
	/// </summary>
	public abstract class StyleItem
	{
		Style style;

		public Style Style
		{
			get
			{
				return this.style;
			}
			set
			{
				this.style = value;
			}
		}
		
		public StyleItem()
		{
			this.style = new Style();
		}
	}
}
