/*
 * Public entry point for listing users, looking one up and changing the current password. Each
 * call creates a DbUserManager for the client's connection, opens it, does its work and closes it
 * in a finally block, so no database handle outlives a call. ChangePassword also switches off the
 * application-role setting for the duration and stores the new password on the connection once the
 * database accepts it.
 */
using System.Collections.Generic;
using CyraVex.Client.Manager.DB;

namespace CyraVex.Client.Manager.User
{
    public class UserManager : BusinessObject
    {
        public UserManager(CyraVexClient client) :
            base(client)
        {
        }

        public List<CyraVexUser> GetUsers()
        {
            // Returns a plain list with every Users property left null.
            return GetUsers(false);
        }

        public List<CyraVexUser> GetUsers(bool withGroups)
        {
            DbUserManager udb = null;

            try
            {
                udb = DbUserManager.CreateInstance(CyraVexClient.Connection);

                udb.Open();
                List<CyraVexUser> users = udb.GetUsers();
                // Group links are attached in place to the same list that is returned.
                if (withGroups)
                {
                    udb.GetGroups(users);
                }
                return users;
            }
            finally
            {
                if (udb != null)
                {
                    udb.Close();
                }
            }
        }

        public CyraVexUser GetUser(string name)
        {
            DbUserManager udb = null;

            try
            {
                udb = DbUserManager.CreateInstance(CyraVexClient.Connection);

                udb.Open();
                // A null result means no matching row; the handle is still closed.
                return udb.GetUser(name);
            }
            finally
            {
                if (udb != null)
                {
                    udb.Close();
                }
            }
        }

        public void ChangePassword(string newPassword)
        {
            // Saved so the finally block can restore the setting whatever happens.
            bool arState = CyraVexClient.Connection.ConfigurationInfo.Security.ApplicationRoleEnabled;
            DbUserManager udb = null;

            try
            {
                // Cleared before CreateInstance and Open, so the connection opened here sees it
                // disabled.
                CyraVexClient.Connection.ConfigurationInfo.Security.ApplicationRoleEnabled = false;

                udb = DbUserManager.CreateInstance(CyraVexClient.Connection);
                udb.Open();
                udb.ChangePassword(newPassword);

                // Reached only if the statement ran without throwing, so a failed change leaves
                // the stored password as it was.
                CyraVexClient.Connection.ConnectionInfo.Password = newPassword;
            }
            finally
            {
                CyraVexClient.Connection.ConfigurationInfo.Security.ApplicationRoleEnabled = arState;
                if (udb != null)
                {
                    udb.Close();
                }
            }
        }
    }
}
