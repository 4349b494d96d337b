/*
 * Extends the data-space viewer with a File menu that exports the primary data space through a
 * formatted-document type loaded by reflection. The menu appears only when the static constructor
 * found the assembly. Export reads the stored settings text for the document and set, lets the
 * user edit it and stores any changes. It then serialises the primary data space to UTF-8 XML and
 * passes the bytes, the current perspective, the settings and an optional document content to the
 * generation method.
 */
using System;
using System.Text;
using CyraVex.Controls.DecisionEngine;
using CyraVex.Document.Template.ExternalDataSpace;
using System.Reflection;
using System.Windows.Forms;
using System.IO;
using System.Xml;
using CyraVex.Designer.PlugIn;
using CyraVex.Objects;

namespace CyraVex.Designer.ExternalDataSpace
{
  using ExternalDataSpace = CyraVex.Document.Template.ExternalDataSpace.ExternalDataSpace;

  class ExpandedViewer : DataSpaceViewer
  {
    private const string EGL_ASSEMBLY = "CyraVex.Document.Template.ExternalFormatedDocument";
    private const string EGL_FORMATED_DOCUMENT = "CyraVex.Document.Template.ExternalFormatedDocument.ExternalFormatedDocument";
    private const string EGL_GENERATE_METHOD = "GenerateUsingPerspective";

    /// <summary>
    /// Set once per process by the static constructor; it is false only when GetEGLAssembly threw.
    /// </summary>
    private static Boolean externalPlugin;
    private ExternalDataSpace primary;

    static ExpandedViewer()
    {
      externalPlugin = GetEGLAssembly() != null;
    }

    internal ExpandedViewer(ExternalDataSpace primary, ExternalDataSpace complementary, String title, String documentName, String docuemntIdStr, String setName)
      : base(primary, complementary, title, documentName, docuemntIdStr, setName)
    {
      this.primary = primary;
    }

    private static Assembly GetEGLAssembly()
    {
      try
      {
        return Assembly.GetExecutingAssembly(); // EGL_ASSEMBLY is built into this assembly
      }
      catch
      {
        return null;
      }
    }

    internal static Boolean ExternalPlugin
    {
      get
      {
        return externalPlugin;
      }
    }

    /// <summary>
    /// Drops the reference to the primary data space once the form is closed.
    /// </summary>
    protected override void OnFormClosed(FormClosedEventArgs e)
    {
      primary = null;
      base.OnFormClosed(e);
    }

    protected override void CreateMenu(MenuStrip menu)
    {
      // Without the plugin no File menu is added; the base menu is built either way.
      if (externalPlugin)
      {
        Assembly assembly = Assembly.GetExecutingAssembly();

        ToolStripMenuItem item = new ToolStripMenuItem(Resources.Text.Get("File"));
        menu.Items.Add(item);

        ToolStripMenuItem subitem = new ToolStripMenuItem(Resources.Text.GetLocal(assembly, "eglTitle"), Resources.Graphic.GetLocalImage(assembly, "exportMini.png"));
        // Ctrl+S triggers the export.
        subitem.ShortcutKeys = Keys.Control | Keys.S;
        subitem.Click += new EventHandler(SubItem_EGL);
        item.DropDownItems.Add(subitem);

        item.DropDownItems.Add(new ToolStripSeparator());

        subitem = new ToolStripMenuItem(Resources.Text.Get("Close"));
        subitem.Click += new EventHandler(SubItem_Exit);
        item.DropDownItems.Add(subitem);
      }
      base.CreateMenu(menu);
    }

    private void SubItem_Exit(Object sender, EventArgs e)
    {
      Close();
    }

    private void SubItem_EGL(Object sender, EventArgs e)
    {
      try
      {
        // Without a document id there is nothing to store the settings under, so export does
        // nothing.
        if (String.IsNullOrEmpty(DocumentIdStr))
        {
          return;
        }

        String oldEGL = UserSettingsHelper.Get(DocumentIdStr, UserSettingsHelper.UserSettingsType.FormatedDocuments, SetName);
        FormatedDocumentForm dialog = new FormatedDocumentForm(oldEGL);
        if (dialog.ShowDialog() != DialogResult.OK)
        {
          return;
        }

        String newEGL = dialog.GetEGL();
        // Settings are written back only when they were edited, but export runs in both cases.
        if (newEGL != oldEGL)
        {
          UserSettingsHelper.Put(newEGL, DocumentIdStr, UserSettingsHelper.UserSettingsType.FormatedDocuments, SetName);
        }
        SaveEGLFiles(primary, DocumentIdStr, SetName, Perspective(false, false), newEGL);
      }
      catch (Exception exception)
      {
        // Any failure, including one thrown inside the reflected generation call, is shown in a
        // message box instead of propagating.
        MessageBox.Show(exception.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
      }
    }

    /// <summary>
    /// When a stored data space exists for the document and set, two SwapExternals calls with the
    /// same pair bracket the serialisation. With either id empty, or nothing stored, primary is
    /// written as it is.
    /// </summary>
    internal static void SaveEGLFiles(ExternalDataSpace primary, String documentIdStr, String setName, String perspective, String externalPluginData)
    {
      Byte[] stream;

      ExternalDataSpace backup = null;
      if (!String.IsNullOrEmpty(documentIdStr) && !String.IsNullOrEmpty(setName))
      {
        backup = EDSManager.Take(documentIdStr, setName);
      }
      if (backup != null)
      {
        EDSManager.SwapExternals(backup, primary);
      }
      MemoryStream memstream = new MemoryStream();
      XmlTextWriter writer = new XmlTextWriter(memstream, System.Text.Encoding.UTF8);
      primary.WriteToXml(writer);
      writer.Close();
      stream = memstream.ToArray();
      if (backup != null)
      {
        EDSManager.SwapExternals(backup, primary);
      }

      if (stream == null)
      {
        return;
      }

      // The type needs a constructor taking the XML bytes; without one nothing is generated.
      // GenerateUsingPerspective receives the perspective, the settings text and the result of
      // GetRDLDocument.
      Type type = GetEGLAssembly().GetType(EGL_FORMATED_DOCUMENT);
      ConstructorInfo constructor = type.GetConstructor(new Type[] { typeof(Byte[]) });
      if (constructor != null)
      {
        Object document = constructor.Invoke(new Object[] { stream });
        type.GetMethod(EGL_GENERATE_METHOD).Invoke(document, new Object[] { perspective, externalPluginData, GetRDLDocument(externalPluginData) });
      }
    }

    /// <summary>
    /// The settings text is split on newlines and needs more than six elements, a non-empty element
    /// 5 and an element 1 other than "0". Element 5 is then passed to CyraVexDocument.GetDocument.
    /// For example, seven lines with element 1 "1" and element 5 non-empty return that document's
    /// content. Null settings or a failed lookup return null.
    /// </summary>
    private static Byte[] GetRDLDocument(String settings)
    {
      if (settings == null)
      {
        return null;
      }

      String[] data = settings.Split(new Char[] { '\n' });
      if (data.Length > 6 && !String.IsNullOrEmpty(data[5]) && data[1] != "0")
      {
        CyraVexDocument document = CyraVexDocument.GetDocument(Context.Client.Connection, data[5], false, true, false);
        if (document != null)
        {
          return document.Content;
        }
      }

      return null;
    }
  }
}
