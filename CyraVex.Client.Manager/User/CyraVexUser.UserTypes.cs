/*
 * The numeric values match the integers read from the user table's type and sqltype columns.
 */
namespace CyraVex.Client.Manager.User
{
    public enum UserType
    {
        Administrator = 0,
        User = 1,
        Group = 2
    }

    public enum UserSqlType
    {
        Sql = 0,
        Domain = 1
    }
}
