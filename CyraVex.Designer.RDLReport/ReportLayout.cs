/*
 * Hosts the RDL report designer surface: it owns a ReportDocumentLayout, shows it as one root
 * ReportElement with child elements, and builds a toolbar of data, preview and text-style
 * commands. The constructor registers type editors, creates the document, runs Init to add the
 * root element and then builds the strip. Open and Create load or start a document and reset the
 * undo history. Every edit path ends in SetStreamChanged, which serializes the document and adds a
 * snapshot to UndoList only when the bytes differ. Undo and Redo deserialize a snapshot and
 * rebuild the element tree with the add/remove handlers detached, so the rebuild does not write
 * back into the document.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Reflection;
using System.Windows.Forms;
using System.Security.Principal;
using System.IO;
using System.ComponentModel;
using CyraVex.Data.Context.Selection;
using CyraVex.Designer.Controls.Layout;
using CyraVex.Designer.Controls.Unit;
using CyraVex.Designer.RDLReport.Element;
using CyraVex.Designer.RDLReportLayout;
using CyraVex.Designer.Shared.Layout;
using CyraVex.DataEngine;

namespace CyraVex.Designer.RDLReport
{
	/// <summary>
	/// Layout for RDL Report Designer.
	/// Contains report document root and void for showing report.
	/// </summary>
	public class ReportLayout : CustomLayoutBase
	{
		/// <summary>
		/// Data-selection picker. SetDocumentToDataSelection shows it, together with
		/// layoutSeparator and the language button, only when the document's data space exists and
		/// is not itself a DataSelection.
		/// </summary>
		private ToolStripDataSelectionsItem layoutData;
		/// <summary>
		/// Separator placed just before layoutData; it is always shown or hidden together with it.
		/// </summary>
		private ToolStripSeparator layoutSeparator;
		private ToolStripButton btnLoadData;
		private ToolStripButton btnPreview;
		private ToolStripButton btnText;
		private ToolStripButton btnAlignLeft;
		private ToolStripButton btnAlignCenter;
		private ToolStripButton btnAlignRight;
		private ToolStripButton btnBold;
		private ToolStripButton btnItalic;
		private ToolStripButton btnUnderline;
		private ToolStripButton btnLineThrough;
		private ToolStripButton btnTextBackground;
		private ToolStripButton btnTextColor;

		private ToolStripButton openTemplate;
		private ToolStripMenuItem btnViewRDL;
		private ToolStripMenuItem btnChangeUnits;
		/// <summary>
		/// Font size and font name combos. UpdateButtonsFromElements writes their text under
		/// internalSetText so that their change handlers do not write the value back into the
		/// styles.
		/// </summary>
		private ToolStripComboBox cbFontSize;
		private ToolStripComboBox cbFontName;

		/// <summary>
		/// Index in UndoList of the snapshot that matches the current document. SetStreamChanged
		/// moves it to the last entry, Undo and Redo step it by one, and Open, Create and
		/// InternalSave reset it to 0.
		/// </summary>
		private int UndoPosition = 0;
		/// <summary>
		/// True only while UpdateButtonsFromElements copies the common style into the combos; the
		/// combo handlers skip all style writes while it is set.
		/// </summary>
		private bool internalSetText = false;
		/// <summary>
		/// Content language drop-down. Each item's Tag holds a Resources.Text.Languages value,
		/// which the handlers cast back to set the button image and document.DataLanguage.
		/// </summary>
		private ToolStripDropDownButton tsbtnContentLanguage;

		#region Layout Properties

		/// <summary>
		/// Active flag allows designer to connect and close buttons.
		/// </summary>
		public override bool Active
		{
			get
			{
				return this.active;
			}
			// Every set calls RegisterEditors when a property grid and document exist, whether the
			// layout is being activated or deactivated.
			set
			{
				this.active = value;

				if (this.PropertyGrid != null)
				{
					if (this.document != null)
						this.document.RegisterEditors();

					// The grid and language handlers are attached on activation and removed on
					// deactivation; removing with a new delegate of the same method removes a
					// matching earlier subscription.
					if (this.active)
					{
					  	this.PropertyGrid.PropertyValueChanged += new PropertyValueChangedEventHandler(PropertyGrid_PropertyValueChanged);
						this.PropertyGrid.ComboObjectChanged += new Controls.Property.SimplePropertyGrid.OnComboObjectChanged(this.PropertyGrid_ComboObjectChanged);

						if (this.tsbtnContentLanguage != null)
							this.tsbtnContentLanguage.DropDownItemClicked += new ToolStripItemClickedEventHandler(this.contentLanguage_DropDownItemClicked);

						// Brings the template box in line with the document's RDL version each
						// time the layout becomes active.
						this.UpdateBoxForVersion();
					}
					else
					{
						this.PropertyGrid.PropertyValueChanged -= new PropertyValueChangedEventHandler(PropertyGrid_PropertyValueChanged);
						this.PropertyGrid.ComboObjectChanged -= new Controls.Property.SimplePropertyGrid.OnComboObjectChanged(this.PropertyGrid_ComboObjectChanged);

						if (this.tsbtnContentLanguage != null)
							this.tsbtnContentLanguage.DropDownItemClicked -= new ToolStripItemClickedEventHandler(this.contentLanguage_DropDownItemClicked);
					}
				}
			}
		}

		private bool active;

		private CyraVex.Designer.PlugIn.ILoopBack loopBack;

		private ReportDocumentLayout document;

		/// <summary>
		/// Sets loopback for designer.
		/// </summary>
		public override CyraVex.Designer.PlugIn.ILoopBack LoopBack
		{
			get
			{
				return this.loopBack;
			}
			// Unsubscribes from the previous loopback before storing the new one, so a replaced
			// loopback no longer raises connection changes into this layout.
			set
			{
				if (this.loopBack != null)
					this.loopBack.OnConnectionStateChanged -= new CyraVex.Designer.PlugIn.ConnectionStateChanged(loopBack_OnConnectionStateChanged);

				this.loopBack = value;

				if (this.loopBack != null)
					this.loopBack.OnConnectionStateChanged += new CyraVex.Designer.PlugIn.ConnectionStateChanged(loopBack_OnConnectionStateChanged);
			}
		}

		/// <summary>
		/// Gets report document.
		/// </summary>
		public ReportDocumentLayout Document
		{
			get
			{
				return this.document;
			}
		}

		/// <summary>
		/// Surface snap draw sets default grid view style.
		/// This is for general, property will overide.
		/// </summary>
		public override bool SurfaceSnapDraw
		{
			get
			{
				return base.SurfaceSnapDraw;
			}
			// Routes through SetSurfaceSnapDraw, which writes the base property, then invalidates
			// so the grid is drawn or removed right away.
			set
			{
				this.SetSurfaceSnapDraw(value);
				this.Invalidate();
			}
		}

		/// <summary>
		/// Surface snap enable sets default grid view mode.
		/// This is for general, property will overide.
		/// </summary>
		public override bool SurfaceSnapEnabled
		{
			get
			{
				return base.SurfaceSnapEnabled;
			}
			// Unlike SurfaceSnapDraw, this setter does not invalidate, because snapping changes
			// behaviour but not the picture.
			set
			{
				this.SetSurfaceSnapEnabled(value);
			}
		}

		/// <summary>
		/// Undo list for designer.
		/// </summary>
		private List<System.IO.MemoryStream> UndoList = new List<System.IO.MemoryStream>();

		#endregion


		#region Layout Constructors

		/// <summary>
		/// Main constructor for RDL Report Layout.
		/// </summary>
		public ReportLayout()
		{
			// The executing assembly is the source of every icon and localized text looked up
			// below.
			System.Reflection.Assembly myAssembly = System.Reflection.Assembly.GetExecutingAssembly();

			// Converters and editors for the data-space and data-selection types go into shared
			// dictionaries; each Add is guarded by ContainsKey so that building a second layout
			// does not add the same key again.
			if (!CyraVex.Types.Attribute.SimpleDescriptor.ConverterDictionary.ContainsKey(typeof(CyraVex.Types.Objects.CyraVexDataSpace)))
				CyraVex.Types.Attribute.SimpleDescriptor.ConverterDictionary.Add(typeof(CyraVex.Types.Objects.CyraVexDataSpace), new CyraVex.Types.Design.Objects.CyraVexDataSpaceConverter());
			if (!CyraVex.Types.Attribute.SimpleDescriptor.EditorDictionary.ContainsKey(typeof(CyraVex.Types.Objects.CyraVexDataSpace)))
				CyraVex.Types.Attribute.SimpleDescriptor.EditorDictionary.Add(typeof(CyraVex.Types.Objects.CyraVexDataSpace), new CyraVex.Types.Design.Objects.CyraVexDataSpaceEditor());

			if (!CyraVex.Types.Attribute.SimpleDescriptor.ConverterDictionary.ContainsKey(typeof(CyraVex.Types.Data.DataSelection)))
				CyraVex.Types.Attribute.SimpleDescriptor.ConverterDictionary.Add(typeof(CyraVex.Types.Data.DataSelection), new CyraVex.Types.Design.Data.DataSelectionConverter());
			if (!CyraVex.Types.Attribute.SimpleDescriptor.EditorDictionary.ContainsKey(typeof(CyraVex.Types.Data.DataSelection)))
				CyraVex.Types.Attribute.SimpleDescriptor.EditorDictionary.Add(typeof(CyraVex.Types.Data.DataSelection), new CyraVex.Types.Design.Data.DataSelectionEditor());

			// These handlers keep the document model in step with the item list: additions go to
			// document.AddElement and removals to document.RemoveItem.
			this.OnElementAdded += new ElementAdded(ReportLayout_OnElementAdded);
			this.OnElementRemoved += new ElementRemoved(ReportLayout_OnElementRemoved);
			this.OnDrawBackground += new DrawBackground(ReportLayout_OnDrawBackground);

			// The document takes the current client from the plug-in context; later connection
			// changes replace it in loopBack_OnConnectionStateChanged.
			this.document = new ReportDocumentLayout(CyraVex.Designer.PlugIn.Context.Client);

			// Init needs the document, because the root ReportElement wraps it, so it must run
			// after the document is created.
			this.Init();

			this.document.SizeChange += new EventHandler(document_SizeChange);
			this.document.DataSpaceChanged += new ReportDocumentLayout.DataSpaceChangedDelegate(document_DataSpaceChanged);

			// Sizes the surface from the report's width and section heights; false means no undo
			// snapshot is recorded.
			this.SetDocumentSize(false);

			// Each RemoveAt at the same index shifts the next item into that slot, so three calls
			// remove the item keyed "Group" and the two items after it.
			int index = this.CustomStrip.Items.IndexOfKey("Group");
			if (index >= 0)
			{
				this.CustomStrip.Items.RemoveAt(index);
				this.CustomStrip.Items.RemoveAt(index);
				this.CustomStrip.Items.RemoveAt(index);
			}

			// The index is stepped back one first, so the two removals take the item just before
			// "DisplayTabIndex" and then "DisplayTabIndex" itself. For example, with the key at 7,
			// item 6 is removed, then the old item 7, which has moved to 6.
			index = this.CustomStrip.Items.IndexOfKey("DisplayTabIndex");
			if (index > 0)
			{
				index--;
				this.CustomStrip.Items.RemoveAt(index);
				this.CustomStrip.Items.RemoveAt(index);
			}

			// Removes the item keyed "MoveUp" and the ten items that follow it, eleven removals at
			// one index.
			index = this.CustomStrip.Items.IndexOfKey("MoveUp");
			if (index > 0)
				for (int i = 0; i < 11; i++)
					this.CustomStrip.Items.RemoveAt(index);

			this.CustomStrip.Items.Add(this.layoutSeparator = new ToolStripSeparator());

			// Designer mode; the picker asks this layout for the current selection and reports
			// picks and list changes through the three events.
			this.layoutData = new ToolStripDataSelectionsItem();
			this.layoutData.Mode = ToolStripDataSelectionsItem.ModeType.Designer;
			this.layoutData.Client = CyraVex.Designer.PlugIn.Context.Client;
			this.layoutData.OnSelectionSelected += new ToolStripDataSelectionsItem.SelectionSelected(layoutData_OnSelectionSelected);
			this.layoutData.OnSelectionsChanged += new ToolStripDataSelectionsItem.SelectionsChanged(layoutData_OnSelectionsChanged);
			this.layoutData.OnSelectionNeeded += new ToolStripDataSelectionsItem.SelectionNeeded(LayoutData_OnSelectionNeeded);

			this.CustomStrip.Items.Add(this.layoutData);
			this.CustomStrip.Items.Add(new ToolStripSeparator());

			// Loads data for the picker's current selection into the document.
			this.btnLoadData = new ToolStripButton();
			this.btnLoadData.Image = CyraVex.Resources.Graphic.GetLocalIcon(myAssembly, "Action.LoadData.ico").ToBitmap();
			this.btnLoadData.Text = CyraVex.Resources.Text.GetLocal(myAssembly, "CyraVex.Designer.RDLReport.ReportLayout.LoadData");
			this.btnLoadData.DisplayStyle = ToolStripItemDisplayStyle.Image;
			this.btnLoadData.Click += new EventHandler(btnLoadData_Click);
			this.CustomStrip.Items.Add(this.btnLoadData);

			// Hidden menu item whose only way in is the Ctrl+F12 shortcut; its click loads data if
			// needed and starts the RDL preview.
			this.btnViewRDL = new ToolStripMenuItem();
			this.btnViewRDL.Click += new EventHandler(this.btnViewRDL_Click);
			this.btnViewRDL.ShortcutKeys = (Keys.Control | Keys.F12);
			this.btnViewRDL.Visible = false;
			this.CustomStrip.Items.Add(this.btnViewRDL);

			// Hidden menu item carrying the Ctrl+F8 shortcut for the change-units dialog.
			this.btnChangeUnits = new ToolStripMenuItem();
			this.btnChangeUnits.Click += new EventHandler(this.BtnChangeUnits_Click);
			this.btnChangeUnits.ShortcutKeys = (Keys.Control | Keys.F8);
			this.btnChangeUnits.Visible = false;
			this.CustomStrip.Items.Add(this.btnChangeUnits);

			// One menu item per available language. The icon resource name is built from the
			// language value, and the value itself is kept in Tag.
			CyraVex.Resources.Text.LanguagesInfo[] languageList = CyraVex.Resources.Text.GetAvailableLanguages();

			this.tsbtnContentLanguage = new System.Windows.Forms.ToolStripDropDownButton();
			for (int i = 0; i < languageList.Length; i++)
			{
				ToolStripMenuItem menuItem = new ToolStripMenuItem();
				menuItem.Image = CyraVex.Resources.Graphic.GetLocalIcon(myAssembly, "Data." + languageList[i].Language.ToString() + ".ico").ToBitmap();
				menuItem.Text = languageList[i].Name;
				menuItem.Tag = languageList[i].Language;
				tsbtnContentLanguage.DropDownItems.Add(menuItem);
			}

			// Shows the item that matches the current UI language on the button. If no item
			// matches, the button keeps no image and a null Tag until Open or a click sets them.
			for (int i = 0; i < tsbtnContentLanguage.DropDown.Items.Count; i++)
			{
				ToolStripMenuItem item = (ToolStripMenuItem)tsbtnContentLanguage.DropDown.Items[i];
				if (CyraVex.Resources.Text.CurrentLanguage == (Resources.Text.Languages)item.Tag)
				{
					tsbtnContentLanguage.Image = item.Image;
					tsbtnContentLanguage.Tag = item.Tag;
					break;
				}
			}

			this.CustomStrip.Items.Add(tsbtnContentLanguage);

			// Preview either goes to the RDL view for the CyraVex render type or opens a
			// ReportViewer form; see btnPreview_Click.
			this.btnPreview = new ToolStripButton();
			this.btnPreview.Image = CyraVex.Resources.Graphic.GetLocalIcon(myAssembly, "Action.Search.ico").ToBitmap();
			this.btnPreview.Text = CyraVex.Resources.Text.GetLocal(myAssembly, "CyraVex.Designer.RDLReport.ReportLayout.Preview");
			this.btnPreview.DisplayStyle = ToolStripItemDisplayStyle.Image;
			this.btnPreview.Click += new EventHandler(btnPreview_Click);
			this.CustomStrip.Items.Add(this.btnPreview);

			this.CustomStrip.Items.Add(new ToolStripSeparator());

			// Opens the style dialog on its Font tab for all selected elements.
			this.btnText = new ToolStripButton();
			this.btnText.Image = CyraVex.Resources.Graphic.GetLocalIcon(myAssembly, "Action.Text.ico").ToBitmap();
			this.btnText.Text = CyraVex.Resources.Text.GetLocal(myAssembly, "CyraVex.Designer.RDLReport.ReportLayout.Text");
			this.btnText.DisplayStyle = ToolStripItemDisplayStyle.Image;
			this.btnText.Click += new EventHandler(btnText_Click);
			this.CustomStrip.Items.Add(this.btnText);

			// The three alignment buttons act like radio buttons: each click clears the other two,
			// and UpdateButtonsFromElements checks them from the common TextAlign.
			this.btnAlignLeft = new ToolStripButton();
			this.btnAlignLeft.Image = CyraVex.Resources.Graphic.GetLocalIcon(myAssembly, "Text.Left.ico").ToBitmap();
			this.btnAlignLeft.Text = CyraVex.Resources.Text.GetLocal(myAssembly, "CyraVex.Designer.RDLReport.ReportLayout.AlignLeft");
			this.btnAlignLeft.DisplayStyle = ToolStripItemDisplayStyle.Image;
			this.btnAlignLeft.Click += new EventHandler(btnAlignLeft_Click);
			this.CustomStrip.Items.Add(this.btnAlignLeft);

			this.btnAlignCenter = new ToolStripButton();
			this.btnAlignCenter.Image = CyraVex.Resources.Graphic.GetLocalIcon(myAssembly, "Text.Center.ico").ToBitmap();
			this.btnAlignCenter.Text = CyraVex.Resources.Text.GetLocal(myAssembly, "CyraVex.Designer.RDLReport.ReportLayout.AlignCenter");
			this.btnAlignCenter.DisplayStyle = ToolStripItemDisplayStyle.Image;
			this.btnAlignCenter.Click += new EventHandler(btnAlignCenter_Click);
			this.CustomStrip.Items.Add(this.btnAlignCenter);

			this.btnAlignRight = new ToolStripButton();
			this.btnAlignRight.Image = CyraVex.Resources.Graphic.GetLocalIcon(myAssembly, "Text.Right.ico").ToBitmap();
			this.btnAlignRight.Text = CyraVex.Resources.Text.GetLocal(myAssembly, "CyraVex.Designer.RDLReport.ReportLayout.AlignRight");
			this.btnAlignRight.DisplayStyle = ToolStripItemDisplayStyle.Image;
			this.btnAlignRight.Click += new EventHandler(btnAlignRight_Click);
			this.CustomStrip.Items.Add(this.btnAlignRight);

			// Bold, italic, underline and line-through toggle their own check state and write the
			// matching style value to every selected element.
			this.btnBold = new ToolStripButton();
			this.btnBold.Image = CyraVex.Resources.Graphic.GetLocalIcon(myAssembly, "Text.Bold.ico").ToBitmap();
			this.btnBold.Text = CyraVex.Resources.Text.GetLocal(myAssembly, "CyraVex.Designer.RDLReport.ReportLayout.Bold");
			this.btnBold.DisplayStyle = ToolStripItemDisplayStyle.Image;
			this.btnBold.Click += new EventHandler(btnBold_Click);
			this.CustomStrip.Items.Add(this.btnBold);

			this.btnItalic = new ToolStripButton();
			this.btnItalic.Image = CyraVex.Resources.Graphic.GetLocalIcon(myAssembly, "Text.Italic.ico").ToBitmap();
			this.btnItalic.Text = CyraVex.Resources.Text.GetLocal(myAssembly, "CyraVex.Designer.RDLReport.ReportLayout.Italic");
			this.btnItalic.DisplayStyle = ToolStripItemDisplayStyle.Image;
			this.btnItalic.Click += new EventHandler(btnItalic_Click);
			this.CustomStrip.Items.Add(this.btnItalic);

			this.btnUnderline = new ToolStripButton();
			this.btnUnderline.Image = CyraVex.Resources.Graphic.GetLocalIcon(myAssembly, "Text.Underline.ico").ToBitmap();
			this.btnUnderline.Text = CyraVex.Resources.Text.GetLocal(myAssembly, "CyraVex.Designer.RDLReport.ReportLayout.Underline");
			this.btnUnderline.DisplayStyle = ToolStripItemDisplayStyle.Image;
			this.btnUnderline.Click += new EventHandler(btnUnderline_Click);
			this.CustomStrip.Items.Add(this.btnUnderline);

			this.btnLineThrough = new ToolStripButton();
			this.btnLineThrough.Image = CyraVex.Resources.Graphic.GetLocalIcon(myAssembly, "Text.LineThrough.ico").ToBitmap();
			this.btnLineThrough.Text = CyraVex.Resources.Text.GetLocal(myAssembly, "CyraVex.Designer.RDLReport.ReportLayout.LineThrough");
			this.btnLineThrough.DisplayStyle = ToolStripItemDisplayStyle.Image;
			this.btnLineThrough.Click += new EventHandler(btnLineThrough_Click);
			this.CustomStrip.Items.Add(this.btnLineThrough);

			// Background and text colour buttons open a colour dialog; their icons carry a colour
			// swatch that UpdateButtonsFromElements paints onto the bitmap.
			this.btnTextBackground = new ToolStripButton();
			this.btnTextBackground.Image = CyraVex.Resources.Graphic.GetLocalIcon(myAssembly, "Text.TextBackground.ico").ToBitmap();
			this.btnTextBackground.Text = CyraVex.Resources.Text.GetLocal(myAssembly, "CyraVex.Designer.RDLReport.ReportLayout.TextBackground");
			this.btnTextBackground.DisplayStyle = ToolStripItemDisplayStyle.Image;
			this.btnTextBackground.Click += new EventHandler(btnTextBackground_Click);
			this.CustomStrip.Items.Add(this.btnTextBackground);

			this.btnTextColor = new ToolStripButton();
			this.btnTextColor.Image = CyraVex.Resources.Graphic.GetLocalIcon(myAssembly, "Text.TextColor.ico").ToBitmap();
			this.btnTextColor.Text = CyraVex.Resources.Text.GetLocal(myAssembly, "CyraVex.Designer.RDLReport.ReportLayout.TextColor");
			this.btnTextColor.DisplayStyle = ToolStripItemDisplayStyle.Image;
			this.btnTextColor.Click += new EventHandler(btnTextColor_Click);
			this.CustomStrip.Items.Add(this.btnTextColor);

			// Editable combo filled from StyleNames.FontSizeNames; selecting an entry writes the
			// converted size to every selected element's style.
			this.cbFontSize = new System.Windows.Forms.ToolStripComboBox();
			this.cbFontSize.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDown;
			foreach (string fontsize in Element.StyleNames.FontSizeNames)
				this.cbFontSize.Items.Add(fontsize);
			this.cbFontSize.SelectedIndexChanged += new EventHandler(cbFontSize_SelectedIndexChanged);
			this.cbFontSize.AutoCompleteSource = System.Windows.Forms.AutoCompleteSource.ListItems;
			this.cbFontSize.AutoCompleteMode = System.Windows.Forms.AutoCompleteMode.SuggestAppend;
			// Keeps the current height and sets a width of 15 pixels.
			this.cbFontSize.Size = new Size(15, this.cbFontSize.Height);
			this.CustomStrip.Items.Add(this.cbFontSize);

			this.cbFontName = new System.Windows.Forms.ToolStripComboBox();
			this.cbFontName.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDown;
			// Lists the names of the installed font families.
			foreach (FontFamily font in FontFamily.Families)
				this.cbFontName.Items.Add(font.Name);
			this.cbFontName.SelectedIndexChanged += new EventHandler(this.cbFontName_SelectedIndexChanged);
			this.cbFontName.AutoCompleteSource = System.Windows.Forms.AutoCompleteSource.ListItems;
			this.cbFontName.AutoCompleteMode = System.Windows.Forms.AutoCompleteMode.SuggestAppend;

			this.CustomStrip.Items.Add(this.cbFontName);

			// Starts disabled; EnableButtons enables it once a client and a data space exist, and
			// Open may hide it with the separator before it.
			this.openTemplate = new ToolStripButton();
			this.openTemplate.ToolTipText = CyraVex.Resources.Text.GetLocal(myAssembly, "OpenTemplate");
			this.openTemplate.Enabled = false;
			this.openTemplate.Image = CyraVex.OpenSave.OpenSaveDialog.GetDocumentIcon(CyraVex.Objects.CyraVexDocument.DocumentType.Dashboard, 16, 16).ToBitmap();
			this.openTemplate.Click += new EventHandler(openTemplate_Click);

			this.CustomStrip.Items.Add(new ToolStripSeparator());
			this.CustomStrip.Items.Add(this.openTemplate);

			// Brings the style buttons in line with the empty start selection and the surface grid
			// in line with the report's grid settings.
			this.UpdateButtonsFromElements();
			this.UpdateSurfaceGridFromReport();
		}

		/// <summary>
		/// Disposes layout.
		/// </summary>
		/// <param name="disposing">dispos flag</param>
		protected override void Dispose(bool disposing)
		{
			// Event handlers are detached before document and layoutData are disposed, so the
			// disposed objects no longer hold delegates that point back to this layout.
			if (disposing)
			{
				if (this.document != null)
				{
					this.document.SizeChange -= new EventHandler(document_SizeChange);
					this.document.DataSpaceChanged -= new ReportDocumentLayout.DataSpaceChangedDelegate(document_DataSpaceChanged);
					this.document.Dispose();
					this.document = null;
				}

				if (this.layoutData != null)
				{
					this.layoutData.OnSelectionSelected -= new ToolStripDataSelectionsItem.SelectionSelected(layoutData_OnSelectionSelected);
					this.layoutData.OnSelectionsChanged -= new ToolStripDataSelectionsItem.SelectionsChanged(layoutData_OnSelectionsChanged);
					this.layoutData.OnSelectionNeeded -= new ToolStripDataSelectionsItem.SelectionNeeded(LayoutData_OnSelectionNeeded);
					this.layoutData.Dispose();
					this.layoutData = null;
				}

				// The layout's own element and background events are detached before the base
				// disposal runs.
				this.OnElementAdded -= new ElementAdded(ReportLayout_OnElementAdded);
				this.OnElementRemoved -= new ElementRemoved(ReportLayout_OnElementRemoved);
				this.OnDrawBackground -= new DrawBackground(ReportLayout_OnDrawBackground);

				// Click handlers of the strip buttons are detached here; the font combos are also
				// disposed explicitly below.
				this.btnLoadData.Click -= new EventHandler(btnLoadData_Click);
				this.btnViewRDL.Click -= new EventHandler(btnViewRDL_Click);

				this.btnText.Click -= new EventHandler(btnText_Click);
				this.btnPreview.Click -= new EventHandler(btnPreview_Click);
				this.btnChangeUnits.Click -= new EventHandler(BtnChangeUnits_Click);

				this.btnAlignLeft.Click -= new EventHandler(btnAlignLeft_Click);
				this.btnAlignCenter.Click -= new EventHandler(btnAlignCenter_Click);
				this.btnAlignRight.Click -= new EventHandler(btnAlignRight_Click);
				this.btnBold.Click -= new EventHandler(btnBold_Click);
				this.btnItalic.Click -= new EventHandler(btnItalic_Click);
				this.btnUnderline.Click -= new EventHandler(btnUnderline_Click);
				this.btnLineThrough.Click -= new EventHandler(btnLineThrough_Click);
				this.btnTextBackground.Click -= new EventHandler(btnTextBackground_Click);
				this.btnTextColor.Click -= new EventHandler(btnTextColor_Click);

				this.cbFontSize.SelectedIndexChanged -= new EventHandler(this.cbFontSize_SelectedIndexChanged);
				this.cbFontName.SelectedIndexChanged -= new EventHandler(this.cbFontName_SelectedIndexChanged);
				// Close takes them off the strip first, so the strip's disposal no longer reaches them.
				this.cbFontSize.Dispose();
				this.cbFontName.Dispose();
				this.openTemplate.Click -= new EventHandler(this.openTemplate_Click);
			}

			base.Dispose(disposing);
		}

		#endregion


		#region Layout Methods

		/// <summary>
		/// Collects the elements to convert, asks the dialog for options seeded from the first one,
		/// then updates the grid first and the elements after it, so snapping uses the new grid
		/// spacing. Cancel leaves everything as it was.
		/// </summary>
		private void BtnChangeUnits_Click(object sender, EventArgs e)
		{
			// "Edit Changed" flags
			bool includeChildren = true;
			// Each default is overwritten when the dialog returns OK; any other result returns
			// before these values are read.
			bool snapToGrid = true;
			bool changeGrid = true;

			Unit.UnitType destinationType = CyraVex.Designer.Controls.Unit.Unit.DefaultType;

			// Items to edit
			List<BaseElement> items = this.GetSelectedBaseElements();
			// With nothing selected, the report element stands in, so the dialog always has an
			// item and the conversion walks the whole report when children are included.
			if (items.Count == 0) items.Add(this.document.ReportElement);

			using (ChangeUnitsDialog dialog = new ChangeUnitsDialog(items[0]))
			{
				// The snap-to-grid option is offered only while surface snapping is on.
				dialog.Settings.AllowSnapToGrid = this.SurfaceSnapEnabled;				

				if (dialog.ShowDialog()==DialogResult.OK)
				{
					includeChildren = dialog.Settings.IncludeChildren;
					snapToGrid = dialog.Settings.SnapToGrid;
					changeGrid = dialog.Settings.ChangeGrid;
					destinationType = dialog.Settings.UnitType;
				}
				else return;
			}

			if (changeGrid)
			{
				// Use a grid spacing of 10 if the current spacing is smaller than 3 pixels.
				if (this.document.Report.GridSpacing < UnitFromPixel(3, Unit.UnitType.Point)) this.document.Report.GridSpacing = new Unit(10f);

				// The grid spacing is converted into the chosen unit type and the surface snap
				// size is rebuilt from it; SnapUnitToGrid below then rounds to multiples of this
				// spacing.
				this.document.Report.GridSpacing = this.document.Report.GridSpacing.ConvertTo(destinationType);
				this.UpdateSurfaceGridFromReport();
			}

			// Each listed element is converted with its subtree when includeChildren is set; an
			// element and its selected child both listed are visited twice.
			foreach (BaseElement item in items)
				this.ChangeUnits(item, includeChildren, snapToGrid, destinationType);

			// Section layout is recalculated after sizes changed, before the grid refresh and the
			// undo snapshot.
			this.document.ReportElement.ResetRaportAfterHeaderFooterChange();

			// Shows the new values in the grid and records one undo snapshot for the whole
			// conversion.
			this.PropertyGrid.Refresh();
			this.SetStreamChanged();

			this.Invalidate();
		}


		/// <summary>
		/// Converts or snaps one element and, if children are included, its subtree. The report element itself
		/// is never moved or resized, but its children are still visited.
		/// </summary>
		private void ChangeUnits(BaseElement item, bool includeChildren, bool snapToGrid, Unit.UnitType destinationType)
		{
			if (item == null) return;

			if (!(item is ReportElement))
			{
				// ParentMove is held false only while the four measures are rewritten, then
				// restored to its earlier value.
				bool oldparentmove = item.ParentMove;
				item.ParentMove = false;

				// When snapping, a left or top of exactly 0 is left untouched, keeping its
				// original unit type; all other values are rounded to the grid and converted.
				if (snapToGrid)
				{ if (item.Left.Value != 0) item.Left = this.SnapUnitToGrid(item.Left, destinationType); }
				else item.Left = item.Left.ConvertTo(destinationType);

				if (snapToGrid)
				{ if (item.Top.Value != 0) item.Top = this.SnapUnitToGrid(item.Top, destinationType); }
				else item.Top = item.Top.ConvertTo(destinationType);

				// Width and height are always snapped when snapping is on, so a size below half a
				// grid step becomes 0: a width of 4pt on a 10pt grid gives 0.
				if (snapToGrid)
				{ item.Width = this.SnapUnitToGrid(item.Width, destinationType); }
				else item.Width = item.Width.ConvertTo(destinationType);

				if (snapToGrid)
				{ item.Height = this.SnapUnitToGrid(item.Height, destinationType); }
				else item.Height = item.Height.ConvertTo(destinationType);

				item.ParentMove = oldparentmove;				
			}

			// Recursion stops here when children are excluded or the element has no child list.
			if (!includeChildren || item.Childs == null) return;

			foreach (BaseElement child in item.Childs)
				this.ChangeUnits(child, includeChildren, snapToGrid, destinationType);
		}


		/// <summary>
		/// Converts the value into the grid's unit, rounds the number of grid steps to the nearest
		/// whole step and converts the result to the destination type. With a 10pt grid, 23pt gives
		/// 2.3, rounded to 2, so 20pt. Math.Round rounds midpoints to the even number, so 25pt
		/// gives 20pt and 35pt gives 40pt.
		/// </summary>
		private Unit SnapUnitToGrid(Unit unit, Unit.UnitType destinationType)
		{
			Unit unit0 = unit.ConvertTo(this.document.Report.GridSpacing.Type);
			float gridSpacingValue = this.document.Report.GridSpacing.Value;
			float newValue = (float)Math.Round(unit0.Value / gridSpacingValue) * gridSpacingValue;
			Unit unit1 = new Unit(newValue, this.document.Report.GridSpacing.Type);

			return unit1.ConvertTo(destinationType);
		}


		/// <summary>
		/// The picker asks for its current selection; the answer is the document data space's own
		/// selection.
		/// </summary>
		private void LayoutData_OnSelectionNeeded(object sender, ToolStripDataSelectionsItem.SelectionNeededEventArgs args)
		{
			args.Selection = this.document.DataSpace.Selection;
		}

		/// <summary>
		/// A change to the picker's selection list only marks the stream changed; no undo snapshot
		/// is taken.
		/// </summary>
		private void layoutData_OnSelectionsChanged(object sender, ToolStripDataSelectionsItem.SelectionsEventArgs args)
		{
			this.LoopBack.State = CyraVex.Designer.PlugIn.StreamState.Changed;
		}

		/// <summary>
		/// Picking a selection loads its data into the document at once.
		/// </summary>
		private void layoutData_OnSelectionSelected(object sender, ToolStripDataSelectionsItem.SelectionEventArgs args)
		{
			this.document.LoadData(args.Selection);
		}

		/// <summary>
		/// Looks up the document whose id is the data space's IdStr through the client connection
		/// and hands it to the loopback to open. Nothing happens without a client or a loopback, or
		/// when the lookup returns null.
		/// </summary>
		private void openTemplate_Click(object sender, EventArgs e)
		{
			if (CyraVex.Designer.PlugIn.Context.Client != null && this.loopBack != null)
			{
				CyraVex.Objects.CyraVexDocument template = CyraVex.Objects.CyraVexDocument.GetDocument(CyraVex.Designer.PlugIn.Context.Client.Connection, this.document.DataSpace.IdStr, false, true, false);
				if (template != null)
					this.loopBack.OpenLayout(template);
			}
		}


		#endregion



		private void btnViewRDL_Click(object sender, EventArgs e)
		{
			// Data is loaded first when there is no processing data space or its first measure has
			// no loaded rows; the preview starts only if a processing data space exists after
			// that.
			if (this.document.ProcesingDataSpace == null || this.document.ProcesingDataSpace.Measures[0].LoadedRows == 0) btnLoadData_Click(null, null);

			if (this.document.ProcesingDataSpace != null)
			{
				RDLPreview preview = new RDLPreview();
				preview.Start(CyraVex.Designer.PlugIn.Context.Client, this.document);
			}
		}



		/// <summary>
		/// Sets document to dataselection. Docment RDL and parameters data selection converter is loaded and saved inside this, 
		/// </summary>
		/// <param name="doc"></param>
		internal void SetDocumentToDataSelection(CyraVex.Types.Objects.CyraVexDataSpace doc)
		{
			// The picker always receives the document; the visibility of picker, separator and
			// language button changes only when the computed state differs from the picker's
			// current state. A null doc or a doc of type DataSelection hides all three.
			this.layoutData.Document = doc;
			bool enabled = doc == null ? false : doc.Type != (int)CyraVex.Objects.CyraVexDocument.DocumentType.DataSelection;
			if (enabled != this.layoutData.Visible)
			{
				this.layoutData.Visible = enabled;
				this.layoutSeparator.Visible = enabled;
				this.tsbtnContentLanguage.Visible = enabled;
			}
		}


		#region LayoutEditorBase



		/// <summary>
		/// Closes design view.
		/// </summary>
		public override void Close()
		{
			// Each BaseElement item is disposed before the list is cleared and before Dispose,
			// which also disposes the document.
			foreach (IElement item in this.Items)
			{
				if (item != null)
				{
					BaseElement cyraVexItem = item as BaseElement;
					if (cyraVexItem != null)
						cyraVexItem.Dispose();
				}
			}

			this.Items.Clear();
			// Embedded images, the processing data space and the report data sources are released
			// from the document while it is still reachable.
			if (this.Document!=null && this.Document.Report != null && this.Document.Report.EmbeddedImages != null) this.Document.Report.EmbeddedImages.Clear();
			if (this.Document != null)
			{
				this.Document.ProcesingDataSpace = null;
				this.Document.ReportDataSources.Clear();
			}

			// The strip's items are removed before the strip is disposed.
			if (this.CustomStrip != null)
			{
				this.CustomStrip.Items.Clear();
				this.CustomStrip.Dispose();
			}
			this.Dispose();

			// Forces a full garbage collection once the designer objects have been released.
			System.GC.Collect();
		}

		/// <summary>
		/// Create new report
		/// </summary>
		/// <param name="type"></param>
		public override void Create(CyraVex.Objects.CyraVexDocument.DocumentType type)
		{
			// With a property grid, the first item, the root element added by Init, is selected
			// and shown in the grid before the wizard runs.
			if (this.PropertyGrid != null)
			{
				if (this.Items.Count > 0)
				{
					BaseElement item = this.Items[0] as BaseElement;
					if (item != null)
					{
						item.Selected = true;
						item.UpdatePropertyGrid();
					}
				}

				this.EnableButtons();
			}

			// New reports use the CyraVex render type, and grips are turned off before the modal
			// wizard fills the document.
			this.document.RenderType = ReportDocumentLayout.RenderTypeEnum.CyraVex;
			this.SurfaceGripEnabled = false;

			Wizard.ReportWizard wizard = new CyraVex.Designer.RDLReport.Wizard.ReportWizard(this);
			wizard.ShowDialog();

			// The wizard may have set a data space, so the picker and language controls are
			// updated from it afterwards.
			this.SetDocumentToDataSelection(this.document.DataSpace);
			// A parameter collection is created when missing, then two hidden string parameters
			// named by the ReportDocumentLayout constants are added with the prompt "Hidden".
			if (this.Document.Report.ReportParameters == null) this.Document.Report.ReportParameters = new Document.Template.RDLReport.ReportParameterCollection();

			CyraVex.Document.Template.RDLReport.ReportParameter clientParam = new CyraVex.Document.Template.RDLReport.ReportParameter(ReportDocumentLayout.CyraVexClientParameterName, CyraVex.Document.Template.RDLReport.DataTypeEnum.String);
			clientParam.Hidden = true;
			clientParam.Prompt = "Hidden";
			this.Document.Report.ReportParameters.Add(clientParam);
			CyraVex.Document.Template.RDLReport.ReportParameter userParam = new CyraVex.Document.Template.RDLReport.ReportParameter(ReportDocumentLayout.CyraVexUserParameterName, CyraVex.Document.Template.RDLReport.DataTypeEnum.String);
			userParam.Hidden = true;
			userParam.Prompt = "Hidden";
			this.Document.Report.ReportParameters.Add(userParam);

			// New reports start as RDL 2005. With the list cleared, SetStreamChanged finds no old
			// snapshot, counts that as a change and stores the first entry at position 0, so Undo
			// stays disabled.
			this.document.Version = CyraVex.Document.Template.RDLReport.RDLVersion.Version.RDL2005;
			this.UndoList.Clear();
			this.UndoPosition = 0;
			this.SetStreamChanged();
			this.UpdateBoxForVersion();
		}

		/// <summary>
		/// Set only when the assigned box is a ReportTemplateBox; otherwise null, and
		/// UpdateBoxForVersion does nothing.
		/// </summary>
		CyraVex.Designer.RDLReport.ReportTemplateBox myBox;
		public override CyraVex.Designer.PlugIn.IBox Box
		{
			set
			{
				myBox = value as ReportTemplateBox;
				base.Box = value;
			}
		}

		/// <summary>
		/// Passes the document's RDL version to the template box and repaints it; needs both the
		/// box and the document.
		/// </summary>
		private void UpdateBoxForVersion()
		{
			if (this.myBox != null && document != null)
			{
				this.myBox.UpdateBoxForVersion(document.Version);
				this.myBox.Invalidate();
			}
		}

		#endregion


		#region Public methods

		/// <summary>
		/// DeselectAllItems.
		/// </summary>
		public void DeselectAllItems()
		{
			// Asks each top-level element to deselect its whole tree.
			foreach (IElement item in this.Items)
			{
				BaseElement iitem = item as BaseElement;
				if (iitem != null)
					iitem.DeselectAllElements();
			}
		}


		/// <summary>
		/// Designer needs to call once after report document is created.
		/// </summary>
		public void Init()
		{
			// Adds the root ReportElement at the origin, keeping the size it computed for itself,
			// then applies the surface settings.
			IElement item = new ReportElement(this.document);
			item.Context = this.GetElementContext();
			item.Bounds = new Rectangle(0, 0, item.Bounds.Width, item.Bounds.Height);
			this.Items.Add(item);

			this.InitSettings();
		}

		/// <summary>
		/// Open report document
		/// </summary>
		/// <param name="d">CyraVex Document</param>
		public override void Open(CyraVex.Objects.CyraVexDocument d)
		{
			// A null document or one without content loads nothing; only the grip flag at the end
			// is applied.
			if (d != null && d.Content != null)
			{
				this.document.Open(d);
				this.SetDocumentToDataSelection(this.document.DataSpace);

				if (this.loopBack != null)
				{
					// The item just before openTemplate is the separator added before it in the
					// constructor. Both are shown only when a data space exists and the loopback
					// can open its document type.
					int index = this.CustomStrip.Items.IndexOf(this.openTemplate);
					this.CustomStrip.Items[index - 1].Visible = this.openTemplate.Visible = this.document.DataSpace != null && this.loopBack.CanOpen((CyraVex.Objects.CyraVexDocument.DocumentType)this.document.DataSpace.Type);
					// A loopback document with an empty IdStr that is not a local file is marked
					// changed right after loading.
					if (this.loopBack.Document != null && string.IsNullOrEmpty(this.loopBack.Document.IdStr))
						if (!this.loopBack.Document.IsLocalFile())
							SetStreamChanged();
				}

				// Any exception from the description parameter lookup is swallowed, and the
				// document keeps its current description.
				try
				{
					string descrip = d.Parameters[CyraVex.Objects.CyraVexDocument.DocumentParameters.DocumentParametersType.RTFDescription];
					if (!string.IsNullOrEmpty(descrip)) this.document.Description = descrip;
				}
				catch { }

				// Shows the document's data language on the language button; if no item matches,
				// the button keeps its previous image and Tag.
				for (int i = 0; i < tsbtnContentLanguage.DropDown.Items.Count; i++)
				{
					ToolStripMenuItem item = (ToolStripMenuItem)tsbtnContentLanguage.DropDown.Items[i];
					if (document.DataLanguage == (Resources.Text.Languages)item.Tag)
					{
						tsbtnContentLanguage.Image = item.Image;
						tsbtnContentLanguage.Tag = item.Tag;
						break;
					}
				}

				// The snapshot of the freshly opened document becomes the only undo entry at
				// position 0, so Undo cannot step before the opened state.
				MemoryStream stream = new MemoryStream();
				this.Document.Serialize(stream, false);

				this.UndoList.Clear();
				this.UndoList.Add(stream);
				this.UndoPosition = 0;

				this.SetDocumentSize(false);
				this.UpdateSurfaceGridFromReport();

				// The add/remove handlers are detached while the tree is rebuilt, so clearing and
				// re-adding the root does not run the code that adds to or removes from the
				// just-loaded document.
				this.OnElementAdded -= new ElementAdded(ReportLayout_OnElementAdded);
				this.OnElementRemoved -= new ElementRemoved(ReportLayout_OnElementRemoved);

				this.ClearItems();

				IElement reportElement = new ReportElement(this.document);
				reportElement.Context = this.GetElementContext();
				this.Items.Add(reportElement);
				// Assigning Bounds its own value runs the element's setter with its current
				// rectangle.
				reportElement.Bounds = reportElement.Bounds;

				// Extensions are refreshed only for the CyraVex render type.
				if (this.document.RenderType == ReportDocumentLayout.RenderTypeEnum.CyraVex)
					this.document.UpdateExtensions(false);

				this.InitSettings();
				this.Refresh();

				this.OnElementAdded += new ElementAdded(ReportLayout_OnElementAdded);
				this.OnElementRemoved += new ElementRemoved(ReportLayout_OnElementRemoved);

				this.EnableButtons();
				this.UpdateBoxForVersion();
			}
			// Grips are turned off whether or not a document was loaded.
			this.SurfaceGripEnabled = false;
		}

		#endregion

		/// <summary>
		/// Clears the layout's item list; callers detach the element handlers before calling it.
		/// </summary>
		private void ClearItems()
		{
			this.Items.Clear();
		}


		#region Save report document

		/// <summary>
		/// 	Save report document.
		/// </summary>
		/// <param name="d">CyraVex Document</param>
		private void InternalSave(CyraVex.Objects.CyraVexDocument d, bool clearUndoList)
		{
			// A null document is ignored. The description is written into the document's
			// parameters before the report is saved, and the type is set to RDLReportTemplate
			// after Save.
			if (d != null)
			{
				d.Parameters[CyraVex.Objects.CyraVexDocument.DocumentParameters.DocumentParametersType.RTFDescription] = this.document.Description;
				this.document.Save(d);
				d.Type = CyraVex.Objects.CyraVexDocument.DocumentType.RDLReportTemplate;

				// With clearUndoList, the saved state becomes the single history entry and both
				// Undo and Redo are disabled; ConvertToRDL2008 passes false to keep the history.
				if (clearUndoList)
				{
					MemoryStream stream = new MemoryStream();
					this.Document.Serialize(stream, false);

					this.UndoList.Clear();
					this.UndoList.Add(stream);
					this.UndoPosition = 0;

					this.DoClickState("Undo", false);
					this.DoClickState("Redo", false);
				}
			}
		}

		/// <summary>
		/// 	Save report document.
		/// </summary>
		/// <param name="d">CyraVex Document</param>
		public override void Save(CyraVex.Objects.CyraVexDocument d)
		{
			this.InternalSave(d, true);
		}

		public void Save(CyraVex.Objects.CyraVexDocument d, bool clearUndoList)
		{
			this.InternalSave(d, clearUndoList);
		}


		/// <summary>
		/// Saves a copy in RDL 2008 into a new document and opens it in another layout. The name
		/// gets " 2008" before the last occurrence of the template extension: with extension
		/// ".ext", "Sales.ext" becomes "Sales 2008.ext" and "Sales" becomes "Sales 2008".
		/// </summary>
		public void ConvertToRDL2008()
		{
			CyraVex.Objects.CyraVexDocument doc = new CyraVex.Objects.CyraVexDocument(null);
			if (this.loopBack.Document != null)
			{
				string extension = CyraVex.Objects.CyraVexDocument.GetExtension(CyraVex.Objects.CyraVexDocument.DocumentType.RDLReportTemplate);
				if (this.loopBack.Document.Name.Contains(extension))
				{
					doc.Name = this.loopBack.Document.Name.Substring(0, this.loopBack.Document.Name.LastIndexOf(extension)) + " 2008" + extension;
				}
				else
					doc.Name = this.loopBack.Document.Name + " 2008";
			}
			else doc.Name = "";

			doc.Type = CyraVex.Objects.CyraVexDocument.DocumentType.RDLReportTemplate;

			// The version is switched only for the save and then restored, so this layout keeps
			// editing its original version.
			CyraVex.Document.Template.RDLReport.RDLVersion.Version myVersion = this.Document.Version;
			this.Document.Version = CyraVex.Document.Template.RDLReport.RDLVersion.Version.RDL2008;
			this.Save(doc, false);
			this.Document.Version = myVersion;

			// After opening, the layouts are searched for the ReportLayout whose loopback document
			// is this same object, and that layout is marked changed so the copy shows as unsaved.
			this.loopBack.OpenLayout(doc);
			IEnumerator<CyraVex.Designer.PlugIn.ILayout> layouts = this.loopBack.GetLayoutEnumerator();
			while (layouts.MoveNext())
			{
				ReportLayout myLayout = layouts.Current as ReportLayout;
				if (myLayout != null)
				{
					if (myLayout.loopBack.Document == doc)
					{
						myLayout.LoopBack.State = CyraVex.Designer.PlugIn.StreamState.Changed;
						break;
					}
				}
			}


		}


		#endregion


		#region SetStreamChanged 

		/// <summary>
		/// Sets stream changed.
		/// </summary>
		public void SetStreamChanged()
		{
			// Serializes the current document and compares it with the snapshot at UndoPosition.
			// When it differs, or no snapshot exists, the stream is marked changed, entries after
			// UndoPosition are dropped and the new one is appended. Example: with [A, B, C] at
			// position 0 after two undos, a new edit D gives [A, D] at position 1 and disables
			// Redo. Identical bytes add nothing.
			MemoryStream newStream = new MemoryStream();
			this.Document.Serialize(newStream, false);
			MemoryStream oldStream = (this.UndoList.Count > this.UndoPosition) ? this.UndoList[this.UndoPosition] : null;

			if (this.CheckStreamChanged(oldStream, newStream))
			{
				if (this.LoopBack != null) this.LoopBack.State = CyraVex.Designer.PlugIn.StreamState.Changed;

				if (this.UndoPosition < this.UndoList.Count - 1)
				{
					for (int i = (this.UndoList.Count - 1); i > this.UndoPosition; i--)
						this.UndoList.RemoveAt(i);
				}

				this.UndoList.Add(newStream);
				this.UndoPosition = this.UndoList.Count - 1;

				DoClickState("Undo", (this.UndoPosition > 0));
				DoClickState("Redo", false);
			}
		}

		#endregion


		#region SetSurfaceColor

		/// <summary>
		/// Sets surface color.
		/// </summary>
		public void SetSurfaceColor()
		{
			// The design surface is always white and is repainted at once.
			this.SurfaceColor = System.Drawing.Color.White;
			this.Refresh();
		}

		#endregion


		#region ToComboString

		/// <summary>
		/// SelectAll action.
		/// </summary>
		/// <returns>Return always ".".</returns>
		public override string ToComboString()
		{
			return ".";
		}


		#endregion


		#region UpdateButtonsFromElements

		/// <summary>
		/// Update buttons from elements
		/// </summary>
		public void UpdateButtonsFromElements()
		{
			// Gathers the styles of all selected elements and counts those that are not moved by
			// their parent; the count decides which arrange and align commands are enabled.
			List<BaseElement> items = this.GetSelectedBaseElements();

			List<Document.Template.RDLReport.Style> styles = new List<CyraVex.Document.Template.RDLReport.Style>();
			int count = 0;
			foreach (BaseElement item in items)
			{
				if (!item.ParentMove)
					count++;
				styles.Add(item.Item.Style);
			}

			// A null common style resets every button; otherwise each button reflects the value
			// shared by the selection.
			CyraVex.Document.Template.RDLReport.Style commonStyle = StyleProperties.GetCommonStyle(styles);

			if (commonStyle == null)
			{
				this.btnAlignCenter.Checked = false;
				this.btnAlignLeft.Checked = false;
				this.btnAlignRight.Checked = false;
				this.btnBold.Checked = false;
				this.btnItalic.Checked = false;
				this.btnLineThrough.Checked = false;
				this.btnUnderline.Checked = false;

				// The swatch is drawn straight into the button's icon bitmap, on the 16 by 4 band
				// at rows 12 to 15: black for text colour, white with a black outline for
				// background.
				Graphics gc = Graphics.FromImage(this.btnTextColor.Image);
				gc.FillRectangle(Brushes.Black, 0, 12, 16, 4);
				gc.Dispose();

				Graphics gc2 = Graphics.FromImage(this.btnTextBackground.Image);
				gc2.FillRectangle(Brushes.White, 0, 12, 16, 4);
				gc2.DrawRectangle(Pens.Black, 0, 12, 15, 3);
				gc2.Dispose();

				this.btnTextColor.Invalidate();
				this.btnTextBackground.Invalidate();

				// Both combos are cleared when the selection shares no style.
				this.cbFontSize.Text = "";
				this.cbFontName.Text = "";
			}
			else
			{
				// Alignment is compared as strings with the enum names; "General" is what the left
				// button writes, so it is what checks the left button.
				this.btnAlignCenter.Checked = commonStyle.TextAlign == CyraVex.Document.Template.RDLReport.TextAlignEnum.Center.ToString();
				this.btnAlignLeft.Checked = commonStyle.TextAlign == CyraVex.Document.Template.RDLReport.TextAlignEnum.General.ToString();
				this.btnAlignRight.Checked = commonStyle.TextAlign == CyraVex.Document.Template.RDLReport.TextAlignEnum.Right.ToString();

				this.btnBold.Checked = commonStyle.FontWeight == CyraVex.Document.Template.RDLReport.FontWeightEnum.Bold.ToString();
				this.btnItalic.Checked = commonStyle.FontStyle == CyraVex.Document.Template.RDLReport.FontStyleEnum.Italic.ToString();
				this.btnLineThrough.Checked = commonStyle.TextDecoration == CyraVex.Document.Template.RDLReport.TextDecorationEnum.LineThrough.ToString();
				this.btnUnderline.Checked = commonStyle.TextDecoration == CyraVex.Document.Template.RDLReport.TextDecorationEnum.Underline.ToString();

				// White and the outline are drawn first and the style colour is filled over the
				// same 16 by 4 band, so an opaque colour covers the outline and only a transparent
				// one lets it show.
				Graphics gc = Graphics.FromImage(this.btnTextColor.Image);
				Brush brush = new SolidBrush(commonStyle.Color.Color);
				gc.FillRectangle(Brushes.White, 0, 12, 16, 4);
				gc.DrawRectangle(Pens.Black, 0, 12, 15, 3);
				gc.FillRectangle(brush, 0, 12, 16, 4);
				gc.Dispose();
				brush.Dispose();

				Graphics gc2 = Graphics.FromImage(this.btnTextBackground.Image);
				brush = new SolidBrush(commonStyle.BackgroundColor.Color);
				gc2.FillRectangle(Brushes.White, 0, 12, 16, 4);
				gc2.DrawRectangle(Pens.Black, 0, 12, 15, 3);
				gc2.FillRectangle(brush, 0, 12, 16, 4);
				gc2.Dispose();
				brush.Dispose();

				this.btnTextColor.Invalidate();
				this.btnTextBackground.Invalidate();

				// Suppresses the combo handlers while the shared size and family are shown, so
				// displaying them does not rewrite every selected style.
				this.internalSetText = true;
				this.cbFontSize.Text = commonStyle.FontSize.ToString();
				this.cbFontName.Text = commonStyle.FontFamily;
				this.internalSetText = false;
			}

			// Undo needs a snapshot before the current one; Redo needs one after it.
			this.DoClickState("Undo", (this.UndoPosition > 0));
			this.DoClickState("Redo", (this.UndoPosition < this.UndoList.Count - 1));

			// These four commands are always disabled in this designer.
			this.DoClickState("DisplayTabIndex", false);
			this.DoClickState("AutoSize", false);
			this.DoClickState("Group", false);
			this.DoClickState("UnGroup", false);

			// Z-order and move commands need at least one element that is not moved by its parent;
			// alignment needs two. Example: a rectangle and one of its children that moves with it
			// give a count of 1, so alignment stays disabled.
			this.DoClickState("IndexToFront", (count > 0));
			this.DoClickState("IndexToBack", (count > 0));
			this.DoClickState("IndexFront", (count > 0));
			this.DoClickState("IndexBack", (count > 0));
			this.DoClickState("MoveUp", (count > 0));
			this.DoClickState("MoveDown", (count > 0));
			this.DoClickState("MoveLeft", (count > 0));
			this.DoClickState("MoveRight", (count > 0));
			this.DoClickState("AlignToLeft", (count > 1));
			this.DoClickState("AlignToRight", (count > 1));
			this.DoClickState("AlignToTop", (count > 1));
			this.DoClickState("AlignToBottom", (count > 1));
			this.DoClickState("AlignToCenter", (count > 1));
			this.DoClickState("AlignToMiddle", (count > 1));
		}

		#endregion


		#region UpdateSurfaceGridFromReport

		/// <summary>
		/// Updates surface grid from report.
		/// </summary>
		public void UpdateSurfaceGridFromReport()
		{
			// The snap size is a square of the grid spacing in pixels; assigning SurfaceSnapDraw
			// goes through the override, which also invalidates.
			Document.Template.RDLReport.Report rep = this.Document.Report;
			if (rep != null)
			{
				this.SurfaceSnapSize = new Size(UnitToPixel(rep.GridSpacing), UnitToPixel(rep.GridSpacing));
				this.SurfaceSnapDraw = rep.DrawGrid;
				this.SurfaceSnapEnabled = rep.SnapToGrid;
			}
		}

		#endregion


		#region GetElement

		/// <summary>
		/// Maps an RDL report item to its designer element by the first matching type test in this
		/// order; a type deriving from one tested earlier would take that earlier branch. Any other
		/// item type gives null.
		/// </summary>
		internal IElement GetElement(CyraVex.Document.Template.RDLReport.ReportItem item)
		{
			if (item is CyraVex.Document.Template.RDLReport.Textbox)
				return new CyraVex.Designer.RDLReport.Element.TextBoxElement((Document.Template.RDLReport.Textbox)item);
			if (item is CyraVex.Document.Template.RDLReport.Line)
				return new CyraVex.Designer.RDLReport.Element.LineElement((Document.Template.RDLReport.Line)item);
			if (item is CyraVex.Document.Template.RDLReport.Table)
				return new CyraVex.Designer.RDLReport.Element.TableElement((Document.Template.RDLReport.Table)item);
			if (item is CyraVex.Document.Template.RDLReport.Matrix)
				return new CyraVex.Designer.RDLReport.Element.MatrixElement((Document.Template.RDLReport.Matrix)item);
			if (item is CyraVex.Document.Template.RDLReport.Rectangle)
				return new CyraVex.Designer.RDLReport.Element.RectangleElement((Document.Template.RDLReport.Rectangle)item);
			if (item is CyraVex.Document.Template.RDLReport.List)
				return new CyraVex.Designer.RDLReport.Element.ListElement((Document.Template.RDLReport.List)item);
			if (item is CyraVex.Document.Template.RDLReport.Image)
				return new CyraVex.Designer.RDLReport.Element.ImageElement((Document.Template.RDLReport.Image)item);
			if (item is CyraVex.Document.Template.RDLReport.Subreport)
				return new CyraVex.Designer.RDLReport.Element.SubreportElement((Document.Template.RDLReport.Subreport)item);
			if (item is CyraVex.Document.Template.RDLReport.Chart)
				return new CyraVex.Designer.RDLReport.Element.ChartElement((Document.Template.RDLReport.Chart)item);
			if (item is CyraVex.Document.Template.RDLReport.Chart2008)
				return new CyraVex.Designer.RDLReport.Element.Chart2008Element((Document.Template.RDLReport.Chart2008)item);
			if (item is CyraVex.Document.Template.RDLReport.Tablix)
				return new CyraVex.Designer.RDLReport.Element.TablixElement((Document.Template.RDLReport.Tablix)item);

			return null;
		}

		#endregion


		#region SetSurfaceSnapDraw

		/// <summary>
		/// Sets surface grid visible.
		/// </summary>
		/// <param name="value">flag</param>
		internal void SetSurfaceSnapDraw(bool value)
		{
			// Writes the base property directly, without the invalidate done by the
			// SurfaceSnapDraw override.
			base.SurfaceSnapDraw = value;
		}

		#endregion


		#region SetSurfaceSnapEnabled

		/// <summary>
		/// Set surface snap to the grid.
		/// </summary>
		/// <param name="value">flag</param>
		internal void SetSurfaceSnapEnabled(bool value)
		{
			base.SurfaceSnapEnabled = value;
		}

		#endregion


		#region Event handlers

		#region DoClickEvent

		/// <summary>
		/// Perform clicking of general buttons.
		/// </summary>
		protected override void DoClickEvent(string key)
		{
			// Undo and Redo are handled here rather than in the base. Grid toggles run in the base
			// first, are then copied into the report and recorded, because grid settings are part
			// of the serialized report. Keys not listed are neither handled nor passed to the
			// base.
			switch (key)
			{
				case "Undo":
					this.Undo();
					break;
				case "Redo":
					this.Redo();
					break;
				case "ZoomIn":
					base.DoClickEvent("ZoomIn");
					break;
				case "ZoomDefault":
					base.DoClickEvent("ZoomDefault");
					break;
				case "ZoomOut":
					base.DoClickEvent("ZoomOut");
					break;
				case "DisplayGrid":
					base.DoClickEvent("DisplayGrid");
					this.UpdateReportGridFromSurface();
					this.SetStreamChanged();
					break;
				case "SnapToGrid":
					base.DoClickEvent("SnapToGrid");
					this.UpdateReportGridFromSurface();
					this.SetStreamChanged();
					break;
				// The z-order and move helpers already record a snapshot; the second
				// SetStreamChanged finds identical bytes and adds no entry.
				case "IndexToFront":
					this.MoveElementsZIndex("IndexToFront");
					this.SetStreamChanged();
					break;
				case "IndexToBack":
					this.MoveElementsZIndex("IndexToBack");
					this.SetStreamChanged();
					break;
				case "IndexFront":
					this.MoveElementsZIndex("IndexFront");
					this.SetStreamChanged();
					break;
				case "IndexBack":
					this.MoveElementsZIndex("IndexBack");
					this.SetStreamChanged();
					break;
				case "MoveUp":
					this.MoveElements("MoveUp");
					this.SetStreamChanged();
					break;
				case "MoveDown":
					this.MoveElements("MoveDown");
					this.SetStreamChanged();
					break;
				case "MoveLeft":
					this.MoveElements("MoveLeft");
					this.SetStreamChanged();
					break;
				case "MoveRight":
					this.MoveElements("MoveRight");
					this.SetStreamChanged();
					break;
				case "AlignToLeft":
					this.AlignElements("AlignToLeft");
					this.SetStreamChanged();
					break;
				case "AlignToCenter":
					this.AlignElements("AlignToCenter");
					this.SetStreamChanged();
					break;
				case "AlignToRight":
					this.AlignElements("AlignToRight");
					this.SetStreamChanged();
					break;
				case "AlignToTop":
					this.AlignElements("AlignToTop");
					this.SetStreamChanged();
					break;
				case "AlignToMiddle":
					this.AlignElements("AlignToMiddle");
					this.SetStreamChanged();
					break;
				case "AlignToBottom":
					this.AlignElements("AlignToBottom");
					this.SetStreamChanged();
					break;
			}
		}

		#endregion


		#region GetElementContext

		/// <summary>
		/// Returns IElement context. 
		/// </summary>
		/// <returns>IElementContext</returns>
		protected override IElementContext GetElementContext()
		{
			// A new context object is created on each call.
			return new ReportTemplateElementContext(this);
		}

		#endregion


		#region OnDragDrop

		/// <summary>
		/// Sets ondragdrop.
		/// </summary>
		/// <param name="e">DragEvendArgs</param>
		protected override void OnDragDrop(DragEventArgs e)
		{
			// Screen coordinates are turned into client coordinates and then into the layout's
			// base coordinates; the original screen point is passed along as well.
			Point point = this.ToBase(this.PointToClient(new Point(e.X, e.Y)));
			Controls.Layout.DragArgs trailArgs = new CyraVex.Designer.Controls.Layout.DragArgs(point.X, point.Y, e.Data, e.Effect, e.KeyState,new Point(e.X,e.Y));

			ItemContext element = this.GetCurrent(trailArgs.X, trailArgs.Y);
			// Only an ICustomElement under the pointer receives the drop, and the base handler is
			// not called.
			if (element != null)
				if (element.Item != null && element.Item is ICustomElement)
					((ICustomElement)element.Item).OnDragDrop(null, trailArgs);
		}

		#endregion


		#region OnDragOver

		/// <summary>
		/// Sets onDragOver.
		/// </summary>
		/// <param name="e">DragEvendArgs</param>
		protected override void OnDragOver(DragEventArgs e)
		{
			Point point = this.ToBase(this.PointToClient(new Point(e.X, e.Y)));
			DragArgs trailArgs = new DragArgs(point.X, point.Y, e.Data, e.Effect, e.KeyState,new Point(e.X,e.Y));

			ItemContext element = GetCurrent(trailArgs.X, trailArgs.Y);
			if (element != null)
			{
				if (element.Item != null && element.Item is ICustomElement)
				{
					((ICustomElement)element.Item).OnDragOver(null, trailArgs);
					// The element may change the effect, and it is copied back so the drag cursor
					// shows it; without a custom element under the pointer the effect is left as
					// it was.
					e.Effect = trailArgs.Effect;
				}
			}
		}

		#endregion


		#region IsInputKey

		/// <summary>
		/// Set input keys.
		/// </summary>
		/// <param name="keyData">key</param>
		/// <returns>boolean</returns>
		protected override bool IsInputKey(Keys keyData)
		{
			// Arrow keys, with or without Shift, count as input keys so they reach OnKeyDown
			// instead of moving focus.
			switch (keyData)
			{
				case Keys.Left:
				case Keys.Up:
				case Keys.Right:
				case Keys.Down:
				case Keys.Shift | Keys.Left:
				case Keys.Shift | Keys.Up:
				case Keys.Shift | Keys.Right:
				case Keys.Shift | Keys.Down:
					return true;
			}
			return base.IsInputKey(keyData);
		}

		#endregion


		#region OnKeyDown
		/// <summary/>
		protected override void OnKeyDown(KeyEventArgs e)
		{
			// A read-only layout handles no key here; every key then goes to the base unless it is
			// already marked handled.
			if (!this.ReadOnly)
			{
				if (e.Control)
				{
					if (e.KeyCode == Keys.X)
					{
						List<BaseElement> items = this.GetSelectedBaseElements();

						// Elements whose parent is a tablix, matrix or table are dropped from the
						// cut. The loop runs backwards so Remove does not skip the next entry.
						for (int i = items.Count - 1; i > -1; i--)
						{
							BaseElement be = items[i];

							if (be.Parent is TablixElement || be.Parent is MatrixElement || be.Parent is TableElement)
								items.Remove(be);
						}
						// Cut and copy go through the first item, the root element, which receives
						// the list.
						BaseElement element = this.Items[0] as BaseElement;

						// The parent of the first remaining element is selected before the cut.
						if (items.Count > 0 && items[0].Parent != null)
							items[0].Parent.Selected = true;

						if (items.Count > 0)
						{
							element.CutElements(items);
							SetStreamChanged();
						}
						e.Handled = true;
					}

					if (e.KeyCode == Keys.C)
					{
						// Copy takes every selected element, including those inside tables and
						// matrices, and records no snapshot.
						List<BaseElement> items = this.GetSelectedBaseElements();
						BaseElement element = this.Items[0] as BaseElement;
						element.CopyElements(items);
						e.Handled = true;
					}

					if (e.KeyCode == Keys.V)
					{
						// Paste puts the clipboard content under the first selected element; with
						// nothing selected it does nothing but still marks the key handled.
						List<BaseElement> items = this.GetSelectedBaseElements();
						if (items.Count > 0)
							items[0].PasteElementsAsChildrens();
						e.Handled = true;
					}

					if (e.KeyCode == Keys.Z)
					{
						this.Undo();

						e.Handled = true;
					}

					if (e.KeyCode == Keys.Y)
					{
						this.Redo();

						e.Handled = true;
					}
				}
				else
				{
					// Other keys are offered to each top-level element's OnKeyUp in turn until one
					// marks the event handled.
					for (int i = 0; i < this.Items.Count; i++)
					{
						BaseElement be = this.Items[i] as BaseElement;
						if (be != null)
							be.OnKeyUp(e);
						if (e.Handled)
							break;
					}
				}
			}
			if (!e.Handled)
				base.OnKeyDown(e);
		}
		#endregion


		#region OnMouseDown

		/// <summary>
		/// Called on mouse down.
		/// </summary>
		/// <param name="e">mouse args</param>
		protected override void OnMouseDown(MouseEventArgs e)
		{
			base.OnMouseDown(e);
		}

		#endregion


		#region OnMouseUp

		/// <summary>
		/// Called on mouse up.
		/// </summary>
		/// <param name="e">mouse args</param>
		protected override void OnMouseUp(MouseEventArgs e)
		{
			// The element under the pointer gets the first chance; if it does not handle the event
			// and drag-drop properties are pending, the root element gets it, and only then the
			// base.
			Point point = ToBase(e.Location);
			MouseArgs ldea = new MouseArgs(point.X, point.Y, e.Button, e.Clicks, e.Delta, this.PointToScreen(e.Location));

			ItemContext element = GetCurrent(ldea.X, ldea.Y);
			if (element != null)
			{
				if (element.Item != null && element.Item is ICustomElement)
				{
					((ICustomElement)element.Item).OnMouseUp(null, ldea);
				}
			}
			if (!ldea.Handled)
				if (BaseElement.DragDropProperties != null)
					if (this.Items.Count > 0)
					{
						BaseElement rep = this.Items[0] as BaseElement;
						if (rep != null)
							rep.OnMouseUp(null, ldea);
					}
			if (!ldea.Handled)
				base.OnMouseUp(e);
		}

		#endregion


		#region OnPaint

		/// <summary>
		/// Called on paint.
		/// </summary>
		/// <param name="e">Paint event args</param>
		protected override void OnPaint(PaintEventArgs e)
		{
			base.OnPaint(e);

			// An inactive layout is overlaid with a translucent gray, alpha 60 of 255, over the
			// clip area.
			if (!this.Active)
			{
				Brush grayBrush = new SolidBrush(Color.FromArgb(60, 192, 192, 192));
				e.Graphics.FillRectangle(grayBrush, e.ClipRectangle);
				grayBrush.Dispose();
			}



		}

		#endregion

		#region ProcessDialogKey

		/// <summary>
		/// Sets dialogkey.
		/// </summary>
		/// <param name="keyData">key</param>
		/// <returns>boolean</returns>
		protected override bool ProcessDialogKey(Keys keyData)
		{
			// Tab, Enter, the arrows and Shift are reported as processed, so the base dialog
			// handling does not act on them; Ctrl+Y and Ctrl+Z return false without calling the
			// base.
			switch (keyData)
			{
				case Keys.Tab:
				case Keys.Enter:
				case Keys.Left:
				case Keys.Up:
				case Keys.Right:
				case Keys.Down:
				case Keys.Shift:
					return true;
				case Keys.Control | Keys.Y:
				case Keys.Control | Keys.Z:
					return false;
			}

			return base.ProcessDialogKey(keyData);
		}

		#endregion

		#endregion


		#region Private methods


		/// <summary>
		/// Load and language need a client with a connection and a data space. Preview also works
		/// without a client once a processing data space is loaded. The template button needs the
		/// context client and a data space.
		/// </summary>
		private void EnableButtons()
		{
			this.btnLoadData.Enabled = this.document.Client != null && this.document.Client.Connection != null && this.document.DataSpace != null;
			this.tsbtnContentLanguage.Enabled = this.document.Client != null && this.document.Client.Connection != null && this.document.DataSpace != null;
			this.btnPreview.Enabled = (this.document.Client != null && this.document.DataSpace != null) || this.document.ProcesingDataSpace != null;
			this.openTemplate.Enabled = CyraVex.Designer.PlugIn.Context.Client != null && this.document.DataSpace != null;
		}


		/// <summary>
		/// Check if stream has changed.
		/// </summary>
		/// <param name="oldStream">old</param>
		/// <param name="newStream">new</param>
		/// <returns>true if has changed else false</returns>
		private bool CheckStreamChanged(MemoryStream oldStream, MemoryStream newStream)
		{
			// A missing stream counts as changed, then a length difference, then the first
			// differing byte. Both streams are read from the start, which leaves their positions
			// at the end. Example: two 120-byte streams that differ at byte 57 return true there.
			if (oldStream == null || newStream == null) return true;

			if (oldStream.Length != newStream.Length) return true;

			oldStream.Seek(0, SeekOrigin.Begin);
			newStream.Seek(0, SeekOrigin.Begin);

			for (int i = oldStream.ReadByte(), n = newStream.ReadByte(); i != -1 && n != -1; i = oldStream.ReadByte(), n = newStream.ReadByte())
			{
				if (i != n) return true;
			}

			return false;
		}

		/// <summary>
		/// Walks the tree depth first, adding each selected child before its descendants, so a
		/// selected element and its selected descendants are all listed.
		/// </summary>
		private void AddSelectedChildBaseElements(BaseElement be, List<BaseElement> list)
		{
			foreach (BaseElement child in be.Childs)
			{
				if (child.Selected)
					list.Add(child);

				this.AddSelectedChildBaseElements(child, list);
			}
		}


		/// <summary>
		/// Only the first selected element that is not moved by its parent is used; it is passed as
		/// its own argument, and the loop stops after it.
		/// </summary>
		private void AlignElements(string key)
		{
			List<BaseElement> items = this.GetSelectedBaseElements();

			foreach (BaseElement be in items)
			{
				if (be.ParentMove == false)
				{
					switch (key)
					{
						case "AlignToLeft":
							be.AlignToLeft(be);
							break;
						case "AlignToCenter":
							be.AlignToMiddleHorizontal(be);
							break;
						case "AlignToRight":
							be.AlignToRight(be);
							break;
						case "AlignToTop":
							be.AlignToTop(be);
							break;
						case "AlignToMiddle":
							be.AlignToMiddleVertical(be);
							break;
						case "AlignToBottom":
							be.AlignToBottom(be);
							break;
					}
					break;
				}
			}
		}

		/// <summary>
		/// Nothing opens when no element is selected. After OK the buttons are refreshed from the
		/// new styles and one snapshot is recorded.
		/// </summary>
		private void btnText_Click(object sender, EventArgs e)
		{
			List<BaseElement> items = this.GetSelectedBaseElements();
			List<Document.Template.RDLReport.Style> styles = new List<CyraVex.Document.Template.RDLReport.Style>();
			foreach (BaseElement item in items)
			{
				styles.Add(item.Item.Style);
			}

			if (items.Count > 0)
			{
				StylePropertiesTabsEn tab = StylePropertiesTabsEn.Font;
				StyleProperties dialog = new StyleProperties(styles, tab, this, "");

				if (dialog.ShowDialog() == DialogResult.OK)
				{
					this.UpdateButtonsFromElements();
					this.SetStreamChanged();
					this.Invalidate();
				}
			}
		}

		/// <summary>
		/// Every selected element gets TextAlign "General", whether the click checked or unchecked
		/// the button.
		/// </summary>
		private void btnAlignLeft_Click(object sender, EventArgs e)
		{
			this.btnAlignLeft.Checked = !this.btnAlignLeft.Checked;
			this.btnAlignRight.Checked = false;
			this.btnAlignCenter.Checked = false;

			List<BaseElement> items = this.GetSelectedBaseElements();
			List<Document.Template.RDLReport.Style> styles = new List<CyraVex.Document.Template.RDLReport.Style>();
			// changed becomes true as soon as any element is selected, so an empty selection
			// records nothing and does not redraw.
			bool changed = false;

			foreach (BaseElement item in items)
			{
                item.Item.Style.TextAlign = CyraVex.Document.Template.RDLReport.TextAlignEnum.General.ToString();
				changed = true;
			}
			if (changed)
			{
				this.SetStreamChanged();
				this.Invalidate();
			}
		}

		/// <summary>
		/// Every selected element gets TextAlign "Center", whatever the button's new check state.
		/// </summary>
		private void btnAlignCenter_Click(object sender, EventArgs e)
		{
			this.btnAlignCenter.Checked = !this.btnAlignCenter.Checked;
			this.btnAlignLeft.Checked = false;
			this.btnAlignRight.Checked = false;

			List<BaseElement> items = this.GetSelectedBaseElements();
			List<Document.Template.RDLReport.Style> styles = new List<CyraVex.Document.Template.RDLReport.Style>();
			bool changed = false;

			foreach (BaseElement item in items)
			{
                item.Item.Style.TextAlign = CyraVex.Document.Template.RDLReport.TextAlignEnum.Center.ToString();
				changed = true;
			}
			if (changed)
			{
				this.SetStreamChanged();
				this.Invalidate();
			}
		}

		/// <summary>
		/// Every selected element gets TextAlign "Right", whatever the button's new check state.
		/// </summary>
		private void btnAlignRight_Click(object sender, EventArgs e)
		{
			this.btnAlignRight.Checked = !this.btnAlignRight.Checked;
			this.btnAlignCenter.Checked = false;
			this.btnAlignLeft.Checked = false;

			List<BaseElement> items = this.GetSelectedBaseElements();
			List<Document.Template.RDLReport.Style> styles = new List<CyraVex.Document.Template.RDLReport.Style>();
			bool changed = false;

			foreach (BaseElement item in items)
			{
                item.Item.Style.TextAlign = CyraVex.Document.Template.RDLReport.TextAlignEnum.Right.ToString();
				changed = true;
			}
			if (changed)
			{
				this.SetStreamChanged();
				this.Invalidate();
			}
		}

		/// <summary>
		/// The new check state decides the weight: checked writes Bold and unchecked writes Normal
		/// to every selected element.
		/// </summary>
		private void btnBold_Click(object sender, EventArgs e)
		{
			this.btnBold.Checked = !this.btnBold.Checked;

			List<BaseElement> items = this.GetSelectedBaseElements();
			List<Document.Template.RDLReport.Style> styles = new List<CyraVex.Document.Template.RDLReport.Style>();
			bool changed = false;

			foreach (BaseElement item in items)
			{
                item.Item.Style.FontWeight = (this.btnBold.Checked ? CyraVex.Document.Template.RDLReport.FontWeightEnum.Bold.ToString() : CyraVex.Document.Template.RDLReport.FontWeightEnum.Normal.ToString());
				changed = true;
			}
			if (changed)
			{
				this.SetStreamChanged();
				this.Invalidate();
			}
		}

		/// <summary>
		/// Checked writes Italic and unchecked writes Normal.
		/// </summary>
		private void btnItalic_Click(object sender, EventArgs e)
		{
			this.btnItalic.Checked = !this.btnItalic.Checked;

			List<BaseElement> items = this.GetSelectedBaseElements();
			List<Document.Template.RDLReport.Style> styles = new List<CyraVex.Document.Template.RDLReport.Style>();
			bool changed = false;

			foreach (BaseElement item in items)
			{
                item.Item.Style.FontStyle = (this.btnItalic.Checked ? CyraVex.Document.Template.RDLReport.FontStyleEnum.Italic.ToString() : CyraVex.Document.Template.RDLReport.FontStyleEnum.Normal.ToString());
				changed = true;
			}
			if (changed)
			{
				this.SetStreamChanged();
				this.Invalidate();
			}
		}

		/// <summary>
		/// Underline and line-through share TextDecoration, so checking one clears the other;
		/// unchecking writes None.
		/// </summary>
		private void btnUnderline_Click(object sender, EventArgs e)
		{
			this.btnUnderline.Checked = !this.btnUnderline.Checked;
			this.btnLineThrough.Checked = false;

			List<BaseElement> items = this.GetSelectedBaseElements();
			List<Document.Template.RDLReport.Style> styles = new List<CyraVex.Document.Template.RDLReport.Style>();
			bool changed = false;

			foreach (BaseElement item in items)
			{
                item.Item.Style.TextDecoration = (this.btnUnderline.Checked ? CyraVex.Document.Template.RDLReport.TextDecorationEnum.Underline.ToString() : CyraVex.Document.Template.RDLReport.TextDecorationEnum.None.ToString());
				changed = true;
			}
			if (changed)
			{
				this.SetStreamChanged();
				this.Invalidate();
			}
		}

		/// <summary>
		/// Checked writes LineThrough and unchecked writes None, and the underline button is
		/// cleared in both cases.
		/// </summary>
		private void btnLineThrough_Click(object sender, EventArgs e)
		{
			this.btnLineThrough.Checked = !this.btnLineThrough.Checked;
			this.btnUnderline.Checked = false;

			List<BaseElement> items = this.GetSelectedBaseElements();
			List<Document.Template.RDLReport.Style> styles = new List<CyraVex.Document.Template.RDLReport.Style>();
			bool changed = false;

			foreach (BaseElement item in items)
			{
                item.Item.Style.TextDecoration = (this.btnLineThrough.Checked ? CyraVex.Document.Template.RDLReport.TextDecorationEnum.LineThrough.ToString() : CyraVex.Document.Template.RDLReport.TextDecorationEnum.None.ToString());
				changed = true;
			}
			if (changed)
			{
				this.SetStreamChanged();
				this.Invalidate();
			}
		}

		/// <summary>
		/// Cancelling the dialog changes nothing. After OK the swatch is repainted through
		/// UpdateButtonsFromElements before the snapshot.
		/// </summary>
		private void btnTextBackground_Click(object sender, EventArgs e)
		{
			ColorDialog colorDialog = new ColorDialog();
			if (colorDialog.ShowDialog() == DialogResult.OK)
			{
				List<BaseElement> items = this.GetSelectedBaseElements();
				List<Document.Template.RDLReport.Style> styles = new List<CyraVex.Document.Template.RDLReport.Style>();
				bool changed = false;

				foreach (BaseElement item in items)
				{
                    item.Item.Style.BackgroundColor = new CyraVex.Document.Template.RDLReport.ReportColor(colorDialog.Color);
					changed = true;
				}
				if (changed)
				{
					this.UpdateButtonsFromElements();

					this.SetStreamChanged();
					this.Invalidate();
				}
			}
		}

		/// <summary>
		/// Same flow as the background colour, writing the style's Color instead.
		/// </summary>
		private void btnTextColor_Click(object sender, EventArgs e)
		{
			ColorDialog colorDialog = new ColorDialog();
			if (colorDialog.ShowDialog() == DialogResult.OK)
			{
				List<BaseElement> items = this.GetSelectedBaseElements();
				List<Document.Template.RDLReport.Style> styles = new List<CyraVex.Document.Template.RDLReport.Style>();
				bool changed = false;

				foreach (BaseElement item in items)
				{
                    item.Item.Style.Color = new CyraVex.Document.Template.RDLReport.ReportColor(colorDialog.Color);
					changed = true;
				}
				if (changed)
				{
					this.UpdateButtonsFromElements();

					this.SetStreamChanged();
					this.Invalidate();
				}
			}
		}

		private void btnPreview_Click(object sender, EventArgs e)
		{
			// For the CyraVex render type, preview is the RDL view. Otherwise a ReportViewer form
			// is filled, and it is shown only if generation succeeds.
			if (this.document.RenderType == ReportDocumentLayout.RenderTypeEnum.CyraVex)
			{
				this.btnViewRDL_Click(sender, e);
				return;
			}
			// If generation changes the number of document filters, the stream is marked changed;
			// a null filter list counts as zero.
			int oldFilterCount = this.document.Filters == null ? 0 : this.document.Filters.Count;
			PreviewForm ifpform = new PreviewForm(this.document);
			Microsoft.Reporting.WinForms.ReportViewer viewer = ifpform.ReportViewer;
			this.document.PreviewInitEvents(viewer);

			if (this.document.PreviewGenerate(viewer, true)) ifpform.Show();

			if (this.document.Filters != null && this.document.Filters.Count != oldFilterCount)
			{
				this.loopBack.State = CyraVex.Designer.PlugIn.StreamState.Changed;
			}

			// Show is modeless and returns at once, so the preview events are detached right after
			// the form appears.
			this.document.PreviewDisposeEvents(viewer);
		}

		/// <summary>
		/// Loads data for the picker's current selection, which may differ from the data space's
		/// own selection.
		/// </summary>
		private void btnLoadData_Click(object sender, EventArgs e)
		{
			this.document.LoadData(layoutData.Selection);
		}

		private void contentLanguage_DropDownItemClicked(object sender, ToolStripItemClickedEventArgs e)
		{
			// Items without a Tag are ignored; otherwise the data language is set and data is
			// reloaded in that language.
			ToolStripMenuItem item = (ToolStripMenuItem)e.ClickedItem;
			if (item.Tag != null)
			{
				tsbtnContentLanguage.Image = item.Image;
				tsbtnContentLanguage.Tag = item.Tag;
				this.document.DataLanguage = (Resources.Text.Languages)item.Tag;
				this.document.LoadData(layoutData.Selection);
			}
		}

		/// <summary>
		/// Shows the report parameters dialog modally.
		/// </summary>
		private void btnReportParameters_Click(object sender, EventArgs e)
		{
			ReportParameters dialog = new ReportParameters(this);
			dialog.ShowDialog();
		}

		/// <summary>
		/// Writes the typed family name to every selected element unless internalSetText is set,
		/// and then records one snapshot.
		/// </summary>
		private void cbFontName_SelectedIndexChanged(object sender, EventArgs e)
		{
			List<BaseElement> items = this.GetSelectedBaseElements();
			List<Document.Template.RDLReport.Style> styles = new List<CyraVex.Document.Template.RDLReport.Style>();
			bool changed = false;

			foreach (BaseElement item in items)
			{
				if (!internalSetText)
				{
                    item.Item.Style.FontFamily = this.cbFontName.Text;
					changed = true;
				}
			}
			if (changed && !internalSetText)
			{
				this.SetStreamChanged();
				this.Invalidate();
			}
		}

		/// <summary>
		/// The combo text is converted through ConvertTexts2Values with each element's data set
		/// name before it is stored as the font size.
		/// </summary>
		private void cbFontSize_SelectedIndexChanged(object sender, EventArgs e)
		{
			List<BaseElement> items = this.GetSelectedBaseElements();
			List<Document.Template.RDLReport.Style> styles = new List<CyraVex.Document.Template.RDLReport.Style>();
			bool changed = false;

			foreach (BaseElement item in items)
			{
				if (!internalSetText)
				{
                    item.Item.Style.FontSize = this.Document.ConvertTexts2Values(item.DataSetName, this.cbFontSize.Text);
					changed = true;
				}
			}
			if (changed && !internalSetText)
			{
				this.SetStreamChanged();
				this.Invalidate();
			}
		}

		/// <summary>
		/// A data-space change is recorded as an edit and re-evaluates which data buttons are
		/// enabled.
		/// </summary>
		private void document_DataSpaceChanged()
		{
			this.SetStreamChanged();
			this.EnableButtons();
		}


		/// <summary>
		/// Resizes the surface without an undo snapshot.
		/// </summary>
		private void document_SizeChange(object sender, EventArgs e)
		{
			this.SetDocumentSize(false);
		}

		/// <summary>
		/// Only the children of ReportElement roots are searched, so the report element itself is
		/// never returned; each child comes before its selected descendants.
		/// </summary>
		private List<BaseElement> GetSelectedBaseElements()
		{
			List<BaseElement> items = new List<BaseElement>();
			foreach (IElement i in this.Items)
			{
				if (i is ReportElement)
				{
					foreach (BaseElement be in ((ReportElement)i).Childs)
					{
						if (be.Selected)
						{
							items.Add(be);
						}
						this.AddSelectedChildBaseElements(be, items);
					}
				}
			}
			return items;
		}

		/// <summary>
		/// Currently only sets the white surface colour and repaints.
		/// </summary>
		private void InitSettings()
		{
			this.SetSurfaceColor();
		}

		/// <summary>
		/// Takes the current client from the plug-in context and re-evaluates the buttons that
		/// depend on it.
		/// </summary>
		private void loopBack_OnConnectionStateChanged()
		{
			document.Client = CyraVex.Designer.PlugIn.Context.Client;
			this.EnableButtons();
		}


		/// <summary>
		/// Acts through the first selected element that is not moved by its parent, and stops after
		/// it.
		/// </summary>
		private void MoveElements(string key)
		{
			List<BaseElement> items = this.GetSelectedBaseElements();

			foreach (BaseElement be in items)
			{
				if (be.ParentMove == false)
				{
					switch (key)
					{
						case "MoveUp":
							be.MoveUpSelected();
							this.SetStreamChanged();
							this.Invalidate();
							break;
						case "MoveDown":
							be.MoveDownSelected();
							this.SetStreamChanged();
							this.Invalidate();
							break;
						case "MoveLeft":
							be.MoveLeftSelected();
							this.SetStreamChanged();
							this.Invalidate();
							break;
						case "MoveRight":
							be.MoveRightSelected();
							this.SetStreamChanged();
							this.Invalidate();
							break;

					}
					break;
				}
			}
		}

		/// <summary>
		/// Same rule as MoveElements: one call through the first eligible element, then the loop
		/// ends.
		/// </summary>
		private void MoveElementsZIndex(string key)
		{
			List<BaseElement> items = this.GetSelectedBaseElements();

			foreach (BaseElement be in items)
			{
				if (be.ParentMove == false)
				{
					switch (key)
					{
						case "IndexToFront":
							be.ZIndexFront();
							this.SetStreamChanged();
							break;
						case "IndexToBack":
							be.ZIndexBack();
							this.SetStreamChanged();
							break;
						case "IndexFront":
							be.ZIndexUp();
							this.SetStreamChanged();
							break;
						case "IndexBack":
							be.ZIndexDown();
							this.SetStreamChanged();
							break;
					}
					break;
				}
			}
		}

		/// <summary>
		/// Paints a white background with a temporary style into the clip area; the returned flag
		/// marks the event handled.
		/// </summary>
		private void PaintBackground(GraphicsArgs e)
		{
			CyraVex.Document.Template.RDLReport.Style style = new Document.Template.RDLReport.Style();
			style.BackgroundColor = new Document.Template.RDLReport.ReportColor(Color.White);
			e.Handled = BaseElement.DrawBorderAndBackground(e.Context.Graphics, style, null, CyraVex.Document.Template.RDLReport.BackgroundRepeatEn.Repeat, true, e.Clip, Color.Empty, 0, 0);
		}

		private void ReportLayout_OnDrawBackground(GraphicsArgs e)
		{
			if (this.document != null)
			{
				// The graphics are shifted right by the row header and down by the selection
				// border, and the clip is moved back by the same amounts so it stays aligned with
				// the shifted drawing. Example: a clip at (100, 50) becomes (100 −
				// RowHeaderPixels, 50 − SelectionBorderPixels).
				e.Context.Graphics.TranslateTransform(ReportElement.RowHeaderPixels, ReportElement.SelectionBorderPixels);

				int Width = e.Clip.Width;
				int Height = e.Clip.Height;
				int Left = e.Clip.Left - ReportElement.RowHeaderPixels;
				int Top = e.Clip.Top - ReportElement.SelectionBorderPixels;
				Rectangle rect = new Rectangle(new Point(Left, Top), new Size(Width, Height));
				e.Clip = rect;


				this.PaintBackground(e);
			}
		}

		/// <summary>
		/// Adds the new element to the document, then renumbers z-indexes from the item count down,
		/// so with three items the first gets 3 and the last gets 1. Items that are not
		/// BaseElements still use up a number.
		/// </summary>
		private void ReportLayout_OnElementAdded(int index, IElement item)
		{
			this.document.AddElement(item);

			int zIndex = this.Items.Count;
			foreach (IElement i in this.Items)
			{
				BaseElement ie = i as BaseElement;
				if (ie != null)
					ie.ZIndex = zIndex;
				zIndex--;
			}
		}

		private void ReportLayout_OnElementRemoved(int index, IElement item)
		{
			// Removes the element's report item from the document model.
			this.document.RemoveItem(((BaseElement)item).Item);
		}

		/// <summary>
		/// Copies the surface grid flags into the report so they are serialized with it; the
		/// spacing is not copied.
		/// </summary>
		private void UpdateReportGridFromSurface()
		{
			CyraVex.Document.Template.RDLReport.Report rep = this.Document.Report;
			if (rep != null)
			{
				rep.DrawGrid = this.SurfaceSnapDraw;
				rep.SnapToGrid = this.SurfaceSnapEnabled;
			}
		}

		/// <summary>
		/// Steps back one snapshot and rebuilds the document from it. At position 0 nothing is
		/// restored, but the button states are still refreshed.
		/// </summary>
		private void Undo()
		{
			if (this.UndoPosition > 0)
			{
				this.UndoPosition--;

				MemoryStream stream = this.UndoList[this.UndoPosition];
				RestoreDocument(stream);

				if (this.LoopBack != null)
					this.LoopBack.State = CyraVex.Designer.PlugIn.StreamState.Changed;
			}
			this.DoClickState("Undo", (this.UndoPosition > 0));
			this.DoClickState("Redo", (this.UndoPosition < this.UndoList.Count - 1));
		}


		private void PropertyGrid_ComboObjectChanged(object sender, EventArgs e)
		{
			// Choosing a single element in the grid's combo makes it the only selected element;
			// multi-object selections are ignored.
			Controls.Property.SimplePropertyGrid grid = sender as Controls.Property.SimplePropertyGrid;
			if (grid != null)
			{
				if (grid.SelectedObjects.Length == 1)
				{
					BaseElement element = grid.SelectedObject as BaseElement;
					if (element != null)
					{
						element.DeselectAllElements();
						element.Selected = true;

						this.Invalidate();
					}
				}
			}
		}



		private void PropertyGrid_PropertyValueChanged(object s, PropertyValueChangedEventArgs e)
		{
			// A chart's picture follows what the grid set (its kept chart's type).
			ChartElement chart = this.PropertyGrid.SelectedObject as ChartElement;
			if (chart != null)
				chart.RenderingBitmap = null;
			// Every grid edit records a snapshot, redraws the surface and refreshes the grid.
			this.SetStreamChanged();
			this.Invalidate();
			this.PropertyGrid.Refresh();
		}

		/// <summary>
		/// Same single-object selection rule as PropertyGrid_ComboObjectChanged.
		/// </summary>
		private void PropertyGrid_SelectedObjectsChanged(object sender, EventArgs e)
		{
			Controls.Property.SimplePropertyGrid grid = sender as Controls.Property.SimplePropertyGrid;
			if (grid != null)
			{
				if (grid.SelectedObjects.Length == 1)
				{
					BaseElement element = grid.SelectedObject as BaseElement;
					if (element != null)
					{
						element.DeselectAllElements();
						element.Selected = true;

						this.Invalidate();
					}
				}
			}
		}


		/// <summary>
		/// Steps forward one snapshot when one exists after the current position; button states are
		/// refreshed either way.
		/// </summary>
		private void Redo()
		{
			if (this.UndoPosition < this.UndoList.Count - 1)
			{
				this.UndoPosition++;

				MemoryStream stream = this.UndoList[this.UndoPosition];
				RestoreDocument(stream);

				if (this.LoopBack != null)
					this.LoopBack.State = CyraVex.Designer.PlugIn.StreamState.Changed;
			}
			this.DoClickState("Undo", (this.UndoPosition > 0));
			this.DoClickState("Redo", (this.UndoPosition < this.UndoList.Count - 1));
		}

		/// <summary>
		/// After the base refresh, each top-level element updates the property grid.
		/// </summary>
		public override void Refresh()
		{
			base.Refresh();

			foreach (IElement i in Items)
			{
				if (i != null)
				{
					BaseElement be = i as BaseElement;
					if (be != null)
						be.UpdatePropertyGrid();
				}
			}
		}


		/// <summary>
		/// Re-reads the texts of the buttons that exist. Language items are renamed by matching
		/// their Tag with the available languages, so items whose language is no longer listed keep
		/// their old text.
		/// </summary>
		public override void Localize()
		{
			base.Localize();

			Assembly myAssembly = System.Reflection.Assembly.GetExecutingAssembly();

			if (this.btnLoadData != null)
				this.btnLoadData.Text = CyraVex.Resources.Text.GetLocal(myAssembly, "CyraVex.Designer.RDLReport.ReportLayout.LoadData");

			if (this.tsbtnContentLanguage != null)
			{
				this.tsbtnContentLanguage.ToolTipText = CyraVex.Resources.Text.GetLocal(myAssembly, "CyraVex.Designer.RDLReport.ReportLayout.LoadData");

				CyraVex.Resources.Text.LanguagesInfo[] languageList = CyraVex.Resources.Text.GetAvailableLanguages();

				foreach (ToolStripItem item in this.tsbtnContentLanguage.DropDownItems)
				{
					if (item.Tag != null)
					{
						for (int i = 0; i < languageList.Length; i++)
						{
							if (languageList[i].Language == (Resources.Text.Languages)item.Tag)
							{
								item.Text = languageList[i].Name;
								break;
							}
						}
					}
				}
			}

			if (this.btnPreview != null)
				this.btnPreview.Text = CyraVex.Resources.Text.GetLocal(myAssembly, "CyraVex.Designer.RDLReport.ReportLayout.Preview");

			if (this.btnText != null)
				this.btnText.Text = CyraVex.Resources.Text.GetLocal(myAssembly, "CyraVex.Designer.RDLReport.ReportLayout.Text");

			if (this.btnAlignLeft != null)
				this.btnAlignLeft.Text = CyraVex.Resources.Text.GetLocal(myAssembly, "CyraVex.Designer.RDLReport.ReportLayout.AlignLeft");
			if (this.btnAlignCenter != null)
				this.btnAlignCenter.Text = CyraVex.Resources.Text.GetLocal(myAssembly, "CyraVex.Designer.RDLReport.ReportLayout.AlignCenter");
			if (this.btnAlignRight != null)
				this.btnAlignRight.Text = CyraVex.Resources.Text.GetLocal(myAssembly, "CyraVex.Designer.RDLReport.ReportLayout.AlignRight");
			if (this.btnBold != null)
				this.btnBold.Text = CyraVex.Resources.Text.GetLocal(myAssembly, "CyraVex.Designer.RDLReport.ReportLayout.Bold");
			if (this.btnItalic != null)
				this.btnItalic.Text = CyraVex.Resources.Text.GetLocal(myAssembly, "CyraVex.Designer.RDLReport.ReportLayout.Italic");
			if (this.btnUnderline != null)
				this.btnUnderline.Text = CyraVex.Resources.Text.GetLocal(myAssembly, "CyraVex.Designer.RDLReport.ReportLayout.Underline");
			if (this.btnLineThrough != null)
				this.btnLineThrough.Text = CyraVex.Resources.Text.GetLocal(myAssembly, "CyraVex.Designer.RDLReport.ReportLayout.LineThrough");
			if (this.btnTextBackground != null)
				this.btnTextBackground.Text = CyraVex.Resources.Text.GetLocal(myAssembly, "CyraVex.Designer.RDLReport.ReportLayout.TextBackground");
			if (this.btnTextColor != null)
				this.btnTextColor.Text = CyraVex.Resources.Text.GetLocal(myAssembly, "CyraVex.Designer.RDLReport.ReportLayout.TextColor");

			if (this.openTemplate != null)
				this.openTemplate.ToolTipText = CyraVex.Resources.Text.GetLocal(myAssembly, "OpenTemplate");
			// The grid is refreshed only while this layout is active.
			if (Active && this.PropertyGrid != null)
				this.PropertyGrid.Refresh();
		}


		/// <summary>
		/// Rebuilds the root element from the current document without deserializing it, with the
		/// add/remove handlers detached during the rebuild.
		/// </summary>
		public void RefreshReportLayout()
		{
			this.OnElementAdded -= new ElementAdded(ReportLayout_OnElementAdded);
			this.OnElementRemoved -= new ElementRemoved(ReportLayout_OnElementRemoved);

			this.ClearItems();

			IElement reportElement = new ReportElement(this.document);
			reportElement.Context = this.GetElementContext();
			this.Items.Add(reportElement);
			reportElement.Bounds = reportElement.Bounds;
			this.Refresh();

			this.OnElementAdded += new ElementAdded(ReportLayout_OnElementAdded);
			this.OnElementRemoved += new ElementRemoved(ReportLayout_OnElementRemoved);

			this.EnableButtons();
		}


		private void RestoreDocument(MemoryStream stream)
		{
			// The stream is rewound first because serializing and CheckStreamChanged leave its
			// position at the end.
			stream.Seek(0, SeekOrigin.Begin);
			document.Deserialize(stream);
			// Data sources, data sets, visibility toggles, size and grid are rebuilt from the
			// restored report before the element tree is recreated.
			this.document.CreateDataSourceAndDataSet();
			this.document.UpdateVisibilityToggleItems();
			this.SetDocumentSize(false);
			this.UpdateSurfaceGridFromReport();

			// Same handler-detached rebuild as in Open, so the restored document is not altered
			// while the tree is recreated.
			this.OnElementAdded -= new ElementAdded(ReportLayout_OnElementAdded);
			this.OnElementRemoved -= new ElementRemoved(ReportLayout_OnElementRemoved);

			this.ClearItems();

			IElement reportElement = new ReportElement(this.document);
			reportElement.Context = this.GetElementContext();
			this.Items.Add(reportElement);
			reportElement.Bounds = reportElement.Bounds;

			if (this.document.RenderType == ReportDocumentLayout.RenderTypeEnum.CyraVex)
				this.document.UpdateExtensions(false);

			this.InitSettings();
			this.Refresh();

			this.OnElementAdded += new ElementAdded(ReportLayout_OnElementAdded);
			this.OnElementRemoved += new ElementRemoved(ReportLayout_OnElementRemoved);

			this.EnableButtons();
			this.SurfaceGripEnabled = false;
			this.UpdateBoxForVersion();
		}

		/// <summary>
		/// Makes the surface the same size as the control.
		/// </summary>
		private void reportLayoutBody_SizeChanged(object sender, EventArgs e)
		{
			this.SurfaceSize = this.Size;
		}


		/// <summary>
		/// Height is the header, body and footer heights in pixels plus a selection border above
		/// and below; width is the report width plus the row header and one border. Example: a
		/// 50-pixel header, a 400-pixel body and no footer give 450 plus two borders. The surface
		/// changes only when one dimension differs.
		/// </summary>
		private void SetDocumentSize(bool UpdateStreamChanged)
		{
			Size prevSize = this.SurfaceSize;

			int Height = 0;
			if (this.document.Report.PageHeader != null)
				Height += UnitToPixel(this.document.Report.PageHeader.Height);
			Height += UnitToPixel(this.document.Report.Body.Height);
			if (this.document.Report.PageFooter != null)
				Height += UnitToPixel(this.document.Report.PageFooter.Height);

			int tHeight = Height + ReportElement.SelectionBorderPixels + ReportElement.SelectionBorderPixels;
			int tWidth = UnitToPixel(this.document.Report.Width) + ReportElement.RowHeaderPixels + ReportElement.SelectionBorderPixels;

			if (prevSize.Height != tHeight || prevSize.Width != tWidth)
			{
				this.SurfaceSize = new Size(tWidth, tHeight);
				if (UpdateStreamChanged)
					this.SetStreamChanged();
			}
		}

		/// <summary>
		/// Converts a unit to pixels through Unit.ToPixel.
		/// </summary>
		internal static int UnitToPixel(Unit unit)
		{
			return Unit.ToPixel(unit);
		}

		/// <summary>
		/// Builds a unit of the given type from a pixel count through Unit.FromPixel.
		/// </summary>
		internal static Unit UnitFromPixel(int value, Unit.UnitType type)
		{
			return Unit.FromPixel(value, type);
		}


		#endregion
	}
}
