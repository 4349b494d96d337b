/*
 * Holds a reference to a stored image document, with its pixel size and thumbnail bytes, so a
 * dashboard can save it to XML and a property grid can pick and preview it. WriteXml emits a
 * CyraVexImage element with Id, ParentId, IdStr, Name and Size attributes plus a Thumbnail child
 * carrying the bytes as Base64 inside CDATA, and ReadXml reads that same layout back. The editor
 * opens an OpenSaveDialog limited to image documents, works out the size and thumbnail of the pick
 * and returns a new CyraVexImage built from them. PaintValue decodes the stored thumbnail to draw
 * the preview.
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
  [TypeConverter(typeof(CyraVexImageConverter))]
	[Editor(typeof(CyraVexImageEditor), typeof(UITypeEditor))]
  public class CyraVexImage : System.Xml.Serialization.IXmlSerializable
  {
    private int id;
    private int parentId;
    private string idStr;
    private string name;
    /// <summary>
    /// Pixel size of the image; the editor leaves it empty when neither the document parameter nor
    /// decoding the content gives a size.
    /// </summary>
    private Size size;
    /// <summary>
    /// Encoded image bytes written to the Thumbnail element and decoded by PaintValue; may be null.
    /// </summary>
    private byte[] thumbnail;
    private string url;

    public static string Tag
    {
      get
      {
        return "CyraVexImage";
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

    public Size Size
    {
      get
      {
        return size;
      }
      set
      {
        size = value;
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

    public string Url
    {
      get
      {
        return url;
      }
      set
      {
        url = value;
      }
    }

    /// <summary>
    /// Called by the editor with the size and thumbnail it gathered for the picked document.
    /// </summary>
    public CyraVexImage(int id, int parentId, string idStr, string name, Size size, byte[] thumbnail)
    {
      this.id = id;
      this.parentId = parentId;
      this.idStr = idStr;
      this.name = name;
      this.size = size;
      this.thumbnail = thumbnail;
    }

    public CyraVexImage (XmlReader xml)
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

      // Both numeric ids get -1 as the default handed to ToInt32; string attributes stay null when
      // absent.
      id = reader.GetAttribute("Id").ToInt32(-1);
      parentId = reader.GetAttribute("ParentId").ToInt32(-1);
      idStr = reader.GetAttribute("IdStr");
      name = reader.GetAttribute("Name");
      // Size is read from the text produced by XmlUtil.ToString(size) in WriteXml, so the two
      // conversions must stay matched.
      size = reader.GetAttribute("Size").ToSize();

      // All attributes must be read before this step, because once the reader moves into
      // Thumbnail, GetAttribute reads the child element instead of CyraVexImage.
      reader.ReadTo("Thumbnail");
      XmlUtil.Read(reader);
      // A CDATA node means bytes were written; an empty Thumbnail element gives no CDATA and
      // leaves thumbnail as it was, which is null for an instance built from XML.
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
      writer.WriteAttributeString("Size", XmlUtil.ToString(size));

      // The Thumbnail element is written every time, with an explicit end tag from
      // WriteFullEndElement, even when there are no bytes, so the reader's step to Thumbnail has
      // an element to land on.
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
    public class CyraVexImageConverter : TypeConverter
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
      /// Typed text never builds an image: a null context or empty text returns null, and other
      /// text returns the property's current value, leaving it as it was.
      /// </summary>
      public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value)
      {
        if (context != null)
        {
          if (value == null || value.ToString().Length == 0)
          {
            return null;
          }
          else
          {
            return context.PropertyDescriptor.GetValue(context.Instance);
          }
        }
        else
        {
          return null;
        }
      }
    }

    public class CyraVexImageEditor : UITypeEditor
    {
      #region UITypeEditor
      /// <summary>
      /// Editing needs Context.Client for the dialog and is also turned off for a SimpleDescriptor
      /// marked read-only; otherwise a modal dialog is offered.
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
      /// Opens a single-selection picker limited to image documents, preselecting the current image
      /// when there is one; cancel returns the passed value unchanged.
      /// </summary>
      public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
      {
        using (OpenSaveDialog dgl = new OpenSaveDialog(Context.Client))
        {
          dgl.Mode = OpenSaveDialog.DialogMode.Open;
          dgl.MultiSelect = false;
          dgl.SetFileGroups(new CyraVexDocument.DocumentType[] {
            CyraVexDocument.DocumentType.Image}, false);

          CyraVexImage image = (CyraVexImage)value;

          if (image != null)
          {
            dgl.SetCurrentFolder(image.ParentId);
            dgl.SelectFile(image.Id);
          }

          if (dgl.ShowDialog() == DialogResult.OK)
          {
            CyraVexDocument iVal = dgl.SelectedItems[0];

            // The size is taken first from the document's ImageSize parameter, so content is
            // loaded only when that parameter gives nothing.
            Size size = iVal.Parameters[CyraVexDocument.DocumentParameters.DocumentParametersType.
              ImageSize].ToSize();

            // Only an empty size triggers loading and decoding the content to measure it; any
            // failure is swallowed and the size stays empty. Example: the parameter gives an empty
            // size, the content decodes as an 800x600 picture, and size becomes 800x600.
            if (size.IsEmpty)
            {
              try
              {
                if (!iVal.HasLoadedContent())
                {
                  iVal.LoadContent();
                }

                size = Image.FromStream(new MemoryStream(iVal.Content)).Size;
              }
              catch { }
            }

            // A failed thumbnail load is swallowed too, so the new image may carry a null
            // thumbnail, which WriteXml and PaintValue both handle.
            try
            {
              if (!iVal.HasLoadedThumbnail())
              {
                iVal.LoadThumbnail();
              }
            }
            catch { }

            // A new instance is returned even if the same document is picked again, so the caller
            // always receives a fresh object.
            return new CyraVexImage(iVal.Id, iVal.ParentId, iVal.IdStr, iVal.Name, size, iVal.Thumbnail);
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
      /// Draws nothing for a null value or a missing or empty thumbnail; otherwise the bytes are
      /// decoded with Image.FromStream and stretched to e.Bounds.
      /// </summary>
      public override void PaintValue(PaintValueEventArgs e)
      {
        if (e.Graphics != null && e.Value != null)
        {
          CyraVexImage image = (CyraVexImage)e.Value;
          if (image.Thumbnail != null && image.Thumbnail.Length != 0)
          {
            e.Graphics.DrawImage(Image.FromStream(new MemoryStream(image.Thumbnail)), e.Bounds);
          }
        }
      }
      #endregion
    }
  }
}
