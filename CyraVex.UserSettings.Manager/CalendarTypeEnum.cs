/*
 * Two calendar kinds numbered from 1, so the default value 0 matches neither.
 */
namespace CyraVex.UserSettings.Manager
{
    public enum CalendarTypeEnum
    {
        UserDefinition = 1,
        ISO_8601 = 2
    }
}
