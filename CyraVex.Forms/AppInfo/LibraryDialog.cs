/*
 * Lists the libraries of the running process along with their versions. When the form is first
 * shown, it forces a garbage collection and reports managed memory. It then fills a grouped list
 * with assemblies loaded in the current app domain, followed by *.dll files in the application
 * base directory that were not already listed by location. Each row's file version is checked
 * against the expected entry in CurrentVersion.Assembly, and any difference colours the row and
 * adds the expected version. Errors on a single item are swallowed, so one unreadable file only
 * drops its own row. The copy button puts headers and rows on the clipboard as tab-separated text.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using System.Windows.Forms;
using System.Windows;
using System.Reflection;
using System.Text;
using System.Drawing;
using System.IO;
using System.Diagnostics;
using CyraVex.Version;
using CyraVex.Types;
using CyraVex.Resources;
using System.Linq;

namespace CyraVex.Forms.AppInfo
{
	/// <summary>
	/// Okno listy bibliotek z mozliwością analizowania wersji.
	/// </summary>
	public class LibraryDialog : System.Windows.Forms.Form, ILocalizable
	{
		/// <summary>
		/// Orders rows by their first-column text only, using the culture-sensitive string
		/// CompareTo.
		/// </summary>
		private class ItemComparer : IComparer
		{
			public int Compare(object x, object y) { return ((ListViewItem)x).Text.CompareTo(((ListViewItem)y).Text); }
		}
		/// <summary>
		/// These keys both create the groups in AssemblyLoad and look them up in CreateItem, so the
		/// two uses must stay equal.
		/// </summary>
		private const string GROUP_MEMORY = "M";		//!< Grupa załadowanych do pamięci assemblies.
		private const string GROUP_DRIVE = "D";			//!< Grupa plików na dysku.
		private const string SEARCH_MASK = "*.dll";		//!< Maska wyszukiwania.
		private const string CLIPBOARD_SEPARATOR = "\t";
		private const string CLIPBOARD_LINE = "\r\n";

		/// <summary>
		/// Created in the field initializer so that Localize, called from the constructor, can
		/// attach its text.
		/// </summary>
		private ToolTip toolTip = new ToolTip();

		private System.ComponentModel.IContainer components;	//!< Kontener komponentów.
		private System.Windows.Forms.Button bClose;
		private System.Windows.Forms.ListView lvLibrary;
		private System.Windows.Forms.ColumnHeader hName;
		private System.Windows.Forms.ColumnHeader hFileVersion;
		private System.Windows.Forms.ColumnHeader hAssemblyVersion;
		private System.Windows.Forms.Label lMemory;
		private Button bClipboardCopy;
		private Label lblFramework;

		public LibraryDialog()
		{
			InitializeComponent();

			Icon = Graphic.GetLocalIcon16(Assembly.GetExecutingAssembly(), "Components.ico");
			bClipboardCopy.Image = Graphic.GetLocalIcon16(Assembly.GetExecutingAssembly(), "Copy.ico").ToBitmap();

			Localize();
		}

		public void Localize()
		{
			hName.Text = CyraVex.Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), "LibraryDialog.List.Name");
			hFileVersion.Text = CyraVex.Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), "LibraryDialog.List.FileVersion");
			hAssemblyVersion.Text = CyraVex.Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), "LibraryDialog.List.AssemblyVersion");
			this.Text = CurrentVersion.Application.Version.ToString() + " - " + CyraVex.Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), "LibraryDialog.Text");
			toolTip.SetToolTip(bClipboardCopy, CyraVex.Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), "LibraryDialog.ClipboardCopy"));
			bClose.Text = CyraVex.Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), "LibraryDialog.Close");
			lblFramework.Text = CyraVex.Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), "LibraryDialog.FrameworkVersion", System.Environment.Version);
		}

		protected override void OnShown(System.EventArgs e)
		{
			// Painting the form first keeps the window from appearing blank while the slower scan
			// runs under the wait cursor.
			Refresh();
			this.Cursor = Cursors.WaitCursor;

			try
			{
				// Collecting first makes GetTotalMemory report live memory. Integer division
				// truncates, so 5,243,000 bytes gives 5120, shown as "5,120 kB" with
				// culture-dependent grouping.
				GC.Collect();
				lMemory.Text = string.Format("{0}: {1:N0} kB", CyraVex.Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), "LibraryDialog.UsedMemory"), (GC.GetTotalMemory(true) / 1024));
				lvLibrary.BeginUpdate();
				AssemblyLoad();
				lvLibrary.EndUpdate();
			}
			catch
			{
			}
			finally
			{
				this.Cursor = Cursors.Default;
			}

			// Called directly so the last column stretches to fit once the items exist.
			libraryDisplay_Resize(null, null);
			base.OnShown(e);
		}

		/// <summary>
		/// Wypełnienie listy bibliotek.
		/// </summary>
		private void AssemblyLoad()
		{
			lvLibrary.Groups.Clear();
			lvLibrary.Groups.Add(GROUP_MEMORY, CyraVex.Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), "LibraryDialog.Library.Memory"));
			lvLibrary.Groups.Add(GROUP_DRIVE, CyraVex.Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), "LibraryDialog.Library.Drive"));

			#region Memory
			// Holds the locations of listed loaded assemblies. If CreateItem throws for an
			// assembly, its location is never recorded, so a file with that path in the base
			// directory can still show up in the disk group.
			HashSet<string> memAssembly = new HashSet<string>();
			Assembly[] memories = AppDomain.CurrentDomain.GetAssemblies();
			if (memories != null)
			{
				foreach (Assembly a in memories)
				{
					try
					{
						lvLibrary.Items.Add(CreateItem(a));
						memAssembly.Add(a.Location);
					}
					catch
					{
					}
				}
			}
			#endregion
			#region Drives
			// Only the top level of the base directory is searched. The paths are compared against
			// assembly Location values as exact, case-sensitive strings.
			string[] drivesFile = Directory.GetFiles(AppDomain.CurrentDomain.BaseDirectory, SEARCH_MASK, SearchOption.TopDirectoryOnly);
			if (drivesFile != null)
			{
				foreach (string dll in drivesFile)
				{
					if (!memAssembly.Contains(dll))
					{
						try
						{
							lvLibrary.Items.Add(CreateItem(dll));
						}
						catch
						{
						}
					}
				}
			}
			#endregion

			// The sorter is assigned after filling, so the rows are sorted once rather than on
			// every insert.
			lvLibrary.ListViewItemSorter = new ItemComparer();
			lvLibrary.Sort();
		}

		/// <summary>
		/// Dodanie elementu na listę dla zasobów zaladowanych do pamięci.
		/// </summary>
		private ListViewItem CreateItem(Assembly a)
		{
			return CreateItem(a.Location, a.ManifestModule.Name, GROUP_MEMORY, FileVersionInfo.GetVersionInfo(a.Location).FileVersion, a.GetName().Version.ToString(4));
		}

		/// <summary>
		/// Dodanie elementu na listę dla zasobów na dysku.
		/// </summary>
		private ListViewItem CreateItem(string path)
		{
			// GetAssemblyName throws for a file that is not a managed assembly. The caller catches
			// this, so such DLLs are left off the list.
			return CreateItem(path, Path.GetFileName(path), GROUP_DRIVE, FileVersionInfo.GetVersionInfo(path).FileVersion, AssemblyName.GetAssemblyName(path).Version.ToString(4));
		}

		/// <summary>
		/// Dodanie elementu na listę.
		/// </summary>
		/// <param name="path">Ścieżka.</param>
		/// <param name="name">Nazwa.</param>
		/// <param name="group">Grupa.</param>
		/// <param name="fileVersion">Wersja pliku.</param>
		/// <param name="assemblyVersion">Wersja assembly.</param>
		private ListViewItem CreateItem(string path, string name, string group, string fileVersion, string assemblyVersion)
		{
			ListViewItem i = new ListViewItem();
			i.Tag = path;
			i.Text = name;
			i.Group = lvLibrary.Groups[group];
			i.SubItems.Add(fileVersion);
			i.SubItems.Add(assemblyVersion);
			try
			{
				// The separator is appended so that an expected path suffix can match, for example
				// "C:\app\lib\" ends with "lib\".
				AssemblyItem ai = GetAssemblyItem(Path.GetDirectoryName(path) + Path.DirectorySeparatorChar, name);
				if (ai != null)
				{
					int compare = new System.Version(fileVersion).CompareTo(ai.Version);
					if (compare != 0)
					{
						i.ForeColor = compare < 0 ? System.Drawing.Color.Red : System.Drawing.Color.Green;
						// There is no fourth column header, so this value is not shown in a
						// column, but it is included in the clipboard text.
						i.SubItems.Add(ai.Version.ToString());
						i.ToolTipText = string.Format(CyraVex.Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), "LibraryDialog.Assembly"), ai.Version.ToString());
					}
				}
			}
			catch
			{
			}
			return i;
		}

		private AssemblyItem GetAssemblyItem(string path, string name)
		{
			// The first matching entry wins. If either path is empty, only the name has to match;
			// otherwise the name must be equal and the item path must end with the entry's path.
			if (CurrentVersion.Assembly != null)
			{
				foreach (AssemblyItem a in CurrentVersion.Assembly)
				{
					if (string.IsNullOrEmpty(path) || string.IsNullOrEmpty(a.Path))
					{
						if (name == a.Name)
							return a;
					}
					else if (name == a.Name && path.EndsWith(a.Path))
					{
						return a;
					}
				}
			}
			return null;
		}

		/// <summary>
		/// Zamknięcie dialog'u.
		/// </summary>
		private void bClose_Click(object sender, System.EventArgs e)
		{
			// Setting DialogResult on a modal form closes it.
			DialogResult = DialogResult.OK;
		}

		private void libraryDisplay_Resize(object sender, System.EventArgs e)
		{
			// A width of -2 makes the last column fill the remaining width of the list.
			lvLibrary.Columns[lvLibrary.Columns.Count - 1].Width = -2;
		}

		/// <summary>
		/// Kopiowanie zawartości do schowka.
		/// </summary>
		private void bClipboardCopy_Click(object sender, EventArgs e)
		{
			// Every cell, including the last, is followed by a tab, and each line ends with CRLF.
			// Rows that carry an expected version therefore have one more cell than the header
			// line.
			StringBuilder sb = new StringBuilder();
			foreach (ColumnHeader ch in lvLibrary.Columns)
			{
				sb.Append(ch.Text).Append(CLIPBOARD_SEPARATOR);
			}
			sb.Append(CLIPBOARD_LINE);
			foreach (ListViewItem i in lvLibrary.Items)
			{
				foreach (ListViewItem.ListViewSubItem isi in i.SubItems)
				{
					sb.Append(isi.Text).Append(CLIPBOARD_SEPARATOR);
				}
				sb.Append(CLIPBOARD_LINE);
			}
			try
			{
				// The button is disabled only when SetText succeeds, so after a failure the user
				// can try again.
				Clipboard.SetText(sb.ToString());
				bClipboardCopy.Enabled = false;
			}
			catch
			{
			}
		}

		/// <summary>
		/// Zwolnienie zasobów przez używane komponenty.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		#region Kod generowany przez Projektanta formularzy systemu Windows
		/// <summary>
		/// Wymagana metoda obsługi projektanta - nie należy modyfikować 
		/// zawartość tej metody z edytorem kodu.
		/// </summary>
		private void InitializeComponent()
		{
			this.bClose = new System.Windows.Forms.Button();
			this.lvLibrary = new System.Windows.Forms.ListView();
			this.hName = new System.Windows.Forms.ColumnHeader();
			this.hFileVersion = new System.Windows.Forms.ColumnHeader();
			this.hAssemblyVersion = new System.Windows.Forms.ColumnHeader();
			this.lMemory = new System.Windows.Forms.Label();
			this.bClipboardCopy = new System.Windows.Forms.Button();
			this.lblFramework = new System.Windows.Forms.Label();
			this.SuspendLayout();
			// 
			// bClose
			// 
			this.bClose.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.bClose.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.bClose.Location = new System.Drawing.Point(353, 241);
			this.bClose.Name = "bClose";
			this.bClose.Size = new System.Drawing.Size(75, 23);
			this.bClose.TabIndex = 0;
			this.bClose.Text = "Zamknij";
			this.bClose.UseVisualStyleBackColor = true;
			this.bClose.Click += new System.EventHandler(this.bClose_Click);
			// 
			// lvLibrary
			// 
			this.lvLibrary.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.lvLibrary.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.hName,
            this.hFileVersion,
            this.hAssemblyVersion});
			this.lvLibrary.FullRowSelect = true;
			this.lvLibrary.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.Nonclickable;
			this.lvLibrary.Location = new System.Drawing.Point(0, 0);
			this.lvLibrary.Name = "lvLibrary";
			this.lvLibrary.ShowItemToolTips = true;
			this.lvLibrary.Size = new System.Drawing.Size(440, 216);
			this.lvLibrary.TabIndex = 1;
			this.lvLibrary.UseCompatibleStateImageBehavior = false;
			this.lvLibrary.View = System.Windows.Forms.View.Details;
			this.lvLibrary.Resize += new System.EventHandler(this.libraryDisplay_Resize);
			// 
			// hName
			// 
			this.hName.Text = "Nazwa";
			this.hName.Width = 230;
			// 
			// hFileVersion
			// 
			this.hFileVersion.Text = "Wersja pliku";
			this.hFileVersion.Width = 100;
			// 
			// hAssemblyVersion
			// 
			this.hAssemblyVersion.Text = "Wersja biblioteki";
			this.hAssemblyVersion.Width = 100;
			// 
			// lMemory
			// 
			this.lMemory.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.lMemory.Location = new System.Drawing.Point(34, 227);
			this.lMemory.Name = "lMemory";
			this.lMemory.Size = new System.Drawing.Size(276, 18);
			this.lMemory.TabIndex = 2;
			this.lMemory.Text = "Uzycie pamięci:";
			// 
			// bClipboardCopy
			// 
			this.bClipboardCopy.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
			this.bClipboardCopy.Location = new System.Drawing.Point(5, 222);
			this.bClipboardCopy.Name = "bClipboardCopy";
			this.bClipboardCopy.Size = new System.Drawing.Size(23, 23);
			this.bClipboardCopy.TabIndex = 4;
			this.bClipboardCopy.UseVisualStyleBackColor = true;
			this.bClipboardCopy.Click += new System.EventHandler(this.bClipboardCopy_Click);
			// 
			// lblFramework
			// 
			this.lblFramework.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.lblFramework.Location = new System.Drawing.Point(2, 254);
			this.lblFramework.Name = "lblFramework";
			this.lblFramework.Size = new System.Drawing.Size(276, 18);
			this.lblFramework.TabIndex = 5;
			this.lblFramework.Text = "v.";
			// 
			// LibraryDialog
			// 
			this.AcceptButton = this.bClose;
			this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
			this.CancelButton = this.bClose;
			this.ClientSize = new System.Drawing.Size(440, 273);
			this.Controls.Add(this.lblFramework);
			this.Controls.Add(this.bClipboardCopy);
			this.Controls.Add(this.lvLibrary);
			this.Controls.Add(this.lMemory);
			this.Controls.Add(this.bClose);
			this.MinimumSize = new System.Drawing.Size(400, 300);
			this.Name = "LibraryDialog";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.ResumeLayout(false);

		}

		#endregion
	}
}
