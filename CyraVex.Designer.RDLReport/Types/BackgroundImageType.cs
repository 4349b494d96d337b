/*
 * Wraps a BackgroundImage report item for property-grid editing and keeps a decoded Image, plus
 * the matching EmbeddedImageInfo for embedded sources, next to the item's own Source, Value and
 * MIMEType. The constructor and the Value, DatabaseValue and EmbeddedImageInfo setters reload the
 * image according to item.Source: database values are decoded, external values are fetched and
 * embedded names are looked up in the layout. Setters write straight through to the item, and any
 * load exception is swallowed, which leaves image null.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Design;

using CyraVex.Designer.RDLReport.TypeConverters;
using CyraVex.Designer.RDLReport.TypeEditors;
using CyraVex.Document.Template.RDLReport;
using CyraVex.Types.Attribute;
using CyraVex.Designer.RDLReport.Element;
using Image = System.Drawing.Image;

namespace CyraVex.Designer.RDLReport.Types
{
  [TypeConverter(typeof (SimpleTypeConverter))]
  public class BackgroundImageType
  {
    /// <summary>
    /// The wrapped report item that every property reads or writes; the constructor dereferences
    /// it, so a null item fails at construction.
    /// </summary>
    private BackgroundImage item;
    /// <summary>
    /// Cached decoded image, null when nothing loaded; only the constructor and setters reassign
    /// it, never a getter.
    /// </summary>
    private Image image;
    /// <summary>
    /// Meaningful only for Embedded sources; it is cleared whenever a database or external value is
    /// loaded.
    /// </summary>
    private EmbeddedImageInfo embeddedImageInfo;

    private ReportDocumentLayout layout;
    /// <summary>
    /// Shadow of item.MIMEType, seeded in the constructor, so the MimeType setter can skip writing
    /// when the value is unchanged.
    /// </summary>
    private MimeTypeEn mimeType;

    [Editor(typeof (EmbeddedImageTypeEditor), typeof (UITypeEditor))]
    [TypeConverter(typeof (EmbeddedImageTypeConverter))]
    [SimpleLocalize("CyraVex.Designer.RDLReport.Property.Display.BackgroundImage",
      "CyraVex.Designer.RDLReport.Property.Display.BackgroundImage.Description", "Property.Category.Display")]
    public EmbeddedImageInfo EmbeddedImageInfo
    {
      get
      {
        // Loads lazily only for an Embedded source with a non-empty name and a layout; a null
        // lookup result is not cached, so the next get tries again.
        if (embeddedImageInfo == null && item.Source == SourceEnum.Embedded && !string.IsNullOrEmpty(item.Value) &&
            layout != null)
        {
          embeddedImageInfo = layout.GetEmbeddedImage(item.Value);
        }

        return embeddedImageInfo;
      }
      set
      {
        embeddedImageInfo = value;
        // A non-null choice copies its MIME type, name and image into the item; null empties
        // item.Value and drops the image.
        if (embeddedImageInfo != null)
        {
          MimeType = embeddedImageInfo.MimeType;
          item.Value = embeddedImageInfo.Name;
          image = embeddedImageInfo.Image;
        }
        else
        {
          image = null;
          item.Value = "";
        }
      }
    }

    public Image Image
    {
      get { return image; }
    }

    internal ReportDocumentLayout Layout
    {
      get { return layout; }
    }

    [SimpleLocalize("CyraVex.Designer.RDLReport.Box.Element.Image.MimeType",
      "CyraVex.Designer.RDLReport.Box.Element.Image.MimeType.Description", "Property.Category.Display")]
    public MimeTypeEn MimeType
    {
      get { return mimeType; }
      set
      {
        // Returns early on an unchanged value; otherwise the new type is mirrored into
        // item.MIMEType.
        if (mimeType == value)
          return;
        mimeType = value;
        item.MIMEType = value;
      }
    }

    [SimpleLocalize("CyraVex.Designer.RDLReport.Box.Element.Image.Sizing",
      "CyraVex.Designer.RDLReport.Box.Element.Image.Sizing.Description", "Property.Category.Data")]
    public BackgroundRepeatEn Repeat
    {
      get { return item.BackgroundRepeat; }
      set { item.BackgroundRepeat = value; }
    }

    [SimpleLocalize("CyraVex.Designer.RDLReport.Box.Element.Image.Source",
      "CyraVex.Designer.RDLReport.Box.Element.Image.Source.Description", "Property.Category.Data")]
    public SourceEnum SourceType
    {
      get { return item.Source; }
      set
      {
        if (item.Source == value)
          return;
        // Clears the embedded selection through the property, emptying item.Value and image, so
        // the old value is not read under the new source.
        EmbeddedImageInfo = null;
        item.Source = value;
      }
    }

    [SimpleLocalize("CyraVex.Designer.RDLReport.Property.Display.ImageURL",
      "CyraVex.Designer.RDLReport.Property.Display.ImageURL.Description", "Property.Category.Display")]
    public string Value
    {
      get { return item.Value; }
      set
      {
        // item.Value is stored before loading so the new text survives a failed load, and image is
        // reset so a failure leaves null rather than the previous picture.
        item.Value = value;
        image = null;
        try
        {
          if (item.Value == null)
          {
            image = null;
          }
          else if (item.Source == SourceEnum.Database)
          {
            image = ImageElement.GetImageFromDatabaseValue(value);
            // The MIME type is detected from the decoded image and goes through the MimeType
            // setter, which updates the item only if it differs.
            MimeType = ImageElement.GetImageReportMimeType(image);
            embeddedImageInfo = null;
          }
          else if (item.Source == SourceEnum.Embedded)
          {
            // If the lookup returns null, reading Image throws and the catch below leaves image
            // null while embeddedImageInfo is null.
            embeddedImageInfo = layout.GetEmbeddedImage(value);
            image = embeddedImageInfo.Image;
          }
          else if (item.Source == SourceEnum.External)
          {
            image = ImageElement.GetExternalImage(value);
            embeddedImageInfo = null;
          }
        }
        catch (Exception)
        {
        }
      }
    }

    [SimpleLocalize("CyraVex.Designer.RDLReport.Property.Display.DatabaseValue",
      "CyraVex.Designer.RDLReport.Property.Display.DatabaseValue.Description", "Property.Category.Display")]
    [Editor(typeof (DatabaseImageTypeEditor), typeof (UITypeEditor))]
    public string DatabaseValue
    {
      get { return item.Value; }
      set
      {
        // Like Value, but it reloads only for a Database source; for other sources only the text
        // changes and image stays null.
        item.Value = value;
        image = null;
        try
        {
          if (item.Value == null)
          {
            image = null;
          }
          else if (item.Source == SourceEnum.Database)
          {
            image = ImageElement.GetImageFromDatabaseValue(value);
            MimeType = ImageElement.GetImageReportMimeType(image);
            embeddedImageInfo = null;
          }
        }
        catch (Exception)
        {
        }
      }
    }


    public BackgroundImageType(BackgroundImage item, ReportDocumentLayout layout)
    {
      this.item = item;
      this.layout = layout;
      // Seeded directly, so the MimeType setter in the Database branch writes back to the item
      // only when the detected type differs.
      mimeType = item.MIMEType;

      image = null;
      try
      {
        if (item.Source == SourceEnum.Database)
        {
          image = ImageElement.GetImageFromDatabaseValue(item.Value);
          MimeType = ImageElement.GetImageReportMimeType(image);
          embeddedImageInfo = null;
        }
        else if (item.Source == SourceEnum.External)
        {
          image = ImageElement.GetExternalImage(item.Value);
          embeddedImageInfo = null;
        }
        else if (item.Source == SourceEnum.Embedded)
        {
          // The embedded info is not cached here; the EmbeddedImageInfo getter loads it lazily on
          // first read.
          EmbeddedImageInfo i = layout.GetEmbeddedImage(item.Value);
          if (i != null)
            image = i.Image;
        }
      }
      catch (Exception)
      {
      }
    }

    public override string ToString()
    {
      // Shows the embedded image's name when one is loaded, otherwise the raw item value.
      if (embeddedImageInfo != null)
        return embeddedImageInfo.Name;
      return Value;
    }
  }
}
