/*
 * Turns the spaces of an ExternalDataSpace into ModelHierarchy relations. A space with a positive
 * HierarchyIn or HierarchyOut master id gets one relation for that direction; when one of its
 * references points at that master, the relation takes the reference's name and field links,
 * otherwise it is built from the master space found by id, with no links.
 */
using System.Collections.Generic;
using CyraVex.Document.Template.ExternalDataSpace;

namespace DecisionEngine
{
	public class ModelHierarchyHelper
	{
		public static List<ModelHierarchy> CreateHierarchy(ExternalDataSpace eds)
		{
			List<ModelHierarchy> hierarchy = new List<ModelHierarchy>();
			foreach (ExternalMeasureSpace space in eds.Spaces)
			{
				// A master id that matches no reference and resolves to no space yields no
				// relation.
				bool isSingleton = ModelSpace.IsSingleInstance(space);
				if (space.HierarchyIn > 0)
				{
					ExternalReference reference = FindRelation(space.References, space.HierarchyIn);
					if (reference == null)
					{
						ExternalMeasureSpace masterSpace = eds.Find(space.HierarchyIn) as ExternalMeasureSpace;
						if (masterSpace != null)
							hierarchy.Add(new ModelHierarchy(ModelDirectionEnum.In, null, masterSpace.Name, space.Name, space.TechName, isSingleton, isSingleton));
					}
					else
						hierarchy.Add(GetRelation(eds, reference, isSingleton, ModelDirectionEnum.In));
				}
				if (space.HierarchyOut > 0)
				{
					ExternalReference reference = FindRelation(space.References, space.HierarchyOut);
					if (reference == null)
					{
						ExternalMeasureSpace masterSpace = eds.Find(space.HierarchyOut) as ExternalMeasureSpace;
						if (masterSpace != null)
							hierarchy.Add(new ModelHierarchy(ModelDirectionEnum.Out, null, masterSpace.Name, space.Name, space.TechName, isSingleton, isSingleton));
					}
					else
						hierarchy.Add(GetRelation(eds, reference, isSingleton, ModelDirectionEnum.Out));
				}
			}
			return hierarchy;
		}
		/// <summary>
		/// Returns the first reference with a matching master id, or null when the list is null or
		/// nothing matches.
		/// </summary>
		private static ExternalReference FindRelation(List<ExternalReference> references, int masterId)
		{
			if (references != null)
			{
				foreach (ExternalReference key in references)
					if (key.MasterMeasure.Id == masterId) return key;
			}
			return null;
		}
		private static ModelHierarchy GetRelation(ExternalDataSpace eds, ExternalReference reference, bool isSingleton, ModelDirectionEnum settings)
		{
			// Single when the slave space is a singleton or its contract flag marks a single
			// hierarchy for this direction.
			ModelHierarchy hierarchy = new ModelHierarchy(settings, reference.Name, reference.MasterMeasure.Name, reference.SlaveMeasure.Name, reference.SlaveMeasure.TechName,
				isSingleton || ((settings == ModelDirectionEnum.In) ? ExternalContractFlag.IsSingleHierarchyInput(reference.SlaveMeasure.ContractFlag) : ExternalContractFlag.IsSingleHierarchyOutput(reference.SlaveMeasure.ContractFlag)), isSingleton);
			// Key is the master field id, value the slave field id; pairs where either id finds no
			// field are dropped.
			foreach (KeyValuePair<int, int> link in reference.LinkPair)
			{
				string slaveField = GetFieldById(eds, link.Value);
				string masterField = GetFieldById(eds, link.Key);
				if ((slaveField != null) && (masterField != null))
					hierarchy.Links.Add(new ModelHierarchyLink(slaveField, masterField));
			}
			return hierarchy;
		}
		/// <summary>
		/// Searches spaces in order and returns the first matching path, or null.
		/// </summary>
		private static string GetFieldById(ExternalDataSpace eds, int id)
		{
			foreach (ExternalMeasureSpace space in eds.Spaces)
			{
				string path = GetFieldById(space.Fields, id, string.Empty);
				if (path != null)
					return path;
			}
			return null;
		}
		private static string GetFieldById(ExternalFieldCollection fields, int id, string path)
		{
			foreach (ExternalField field in fields)
			{
				if (field.Id == id) return path + field.ToString();
				if (field.Fields != null)
				{
					// A parent's name joins the path only when Settings has both bits 2 and 8:
					// under "Address" with Settings 10, "City" yields "Address.City"; with
					// Settings 8, just "City".
					string internalPath = GetFieldById(field.Fields, id, ((field.Settings & 10) == 10) ? path + field.ToString() + "." : path);
					if (internalPath != null)
						return internalPath;
				}
			}
			return null;
		}
	}
}
