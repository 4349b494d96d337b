/*
 * Carries one row of the user table plus, after GetGroups, the members linked to it. Setters are
 * internal, so code outside this assembly can only read the values the database layer filled in.
 */
using System;
using System.Collections.Generic;

namespace CyraVex.Client.Manager.User
{
    public class CyraVexUser
    {
        private int id;
        private string name;
        private UserType type;
        private string description;
        /// <summary>
        /// Derived from the lowest bit of the stored sqltype column.
        /// </summary>
        private UserSqlType sqltype;
        private string fullName;
        private string email;
        /// <summary>
        /// Null unless GetGroups found at least one member for this entry; the same member object
        /// can appear in several parents' lists.
        /// </summary>
        private List<CyraVexUser> users;

        public int Id
        {
            get { return id; }
            internal set { id = value; }
        }

        public string Name
        {
            get { return name; }
            internal set { name = value; }
        }

        public UserType Type
        {
            get { return type; }
            internal set { type = value; }
        }

        public string Description
        {
            get { return description; }
            internal set { description = value; }
        }

        public UserSqlType Sqltype
        {
            get { return sqltype; }
            internal set { sqltype = value; }
        }

        public string FullName
        {
            get { return fullName; }
            internal set { fullName = value; }
        }

        public string Email
        {
            get { return email; }
            internal set { email = value; }
        }

        public List<CyraVexUser> Users
        {
            get { return users; }
            internal set { users = value; }
        }
    }
}
