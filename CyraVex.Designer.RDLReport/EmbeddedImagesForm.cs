/*
 * Lets the user choose an embedded image, previewed on the right, and, when EditEnabled, add
 * images from files or delete them. The form works on its own copy of the list given to Images.
 * List box items and that copy are added and removed together, so they stay in the same order.
 * Adding or deleting sets ImageListChanged, which nothing here resets.
 */
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using CyraVex.Document.Template.RDLReport;

namespace CyraVex.Designer.RDLReport
{
	/// <summary>
	/// The report's embedded images: pick one, and with EditEnabled add images from files or
	/// delete them. Images holds the list (changed only when ImageListChanged).
	/// </summary>
	public class EmbeddedImagesForm : Form
	{
		readonly ListBox list = new ListBox();
		readonly PictureBox picture = new PictureBox();
		readonly Button add = new Button { Text = "Add..." };
		readonly Button delete = new Button { Text = "Delete" };
		List<EmbeddedImageInfo> images = new List<EmbeddedImageInfo>();

		public EmbeddedImagesForm()
		{
			Text = "Embedded images";
			StartPosition = FormStartPosition.CenterParent;
			MinimizeBox = ShowInTaskbar = false;
			ClientSize = new Size(460, 300);
			list.SetBounds(10, 10, 200, 245);
			picture.SetBounds(220, 10, 230, 200);
			picture.SizeMode = PictureBoxSizeMode.Zoom;
			picture.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			add.Location = new Point(220, 220);
			delete.Location = new Point(300, 220);
			Button ok = new Button { Text = "OK", DialogResult = DialogResult.OK, Location = new Point(294, 265) };
			Button cancel = new Button { Text = "Cancel", DialogResult = DialogResult.Cancel, Location = new Point(375, 265) };
			Controls.AddRange(new Control[] { list, picture, add, delete, ok, cancel });
			AcceptButton = ok;
			CancelButton = cancel;
			list.SelectedIndexChanged += (s, e) => picture.Image = SelectedImage == null ? null : SelectedImage.Image;
			list.DoubleClick += (s, e) => { if (SelectedImage != null) DialogResult = DialogResult.OK; };
			add.Click += Add_Click;
			delete.Click += Delete_Click;
			// Add and Delete start hidden until EditEnabled is set.
			EditEnabled = false;
		}

		public bool EditEnabled
		{
			get { return add.Visible; }
			set { add.Visible = delete.Visible = value; }
		}

		public bool ImageListChanged { get; private set; }

		public List<EmbeddedImageInfo> Images
		{
			get { return images; }
			set
			{
				// Because this is a copy, adding or deleting never touches the caller's list; null
				// gives an empty one.
				images = value == null ? new List<EmbeddedImageInfo>() : new List<EmbeddedImageInfo>(value);
				list.Items.Clear();
				list.Items.AddRange(images.ToArray());
			}
		}

		public EmbeddedImageInfo SelectedImage
		{
			get { return list.SelectedItem as EmbeddedImageInfo; }
			set
			{
				// Matches by name; an unknown name gives -1 from FindIndex, which clears the
				// selection.
				list.SelectedIndex = value == null ? -1 : images.FindIndex(i => i.Name == value.Name);
			}
		}

		void Add_Click(object sender, System.EventArgs e)
		{
			using (OpenFileDialog dialog = new OpenFileDialog())
			{
				dialog.Filter = "Images|*.png;*.jpg;*.jpeg;*.gif;*.bmp";
				if (dialog.ShowDialog(this) != DialogResult.OK)
					return;
				string name = ReportDocumentLayout.Simple_CLS_Compliant_Normalizator(Path.GetFileNameWithoutExtension(dialog.FileName), true);
				string unique = name;
				// Numbers are appended until the name is free: with logo and logo1 taken, a
				// normalized name logo becomes logo2.
				for (int i = 1; images.Exists(x => x.Name == unique); i++)
					unique = name + i;
				string extension = Path.GetExtension(dialog.FileName).ToLowerInvariant();
				// Any extension other than .png, .gif or .bmp, including .jpg and .jpeg, is
				// recorded as JPG.
				MimeTypeEn mimeType = extension == ".png" ? MimeTypeEn.PNG : extension == ".gif" ? MimeTypeEn.GIF : extension == ".bmp" ? MimeTypeEn.BMP : MimeTypeEn.JPG;
				EmbeddedImageInfo info = new EmbeddedImageInfo(unique, new Bitmap(dialog.FileName), mimeType);
				images.Add(info);
				list.Items.Add(info);
				list.SelectedItem = info;
				ImageListChanged = true;
			}
		}

		void Delete_Click(object sender, System.EventArgs e)
		{
			EmbeddedImageInfo info = SelectedImage;
			if (info == null)
				return;
			// The same object leaves both the list and the list box, keeping them aligned.
			images.Remove(info);
			list.Items.Remove(info);
			ImageListChanged = true;
		}
	}
}
