/*
 * Represents a group within a dimension, holding its numeric and string ids, its name and four
 * lists that link it to direct and indirect parent and child groups. The static lookups create a
 * DbGroup from the connection and let it fill either a new list or a new instance. They turn both
 * a null DbGroup and a nonzero load result into a null return, so callers must test for null.
 */
using System.Collections.Generic;
using CyraVex.Client;
using CyraVex.Objects.DB;

namespace CyraVex.Objects
{
    public class CyraVexGroup
    {
        private int dimensionId;

        public int DimensionId
        {
            get { return dimensionId; }
            set { dimensionId = value; }
        }

        private int id;

        public int Id
        {
            get { return id; }
            set { id = value; }
        }

        private string idStr;

        public string IdStr
        {
            get { return idStr; }
            set { idStr = value; }
        }

        private string name;

        public string Name
        {
            get { return name; }
            set { name = value; }
        }

        /// <summary>
        /// Starts as an empty list so callers can add to it without a check, but the setter accepts
        /// any list, including null.
        /// </summary>
        private List<CyraVexGroup> parents = new List<CyraVexGroup>();

        public List<CyraVexGroup> Parents
        {
            get { return parents; }
            set { parents = value; }
        }

        private List<CyraVexGroup> indirectParents = new List<CyraVexGroup>();

        public List<CyraVexGroup> IndirectParents
        {
            get { return indirectParents; }
            set { indirectParents = value; }
        }

        private List<CyraVexGroup> childs = new List<CyraVexGroup>();

        public List<CyraVexGroup> Childs
        {
            get { return childs; }
            set { childs = value; }
        }

        private List<CyraVexGroup> indirectChilds = new List<CyraVexGroup>();

        public List<CyraVexGroup> IndirectChilds
        {
            get { return indirectChilds; }
            set { indirectChilds = value; }
        }

        /// <summary>
        /// Explicit values pin Direct to 0 and Indirect to 1, so these numbers stay the same if the
        /// members are reordered.
        /// </summary>
        public enum RelationType
        {
            Direct = 0,
            Indirect = 1
        }


        public CyraVexGroup() { }

        /// <summary>
        /// A successful load that finds no rows returns an empty list, not null, so null means only
        /// a failed creation or a failed load.
        /// </summary>
        public static List<CyraVexGroup> GetGroups(CyraVexConnection connection)
        {
            List<CyraVexGroup> groups = new List<CyraVexGroup>();
            DbGroup dbGroup = DbGroup.CreateInstance(connection);
            if (dbGroup == null)
            {
                return null;
            }
            if (dbGroup.Load(groups) != 0)
            {
                return null;
            }
            return groups;
        }

        /// <summary>
        /// Same flow as the overload above, but the load is restricted to the given dimension id.
        /// </summary>
        public static List<CyraVexGroup> GetGroups(CyraVexConnection connection, int dimensionId)
        {
            List<CyraVexGroup> groups = new List<CyraVexGroup>();
            DbGroup dbGroup = DbGroup.CreateInstance(connection);
            if (dbGroup == null)
            {
                return null;
            }
            if (dbGroup.Load(groups, dimensionId) != 0)
            {
                return null;
            }
            return groups;
        }

        public static CyraVexGroup GetGroup(CyraVexConnection connection, string idStr)
        {
            CyraVexGroup group = new CyraVexGroup();
            DbGroup dbGroup = DbGroup.CreateInstance(connection);
            if (dbGroup == null)
            {
                return null;
            }
            if (dbGroup.Load(group, idStr) != 0)
            {
                return null;
            }
            // Guards against a load that reports success without filling the group: if "A" is
            // requested and IdStr is left null or holds another value, the caller gets null.
            if (group == null || group.IdStr != idStr)
            {
                return null;
            }
            return group;
        }

		public override string ToString()
		{
			// May return null while Name is unset.
			return Name;
		}
    }
}
