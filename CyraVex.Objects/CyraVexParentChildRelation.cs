/*
 * Pairs a parent object with a child object at a given level. The static method loads every such
 * pair for one dimension id and string id through DbParentChildRelation, returning the filled list
 * on success and null when the load reports a nonzero result.
 */
using System.Collections.Generic;
using CyraVex.Client;
using CyraVex.Objects.DB;

namespace CyraVex.Objects
{
    public class CyraVexParentChildRelation
    {
        private CyraVexObject parent;

        public CyraVexObject Parent
        {
            get { return parent; }
            set { parent = value; }
        }

        private CyraVexObject child;

        public CyraVexObject Child
        {
            get { return child; }
            set { child = value; }
        }

        private int level;

        public int Level
        {
            get { return level; }
            set { level = value; }
        }

        public CyraVexParentChildRelation() { }

        public static List<CyraVexParentChildRelation> GetParentChildRelations(CyraVexConnection connection, int dimensionId, string idStr)
        {
            List<CyraVexParentChildRelation> parentChildRelations = new List<CyraVexParentChildRelation>();
            if (DbParentChildRelation.CreateInstance(connection).Load(parentChildRelations, dimensionId, idStr) != 0)
            {
                return null;
            }
            return parentChildRelations;
        }

		public override string ToString()
		{
			// Joins both names with ", " and uses an empty string for a missing side, so a parent
			// "A" with no child gives "A, ".
			return (Parent != null ? Parent.Name : string.Empty) + ", " + (Child != null ? Child.Name : string.Empty);
		}
    }
}
