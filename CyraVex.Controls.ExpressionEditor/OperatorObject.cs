/*
 * Holds the help panel's list items: an operator carrying a display name, the text inserted into
 * the formula and a description, and a named group of such operators.
 */
using System.Collections.Generic;

namespace CyraVex.Controls.ExpressionEditor
{
	public class OperatorObject
	{
		string name;
		string aValue;
		string description;

		public string Name
		{
			get { return this.name; }
			set { this.name = value; }
		}

		public string Value
		{
			get { return this.aValue; }
			set { this.aValue = value; }
		}

		public string Description
		{
			get { return this.description; }
			set { this.description = value; }
		}

		public OperatorObject(string name, string value, string description)
		{
			this.name = name;
			this.aValue = value;
			this.description = description;
		}

		/// <summary>
		/// List boxes show items through ToString, so the name is what appears.
		/// </summary>
		public override string ToString() { return this.name; }
	}

	public class OperatorGroup
	{
		string name;
		List<OperatorObject> members;

		public string Name
		{
			get { return this.name; }
			set { this.name = value; }
		}
		public List<OperatorObject> Members
		{
			get { return this.members; }
			set { this.members = value; }
		}

		public OperatorGroup(string name, List<OperatorObject> members)
		{
			this.name = name;
			this.members = members;
		}

		public override string ToString() { return this.name; }
	}
}
