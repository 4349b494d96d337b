/*
 * Holds one named image for a report definition as a MIME type plus Base64 text. It reads that
 * image from an EmbeddedImage XML element, writes it back, and converts between System.Drawing
 * images and Base64. The MIME type is stored as an enum, and the two static lookup helpers
 * translate it to and from its text form on every load and write. Instances come either from an
 * XML node or from the CreateEmbeddedImage factories, which encode a file or an image through
 * GetBase64Image before filling the fields.
 */
using System;
using System.IO;
using System.Linq;
using System.Drawing;

using System.Xml;


namespace CyraVex.Document.Template.RDLReport
{
  public class EmbeddedImage
  {
    #region Constants

    internal const string XmlName = "EmbeddedImage";

    #endregion


    #region Fields
    private string name;
    private MimeTypeEn mimeType;
    /// <summary>
    /// Base64 text of the encoded image bytes, written out unchanged as the ImageData element.
    /// </summary>
    private string base64Image;
    #endregion

    
    #region Properties

    public string Name
    {
      get { return name; }
      set { name = value; }
    }

    public MimeTypeEn MIMEType
    {
      get { return mimeType; }
      set { mimeType = value; }
    }

    public string Base64Image
    {
      get { return base64Image; }
      set { base64Image = value; }
    }

    #endregion


    #region Constructors

    /// <summary>
    /// Only the image factory below calls this, setting all three fields through an object
    /// initializer.
    /// </summary>
    private EmbeddedImage()
    { }

    public EmbeddedImage(XmlNode node)
    {
      LoadFromXML(node);
    }

    #endregion


    #region Write

    /// <summary>
    /// Emits the Name attribute, then the MIMEType and ImageData child elements in that order.
    /// </summary>
    public void Write(XmlWriter writer, RDLVersion.Version version)
    {
      writer.WriteStartElement(EmbeddedImage.XmlName);
      writer.WriteAttributeString("Name", Name);

      writer.WriteElementString("MIMEType", GetMimeTypeName(MIMEType));
      writer.WriteElementString("ImageData", Base64Image);

      writer.WriteEndElement();
    }
    #endregion


    #region LoadFromXML

    public void LoadFromXML(XmlNode node)
    {
      // A null node, or a node with another element name, leaves every field as it was.
      if (node == null || node.Name != EmbeddedImage.XmlName)
        return;

      // A Name attribute is expected on the element, since its Value is read without a check.
      name = node.Attributes["Name"].Value;

      foreach (XmlNode item in node.ChildNodes)
      {
        // Children with empty text are skipped, so the matching field keeps its earlier value.
        if (!String.IsNullOrEmpty(item.InnerText))
        {
          if (item.Name == "MIMEType")
            mimeType = EmbeddedImage.GetNameFromMimeType(item.InnerText);
          else if(item.Name == "ImageData")
            base64Image = item.InnerText;
        }
      }
    }

    #endregion

    #region Static Helpers

    /// <summary>
    /// Any enum value that matches no branch falls through to image/bmp.
    /// </summary>
    public static string GetMimeTypeName(MimeTypeEn mimeType)
    {
      if (mimeType == MimeTypeEn.BMP)
        return "image/bmp";
      else if (mimeType == MimeTypeEn.JPG)
        return "image/jpeg";
      else if (mimeType ==MimeTypeEn.GIF)
        return "image/gif";
      else if (mimeType == MimeTypeEn.PNG)
        return "image/png";
      else if (mimeType == MimeTypeEn.XPNG)
        return "image/x-png";

      return "image/bmp";
    }

    /// <summary>
    /// Both image/xpng and image/x-png map to XPNG, so loading image/xpng and writing again
    /// produces image/x-png. Any other text, including a different casing such as IMAGE/PNG,
    /// becomes BMP.
    /// </summary>
    public static MimeTypeEn GetNameFromMimeType(string mimeTypeCaption)
    {
      if (mimeTypeCaption == "image/bmp")
        return MimeTypeEn.BMP;
      else if (mimeTypeCaption == "image/jpeg")
        return MimeTypeEn.JPG;
      else if (mimeTypeCaption == "image/gif")
        return MimeTypeEn.GIF;
      else if (mimeTypeCaption == "image/png")
        return MimeTypeEn.PNG;
      else if (mimeTypeCaption == "image/xpng")
        return MimeTypeEn.XPNG;
      else if (mimeTypeCaption == "image/x-png")
        return MimeTypeEn.XPNG;

      return MimeTypeEn.BMP;
    }

    public static string GetBase64Image(System.Drawing.Image image, MimeTypeEn type)
    {
      if (image == null)
        return null;

      // XPNG is saved as PNG, matching its x-png MIME type.
      System.Drawing.Imaging.ImageFormat imageFormat = System.Drawing.Imaging.ImageFormat.Bmp;
      if (type == MimeTypeEn.BMP)
        imageFormat = System.Drawing.Imaging.ImageFormat.Bmp;
      else if (type == MimeTypeEn.GIF)
        imageFormat = System.Drawing.Imaging.ImageFormat.Gif;
      else if (type == MimeTypeEn.JPG)
        imageFormat = System.Drawing.Imaging.ImageFormat.Jpeg;
      else if (type == MimeTypeEn.PNG || type == MimeTypeEn.XPNG)
        imageFormat = System.Drawing.Imaging.ImageFormat.Png;

      // A type that matches no branch above keeps the Bmp default and is encoded as a bitmap.
      MemoryStream ms = new MemoryStream();
      image.Save(ms, imageFormat);
      ms.Position = 0;
      byte[] imageBytes = ms.ToArray();

      return Convert.ToBase64String(imageBytes, 0, imageBytes.Length);
    }

    /// <summary>
    /// Invalid Base64 makes Convert.FromBase64String throw a FormatException.
    /// </summary>
    public static System.Drawing.Image GetImageFromBase64(string base64)
    {
      byte[] imageBytes = Convert.FromBase64String(base64);
      MemoryStream ms = new MemoryStream();
      ms.Write(imageBytes, 0, imageBytes.Length);
      // The stream is not disposed, because an Image loaded with FromStream needs its stream to
      // stay open for the image's lifetime.
      ms.Position = 0;
      return System.Drawing.Image.FromStream(ms);
    }

    public static EmbeddedImage CreateEmbeddedImage(string name, MimeTypeEn mimeType, string filePath)
    {
      // Returns null instead of throwing when the path is empty or no such file exists.
      if (!String.IsNullOrEmpty(filePath) && File.Exists(filePath))
      {
        System.Drawing.Image image = System.Drawing.Image.FromFile(filePath);

        return CreateEmbeddedImage(name, mimeType, image);
      }
      return null;
    }

    public static EmbeddedImage CreateEmbeddedImage(string name, MimeTypeEn mimeType, System.Drawing.Image image)
    {
      if (image == null)
        return null;

      // The image is re-encoded in the format given by mimeType, so a PNG file passed with JPG is
      // stored as JPEG data.
      string stringImage = EmbeddedImage.GetBase64Image(image, mimeType);
      return new EmbeddedImage()
      {
        name = name,
        mimeType = mimeType,
        base64Image = stringImage
      };
    }
    #endregion


  }
}
