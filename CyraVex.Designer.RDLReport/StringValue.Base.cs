namespace CyraVex.Designer.RDLReport
{
	/// <summary>
	/// An entry of the expression editor's lists: the name shown and the text inserted.
	/// </summary>
	class StringValue
	{
		public StringValue(string name, string value)
		{
			Name = name;
			Value = value;
		}

		public string Name { get; private set; }

		public string Value { get; private set; }

		public override string ToString()
		{
			return Name;
		}
	}
}
