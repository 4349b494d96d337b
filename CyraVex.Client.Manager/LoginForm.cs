/*
 * A modal login dialog that lists registrations, lets the user choose Windows or Sql
 * authentication and, on OK, builds a CyraVexClient through ClientManager. The constructor runs
 * its steps in a fixed order: it builds the controls, localizes them, fills the authentication
 * combo, fills the registration combo (from a portal URL or from a local ClientManager), and then
 * restores saved settings. The help dictionary, keyed by registration Id string, holds the last
 * login used with each registration. It is saved and restored as one user-setting string and read
 * whenever the selected registration changes. The CyraVexClient property is set only when a login
 * attempt returns without throwing.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Reflection;
using System.Text;
using System.Windows.Forms;

using CyraVex.Certificate.Objects;
using CyraVex.Forms.Exceptions;
using CyraVex.Log;
using CyraVex.Portal.Client;
using CyraVex.Resources;
using CyraVex.Service.Client;
using CyraVex.Service.Client.Manager;

namespace CyraVex.Client.Manager
{
  public class LoginForm : Form, ILocalizable
  {
    //Literals
    const String AUTHENTICATION_WINDOWS = "Windows";
    /// <summary>
    /// Selection code compares these values against AuthenticationComboItem.Name; the shown text
    /// comes from resources.
    /// </summary>
    const String AUTHENTICATION_SQL = "Sql";

    //Variables
    String address;
    /// <summary>
    /// Maps a registration Id string to the login last confirmed with it; an empty value marks
    /// Windows authentication.
    /// </summary>
    Dictionary<String, String> help = new Dictionary<String, String>();
    CyraVexClient cyraVexClient;
    //Literals user settings
    const String SETTING_CONTEXT = "CyraVexClientManager.CONTEXT";
    const String SETTING_HELP = "CyraVexClientManager.HELP";
    /// <summary>
    /// Separator 1 ends each help entry and separator 2 splits key from value, so {"5": "bob"} is
    /// stored as "5", separator 2, "bob", separator 1.
    /// </summary>
    static Char USER_SETTING_SEPARATOR_1 = (char)0x01;
    static Char USER_SETTING_SEPARATOR_2 = (char)0x02;

    //Properties
    private String Context
    {
      // Id of the selected registration as a string, or null when nothing is selected.
      get
      {
        RegistrationComboItem item = cbRegistration.SelectedItem as RegistrationComboItem;
        if (item != null)
        {
          return item.Registration.Id.ToString();
        }
        return null;
      }
      // Selects the first item whose Id string equals the value. With no match, including null,
      // the current selection stays; a real index change raises cbContext_SelectedIndexChanged.
      set
      {
        for (int i = 0; i < cbRegistration.Items.Count; i++)
        {
          RegistrationComboItem item = cbRegistration.Items[i] as RegistrationComboItem;
          if (item != null)
          {
            if (item.Registration.Id.ToString() == value)
            {
              cbRegistration.SelectedIndex = i;
              break;
            }
          }
        }
      }
    }

    private String Server
    {
      get
      {
        RegistrationComboItem item = cbRegistration.SelectedItem as RegistrationComboItem;
        if (item != null)
        {
          return item.Registration.Server;
        }
        return null;
      }
    }

    private String Database
    {
      get
      {
        RegistrationComboItem item = cbRegistration.SelectedItem as RegistrationComboItem;
        if (item != null)
        {
          return item.Registration.Name;
        }
        return null;
      }
    }

    private String Authentication
    {
      get
      {
        // The cast throws if nothing is selected; FormLoad selects index 0, so a selection
        // normally exists.
        return ((AuthenticationComboItem)cbAuthentication.SelectedItem).Name;
      }
      // An unknown name leaves the current selection unchanged.
      set
      {
        for (int i = 0; i < cbAuthentication.Items.Count; i++)
        {
          if (((AuthenticationComboItem)cbAuthentication.Items[i]).Name == value)
          {
            cbAuthentication.SelectedIndex = i;
            break;
          }
        }
      }
    }

    private String Login
    {
      get
      {
        return tbLogin.Text;
      }
      set
      {
        tbLogin.Text = value;
        // The login decides the authentication mode: "" selects Windows and "bob" selects Sql. The
        // resulting selection change enables or disables the login and password boxes.
        Authentication = String.IsNullOrEmpty(tbLogin.Text) ? AUTHENTICATION_WINDOWS : AUTHENTICATION_SQL;
      }
    }

    private String Help
    {
      get
      {
        // Serializes help with the two separators; an empty dictionary gives an empty string.
        StringBuilder builder = new StringBuilder();
        foreach (KeyValuePair<String, String> pair in help)
        {
          builder.Append(pair.Key);
          builder.Append(USER_SETTING_SEPARATOR_2);
          builder.Append(pair.Value);
          builder.Append(USER_SETTING_SEPARATOR_1);
        }
        return builder.ToString();
      }
      set
      {
        help.Clear();
        if (!String.IsNullOrEmpty(value))
        {
          // RemoveEmptyEntries drops the empty piece after the final separator 1. A piece without
          // separator 2 is skipped, and a value of "" survives because the inner split keeps empty
          // parts. A repeated key keeps its last value.
          String[] entries = value.Split(new Char[] { USER_SETTING_SEPARATOR_1 }, StringSplitOptions.RemoveEmptyEntries);
          foreach (String entry in entries)
          {
            String[] parts = entry.Split(new Char[] { USER_SETTING_SEPARATOR_2 });
            if (parts.Length > 1)
            {
              help[parts[0]] = parts[1];
            }
          }
        }
      }
    }

    public CyraVexClient CyraVexClient
    {
      get
      {
        return cyraVexClient;
      }
    }

    //Designer
    private System.ComponentModel.IContainer components;
    private System.Windows.Forms.PictureBox pbLogo;
    /// <summary>
    /// Holds RegistrationComboItem objects; Sorted is set in InitializeComponent, so items appear
    /// ordered by Name.
    /// </summary>
    private System.Windows.Forms.ComboBox cbRegistration;
    private System.Windows.Forms.ComboBox cbAuthentication;
    private System.Windows.Forms.TextBox tbPassword;
    private System.Windows.Forms.Label lSeparator;
    private System.Windows.Forms.Label lContext;
    private System.Windows.Forms.Label lAuthentication;
    private System.Windows.Forms.Label lLogin;
    private System.Windows.Forms.Label lPassword;
    private System.Windows.Forms.Button bOk;
    private System.Windows.Forms.Button bCancel;
    private TextBox tbLogin;

    /// <summary>
    /// A null address makes ComboLoad fall back to the ServiceClientManager address.
    /// </summary>
    public LoginForm() : this(null) { }

    public LoginForm(String address)
    {
      // Later steps touch the controls. FormLoad and ComboLoad must run before SettingsLoad so
      // that the Authentication and Context setters find the items they search for.
      InitializeComponent();
      this.address = address;
      this.Localize();
      this.FormLoad();
      this.ComboLoad();
      this.SettingsLoad();
    }

    // ILocalizable
    public void Localize()
    {
      // Every text is looked up by resource key in this assembly.
      this.Text = CyraVex.Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), "LoginForm.Text");
      lContext.Text = CyraVex.Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), "Label.Context");
      lAuthentication.Text = CyraVex.Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), "Label.Authentication");
      lLogin.Text = CyraVex.Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), "Label.Login");
      lPassword.Text = CyraVex.Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), "Label.Password");
      bOk.Text = CyraVex.Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), "Ok");
      bCancel.Text = CyraVex.Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), "Cancel");
    }

    // Registration
    public Boolean SetRegistration(CyraVex.Certificate.Objects.Registration registration)
    {
      // Returns whether the registration was found in the combo and selected; null gives false.
      if (registration != null)
      {
        return SetComboRegistration(registration);
      }
      return false;
    }

    /// <summary>
    /// On a match, this also enables the combo and sets the login. Setting the login also switches
    /// the authentication mode.
    /// </summary>
    public Boolean SetRegistration(CyraVex.Certificate.Objects.Registration registration, String login)
    {
      if (registration != null)
      {
        if (SetComboRegistration(registration))
        {
          cbRegistration.Enabled = true;
          Login = login;
          return true;
        }
      }
      return false;
    }

    /// <summary>
    /// On a match, readOnly disables the combo so the user cannot pick another registration.
    /// </summary>
    public Boolean SetRegistration(CyraVex.Certificate.Objects.Registration registration, Boolean readOnly)
    {
      if (registration != null)
      {
        if (SetComboRegistration(registration))
        {
          cbRegistration.Enabled = !readOnly;
          return true;
        }
      }
      return false;
    }

    private Boolean SetComboRegistration(CyraVex.Certificate.Objects.Registration registration)
    {
      // Selects the first item whose registration is Equal to the argument.
      for (Int32 i = 0; i < cbRegistration.Items.Count; i++)
      {
        RegistrationComboItem item = cbRegistration.Items[i] as RegistrationComboItem;
        if (item != null)
        {
          if (item.Registration.Equals(registration))
          {
            cbRegistration.SelectedIndex = i;
            return true;
          }
        }
      }
      return false;
    }

    /// <summary>
    /// Replaces all items with the registrations listed by the portal at that address.
    /// </summary>
    public void SetComboRegistration(String address)
    {
      LoadWebCombo(address);
    }

    public List<CyraVex.Certificate.Objects.Registration> GetRegistration()
    {
      List<CyraVex.Certificate.Objects.Registration> registrations = new List<CyraVex.Certificate.Objects.Registration>();
      for (int i = 0; i < cbRegistration.Items.Count; i++)
      {
        RegistrationComboItem item = cbRegistration.Items[i] as RegistrationComboItem;
        if (item != null)
        {
          // Each entry is the result of Clone, not the object held by the combo item.
          registrations.Add((CyraVex.Certificate.Objects.Registration)(item.Registration.Clone()));
        }
      }
      return registrations;
    }

    // Support
    internal class RegistrationComboItem
    {
      private CyraVex.Certificate.Objects.Registration registration;

      public CyraVex.Certificate.Objects.Registration Registration
      {
        get
        {
          return registration;
        }
      }

      internal RegistrationComboItem(CyraVex.Certificate.Objects.Registration registration)
      {
        this.registration = registration;
      }

      public override String ToString()
      {
        return registration.Name;
      }
    }

    /// <summary>
    /// The type marks portal registrations. TryToLogin uses it to pick the ClientManager overload
    /// that takes a server URL and an Id.
    /// </summary>
    internal class PortalRegistrationComboItem : RegistrationComboItem
    {
      internal PortalRegistrationComboItem(CyraVex.Certificate.Objects.Registration registration) : base(registration) { }
    }

    /// <summary>
    /// Name is the fixed value used in comparisons, and ToString gives the localized text the combo
    /// displays.
    /// </summary>
    internal class AuthenticationComboItem
    {
      private String name;
      private String resourceKey;

      internal String Name
      {
        get
        {
          return name;
        }
      }

      internal AuthenticationComboItem(String name, String resourceKey)
      {
        this.name = name;
        this.resourceKey = resourceKey;
      }

      public override String ToString()
      {
        return CyraVex.Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), resourceKey);
      }
    }

    // Form
    private void FormLoad()
    {
      pbLogo.Image = Graphic.GetApplicationImage(Assembly.GetExecutingAssembly(), "Logo.png");
      cbAuthentication.Items.Add(new AuthenticationComboItem(AUTHENTICATION_WINDOWS, "Authentication.Windows"));
      cbAuthentication.Items.Add(new AuthenticationComboItem(AUTHENTICATION_SQL, "Authentication.Sql"));
      // Index 0 is Windows, so the login and password boxes start disabled.
      cbAuthentication.SelectedIndex = 0;
    }

    // Combo Registration
    private void ComboLoad()
    {
      // Loads only when the combo is still empty.
      if (cbRegistration.Items.Count < 1)
      {
        ServiceClientManager serviceClientManager = null;
        try
        {
          serviceClientManager = new ServiceClientManager(null);
          // The explicit address wins over the service manager's. If CreateUrl yields a URL, the
          // portal list is used; if it yields null, the local registrations are used.
          String url = PortalClient.CreateUrl(!String.IsNullOrEmpty(address) ? address : serviceClientManager.Address);
          if (url != null)
          {
            LoadWebCombo(url);
          }
          else
          {
            LoadLocalCombo(!String.IsNullOrEmpty(address) ? address : serviceClientManager.Address);
          }
        }
        finally
        {
          serviceClientManager.Destroy();
        }
      }
    }

    /// <summary>
    /// Errors are logged and shown in an ExceptionDialog, and the form keeps running.
    /// </summary>
    private void LoadLocalCombo(String address)
    {
      ClientManager clientManager = new ClientManager(address);
      try
      {
        cbRegistration.BeginUpdate();
        cbRegistration.Items.Clear();
        CyraVex.Certificate.Objects.Registration[] registrations = clientManager.GetRegistration();
        if (registrations != null)
        {
          for (Int32 i = 0; i < registrations.Length; i++)
          {
            if (registrations[i] != null)
            {
              cbRegistration.Items.Add(new RegistrationComboItem(registrations[i]));
            }
          }
        }
        cbRegistration.EndUpdate();
        if (cbRegistration.Items.Count > 0)
        {
          // Because the combo is sorted, index 0 is the registration whose Name sorts first.
          cbRegistration.SelectedIndex = 0;
        }
      }
      catch (Exception ex)
      {
        Logger.Fatal(ex);
        new ExceptionDialog(ex).ShowDialog();
      }
    }

    private void LoadWebCombo(String address)
    {
      // The address parameter is replaced by the URL from CreateUrl, and that URL becomes each
      // registration's Server. If PortalClient.Create returns null, the combo ends up empty.
      using (PortalClient portalClient = PortalClient.Create(address = PortalClient.CreateUrl(address)))
      {
        cbRegistration.BeginUpdate();
        cbRegistration.Items.Clear();
        if (portalClient != null)
        {
          PortalRegistration[] registrations = portalClient.GetRegistrations();
          if (registrations != null)
          {
            for (Int32 i = 0; i < registrations.Length; i++)
            {
              if (registrations[i] != null)
              {
                // A portal registration carries only Id, Name and the portal URL as Server.
                cbRegistration.Items.Add(new PortalRegistrationComboItem(new CyraVex.Certificate.Objects.Registration() { Id = registrations[i].Id, Name = registrations[i].Name, Server = address }));
              }
            }
          }
        }
        cbRegistration.EndUpdate();
        if (cbRegistration.Items.Count > 0)
        {
          cbRegistration.SelectedIndex = 0;
        }
      }
    }

    // Settings
    private void SettingsLoad()
    {
      try
      {
        CyraVex.ApplicationSettings.CurrentSettings settings = new CyraVex.ApplicationSettings.CurrentSettings();
        // Help must be loaded before Context, because selecting the context reads help to restore
        // the login.
        Help = settings.Get(SETTING_HELP);
        Context = settings.Get(SETTING_CONTEXT);
        // The combo already shows its first registration, and choosing that one again raises no
        // selection change: its remembered login is looked up here.
        cbContext_SelectedIndexChanged(cbRegistration, EventArgs.Empty);
      }
      catch (Exception ex)
      {
        // Failures are only logged at debug level, and the form keeps its defaults.
        Logger.Debug(ex.ToString());
      }
    }

    private void SettingsUpdate()
    {
      try
      {
        CyraVex.ApplicationSettings.CurrentSettings settings = new CyraVex.ApplicationSettings.CurrentSettings();
        // Context is null when nothing is selected.
        settings.Set(SETTING_CONTEXT, Context);
        settings.Set(SETTING_HELP, Help);
        settings.Update();
      }
      catch (Exception ex)
      {
        Logger.Debug(ex.ToString());
      }
    }

    // Events
    private void cbContext_SelectedIndexChanged(object sender, EventArgs e)
    {
      // Looks up the remembered login for the selected registration. With no entry, the login and
      // authentication fields stay as they are.
      String context = Context;
      if (context != null)
      {
        String login;
        if (help.TryGetValue(context, out login))
        {
          Login = login;
        }
      }
    }

    private void cbAuthentication_SelectedIndexChanged(object sender, EventArgs e)
    {
      // Both boxes are enabled only for Sql authentication.
      tbLogin.Enabled = tbPassword.Enabled = Authentication == AUTHENTICATION_SQL;
    }

    private void bOk_Click(object sender, EventArgs e)
    {
      try
      {
        String context = Context;
        if (context != null)
        {
          // Windows stores "" so that a later restore reselects Windows. Settings are saved before
          // the login attempt, even if it fails.
          help[context] = Authentication == AUTHENTICATION_SQL ? Login : String.Empty;
          SettingsUpdate();
        }
        TryToLogin();
        // cyraVexClient stays null when nothing is selected or TryToLogin has already reported an
        // error. In that case the dialog stays open.
        if (CyraVexClient != null)
        {
          this.DialogResult = System.Windows.Forms.DialogResult.OK;
        }
      }
      catch (Exception ex)
      {
        Logger.Error(ex);
        // Catches exceptions raised outside TryToLogin's own handlers; the exception message is
        // shown under the localized invalid-user title.
        MessageBox.Show(ex.Message, CyraVex.Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), "Message.InvalidUserOrPassword"), MessageBoxButtons.OK, MessageBoxIcon.Error);
      }
    }

    private void bCancel_Click(object sender, EventArgs e)
    {
      // bCancel also has DialogResult Cancel set in InitializeComponent.
      this.DialogResult = System.Windows.Forms.DialogResult.Cancel;
    }

    private void TryToLogin()
    {
      // With nothing selected, no attempt is made and cyraVexClient keeps its value.
      if (cbRegistration.SelectedItem != null)
      {
        // The manager is built from the form's address. A portal item's URL is passed separately
        // as its Server.
        ClientManager clientManager = new ClientManager(address);
        try
        {
          if (cbRegistration.SelectedItem is PortalRegistrationComboItem)
          {
            PortalRegistrationComboItem portalItem = (PortalRegistrationComboItem)cbRegistration.SelectedItem;
            // With Windows authentication, the login and password are passed as null.
            clientManager.TryToLogin(portalItem.Registration.Server, portalItem.Registration.Id, Authentication == AUTHENTICATION_SQL ? Login : null, Authentication == AUTHENTICATION_SQL ? tbPassword.Text : null);
          }
          else
          {
            RegistrationComboItem item = (RegistrationComboItem)cbRegistration.SelectedItem;
            clientManager.TryToLogin(item.Registration, Authentication == AUTHENTICATION_SQL ? Login : null, Authentication == AUTHENTICATION_SQL ? tbPassword.Text : null);
          }
          // Reached only if TryToLogin returned without throwing.
          cyraVexClient = clientManager.CyraVexClient;
        }
        catch (System.Security.SecurityException ex)
        {
          Logger.Error(ex);
          // A SecurityException gets the localized invalid-user message. Any other exception is
          // logged as fatal and shown in an ExceptionDialog. In both cases cyraVexClient keeps its
          // previous value.
          MessageBox.Show(CyraVex.Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), "Message.InvalidCyraVexUser"), CyraVex.Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), "Message.Error"), MessageBoxButtons.OK, MessageBoxIcon.Error);
        }
        catch (Exception ex)
        {
          Logger.Fatal(ex);
          new ExceptionDialog(ex).ShowDialog();
        }
      }
    }

    // Designer
    protected override void Dispose(bool disposing)
    {
      // Disposes the designer container only on an explicit dispose.
      if (disposing && (components != null))
      {
        components.Dispose();
      }
      base.Dispose(disposing);
    }

    /// <summary>
    /// Builds the fixed-size dialog and wires the handlers: both combos' SelectedIndexChanged and
    /// both buttons' Click. AcceptButton makes Enter run bOk_Click, and CancelButton makes Escape
    /// close with Cancel.
    /// </summary>
    private void InitializeComponent()
    {
      this.pbLogo = new System.Windows.Forms.PictureBox();
      this.cbRegistration = new System.Windows.Forms.ComboBox();
      this.cbAuthentication = new System.Windows.Forms.ComboBox();
      this.tbPassword = new System.Windows.Forms.TextBox();
      this.lSeparator = new System.Windows.Forms.Label();
      this.lContext = new System.Windows.Forms.Label();
      this.lAuthentication = new System.Windows.Forms.Label();
      this.lLogin = new System.Windows.Forms.Label();
      this.lPassword = new System.Windows.Forms.Label();
      this.bOk = new System.Windows.Forms.Button();
      this.bCancel = new System.Windows.Forms.Button();
      this.tbLogin = new System.Windows.Forms.TextBox();
      ((System.ComponentModel.ISupportInitialize)(this.pbLogo)).BeginInit();
      this.SuspendLayout();
      // 
      // pbLogo
      // 
      this.pbLogo.Location = new System.Drawing.Point(0, 0);
      this.pbLogo.Name = "pbLogo";
      this.pbLogo.Size = new System.Drawing.Size(410, 67);
      this.pbLogo.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Zoom;
      this.pbLogo.TabIndex = 0;
      this.pbLogo.TabStop = false;
      // 
      // cbRegistration
      // 
      this.cbRegistration.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
      this.cbRegistration.FormattingEnabled = true;
      this.cbRegistration.Location = new System.Drawing.Point(125, 79);
      this.cbRegistration.Name = "cbRegistration";
      this.cbRegistration.Size = new System.Drawing.Size(273, 21);
      this.cbRegistration.Sorted = true;
      this.cbRegistration.TabIndex = 0;
      this.cbRegistration.SelectedIndexChanged += new System.EventHandler(this.cbContext_SelectedIndexChanged);
      // 
      // cbAuthentication
      // 
      this.cbAuthentication.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
      this.cbAuthentication.FormattingEnabled = true;
      this.cbAuthentication.Location = new System.Drawing.Point(125, 106);
      this.cbAuthentication.Name = "cbAuthentication";
      this.cbAuthentication.Size = new System.Drawing.Size(273, 21);
      this.cbAuthentication.TabIndex = 1;
      this.cbAuthentication.SelectedIndexChanged += new System.EventHandler(this.cbAuthentication_SelectedIndexChanged);
      // 
      // tbPassword
      // 
      this.tbPassword.Location = new System.Drawing.Point(137, 160);
      this.tbPassword.Name = "tbPassword";
      this.tbPassword.Size = new System.Drawing.Size(261, 20);
      this.tbPassword.TabIndex = 3;
      this.tbPassword.UseSystemPasswordChar = true;
      // 
      // lSeparator
      // 
      this.lSeparator.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
      this.lSeparator.Location = new System.Drawing.Point(12, 193);
      this.lSeparator.Name = "lSeparator";
      this.lSeparator.Size = new System.Drawing.Size(386, 2);
      this.lSeparator.TabIndex = 14;
      // 
      // lContext
      // 
      this.lContext.AutoSize = true;
      this.lContext.Location = new System.Drawing.Point(9, 82);
      this.lContext.Name = "lContext";
      this.lContext.Size = new System.Drawing.Size(0, 13);
      this.lContext.TabIndex = 9;
      // 
      // lAuthentication
      // 
      this.lAuthentication.AutoSize = true;
      this.lAuthentication.Location = new System.Drawing.Point(9, 109);
      this.lAuthentication.Name = "lAuthentication";
      this.lAuthentication.Size = new System.Drawing.Size(0, 13);
      this.lAuthentication.TabIndex = 11;
      // 
      // lLogin
      // 
      this.lLogin.AutoSize = true;
      this.lLogin.Location = new System.Drawing.Point(21, 136);
      this.lLogin.Name = "lLogin";
      this.lLogin.Size = new System.Drawing.Size(0, 13);
      this.lLogin.TabIndex = 12;
      // 
      // lPassword
      // 
      this.lPassword.AutoSize = true;
      this.lPassword.Location = new System.Drawing.Point(21, 163);
      this.lPassword.Name = "lPassword";
      this.lPassword.Size = new System.Drawing.Size(0, 13);
      this.lPassword.TabIndex = 13;
      // 
      // bOk
      // 
      this.bOk.Location = new System.Drawing.Point(242, 204);
      this.bOk.Name = "bOk";
      this.bOk.Size = new System.Drawing.Size(75, 23);
      this.bOk.TabIndex = 4;
      this.bOk.UseVisualStyleBackColor = true;
      this.bOk.Click += new System.EventHandler(this.bOk_Click);
      // 
      // bCancel
      // 
      this.bCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
      this.bCancel.Location = new System.Drawing.Point(323, 204);
      this.bCancel.Name = "bCancel";
      this.bCancel.Size = new System.Drawing.Size(75, 23);
      this.bCancel.TabIndex = 5;
      this.bCancel.UseVisualStyleBackColor = true;
      this.bCancel.Click += new System.EventHandler(this.bCancel_Click);
      // 
      // tbLogin
      // 
      this.tbLogin.Location = new System.Drawing.Point(137, 133);
      this.tbLogin.Name = "tbLogin";
      this.tbLogin.Size = new System.Drawing.Size(261, 20);
      this.tbLogin.TabIndex = 2;
      // 
      // LoginForm
      // 
      this.AcceptButton = this.bOk;
      this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
      this.CancelButton = this.bCancel;
      this.ClientSize = new System.Drawing.Size(400, 230);
      this.Controls.Add(this.tbLogin);
      this.Controls.Add(this.bCancel);
      this.Controls.Add(this.bOk);
      this.Controls.Add(this.lPassword);
      this.Controls.Add(this.lLogin);
      this.Controls.Add(this.lAuthentication);
      this.Controls.Add(this.lContext);
      this.Controls.Add(this.lSeparator);
      this.Controls.Add(this.tbPassword);
      this.Controls.Add(this.cbAuthentication);
      this.Controls.Add(this.cbRegistration);
      this.Controls.Add(this.pbLogo);
      this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
      this.MaximizeBox = false;
      this.MaximumSize = new System.Drawing.Size(416, 268);
      this.MinimizeBox = false;
      this.MinimumSize = new System.Drawing.Size(416, 268);
      this.Name = "LoginForm";
      this.ShowIcon = false;
      this.ShowInTaskbar = false;
      this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
      ((System.ComponentModel.ISupportInitialize)(this.pbLogo)).EndInit();
      this.ResumeLayout(false);
      this.PerformLayout();
    }
  }
}
