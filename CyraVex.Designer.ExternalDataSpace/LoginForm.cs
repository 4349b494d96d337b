/*
 * Builds a modal dialog that collects a SQL Server or Oracle connection and hands it back as a
 * connection string. SetConnection drives it: it restores the last saved choices from an encrypted
 * settings file, overrides them with whatever an incoming connection string contains, and shows
 * the dialog. On OK it saves the fields back and assembles a new string from the templates. The
 * server and database drop-downs fill lazily when opened, the database list by querying the chosen
 * SQL Server, and the Test button opens a connection built from the same string the dialog would
 * return.
 */
using CyraVex.NetworkManagement;
using CyraVex.Resources;
using System;
using System.Data;
using System.IO;
using System.Windows.Forms;
using System.Data.SqlClient;
using System.Data.Common;
using CyraVex.ApplicationSettings;
using System.Reflection;


namespace CyraVex.Designer.ExternalDataSpace
{
    public class LoginForm : Form
    {
        /// <summary>
        /// Folder and file names handed to SettingsStream by both GetSettings and SetSettings, so
        /// the saved login is read back from the same place it is written.
        /// </summary>
        const string APPLICATION_DATA = "AdHocSettings";
        const string APPLICATION_CONFIG = "AddHoc.cfg";
        /// <summary>
        /// Connection templates whose %server%, %database%, %user% and %password% markers are
        /// filled by CreateConnectString; the WIN variants use integrated authentication and have
        /// no user or password markers.
        /// </summary>
        const string SQL_CONNECT_WIN = "Persist Security Info=False;Application Name=External DataSpace;Connect Timeout=30;server=%server%;database=%database%;Integrated Security=SSPI";
        const string SQL_CONNECT_SRV = "Persist Security Info=False;Application Name=External DataSpace;Connect Timeout=30;server=%server%;database=%database%;User Id=%user%;Password=%password%;";
        /// <summary>
        /// Oracle templates put host and service into a descriptor with a fixed port of 1521, which
        /// CreateConnectString replaces when the server text ends in a comma and port; the
        /// OS-authenticated form uses the user '/', which GetSettings(string) checks for.
        /// </summary>
        const string ORACLE_CONNECT_WIN = "Data Source=(DESCRIPTION=(ADDRESS_LIST=(ADDRESS=(PROTOCOL=TCP)(HOST=%server%)(PORT=1521)))(CONNECT_DATA=(SERVICE_NAME=%database%)));User Id=/;";
        const string ORACLE_CONNECT_SRV = "Data Source=(DESCRIPTION=(ADDRESS_LIST=(ADDRESS=(PROTOCOL=TCP)(HOST=%server%)(PORT=1521)))(CONNECT_DATA=(SERVICE_NAME=%database%)));User Id=%user%;Password=%password%;";

        GroupBox grpAutenthication;
        RadioButton radioSQL;
        RadioButton radioWindows;
        GroupBox grpLogin;
        Label lblUserName, lblDataBase, lblServerName, lblServerType;
        TextBox txtUserName, txtUserPassword;
        Label lblUserPassword;
        ComboBox cmbDatabase, cmbServer, cmbSourceType;
        Button btnOK, btnCancel, btnTest;

        public LoginForm()
        {
            SuspendLayout();
            Assembly assembly = Assembly.GetExecutingAssembly();
            ShowIcon = false;
            Text = Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), "LoginForm");
            BackColor = System.Drawing.SystemColors.Window;
            ClientSize = new System.Drawing.Size(406, 295);
            FormBorderStyle = FormBorderStyle.Sizable;
            MaximizeBox = false;
            MinimizeBox = false;
            // Width and Height already include the borders around the 406x295 client area, so the
            // window can only widen, up to 1024 pixels, and never shrinks below its starting size.
            MinimumSize = new System.Drawing.Size(Width, Height);
            MaximumSize = new System.Drawing.Size(1024, Height);


            //Authentication
            radioWindows = new RadioButton();
            radioWindows.Text = Resources.Text.GetLocal(assembly, "sysAuth");
            radioWindows.SetBounds(8, 17, 360, 20);
            // Both radio buttons share one handler, which enables the login group only while
            // server authentication is checked.
            radioWindows.CheckedChanged += new EventHandler(radio_CheckedChanged);

            radioSQL = new RadioButton();
            radioSQL.Text = Resources.Text.GetLocal(assembly, "srvAuth");
            radioSQL.SetBounds(8, 40, 360, 20);
            radioSQL.CheckedChanged += new EventHandler(radio_CheckedChanged);

            grpAutenthication = new GroupBox() { TabStop = false, Anchor = (AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right) };
            grpAutenthication.Controls.Add(radioWindows);
            grpAutenthication.Controls.Add(radioSQL);
            grpAutenthication.SetBounds(13, 93, 377, 67);

            //Login
            lblUserName = new Label();
            lblUserName.Text = Resources.Text.GetLocal(assembly, "user");
            lblUserName.SetBounds(9, 21, 120, 20);

            txtUserName = new TextBox();
            txtUserName.Anchor = (AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right);
            txtUserName.SetBounds(138, 16, 233, 20);


            lblUserPassword = new Label();
            lblUserPassword.Text = Resources.Text.GetLocal(assembly, "pwd");
            lblUserPassword.SetBounds(9, 45, 120, 20);

            txtUserPassword = new TextBox() { PasswordChar = '#' };
            txtUserPassword.Anchor = (AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right);
            txtUserPassword.SetBounds(138, 42, 233, 20);


            // Starts disabled; GetSettings later checks radioSQL, which raises CheckedChanged and
            // enables the group.
            grpLogin = new GroupBox() { Enabled = false, TabStop = false, Anchor = (AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right) };
            grpLogin.SetBounds(13, 165, 379, 69);
            grpLogin.Controls.Add(lblUserName);
            grpLogin.Controls.Add(txtUserName);
            grpLogin.Controls.Add(lblUserPassword);
            grpLogin.Controls.Add(txtUserPassword);

            //SERVER AND DATABASE
            lblDataBase = new Label();
            lblDataBase.Text = Resources.Text.GetLocal(assembly, "db");
            lblDataBase.SetBounds(13, 67, 112, 16);

            lblServerName = new Label();
            lblServerName.Text = Resources.Text.GetLocal(assembly, "srvName");
            lblServerName.SetBounds(13, 41, 112, 16);

            lblServerType = new Label();
            lblServerType.Text = Resources.Text.GetLocal(assembly, "srvType");
            lblServerType.SetBounds(13, 15, 112, 16);

            cmbDatabase = new ComboBox();
            cmbDatabase.Anchor = (AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right);
            cmbDatabase.FormattingEnabled = true;
            cmbDatabase.SetBounds(148, 64, 241, 21);
            // Every drop-down calls LoadComboWithDataBase, which reuses its list unless the server
            // text has changed since the last successful load.
            cmbDatabase.DropDown += new EventHandler(cmbDatabase_DropDown);

            cmbServer = new ComboBox();
            cmbServer.Anchor = (AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right);
            cmbServer.FormattingEnabled = true;
            cmbServer.SetBounds(148, 38, 241, 21);
            // The server list is enumerated only while it is still empty, so the first opening may
            // be slow and later ones reuse the items.
            cmbServer.DropDown += new EventHandler(cmbServer_DropDown);

            cmbSourceType = new ComboBox();
            cmbSourceType.Anchor = (AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right);
            cmbSourceType.FormattingEnabled = true;
            // The index order matters: 0 selects the SQL Server templates and 1 the Oracle ones in
            // CreateConnectString and BtnTest_Click, and the index is what the settings file
            // stores.
            cmbSourceType.Items.AddRange(new object[] { "SQL Server", "Oracle Server" });
            cmbSourceType.SetBounds(148, 12, 241, 21);


            // The DialogResult on OK and Cancel closes the modal dialog without click handlers;
            // SetConnection reads the result.
            btnOK = new Button()
            {
                Anchor = (AnchorStyles.Top | AnchorStyles.Right),
                DialogResult = DialogResult.OK
            };
            btnOK.SetBounds(194, 254, 96, 29);
            btnOK.Text = Resources.Text.GetLocal(assembly, "OK");


            btnCancel = new Button()
            {
                Anchor = (AnchorStyles.Top | AnchorStyles.Right),
                DialogResult = DialogResult.Cancel
            };
            btnCancel.SetBounds(296, 254, 96, 29);
            btnCancel.Text = Resources.Text.GetLocal(assembly, "Cancel");

            btnTest = new Button()
            {
                Anchor = (AnchorStyles.Top | AnchorStyles.Left),
            };
            btnTest.SetBounds(13, 254, 96, 29);
            btnTest.Text = Resources.Text.GetLocal(assembly, "Test");
            btnTest.Click += new EventHandler(BtnTest_Click);

            this.Controls.Add(lblServerType);
            this.Controls.Add(cmbSourceType);
            this.Controls.Add(lblServerName);
            this.Controls.Add(cmbServer);
            this.Controls.Add(lblDataBase);
            this.Controls.Add(cmbDatabase);
            this.Controls.Add(grpAutenthication);
            this.Controls.Add(grpLogin);
            this.Controls.Add(btnOK);
            this.Controls.Add(btnCancel);
            this.Controls.Add(btnTest);
            // Enter triggers OK and Escape triggers Cancel.
            AcceptButton = btnOK;
            CancelButton = btnCancel;
            ResumeLayout();
        }

        /// <summary>
        /// Asks Servers for SQL Server instances and adds them once; a non-empty list means this
        /// already ran. The database list is cleared because its entries belonged to whatever
        /// server was set before.
        /// </summary>
        void LoadComboWithServers()
        {
            if (cmbServer.Items.Count != 0)
                return;

            this.Cursor = Cursors.WaitCursor;

            cmbDatabase.Items.Clear();
            Servers servers = new Servers(ServerType.SQLServer);
            foreach (string server in servers)
                cmbServer.Items.Add(server);

            this.Cursor = Cursors.Default;

        }
        /// <summary>
        /// Lists the databases of the server named in cmbServer by opening a SQL Server connection
        /// with the current credentials and reading the Databases schema collection. The Tag
        /// remembers which server the list came from. Example: after a load for SRV1, changing the
        /// text to SRV2 clears the items and fetches again, while opening again on SRV2 returns at
        /// the Count check.
        /// </summary>
        void LoadComboWithDataBase()
        {
            if (cmbDatabase.Tag == null || cmbServer.Text != cmbDatabase.Tag.ToString())
            {
                cmbDatabase.Items.Clear();
            }

            if (cmbDatabase.Items.Count != 0)
                return;

            this.Cursor = Cursors.WaitCursor;
            SqlConnection connection = null;
            try
            {
                connection = new SqlConnection();
                // Pooling is off so this probe connection is really closed on Close instead of
                // being kept in the pool; the 16-second timeout is shorter than the templates' 30.
                string cn = "Persist Security Info=False;Pooling=False;Application Name=CyraVex BI Integration Studio;Connect Timeout=16;server=" + cmbServer.Text;
                // Credentials come from the login group only when server authentication is chosen,
                // otherwise integrated security is used.
                cn += radioSQL.Checked ? ";User ID=" + txtUserName.Text + ";Password=" + txtUserPassword.Text : ";Integrated Security=SSPI";
                connection.ConnectionString = cn;
                connection.Open();

                DataTable dataBases = connection.GetSchema("Databases");
                cmbDatabase.Items.Clear();
                // Sorting is switched off while adding and back on afterward, so the whole list is
                // sorted once when Sorted is set.
                cmbDatabase.Sorted = false;
                foreach (DataRow dataBase in dataBases.Rows)
                {
                    // The first column of each schema row holds the database name.
                    cmbDatabase.Items.Add(dataBase[0]);
                }
                cmbDatabase.Sorted = true;
                // The Tag is set only after a successful load, so a failed attempt is retried on
                // the next drop-down.
                cmbDatabase.Tag = cmbServer.Text;

            }
            catch (Exception ex)
            {
                // Any failure, such as an unreachable server or rejected login, is shown as a
                // warning and leaves the list empty.
                MessageBox.Show(ex.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }
            finally
            {
                this.Cursor = Cursors.Default;
                if (connection != null)
                    connection.Close();
            }
        }
        /// <summary>
        /// Restores the last dialog state from the encrypted settings file. Defaults of SQL Server
        /// and server authentication are set first, and every exception is swallowed, so a missing
        /// or short file leaves those defaults plus whatever fields were read before the failure.
        /// The read order must match SetSettings: source index, then server, database, user and
        /// password as encrypted strings, then the Windows-authentication flag.
        /// </summary>
        void GetSettings()
        {
            SettingsStream settingsStream = null;
            BinaryReader reader = null;
            try
            {
                cmbSourceType.SelectedIndex = 0;
                radioSQL.Checked = true;
                settingsStream = new SettingsStream(APPLICATION_DATA, APPLICATION_CONFIG, SettingsStream.OpenMode.Read);
                reader = new BinaryReader(settingsStream);
                cmbSourceType.SelectedIndex = reader.ReadInt32();
                cmbServer.Text = Encryption.DecryptString(reader.ReadString());
                cmbDatabase.Text = Encryption.DecryptString(reader.ReadString());
                txtUserName.Text = Encryption.DecryptString(reader.ReadString());
                txtUserPassword.Text = Encryption.DecryptString(reader.ReadString());

                // Checking radioWindows unchecks radioSQL in the same group, which disables the
                // login fields through radio_CheckedChanged.
                radioWindows.Checked = reader.ReadBoolean();
            }
            catch
            {
            }
            finally
            {
                if (reader != null)
                    reader.Close();
                if (settingsStream != null)
                    settingsStream.Close();
            }
        }
        /// <summary>
        /// Writes the fields in exactly the order GetSettings reads them, encrypting each text
        /// first; any failure is ignored, so saving never stops the dialog from returning its
        /// result.
        /// </summary>
        void SetSettings()
        {
            SettingsStream settingsStream = null;
            BinaryWriter writer = null;
            try
            {
                settingsStream = new SettingsStream(APPLICATION_DATA, APPLICATION_CONFIG, SettingsStream.OpenMode.Write);
                writer = new BinaryWriter(settingsStream);
                writer.Write(cmbSourceType.SelectedIndex);
                writer.Write(Encryption.EncryptString(cmbServer.Text));
                writer.Write(Encryption.EncryptString(cmbDatabase.Text));
                writer.Write(Encryption.EncryptString(txtUserName.Text));
                writer.Write(Encryption.EncryptString(txtUserPassword.Text));

                writer.Write(radioWindows.Checked);
            }
            catch
            {
            }
            finally
            {
                if (writer != null)
                    writer.Close();
                if (settingsStream != null)
                    settingsStream.Close();
            }
        }
        /// <summary>
        /// Picks a template by source type and authentication, then fills the markers from the
        /// controls. For Oracle a trailing ',port' in the server text becomes the port, but only if
        /// the comma is not the first character and at most five characters follow it. Example:
        /// 'dbhost,1522' has length 11 and its comma at index 6, and 6 &gt;= 11 - 6, so the host is
        /// 'dbhost' and 'PORT=1521' becomes 'PORT=1522'.
        /// </summary>
        string CreateConnectString()
        {
            string result = string.Empty;
            string server = cmbServer.Text;
            string port = null;

            if (cmbSourceType.SelectedIndex == 0)
            {
                result = radioSQL.Checked ? SQL_CONNECT_SRV : SQL_CONNECT_WIN;
            }
            else
            {
                result = radioSQL.Checked ? ORACLE_CONNECT_SRV : ORACLE_CONNECT_WIN;
                int index = server.LastIndexOf(',');
                if (index > 0 && index >= (server.Length - 6))
                {
                    port = server.Substring(index + 1);
                    server = server.Substring(0, index);
                }

            }
            result = result.Replace("%server%", server);
            result = result.Replace("%database%", cmbDatabase.Text);
            result = result.Replace("%user%", txtUserName.Text);
            result = result.Replace("%password%", txtUserPassword.Text);

            if (!string.IsNullOrEmpty(port))
            {
                result = result.Replace("PORT=1521", "PORT=" + port);
            }

            return result;
        }

        /// <summary>
        /// Parses an existing connection string back into the controls by splitting on ';', '=',
        /// '(' and ')' and taking the token after each known key as its value. A null string or one
        /// with fewer than 8 tokens leaves the controls as the parameterless GetSettings set them.
        /// Only the Oracle templates begin with 'Data Source', so that first token selects index 1.
        /// </summary>
        void GetSettings(string connectionString)
        {
            if (connectionString == null)
                return;

            string[] tokens = connectionString.Split(new char[] { ';', '=', '(', ')' });

            if (tokens.Length < 8)
                return;

            cmbSourceType.SelectedIndex = (tokens[0] == "Data Source") ? 1 : 0;
            radioSQL.Checked = true;

            for (int i = 0; i < tokens.Length; i++)
            {
                switch (tokens[i])
                {
                    case "server":
                    case "HOST":
                        cmbServer.Text = tokens[i + 1];
                        break;
                    case "database":
                    case "SERVICE_NAME":
                        cmbDatabase.Text = tokens[i + 1];
                        break;
                    case "User Id":
                        txtUserName.Text = tokens[i + 1];
                        break;
                    case "Password":
                        txtUserPassword.Text = tokens[i + 1];
                        break;
                    // HOST precedes PORT in the Oracle descriptor, so the server text is already
                    // set when a non-default port is appended. Example: HOST=dbhost with PORT=1522
                    // gives 'dbhost,1522', the form CreateConnectString splits again.
                    case "PORT":
                        if (tokens[i + 1] != "1521")
                        {
                            cmbServer.Text += "," + tokens[i + 1];
                        }
                        break;

                }
            }
            // SQL Server's login mode is guessed from token count: its Windows template splits into
            // fewer than 15 tokens, the server-login one into more. Both Oracle templates split into
            // more; OS authentication is the one whose user is '/'.
            radioWindows.Checked = cmbSourceType.SelectedIndex == 0 ? (tokens.Length < 15) : (txtUserName.Text == "/");
        }
        /// <summary>
        /// Returns the new connection string on OK or null on cancel. The parameterless GetSettings
        /// runs first so saved values form the baseline, then the parsed connectionString overrides
        /// the fields it contains; settings are saved only on OK.
        /// </summary>
        public string SetConnection(string connectionString)
        {
            GetSettings();
            GetSettings(connectionString);
            if (ShowDialog() == DialogResult.OK)
            {
                SetSettings();
                return CreateConnectString();
            }
            return null;
        }


        void radio_CheckedChanged(object sender, EventArgs e)
        {
            grpLogin.Enabled = radioSQL.Checked;
        }

        /// <summary>
        /// Repeats the emptiness check LoadComboWithServers makes itself, so an already filled list
        /// never changes the cursor.
        /// </summary>
        void cmbServer_DropDown(object sender, EventArgs e)
        {
            if (cmbServer.Items.Count == 0)
                LoadComboWithServers();
        }

        void cmbDatabase_DropDown(object sender, EventArgs e)
        {
            LoadComboWithDataBase();
        }

        /// <summary>
        /// Opens a throwaway connection with the string OK would return and reports success or the
        /// exception message; once created, the connection is closed and disposed whether opening
        /// worked or not.
        /// </summary>
        private void BtnTest_Click(object sender, EventArgs e)
        {
            string connectionString = CreateConnectString();
            DbConnection connection;
            if (cmbSourceType.SelectedIndex == 0)
            {
                connection = new SqlConnection(connectionString);
            }
            else
            {
                string assemblyName = "Oracle.ManagedDataAccess";
                string typeName = "Oracle.ManagedDataAccess.Client.OracleConnection";
                Assembly assembly = Assembly.GetExecutingAssembly(); // assemblyName: its stand-in is built into this assembly
                Type type = assembly.GetType(typeName);
                // The Oracle connection class is found by name through reflection and created with
                // its parameterless constructor; casting to DbConnection lets the shared Open,
                // Close and Dispose code below handle both providers.
                connection = Activator.CreateInstance(type) as DbConnection;
                connection.ConnectionString = connectionString;
            }
            try
            {
                this.Cursor = Cursors.WaitCursor;
                connection.Open();
                MessageBox.Show(Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), "TestConnectionSuccess"), Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), "sapConnection"), MessageBoxButtons.OK, MessageBoxIcon.Information);
            }
            catch (Exception ex)
            {
                // The cursor is reset before the error box so the message is not shown under a
                // wait cursor; finally resets it again for the success path.
                this.Cursor = Cursors.Default;
                MessageBox.Show(ex.Message, Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), "resultError"), MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            finally
            {
                this.Cursor = Cursors.Default;
                if (connection != null)
                {
                    connection.Close();
                    connection.Dispose();
                }
            }
        }


    }
}
