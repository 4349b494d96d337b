/*
 * Wraps a reference to a stored folder document (numeric id, parent id, string id and name) so it
 * can be saved in dashboard XML and edited in a property grid. The class writes itself as one
 * CyraVexFolder element with four attributes, and ReadXml reads the same attribute names back, so
 * a written folder returns with the same values. The converter shows a folder by its Name and
 * never builds one from typed text. The editor replaces the value by letting the user pick a
 * folder in an OpenSaveDialog, which is built from Context.Client, so editing is offered only
 * while that is set.
 */
using System;
using System.Xml;

using System.ComponentModel;
using System.ComponentModel.Design;
using System.Drawing;
using System.Drawing.Design;
using System.Windows.Forms;
using System.Resources;
using System.Globalization;

using CyraVex.Types.Util;
using CyraVex.Document.Template.Dashboard.Object.Design;
using CyraVex.Objects;
using CyraVex.Designer.PlugIn;
using CyraVex.OpenSave;
using CyraVex.Types.Attribute;

namespace CyraVex.Document.Template.Dashboard.Object
{
  /// <summary>
  /// These attributes make a property grid display the value through the converter and edit it
  /// through the modal editor defined below.
  /// </summary>
  [TypeConverter(typeof(CyraVexFolderConverter))]
	[Editor(typeof(CyraVexFolderEditor), typeof(UITypeEditor))]
  public class CyraVexFolder : System.Xml.Serialization.IXmlSerializable
  {
    private int id;
    private int parentId;
    private string idStr;
    private string name;

    /// <summary>
    /// Element name shared by ReadXml and WriteXml; changing it stops ReadXml from finding elements
    /// written under the old name.
    /// </summary>
    public static string Tag
    {
      get
      {
        return "CyraVexFolder";
      }
    }

    public int Id
    {
      get
      {
        return id;
      }
      set
      {
        id = value;
      }
    }

    public int ParentId
    {
      get
      {
        return parentId;
      }
      set
      {
        parentId = value;
      }
    }

    public string IdStr
    {
      get
      {
        return idStr;
      }
      set
      {
        idStr = value;
      }
    }

    public string Name
    {
      get
      {
        return name;
      }
      set
      {
        name = value;
      }
    }

    /// <summary>
    /// Used by the editor to build a fresh value from the document picked in the dialog.
    /// </summary>
    public CyraVexFolder(int id, int parentId, string idStr, string name)
    {
      this.id = id;
      this.parentId = parentId;
      this.idStr = idStr;
      this.name = name;
    }

    /// <summary>
    /// Every field comes from ReadXml, so a missing attribute leaves its field at whatever ReadXml
    /// assigns.
    /// </summary>
    public CyraVexFolder(XmlReader xml)
    {
      ReadXml(xml);
    }

    #region IXmlSerializable Members
    public System.Xml.Schema.XmlSchema GetSchema()
    {
      return null;
    }
    public void ReadXml(System.Xml.XmlReader reader)
    {
      // Moves the reader to the CyraVexFolder element, so the attributes below are read from that
      // element and not from its container.
      reader.ReadTo(Tag);

      // -1 is the default handed to ToInt32 for both numeric ids, while IdStr and Name stay null
      // for a missing attribute because GetAttribute returns null then.
      id = reader.GetAttribute("Id").ToInt32(-1);
      parentId = reader.GetAttribute("ParentId").ToInt32(-1);
      idStr = reader.GetAttribute("IdStr");
      name = reader.GetAttribute("Name");
    }
    public void WriteXml(System.Xml.XmlWriter writer)
    {
      writer.WriteStartElement(Tag);

      // Attribute names must match the ones ReadXml asks for, or the values are lost on the next
      // read.
      writer.WriteAttributeString("Id", XmlUtil.ToString(id));
      writer.WriteAttributeString("ParentId", XmlUtil.ToString(parentId));
      writer.WriteAttributeString("IdStr", idStr);
      writer.WriteAttributeString("Name", name);

      writer.WriteEndElement();
    }
    #endregion

    /// <summary>
    /// The converter's ConvertTo calls this, so the property grid shows the folder's Name as its
    /// text.
    /// </summary>
    public override string ToString()
    {
      return name;
    }
  }

  namespace Design
  {
    /// <summary>
    /// Converts only to and from string, and exposes no expandable sub-properties in the grid.
    /// </summary>
    public class CyraVexFolderConverter : TypeConverter
    {
      public override bool GetPropertiesSupported(ITypeDescriptorContext context)
      {
        return false;
      }


      public override bool CanConvertTo(ITypeDescriptorContext context, Type destinationType)
      {
        return destinationType == typeof(string);
      }

      /// <summary>
      /// Any non-null value becomes its ToString text, which is the Name; destinationType is not
      /// checked here.
      /// </summary>
      public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture,
        object value, Type destinationType)
      {
        if (value != null)
        {
          return value.ToString();
        }

        return null;
      }

      public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType)
      {
        return sourceType == typeof(string);
      }

      /// <summary>
      /// Typed text never creates a folder: a null context or empty text gives null, and any other
      /// text returns the property's current value, so the grid keeps it unchanged.
      /// </summary>
      public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value)
      {
        if (context != null)
        {
          if (value == null || value.ToString().Length == 0)
          {
            return null;
          }
        }
        else
        {
          return null;
        }

        return context.PropertyDescriptor.GetValue(context.Instance);
      }
    }

    public class CyraVexFolderEditor : UITypeEditor
    {
      #region UITypeEditor
      /// <summary>
      /// Without Context.Client, EditValue could not create its dialog, so no edit button is
      /// offered. A SimpleDescriptor marked read-only also disables editing; in every other case a
      /// modal dialog is offered.
      /// </summary>
      public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context)
      {
        if (Context.Client == null)
        {
          return UITypeEditorEditStyle.None;
        }

        if (context != null && context.PropertyDescriptor is SimpleDescriptor)
        {
          SimpleAttributes attr = ((SimpleDescriptor)context.PropertyDescriptor).SimpleAttributes;

          if (!attr.IsReadOnly)
          {
            attr.IsReadOnly = (Context.Client == null);
          }

          if (attr.IsReadOnly)
          {
            return UITypeEditorEditStyle.None;
          }
        }

        return UITypeEditorEditStyle.Modal;
      }

      /// <summary>
      /// Opens a single-selection folder picker that does not load content. On OK a new folder is
      /// built from the first selected item; on cancel the passed value is returned, so the
      /// property keeps it.
      /// </summary>
      public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
      {
        using (OpenSaveDialog dgl = new OpenSaveDialog(Context.Client))
        {
          dgl.FolderSelect = true;
          dgl.LoadContent = false;
          dgl.Mode = OpenSaveDialog.DialogMode.Open;
          dgl.MultiSelect = false;
          dgl.SetFileGroups(new CyraVexDocument.DocumentType[] {
            CyraVexDocument.DocumentType.Folder});

          // value must be null or a CyraVexFolder; any other type makes this cast throw
          // InvalidCastException.
          CyraVexFolder folder = (CyraVexFolder)value;

          // An existing value preselects its parent folder and the folder itself, so the dialog
          // opens where the current choice lives.
          if (folder != null)
          {
            dgl.SetCurrentFolder(folder.ParentId);
            dgl.SelectFile(folder.Id);
          }

          if (dgl.ShowDialog() == DialogResult.OK)
          {
            CyraVexDocument iVal = dgl.SelectedItems[0];
            return new CyraVexFolder(iVal.Id, iVal.ParentId, iVal.IdStr, iVal.Name);
          }

          return value;
        }
      }
      #endregion

      #region IValue
      public override bool GetPaintValueSupported(ITypeDescriptorContext context)
      {
        return true;
      }

      /// <summary>
      /// Draws the generic folder icon for any non-null value; the folder's own data does not
      /// change the picture.
      /// </summary>
      public override void PaintValue(PaintValueEventArgs e)
      {
        if (e.Graphics != null && e.Value != null)
        {
          e.Graphics.DrawImage(OpenSaveDialog.GetDocumentIcon(CyraVexDocument.DocumentType.Folder).
						ToBitmap(), e.Bounds);
        }
      }
      #endregion
    }
  }
}
