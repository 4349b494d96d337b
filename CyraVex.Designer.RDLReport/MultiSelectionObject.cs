/*
 * Immutable label/value pair with a selection flag, for multi-select entries; ToString returns the
 * label, so controls that display items through ToString show it.
 */
namespace CyraVex.Designer.RDLReport
{
	public class MultiSelectionObject
	{
		private string label;
		private string value;
		private bool selected;

		public string Label
		{
			get { return label; }
		}

		public string Value
		{
			get { return value; }
		}

		public bool Selected
		{
			get { return selected; }
		}

		public MultiSelectionObject(string label, string value, bool selected)
		{
			this.label = label;
			this.value = value;
			this.selected = selected;
		}

		public override string ToString()
		{
			return label;
		}
	}
}
