
using CyraVex.Document.Template.RDLReport;

namespace CyraVex.Designer.RDLReport
{
	/// <summary>
	/// One of the report's embedded images as the dialogs show it.
	/// </summary>
	public class EmbeddedImageInfo
	{
		public EmbeddedImageInfo(string name, System.Drawing.Image image, MimeTypeEn mimeType)
		{
			Name = name;
			Image = image;
			MimeType = mimeType;
		}

		public string Name { get; set; }
		public System.Drawing.Image Image { get; set; }
		public MimeTypeEn MimeType { get; set; }

		public override string ToString()
		{
			return Name;
		}
	}
}
