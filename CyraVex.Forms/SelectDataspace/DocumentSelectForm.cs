/*
 * Dialog that lists the documents GetDependentDocumentsWithPath returns for Document, grouped by
 * document type with a per-type icon and a path column, and lets the user pick one. Both the
 * client and Document must be set before the form loads, or the list stays empty. Changing the
 * selection enables OK only when CanOpen accepts the document. OK or activating an item stores the
 * document in SelectedDocument and closes with DialogResult.OK. Subclasses narrow the list and the
 * choice by overriding CanDisplay and CanOpen.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using System.Text;

using CyraVex.Client;
using CyraVex.Document.Manager;
using CyraVex.Forms;
using CyraVex.Objects;
using CyraVex.Types;
using CyraVex.Resources;


namespace CyraVex.Forms.SelectDataspace
{
	public partial class DocumentSelectForm : StandardDialog
	{
		/// <summary>
		/// Source of the DocumentManager in OnLoad; may be null, which leaves the list empty.
		/// </summary>
		private CyraVexClient client;

		public CyraVexDocument Document { get; set; }
		/// <summary>
		/// Set only by OpenDocument; stays null when the dialog is cancelled or closed.
		/// </summary>
		public CyraVexDocument SelectedDocument { get; private set; }


		public DocumentSelectForm( CyraVexClient client )
		{
			this.client = client;
			InitializeComponent();
			// Must run after InitializeComponent, because it writes to the header and button
			// controls created there.
			Localize();
		}

		public override void Localize()
		{
			System.Reflection.Assembly myAssembly = System.Reflection.Assembly.GetExecutingAssembly();

			this.Text = CyraVex.Resources.Text.GetLocal( myAssembly, "SelectDataSpaceDocument.Text" );
			this.hName.Text = CyraVex.Resources.Text.GetLocal( myAssembly, "SelectDataSpaceDocument.Name" );
			this.hPath.Text = CyraVex.Resources.Text.GetLocal( myAssembly, "SelectDataSpaceDocument.Path" );
			this.btnOK.Text = CyraVex.Resources.Text.GetLocal( myAssembly, "SelectDataSpaceDocument.Open" );

			base.Localize();
		}


		protected override void OnLoad( EventArgs e )
		{
			base.OnLoad( e );

			if( this.client == null || this.Document == null )
				return;

			DocumentManager docManager = (DocumentManager) this.client.GetBusinessObject( typeof( DocumentManager ) );
			if( docManager != null )
			{
				List<CyraVexDocument> displayedDocsList = docManager.GetDependentDocumentsWithPath( this.Document.IdStr );
				// A set, so each type gets exactly one group and one icon even when many documents
				// share it.
				HashSet<CyraVexDocument.DocumentType> typeList = new HashSet<CyraVexDocument.DocumentType>();

				// Tworzenie grup wyœwietlania
				foreach( CyraVexDocument doc in displayedDocsList )
				{
					if( this.CanDisplay( doc ) )
						typeList.Add( doc.Type );
				}

				this.displayView.Groups.Clear();
				this.displayView.SmallImageList = new ImageList();
				this.displayView.SmallImageList.ColorDepth = ColorDepth.Depth32Bit;
				foreach( CyraVexDocument.DocumentType type in typeList )
				{
					// The group name and the image key are both type.ToString(), which lets each
					// item find its group and icon by the same key; a type without its own icon
					// falls back to the Unknown icon.
					ListViewGroup group = new ListViewGroup( type.ToString(), CyraVex.Resources.Text.Get( "Document.Type." + type ) );
					displayView.Groups.Add( group );

					// Dodanie ikony wyœwietlanej wraz z elementem
					this.displayView.SmallImageList.Images.Add( type.ToString(),
						Graphic.GetIcon( "Document.Type." + type + ".ico", 16, 16 ) ??
						Graphic.GetIcon( "Document.Type.Unknown.ico", 16, 16 ) );
				}

				// Tworzenie elementów
				foreach( CyraVexDocument doc in displayedDocsList )
				{
					// Uses the same CanDisplay filter as the grouping pass, so every added item
					// has a group to look up.
					if( this.CanDisplay( doc ) )
					{
						ListViewItem item = new ListViewItem();
						item.Text = doc.Name;
						item.Group = displayView.Groups[doc.Type.ToString()];
						item.ImageKey = doc.Type.ToString();
						item.SubItems.Add( this.GetPathSubItem( doc ) );

						displayView.Items.Add( item );
						// The stored document is what GetSelectedDocument reads back.
						item.Tag = doc;		// Zapamiêtanie dokumentu
					}
				}
			}
		}


		/// <summary>
		/// Joins the names of the document's path elements, each prefixed by the separator; for
		/// example, names "A" and "B" give "\A\B" on Windows. A null or empty Path gives empty
		/// text.
		/// </summary>
		private ListViewItem.ListViewSubItem GetPathSubItem( CyraVexDocument document )
		{
			ListViewItem.ListViewSubItem subItem = new ListViewItem.ListViewSubItem();
			StringBuilder path = new StringBuilder();

			if( document.Path != null )
			{
				for( int i = 0; i < document.Path.Count; i++ )
					path.Append( System.IO.Path.DirectorySeparatorChar ).Append( document.Path[i].Name );
			}
			subItem.Text = path.ToString();

			return subItem;
		}


		private void OpenDocument()
		{
			CyraVexDocument document = this.GetSelectedDocument();

			if( document != null && this.CanOpen( document ) )
			{
				this.SelectedDocument = document;
				this.DialogResult = DialogResult.OK;
				this.Close();
			}
		}


		/// <summary>
		/// MultiSelect is off, so the count is 0 or 1; null means nothing is selected.
		/// </summary>
		private CyraVexDocument GetSelectedDocument()
		{
			// Jeœli nic nie zaznaczone, zwróæ null
			if( displayView.SelectedItems.Count == 1 )
				return (CyraVexDocument) displayView.SelectedItems[0].Tag;
			return null;
		}


		protected virtual bool CanDisplay( CyraVexDocument document )
		{
			return true;
		}
		protected virtual bool CanOpen( CyraVexDocument document )
		{
			return true;
		}


		#region Controls Events

		private void displayView_ItemActivate( object sender, EventArgs e )
		{
			// OK is disabled first; if CanOpen rejects the document, it stays disabled until the
			// selection changes.
			this.btnOK.Enabled = false;
			this.OpenDocument();
		}

		private void displayView_SelectedIndexChanged( object sender, EventArgs e )
		{
			CyraVexDocument document = this.GetSelectedDocument();
			this.btnOK.Enabled = document != null && this.CanOpen( document );
		}

		private void btnOk_Click( object sender, EventArgs e )
		{
			this.btnOK.Enabled = false;
			this.OpenDocument();
		}

		private void btnCancel_Click( object sender, EventArgs e )
		{
			this.Close();
		}

		#endregion
	}
}
