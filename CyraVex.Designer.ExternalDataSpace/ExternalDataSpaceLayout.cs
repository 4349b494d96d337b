using System;
using System.IO;
using System.Reflection;
using System.Text;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using System.Xml;

using DalnoVo.Controls;
using CyraVex.Resources;
using CyraVex.Types.Attribute;
using CyraVex.Forms;
using CyraVex.Forms.SelectDataspace;
using CyraVex.Controls.ExpressionEditor;
using CyraVex.OpenSave;
using CyraVex.DataEngine;
using CyraVex.Controls.DecisionEngine;
using CyraVex.Document.Template.ExternalDataSpace;
using CyraVex.Objects.DecisionEngine.Db;
using CyraVex.Objects;
using CyraVex.Designer.PlugIn;
using CyraVex.Designer.Controls.Property;
using CyraVex.Designer.ExternalDataSpace.AddIns;
using CyraVex.Client;

namespace CyraVex.Designer.ExternalDataSpace
{
	using DataSpace = CyraVex.DataEngine.DataSpace;
	/// <summary>
	/// DesignerDataSpaceLayout - visual editor for the Data Space object
	/// </summary>
	public class ExternalDataSpaceLayout : Control, ILayout, ILocalizable
	{
		private const string ADD_EDIT_DATA_SET = "+";		// data set definition
		private const string SELECT_WEB_CALL = "*";			// web interface call definition
		private const string EGL_QUICK_SAVE = "!";			// quick format and save EGL to export

		private CyraVex.Document.Template.ExternalDataSpace.ExternalDataSpace	document;
		internal CalculationModel	CalculationInfoModel;
		internal	ReferenceManager		ReferenceManager;

		private CategoryTabControl				tabSpace;
		private ErrorList						errorList;
		private DalnoVo.Controls.Splitter		spliter;
		private ToolStrip						toolStrip;
		private	ContextMenuStrip				tabContextMenu;
		private	UndoManager						undoManager;
		private	AdditionalDesignData			additionalData;
		private	SourceContexts					contexts;
		private	PropertyGridDimension			pgDimension = new PropertyGridDimension();
		private	PropertyGridSource				pgSource = new PropertyGridSource();
		private	PropertyGridField				pgField  = new PropertyGridField();

		private ToolStripDropDownButton			addSource;
		private ToolStripDropDownButton			addDimension;
		private ToolStripMenuItem				findElement;
		private ToolStripButton					measuresSettings;
		private ToolStripMenuItem				toolUndo;
		private ToolStripMenuItem				toolRedo;
		private ToolStripSplitButton			viewData;
		private ToolStripButton					editCode;
		private ToolStripButton					editMacro;
		private ToolStripButton					referencedDocuments;
		private ToolStripDropDownButton			documentTools;
		private ToolStripMenuItem				diffDocuments;
		private ToolStripMenuItem				joinDocuments;
		private string							DEFAULT_SET_NAME;
		private ExternalDataSpaceBox			box;
		private CyraVex.Designer.Controls.Property.SimplePropertyGrid propertyGrid;
		private CyraVex.Designer.PlugIn.ILoopBack loopback;
		private bool							active;


		public ExternalDataSpaceLayout()
		{
			SetStyle(ControlStyles.UserPaint | ControlStyles.Opaque, true);
			undoManager			= new UndoManager();
			additionalData		= new AdditionalDesignData();
			contexts			= new SourceContexts();					
			CalculationInfoModel= new CalculationModel();
			ReferenceManager	= new ReferenceManager();

			document = new CyraVex.Document.Template.ExternalDataSpace.ExternalDataSpace();
			document.ExternalMessenger += new ExternalMessage.ExternalMessageDelegate(document_ExternalMessanger);

			Assembly executingAssembly = Assembly.GetExecutingAssembly();

			// creating context menu
			tabContextMenu = new ContextMenuStrip();
			ToolStripMenuItem item = new ToolStripMenuItem();
			item.Image = Graphic.GetLocalImage(executingAssembly, "property.png");
			item.Click += property_Click;
			tabContextMenu.Items.Add(item);
			item = new ToolStripMenuItem();
			item.Image = Graphic.GetLocalImage(executingAssembly, "ETLFilter.png");
			item.Click += filterItem_Click;
			tabContextMenu.Items.Add(item);
			tabContextMenu.Items.Add(new ToolStripSeparator());
			item = new ToolStripMenuItem();
			item.Image = Graphic.GetLocalImage(executingAssembly, "delete.png");
			item.Click += remove_Click;
			tabContextMenu.Items.Add(item);
			tabContextMenu.Items.Add(new ToolStripSeparator());
			item = new ToolStripMenuItem();
			item.Click += duplicate_Click;
			tabContextMenu.Items.Add(item);

			// The tab-space control box
			TabStop = false;
			tabSpace = new CategoryTabControl();
			tabSpace.Dock = DockStyle.Top;
			tabSpace.SetBounds(0, 0, 100, 47);
			tabSpace.DocumentTab.OnSelectedTab += tabSpace_OnSelectedTab;
			tabSpace.DocumentTab.MouseUp += tabSpace_MouseUp;
			tabSpace.DocumentTab.AfterTabsSwapped += tabSpace_AfterTabsSwapped;

			// creating splitter panel
			spliter = new DalnoVo.Controls.Splitter();
			spliter.SetBounds(0, 180, 8, 100);
			spliter.Dock = DockStyle.Bottom;
			
			// creating the error list
			errorList = new ErrorList();
			errorList.Dock = DockStyle.Bottom;
			errorList.SetBounds(0, 200, 200, 164);
			errorList.RowDoubleClick += GoToElement;

			// allignment of the controls
			Controls.Add(tabSpace);
			Controls.Add(spliter);
			Controls.Add(errorList);

			// General top toolstrip
			toolStrip = new ToolStrip();
			toolStrip.GripStyle = ToolStripGripStyle.Hidden;

			// -------> Find element
			findElement = new ToolStripMenuItem();
			findElement.Image = Graphic.GetLocalImage(executingAssembly, "Find.png");
			findElement.AutoSize = false;
			findElement.ShortcutKeys = Keys.F3;
			findElement.Click += FindElement_Click;
			toolStrip.Items.Add(findElement);
			
			
			toolStrip.Items.Add(new ToolStripSeparator());
			
			
			// -------> Undo/Redo
			toolUndo = new ToolStripMenuItem();
			toolUndo.AutoSize = false;
			toolUndo.Enabled		= false;
			toolUndo.Image			= Graphic.GetLocalImage(executingAssembly, "Undo.png");
			toolUndo.ShortcutKeys	= (Keys.Z | Keys.Control);
			toolUndo.Click 		   += toolUndoRedo_Click;
			toolStrip.Items.Add(toolUndo);
				
			toolRedo = new ToolStripMenuItem();
			toolRedo.AutoSize = false;
			toolRedo.Enabled		= false;
			toolRedo.Image			= Graphic.GetLocalImage(executingAssembly, "Redo.png");
			toolRedo.ShortcutKeys   = (Keys.Y | Keys.Control);
			toolRedo.Click		   += toolUndoRedo_Click;
			toolStrip.Items.Add(toolRedo);
			
			
			toolStrip.Items.Add(new ToolStripSeparator());
			
			
			// -------> Add Source
			addSource					= new ToolStripDropDownButton();
			addSource.Image		= Graphic.GetLocalImage(executingAssembly, "MeasureNew.png"); 

			addSource.DropDownItemClicked+= addSource_DropDownItemClicked;

			ToolStripMenuItem weekItem;
			
			// -------> <global item> w
			weekItem		= new ToolStripMenuItem();
			weekItem.Image	= Graphic.GetLocalImage(executingAssembly, "fileSource.png");
			weekItem.Tag	= ExternalSource.SourceType.Internal;
			addSource.DropDownItems.Add(weekItem);
			
			// -------> file source (CSV)
			weekItem		= new ToolStripMenuItem();
			weekItem.Image	= Graphic.GetLocalImage(executingAssembly, "fileSource.png");
			weekItem.Tag	= ExternalSource.SourceType.Path;
			addSource.DropDownItems.Add(weekItem);
			
			// -------> Excel book
			weekItem		= new ToolStripMenuItem();
			weekItem.Image	= Graphic.GetLocalImage(executingAssembly, "excelSource.png");
			weekItem.Tag	= ExternalSource.SourceType.Excel;
			addSource.DropDownItems.Add(weekItem);

			// -------> Database Table ###############	
			weekItem		= new ToolStripMenuItem();
			// might need other icon then default
			weekItem.Image	= Graphic.GetLocalImage(executingAssembly, "databaseSource.png");
			weekItem.Tag	= ExternalSource.SourceType.DataBase;
			addSource.DropDownItems.Add(weekItem);
			
			// -------> ODBC Table
			weekItem		= new ToolStripMenuItem();
			weekItem.Image	= Graphic.GetLocalImage(executingAssembly, "odbcSource.png");
			weekItem.Tag	= ExternalSource.SourceType.ODBC;
			addSource.DropDownItems.Add(weekItem);

			// -------> OLEDB Source
			weekItem		= new ToolStripMenuItem();
			// might need other icon then default
			weekItem.Image	= Graphic.GetLocalImage(executingAssembly, "databaseSource.png");
			weekItem.Tag	= ExternalSource.SourceType.OLEDB;
			addSource.DropDownItems.Add(weekItem);

			// -------> Web Service
			weekItem		= new ToolStripMenuItem();
			weekItem.Image	= Graphic.GetLocalImage(executingAssembly, "WebXML.png");
			weekItem.Tag	= ExternalSource.SourceType.WebService;
			addSource.DropDownItems.Add(weekItem);
			
			// -------> SAP
			weekItem		= new ToolStripMenuItem();
			weekItem.Image	= Graphic.GetLocalImage(executingAssembly, "sap.png");
			weekItem.Tag	= ExternalSource.SourceType.SAP;
			addSource.DropDownItems.Add(weekItem);




			toolStrip.Items.Add(addSource);
			


			// -------> Add dimension
			addDimension			= new ToolStripDropDownButton();
			addDimension.Image		= Graphic.GetLocalImage(executingAssembly, "NewDim.png");
			addDimension.DropDownItemClicked+= addDimension_DropDownItemClicked;
			
			// -------> <global item>
			weekItem		= new ToolStripMenuItem();
			weekItem.Image	= Graphic.GetLocalImage(executingAssembly, "fileSource.png");
			weekItem.Tag	= ExternalSource.SourceType.Internal;
			addDimension.DropDownItems.Add(weekItem);
			
			// -------> file source (CSV)
			weekItem		= new ToolStripMenuItem();
			weekItem.Image	= Graphic.GetLocalImage(executingAssembly, "fileSource.png");
			weekItem.Tag	= ExternalSource.SourceType.Path;
			addDimension.DropDownItems.Add(weekItem);
			
			// -------> Excel book
			weekItem		= new ToolStripMenuItem();
			weekItem.Image	= Graphic.GetLocalImage(executingAssembly, "excelSource.png");
			weekItem.Tag	= ExternalSource.SourceType.Excel;
			addDimension.DropDownItems.Add(weekItem);

			// -------> Database Table	
			weekItem		= new ToolStripMenuItem();
			// might need other icon then default
			weekItem.Image	= Graphic.GetLocalImage(executingAssembly, "databaseSource.png");
			weekItem.Tag	= ExternalSource.SourceType.DataBase;
			addDimension.DropDownItems.Add(weekItem);
			
			// -------> ODBC Table
			weekItem		= new ToolStripMenuItem();
			weekItem.Image	= Graphic.GetLocalImage(executingAssembly, "odbcSource.png");
			weekItem.Tag	= ExternalSource.SourceType.ODBC;
			addDimension.DropDownItems.Add(weekItem);

			// -------> OLEDB Source
			weekItem		= new ToolStripMenuItem();
			// might need other icon then default
			weekItem.Image	= Graphic.GetLocalImage(executingAssembly, "databaseSource.png");
			weekItem.Tag	= ExternalSource.SourceType.OLEDB;
			addDimension.DropDownItems.Add(weekItem);

			// -------> Web Service
			weekItem		= new ToolStripMenuItem();
			weekItem.Image	= Graphic.GetLocalImage(executingAssembly, "WebXML.png");
			weekItem.Tag	= ExternalSource.SourceType.WebService;
			addDimension.DropDownItems.Add(weekItem);

			// -------> SAP
			weekItem		= new ToolStripMenuItem();
			weekItem.Image	= Graphic.GetLocalImage(executingAssembly, "sap.png");
			weekItem.Tag	= ExternalSource.SourceType.SAP;
			addDimension.DropDownItems.Add(weekItem);
				
			toolStrip.Items.Add(addDimension);
			
			
			toolStrip.Items.Add(new ToolStripSeparator());
			

			// -------> View Data
			viewData			= new ToolStripSplitButton();
			viewData.AutoSize	= true;
			viewData.Image		= Graphic.GetLocalImage(executingAssembly, "preview.png");
			viewData.ButtonClick		   += viewData_Click;
			viewData.DropDownItemClicked   += viewData_DropDownItemClicked;
			viewData.DropDownOpening	   += viewData_DropDownOpening;

			toolStrip.Items.Add(viewData);

			// any item for default context - content will be corrected in next stage
			viewData.DropDownItems.Add(new ToolStripMenuItem(){Tag = ""});
			viewData.DropDownItems.Add(new ToolStripSeparator());
			viewData.DropDownItems.Add(new ToolStripMenuItem(){Tag = ADD_EDIT_DATA_SET, Image=Graphic.GetLocalImage(executingAssembly, "Edit.png")});
			viewData.DropDownItems.Add(new ToolStripSeparator());
			viewData.DropDownItems.Add(new ToolStripMenuItem(){Tag = SELECT_WEB_CALL, Image=Graphic.GetLocalImage(executingAssembly, "WebXML.png")});
			


			ToolStripLabel gap = new ToolStripLabel();
			toolStrip.Items.Add(new ToolStripSeparator());
			toolStrip.Items.Add(gap);


			// -------> Edit Code
			editCode		= new ToolStripButton();
			editCode.Image	= Graphic.GetLocalImage(executingAssembly, "csharp.png");
			editCode.Click += editCode_Click;
			toolStrip.Items.Add(editCode);
			
			// -------> Edit Macro
			editMacro		= new ToolStripButton();
			editMacro.Image	= Graphic.GetLocalImage(executingAssembly, "Macro.png");
			editMacro.Click += EditMacro_Click;
			toolStrip.Items.Add(editMacro);
			

			// -------> Measure Settings
			measuresSettings		= new ToolStripButton();
			measuresSettings.Image	= Graphic.GetLocalImage(executingAssembly, "scheduleSettings.png");
			measuresSettings.Click += measuresSettings_Click;
			toolStrip.Items.Add(measuresSettings);

			// -------> Document tools
			// differences
			diffDocuments = new ToolStripMenuItem();
			diffDocuments.Click += diffDocuments_Click;
			// join documents
			joinDocuments = new ToolStripMenuItem();
			joinDocuments.Click += joinDocuments_Click;
			
			documentTools				= new ToolStripDropDownButton();
			documentTools.DropDownItems.Add(diffDocuments);
			documentTools.DropDownItems.Add(joinDocuments);
			documentTools.Image			= Graphic.GetLocalImage(executingAssembly, "docJoin.png");
			documentTools.DisplayStyle	= ToolStripItemDisplayStyle.Image;
			toolStrip.Items.Add(new ToolStripSeparator());
			toolStrip.Items.Add(documentTools);

			// -------> Related Documents
			referencedDocuments	= new ToolStripButton();
			referencedDocuments.Image = Graphic.GetLocalImage(executingAssembly, "Shortcut.png");
			referencedDocuments.Click += referencedDocuments_Click;
			toolStrip.Items.Add(referencedDocuments);
			

			// allignment
			findElement.Size = viewData.Size = toolRedo.Size = toolUndo.Size = editCode.Size;

			Localize();
		}

		#region Data set calls infrastructure						
		private void viewData_DropDownOpening(object sender, EventArgs e)
		{
			string[] names = contexts.SourcesNames;
			ToolStripItemCollection collection = viewData.DropDownItems;
			
			// checking count of elements, recalculated if esential
			// Note: last item is always "Add/edit" or "Web-calls" and previous separator and always a sign is
			// last string identificator
			string spTag = collection[collection.Count-1].Tag as string;
			// A designer hosted as an external plug-in gets an extra separator and a quick-save
			// item at the end of the drop-down. It is added once, and the trailing tag marks that
			// it is already there.
			if(ExpandedViewer.ExternalPlugin && spTag != EGL_QUICK_SAVE)
			{
				// add special dropdown case for project, not for users/packages
				viewData.DropDownItems.Add(new ToolStripSeparator());
				viewData.DropDownItems.Add(new ToolStripMenuItem(){Tag=EGL_QUICK_SAVE, Image=Graphic.GetLocalImage(Assembly.GetExecutingAssembly(), "exportMini.png"), 
					Text=CyraVex.Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), "mnuQuickSave")
				});
				spTag = EGL_QUICK_SAVE;
			}
			
			// the count should 4 for adding AddEdit and Edit with separator and 
			// could be up to 6 for another item - quick save of EGL to Ext
			int sample = spTag == EGL_QUICK_SAVE?7:5;
			
			// correcting count
			if(collection.Count - sample < names.Length)
			{
				// insert
				while(collection.Count - sample < names.Length)
				{
					// Named data-set items always sit at index 1 and after, right behind the
					// default-set item at index 0. Inserting or removing at index 1 keeps the
					// fixed tail in place.
					collection.Insert(1, new ToolStripMenuItem());
				}
			}
			else if(collection.Count - sample > names.Length)
			{
				// deletes
				while(collection.Count - sample > names.Length)
				{
					collection.RemoveAt(1);
				}
			}
			
			// assignment of names
			for(int i=0; i<names.Length; i++)
			{
				// The tag holds the context name, and viewData_DropDownItemClicked reads it back
				// as the context to select.
				collection[i+1].Tag = collection[i+1].Text = names[i];
			}
			
			// enabling of Web XML implemetation
			collection[names.Length+1].Enabled = !string.IsNullOrEmpty(contexts.DocIdStr);
			
		}

		private void viewData_DropDownItemClicked(object sender, ToolStripItemClickedEventArgs e)
		{
			// The default-set item has an empty tag, so selecting it sets SelectedContext to ""
			// and the button shows DEFAULT_SET_NAME.
			string test = (string)e.ClickedItem.Tag;
			
			// if we request EDIT/ADD or Web Service - do it
			if(test == ADD_EDIT_DATA_SET)
			{
				additionalData.SavePerspective(true);
				contexts.Show(document);				
			}
			else if(test == SELECT_WEB_CALL)
			{
				// calls web services
				CyraVexDocument doc = loopback.Document;
					
				if(doc != null && !string.IsNullOrEmpty(doc.IdStr))
				{
					// Web calls can only be listed for a document that has been saved and so has
					// an IdStr. An unsaved document does nothing here.
					RequestSearchDialog reqSearchDialog = new RequestSearchDialog("Model" + doc.Name, doc.IdStr);
					if(reqSearchDialog.ShowDialog() == DialogResult.OK)
					{
						Assembly ass = Assembly.GetExecutingAssembly();
						List<ServiceDetail> dtls = reqSearchDialog.SelectedRequestDetails;
						DataSpaceViewer dv = new DataSpaceViewer(Document, 
							EDSManager.Take(Document, dtls),
							CyraVex.Resources.Text.GetLocal(ass, "viewService", new object[]{doc.Name + "  (" + reqSearchDialog.SelectedRequest.TokenId + " / " + reqSearchDialog.SelectedRequest.RequestId + " / " + reqSearchDialog.SelectedRequest.Action.ToString() + ")"}),
							doc.Name, Contexts.DocIdStr, Contexts.SelectedContext);
						dv.Show();
					}
					reqSearchDialog.Dispose();
				}
			}
			else // button was pressed
			{
				// quick format and save EGL
				if(test == EGL_QUICK_SAVE)
				{
					if(!QuickEGLSave())
					{
						MessageBox.Show(CyraVex.Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), "addQuickInfo"), "", MessageBoxButtons.OK, MessageBoxIcon.Warning);	
					}
				}
				else
				{
					// sets the context
					contexts.SelectedContext = test;
					// buils default view simply show the form
					ToolStripSplitButton button = viewData;
					button.Text = string.IsNullOrEmpty(contexts.SelectedContext) ? DEFAULT_SET_NAME : contexts.SelectedContext;
				}
			}
		}

		/// <summary>
		/// Quicks the EGL save.
		/// </summary>
		bool QuickEGLSave()
		{
			try
			{
				// gets the EGL
				if(string.IsNullOrEmpty(Contexts.DocIdStr))
				{
					return false;
				}
				
				string egl = UserSettingsHelper.Get(Contexts.DocIdStr, UserSettingsHelper.UserSettingsType.Egl,   Contexts.SelectedContext);
				if(string.IsNullOrEmpty(egl))
				{
					return false;
				}
				
				string formatted = UserSettingsHelper.Get(Contexts.DocIdStr, UserSettingsHelper.UserSettingsType.EglF, Contexts.SelectedContext);
				
				// formats the EGL if needed - reusing existing function of formatting
				FormatedDocumentForm form = new FormatedDocumentForm(formatted);
				// When the formatting dialog is cancelled this returns true, so no warning is
				// shown and nothing is saved.
				if(form.ShowDialog() != DialogResult.OK)
				{
					return true;
				}
				
				// gets the result, if different - save
				string egl2 = form.GetEGL();
				// The formatted EGL is stored only if it changed. Both the raw and the formatted
				// versions are always handed to SaveEGLFiles.
				if(egl2 != formatted)
				{
					UserSettingsHelper.Put(egl2, Contexts.DocIdStr, UserSettingsHelper.UserSettingsType.EglF, Contexts.SelectedContext);	
				}
				
				ExpandedViewer.SaveEGLFiles(this.Document, Contexts.DocIdStr, Contexts.SelectedContext, egl, egl2);
				return true;
			}
			catch(Exception er)
			{
				MessageBox.Show(er.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Warning);
			}
			
			return false;
		}
		/// <summary>
		/// Viewes the data_ click.
		/// </summary>
		/// <param name='sender'>
		/// Sender.
		/// </param>
		/// <param name='e'>
		/// E.
		/// </param>
		private void viewData_Click(object sender, EventArgs e)
		{
			if(document != null)
			{
				viewData.Text = string.IsNullOrEmpty(contexts.SelectedContext)?DEFAULT_SET_NAME:contexts.SelectedContext;
				
				// The layout takes focus before previewing, so that pending edits in child
				// controls are committed first.
				if(!this.Focused)
				{
					this.Focus();
				}
				
				// Errors left over from the previous preview are cleared before a new run adds its
				// own, then ApplyChanges makes them visible.
				errorList.Remove((int)ERROR_LIST_STATUS.MISSING_ADDIN);
				errorList.Remove((int)ERROR_LIST_STATUS.CONNECTION);
				errorList.Remove((int)ERROR_LIST_STATUS.DESIGN);
				errorList.Remove((int)ERROR_LIST_STATUS.CONNECTION_FIX);
				errorList.Remove((int)ERROR_LIST_STATUS.MACRO);
				
				CyraVexDocument doc = loopback.Document;
				
				if(CyraVex.Designer.PlugIn.Context.Client != null)
				{
					// The designer document takes its hidden connection string from the live
					// client connection, but only when a client exists.
					document.HiddenConnectionString = CyraVex.Designer.PlugIn.Context.Client.Connection.ConnectionString;
				}
				
				string title = doc != null ? doc.Name : null;
				
				Assembly a = Assembly.GetExecutingAssembly();
				additionalData.ShowVisualEditor(this.Document, 
					EDSManager.Take(contexts.DocIdStr, contexts.SelectedContext), 
					CyraVex.Resources.Text.GetLocal(a, "showSetView", 
					new object[]{string.IsNullOrEmpty(Contexts.SelectedContext)?CyraVex.Resources.Text.GetLocal(a, "defaultSet"):Contexts.SelectedContext}),
					title, Contexts.DocIdStr, Contexts.SelectedContext);
				errorList.ApplyChanges();
			}
		}
		
		
		
		/// <summary>
		/// Gets the contexts.
		/// </summary>
		/// <value>
		/// The contexts.
		/// </value>
		internal SourceContexts Contexts
		{
			get { return contexts; }
		}
		#endregion
		
		#region Menu Calling functions
		private void filterItem_Click(object sender, EventArgs e)
		{
			ExternalDataSpaceControl spaceControl = this.ActiveSpace as ExternalDataSpaceControl;
			if(spaceControl != null)
			{
				spaceControl.menuFilterLoadedRowstem_Click(null, null);
			}
		}
		#endregion
		
		
		#region Drawing event
		/// <summary>
		/// Raises the paint event.
		/// </summary>
		/// <param name="e">
		/// A <see cref="PaintEventArgs"/>
		/// </param>
		protected override void OnPaint(PaintEventArgs e)
		{
			if(tabSpace.Tabs.Count == 0)
			{
				e.Graphics.FillRectangle(Brushes.Silver, this.ClientRectangle);
			}
		}

		/// <summary>
		/// Processes mnemonics
		/// </summary>
		/// <param name="keyData">
		/// A <see cref="Keys"/>
		/// </param>
		/// <returns>
		/// A <see cref="System.Boolean"/>
		/// </returns>
		protected override bool ProcessDialogKey(Keys keyData)
		{
			if(keyData == Keys.F5)
			{
				viewData_Click(null, null);
				return true;
			}
			else
			{
				switch(keyData)
				{
					case Keys.Control | Keys.Tab:
					case Keys.Control | Keys.Right:
						tabSpace.DocumentTab.NextTab();
						tabSpace.Refresh();
						return true;
					case Keys.Control | Keys.Left:
					// This combination is kept as shown to catch a further Ctrl key variant for
					// moving to the previous tab.
					case Keys.Control | Keys.LButton | Keys.Back | Keys.Shift:
						tabSpace.DocumentTab.PreviousTab();
						tabSpace.Refresh();
						return true;
					case Keys.Control | Keys.F:
						FindDialog.ExecuteFind(this);
						return true;
				}
			}
			
			return base.ProcessDialogKey(keyData);
		}
		#endregion

		#region ToolStrip item menu key
		private void FindElement_Click(object sender, EventArgs e)
		{
			FindDialog.ExecuteFind(this);
		}

		private void EditMacro_Click(object sender, EventArgs e)
		{
			MacrosEdit dialog = new MacrosEdit();
			if(dialog.ShowMacro(this, string.Empty))
			{
				NotifyChange(0);
			}
			dialog.Dispose();
		}
		
		#region Undo / Redo
		private void toolUndoRedo_Click(object sender, EventArgs e)
		{
			TopLevelControl.Cursor = Cursors.WaitCursor;
			
			// Undo and redo share one handler, and the sender decides which one runs. A null
			// result means there was no state to go to, and the current document stays as it is.
			CyraVex.Document.Template.ExternalDataSpace.ExternalDataSpace document2 = (sender == toolUndo ? 
				undoManager.Undo() :
				undoManager.Redo()
			);
			
			if(document2 != null)
			{
				// Save the tab position
				int index = tabSpace.GetTabIndex(tabSpace.ActiveTab);
				
				RemoveSpaceEditors(null);
				// The messenger is unhooked and the old document disposed before swapping.
				// Otherwise the replaced document could still report errors into this layout.
				document.ExternalMessenger -= document_ExternalMessanger;
				document.Dispose();
				document = document2;
				document.ExternalMessenger += document_ExternalMessanger;
				
				PrepareDesigner(index);
				
				toolUndo.Enabled = undoManager.UndoEnabled;
				toolRedo.Enabled = undoManager.RedoEnabled;
			}
			
			TopLevelControl.Cursor = Cursors.Default;
		}
		#endregion
		#endregion

		#region Property grid dependence
		private void propertyGrid_PropertyValueChanged(object s, PropertyValueChangedEventArgs e)
		{
			if(tabSpace.ActiveTab != null)
			{
				Control control = tabSpace.ActiveTab.Page;
				if(control != null)
				{
					ExternalDataSpaceControl spaceControl = control as ExternalDataSpaceControl;
					if(spaceControl != null)
					{
						PropertyGridField fldSelected = propertyGrid.SelectedObject as PropertyGridField;
						// Id 0 stands for "no field selected", for example when a source is being
						// edited. In that case measure names may have changed, so duplicate names
						// are checked again.
						spaceControl.RefreshFieldByPropertyGrid(fldSelected != null ? fldSelected.field.Id : 0);
						if(fldSelected == null)
						{
							ValidateMeasures(0);
						}
						
						box.Refresh();
					}
					else
					{
						ExternalDimensionControl dimensionControl = control as ExternalDimensionControl;
						if(dimensionControl != null)
						{
							dimensionControl.Update();
						}
						NotifyChange(0);
					}
					RefreshGUINames(false);
				}
			}
		}
		#endregion
		
		#region ErrorList events
		private void document_ExternalMessanger(object sender, int errorType, int errorElement, int errorCode, string space, string source, string description)
		{
			if(errorList != null)
			{
				// Sources that begin with "errorCode" are resource keys. Both the title and the
				// "<key>Desc" description are looked up in the resources, and the raw description
				// is passed as the format argument.
				if(source.StartsWith("errorCode", StringComparison.Ordinal))
				{
					description = CyraVex.Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), source + "Desc", description);
					source = CyraVex.Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), source);
				}
				else if(errorType == (int)ERROR_LIST_STATUS.MACRO)
				{
					// A macro error marks the referenced field's formula as invalid, so the field
					// can show the fault.
					ExternalField field = document.Find(errorElement) as ExternalField;
					if(field != null)
					{
						field.IsValidFormula = false;
					}
				}
				
				errorList.Add(errorType, errorElement, errorCode, space, source, description);

				// A connection error raised while the document is updating lets the user stop the
				// update. Answering Yes throws out of this event handler, which aborts whatever
				// update raised it.
				if(errorType == (int)ERROR_LIST_STATUS.CONNECTION && document.IsUpdating)
				{
					if(MessageBox.Show(
						CyraVex.Resources.Text.GetLocal(System.Reflection.Assembly.GetExecutingAssembly(), "CancelQuest", description), 
						CyraVex.Resources.Text.Get("Error"), 
						MessageBoxButtons.YesNo, 
						MessageBoxIcon.Error
						) == DialogResult.Yes)
					{
						throw new Exception(CyraVex.Resources.Text.GetLocal(System.Reflection.Assembly.GetExecutingAssembly(), "ProcesCanceled"));
					}
				}
			}
		}
		#endregion
		
		#region Additional events
		/// <summary>
		/// Shows the properties of the active tab element.
		/// </summary>
		/// <param name='sender'>
		/// Sender.
		/// </param>
		/// <param name='e'>
		/// E.
		/// </param>
		private void property_Click(object sender, EventArgs e)
		{
			Control item = tabSpace.ActiveTab.Page;
			if(item != null)
			{
				ExternalDataSpaceControl space = item as ExternalDataSpaceControl;
				// Look up the ID
				int id = (space != null ? space.Space.Id : ((ExternalDimensionControl)item).Dimension.Id);
				this.Property(id);
			}
		}

		/// <summary>
		/// Removes the click.
		/// </summary>
		/// <param name='sender'>
		/// Sender.
		/// </param>
		/// <param name='e'>
		/// E.
		/// </param>
		private void remove_Click(object sender, EventArgs e)
		{
			Control item = tabSpace.ActiveTab.Page;
			if(item != null)
			{
				ExternalDataSpaceControl space = item as ExternalDataSpaceControl;
				ExternalDimensionControl dimension = item as ExternalDimensionControl;
				// Look up the ID
				int id = (space != null ? space.Space.Id : dimension.Dimension.Id);
				this.Remove(id);
			}
		}
		
		
		
		/// <summary>
		/// Duplicates the click.
		/// </summary>
		/// <param name='sender'>
		/// Sender.
		/// </param>
		/// <param name='e'>
		/// E.
		/// </param>
		private void duplicate_Click(object sender, EventArgs e)
		{
			this.Duplicate();
		}
		#endregion

		#region Control surface events and styles
		/// <summary>
		/// Occurs when the tab-space box is mouse up.
		/// </summary>
		/// <param name="sender">
		/// A <see cref="System.Object"/>
		/// </param>
		/// <param name="e">
		/// A <see cref="System.Windows.Forms.MouseEventArgs"/>
		/// </param>
		private void tabSpace_MouseUp(object sender, MouseEventArgs e)
		{
			if(e.Button == MouseButtons.Right)
			{
				if(tabSpace.Tabs.Count > 0)
				{
					tabContextMenu.Show(tabSpace, e.Location);
				}
			}
		}

		/// <summary>
		/// Occurs when the tabs were swapped; moves the measure or dimension of the active tab
		/// to the matching position in the design-document.
		/// </summary>
		/// <param name="sender">
		/// A <see cref="System.Object"/>
		/// </param>
		/// <param name="e">
		/// A <see cref="System.EventArgs"/>
		/// </param>
		private void tabSpace_AfterTabsSwapped(object sender, EventArgs e)
		{
			TabPageItem tab = tabSpace.ActiveTab;
			int tabIndex = tabSpace.GetTabIndex(tab);
			
			ExternalDataSpaceControl measure = tab.Page as ExternalDataSpaceControl;
			if(measure != null)
			{
				int spaceIndex;
				
				// finds the position in the document
				for(spaceIndex=0; spaceIndex < document.Spaces.Count; spaceIndex++)
				{
					if(document.Spaces[spaceIndex] == measure.Space)
					{
						break;
					}
				}
				if(spaceIndex != tabIndex)		// position differs - move it
				{
					// A measure may not be dropped among the dimension tabs. It is moved back to
					// the last measure slot, in the tab strip and in the document alike.
					if(tabIndex >= document.Spaces.Count)
					{
						tabIndex = document.Spaces.Count-1;
						tabSpace.Tabs.Remove(tab);
						tabSpace.Tabs.Insert(tabIndex, tab);
						tabSpace.Refresh();
					}
					document.Spaces.RemoveAt(spaceIndex);
					document.Spaces.Insert(tabIndex, measure.Space);
					NotifyChange(0);
					box.Update();
				}
			}
			else
			{
				ExternalDimensionControl dimension = tab.Page as ExternalDimensionControl;
				int dimensionIndex;
				
				// finds the position in the document
				for(dimensionIndex = 0; dimensionIndex < document.Dimensions.Count; dimensionIndex++)
				{
					if(document.Dimensions[dimensionIndex] == dimension.Dimension)
					{
						break;
					}
				}
				if(dimensionIndex + document.Spaces.Count != tabIndex)		// position differs - move it
				{
					// Likewise a dimension may not sit before the measures. Dimension k belongs at
					// tab index Spaces.Count + k. Example: with 3 measures, dimension 0 goes to
					// tab 3.
					if(tabIndex < document.Spaces.Count)
					{
						tabIndex = document.Spaces.Count;
						tabSpace.Tabs.Remove(tab);
						tabSpace.Tabs.Insert(tabIndex, tab);
						tabSpace.Refresh();
					}
					document.Dimensions.RemoveAt(dimensionIndex);
					document.Dimensions.Insert(tabIndex - document.Spaces.Count, dimension.Dimension);
					NotifyChange(0);
					box.Update();
				}
			}
		}

		/// <summary>
		/// Occurs when the tab-space box tab is selected.
		/// </summary>
		/// <param name="tab">
		/// A <see cref="TabPageItem"/>
		/// </param>
		private void tabSpace_OnSelectedTab(TabPageItem tab)
		{
			if(tab.Page != null)
			{
				ExternalDataSpaceControl label = tab.Page as ExternalDataSpaceControl;
				if(label != null)
				{
					this.spaceExplorer_ItemClick(null, label.CurrentNode as TreeElement);
				}
				else
				{
					ExternalDimensionControl dimension = tab.Page as ExternalDimensionControl;
					if(dimension != null)
					{
						pgDimension.SetObject(dimension.Dimension);
						if(propertyGrid.SelectedObject != pgDimension)
						{
							propertyGrid.SelectedObject = pgDimension;
						}
						else
						{
							propertyGrid.Refresh();
						}
					}
					else
					{
						propertyGrid.SelectedObject = null;
					}
				}
			}
		}
		#endregion

		#region Definition of layout
		/// <summary>
		/// Removes all controls from the designer, that is not found in document.
		/// </summary>
		private void RemoveSpaceEditors(CyraVex.Document.Template.ExternalDataSpace.ExternalDataSpace document)
		{
			pgDimension.SetObject(null);
			pgSource.SetObject(null);
			pgField.SetObject(null, null);
			// The active tab is cleared first so that no selected page refers to a control that is
			// about to be disposed.
			tabSpace.ActiveTab = null;
			// Check for disposed user controls
			for(int i=0; i<tabSpace.Tabs.Count; i++)
			{
				TabPageItem item = tabSpace.Tabs[i];
				ExternalDataSpaceControl space = item.Page as ExternalDataSpaceControl;
				if(space != null)
				{
					// With a null document nothing is found, so every editor is removed. Dispose
					// and Close rely on that.
					if((document != null ? document.Find(space.Space.Id) : null) == null)
					{
						// Unregister the handling property request
						space.ItemClick -= spaceExplorer_ItemClick;
						// Hide the control
						space.Visible = false;
						space.Dispose();
						this.Controls.Remove(space);
						// Remove the page from the TabControl
						tabSpace.Tabs.Remove(item);
						// Correct the search counter
						i--;
					}
				}
				
				ExternalDimensionControl dimension = item.Page as ExternalDimensionControl;
				if(dimension != null)
				{
					if((document != null ? document.Find(dimension.Dimension.Id) : null) == null)
					{
						// Hide the control
						dimension.Visible = false;
						dimension.Dispose();
						this.Controls.Remove(dimension);
						// Remove the page from the TabControl
						tabSpace.Tabs.Remove(item);
						// Correct the search counter
						i--;
					}
				}
			}
		}
		
		
		/// <summary>
		/// Releases unmanaged and - optionally - managed resources
		/// </summary>
		/// <param name="disposing">
		/// <c>true</c> to release both managed and unmanaged resources; <c>false</c> to release only unmanaged resources.
		/// </param>
		protected override void Dispose(bool disposing)
		{
			if(disposing)
			{
				if(propertyGrid != null)
				{
					propertyGrid.PropertyValueChanged -= propertyGrid_PropertyValueChanged;
					propertyGrid.SelectedObject = null;
					propertyGrid = null;
				}

				#region unregistering
				findElement.Click -= FindElement_Click;
				toolUndo.Click -= toolUndoRedo_Click;
				toolRedo.Click -= toolUndoRedo_Click;
				addSource.DropDownItemClicked -= addSource_DropDownItemClicked;
				addSource.Dispose();
				addSource = null;
				addDimension.DropDownItemClicked -= addDimension_DropDownItemClicked;
				addDimension.Dispose();
				addDimension = null;
				viewData.ButtonClick		-= viewData_Click;
				viewData.DropDownItemClicked-= viewData_DropDownItemClicked;
				viewData.DropDownOpening	-= viewData_DropDownOpening;
				editCode.Click -= editCode_Click;
				editMacro.Click -= EditMacro_Click;
				measuresSettings.Click -= measuresSettings_Click;
				referencedDocuments.Click -= referencedDocuments_Click;
				
				// Unregistering and thread/SynchronizationContext fixing
				errorList.RowDoubleClick -= GoToElement;
				
				tabSpace.DocumentTab.OnSelectedTab -= tabSpace_OnSelectedTab;
				tabSpace.DocumentTab.MouseUp -= tabSpace_MouseUp;
				tabSpace.DocumentTab.AfterTabsSwapped -= tabSpace_AfterTabsSwapped;
				// These indexes match the order in which the constructor built the context menu: 0
				// property, 1 filter, 2 separator, 3 remove, 4 separator, 5 duplicate. Reordering
				// the menu means updating these too.
				tabContextMenu.Items[0].Click -= property_Click;
				tabContextMenu.Items[1].Click -= filterItem_Click;
				tabContextMenu.Items[3].Click -= remove_Click;
				tabContextMenu.Items[5].Click -= duplicate_Click;
				tabContextMenu.Dispose();
				tabContextMenu = null;
				
				toolStrip.Dispose();
				toolStrip = null;
				
				// Disposing of the DataSpace
				undoManager = null;
				additionalData = null;
				
				// Removing of connections
				errorList = null;
				// errorList is set to null before RemoveSpaceEditors(null) runs. That is fine only
				// because the removal path does not touch errorList.
				RemoveSpaceEditors(null);
				document.ExternalMessenger -= document_ExternalMessanger;
				document.Dispose();
				document = null;
				pgDimension = null;
				pgSource = null;
				pgField  = null;
				box.Update();
				box = null;
				#endregion
			}
			base.Dispose(disposing);
		}
		#endregion
		
		#region Collection interface
		/// <summary>
		/// Collects elements items being used
		/// </summary>
		/// <param name="elementId">
		/// A <see cref="System.Int32"/> - should not be zero
		/// </param>
		/// <param name="fields">
		/// A <see cref="ExternalFieldCollection"/>
		/// </param>
		/// <param name="list">
		/// A list of strings
		/// </param>
		/// <param name="spaceName">
		/// A <see cref="System.String"/>
		/// </param>
		private void CollectUssage(int elementId, ExternalFieldCollection fields, List<string> list, string spaceName)
		{
			foreach(ExternalField field in fields)
			{
				// This collects every field, at any depth, that converts to the element being
				// removed, so the delete prompt can list those uses.
				if(field.ConvertToDimension == elementId)
				{
					list.Add(field.ToString() + " {" + spaceName + "}");
				}
				// Recursive search
				if(field.Fields != null)
				{
					CollectUssage(elementId, field.Fields, list, spaceName);
				}
			}
		}
		
		/// <summary>
		/// Collects references for the measures
		/// </summary>
		/// <param name="elementId">
		/// A <see cref="System.Int32"/> - should not be zero
		/// </param>
		/// <param name="measure">
		/// A <see cref="ExternalMeasureSpace"/>
		/// </param>
		/// <param name="list">
		/// A list of strings
		/// </param>
		private void CollectReferences(int elementId, ExternalMeasureSpace measure, List<string> list)
		{
			if(measure.References != null)
			{
				foreach(ExternalReference reference in measure.References)
				{
					if(reference.MasterMeasure.Id == elementId)
					{
						list.Add(reference.SlaveMeasure.Name);
					}
				}
			}
		}
		#endregion
		
		#region Logic
		/// <summary>
		/// Gets a setting for field in tab control
		/// </summary>
		/// <param name="field">
		/// Field for searching
		/// </param>
		internal void Property(ExternalField field)
		{
			ExternalDataSpaceControl control = tabSpace.ActiveTab.Page as ExternalDataSpaceControl;
			if(control != null)
			{
				control.Field_Context(field);
			}
		}

		/// <summary>
		/// Gets document details of a specific ID
		/// </summary>
		/// <param name="elementId">
		/// Element identification value
		/// </param>
		internal void Property(int elementId)
		{
			GoToElement(elementId);

			ExternalDataSpaceControl space = tabSpace.ActiveTab.Page as ExternalDataSpaceControl;
			if(space != null)
			{
				// This assumes every measure and dimension has at least one source. Sources[0] is
				// the one shown and edited.
				space.SourceProperty(space.Space.Sources[0]);
			}
			
			ExternalDimensionControl dim = tabSpace.ActiveTab.Page as ExternalDimensionControl;
			if(dim != null)
			{
				dim.SourceProperty(dim.Dimension.Sources[0]);
			}
		}
		
		/// <summary>
		/// Refreshes the GU i names.
		/// </summary>
		/// <param name='enforceChanges'>
		/// Enforce changes.
		/// </param>
		internal void RefreshGUINames(bool enforceChanges)
		{
			if(tabSpace.ActiveTab != null)
			{
				ExternalDataSpaceControl measure = tabSpace.ActiveTab.Page as ExternalDataSpaceControl;
				ExternalDimensionControl dimension = tabSpace.ActiveTab.Page as ExternalDimensionControl;

				string newName		= measure != null ? measure.Space.Name : dimension.Dimension.Name;
				string newCategory	= measure != null ? measure.Space.Category : dimension.Dimension.Category;
				// The non-short-circuit '|' evaluates both sides. With enforceChanges true the tab
				// is always renamed and reorganized, even when nothing changed.
				if((tabSpace.ActiveTab.Text != newName || tabSpace.ActiveTab.ID != newCategory) | enforceChanges)
				{
					tabSpace.ActiveTab.Text = newName;
					tabSpace.ActiveTab.ID	= newCategory;
					tabSpace.Reorganize(tabSpace.ActiveTab);
					box.Refresh();
				}
			}
		}

		/// <summary>
		/// Removes the specified element - has prompt for dependencies
		/// </summary>
		/// <param name="elementId">
		/// Element identification value
		/// </param>
		internal void Remove(int elementId)
		{
			ExternalElement e = document.Find(elementId);
			if(e != null)
			{
				// Go to the element
				GoToElement(elementId);

				List<string> list = new List<string>();
				foreach(ExternalMeasureSpace measure in document.Spaces)
				{
					CollectReferences(elementId, measure, list);
					CollectUssage(elementId, measure.Fields, list, measure.Name);
				}
				
				string text = CyraVex.Resources.Text.GetLocal(System.Reflection.Assembly.GetExecutingAssembly(), "Del1", e.Name);
				if(list.Count > 0)
				{
					// recalculate text for references - remove/left assignments
					text += CyraVex.Resources.Text.GetLocal(System.Reflection.Assembly.GetExecutingAssembly(), "Del2");
					foreach(string str in list)
					{
						text += "\n  ● " + str;
					}
				}
				text += CyraVex.Resources.Text.GetLocal(System.Reflection.Assembly.GetExecutingAssembly(), "Del3");

				if(MessageBox.Show(text, 
					CyraVex.Resources.Text.GetLocal(System.Reflection.Assembly.GetExecutingAssembly(), "Del0"), 
					MessageBoxButtons.YesNoCancel,
					MessageBoxIcon.Question
					) == DialogResult.Yes)
				{
					// The tab index is taken before removal so the designer rebuilds near where
					// the removed tab was.
					int tabIndex = tabSpace.GetTabIndex(tabSpace.ActiveTab);
					document.Remove(e);
					errorList.Remove((int)ERROR_LIST_STATUS.CONNECTION);
					errorList.Remove(elementId);
					PrepareDesigner(tabIndex);
					ValidateDimensions(0);
					errorList.ApplyChanges();
					NotifyChange(elementId);
				}
			}
		}
		
		/// <summary>
		/// Reorders the specified list.
		/// </summary>
		/// <param name='list'>
		/// List.
		/// </param>
		internal void Reorder(List<ExternalElement> list)
		{
			// Lists of 2 or fewer items are left unordered. The first item decides whether
			// measures or dimensions are reordered, which assumes the list is all of one kind.
			if(list.Count > 2)
			{
				if(list[0] is ExternalMeasureSpace)
				{
					GenericReorder(list, document.Spaces, 0);
				}
				else
				{
					GenericReorder(list, document.Dimensions, document.Spaces.Count);
				}
			
				NotifyChange(0);
				tabSpace.Reorganize(tabSpace.ActiveTab);
			}
		}
		
		/// <summary>
		/// Generics the reorder.
		/// </summary>
		/// <param name='list'>
		/// List.
		/// </param>
		/// <param name='documentList'>
		/// Document list.
		/// </param>
		/// <param name='offset'>
		/// Offset.
		/// </param>
		private void GenericReorder<TExternalElement>(List<ExternalElement> list, List<TExternalElement> documentList, int offset)
		{
			for(int i=0; i<list.Count; i++)
			{
				// Each misplaced element is moved into slot i. The matching tab moves the same
				// way, shifted by offset, because dimension tabs follow all measure tabs.
				TExternalElement me	= (TExternalElement)(object)list[i];
				if(!documentList[i].Equals(me))
				{
					int index = documentList.IndexOf(me);
					// Search element and swap
					documentList.RemoveAt(index);
					documentList.Insert(i, me);
					
					TabPageItem tab = tabSpace.Tabs[offset + index];
					tabSpace.Tabs.RemoveAt(offset + index);
					tabSpace.Tabs.Insert(offset + i, tab);
				}
			}
		}
		
		/// <summary>
		/// Validates the dimensions.
		/// </summary>
		/// <param name='elementId'>
		/// Element identifier.
		/// </param>
		internal void ValidateDimensions(int elementId)
		{
			for(int i=0; i<tabSpace.Tabs.Count; i++)
			{
				ExternalDimensionControl dimension = tabSpace.Tabs[i].Page as ExternalDimensionControl;
				if(dimension != null)
				{
					dimension.UpdateReferences();
				}
			}
		}
		
		/// <summary>
		/// Validates the measures.
		/// </summary>
		/// <param name='elementId'>
		/// Element identifier.
		/// </param>
		internal void ValidateMeasures(int elementId)
		{
			// -7 is the error-list category used here for duplicate measure names. The previous
			// entries are removed before all tabs are checked again.
			errorList.Remove(-7);
			Dictionary<string, int> nameChecker = new Dictionary<string, int>();
			foreach(TabPageItem item in tabSpace.Tabs)
			{
				ExternalDataSpaceControl measure = item.Page as ExternalDataSpaceControl;
				if(measure != null)
				{
					string name = measure.Space.Name;
					if(nameChecker.ContainsKey(name))
					{
						nameChecker[name]++;
					}
					else
					{
						// The counter starts at 0, so a value above 0 means the name appears more
						// than once, and every holder of the name gets flagged, not only the later
						// ones.
						nameChecker.Add(name, 0);
					}
				}
			}
			
			foreach(TabPageItem item in tabSpace.Tabs)
			{
				ExternalDataSpaceControl measure = item.Page as ExternalDataSpaceControl;
				if(measure != null)
				{
					string name = measure.Space.Name;
					if(nameChecker[name] > 0)
					{
						errorList.Add(-7, measure.Space.Id, 1, name, name, CyraVex.Resources.Text.GetLocal(System.Reflection.Assembly.GetExecutingAssembly(), "DuplicateName"));
					}
				}
			}

			errorList.ApplyChanges();
		}
		
		/// <summary>
		/// Gets the document of the plug-in.
		/// </summary>
		/// <value>
		/// The document.
		/// </value>
		internal CyraVex.Document.Template.ExternalDataSpace.ExternalDataSpace Document
		{
			get { return document; }
		}
		
		/// <summary>
		/// Go to element according to element ID
		/// </summary>
		/// <param name="elementId">
		/// A <see cref="System.Int32"/>
		/// </param>
		internal void GoToElement(int elementId)
		{
			if(document != null)
			{
				foreach(TabPageItem item in tabSpace.Tabs)
				{
					ExternalDataSpaceControl measureControl = item.Page as ExternalDataSpaceControl;
					if(measureControl != null)
					{
						for(TreeItem tree = measureControl.Root; tree != null; tree = tree.NextSibling)
						{
							TreeElement el = tree as TreeElement;
							if(el != null && el.Link.Id == elementId)
							{
								if(measureControl.Root == tree)
								{
									// When the match is the root node, selection moves to its
									// first child.
									tree = measureControl.Root.Child;
								}
								measureControl.CurrentNode = tree;
								if(tabSpace.ActiveTab != item)
								{
									tabSpace.ActiveTab = item;
									tabSpace.Refresh();
								}
								
								// Look up whether the element is inside the view
								if(!measureControl.EnforceVisible(tree))
								{
									// If not, we need to refresh
									measureControl.Refresh();
								}
								return;
							}
						}
					}
					ExternalDimensionControl dimension = item.Page as ExternalDimensionControl;
					if(dimension != null)
					{
						// A dimension matches on its own id or on the id of its first source, so
						// errors reported against either open the same tab.
						if(dimension.Dimension.Id == elementId || dimension.Dimension.Sources[0].Id == elementId)
						{
							tabSpace.ActiveTab = item;
							tabSpace.Refresh();
							return;
						}
					}
				}
			}
		}
		
		/// <summary>
		/// Handles the Click event for code snippet editor.
		/// </summary>
		/// <param name='sender'>
		/// Sender.
		/// </param>
		/// <param name='e'>
		/// E.
		/// </param>
		private void editCode_Click(object sender, EventArgs e)
		{
			if(document != null)
			{
				CyraVex.Controls.ExpressionEditor.CodeEditor dialog;
				dialog = new CyraVex.Controls.ExpressionEditor.CodeEditor(document.Code);
				if(dialog.ShowDialog(this) == DialogResult.OK)
				{
					string newCode = dialog.Formula;
					string currentCode = document.Code;
					if(currentCode != newCode)
					{
						document.Code = newCode;
						
						// if this was a bug
						if(errorList.ContainsErrors((int)ERROR_LIST_STATUS.MACRO, int.MaxValue, 0) ||
						   PureCode(currentCode) != PureCode(newCode))
						{
							if(additionalData != null && additionalData.DataSpace != null)
							{
								additionalData.DataSpace.Code = newCode;
							}
							Cursor = Cursors.WaitCursor;
							
							errorList.Remove((int)ERROR_LIST_STATUS.MACRO);
							
							RecalculateModel();
							
							errorList.ApplyChanges();
							Cursor = Cursors.Default;
						}
						NotifyChange(0);						
					}
				}
				dialog.Dispose();
			}
		}
		
		/// <summary>
		/// Removes comments for EPL code
		/// </summary>
		/// <param name='code'>
		/// Code.
		/// </param>
		private string PureCode(string code)
		{
			if(code == null || code.Length <= 1)
			{
				return null;
			}
			
			// Removes brace comments that open directly after a ')' (nesting is counted through
			// state) and every whitespace character, so two versions of the code that differ only
			// in layout or in such comments produce the same string. A null or one-character input
			// returns null.
			StringBuilder sb = new StringBuilder(code.Length >> 2);
			char ch2 = ' ';
			// state 0 means normal text; a value above zero is the brace depth inside a comment,
			// and the comment ends when it drops back to zero.
			int state = 0;		// normal 0, comment 1, switched last }, 
			
			for(int i=0; i<code.Length; i++)
			{
				char ch = code[i];
				
				// clearence for comments
				if(state > 0)
				{
					if(ch == '{')
					{
						state++;
					}
					else if(ch == '}')
					{
						state--;
					}
				}
				else if(ch == '{' && ch2 == ')')
				{
					state = 1;
				}
				else if(ch > ' ')	// copy element and transform 
				{
					sb.Append(ch);
				}

				// ch2 keeps the last non-whitespace character, so "){" and ") {" both open a
				// comment.
				if(ch > ' ')	// copy element and transform 
				{
					ch2 = ch;
				}
				
			}
			
			return sb.ToString();
		}
		
		/// <summary>
		/// Handles the Click event for measures settings.
		/// </summary>
		/// <param name='sender'>
		/// Sender.
		/// </param>
		/// <param name='e'>
		/// E.
		/// </param>
		private void measuresSettings_Click(object sender, EventArgs e)
		{
			if(document != null)
			{
				MeasuresSettings dialog = new MeasuresSettings(document);
				if(dialog.ShowDialog() == DialogResult.OK)
				{
					// After the settings dialog, the document settings are unified and every
					// measure control validates again.
					document.UnifySettings();
					
					// Update IBQ in all reference controls
					for(int i=0; i<tabSpace.Tabs.Count; i++)
					{
						ExternalDataSpaceControl item = tabSpace.Tabs[i].Page as ExternalDataSpaceControl;
						if(item != null)
						{
							item.Validate();
						}
					}

					NotifyChange(0);
					ActiveSpace.Invalidate();
					box.Update();					
				}
				dialog.Dispose();
			}
		}
		
		/// <summary>
		/// Handles the Click event for reference documents manager.
		/// </summary>
		/// <param name='sender'>
		/// Sender.
		/// </param>
		/// <param name='e'>
		/// E.
		/// </param>
		private void referencedDocuments_Click(object sender, EventArgs e)
		{
			if(CyraVex.Designer.PlugIn.Context.Client == null || loopback.Document == null || string.IsNullOrEmpty(loopback.Document.IdStr))
			{
				// shows a prompt for a user to save the document
				MessageBox.Show(
						CyraVex.Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), "mnuRelatedInfo"),
						"Info",
						MessageBoxButtons.OK,
						MessageBoxIcon.Information
				);
			}
			else
			{
				using(DocumentSelectForm form = new DocumentSelectForm(CyraVex.Designer.PlugIn.Context.Client))
				{
					form.Document = loopback.Document;
					if(form.ShowDialog() == DialogResult.OK)
					{
						// The selected document's content is loaded before opening, when it has
						// not been loaded yet.
						if(form.SelectedDocument != null && !form.SelectedDocument.HasLoadedContent())
						{
							form.SelectedDocument.LoadContent();
						}
						loopback.OpenLayout(form.SelectedDocument);
					}
				}
			}
		}
		
		/// <summary>
		/// Handles the DropDownItemClicked event for adding a dimension.
		/// </summary>
		/// <param name='sender'>
		/// Sender.
		/// </param>
		/// <param name='e'>
		/// E.
		/// </param>
		private void addDimension_DropDownItemClicked(object sender, ToolStripItemClickedEventArgs e)
		{
			CreateNewDimension((ExternalSource.SourceType)e.ClickedItem.Tag);
		}
		
		/// <summary>
		/// Handles the DropDownItemClicked event for adding a measure.
		/// </summary>
		/// <param name='sender'>
		/// Sender.
		/// </param>
		/// <param name='e'>
		/// E.
		/// </param>
		private void addSource_DropDownItemClicked(object sender, ToolStripItemClickedEventArgs e)
		{
			CreateNewMeasure((ExternalSource.SourceType)e.ClickedItem.Tag);
		}
		#endregion
		
		#region New element routines
		/// <summary>
		/// Creates the new dimension
		/// </summary>
		/// <returns>
		/// Created ExternalDimensionSpace, if failed - null
		/// </returns>
		private ExternalDimensionSpace CreateNewDimension(ExternalSource.SourceType type)
		{
			ExternalDimensionSpace dimension	= new ExternalDimensionSpace();
			ExternalSource		   source		= new ExternalSource();
			dimension.Add(source);
			document.Add(dimension);
			
			source.Type		 = type;
			dimension.Name	 = CyraVex.Resources.Text.GetLocal(
				System.Reflection.Assembly.GetExecutingAssembly(), 
				"DimPatern",
				dimension.Id.ToString()
			);

			// When you have a tab, use that one as the category
			dimension.Category = tabSpace.ActiveTab != null ? tabSpace.ActiveTab.ID : string.Empty;
			
			ExternalDimensionControl control = AddDimension(dimension);
			// New dimension tabs go last, which matches dimensions following measures.
			tabSpace.Reorganize(tabSpace.Tabs[tabSpace.Tabs.Count-1]);
			
			box.Update();
			
			if(control != null)
			{
				control.SourceProperty(source);
			}
			
			NotifyChange(0);
			
			return dimension;
		}
		
		/// <summary>
		/// Creates the new measure
		/// </summary>
		/// <returns>
		/// Created ExternalMeasureSpace, if failed - null
		/// </returns>
		private ExternalMeasureSpace CreateNewMeasure(ExternalSource.SourceType type)
		{
			ExternalMeasureSpace space		= new ExternalMeasureSpace();
			ExternalSource		 source		= new ExternalSource();
			space.Add(source);
			document.Add(space);
			
			// calculating position of item
			int gapPos = document.Spaces.Count-1;			// for the latter add to quick fix
			
			source.Type		 = type;
			space.Name   	 = CyraVex.Resources.Text.GetLocal(
				System.Reflection.Assembly.GetExecutingAssembly(), 
				"MesPatern",
				space.Id.ToString()
			);
			
			// When you have a tab, use that one as the category
			space.Category	 = tabSpace.ActiveTab != null ? tabSpace.ActiveTab.ID : string.Empty;

			ExternalDataSpaceControl control = AddMeasure(space);
			control.Update();

			// Looks at the tabs and corrects the order, if it is not correct
			TabPageItem tab			= tabSpace.Tabs[gapPos];
			if(tab.Page != control)
			{
				tab			= tabSpace.Tabs[tabSpace.Tabs.Count-1];
				if(tab.Page == control)
				{
					tabSpace.Tabs.Remove(tab);
					tabSpace.Tabs.Insert(gapPos,tab);
				}
			}
			
			tabSpace.Reorganize(tab);
			
			box.Update();
			
			if(control != null)
			{
				control.SourceProperty(source);
			}
			
			// The initial settings are 1 for a GLOBAL source and 128 for any other type. They are
			// set after SourceProperty runs.
			space.Settings = (source.Type == ExternalSource.SourceType.Internal ? 1 : 128);

			NotifyChange(0);
			
			return space;
		}
		
		/// <summary>
		/// Adds a dimension to the layout when the dimension is not already added.
		/// </summary>
		/// <param name="dimension">
		/// A <see cref="ExternalDimensionSpace"/>
		/// </param>
		/// <returns>
		/// A <see cref="ExternalDimensionControl"/> or null if the process failed.
		/// </returns>
		private ExternalDimensionControl AddDimension(ExternalDimensionSpace dimension)
		{
			// Look up whether the dimension already exists

			foreach(TabPageItem item in tabSpace.Tabs)
			{
				ExternalDimensionControl dim = item.Page as ExternalDimensionControl;
				if(dim != null && dim.Dimension == dimension)
				{
					return dim;
				}
			}
			
			// Create the control
			ExternalDimensionControl control = new ExternalDimensionControl(errorList);
			// Controls are created hidden and are shown only through the tab control. BringToFront
			// together with Dock.Fill lets the active page cover the free area.
			control.Visible = false;
			control.Dimension = dimension;
			this.Controls.Add(control);
			control.BringToFront();
			control.Dock = DockStyle.Fill;
			
			// Create the tab
			TabPageItem tab = new TabPageItem(control.Dimension.Name);
			tab.Image = Graphic.GetLocalImage(System.Reflection.Assembly.GetExecutingAssembly(), "meshIcon.png");
			tab.Page = control;
			tab.ID	 = dimension.Category;
			tabSpace.Tabs.Add(tab);
			
			return control;
		}

		/// <summary>
		/// Adds a measure to the layout when the measure is not already added.
		/// </summary>
		/// <param name="measure">
		/// A <see cref="ExternalMeasureSpace"/>
		/// </param>
		/// <returns>
		/// A <see cref="ExternalDataSpaceControl"/> or null if the process failed.
		/// </returns>
		private ExternalDataSpaceControl AddMeasure(ExternalMeasureSpace measure)
		{
			// Look up whether the measure already exists

			foreach(TabPageItem item in tabSpace.Tabs)
			{
				ExternalDataSpaceControl meas = item.Page as ExternalDataSpaceControl;
				if(meas != null && meas.Space == measure)
				{
					return meas;
				}
			}
			
			// Create the control
			ExternalDataSpaceControl control = new ExternalDataSpaceControl(measure, errorList);
			control.Visible = false;
			control.Dock = DockStyle.Fill;
			control.AllowDrop = true;
			control.InternalDragDrop = true;
			this.Controls.Add(control);
			control.BringToFront();
			
			control.ItemClick += spaceExplorer_ItemClick;
				
			// Create the tab
			TabPageItem tab = new TabPageItem(control.Space.Name);
			tab.Image = Graphic.GetLocalImage(System.Reflection.Assembly.GetExecutingAssembly(), "spaceIcon.png");
			tab.Page = control;
			tab.ID	= measure.Category;
			tabSpace.Tabs.Add(tab);
			
			return control;
		}
		#endregion

		#region Duplicate and Event handling for the XML-Output
		/// <summary>
		/// Duplicates the specified object.
		/// </summary>
		/// <param name='o'>
		/// O.
		/// </param>
		private ExternalField Duplicate(ExternalField o)
		{
			// This is a deep copy of a field and its child fields. Ids are not copied, so the copy
			// gets its own ids, and DuplicateSpace maps the old ids to the new ones.
			ExternalField result = new ExternalField() {Type = o.Type};
			result.Name = o.Name;
			result.ColumnName = o.ColumnName;
			result.ConvertToDimension = o.ConvertToDimension;
			result.Settings = o.Settings;
			result.InitBlock = o.InitBlock;
			result.Formula = o.Formula;
			result.FinalBlock = o.FinalBlock;
			result.HasDictionary = o.HasDictionary;
			result.IsValidSource = o.IsValidSource;
			result.IsValidFormula = o.IsValidFormula;
			result.Specification = o.Specification;
			result.ContractFlag = o.ContractFlag;
			if(o.Fields != null)
			{
				result.Fields = new ExternalFieldCollection();
				foreach(ExternalField fl in o.Fields)
				{
					result.Fields.Add(Duplicate(fl));
				}
			}
			return result;
		}
		
		/// <summary>
		/// Fieldses to array.
		/// </summary>
		private void FieldsToArray(ExternalFieldCollection fields, List<ExternalField> list)
		{
			// Fields are flattened depth-first, so two trees of the same shape produce lists whose
			// positions match pairwise.
			foreach(ExternalField field in fields)
			{
				list.Add(field);
				if(field.Fields != null)
				{
					FieldsToArray(field.Fields, list);
				}
			}
		}
		
		/// <summary>
		/// Changes the formula.
		/// </summary>
		/// <returns>
		/// The formula.
		/// </returns>
		/// <param name='formula'>
		/// Formula.
		/// </param>
		/// <param name='src'>
		/// Source.
		/// </param>
		/// <param name='dst'>
		/// Dst.
		/// </param>
		private string ChangeFormula(string formula, string src, string dst)
		{
			if(!string.IsNullOrEmpty(formula) && formula.IndexOf(src, StringComparison.Ordinal) >= 0)
			{
				formula = formula.Replace(src, dst);
			}
			return formula;
		}
		
		/// <summary>
		/// Completes the references.
		/// </summary>
		/// <param name='measure'>
		/// Measure.
		/// </param>
		/// <param name='src'>
		/// Source.
		/// </param>
		/// <param name='dst'>
		/// Dst.
		/// </param>
		/// <param name='replacement'>
		/// Replacement.
		/// </param>
		private void CompleteReferences(ExternalMeasureSpace measure, ExternalMeasureSpace src, ExternalMeasureSpace dst, Dictionary<int, int> replacement)
		{
			for(int i=0; i<measure.References.Count; i++)
			{
				ExternalReference reference = measure.References[i];
				
				// both match - will complete
				if(reference.MasterMeasure == src || reference.SlaveMeasure == src)
				{
					// A copy of each reference to or from the source measure is built, with dst in
					// place of the source measure. Link column ids are translated through the
					// old-to-new field map, and ids with no mapping are kept as they are.
					ExternalReference child = new ExternalReference(reference.SlaveMeasure == src ? dst : (ExternalMeasureSpace)reference.SlaveMeasure,
					                                                 reference.MasterMeasure == src ? dst : reference.MasterMeasure);
					child.AddRows	= reference.AddRows;
					
					foreach(KeyValuePair<int, int> pair in reference.LinkPair)
					{
						int key	 = pair.Key,
							value= pair.Value;
						
						if(replacement.ContainsKey(key))
						{
							key = replacement[key];
						}
						if(replacement.ContainsKey(value))
						{
							value = replacement[value];
						}
						
						child.LinkPair.Add(key, value);	// direct semantic
					}
				}
			}
		}
				
		/// <summary>
		/// Creates the unique name.
		/// </summary>
		/// <returns>
		/// The unique name.
		/// </returns>
		/// <param name='origName'>
		/// Orig name.
		/// </param>
		private string CreateUniqueName(string origName)
		{
			HashSet<string> names = new HashSet<string>();
			
			foreach(ExternalMeasureSpace el in document.Spaces)
			{
				// The Contains check uses the original case while the set stores lowercase names,
				// so a mixed-case name may be tried twice. This only repeats an Add on the
				// HashSet.
				if(!names.Contains(el.Name))
				{
					names.Add(el.Name.ToLower());
				}
			}
			
			foreach(ExternalDimensionSpace el in document.Dimensions)
			{
				if(!names.Contains(el.Name))
				{
					names.Add(el.Name.ToLower());
				}
			}
			
			// Suffixes _1 to _99 are tried in a case-insensitive comparison. If all of them are
			// taken, the original name comes back unchanged, which leaves a duplicate name.
			for(int i=1; i<100; i++)
			{
				if(!names.Contains(origName.ToLower() + "_" + i.ToString()))
				{
					return origName + "_" + i.ToString();
				}
			}
			
			return origName;
		}
		
		/// <summary>
		/// Duplicates the space.
		/// </summary>
		/// <param name='orig'>
		/// Orig.
		/// </param>
		internal void DuplicateSpace(ExternalMeasureSpace orig)
		{
			ExternalSource src = orig.Sources[0];

			ExternalMeasureSpace dst = new ExternalMeasureSpace();
			dst.Name = CreateUniqueName(orig.Name);
			dst.InitBlock = orig.InitBlock;
			dst.PredicateBlock = orig.PredicateBlock;
			dst.FinalBlock = orig.FinalBlock;
			dst.FilterBlock = orig.FilterBlock;
			dst.Settings = orig.Settings;
			
			dst.Add(new ExternalSource(){Type = src.Type, SourceConnection = src.SourceConnection, SourceDefinition = src.SourceDefinition, Data = src.Data});
			
			foreach(ExternalField fld in orig.Fields)
			{
				dst.Fields.Add(Duplicate(fld));
			}
			document.Add(dst);
			
			dst.Category = orig.Category;
			dst.Specification = orig.Specification;

			// lets create map of type 'map' : 16C5 -> 65F1 - i.e. C5 is map to another field
			// first of all enumerate fields with the same order and remember replaces - for formula change
			
			List<ExternalField> oFields = new List<ExternalField>();
			FieldsToArray(orig.Fields, oFields);
			List<ExternalField> dFields = new List<ExternalField>();
			FieldsToArray(dst.Fields, dFields);
			
			Dictionary<int, int> map = new Dictionary<int, int>();
			// oFields[i] and dFields[i] are the same field in both trees, because Duplicate keeps
			// the order. Column tokens "[C<old id>]" in every copied formula and block are
			// rewritten to "[C<new id>]". Example: "[C12]" becomes "[C57]".
			for(int i=0; i<oFields.Count; i++)
			{
				map.Add(oFields[i].Id, dFields[i].Id);
				
				// Let's change all formulas (measure as well)
				string from = "[C" + oFields[i].Id.ToString() + "]";
				string dest = "[C" + dFields[i].Id.ToString() + "]";

				foreach(ExternalField item in dFields)
				{
					item.Formula = ChangeFormula(item.Formula, from, dest);
					item.InitBlock = ChangeFormula(item.InitBlock, from, dest);
					item.FinalBlock = ChangeFormula(item.FinalBlock, from, dest);
				}
				
				dst.InitBlock = ChangeFormula(dst.InitBlock, from, dest);
				dst.PredicateBlock = ChangeFormula(dst.PredicateBlock, from, dest);
				dst.FinalBlock = ChangeFormula(dst.FinalBlock, from, dest);
				dst.FilterBlock = ChangeFormula(dst.FilterBlock, from, dest);
			}
			
			// then enumerate all measures and correct references
			foreach(ExternalMeasureSpace measure in document.Spaces)
			{
				// if there is not any reference to measure - do all right
				CompleteReferences(measure, orig, dst, map);
			}
			
			RecalculateModel();
			
			// The new measure was already added to the document above, so it is the last entry in
			// Spaces.
			int gapPos = document.Spaces.Count-1;			// for the latter add to quick fix
			
			ExternalDataSpaceControl control = AddMeasure(dst);
			control.Update();
			
			// Looks at the tabs and corrects the order, if it is not correct
			TabPageItem tab			= tabSpace.Tabs[gapPos];
			if(tab.Page != control)
			{
				tab			= tabSpace.Tabs[tabSpace.Tabs.Count-1];
				if(tab.Page == control)
				{
					tabSpace.Tabs.Remove(tab);
					tabSpace.Tabs.Insert(gapPos,tab);
				}
			}
			
			tabSpace.Reorganize(tab);
			
			box.Update();

			NotifyChange(0);
		}
		
		/// <summary>
		/// Duplicates the dimension.
		/// </summary>
		/// <param name='orig'>
		/// Orig.
		/// </param>
		internal void DuplicateDimension(ExternalDimensionSpace orig)
		{
			ExternalSource src = orig.Sources[0];

			ExternalDimensionSpace dst	= new ExternalDimensionSpace();
			dst.Name					= CreateUniqueName(orig.Name);
			dst.Identity				= orig.Identity;
			dst.Description				= orig.Description;
			dst.Category				= orig.Category;
			
			dst.Add(new ExternalSource(){Type = src.Type, SourceConnection = src.SourceConnection, SourceDefinition = src.SourceDefinition, Data = src.Data});
			
			foreach(ExternalField fld in orig.Fields)
			{
				dst.Fields.Add(Duplicate(fld));
			}
			document.Add(dst);
			
			ExternalDimensionControl control = AddDimension(dst);
			control.Update();
			// The new dimension's tab is the last tab overall, at index Dimensions.Count +
			// Spaces.Count - 1.
			tabSpace.Reorganize(tabSpace.Tabs[document.Dimensions.Count + document.Spaces.Count - 1]);
			box.Update();
			
			NotifyChange(0);
		}
		
		/// <summary>
		/// Make correction for element to fit duplicate function description
		/// </summary>
		internal void Duplicate()
		{
			if(tabSpace.ActiveTab == null)
			{
				return;
			}
			
			Cursor = Cursors.WaitCursor;
			
			ExternalDataSpaceControl space = tabSpace.ActiveTab.Page as ExternalDataSpaceControl;
			if(space != null)
			{
				DuplicateSpace(space.Space);
			}
			
			ExternalDimensionControl dimension = tabSpace.ActiveTab.Page as ExternalDimensionControl;
			if(dimension != null)
			{
				DuplicateDimension(dimension.Dimension);
			}
			Cursor = Cursors.Default;
			
			// The cached data space is reset because the duplicate changes the model it was built
			// from.
			ResetDataSpace();
		}
		
		/// <summary>
		/// Validates the dynamic macros and reports problems to the ErrorList.
		/// </summary>
		void ValidateDynamicMacro()
		{
			Assembly a = Assembly.GetExecutingAssembly();
			foreach(ExternalMacro macro in document.Macros)
			{
				// Only macros bound to a column are checked. A macro with no value is reported. If
				// its column is missing, invalid, or has its own formula, every measure and
				// dimension using the macro is reported too.
				if(macro.ReferenceColumn > 0)
				{
					// macros accessible in measures only now - check the column for existence
					if(string.IsNullOrEmpty(macro.Value))
					{
						errorList.Add((int)ERROR_LIST_STATUS.MACRO, -1, 1, CyraVex.Resources.Text.GetLocal(a, "ErrMacro"), macro.Name, CyraVex.Resources.Text.GetLocal(a, "Err26"));
					}
					
					ExternalField field = document.Find(macro.ReferenceColumn) as ExternalField;
					bool check = field != null ? field.IsValid : false;
					
					if(check && !string.IsNullOrEmpty(field.Formula))
					{
						check = false;
					}
					
					if(!check)
					{
						// find all measures
						foreach(ExternalMeasureSpace measure in document.Spaces)
						{
							if(measure.GetDynamicMacros().Contains(macro))
							{
								errorList.Add((int)ERROR_LIST_STATUS.MACRO, measure.Id, 
								              0,
								              measure.Name, measure.Name, CyraVex.Resources.Text.GetLocal(a, "Err19"));
							}
						}
						
						foreach(ExternalDimensionSpace dimension in document.Dimensions)
						{
							if(dimension.GetDynamicMacros().Contains(macro))
							{
								errorList.Add((int)ERROR_LIST_STATUS.MACRO, dimension.Id, 
								              0,
								              dimension.Name, dimension.Name, CyraVex.Resources.Text.GetLocal(a, "Err19"));
							}
						}
					}
				}
			}
		}
		
		/// <summary>
		/// Recalculates the logic model.
		/// </summary>
		internal void RecalculateModel()
		{
			// Macro errors are cleared and checked again before the model is recalculated, so old
			// macro errors do not remain.
			errorList.Remove((int)ERROR_LIST_STATUS.MACRO);
			
			ValidateDynamicMacro();
			
			// Recalculate Model
			CalculationInfoModel.Recalculate(document);

			// Update data source: disable single column, if exists
			document.GetDataSpace(false);
				
			// Update the currently used data space
			additionalData.UpdateDataSpace();
		}

		/// <summary>
		/// Instance initiation for data set (ExternalDataSpace) in the designer
		/// </summary>
		/// <param name="tabIndex">
		/// Current tab index
		/// </param>
		private void PrepareDesigner(int tabIndex)
		{
			RemoveSpaceEditors(document);
			
			foreach(ExternalMeasureSpace measure in document.Spaces)
			{
				AddMeasure(measure);
			}

			foreach(ExternalDimensionSpace dimension in document.Dimensions)
			{
				AddDimension(dimension);
			}
			
			propertyGrid.SelectedObject = null;
			// The requested tab index is limited to the last tab. With no tabs, index is -1 and
			// nothing is selected.
			int index = tabIndex >= tabSpace.Tabs.Count ? tabSpace.Tabs.Count - 1 : tabIndex;
			tabSpace.Reorganize(index >= 0  ? tabSpace.Tabs[index] : null);
			RecalculateModel();
			
			// Validate all units for their source information
			foreach(TabPageItem tabPage in tabSpace.Tabs)
			{
				ExternalDataSpaceControl measure = tabPage.Page as ExternalDataSpaceControl;
				if(measure != null)
				{
					measure.ValidateByContent();
				}
			}
			
			ValidateMeasures(0);
			
			errorList.ApplyChanges();
			if(tabSpace.ActiveTab != null)
			{
				tabSpace.ActiveTab.Page.Refresh();
				tabSpace_OnSelectedTab(tabSpace.ActiveTab);
			}
			box.Update();			
		}
		
		
		/// <summary>
		/// Click of element inside space for changing of propertyGrid
		/// </summary>
		/// <param name="sender">
		/// A <see cref="System.Object"/>
		/// </param>
		/// <param name="element">
		/// A <see cref="TreeElement"/>
		/// </param>
		private void spaceExplorer_ItemClick(object sender, TreeElement element)
		{
			if(propertyGrid != null)
			{
				if(element != null)
				{
					ExternalField fld = element.Link as ExternalField;
					if(fld != null)
					{
						pgField.SetObject(fld, document);
						if(propertyGrid.SelectedObject != pgField)
						{
							propertyGrid.SelectedObject = pgField;
						}
						else
						{
							propertyGrid.Refresh();
						}
					}
					else
					{
						pgSource.SetObject(element.Link as ExternalSource);
						if(propertyGrid.SelectedObject != pgSource)
						{
							propertyGrid.SelectedObject = pgSource;
						}
						else
						{
							propertyGrid.Refresh();
						}
					}
				}
				else
				{
					propertyGrid.SelectedObject = null;
				}
			}
		}		
		#endregion

		#region Implementation of 'ILayout'
		/// <summary>
		/// Sets the box.
		/// </summary>
		/// <value>
		/// The box.
		/// </value>
		public CyraVex.Designer.PlugIn.IBox Box
		{
			set { box = value as ExternalDataSpaceBox; }
		}

		/// <summary>
		/// Gets or sets the property grid.
		/// </summary>
		/// <value>
		/// The property grid.
		/// </value>
		public CyraVex.Designer.Controls.Property.SimplePropertyGrid PropertyGrid
		{
			internal get
			{
				return propertyGrid;
			}
			set
			{
				// registering - required to proper processing
				if(propertyGrid != null)
				{
					propertyGrid.PropertyValueChanged -= propertyGrid_PropertyValueChanged;
				}
				propertyGrid = value;
				// The value-changed handler is attached only while the layout is active. Active
				// toggles it later, so a grid shared by several layouts feeds only the visible
				// one.
				if(value != null && active)
				{
					propertyGrid.PropertyValueChanged += propertyGrid_PropertyValueChanged;
				}
			}
		}

		/// <summary>
		/// Gets or sets the loop back.
		/// </summary>
		/// <value>
		/// The loop back.
		/// </value>
		public CyraVex.Designer.PlugIn.ILoopBack LoopBack
		{
			internal get { return loopback; }
			set 
			{
				loopback = value;
				if(loopback != null)
				{
					// A new handler is added each time LoopBack is set, and only Close removes
					// one.
					loopback.OnStateChanged += loopback_OnStateChanged;
				}
			}
		}
		
		void loopback_OnStateChanged()
		{
			if(loopback.State == CyraVex.Designer.PlugIn.StreamState.Saved)
			{
				// loading of data sets and web service calls when document is loaded
				contexts.LoadContexts(loopback.Document != null && loopback.Document.Id > 0 ? loopback.Document.IdStr : null);
				// The data sets are loaded again once the host marks the document as loaded,
				// because a newly saved document only gets its id at that point.
				viewData.Text = string.IsNullOrEmpty(contexts.SelectedContext) ? DEFAULT_SET_NAME : contexts.SelectedContext;
			}
		}

		/// <summary>
		/// Creates a new document
		/// </summary>
		/// <param name="type">
		/// Type of the document
		/// </param>
		public void Create(CyraVexDocument.DocumentType type)
		{
			CreateNewMeasure(ExternalSource.SourceType.DataBase);
		}

		/// <summary>
		///  Contains document description string array
		/// </summary>
		private string[] DocumentDescription = new string[4];
		
		/// <summary>
		/// Opens the specified document.
		/// </summary>
		/// <param name="d">
		/// An existing document to show the layout
		/// </param>
		public void Open(CyraVexDocument d)
		{
			if(d == null || d.Content == null)
			{
				return;
			}
			
			DocumentDescription[0] = CyraVex.Resources.Text.GetLocal(System.Reflection.Assembly.GetExecutingAssembly(), "documentCompare", new object[]{d.Name});
			DocumentDescription[1] = CreateDescription(d);
			
			MemoryStream buffer = new MemoryStream(d.Content);
			XmlTextReader reader = new XmlTextReader(buffer);
			// XmlResolver is null and DTDs are ignored, so entities in the stored content are
			// neither resolved nor expanded.
			reader.XmlResolver = null;
			reader.DtdProcessing = DtdProcessing.Ignore;
			document.ReadFromXml(reader);
			buffer.Close();
			buffer.Dispose();
			
			// loading of data sets and web service calls
			contexts.LoadContexts(d.Id > 0 ? d.IdStr : null);
			// The freshly loaded state becomes the first undo entry. If Update then changes the
			// document, NotifyChange stores the updated state as a second entry and marks the
			// document unsaved.
			undoManager.Add(document);

			if(document.Update())
			{
				NotifyChange(0);
			}


			// Documents above version 100 trigger a warning but are still opened.
			if(100 < document.Version)
			{
				MessageBox.Show(CyraVex.Resources.Text.GetLocal(System.Reflection.Assembly.GetExecutingAssembly(), "versionInfo"), 
				                "Info", 
				                MessageBoxButtons.OK,
				                MessageBoxIcon.Warning);
			}
			
			PrepareDesigner(0);
		}

		/// <summary>
		/// Saves the specified document.
		/// </summary>
		/// <param name="d">
		/// An existing empty document
		/// </param>
		public void Save(CyraVexDocument d)
		{
			if(d == null)
			{
				return;
			}
			d.Type = CyraVexDocument.DocumentType.DESIGN_ETL;
			MemoryStream buffer = new MemoryStream();
			XmlTextWriter writer = new XmlTextWriter(buffer, Encoding.UTF8);
			writer.Formatting = Formatting.Indented;
			// Indentation is a single character per level.
			writer.Indentation = 1;
			document.WriteToXml(writer);
			writer.Close();
			d.Content = buffer.ToArray();
		}

		/// <summary>
		/// Closes this instance.
		/// </summary>
		public void Close()
		{
			additionalData.SavePerspective(true);
			
			if(loopback != null)
			{
				loopback.OnStateChanged -= loopback_OnStateChanged;
			}
			
			this.Dispose();
		}

		/// <summary>
		/// A value indicating whether the layout is active.
		/// </summary>
		/// <value>
		/// The layout is active, if the value is <c>true</c> and not active if the value is <c>false</c>.
		/// </value>
		public bool Active
		{
			set
			{
				active = value;
				// Is the layout active?
				if(value)
				{
					if(propertyGrid != null)
					{
						propertyGrid.PropertyValueChanged += propertyGrid_PropertyValueChanged;
					}

					// update the box
					if(box != null)
					{
						box.Update();
					}
					if(tabSpace.ActiveTab != null)
					{
						tabSpace_OnSelectedTab(tabSpace.ActiveTab);
					}
				}
				else if(propertyGrid != null)
				{
					// Deactivate
					// If not active, remove the handler
					propertyGrid.PropertyValueChanged -= propertyGrid_PropertyValueChanged;
				}
			}
		}

		/// <summary>
		/// Gets the custom strip.
		/// </summary>
		/// <value>
		/// The custom strip.
		/// </value>
		public ToolStrip CustomStrip
		{
			get { return toolStrip; }
		}

		/// <summary>
		/// Localizes this instance.
		/// </summary>
		public void Localize()
		{
			Assembly a = Assembly.GetExecutingAssembly();
			
			// Tooltips
			#region CRAP
			addSource.ToolTipText		= CyraVex.Resources.Text.GetLocal(a, "AddMeasure");
			addDimension.ToolTipText	= CyraVex.Resources.Text.GetLocal(a, "AddDimension");
			
			ToolStripItemCollection scrap = addSource.DropDownItems;
			ToolStripItemCollection scrap2= addDimension.DropDownItems;
			scrap2[0].Text = scrap[0].Text = CyraVex.Resources.Text.GetLocal(a, "addGlobal");
			scrap2[1].Text = scrap[1].Text = CyraVex.Resources.Text.GetLocal(a, "addFile");
			scrap2[2].Text = scrap[2].Text = CyraVex.Resources.Text.GetLocal(a, "addExcel");
			scrap2[3].Text = scrap[3].Text = CyraVex.Resources.Text.GetLocal(a, "addDB");
			scrap2[4].Text = scrap[4].Text = CyraVex.Resources.Text.GetLocal(a, "addODBC");
			scrap2[5].Text = scrap[5].Text = CyraVex.Resources.Text.GetLocal(a, "addOLEDB");
			scrap2[6].Text = scrap[6].Text = CyraVex.Resources.Text.GetLocal(a, "addWebService");
			scrap2[7].Text = scrap[7].Text = CyraVex.Resources.Text.GetLocal(a, "addSAP");

			scrap = toolStrip.Items;
			// These indexes follow the order of the toolStrip items in the constructor: 0 find, 1
			// separator, 2 undo, 3 redo, 4 separator, 5 add measure, 6 add dimension, 7 separator,
			// 8 viewData, 9 separator, 10 gap label, 11 code, 12 macro, 13 settings, 14 separator,
			// 15 document tools, 16 referenced documents. Adding or moving an item shifts these.
			scrap[0].ToolTipText = CyraVex.Resources.Text.GetLocal(a,"Find");
			scrap[2].ToolTipText = CyraVex.Resources.Text.GetLocal(a,"Undo");
			scrap[3].ToolTipText = CyraVex.Resources.Text.GetLocal(a,"Redo");
			scrap[8].ToolTipText = CyraVex.Resources.Text.GetLocal(a,"showSource");
			
			// viewData/Edit data sets update
			DEFAULT_SET_NAME = CyraVex.Resources.Text.GetLocal(a, "defaultSet");
			((ToolStripSplitButton)scrap[8]).Text = string.IsNullOrEmpty(contexts.SelectedContext) ? DEFAULT_SET_NAME : contexts.SelectedContext;
			ToolStripItemCollection sc3 = ((ToolStripSplitButton)scrap[8]).DropDownItems;
			sc3[0].Text = DEFAULT_SET_NAME;
			// The add/edit item sits 3 from the end, or 5 from the end when the quick-save
			// separator and item were added. The web-call item is 2 after it.
			int i = sc3[sc3.Count-1].Tag as string == EGL_QUICK_SAVE ? 5 : 3;
			sc3[sc3.Count-i].Text = CyraVex.Resources.Text.GetLocal(a, "mnuAddEditSet");
			sc3[sc3.Count-i+2].Text = CyraVex.Resources.Text.GetLocal(a, "mnuWSCalls");
			if(i == 5)
			{
				sc3[sc3.Count-1].Text = CyraVex.Resources.Text.GetLocal(a, "mnuQuickSave");
			}
			
			// The gap label takes the "Tools" caption.
			scrap[10].Text  = CyraVex.Resources.Text.GetLocal(a,"Tools");
			scrap[11].ToolTipText =  CyraVex.Resources.Text.GetLocal(a,"CBlock");
			scrap[12].ToolTipText =  CyraVex.Resources.Text.GetLocal(a,"MacroManager");
			scrap[13].ToolTipText =  CyraVex.Resources.Text.GetLocal(a,"spacesSet");
			
			// Document-tools translation
			documentTools.ToolTipText = CyraVex.Resources.Text.GetLocal(a, "docTools");
			documentTools.DropDownItems[0].Text = CyraVex.Resources.Text.GetLocal(a, "mnuDocDiff");
			documentTools.DropDownItems[1].Text = CyraVex.Resources.Text.GetLocal(a, "mnuDocJoin");
			scrap[16].ToolTipText = CyraVex.Resources.Text.GetLocal(a,"mnuDocReference");
			
			tabContextMenu.Items[0].Text = CyraVex.Resources.Text.GetLocal(a, "EditItem");
			tabContextMenu.Items[1].Text = CyraVex.Resources.Text.GetLocal(a, "filterMenuItem");
			tabContextMenu.Items[3].Text = CyraVex.Resources.Text.GetLocal(a, "RemoveItem");
			tabContextMenu.Items[5].Text = CyraVex.Resources.Text.GetLocal(a, "MenuDuplicate");
			#endregion
		}

		/// <summary>
		/// Notifies the layout to save the changes.
		/// </summary>
		internal void NotifyChange(int elementId)
		{
			loopback.State = StreamState.Changed;
			propertyGrid.Refresh();
			// Every change pushes a full document state onto the undo stack and disables redo. A
			// new edit drops the redo branch, as far as the buttons show.
			undoManager.Add(document);
			if(!toolUndo.Enabled)
			{
				toolUndo.Enabled = true;
			}
			if(toolRedo.Enabled)
			{
				toolRedo.Enabled = false;
			}
		}
		#endregion
		#region Connection changer
		/// <summary>
		/// Replaces the connections.
		/// </summary>
		/// <param name='spaces'>
		/// Spaces.
		/// </param>
		/// <param name='oldConnection'>
		/// Old connection.
		/// </param>
		/// <param name='newConnection'>
		/// New connection.
		/// </param>
		/// <param name='changeValues'>
		/// Change values.
		/// </param>
		private string ReplaceConnections(IEnumerable spaces, string oldConnection, string newConnection, bool changeValues)
		{
			StringBuilder result = new StringBuilder();
			
			foreach(ExternalSpace space in spaces)
			{
				// Connections are compared case-insensitively. Only the first source of each space
				// takes part.
				if(oldConnection.Equals(space.Sources[0].SourceConnection, StringComparison.OrdinalIgnoreCase))
				{
					if(changeValues)
					{
						space.Sources[0].SourceConnection = newConnection;
						space.Sources[0].Update();
						
						foreach(TabPageItem item in tabSpace.Tabs)
						{
							ExternalDataSpaceControl measureControl = item.Page as ExternalDataSpaceControl;
							if(measureControl != null && measureControl.Space == space)
							{
								measureControl.Update();
							}
							ExternalDimensionControl dimensionControl = item.Page as ExternalDimensionControl;
							if(dimensionControl != null && dimensionControl.Dimension == space)
							{
								dimensionControl.Update();
							}
						}
					}
					else
					{
						result.Append("\n\t● ").Append(space.Name);
					}
				}
			}
			
			return result.ToString();
		}
		
		/// <summary>
		/// Replaces the connect strings.
		/// </summary>
		/// <param name='oldConnection'>
		/// Old connection.
		/// </param>
		internal void ReplaceConnectStrings(string oldConnection, ExternalSource source)
		{
			string newConnection = source.SourceConnection;
			
			// only project changes are matters - need to check the packages in the same document
			// each package is DataSpace object, and they are in same document as project now
			string measures	  = ReplaceConnections(document.Spaces, oldConnection, newConnection, false);
			string dimentions = ReplaceConnections(document.Dimensions, oldConnection, newConnection, false);
			
			if(measures.Length > 0 || dimentions.Length > 0)
			{
				// anounce about implementation
				string str = CyraVex.Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), source.Type == ExternalSource.SourceType.Internal ? "ChangeManyInternal" : "ChangeManyConn");
				
				if(measures.Length > 0)
				{
					str += CyraVex.Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), "ChangeMeasureConn") + measures;
				}
				if(dimentions.Length > 0)
				{
					str += CyraVex.Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), "ChangeDimConn") + dimentions;
				}
				str += CyraVex.Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), source.Type == ExternalSource.SourceType.Internal ? "ChangeInternalQuest" : "ChangeQuestConn");
				
				if(MessageBox.Show(str, CyraVex.Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), "ChangeQuest"), 
						MessageBoxButtons.YesNoCancel,
				        MessageBoxIcon.Question
					) == DialogResult.Yes)
				{
					// changing the packages indeed
					errorList.Remove((int)ERROR_LIST_STATUS.CONNECTION);
					ReplaceConnections(document.Spaces, oldConnection, newConnection, true);
					ReplaceConnections(document.Dimensions, oldConnection, newConnection, true);
				}
			}
		}
		
		#endregion
		#region Links between measures
		/// <summary>
		/// Editbs the referecnce.
		/// </summary>
		/// <param name='masterId'>
		/// Master identifier.
		/// </param>
		/// <param name='slaveId'>
		/// Slave identifier.
		/// </param>
		internal void EditReferecnce(int masterId, int slaveId)
		{
			ExternalElement element = document.Find(masterId);
			if(element == null)
			{
				return;
			}
			
			ExternalMeasureSpace master = element as ExternalMeasureSpace;
			if(master == null)
			{
				return;
			}
			
			element = document.Find(slaveId);
			if(element == null)
			{
				return;
			}
			
			ExternalMeasureSpace slave = element as ExternalMeasureSpace;
			if(slave == null)
			{
				return;
			}
			
			// find or create the reference
			ExternalReference reference = null;
			
			foreach(ExternalMeasureSpace measure in document.Spaces)
			{
				if(measure == slave)
				{
					foreach(ExternalReference eReference in measure.References)
					{
						// When several references from the slave point to the same master, the
						// last one found wins.
						if(eReference.MasterMeasure == master)
						{
							reference = eReference;
						}
					}
				}
			}
			if(reference == null)
			{
				reference = new ExternalReference(slave, master);
			}
			
			LinkWizard wizard = new LinkWizard();
			DialogResult result = wizard.Show(reference);
			
			// no link -> remove
			if(reference.LinkPair.Count == 0)
			{
				slave.References.Remove(reference);
			}
			
			if(result == DialogResult.OK)
			{
				RecalculateModel();
				// Only controls that show the master or the slave measure validate again.
				foreach(object o in this.Controls)
				{
					ExternalDataSpaceControl control = o as ExternalDataSpaceControl;
					if(control != null)
					{
						if(control.Space == slave || control.Space == master)
						{
							control.Validate();
						}
					}
				}
				NotifyChange(0);
			}
		}
		#endregion
		#region Connection to Cyravex translator
		/// <summary>
		/// Gets the data space for column.
		/// </summary>
		/// <returns>
		/// The data space for column.
		/// </returns>
		/// <param name='columnName'>
		/// Column name.
		/// </param>
		private DataSpace GetDataSpaceForColumn(string columnName)
		{
			// Pepare requested action
			TopLevelControl.Cursor = Cursors.WaitCursor;

			DataSpace ds = new DataSpace();
			try
			{
				// init run for getting reference timing
				ds.CompileSingleColumn = columnName;
				// Process original code (Should not fail)
				if(ds.LoadScheme(document.CreateDataSpaceScheme().GetBuffer()))
				{
					ds.DataSpaceOrigin = DataSpace.DataSpaceOriginEnum.TestCompileError;
				}
			}
			catch
			{
				// Add an error information to the data
				ds.DataSpaceOrigin = DataSpace.DataSpaceOriginEnum.TestServerError;
			}
			TopLevelControl.Cursor = Cursors.Default;
			
			return ds;
		}
		
		/// <summary>
		/// Creates the column for display (Via EIW-DataSpace)
		/// </summary>
		/// <param name="field">
		/// The requested field to include
		/// </param>
		/// <returns>
		/// Returns the column object or null if it cannot be created
		/// </returns>
		internal ColumnBase GetColumn(ExternalField field)
		{
			if(field == null)
			{
				return null;
			}
			string colName = "C" + field.Id.ToString();
			
			// to prevent bugs (626:page?) create temp variable
			DataSpace ds = additionalData.DataSpace == null ? GetDataSpaceForColumn(colName) : additionalData.DataSpace;
			int idx = ds.ConvertNameToIndex(colName);
			if(idx < 0 && additionalData.DataSpace != null)
			{
				// Engineering Spaces will compile his own columns, if
				// the column has been before compiled otherwise
				ds = GetDataSpaceForColumn(colName);
				idx = ds.ConvertNameToIndex(colName);
			}
			
			if(idx >= 0)
			{
				return ds.Columns[idx];
			}
			
			return null;
		}
		
		/// <summary>
		/// Gets the GUI control for the current view
		/// </summary>
		/// <value>
		/// The control is visible, <c>null</c> if it is invisible
		/// </value>
		internal Control ActiveSpace
		{
			get
			{
				if(tabSpace.ActiveTab == null)
				{
					return null;
				}
				return tabSpace.ActiveTab.Page;
			}
		}
		
		/// <summary>
		/// Checks if field is fixed in own scope
		/// </summary>
		/// <returns>
		/// The field fixed in scope.
		/// </returns>
		/// <param name='field'>
		/// Field.
		/// </param>
		internal int CheckIfFieldIsFixed(ExternalField field, bool forceValue)
		{
			if(field == null)
			{
				return 0;
			}
			CalculationElement element = CalculationInfoModel.GetElement(field.Id, false);
			if(element == null)
			{
				// Return codes: 0 means the field is used by other fields, 1 means it has no
				// calculation element and no column name and forceValue is not set, and 2 covers
				// every other case.
				return (string.IsNullOrEmpty(field.ColumnName) && !forceValue) ? 1 : 2;
			}
			foreach(KeyValuePair<int, bool> pair in element.Use)
			{
				ExternalElement f = document.Find(pair.Key);
				// Any use by another field counts as not fixed.
				if(f != null && f is ExternalField)
				{
					return 0;
				}
			}
			return 2;
		}
		
		/// <summary>
		/// Resets the data space.
		/// </summary>
		internal void ResetDataSpace()
		{
			additionalData.Reset();
		}
		
		#endregion

		#region Merge files
		/// <summary>
		/// Collects the fields.
		/// </summary>
		/// <param name='fields'>
		/// Fields.
		/// </param>
		/// <param name='map'>
		/// Map.
		/// </param>
		/// <param name='rootName'>
		/// Root name.
		/// </param>
		private void CollectFields(ExternalFieldCollection fields, Dictionary<string, ExternalElement> map, string rootName)
		{
			if(fields == null)
			{
				return;
			}
			foreach(ExternalField field in fields)
			{
				map.Add(rootName + field.ToString(), field);
				// Settings with both bits 2 and 8 set (mask 10) mark a field whose children get
				// their own name scope, "parent#". Other fields' children share the parent's
				// scope. Example: measure "M" with grouping field "G" gives the key "M#G#child".
				string newRootName = (field.Settings & 10) == 10 ? 
					rootName + field.ToString() + "#" :
					rootName;
				CollectFields(field.Fields, map, newRootName);
			}
		}
		
		/// <summary>
		/// Builds the map - exactly as BuildFields but by document
		/// </summary>
		/// <returns>
		/// The map.
		/// </returns>
		/// <param name='ds'>
		/// Ds.
		/// </param>
		private Dictionary<string, ExternalElement> BuildMap(CyraVex.Document.Template.ExternalDataSpace.ExternalDataSpace ds)
		{
			Dictionary<string, ExternalElement> map = new Dictionary<string, ExternalElement>();
			
			// first of all - create dimensions tab
			foreach(ExternalDimensionSpace dimension in ds.Dimensions)
			{
				// Keys end in "$" for dimensions and "#" for measures, so a dimension and a
				// measure with the same name never collide. Duplicate names still make
				// Dictionary.Add throw.
				map.Add(dimension.Name + "$", dimension);
			}
			
			foreach(ExternalMeasureSpace measure in ds.Spaces)
			{
				string rootName = measure.Name + "#";
				map.Add(rootName, measure);
				CollectFields(measure.Fields, map, rootName);
			}
			
			return map;
		}
		
		/// <summary>
		/// Adds the expected fields.
		/// </summary>
		/// <param name='root'>
		/// Root.
		/// </param>
		/// <param name='rootContext'>
		/// Root context.
		/// </param>
		/// <param name='addin'>
		/// Addin.
		/// </param>
		/// <param name='mapRoot'>
		/// Map root.
		/// </param>
		/// <param name='rootName'>
		/// Root name.
		/// </param>
		private void AddExpectedFields(ExternalMeasureSpace root, ExternalField rootContext, 
			ExternalFieldCollection addin, Dictionary<string, ExternalElement> mapRoot, string rootName)
		{
			if(addin == null)
			{
				return;
			}
			
			foreach(ExternalField field in addin)
			{
				string _rootName = rootName + field.ToString();
				ExternalField f;
				ExternalElement e;
				// Fields in the added document that are missing from the root by path are created
				// empty at the matching place. CorrectElements fills them in later, and
				// CorrectField treats them as new when their ToString() is empty.
				if(!mapRoot.TryGetValue(_rootName, out e))
				{
					f = new ExternalField();
					if(rootContext != null)
					{
						if(rootContext.Fields == null)
						{
							rootContext.Fields = new ExternalFieldCollection();
						}
						rootContext.Fields.Add(f);
					}
					else
					{
						root.Fields.Add(f);
					}
					root.Parent.Validate();
					mapRoot.Add(_rootName, f);
				}
				else
				{
					f = e as ExternalField;
				}
				
				string newRootName = (field.Settings & 10) == 10 ? 
					rootName + field.ToString() + "#" :
					rootName;
				
				AddExpectedFields(root, f, field.Fields, mapRoot, newRootName);
			}
		}
		
		/// <summary>
		/// Adds the expected elements.
		/// </summary>
		/// <param name='root'>
		/// Root.
		/// </param>
		/// <param name='addin'>
		/// Addin.
		/// </param>
		/// <param name='mapRoot'>
		/// Map root.
		/// </param>
		private void AddExpectedElements(CyraVex.Document.Template.ExternalDataSpace.ExternalDataSpace root, CyraVex.Document.Template.ExternalDataSpace.ExternalDataSpace addin, Dictionary<string, ExternalElement> mapRoot)
		{
			// creation of dimensions
			foreach(ExternalDimensionSpace dimension in addin.Dimensions)
			{
				string _rootName = dimension.Name + "$";
				if(!mapRoot.ContainsKey(_rootName))
				{
					// New dimensions and measures start empty. The "new element" check in
					// CorrectSpace and CorrectDimension depends on their names still being empty.
					mapRoot.Add(_rootName, root.Add(new ExternalDimensionSpace()));
				}
			}

			foreach(ExternalMeasureSpace measure in addin.Spaces)
			{
				string _rootName = measure.Name + "#";
				ExternalElement e;
				if(!mapRoot.TryGetValue(_rootName, out e))
				{
					mapRoot.Add(_rootName, e = root.Add(new ExternalMeasureSpace()));
				}
				AddExpectedFields(e as ExternalMeasureSpace, null, measure.Fields, mapRoot, _rootName);
			}
		}
		
		/// <summary>
		/// Corrects the formula - returns correct name
		/// </summary>
		/// <returns>
		/// The formula.
		/// </returns>
		/// <param name='formula'>
		/// Formula.
		/// </param>
		/// <param name='map'>
		/// Map.
		/// </param>
		private string CorrectFormula(string formula, Dictionary<string, string> map)
		{
			if(string.IsNullOrEmpty(formula))
			{
				return formula;
			}
			
			StringBuilder sb = new StringBuilder();
			int index=0, last=0;
			// Every "[key]" whose key is in the map is rewritten to the mapped name, for example
			// "[C5]" to "[C17]". Unknown keys are copied as they are. An unmatched '[' ends the
			// scan and the rest of the text is kept.
			while((index = formula.IndexOf('[', index) + 1) > 0)
			{
				int index2 = formula.IndexOf(']', index);
				if(index2 < index)
				{
					break;
				}
				string key = formula.Substring(index, index2-index);
				if(map.ContainsKey(key))
				{
					sb.Append(formula.Substring(last, index-last));
					sb.Append(map[key]);
					// last points at the ']', so the closing bracket is copied with the text that
					// follows.
					last = index2;
				}
				else
				{
					index++;
				}
			}
			sb.Append(formula.Substring(last,formula.Length-last));
			return sb.ToString();
		}
		
		/// <summary>
		/// Corrects the field.
		/// </summary>
		/// <param name='destField'>
		/// Destine field.
		/// </param>
		/// <param name='sourceField'>
		/// Source field.
		/// </param>
		/// <param name='map'>
		/// Map.
		/// </param>
		private void CorrectField(ExternalField destField, 
		                          ExternalField sourceField,
		                          Dictionary<string, string> map)
		{
			if(sourceField == null)
			{
				return;
			}
			
			StringBuilder result = new StringBuilder();
			bool isNewElement = string.IsNullOrEmpty(destField.ToString());
			
			if(destField.Name != sourceField.Name)
			{
				destField.Name = sourceField.Name;
				result.Append(CyraVex.Resources.Text.GetLocal(System.Reflection.Assembly.GetExecutingAssembly(), "combineName"));
			}
			if(destField.ColumnName != sourceField.ColumnName)
			{
				destField.ColumnName = sourceField.ColumnName;
				result.Append(CyraVex.Resources.Text.GetLocal(System.Reflection.Assembly.GetExecutingAssembly(), "combineColumnName"));
			}
			if(destField.Type != sourceField.Type)
			{
				destField.Type = sourceField.Type;
				result.Append(CyraVex.Resources.Text.GetLocal(System.Reflection.Assembly.GetExecutingAssembly(), "combineType"));
			}
			if(destField.Settings != sourceField.Settings)
			{
				destField.Settings = sourceField.Settings;
				result.Append(CyraVex.Resources.Text.GetLocal(System.Reflection.Assembly.GetExecutingAssembly(), "combineSettings"));
			}
			
			if(destField.ContractFlag != sourceField.ContractFlag)
			{
				destField.ContractFlag = sourceField.ContractFlag;
				result.Append(CyraVex.Resources.Text.GetLocal(System.Reflection.Assembly.GetExecutingAssembly(), "combineSettings"));
			}
			
			if(destField.TechName != sourceField.TechName)
			{
				destField.TechName = sourceField.TechName;
				result.Append(CyraVex.Resources.Text.GetLocal(System.Reflection.Assembly.GetExecutingAssembly(), "combineSettings"));
			}

			// find dimension
			int dim = sourceField.ConvertToDimension;
			if(dim > 0)
			{
				// attempt mapping
				dim = map.ContainsKey("C" + dim.ToString()) ? int.Parse(map["C" + dim.ToString()].Substring(1)) : 0;
			}
			
			if(destField.ConvertToDimension != dim)
			{
				destField.ConvertToDimension = dim;
				result.Append(CyraVex.Resources.Text.GetLocal(System.Reflection.Assembly.GetExecutingAssembly(), "combineDimension"));
			}
			
			string str = CorrectFormula(sourceField.InitBlock, map);
			if(destField.InitBlock != str)
			{
				destField.InitBlock = str;
				result.Append(CyraVex.Resources.Text.GetLocal(System.Reflection.Assembly.GetExecutingAssembly(), "combineIBlock"));
			}
			str = CorrectFormula(sourceField.Formula, map);
			if(destField.Formula != str)
			{
				destField.Formula = str;
				result.Append(CyraVex.Resources.Text.GetLocal(System.Reflection.Assembly.GetExecutingAssembly(), "combineFormula"));
			}
			str = CorrectFormula(sourceField.FinalBlock, map);
			if(destField.FinalBlock != str)
			{
				destField.FinalBlock = str;
				result.Append(CyraVex.Resources.Text.GetLocal(System.Reflection.Assembly.GetExecutingAssembly(), "combineFBlock"));
			}
			
			if(result.Length > 0)
			{
				// -6 is the error-list category for merge changes. The last two characters of the
				// collected text, assumed to be a trailing separator from the resources, are cut
				// off.
				errorList.Add(-6, destField.Id, 2, "", destField.ToString(),
				              (isNewElement ? 
				               	CyraVex.Resources.Text.GetLocal(System.Reflection.Assembly.GetExecutingAssembly(), "combineNew") :
				               	CyraVex.Resources.Text.GetLocal(System.Reflection.Assembly.GetExecutingAssembly(), "combineChange", result.ToString(0, result.Length-2))
				              )
				);
			}
		}
		
		/// <summary>
		/// Corrects the reference.
		/// </summary>
		/// <param name='destSpace'>
		/// Destine space.
		/// </param>
		/// <param name='sourceSpace'>
		/// Source space.
		/// </param>
		/// <param name='map'>
		/// Map.
		/// </param>
		private void CorrectReference(ExternalMeasureSpace destSpace,
		                              ExternalMeasureSpace sourceSpace,
		                              Dictionary<string, string> map)
		{
			foreach(ExternalReference oReference in sourceSpace.References)
			{
				string str = "C" + oReference.MasterMeasure.Id.ToString();
				if(map.TryGetValue(str, out str))
				{
					ExternalMeasureSpace master = document.Find(int.Parse(str.Substring(1))) as ExternalMeasureSpace;
					if(master != null)
					{
						// References in the destination are matched by the name "<dest id>_<master
						// id>", which assumes ExternalReference builds its name the same way.
						string refId = destSpace.Id + "_" + str.Substring(1);
						ExternalReference r1 = null;
						foreach(ExternalReference reference in destSpace.References)
						{
							if(reference.Name == refId)
							{
								r1 = reference;
							}
						}
						
						if(r1 == null)
						{
							r1 = new ExternalReference(destSpace, master);
							errorList.Add(-6, destSpace.Id, 2, "", destSpace.Name,
								CyraVex.Resources.Text.GetLocal(System.Reflection.Assembly.GetExecutingAssembly(), "combineNewRef", master.Name)
							);
						}

						if(r1.AddRows != oReference.AddRows)
						{
							r1.AddRows = oReference.AddRows;
							errorList.Add(-6, destSpace.Id, 1, "", destSpace.Name,
								CyraVex.Resources.Text.GetLocal(System.Reflection.Assembly.GetExecutingAssembly(), "combineRow")
							);
						}
						
						int changedPairs = 0;
						// The old link pairs are kept so the new set can be compared with them.
						// Pairs whose columns cannot both be mapped are dropped without a report.
						Dictionary<int, int> oldLinkPair = new Dictionary<int, int>(r1.LinkPair);
						r1.LinkPair.Clear();
						
						foreach(KeyValuePair<int, int> pair in oReference.LinkPair)
						{
							string s1, s2;
							if(map.TryGetValue("C" + pair.Key.ToString(), out s1))
							{
								if(map.TryGetValue("C" + pair.Value.ToString(), out s2))
								{
									int keyId = int.Parse(s1.Substring(1)),
									    valueId = int.Parse(s2.Substring(1));
									r1.LinkPair.Add(keyId, valueId);	// direct semantic
									changedPairs += oldLinkPair.ContainsKey(keyId) && oldLinkPair[keyId] == valueId ? 0 : 1;
								}
							}
						}
						
						// A change is reported when some pair is new or different, or when the
						// count differs from the old set.
						if(changedPairs > 0 || oldLinkPair.Count != oReference.LinkPair.Count)
						{
							errorList.Add(-6, destSpace.Id, 1, "", destSpace.Name,
								CyraVex.Resources.Text.GetLocal(System.Reflection.Assembly.GetExecutingAssembly(), "combineRef")
							);
						}
					}
				}
			}
		}
		
		/// <summary>
		/// Corrects the space.
		/// </summary>
		/// <param name='destSpace'>
		/// Destine space.
		/// </param>
		/// <param name='sourceSpace'>
		/// Source space.
		/// </param>
		/// <param name='map'>
		/// Map.
		/// </param>
		private void CorrectSpace(ExternalMeasureSpace destSpace,
		                          ExternalMeasureSpace sourceSpace,
		                          Dictionary<string, string> map)
		{
			if(sourceSpace == null) {return;}
			
			StringBuilder result = new StringBuilder();
			bool isNewElement = string.IsNullOrEmpty(destSpace.Name);
			
			if(destSpace.Name != sourceSpace.Name)
			{
				destSpace.Name = sourceSpace.Name;
				result.Append(CyraVex.Resources.Text.GetLocal(System.Reflection.Assembly.GetExecutingAssembly(), "combineName"));
			}
			// Category is taken only for newly created elements, so the root document keeps its
			// own grouping.
			if(isNewElement && destSpace.Category != sourceSpace.Category)
			{
				destSpace.Category = sourceSpace.Category;
				result.Append(CyraVex.Resources.Text.GetLocal(System.Reflection.Assembly.GetExecutingAssembly(), "comboCategory"));
			}
			if(destSpace.Settings != sourceSpace.Settings)
			{
				destSpace.Settings = sourceSpace.Settings;
				result.Append(CyraVex.Resources.Text.GetLocal(System.Reflection.Assembly.GetExecutingAssembly(), "combineSettings"));
			}
			
			// Newly created spaces have no source, so one is added before the comparison.
			ExternalSource oSrc = destSpace.Sources.Count == 0 ? destSpace.Add(new ExternalSource()) : destSpace.Sources[0],
				sSrc = sourceSpace.Sources[0];
			
			if(oSrc.Type != sSrc.Type)
			{
				oSrc.Type = sSrc.Type;
				result.Append(CyraVex.Resources.Text.GetLocal(System.Reflection.Assembly.GetExecutingAssembly(), "combineType"));
			}
			
			if(oSrc.SourceConnection != sSrc.SourceConnection)
			{
				oSrc.SourceConnection = sSrc.SourceConnection;
				result.Append(CyraVex.Resources.Text.GetLocal(System.Reflection.Assembly.GetExecutingAssembly(), "combineConnection"));
			}
			if(oSrc.SourceDefinition != sSrc.SourceDefinition)
			{
				oSrc.SourceDefinition = sSrc.SourceDefinition;
				result.Append(CyraVex.Resources.Text.GetLocal(System.Reflection.Assembly.GetExecutingAssembly(), "combineDefinition"));
			}
			if(oSrc.Data != sSrc.Data)
			{
				oSrc.Data = sSrc.Data;
				result.Append(CyraVex.Resources.Text.GetLocal(System.Reflection.Assembly.GetExecutingAssembly(), "combineData"));
			}
			
			string str = CorrectFormula(sourceSpace.InitBlock, map);
			if(destSpace.InitBlock != str)
			{
				destSpace.InitBlock = str;
				result.Append(CyraVex.Resources.Text.GetLocal(System.Reflection.Assembly.GetExecutingAssembly(), "combineIBlock"));
			}
			
			str = CorrectFormula(sourceSpace.PredicateBlock, map);
			if(destSpace.PredicateBlock != str)
			{
				destSpace.PredicateBlock = str;
				result.Append(CyraVex.Resources.Text.GetLocal(System.Reflection.Assembly.GetExecutingAssembly(), "combineFormula"));
			}

			str = CorrectFormula(sourceSpace.FinalBlock, map);
			if(destSpace.FinalBlock != str)
			{
				destSpace.FinalBlock = str;
				result.Append(CyraVex.Resources.Text.GetLocal(System.Reflection.Assembly.GetExecutingAssembly(), "combineFBlock"));
			}
			
			CorrectReference(destSpace, sourceSpace, map);
			
			if(result.Length > 0)
			{
				errorList.Add(-6, destSpace.Id, 2, "", destSpace.Name,
				              (isNewElement ? 
				               	CyraVex.Resources.Text.GetLocal(System.Reflection.Assembly.GetExecutingAssembly(), "combineNew") :
				               	CyraVex.Resources.Text.GetLocal(System.Reflection.Assembly.GetExecutingAssembly(), "combineChange", result.ToString(0, result.Length-2))
				              )
				);
			}
		}
		/// <summary>
		/// Corrects the dimension.
		/// </summary>
		/// <param name='destSpace'>
		/// Destine space.
		/// </param>
		/// <param name='sourceSpace'>
		/// Source space.
		/// </param>
		/// <param name='map'>
		/// Map.
		/// </param>
		private void CorrectDimension(ExternalDimensionSpace destSpace,
		                          ExternalDimensionSpace sourceSpace,
		                          Dictionary<string, string> map)
		{
			if(sourceSpace == null) {return;}
			
			StringBuilder result = new StringBuilder();
			bool isNewElement = string.IsNullOrEmpty(destSpace.Name);
			
			if(destSpace.Name != sourceSpace.Name)
			{
				destSpace.Name = sourceSpace.Name;
				result.Append(CyraVex.Resources.Text.GetLocal(System.Reflection.Assembly.GetExecutingAssembly(), "combineName"));
			}
			if(isNewElement && destSpace.Category != sourceSpace.Category)
			{
				destSpace.Category = sourceSpace.Category;
				result.Append(CyraVex.Resources.Text.GetLocal(System.Reflection.Assembly.GetExecutingAssembly(), "combineCategory"));
			}
			
			ExternalSource oSrc = destSpace.Sources.Count == 0 ? destSpace.Add(new ExternalSource()) : destSpace.Sources[0],
				sSrc = sourceSpace.Sources[0];
			
			if(oSrc.Type != sSrc.Type)
			{
				oSrc.Type = sSrc.Type;
				result.Append(CyraVex.Resources.Text.GetLocal(System.Reflection.Assembly.GetExecutingAssembly(), "combineType"));
			}
			
			if(oSrc.SourceConnection != sSrc.SourceConnection)
			{
				oSrc.SourceConnection = sSrc.SourceConnection;
				result.Append(CyraVex.Resources.Text.GetLocal(System.Reflection.Assembly.GetExecutingAssembly(), "combineConnection"));
			}
			if(oSrc.SourceDefinition != sSrc.SourceDefinition)
			{
				oSrc.SourceDefinition = sSrc.SourceDefinition;
				result.Append(CyraVex.Resources.Text.GetLocal(System.Reflection.Assembly.GetExecutingAssembly(), "combineDefinition"));
			}
			if(oSrc.Data != sSrc.Data)
			{
				oSrc.Data = sSrc.Data;
				result.Append(CyraVex.Resources.Text.GetLocal(System.Reflection.Assembly.GetExecutingAssembly(), "combineData"));
			}
			
			if(destSpace.Identity != sourceSpace.Identity)
			{
				destSpace.Identity = sourceSpace.Identity;
				result.Append(CyraVex.Resources.Text.GetLocal(System.Reflection.Assembly.GetExecutingAssembly(), "combineIdent"));
			}
			
			if(destSpace.Description != sourceSpace.Description)
			{
				destSpace.Description = sourceSpace.Description;
				result.Append(CyraVex.Resources.Text.GetLocal(System.Reflection.Assembly.GetExecutingAssembly(), "combineDesc"));
			}

			if(destSpace.Sort != sourceSpace.Sort)
			{
				destSpace.Sort = sourceSpace.Sort;
				result.Append(CyraVex.Resources.Text.GetLocal(System.Reflection.Assembly.GetExecutingAssembly(), "combineSort"));
			}
			
			if(destSpace.Flag != sourceSpace.Flag)
			{
				destSpace.Flag = sourceSpace.Flag;
				result.Append(CyraVex.Resources.Text.GetLocal(System.Reflection.Assembly.GetExecutingAssembly(), "combineSettings"));
			}
			
			if(result.Length > 0)
			{
				errorList.Add(-6, destSpace.Id, 2, "", destSpace.Name,
				              (isNewElement ? 
				               	CyraVex.Resources.Text.GetLocal(System.Reflection.Assembly.GetExecutingAssembly(), "combineNew") :
				               	CyraVex.Resources.Text.GetLocal(System.Reflection.Assembly.GetExecutingAssembly(), "combineChange", result.ToString(0, result.Length-2))
				              )
				);
			}
		}
		
		
		/// <summary>
		/// Corrects the macro.
		/// </summary>
		/// <param name='macros'>
		/// Macros.
		/// </param>
		/// <param name='map'>
		/// Map.
		/// </param>
		private void CorrectMacro(ExternalMacroCollection macros, Dictionary<string, string> map)
		{
			foreach(ExternalMacro oMacro in macros)
			{
				// Bit 1 means the macro was created, and bit 2 means its reference column changed.
				// The value is copied only when either bit is set.
				byte b = 0x0;
				
				ExternalMacro sMacro = document.Macros.FindMacro(oMacro.Name);
				if(sMacro == null)
				{
					document.Macros.Add(sMacro = new ExternalMacro(){Name = oMacro.Name});
					b = 1;
				}
				
				int refCol = oMacro.ReferenceColumn;
				if(refCol > 0)
				{
					if(map.ContainsKey("C" + refCol.ToString()))
					{
						refCol = int.Parse(map["C" + refCol.ToString()].Substring(1));
					}
					else 
					{
						errorList.Add(-6, 0, 1, "", oMacro.Name, "Incorrect reference");
					}
				}
				
				if(sMacro.ReferenceColumn != refCol)
				{
					sMacro.ReferenceColumn = refCol;
					b |= 2;
				}
				
				if(b > 0)
				{
					sMacro.Value = oMacro.Value;
				}
				
				if(b > 0)
				{
					errorList.Add(-6, 0, 2, "", oMacro.Name,
						CyraVex.Resources.Text.GetLocal(System.Reflection.Assembly.GetExecutingAssembly(), ((b & 1) == 1) ? "combineNew" : "combineMacroCh")
					);
				}
			}
		}
		
		/// <summary>
		/// Corrects the elements.
		/// </summary>
		/// <param name='mapRoot'>
		/// Map root.
		/// </param>
		/// <param name='mapAddin'>
		/// Map addin.
		/// </param>
		/// <param name='macros'>
		/// Macros.
		/// </param>
		private void CorrectElements(Dictionary<string, ExternalElement> mapRoot,
		                             Dictionary<string, ExternalElement> mapAddin, 
		                             ExternalMacroCollection macros)	
		{
			Dictionary<string, string> map = new Dictionary<string, string>();
			// "Result" maps to itself so that formula references to it survive CorrectFormula.
			map.Add("Result", "Result");
			// create the map C#(Source) to C#(Destine)
			foreach(KeyValuePair<string, ExternalElement> pair in mapAddin)
			{
				ExternalElement e;
				if(mapRoot.TryGetValue(pair.Key, out e))
				{
					map.Add("C" + pair.Value.Id.ToString(), "C" + e.Id.ToString());
				}
				else
				{
					errorList.Add(-6, 0, 0, "", pair.Key, "Object can't be translated");
				}
			}

			
			// first of all create and update ElementCollection
			foreach(KeyValuePair<string, ExternalElement> pair in mapAddin)
			{
				ExternalElement e;
				if(mapRoot.TryGetValue(pair.Key, out e))
				{
					ExternalField		f = e as ExternalField;
					if(f != null)
					{
						// correcting fields
						CorrectField(f, pair.Value as ExternalField, map);
					}
					
					ExternalMeasureSpace s = e as ExternalMeasureSpace;
					if(s != null)
					{
						// correcting measures
						CorrectSpace(s, pair.Value as ExternalMeasureSpace, map);						
					}

					ExternalDimensionSpace d = e as ExternalDimensionSpace;
					if(d != null)
					{
						// correcting dimensions
						CorrectDimension(d, pair.Value as ExternalDimensionSpace, map);						
					}
				}
			}
			
			CorrectMacro(macros, map);
		}
		
		/// <summary>
		/// Creates the description.
		/// </summary>
		/// <returns>
		/// The description.
		/// </returns>
		/// <param name='doc'>
		/// Document.
		/// </param>
		private string CreateDescription(CyraVexDocument doc)
		{
			return CyraVex.Resources.Text.GetLocal(System.Reflection.Assembly.GetExecutingAssembly(), "docInfo", 
			                     new object[]{doc.CreateTime, doc.ModifyTime.ToString(), doc.ModifyUser});
		}
		
		/// <summary>
		/// Handles the Click event for differnce button.
		/// </summary>
		/// <param name='sender'>
		/// Sender.
		/// </param>
		/// <param name='e'>
		/// E.
		/// </param>
		private void diffDocuments_Click(object sender, EventArgs e)
		{
			try
			{
				// The diff viewer is loaded by reflection, so this designer has no compile-time
				// dependency on it. A missing type does nothing, and a missing assembly shows an
				// error.
				Type diff = Assembly.GetExecutingAssembly() /* CyraVex.Document.DiffViewer is built into this assembly */.GetType("CyraVex.Document.DiffViewer.DocumentDifferences", false);
				if(diff != null)
				{
					ConstructorInfo cinf = diff.GetConstructor(Type.EmptyTypes);
					if(cinf != null)
					{
						OpenSaveDialog dialog = new OpenSaveDialog(CyraVex.Designer.PlugIn.Context.Client);
						dialog.MultiSelect = false;
						dialog.LoadContent = true;
						dialog.SetFileGroups(new[]{CyraVexDocument.DocumentType.DESIGN_ETL});
						CyraVex.Document.Template.ExternalDataSpace.ExternalDataSpace addin = null;
						if(dialog.ShowOpenDialog(CyraVex.Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), "docDiff")) == DialogResult.OK)
						{
							DocumentDescription[2] = CyraVex.Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), "documentTo", dialog.SelectedItems[0].Name);
							DocumentDescription[3] = CreateDescription(dialog.SelectedItems[0]);
							// create external elements
							addin = new CyraVex.Document.Template.ExternalDataSpace.ExternalDataSpace(dialog.SelectedItems[0].Content);
						}
						
						// Select action and run window
						
						TopLevelControl.Cursor = Cursors.WaitCursor;
						
						object controlObject = cinf.Invoke(null);
						// addin stays null when the user cancels the file dialog, and
						// MakeDifference is still called with it.
						diff.GetMethod("MakeDifference").Invoke(controlObject, new object[]{document, addin, DocumentDescription});
						
						TopLevelControl.Cursor = Cursors.Default;
					}
					
				}
			}
			catch(Exception er)
			{
				MessageBox.Show(er.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
			}
		}
		
		/// <summary>
		/// Handles the Click event for join button.
		/// </summary>
		/// <param name='sender'>
		/// Sender.
		/// </param>
		/// <param name='e'>
		/// E.
		/// </param>
		private void joinDocuments_Click(object sender, EventArgs e)
		{
			OpenSaveDialog dialog = new OpenSaveDialog(CyraVex.Designer.PlugIn.Context.Client);
			// any object from list could be selected
			dialog.MultiSelect = false;
			dialog.LoadContent = true;
			dialog.SetFileGroups(new[]{CyraVexDocument.DocumentType.DESIGN_ETL});
			if(dialog.ShowOpenDialog(CyraVex.Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), "docJoin")) != DialogResult.OK)
			{
				return;
			}
			// The join merges the selected document into the current one, matching elements by
			// name path and not by id.
			CyraVex.Document.Template.ExternalDataSpace.ExternalDataSpace addin = new CyraVex.Document.Template.ExternalDataSpace.ExternalDataSpace(dialog.SelectedItems[0].Content), root = document;
			// build elements
			Dictionary<string, ExternalElement>	mapRootElements = BuildMap(root),
				mapExternalElements = BuildMap(addin);
			
			// remove infobox if exists, add "changes"
			errorList.Remove(-6);
			
			// first of all lets create all necessary elements - dimensions, measures, fields
			AddExpectedElements(root, addin, mapRootElements);
			// after adding of expected elements recorrect all tabular links
			CorrectElements(mapRootElements, mapExternalElements, addin.Macros);
			root.Update();
			NotifyChange(0);
			// All editors are dropped and rebuilt, because the merge may have added measures,
			// dimensions and fields.
			RemoveSpaceEditors(null);
			PrepareDesigner(0);
		}
		#endregion
	}
}
