using CyraVex.Designer.Controls.Lang;

namespace CyraVex.Designer.RDLReport
{
	/// <summary>
	/// A toolbox text read from the string resources by its key, in the current language.
	/// </summary>
	public class ResourceString : IString
	{
		readonly string key;

		public ResourceString(string key)
		{
			this.key = key;
		}

		public string Text
		{
			get { return CyraVex.Resources.Text.GetLocal(typeof(ResourceString).Assembly, key); }
		}

		public override string ToString()
		{
			return Text;
		}
	}
}
