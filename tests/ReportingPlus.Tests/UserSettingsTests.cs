using System.IO;
using CyraVex.Client;
using CyraVex.DB.Common;
using CyraVex.UserSettings.Manager;
using Xunit;

namespace ReportingPlus.Tests
{
    public class UserSettingsTests
    {
        [Fact]
        public void UserSettingIsStoredReadBackAndOverwritten()
        {
            string file = Path.GetTempFileName();
            try
            {
                CyraVexConnection connection = new CyraVexConnection();
                connection.ConfigurationInfo = new ConfigurationInfo();
                connection.ConfigurationInfo.Database.Type = ConfigurationInfo.DatabaseType.SqlCE;
                connection.ConnectionInfo = new ConnectionInfo { Server = file };
                connection.UserInfo = new UserInfo { Id = 7, Name = "tester" };
                DbCommon db = DbFactory.GetInstance(connection);
                db.Open();
                db.CreateCommand("CREATE TABLE UserSettings (UserId INTEGER, Parameter TEXT, Val TEXT, DocIdStr TEXT)").ExecuteNonQuery();
                db.Close();
                CyraVexClient client = new CyraVexClient(connection);
                UserSettingsManager settings = (UserSettingsManager)client.GetBusinessObject(typeof(UserSettingsManager));

                Assert.True(settings.Set("DOCUMENT_SELECTION", "<DataSelections/>", false, "DOC1"));
                Assert.Equal("<DataSelections/>", settings.Get("DOCUMENT_SELECTION", false, "DOC1"));

                Assert.True(settings.Set("DOCUMENT_SELECTION", "<DataSelections></DataSelections>", false, "DOC1"));
                Assert.Equal("<DataSelections></DataSelections>", settings.Get("DOCUMENT_SELECTION", false, "DOC1"));
                Assert.Equal("", settings.Get("DOCUMENT_SELECTION", false, "DOC2"));
            }
            finally
            {
                File.Delete(file);
            }
        }
    }
}
