/*
 * Holds one field name pair of a hierarchy relation, both normalized by
 * DecisionLibrary.CorrectName.
 */
namespace DecisionEngine
{
	public class ModelHierarchyLink
	{
		public string MasterField { get; private set; }
		public string SlaveField { get; private set; }

		public ModelHierarchyLink(string masterField, string slaveField)
		{
			MasterField = DecisionLibrary.CorrectName(masterField);
			SlaveField = DecisionLibrary.CorrectName(slaveField);
		}
	}
}
