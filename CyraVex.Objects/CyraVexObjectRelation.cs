/*
 * Holds one relation record between objects, made up of an object id, its parent object id, a
 * group id, a parent group id and whether the link is direct or indirect. It has no loading logic
 * of its own.
 */
using System;

namespace CyraVex.Objects
{
    public class CyraVexObjectRelation
    {
        private int objectId;
        public int ObjectId
        {
            get { return objectId; }
            set { objectId = value; }
        }

        private int parentObjectId;
        public int ParentObjectId
        {
            get { return parentObjectId; }
            set { parentObjectId = value; }
        }

        private int groupId;
        public int GroupId
        {
            get { return groupId; }
            set { groupId = value; }
        }

        private int parentGroupId;
        public int ParentGroupId
        {
            get { return parentGroupId; }
            set { parentGroupId = value; }
        }

        public enum RelationType
        {
            Direct = 0,
            Indirect = 1
        }

        /// <summary>
        /// A new instance reads as Direct, because Direct is the enum's zero value.
        /// </summary>
        private RelationType type;

        public RelationType Type
        {
            get { return type; }
            set { type = value; }
        }

        public CyraVexObjectRelation() { }

		public override string ToString()
		{
			// Always returns an empty string, so lists that show this object display blank
			// entries.
			return string.Empty;
		}
    }
}
