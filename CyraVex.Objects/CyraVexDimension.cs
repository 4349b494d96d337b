using System.Collections.Generic;
using CyraVex.Client;
using CyraVex.Objects.DB;

namespace CyraVex.Objects
{
    /// <summary>
    /// A reporting dimension identified by Id, under which groups and parent-child links are
    /// loaded.
    /// </summary>
    public class CyraVexDimension
    {
        private int id;

        public int Id
        {
            get { return id; }
            set { id = value; }
        }

        private string name;

        public string Name
        {
            get { return name; }
            set { name = value; }
        }

        public CyraVexDimension() { }

        /// <summary>
        /// Returns null when the load reports a nonzero result. Unlike CyraVexGroup.GetGroups,
        /// this does not check the created instance for null first.
        /// </summary>
        public static List<CyraVexDimension> GetDimensions(CyraVexConnection connection)
        {
            List<CyraVexDimension> dimensions = new List<CyraVexDimension>();
            if (DbDimension.CreateInstance(connection).Load(dimensions) != 0)
            {
                return null;
            }
            return dimensions;
        }

        public override string ToString()
        {
            return Name;
        }
    }
}
