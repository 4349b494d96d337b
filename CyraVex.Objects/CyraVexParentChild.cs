/*
 * Describes a parent-child entry keyed by a string id, along with its name, group (numeric and
 * string id) and dimension id. The static methods load every entry, or one entry by id, through
 * DbParentChild and return null whenever the load reports a nonzero result.
 */
using System.Collections.Generic;
using CyraVex.Client;
using CyraVex.Objects.DB;

namespace CyraVex.Objects
{
    public class CyraVexParentChild
    {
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

        private int groupId;

        public int GroupId
        {
            get { return groupId; }
            set { groupId = value; }
        }

        private string groupIdStr;

        public string GroupIdStr
        {
            get { return groupIdStr; }
            set { groupIdStr = value; }
        }

        private int dimensionId;

        public int DimensionId
        {
            get { return dimensionId; }
            set { dimensionId = value; }
        }

        public CyraVexParentChild() { }

        /// <summary>
        /// An empty list means the load succeeded but found nothing, while null signals that the
        /// load reported failure.
        /// </summary>
        public static List<CyraVexParentChild> GetParentChilds(CyraVexConnection connection)
        {
            List<CyraVexParentChild> parentChilds = new List<CyraVexParentChild>();
            if (DbParentChild.CreateInstance(connection).Load(parentChilds) != 0)
            {
                return null;
            }
            return parentChilds;
        }

        /// <summary>
        /// Fills a freshly created instance in place and then checks that it really is the entry
        /// that was asked for.
        /// </summary>
        public static CyraVexParentChild GetParentChild(CyraVexConnection connection, string idStr)
        {
            CyraVexParentChild parentChild = new CyraVexParentChild();
            if (DbParentChild.CreateInstance(connection).Load(parentChild, idStr) != 0)
            {
                return null;
            }
            // If the load returns 0 but leaves IdStr unset or different, for example still null
            // after asking for "A", the method returns null instead of a blank entry.
            if (parentChild == null || parentChild.IdStr != idStr)
            {
                return null;
            }
            return parentChild;
        }

		public override string ToString()
		{
			// May return null while Name is unset.
			return Name;
		}
    }
}
