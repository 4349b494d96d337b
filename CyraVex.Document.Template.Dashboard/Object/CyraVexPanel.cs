/*
 * References a stored report or dashboard document, with its thumbnail, so another dashboard can
 * save it in XML and choose it through a property grid. ReadXml and WriteXml share one layout: a
 * CyraVexPanel element with Id, ParentId, IdStr and Name attributes and a Thumbnail child carrying
 * Base64 bytes in CDATA. The editor lets the user pick one report or dashboard in an
 * OpenSaveDialog and returns a new CyraVexPanel built from it. PaintValue previews the stored
 * thumbnail bytes.
 */
using System;
using System.Xml;

using System.ComponentModel;
using System.ComponentModel.Design;
using System.IO;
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
  [TypeConverter(typeof(CyraVexPanelConverter))]
	[Editor(typeof(CyraVexPanelEditor), typeof(UITypeEditor))]
  public class CyraVexPanel : System.Xml.Serialization.IXmlSerializable
  {
    private int id;
    private int parentId;
    private string idStr;
    private string name;
    /// <summary>
    /// Encoded preview bytes written to the Thumbnail element and drawn by PaintValue; may be null.
    /// </summary>
    private byte[] thumbnail;

    public static string Tag
    {
      get
      {
        return "CyraVexPanel";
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

    public byte[] Thumbnail
    {
      get
      {
        return thumbnail;
      }
      set
      {
        thumbnail = value;
      }
    }

    /// <summary>
    /// Used by the editor to wrap the document chosen in the dialog.
    /// </summary>
    public CyraVexPanel(int id, int parentId, string idStr, string name, byte[] thumbnail)
    {
      this.id = id;
      this.parentId = parentId;
      this.idStr = idStr;
      this.name = name;
      this.thumbnail = thumbnail;
    }

    public CyraVexPanel(XmlReader xml)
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
      reader.ReadTo(Tag);

      // -1 is the default handed to ToInt32 for both numeric ids; IdStr and Name stay null when
      // their attribute is missing.
      id = reader.GetAttribute("Id").ToInt32(-1);
      parentId = reader.GetAttribute("ParentId").ToInt32(-1);
      idStr = reader.GetAttribute("IdStr");
      name = reader.GetAttribute("Name");

      // The attributes are read first because moving into Thumbnail leaves the CyraVexPanel
      // element, after which GetAttribute would see the child's attributes.
      reader.ReadTo("Thumbnail");
      XmlUtil.Read(reader);
      // Only a CDATA node carries bytes; an empty Thumbnail element leaves thumbnail unchanged,
      // null for a panel built from XML.
      if (reader.NodeType == XmlNodeType.CDATA)
      {
        thumbnail = Convert.FromBase64String(reader.ReadContentAsString());
      }
    }
    public void WriteXml(System.Xml.XmlWriter writer)
    {
      writer.WriteStartElement(Tag);

      writer.WriteAttributeString("Id", XmlUtil.ToString(id));
      writer.WriteAttributeString("ParentId", XmlUtil.ToString(parentId));
      writer.WriteAttributeString("IdStr", idStr);
      writer.WriteAttributeString("Name", name);

      // Thumbnail is written on every call, with a full end tag, so the reader always finds the
      // element even when there are no bytes.
      writer.WriteStartElement("Thumbnail");
      if (thumbnail != null)
      {
        writer.WriteCData(Convert.ToBase64String(thumbnail));
      }
      writer.WriteFullEndElement();

      writer.WriteEndElement();
    }
    #endregion

    public override string ToString()
    {
      return name;
    }
  }

  namespace Design
  {
    public class CyraVexPanelConverter : TypeConverter
    {
      public override bool GetPropertiesSupported(ITypeDescriptorContext context)
      {
        return false;
      }

      public override bool CanConvertTo(ITypeDescriptorContext context, Type destinationType)
      {
        return destinationType == typeof(string);
      }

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
      /// Typed text never creates a panel: a null context or empty text yields null, and any other
      /// text returns the current property value unchanged.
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

    public class CyraVexPanelEditor : UITypeEditor
    {
      #region UITypeEditor
      /// <summary>
      /// No Context.Client means the dialog cannot be created, so no button is shown; a
      /// SimpleDescriptor marked read-only also turns editing off.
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
      /// Opens a single-selection picker and preselects the current panel's folder and document
      /// when a value exists; cancel hands back the passed value.
      /// </summary>
      public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
      {
        using (OpenSaveDialog dgl = new OpenSaveDialog(Context.Client))
        {
          dgl.Mode = OpenSaveDialog.DialogMode.Open;
          dgl.MultiSelect = false;
          // Both reports and dashboards are offered as choices.
          dgl.SetFileGroups(new CyraVexDocument.DocumentType[] {
            CyraVexDocument.DocumentType.Report, CyraVexDocument.DocumentType.Dashboard}, true);

          CyraVexPanel panel = (CyraVexPanel)value;

          if (panel != null)
          {
            dgl.SetCurrentFolder(panel.ParentId);
            dgl.SelectFile(panel.Id);
          }

          if (dgl.ShowDialog() == DialogResult.OK)
          {
            // The thumbnail is taken as the selected document holds it; LoadThumbnail is not
            // called here, so it can be null.
            CyraVexDocument iVal = dgl.SelectedItems[0];

            return new CyraVexPanel(iVal.Id, iVal.ParentId, iVal.IdStr, iVal.Name, iVal.Thumbnail);
          }
          else
          {
            return value;
          }
        }
      }
      #endregion

      #region IValue
      public override bool GetPaintValueSupported(ITypeDescriptorContext context)
      {
        return true;
      }

      /// <summary>
      /// Skips drawing for a null value or a missing or empty thumbnail; otherwise decodes the
      /// bytes and stretches the picture into e.Bounds.
      /// </summary>
      public override void PaintValue(PaintValueEventArgs e)
      {
        if (e.Graphics != null && e.Value != null)
        {
          CyraVexPanel panel = (CyraVexPanel)e.Value;
          if (panel.Thumbnail != null && panel.Thumbnail.Length != 0)
          {
            e.Graphics.DrawImage(Image.FromStream(new MemoryStream(panel.Thumbnail)), e.Bounds);
          }
        }
      }
      #endregion
    }
  }
}
