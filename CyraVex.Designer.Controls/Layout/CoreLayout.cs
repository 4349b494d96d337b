/*
 * Implements a design surface that holds elements and links between them, draws them zoomed inside
 * scroll bars, and edits them by mouse, keys and toolbar. OnMouseDown picks the element and handle
 * through GetCurrent and sets the shared drag fields; OnMouseMove applies snapped offsets, grows a
 * rubber band or draws a link; OnMouseUp commits clamped bounds, selections or the new link and
 * clears those fields. Toolbar buttons, keys and SetAction all end in DoClickEvent, each edit
 * first records an undo item, and UndoStateChanged replays additions and removals. Selection is
 * mirrored into an optional property grid while Active is true.
 */
#region Using directives

using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Reflection;
using System.Windows.Forms;
using CyraVex;
using CyraVex.Resources;
using CyraVex.Designer.Controls.Property;
using CyraVex.Designer.Controls.Util;
using CyraVex.Types.Attribute.Strict;
using CyraVex.Designer.Controls.Undo;

#endregion

namespace CyraVex.Designer.Controls.Layout
{
	[TypeConverter(typeof(SimpleBrowseTypeConverter))]
	public partial class CoreLayout : Control, ILocalizable, ISimplePropertyComboItem
	{
		#region enum ActionType

		/// <summary>
		/// Member names double as toolbar button Names and as EventKeys strings, so DoClickEvent
		/// can dispatch on ActionType.ToString(); Add and Delete have no button.
		/// </summary>
		public enum ActionType
		{
			Add,
			Delete,
			Undo,
			Redo,
			DisplayGrid,
			SnapToGrid,
			Group,
			UnGroup,
			IndexToFront,
			IndexToBack,
			IndexFront,
			IndexBack,
			MoveUp,
			MoveDown,
			MoveLeft,
			MoveRight,
			AlignToLeft,
			AlignToCenter,
			AlignToRight,
			AlignToTop,
			AlignToMiddle,
			AlignToBottom,
			DisplayTabIndex,
			AutoSize,
			ZoomIn,
			ZoomDefault,
			ZoomOut,
		}

		/// <summary>
		/// Each constant must equal the matching ActionType name exactly, since DoClickEvent and
		/// DoClickState compare it with ActionType.ToString() and button Names; a mismatch silently
		/// does nothing.
		/// </summary>
		protected class EventKeys
		{
			public const string Add = "Add";
			public const string Delete = "Delete";
			public const string Undo = "Undo";
			public const string Redo = "Redo";
			public const string DisplayGrid = "DisplayGrid";
			public const string SnapToGrid = "SnapToGrid";
			public const string Group = "Group";
			public const string UnGroup = "UnGroup";
			public const string IndexToFront = "IndexToFront";
			public const string IndexToBack = "IndexToBack";
			public const string IndexFront = "IndexFront";
			public const string IndexBack = "IndexBack";
			public const string MoveUp = "MoveUp";
			public const string MoveDown = "MoveDown";
			public const string MoveLeft = "MoveLeft";
			public const string MoveRight = "MoveRight";
			public const string AlignToLeft = "AlignToLeft";
			public const string AlignToCenter = "AlignToCenter";
			public const string AlignToRight = "AlignToRight";
			public const string AlignToTop = "AlignToTop";
			public const string AlignToMiddle = "AlignToMiddle";
			public const string AlignToBottom = "AlignToBottom";
			public const string DisplayTabIndex = "DisplayTabIndex";
			public const string AutoSize = "AutoSize";
			public const string ZoomIn = "ZoomIn";
			public const string ZoomDefault = "ZoomDefault";
			public const string ZoomOut = "ZoomOut";
		}
		#endregion
		#region Active

		private bool active;
		/// <summary>
		/// Active for property gird
		/// </summary>
		public virtual bool Active
		{
			get { return this.active; }
			// Turning it on subscribes to the grid's combo and value events and pushes the element
			// list and current selection; turning it off only unsubscribes, leaving the grid
			// showing what it last received.
			set
			{
				this.active = value;
				if (this.propertyGrid != null)
				{
					if (this.active)
					{
						this.propertyGrid.ComboObjectChanged += new SimplePropertyGrid.OnComboObjectChanged(this.propertyGrid_ComboObjectChanged);
						this.propertyGrid.PropertyValueChanged += new PropertyValueChangedEventHandler(this.propertyGrid_PropertyValueChanged);
						if (this.propertyGrid.Combo != null)
						{
							this.propertyGrid.Combo.IconDraw = true;
						}
						
						this.SelectToCombo();
						this.SelectToGrid();
					}
					else
					{
						this.propertyGrid.ComboObjectChanged -= this.propertyGrid_ComboObjectChanged;
						this.propertyGrid.PropertyValueChanged -= this.propertyGrid_PropertyValueChanged;
					}
				}
			}
		}
		#endregion
		#region PropertyGrid

		private SimplePropertyGrid propertyGrid;
		/// <summary>
		/// Supported property gird combo box
		/// </summary>
		public virtual SimplePropertyGrid PropertyGrid
		{
			get { return this.propertyGrid; }
			// Handlers are removed from the previous grid first so it no longer drives this
			// layout; the new grid is wired and filled only while Active, otherwise the Active
			// setter does that later.
			set
			{
				//
				// Clear if non-null
				if (this.propertyGrid != null)
				{
					this.propertyGrid.ComboObjectChanged -= this.propertyGrid_ComboObjectChanged;
					this.propertyGrid.PropertyValueChanged -= this.propertyGrid_PropertyValueChanged;
				}
				//
				this.propertyGrid = value;
				if (this.Active && this.propertyGrid != null)
				{
					this.propertyGrid.ComboObjectChanged += new SimplePropertyGrid.OnComboObjectChanged(this.propertyGrid_ComboObjectChanged);
					this.propertyGrid.PropertyValueChanged += new PropertyValueChangedEventHandler(this.propertyGrid_PropertyValueChanged);
					if (this.propertyGrid.Combo != null)
					{
						this.propertyGrid.Combo.IconDraw = true;
					}
					
					this.SelectToCombo();
					this.SelectToGrid();
				}
			}
		}
		#endregion
		#region CustomStrip

		private ToolStrip customStrip;
		/// <summary>
		/// Provide custom strip
		/// </summary>
		
		public ToolStrip CustomStrip
		{
			get { return this.customStrip; }
		}
		#endregion
		#region SurfaceMargin

		/// <summary>
		/// Margin in surface units around the design surface; RefreshLayout adds it to the scroll
		/// ranges, ToBase subtracts its left and top, and Draw offsets the surface by it.
		/// </summary>
		private Padding surfaceMargin = new Padding(10, 10, 10, 10);
		public virtual Padding SurfaceMargin
		{
			get { return this.surfaceMargin; }
			set
			{
				this.surfaceMargin = value;
				this.RefreshLayout();
			}
		}
		#endregion
		#region SurfaceSize


		private Size surfaceMinimum = Size.Empty;
		public Size SurfaceMinimum
		{
			get { return this.surfaceMinimum; }
			set { this.surfaceMinimum = value; }
		}

		private Size surfaceMaximum = Size.Empty;
		public Size SurfaceMaximum
		{
			get { return this.surfaceMaximum; }
			set { this.surfaceMaximum = value; }
		}

		private Size surfaceSize = new Size(642, 482);
		public virtual Size SurfaceSize
		{
			get { return this.surfaceSize; }
			// Minimum is applied before maximum and an empty size disables either limit, so with
			// minimum 100x100 and maximum 800x600 a value of 50x900 becomes 100x600; a minimum
			// above the maximum loses to the maximum.
			set
			{
				// ajustement d'après les courants en place
				if (!this.surfaceMinimum.IsEmpty)
				{
					value.Width = Math.Max(value.Width, this.surfaceMinimum.Width);
					value.Height = Math.Max(value.Height, this.surfaceMinimum.Height);
				}
				if (!this.surfaceMaximum.IsEmpty)
				{
					value.Width = Math.Min(value.Width, this.surfaceMaximum.Width);
					value.Height = Math.Min(value.Height, this.surfaceMaximum.Height);
				}
				//
				this.surfaceSize = value;
				this.RefreshLayout();
			}
		}
		#endregion
		#region SurfaceGrip


		private bool surfaceGripEnabled = true;
		#endregion
		#region SurfaceGripColor, SurfaceColor, SurfaceSelectColor

		/// <summary>
		/// Pen and length for the two short grip lines drawn just outside the bottom-right corner
		/// of the surface; the grip hit test in OnMouseMove uses the same length.
		/// </summary>
		private Pen surfaceGripSign;
		private int surfaceGripSize;
		public virtual bool SurfaceGripEnabled
		{
			get { return this.surfaceGripEnabled; }
			set { this.surfaceGripEnabled = value; this.RefreshGraphics(); }
		}

		[Browsable(true)]
		public virtual Color SurfaceGripColor
		{
			get { return this.surfaceGripSign.Color; }
			set { this.surfaceGripSign.Color = value; this.RefreshGraphics(); }
		}

		public virtual Color SurfaceColor
		{
			get { return this.surfaceBack.Color; }
			// The surface colour is baked into the grid tile, so the texture brush is rebuilt
			// rather than only repainted.
			set { this.surfaceBack.Color = value; this.BufferRefresh(); }
		}

		public virtual Color SurfaceSelectColor
		{
			get { return this.surfaceSelect.Color; }
			// No repaint is requested; the dotted pen shows the new colour at the next paint.
			set { this.surfaceSelect.Color = value; }
		}
		#endregion
		#region SurfaceSnapSize, SurfaceSnapColor

		private Size surfaceSnapSize = new Size(10, 10);
		private bool surfaceSnapDraw = true;
		private bool surfaceSnapEnabled = true;
		public virtual Size SurfaceSnapSize
		{
			get { return this.surfaceSnapSize; }
			// Sets the grid tile size and the snap step together; a zero width or height makes the
			// tile bitmap constructor throw and the snap divisions divide by zero.
			set { this.surfaceSnapSize = value; this.BufferRefresh(); }
		}

		public virtual Color SurfaceSnapDotColor
		{
			get { return this.surfaceSnapDot.Color; }
			set { this.surfaceSnapDot.Color = value; this.BufferRefresh(); }
		}

		public virtual bool SurfaceSnapDraw
		{
			get { return this.surfaceSnapDraw; }
			// Keeps the toolbar button's check mark in step with the property; the repaint is left
			// to the caller, as DoDisplayGrid does.
			set { this.surfaceSnapDraw = value; this.bDisplayGrid.Checked = value; }
		}

		public virtual bool SurfaceSnapEnabled
		{
			get { return this.surfaceSnapEnabled; }
			// Same pairing for snapping; the value is read by drags, arrow-key moves and drops.
			set { this.surfaceSnapEnabled = value; this.bSnapToGrid.Checked = value; }
		}
		#endregion
		#region SelectionPen (aka FocusActivityEnabled and/or IsFocused)
		private Pen surfaceSelect;
		private bool focusActivityEnabled;

		/// <summary>
		/// When true, selection frames get the focused look only while the control holds focus;
		/// when false they always get it (the last argument of SelectionPaint).
		/// </summary>
		public virtual bool FocusActivityEnabled
		{
			get { return this.focusActivityEnabled; }
			set { this.focusActivityEnabled = value; this.RefreshGraphics(); }
		}
		#endregion
		#region AutomaticAddingEnabled


		private bool automaticAddingEnabled = true;
		/// <summary>
		/// Gates adding a new element by double-clicking empty surface.
		/// </summary>
		public virtual bool AutomaticAddingEnabled
		{
			get { return this.automaticAddingEnabled; }
			set { this.automaticAddingEnabled = value; }
		}
		#endregion
		#region ScrollBar( Horizontal, Vertical )
		/// <summary>
		/// dragFlag is set by each press and cleared when the press lands on a link or a link
		/// arrow; while set, a left-button move drags elements or grows the rubber band.
		/// </summary>
		private bool dragFlag;
		/// <summary>
		/// dragStart stays true until the first move that changes the point, which is when the
		/// start point gets snapped to the grid.
		/// </summary>
		private bool dragStart;
		/// <summary>
		/// dragUndo is true at each press and goes false once the gesture has recorded its single
		/// undo item; OnMouseUp reads false as meaning something moved or resized.
		/// </summary>
		private bool dragUndo;
		/// <summary>
		/// dragSnap records that the start point was snapped, so the dragged element's own bounds
		/// are snapped with the first applied offset.
		/// </summary>
		private bool dragSnap;
		/// <summary>
		/// dragSurface is armed by hovering over the surface grip and makes the next left drag
		/// resize the surface instead of elements.
		/// </summary>
		private bool dragSurface;
		/// <summary>
		/// dragItem and dragEffect are the element and handle hit at the press; dragEffect also
		/// selects which rules ToDisplay applies.
		/// </summary>
		private IElement dragItem;
		private TransformType dragEffect;
		/// <summary>
		/// dragPoint is the last surface point already applied, so each move applies only the
		/// distance travelled since then.
		/// </summary>
		private Point dragPoint = Point.Empty;
		/// <summary>
		/// dragRect is the rubber band, null except between the first empty-surface drag move and
		/// the release.
		/// </summary>
		private DragRectangle dragRect;
		/// <summary>
		/// When true the foreground draws tab-order boxes and numbers in place of the elements
		/// themselves.
		/// </summary>
		private bool displayTabIndex;
		/// <summary>
		/// dragLinkFrom is the element a link is being drawn from, dragLinkTo the accepted target
		/// under the pointer or null.
		/// </summary>
		private IElement dragLinkFrom;
		private IElement dragLinkTo;
		private VScrollBar vScroll;
		private HScrollBar hScroll;
		/// <summary>
		/// Only permits the vertical bar; RefreshLayout still shows it only when the surface
		/// overflows.
		/// </summary>
		private bool vScrollDraw = true;
		public bool VScrollDraw
		{
			get { return this.vScrollDraw; }
			set { this.vScrollDraw = value; this.RefreshLayout(); }
		}
		public VScrollBar VScroll
		{
			get { return this.vScroll; }
		}
		private bool hScrollDraw = true;
		public bool HScrollDraw
		{
			get { return this.hScrollDraw; }
			set { this.hScrollDraw = value; this.RefreshLayout(); }
		}
		public HScrollBar HScroll
		{
			get { return this.hScroll; }
		}
		#endregion
		#region Items

		/// <summary>
		/// Tracks focus for the selection look; set by OnGotFocus and OnLostFocus.
		/// </summary>
		private bool focused;
		/// <summary>
		/// Index 0 is the front: new elements are inserted there, GetCurrent hit-tests from index
		/// 0, and the foreground paints from the last index down so index 0 is drawn last.
		/// </summary>
		private SynchList<IElement> items;
		public SynchList<IElement> Items
		{
			get { return this.items; }
		}
		#endregion
		#region Link

		/// <summary>
		/// One shared helper that shows link arrows around whichever element the pointer rests on.
		/// </summary>
		private DragLink dragLink;
		/// <summary>
		/// Links are painted back to front like elements and are removed automatically when either
		/// end element leaves items.
		/// </summary>
		private SynchList<ILinkElement> links;

		public SynchList<ILinkElement> Links
		{
			get
			{
				return this.links;
			}
		}
		#endregion
		#region Starter... Menu

		/// <summary>
		/// Display always, but no changes can be applied
		/// </summary>
		private bool readOnly;
		/// <summary>
		/// Setting it goes through SetReadOnly so the editing buttons follow; mouse moves,
		/// releases, double-clicks, arrow keys, Delete and drag-over check the field directly,
		/// while selecting by clicking still works.
		/// </summary>
		public bool ReadOnly
		{
			get { return this.readOnly; }
			set
			{
				this.SetReadOnly(value);
			}
		}

		/// <summary>
		/// Only while true does hovering over an element show its link arrows, which is how drawing
		/// a link starts.
		/// </summary>
		private bool linksEnabled;
		public bool LinksEnabled
		{
			get { return this.linksEnabled; }
			set
			{
				this.linksEnabled = value;
			}
		}

		/// <summary>
		///  display links in property grid, conflics for element

		/// </summary>
		private bool linksPropertyEnabled;
		/// <summary>
		/// When true, selected links go to the property grid along with selected elements.
		/// </summary>
		public bool LinksPropertyEnabled
		{
			get { return this.linksPropertyEnabled; }
			set
			{
				this.linksPropertyEnabled = value;
			}
		}		
		#endregion

		#region BackColor
		public override Color BackColor
		{
			get
			{
				return base.BackColor;
			}
			set
			{
				base.BackColor = value;
				// backBrush fills everything outside the surface and the scroll corner, so it is
				// rebuilt whenever the colour changes.
				this.backBrush = new SolidBrush(this.BackColor);
			}
		}
		#endregion

		#region Private members

		protected UndoManager UndoManager
		{
			get
			{
				return this.reUndo;
			}
		}
		/// <summary>
		/// Zoom factor
		/// </summary>
		protected float factor = 1.0f;
		/// <summary>
		/// Zoom runs from FACTOR_MIN to FACTOR_MAX in FACTOR_STEP increments; repeated float
		/// additions of 0.1 need not land exactly on a limit, so comparisons elsewhere allow half a
		/// step of slack.
		/// </summary>
		private float FACTOR_DEFAULT = 1.0f;
		private float FACTOR_MAX = 4.0f;
		private float FACTOR_MIN = 0.2f;
		private float FACTOR_STEP = 0.1f;
		/// <summary>
		/// Current display
		/// </summary>
		private Rectangle surfaceRect = Rectangle.Empty;

		/// <summary>
		/// Undo manager for data changing
		/// </summary>
		private UndoManager reUndo;

		/// <summary>
		/// While false, scroll-bar value changes do not refresh the surface; code that sets both
		/// bars lowers it first and calls RefreshSurface once afterwards.
		/// </summary>
		private bool flagScroll = true;
		/// <summary>
		/// Enables the filler square where the two scroll bars meet; ToBitmap turns it off while
		/// rendering.
		/// </summary>
		private bool flagCorner;
		private ToolStripButton bUndo;
		private ToolStripButton bRedo;
		private ToolStripButton bGroup;
		private ToolStripButton bUnGroup;
		private ToolStripButton bIndexToFront;
		private ToolStripButton bIndexToBack;
		private ToolStripButton bIndexFront;
		private ToolStripButton bIndexBack;
		private ToolStripButton bDisplayGrid;
		private ToolStripButton bSnapToGrid;
		private ToolStripButton bMoveUp;
		private ToolStripButton bMoveDown;
		private ToolStripButton bMoveLeft;
		private ToolStripButton bMoveRight;
		private ToolStripButton bAlignToLeft;
		private ToolStripButton bAlignToCenter;
		private ToolStripButton bAlignToRight;
		private ToolStripButton bAlignToTop;
		private ToolStripButton bAlignToMiddle;
		private ToolStripButton bAlignToBottom;
		private ToolStripButton bDisplayTabIndex;
		private ToolStripButton bAutoSize;
		private ToolStripButton bZoomIn;
		private ToolStripButton bZoomDefault;
		private ToolStripButton bZoomOut;

		private Brush backBrush;
		private SolidBrush surfaceBack;
		private SolidBrush surfaceSnapDot;
		/// <summary>
		/// Tiled over the surface to show the snap grid; rebuilt by BufferRefresh.
		/// </summary>
		private TextureBrush surfaceBrush;

		private Pen displayGripRect;
		private Pen displayTabBorderPen = new Pen(Color.FromArgb(128, 64, 64, 64));
		private Color displayTabGradientColorFrom = Color.FromArgb(128, 255, 255, 255);
		private Color displayTabGradientColorTo = Color.FromArgb(128, 192, 192, 192);
		private Font displayTabStringFont = new Font("Tahoma", 8, FontStyle.Regular);
		private Brush displayTabStringBrush = new SolidBrush(Color.FromArgb(196, 0, 0, 0));
		private Pen displayTabIndexPen = new Pen(Color.Gray);
		private Brush displayTabIndexBrush = new SolidBrush(Color.White);
		private Font displayTabIndexFont = new Font("Tahoma", 6, FontStyle.Regular);
		private Brush displayTabIndexFontBrush = new SolidBrush(Color.Black);
		#endregion

		#region ctor

		/// <summary>
		/// The lists and their handlers come first, the brushes before BufferRefresh which paints
		/// with them, the buttons before the undo manager which is given two of them, and Localize
		/// last because it sets a tooltip on every button.
		/// </summary>
		public CoreLayout()
		{
			this.items = new SynchList<IElement>();
			this.items.OnItemAdded += new SynchList<IElement>.ItemAdded(this.items_OnItemAdded);
			this.items.OnItemRemoved += new SynchList<IElement>.ItemRemoved(this.items_OnItemRemoved);

			this.links = new SynchList<ILinkElement>();
			this.links.OnItemAdded += new SynchList<ILinkElement>.ItemAdded(this.links_OnItemAdded);
			this.links.OnItemRemoved += new SynchList<ILinkElement>.ItemRemoved(this.links_OnItemRemoved);
			#region Controls Style
			//
			// ControlStyles.UserMouse is essential for focus
			this.SetStyle(ControlStyles.UserPaint | ControlStyles.OptimizedDoubleBuffer | ControlStyles.Opaque | ControlStyles.ResizeRedraw | ControlStyles.UserMouse | ControlStyles.AllPaintingInWmPaint, true);
			#endregion
			#region Brushes and Pen
			//
			this.backBrush = new SolidBrush(this.BackColor);
			this.surfaceBack = new SolidBrush(Color.White);
			this.surfaceSnapDot = new SolidBrush(Color.Black);
			this.surfaceSelect = new Pen(Color.Black);
			this.surfaceSelect.DashStyle = DashStyle.Dot;
			//
			this.surfaceGripSign = new Pen(Color.FromArgb(180, 160, 160));
			this.surfaceGripSize = 6;
			//
			this.displayGripRect = new Pen(Color.FromArgb(150, 150, 150));
			#endregion
			#region Bitmap
			this.BufferRefresh();
			#endregion
			#region Drag&Drop
			this.AllowDrop = true;
			#endregion
			#region ScrollBar( Horizontal, Vertical )
			//
			this.vScroll = new VScrollBar();
			// Both bars start at 0 and step 10 per arrow click and 30 per page; the page size also
			// limits how close to Maximum the Value can get, which RefreshLayout compensates for.
			this.vScroll.Top = 0;
			this.vScroll.Minimum = 0;
			this.vScroll.SmallChange = 10;
			this.vScroll.LargeChange = 30;
			this.vScroll.ValueChanged += new EventHandler(this.scroll_ValueChanged);
			// Resets the cursor so a resize or hand cursor left by the surface does not stay over
			// the bar.
			this.vScroll.MouseEnter += new EventHandler(this.scroll_MouseEnter);
			//
			this.hScroll = new HScrollBar();
			this.hScroll.Left = 0;
			this.hScroll.Minimum = 0;
			this.hScroll.SmallChange = 10;
			this.hScroll.LargeChange = 30;
			this.hScroll.ValueChanged += new EventHandler(this.scroll_ValueChanged);
			this.hScroll.MouseEnter += new EventHandler(this.scroll_MouseEnter);
			//
			this.Controls.AddRange(new Control[] { this.vScroll, this.hScroll });
			#endregion
			#region ToolStrip
			// The strip is built here but not added to the control; a host has to place
			// CustomStrip itself.
			this.customStrip = new ToolStrip();
			this.customStrip.RenderMode = ToolStripRenderMode.Professional;
			this.customStrip.GripStyle = ToolStripGripStyle.Hidden;
			//
			this.bUndo = new ToolStripButton();
			// The Name is what common_Click hands on to DoClickEvent, so it must stay the
			// ActionType name.
			this.bUndo.Name = ActionType.Undo.ToString();
			this.bUndo.Image = Graphic.GetLocalIcon(Assembly.GetExecutingAssembly(), "Layout.Undo.ico").ToBitmap();
			this.customStrip.Items.Add(this.bUndo);
			this.bUndo.Click += new EventHandler(this.common_Click);
			//
			this.bRedo = new ToolStripButton();
			this.bRedo.Name = ActionType.Redo.ToString();
			this.bRedo.Image = Graphic.GetLocalIcon(Assembly.GetExecutingAssembly(), "Layout.Redo.ico").ToBitmap();
			this.customStrip.Items.Add(this.bRedo);
			this.bRedo.Click += new EventHandler(this.common_Click);
			//
			this.customStrip.Items.Add(new ToolStripSeparator());
			//
			this.bGroup = new ToolStripButton();
			// Editing buttons start disabled; RefreshStrip enables them to match the selection.
			this.bGroup.Enabled = false;
			this.bGroup.Name = ActionType.Group.ToString();
			this.bGroup.Image = Graphic.GetLocalIcon(Assembly.GetExecutingAssembly(), "Layout.Group.ico").ToBitmap();
			this.customStrip.Items.Add(this.bGroup);
			this.bGroup.Click += new EventHandler(this.common_Click);
			//
			this.bUnGroup = new ToolStripButton();
			this.bUnGroup.Enabled = false;
			this.bUnGroup.Name = ActionType.UnGroup.ToString();
			this.bUnGroup.Image = Graphic.GetLocalIcon(Assembly.GetExecutingAssembly(), "Layout.UnGroup.ico").ToBitmap();
			this.customStrip.Items.Add(this.bUnGroup);
			this.bUnGroup.Click += new EventHandler(this.common_Click);
			//
			this.customStrip.Items.Add(new ToolStripSeparator());
			//
			this.bIndexToFront = new ToolStripButton();
			this.bIndexToFront.Enabled = false;
			this.bIndexToFront.Name = ActionType.IndexToFront.ToString();
			this.bIndexToFront.Image = Graphic.GetLocalIcon(Assembly.GetExecutingAssembly(), "Layout.IndexToFront.ico").ToBitmap();
			this.customStrip.Items.Add(this.bIndexToFront);
			this.bIndexToFront.Click += new EventHandler(this.common_Click);
			//
			this.bIndexToBack = new ToolStripButton();
			this.bIndexToBack.Enabled = false;
			this.bIndexToBack.Name = ActionType.IndexToBack.ToString();
			this.bIndexToBack.Image = Graphic.GetLocalIcon(Assembly.GetExecutingAssembly(), "Layout.IndexToBack.ico").ToBitmap();
			this.customStrip.Items.Add(this.bIndexToBack);
			this.bIndexToBack.Click += new EventHandler(this.common_Click);
			//
			this.bIndexFront = new ToolStripButton();
			this.bIndexFront.Enabled = false;
			this.bIndexFront.Name = ActionType.IndexFront.ToString();
			this.bIndexFront.Image = Graphic.GetLocalIcon(Assembly.GetExecutingAssembly(), "Layout.IndexFront.ico").ToBitmap();
			this.customStrip.Items.Add(this.bIndexFront);
			this.bIndexFront.Click += new EventHandler(this.common_Click);
			//
			this.bIndexBack = new ToolStripButton();
			this.bIndexBack.Enabled = false;
			this.bIndexBack.Name = ActionType.IndexBack.ToString();
			this.bIndexBack.Image = Graphic.GetLocalIcon(Assembly.GetExecutingAssembly(), "Layout.IndexBack.ico").ToBitmap();
			this.customStrip.Items.Add(this.bIndexBack);
			this.bIndexBack.Click += new EventHandler(this.common_Click);
			//
			this.customStrip.Items.Add(new ToolStripSeparator());
			//
			this.bDisplayGrid = new ToolStripButton();
			// CheckOnClick flips the check before the Click handler runs, and the toggled property
			// then writes the same value back, so button and property stay in step; both start
			// checked to match the true defaults.
			this.bDisplayGrid.CheckOnClick = true;
			this.bDisplayGrid.Checked = true;
			this.bDisplayGrid.Name = ActionType.DisplayGrid.ToString();
			this.bDisplayGrid.Image = Graphic.GetLocalIcon(Assembly.GetExecutingAssembly(), "Layout.DisplayGrid.ico").ToBitmap();
			this.customStrip.Items.Add(this.bDisplayGrid);
			this.bDisplayGrid.Click += new EventHandler(this.common_Click);
			//
			this.bSnapToGrid = new ToolStripButton();
			this.bSnapToGrid.CheckOnClick = true;
			this.bSnapToGrid.Checked = true;
			this.bSnapToGrid.Name = ActionType.SnapToGrid.ToString();
			this.bSnapToGrid.Image = Graphic.GetLocalIcon(Assembly.GetExecutingAssembly(), "Layout.SnapToGrid.ico").ToBitmap();
			this.customStrip.Items.Add(this.bSnapToGrid);
			this.bSnapToGrid.Click += new EventHandler(this.common_Click);
			//
			this.customStrip.Items.Add(new ToolStripSeparator());
			//
			this.bMoveUp = new ToolStripButton();
			this.bMoveUp.Enabled = false;
			this.bMoveUp.Name = ActionType.MoveUp.ToString();
			this.bMoveUp.Image = Graphic.GetLocalIcon(Assembly.GetExecutingAssembly(), "Layout.MoveUp.ico").ToBitmap();
			this.customStrip.Items.Add(this.bMoveUp);
			this.bMoveUp.Click += new EventHandler(this.common_Click);
			//
			this.bMoveDown = new ToolStripButton();
			this.bMoveDown.Enabled = false;
			this.bMoveDown.Name = ActionType.MoveDown.ToString();
			this.bMoveDown.Image = Graphic.GetLocalIcon(Assembly.GetExecutingAssembly(), "Layout.MoveDown.ico").ToBitmap();
			this.customStrip.Items.Add(this.bMoveDown);
			this.bMoveDown.Click += new EventHandler(this.common_Click);
			//
			this.bMoveLeft = new ToolStripButton();
			this.bMoveLeft.Enabled = false;
			this.bMoveLeft.Name = ActionType.MoveLeft.ToString();
			this.bMoveLeft.Image = Graphic.GetLocalIcon(Assembly.GetExecutingAssembly(), "Layout.MoveLeft.ico").ToBitmap();
			this.customStrip.Items.Add(this.bMoveLeft);
			this.bMoveLeft.Click += new EventHandler(this.common_Click);
			//
			this.bMoveRight = new ToolStripButton();
			this.bMoveRight.Enabled = false;
			this.bMoveRight.Name = ActionType.MoveRight.ToString();
			this.bMoveRight.Image = Graphic.GetLocalIcon(Assembly.GetExecutingAssembly(), "Layout.MoveRight.ico").ToBitmap();
			this.customStrip.Items.Add(this.bMoveRight);
			this.bMoveRight.Click += new EventHandler(this.common_Click);
			//
			this.customStrip.Items.Add(new ToolStripSeparator());
			//
			this.bAlignToLeft = new ToolStripButton();
			this.bAlignToLeft.Enabled = false;
			this.bAlignToLeft.Name = ActionType.AlignToLeft.ToString();
			this.bAlignToLeft.Image = Graphic.GetLocalIcon(Assembly.GetExecutingAssembly(), "Layout.AlignToLeft.ico").ToBitmap();
			this.customStrip.Items.Add(this.bAlignToLeft);
			this.bAlignToLeft.Click += new EventHandler(this.common_Click);
			//
			this.bAlignToCenter = new ToolStripButton();
			this.bAlignToCenter.Enabled = false;
			this.bAlignToCenter.Name = ActionType.AlignToCenter.ToString();
			this.bAlignToCenter.Image = Graphic.GetLocalIcon(Assembly.GetExecutingAssembly(), "Layout.AlignToCenter.ico").ToBitmap();
			this.customStrip.Items.Add(this.bAlignToCenter);
			this.bAlignToCenter.Click += new EventHandler(this.common_Click);
			//
			this.bAlignToRight = new ToolStripButton();
			this.bAlignToRight.Enabled = false;
			this.bAlignToRight.Name = ActionType.AlignToRight.ToString();
			this.bAlignToRight.Image = Graphic.GetLocalIcon(Assembly.GetExecutingAssembly(), "Layout.AlignToRight.ico").ToBitmap();
			this.customStrip.Items.Add(this.bAlignToRight);
			this.bAlignToRight.Click += new EventHandler(this.common_Click);
			//
			this.bAlignToTop = new ToolStripButton();
			this.bAlignToTop.Enabled = false;
			this.bAlignToTop.Name = ActionType.AlignToTop.ToString();
			this.bAlignToTop.Image = Graphic.GetLocalIcon(Assembly.GetExecutingAssembly(), "Layout.AlignToTop.ico").ToBitmap();
			this.customStrip.Items.Add(this.bAlignToTop);
			this.bAlignToTop.Click += new EventHandler(this.common_Click);
			//
			this.bAlignToMiddle = new ToolStripButton();
			this.bAlignToMiddle.Enabled = false;
			this.bAlignToMiddle.Name = ActionType.AlignToMiddle.ToString();
			this.bAlignToMiddle.Image = Graphic.GetLocalIcon(Assembly.GetExecutingAssembly(), "Layout.AlignToMiddle.ico").ToBitmap();
			this.customStrip.Items.Add(this.bAlignToMiddle);
			this.bAlignToMiddle.Click += new EventHandler(this.common_Click);
			//
			this.bAlignToBottom = new ToolStripButton();
			this.bAlignToBottom.Enabled = false;
			this.bAlignToBottom.Name = ActionType.AlignToBottom.ToString();
			this.bAlignToBottom.Image = Graphic.GetLocalIcon(Assembly.GetExecutingAssembly(), "Layout.AlignToBottom.ico").ToBitmap();
			this.customStrip.Items.Add(this.bAlignToBottom);
			this.bAlignToBottom.Click += new EventHandler(this.common_Click);
			//
			this.customStrip.Items.Add(new ToolStripSeparator());
			//
			this.bDisplayTabIndex = new ToolStripButton();
			// Starts unchecked to match displayTabIndex being false.
			this.bDisplayTabIndex.CheckOnClick = true;
			this.bDisplayTabIndex.Name = ActionType.DisplayTabIndex.ToString();
			this.bDisplayTabIndex.Image = Graphic.GetLocalIcon(Assembly.GetExecutingAssembly(), "Layout.DisplayTabIndex.ico").ToBitmap();
			this.customStrip.Items.Add(this.bDisplayTabIndex);
			this.bDisplayTabIndex.Click += new EventHandler(this.common_Click);
			//
			this.bAutoSize = new ToolStripButton();
			this.bAutoSize.Enabled = false;
			// A one-shot action, so it never stays checked.
			this.bAutoSize.CheckOnClick = false;
			this.bAutoSize.Name = ActionType.AutoSize.ToString();
			this.bAutoSize.Image = Graphic.GetLocalIcon(Assembly.GetExecutingAssembly(), "Layout.AutoSize.ico").ToBitmap();
			this.customStrip.Items.Add(this.bAutoSize);
			this.bAutoSize.Click += new EventHandler(this.common_Click);
			//
			this.customStrip.Items.Add(new ToolStripSeparator());
			//
			this.bZoomOut = new ToolStripButton();
			this.bZoomOut.Name = ActionType.ZoomOut.ToString();
			this.bZoomOut.Image = Graphic.GetLocalIcon(Assembly.GetExecutingAssembly(), "Layout.ZoomOut.ico").ToBitmap();
			this.customStrip.Items.Add(this.bZoomOut);
			this.bZoomOut.Click += new EventHandler(this.common_Click);
			//
			this.bZoomDefault = new ToolStripButton();
			this.bZoomDefault.Name = ActionType.ZoomDefault.ToString();
			this.bZoomDefault.Image = Graphic.GetLocalIcon(Assembly.GetExecutingAssembly(), "Layout.ZoomDefault.ico").ToBitmap();
			this.customStrip.Items.Add(this.bZoomDefault);
			this.bZoomDefault.Click += new EventHandler(this.common_Click);
			//
			this.bZoomIn = new ToolStripButton();
			this.bZoomIn.Name = ActionType.ZoomIn.ToString();
			this.bZoomIn.Image = Graphic.GetLocalIcon(Assembly.GetExecutingAssembly(), "Layout.ZoomIn.ico").ToBitmap();
			this.customStrip.Items.Add(this.bZoomIn);
			this.bZoomIn.Click += new EventHandler(this.common_Click);
			#endregion
			#region UnDo
			// Clicks on Undo and Redo reach DoClickEvent as no-ops; those two buttons are handed
			// to the manager here instead, and its StateChanged event leads into UndoStateChanged.
			this.reUndo = new UndoManager();
			this.reUndo.RegisterUndo(this.bUndo);
			this.reUndo.RegisterRedo(this.bRedo);
			this.reUndo.StateChanged += new UndoManager.OnStateChanged(this.reUndo_StateChanged);
			#endregion
			this.flagCorner = true;
			// Created before any mouse event, so the handlers can dereference it.
			this.dragLink = new DragLink();
			

			this.Localize();
		}

		/// <summary>
		/// Tooltip texts come from this assembly's resources under "Layout.&lt;Action&gt;.Tooltip"
		/// keys; virtual so a subclass can set texts for its own items.
		/// </summary>
		public virtual void Localize()
		{
			this.bUndo.ToolTipText = CyraVex.Resources.Text.GetLocal( Assembly.GetExecutingAssembly(), "Layout.Undo.Tooltip");
			this.bRedo.ToolTipText = CyraVex.Resources.Text.GetLocal( Assembly.GetExecutingAssembly(), "Layout.Redo.Tooltip");
			this.bGroup.ToolTipText = CyraVex.Resources.Text.GetLocal( Assembly.GetExecutingAssembly(), "Layout.Group.Tooltip");
			this.bUnGroup.ToolTipText = CyraVex.Resources.Text.GetLocal( Assembly.GetExecutingAssembly(), "Layout.UnGroup.Tooltip");
			this.bIndexToFront.ToolTipText = CyraVex.Resources.Text.GetLocal( Assembly.GetExecutingAssembly(), "Layout.IndexToFront.Tooltip");
			this.bIndexToBack.ToolTipText = CyraVex.Resources.Text.GetLocal( Assembly.GetExecutingAssembly(), "Layout.IndexToBack.Tooltip");
			this.bIndexFront.ToolTipText = CyraVex.Resources.Text.GetLocal( Assembly.GetExecutingAssembly(), "Layout.IndexFront.Tooltip");
			this.bIndexBack.ToolTipText = CyraVex.Resources.Text.GetLocal( Assembly.GetExecutingAssembly(), "Layout.IndexBack.Tooltip");
			this.bDisplayGrid.ToolTipText = CyraVex.Resources.Text.GetLocal( Assembly.GetExecutingAssembly(), "Layout.DisplayGrid.Tooltip");
			this.bSnapToGrid.ToolTipText = CyraVex.Resources.Text.GetLocal( Assembly.GetExecutingAssembly(), "Layout.SnapToGrid.Tooltip");
			this.bMoveUp.ToolTipText = CyraVex.Resources.Text.GetLocal( Assembly.GetExecutingAssembly(), "Layout.MoveUp.Tooltip");
			this.bMoveDown.ToolTipText = CyraVex.Resources.Text.GetLocal( Assembly.GetExecutingAssembly(), "Layout.MoveDown.Tooltip");
			this.bMoveLeft.ToolTipText = CyraVex.Resources.Text.GetLocal( Assembly.GetExecutingAssembly(), "Layout.MoveLeft.Tooltip");
			this.bMoveRight.ToolTipText = CyraVex.Resources.Text.GetLocal( Assembly.GetExecutingAssembly(), "Layout.MoveRight.Tooltip");
			this.bAlignToLeft.ToolTipText = CyraVex.Resources.Text.GetLocal( Assembly.GetExecutingAssembly(), "Layout.AlignToLeft.Tooltip");
			this.bAlignToCenter.ToolTipText = CyraVex.Resources.Text.GetLocal( Assembly.GetExecutingAssembly(), "Layout.AlignToCenter.Tooltip");
			this.bAlignToRight.ToolTipText = CyraVex.Resources.Text.GetLocal( Assembly.GetExecutingAssembly(), "Layout.AlignToRight.Tooltip");
			this.bAlignToTop.ToolTipText = CyraVex.Resources.Text.GetLocal( Assembly.GetExecutingAssembly(), "Layout.AlignToTop.Tooltip");
			this.bAlignToMiddle.ToolTipText = CyraVex.Resources.Text.GetLocal( Assembly.GetExecutingAssembly(), "Layout.AlignToMiddle.Tooltip");
			this.bAlignToBottom.ToolTipText = CyraVex.Resources.Text.GetLocal( Assembly.GetExecutingAssembly(), "Layout.AlignToBottom.Tooltip");
			this.bDisplayTabIndex.ToolTipText = CyraVex.Resources.Text.GetLocal( Assembly.GetExecutingAssembly(), "Layout.DisplayTabIndex.Tooltip");
			this.bAutoSize.ToolTipText = CyraVex.Resources.Text.GetLocal( Assembly.GetExecutingAssembly(), "Layout.AutoSize.Tooltip");
			this.bZoomIn.ToolTipText = CyraVex.Resources.Text.GetLocal( Assembly.GetExecutingAssembly(), "Layout.ZoomIn.Tooltip");
			this.bZoomDefault.ToolTipText = CyraVex.Resources.Text.GetLocal( Assembly.GetExecutingAssembly(), "Layout.ZoomDefault.Tooltip");
			this.bZoomOut.ToolTipText = CyraVex.Resources.Text.GetLocal( Assembly.GetExecutingAssembly(), "Layout.ZoomOut.Tooltip");
		}

		/// <summary>
		/// Whatever this returns is assigned to each element's Context when it joins items; the
		/// base returns null.
		/// </summary>
		protected virtual IElementContext GetElementContext()
		{
			// Override it!
			return null;
		}
		#endregion
		#region Event handles

		private void loopBack_OnConnectionStateChanged()
		{
			this.RefreshGrid();
		}

		private void common_Click(object sender, EventArgs e)
		{
			this.StripClicked((ToolStripItem)sender);
		}
		private void common_ItemClicked(object sender, ToolStripItemClickedEventArgs e)
		{
			this.StripClicked(e.ClickedItem);
		}
		/// <summary>
		/// Dispatches on the item's Name, so an item whose Name is not an EventKeys value does
		/// nothing.
		/// </summary>
		protected virtual void StripClicked(ToolStripItem item)
		{
			this.DoClickEvent(item.Name);
		}
		/// <summary>
		/// Update toolbar undo/redo state
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void reUndo_StateChanged(object sender, UndoManager.UndoEventArgs e)
		{
			this.UndoStateChanged(e);
		}

		/// <summary>
		/// Runs on undo and redo. Add/remove items are replayed step by step into the list named by
		/// step.Source, with Insert for ToAdd and Remove for ToRemove, then every element gets a
		/// property change because everyElement is true.
		/// </summary>
		protected virtual void UndoStateChanged(UndoManager.UndoEventArgs e)
		{
			#region Context
			// Property-change items skip this block and only get the notifications and refreshes
			// below.
			if (e.Item.Type == UndoItem.BaseType.Add || e.Item.Type == UndoItem.BaseType.Remove)
			{
				AddRemoveUndoItem item = (AddRemoveUndoItem)e.Item;
				if (item != null)
				{
					for (int i = 0; i < item.Steps.Count; i++)
					{
						// The step's Source reference chooses the list, so elements and links
						// deleted together go back to their own lists.
						AddRemoveUndoItemStep step = (AddRemoveUndoItemStep)item.Steps[i];
						//
						if (step.Source == this.items)
						{
							switch (e.Job)
							{
								case UndoManager.UndoJob.ToAdd:
									// Steps are replayed in recorded order; DoDelete records them
									// by ascending index, so inserting in that order rebuilds the
									// list: removing B (1) and D (3) from A,B,C,D leaves A,C, then
									// B goes back in at 1 and D at 3.
									this.items.Insert((int)step.Index, (IElement)step.Item);
									break;
								case UndoManager.UndoJob.ToRemove:
									this.items.Remove((IElement)step.Item);
									break;
							}
						}
						else if (step.Source == this.links)
						{
							switch (e.Job)
							{
								case UndoManager.UndoJob.ToAdd:
									this.links.Insert((int)step.Index, (ILinkElement)step.Item);
									break;
								case UndoManager.UndoJob.ToRemove:
									this.links.Remove((ILinkElement)step.Item);
									break;
							}
						}
					}
					// The combo is refilled because the set of elements has changed.
					this.SelectToCombo();
				}
			}
			#endregion
			//
			this.LayoutChanged();
			// Every element is notified, not only the selected ones, because undo can change
			// elements outside the selection.
			this.DoPropertyChange(new PropertyChangeArgs(String.Empty), true);
			//
			// grid refresh
			this.RefreshGrid();
			// graphic refresh
			this.RefreshGraphics();
			// strip refresh
			this.RefreshStrip();
		}

		private void propertyGrid_PropertyValueChanged(Object s, PropertyValueChangedEventArgs e)
		{
			this.PropertyChanged(e);
		}

		protected virtual void PropertyChanged(PropertyValueChangedEventArgs e)
		{
			// The old value from the grid event is recorded before anything else reacts, so undo
			// can restore it.
			this.reUndo.AddItem(UndoItem.FromGrid(this.propertyGrid.SelectedObjects, e.ChangedItem, e.OldValue));
			//
			this.LayoutChanged();
			// Only selected elements are notified, with the name of the changed property.
			this.DoPropertyChange(new PropertyChangeArgs(e.ChangedItem.PropertyDescriptor.Name));
			//
			// grid refresh
			//
			this.RefreshGrid();
			// graphic refresh
			this.RefreshGraphics();
			//
		}

		private void propertyGrid_ComboObjectChanged(object sender, EventArgs e)
		{
			for (int i = 0; i < this.items.Count; i++)
			{
				// The element chosen in the grid's combo becomes the only active and selected one;
				// choosing the layout entry matches no element and so clears the selection.
				this.items[i].Active = this.items[i].Selected = this.items[i] == this.propertyGrid.SelectedObject ? true : false;
			}
			//
			this.RefreshGraphics();
			this.RefreshStrip();
		}
		#region ScrollBar( Horizontal, Vertical ) Also Scroll
		private void scroll_ValueChanged(object sender, EventArgs e)
		{
			// Skipped while flagScroll is false so batched programmatic changes refresh only once.
			if (this.flagScroll)
			{
				this.RefreshSurface();
			}
		}
		private void scroll_MouseEnter(object sender, EventArgs e)
		{
			this.Cursor = Cursors.Default;
		}
		#endregion
		#region Synch items
		private void items_OnItemAdded(int index, IElement item)
		{
			if (item != null)
			{
				// Each element gets the layout's context on insertion, including inserts made by
				// undo.
				item.Context = this.GetElementContext();
			}

			if (this.OnElementAdded != null)
			{
				this.OnElementAdded(index, item);
			}
		}
		private void items_OnItemRemoved(int index, IElement item)
		{
			// Attached links are collected first and removed afterwards, because removing from
			// links while indexing through it would skip entries. These removals record no undo of
			// their own; DoDelete removes attached links itself, before the elements, so its undo
			// item covers them.
			List<ILinkElement> links = new List<ILinkElement>();
			for (int i = 0; i < this.links.Count; i++)
			{
				if (this.links[i].From == item || this.links[i].To == item)
				{
					links.Add(this.links[i]);
				}
			}
			
			if (links.Count > 0)
			{
				for (int i = 0; i < links.Count; i++)
				{
					this.links.Remove(links[i]);
				}
			}
			
			//
			if (this.dragLink.Element != null && this.dragLink.Element == item)
			{
				// The arrows must not keep pointing at an element that is no longer on the
				// surface.
				this.dragLink.Element = null;
				this.dragLink.Selected = false;
			}
			
			if (this.OnElementRemoved != null)
			{
				this.OnElementRemoved(index, item);
			}
		}
		private void links_OnItemAdded(int index, ILinkElement link)
		{
			if (this.OnLinkElementAdded != null)
			{
				this.OnLinkElementAdded(index, link);
			}
		}
		private void links_OnItemRemoved(int index, ILinkElement link)
		{
			if (this.OnLinkElementRemoved != null)
			{
				this.OnLinkElementRemoved(index, link);
			}
		}
		#endregion
		#endregion
		#region Synch scroll
		private void display_OnDisplayChanged(Rectangle display)
		{
			if (this.hScroll.Visible || this.vScroll.Visible)
			{
				// flagScroll is lowered while both bars change so RefreshSurface runs once, at the
				// end.
				this.flagScroll = false;
				if (this.hScroll.Visible)
				{
					// display is in unscaled pixels of the margin-plus-surface image, the same
					// units as the scroll values; the value is clamped to Maximum - LargeChange +
					// 1, the highest a bar lets the user reach.
					this.hScroll.Value = Math.Max(this.hScroll.Minimum, Math.Min(this.hScroll.Maximum - this.hScroll.LargeChange + 1, display.X));
				}
				if (this.vScroll.Visible)
				{
					this.vScroll.Value = Math.Max(this.vScroll.Minimum, Math.Min(this.vScroll.Maximum - this.vScroll.LargeChange + 1, display.Y));
				}
				this.flagScroll = true;
				this.RefreshSurface();
			}
		}
		#endregion

		#region LayoutChanged
		/// <summary>
		/// Hook called after each edit has recorded its undo item; the base does nothing.
		/// </summary>
		protected virtual void LayoutChanged()
		{
		}
		#endregion
		#region DoPropertyChange
		private void DoPropertyChange(PropertyChangeArgs e)
		{
			DoPropertyChange(e, false);
		}

		/// <summary>
		/// When everyElement is true every element is notified whatever its selection; otherwise only
		/// selected elements are.
		/// </summary>
		private void DoPropertyChange(PropertyChangeArgs e, bool everyElement)
		{
			for (int i = 0; i < this.items.Count; i++)
			{
				if (everyElement || this.items[i].Selected)
				{
					this.items[i].OnPropertyChange(e);
				}
			}
		}
		#endregion
		#region Surface

		/// <summary>
		/// Make bitmap of surface and only surface
		/// </summary>
		private void BufferRefresh()
		{
			//
			Bitmap bitmap = new Bitmap(this.surfaceSnapSize.Width, this.surfaceSnapSize.Height);
			Graphics g = Graphics.FromImage(bitmap);
			//
			g.FillRectangle(this.surfaceBack, 0, 0, bitmap.Width, bitmap.Height);
			// One tile the size of a snap step, all surface colour except one dot pixel at its
			// origin; tiled by the TextureBrush this puts a dot every snap step, e.g. every 10
			// units for a 10x10 snap.
			g.FillRectangle(this.surfaceSnapDot, 0, 0, 1, 1);
			//
			g.Dispose();
			//
			this.surfaceBrush = new TextureBrush(bitmap);
		}
		#endregion
		#region SetReadOnly

		private void SetReadOnly(bool readOnly)
		{
			this.readOnly = readOnly;

			// Every editing button is disabled first; leaving read-only lets RefreshStrip enable
			// the ones the selection allows, while in read-only RefreshStrip leaves them alone.
			// Grid, snap, tab-index and zoom buttons are untouched.
			this.DoClickState(ActionType.Undo.ToString(), false);
			this.DoClickState(ActionType.Redo.ToString(), false);
			this.DoClickState(ActionType.Group.ToString(), false);
			this.DoClickState(ActionType.UnGroup.ToString(), false);
			this.DoClickState(ActionType.IndexToFront.ToString(), false);
			this.DoClickState(ActionType.IndexToBack.ToString(), false);
			this.DoClickState(ActionType.IndexFront.ToString(), false);
			this.DoClickState(ActionType.IndexBack.ToString(), false);
			this.DoClickState(ActionType.MoveUp.ToString(), false);
			this.DoClickState(ActionType.MoveDown.ToString(), false);
			this.DoClickState(ActionType.MoveLeft.ToString(), false);
			this.DoClickState(ActionType.MoveRight.ToString(), false);
			this.DoClickState(ActionType.AlignToLeft.ToString(), false);
			this.DoClickState(ActionType.AlignToCenter.ToString(), false);
			this.DoClickState(ActionType.AlignToRight.ToString(), false);
			this.DoClickState(ActionType.AlignToTop.ToString(), false);
			this.DoClickState(ActionType.AlignToMiddle.ToString(), false);
			this.DoClickState(ActionType.AlignToBottom.ToString(), false);
			this.DoClickState(ActionType.AutoSize.ToString(), false);

			if (!readOnly)
			{
				this.RefreshStrip();
			}
		}
		#endregion
		#region Other

		/// <summary>
		/// Modify visual object to grid obect property
		/// </summary>
		/// <param name="o"></param>
		/// <returns></returns>
		private Object GetElementPropertyObject(Object o)
		{
			//
			if (o is IPropertyElement)
			{
				// One exposed object is returned alone, several as an array, and a null array
				// falls back to the element itself; drag, move, align and auto-size undo entries
				// record Bounds against this object.
				object[] items = ((IPropertyElement)o).GetSelectedObjects();
				if (items != null)
				{
					if (items.Length == 1)
					{
						return items[0];
					}
					return items;
				}
			}
			return o;
		}

		/// <summary>
		/// Add all visual items to combo box
		/// </summary>
		protected virtual void SelectToCombo()
		{
			if (this.Active)
			{
				if (this.propertyGrid != null)
				{
					// The layout itself is always the first entry, followed by the elements in
					// list order.
					this.propertyGrid.ComboObjects.Clear();
					this.propertyGrid.ComboObjects.Add(this);
					this.propertyGrid.ComboObjects.AddRange(this.items.ToArray());
				}
			}
		}

		/// <summary>
		/// Select only active
		/// </summary>
		protected virtual void SelectToGrid()
		{
			//
			if (this.propertyGrid != null)
			{
				// Selected elements come first in list order, then, when LinksPropertyEnabled is
				// set, the selected links.
				List<Object> target = new List<object>(this.items.Count);
				//
				for (int i = 0; i < this.items.Count; ++i)
				{
					if (this.items[i].Selected)
					{
						target.Add(this.items[i]);
					}
				}
				if (this.linksPropertyEnabled)
				{
					for (int i = 0; i < this.links.Count; ++i)
					{
						if (this.links[i].Selected)
						{
							target.Add(this.links[i]);
						}
					}
				}
				//
				SelectToGrid(target.ToArray());
			}
		}

		/// <summary>
		/// Select only active
		/// </summary>
		protected void SelectToGrid(Object[] o)
		{
			#region Orign code, true select target, default target is custom renderer
			//
			if (this.Active)
			{
				if (this.propertyGrid != null)
				{
					// With nothing selected the grid shows the layout's own properties; focus is
					// taken back afterwards so keys keep reaching this control.
					if (o != null && o.Length > 0)
					{
						this.propertyGrid.SelectedObjects = o;
					}
					else
					{
						this.propertyGrid.SelectedObject = this;
					}
					this.propertyGrid.Refresh();
					//
					this.Focus();
				}
			}
			#endregion
		}

		protected Point ToBase(Point p)
		{
			// Scroll values and margins are in unscaled surface units, so only the client point is
			// divided by the zoom: with factor 2, horizontal value 30 and left margin 10, client X
			// 100 maps to 30 + 50 - 10 = 70.
			return new Point( (int)(this.hScroll.Value + p.X / this.factor) - this.surfaceMargin.Left, (int)(this.vScroll.Value + p.Y / this.factor) - this.surfaceMargin.Top);
		}
		#endregion

		#region Events handles

		protected override void OnSizeChanged(EventArgs e)
		{
			// Resizing changes how much of the surface fits, so scroll ranges and the visible
			// rectangle are recomputed.
			this.RefreshLayout();
			base.OnSizeChanged(e);
		}

		#region Mouse & KeyBord Event

		protected override void OnMouseDown(MouseEventArgs e)
		{
			//
			Point p = this.ToBase(e.Location);
			//
			this.dragFlag = true;
			//
			// Default
			this.dragItem = null;
			// Press position in surface units; later moves measure their offsets from here.
			this.dragPoint = new Point(p.X, p.Y);
			this.dragEffect = TransformType.None;
			this.dragStart = true;
			// The next applied change records one undo item covering the whole gesture.
			this.dragUndo = true;
			this.dragSnap = false;
			this.dragLinkFrom = null;
			this.dragLinkTo = null;
			//
			//
			// 0, Is it you to select that all, exclode multy selection while press ctrl.
			bool flag = true;
			// Ctrl or Shift makes the press add to or remove from the selection instead of
			// replacing it.
			bool multiSelect = (Control.ModifierKeys & (Keys.Control | Keys.Shift)) != 0;
			ItemContext context = this.GetCurrent(p.X, p.Y);
			//
			if (context != null && context.Item != null && context.Item.Selected)
			{
				// Ctrl- or Shift-clicking the body of a selected element deselects it.
				if (multiSelect && ((context.Transform & TransformType.Move) > 0))
				{
					//
					//  If context is selected context while ctrl or shift is pressed ,remove it!!
					context.Item.Active = context.Item.Selected = false;
				}
				// A press on an already selected element keeps the whole selection, so a drag
				// moves all selected elements together.
				flag = false;
			}
			//
			// a link drag
			if (this.dragLink != null && this.dragLink.Element != null && this.dragLink.Selection != TransformType.None && this.dragLink.Selection == (this.dragLink.Contains(p) & (TransformType.Top | TransformType.Bottom | TransformType.Left | TransformType.Right)))
			{
				// A press on the arrow that hover highlighted starts drawing a link from the
				// hovered element; dragFlag is cleared so moves draw the link instead of dragging
				// elements.
				this.dragLink.Selected = true;
				this.dragLinkFrom = dragLink.Element;
				// other action
				this.dragFlag = false;
				flag = false;
			}
			//
			for (int i = 0; i < this.links.Count; ++i)
			{
				//
				if (this.links[i].Selected && this.links[i].Visible && this.links[i].Contains(p))
				{
					// A press on a selected link keeps it selected, or deselects it with Ctrl or
					// Shift, and stops elements from being dragged.
					if (multiSelect)
					{
						this.links[i].Selected = false;
					}
					this.dragFlag = false;
					flag = false;
				}
			}
			//
			// 1, */Action
			if (flag)
			{
				if (!multiSelect)
				{
					// A plain press clears all element and link selection before choosing anew.
					for (int i = 0; i < this.items.Count; ++i)
					{
						this.items[i].Active = this.items[i].Selected = false;
					}
					for (int i = 0; i < this.links.Count; ++i)
					{
						this.links[i].Selected = false;
					}
				}
				//
				// 2, get current
				bool active = true;
				// The pressed element becomes Active only if no element already is, so adding to a
				// selection keeps the first active one.
				for (int i = 0; i < this.items.Count; ++i)
				{
					if (this.items[i].Active)
					{
						active = false;
						break;
					}
				}
				//
				// 3, set current
				if (context != null && context.Item != null)
				{
					//
					// check active item
					if (active)
					{
						context.Item.Active = true;
					}
					context.Item.Selected = true;
					//
					if (!String.IsNullOrEmpty(context.Item.Group))
					{
						// Selecting one member of a group selects the whole group.
						for (int i = 0; i < this.items.Count; i++)
						{
							if (this.items[i].Group == context.Item.Group)
							{
								this.items[i].Selected = true;
							}
						}
					}
				}
				//
				//
				for (int i = 0; i < this.links.Count; ++i)
				{
					//
					if (this.links[i].Visible && this.links[i].Contains(p))
					{
						// The first visible link under the pointer is selected and, even if an
						// element was hit too, element dragging is turned off.
						this.links[i].Selected = true;
						this.dragFlag = false;
						//
						break;
					}
				}
			}
			else if (context != null && context.Item != null && !String.IsNullOrEmpty(context.Item.Group))
			{
				for (int i = 0; i < this.items.Count; i++)
				{
					// Pressing a selected grouped element reselects its group mates; a
					// double-click deselects them instead, leaving that one member selected.
					if (this.items[i] != context.Item && this.items[i].Group == context.Item.Group)
					{
						this.items[i].Selected = e.Clicks == 2 ? false : true ;
					}
				}
			}
			//
			// 9, set drag state in here
			this.dragItem = context != null ? context.Item : null;
			this.dragEffect = context != null && context.Item != null ? context.Transform : TransformType.None;
			//

			if (this.hScroll.Visible || this.vScroll.Visible)
			{
				flag = true;
				if (this.hScroll.Visible)
				{
					// In effect this hits the square where the scroll bars meet, since presses on
					// the bars themselves go to the bar controls.
					flag &= e.Y > this.hScroll.Top && e.Y < this.hScroll.Bottom;
				}
				if (this.vScroll.Visible)
				{
					flag &= e.X > this.vScroll.Left && e.X < this.vScroll.Right;
				}
				if (flag)
				{
					// The whole layout is rendered at zoom 1 with margins, and the viewport passed
					// in is the scroll position plus the client size over the zoom, capped to the
					// bitmap; the pop-up opens above and left of the pointer, and its changes move
					// the scroll bars through display_OnDisplayChanged.
					Bitmap bitmap = this.ToBitmap();
					SmallDisplay display = new SmallDisplay(
						new Size(160, 160),
						bitmap,
						new Rectangle(
							this.hScroll.Value,
							this.vScroll.Value,
							Math.Min(bitmap.Width - this.hScroll.Value, (int)((this.Width - (this.vScroll.Visible && this.hScroll.Visible ? this.vScroll.Width : 0)) / this.factor)),
							Math.Min(bitmap.Height - this.vScroll.Value, (int)((this.Height - (this.vScroll.Visible && this.hScroll.Visible ? this.hScroll.Height : 0)) / this.factor))
						)
					);	
					display.OnDisplayChanged += new SmallDisplay.DisplayChanged(this.display_OnDisplayChanged);
					new PopUp(display).Show(this, e.Location, ToolStripDropDownDirection.AboveLeft);
				}
			}
			
			
			//
			// also select that in grid
			//
			this.SelectToGrid();
			//
			// redraw
			this.RefreshGraphics();
			//
			// strip refresh
			this.RefreshStrip();
			//
			base.OnMouseDown(e);
		}

		protected override void OnMouseMove(MouseEventArgs e)
		{
			if (!this.readOnly)
			{
				Point p = this.ToBase(e.Location);
				//
				if (e.Button == MouseButtons.None)
				{
					// With no button pressed the move only hovers: it picks the cursor, shows link
					// arrows and arms the surface grip.
					ItemContext context = this.GetCurrent(p.X, p.Y);
					if (context != null && context.Item != null)
					{
						if (this.linksEnabled && (this.dragLink != null))
						{
							bool allowed = true;
							if (this.OnDragLinkFrom != null)
							{
								// Subscribers can refuse to show link arrows for an element.
								allowed = this.OnDragLinkFrom(context.Item);
							}
							if (allowed)
							{
								// Assigning a different element resets the arrow highlight inside
								// DragLink.
								this.dragLink.Element = context.Item;
								this.RefreshGraphics();
							}
						}
						//
						this.dragSurface = false;
						// The cursor shows which handle GetCurrent found, e.g. SizeNWSE for a
						// top-left corner.
						this.Cursor = CoreLayout.GetCursor(context.Transform);
						//
					}
					else
					{
						//
						// on link test
						bool onLink = false;
						for (int i = 0; i < this.links.Count; ++i)
						{
							if (this.links[i].Contains(p))
							{
								onLink = true;
								break;
							}
						}
						if (onLink)
						{
							// The hand cursor shows only while no link arrow is highlighted, so
							// the arrow's cross cursor takes precedence.
							if (this.dragLink == null || this.dragLink.Element == null || this.dragLink.Selection == TransformType.None )
							{
								this.Cursor = Cursors.Hand;
							}
						}
						else
						{
							//
							// float mouse to surface
							this.dragSurface = false;
							//
							if (this.surfaceGripEnabled)
							{
								// The grip zone is the three units just right of and below the
								// surface plus surfaceGripSize + 2 units back along each edge:
								// with the default 642x482 surface and size 6, the first test
								// covers X 642 to 645 and Y 474 to 485.
								if (this.surfaceSize.Width <= p.X && p.X <= (this.surfaceSize.Width + 3) && (this.surfaceSize.Height - this.surfaceGripSize - 2) <= p.Y && p.Y <= (this.surfaceSize.Height + 3))
								{
									this.dragSurface = true;
								}
								else if (this.surfaceSize.Height <= p.Y && p.Y <= (this.surfaceSize.Height + 3) && (this.surfaceSize.Width - this.surfaceGripSize - 2) <= p.X && p.X <= (this.surfaceSize.Width + 3))
								{
									this.dragSurface = true;
								}
							}
							//
							this.Cursor = this.dragSurface ? Cursors.SizeNWSE : Cursors.Default;
						}
					}

					// Drops the arrows if their element has left items, for example after an undo
					// removed it.
					if (this.dragLink.Element != null && !this.Items.Contains(this.dragLink.Element))
					{
						this.dragLink.Element = null;
						this.dragLink.Selected = false;
						this.RefreshGraphics();
					}
				}
				else if (e.Button == MouseButtons.Left)
				{
					//
					// drag with selection
					if (this.dragSurface)
					{
						//
						Rectangle change = this.GetChangeOffset(this.dragPoint, p, TransformType.Bottom | TransformType.Right);
						// The Bottom and Right parts of the change grow the surface, so dragging
						// from (642,482) to (650,485) adds 8x3 before SurfaceSize applies its
						// limits; no movement gives an empty change and nothing happens.
						if (!change.IsEmpty)
						{
							if (this.dragUndo)
							{
								// The size before the first change of the gesture is recorded
								// once, so one undo restores the whole resize.
								this.reUndo.AddItem(new PropertyChangeUndoItem(this, "SurfaceSize", this.SurfaceSize));
							
								//
								this.LayoutChanged();
								//
								this.dragUndo = false;
							}
							this.SurfaceSize = new Size(this.SurfaceSize.Width + change.Width, this.SurfaceSize.Height + change.Height);
							//
							this.dragPoint = new Point(p.X, p.Y);
						}
					}
					else if (this.dragFlag)
					{
						//
						// draging
						if (this.dragPoint != p)
						{
							//
							// modify
							bool flagRefresh = false;
							if (this.dragItem != null)
							{
								//
								// snap to a point
								if (this.surfaceSnapEnabled)
								{
									// On the first move the start point is snapped too, so the
									// offset between snapped points is a whole number of steps:
									// with a 10 step, start (23,47) becomes (20,40), pointer
									// (38,47) becomes (30,40), an offset of 10 across.
									if (this.dragStart)
									{
										this.dragPoint = this.ApplyToSnap(this.dragItem, this.dragPoint);
										this.dragSnap = true;
									}
									// p always change
									p = this.ApplyToSnap(this.dragItem, p);
								}

								// GetChangeOffset turns the distance into a move or edge change
								// according to the handle pressed.
								Rectangle change = this.GetChangeOffset(this.dragPoint, p, this.dragEffect);
								
								//
								if (!change.IsEmpty)
								{
									if ( !String.IsNullOrEmpty(this.dragItem.Group) )
									{
										// Group mates are selected before the change is applied so
										// they move with the dragged element.
										for (int i = 0; i < this.items.Count; i++)
										{
											if (this.items[i].Group == this.dragItem.Group)
											{
												this.items[i].Selected = true;
											}
										}
									}
						
									//
									if (this.dragUndo)
									{
										// Old Bounds of every active or selected element are
										// recorded once, before the first offset, against the
										// object GetElementPropertyObject returns.
										PropertyChangeUndoItem item = new PropertyChangeUndoItem();
										for (int i = 0; i < this.items.Count; i++)
										{
											if (this.items[i].Active || this.items[i].Selected)
											{
												item.Add(this.GetElementPropertyObject( this.items[i]), "Bounds", this.items[i].Bounds);
											}
										}
										this.reUndo.AddItem(item);
									
										//
										this.LayoutChanged();
										//
										this.dragUndo = false;
										if (this.dragSnap)
										{
											// With snapping, the dragged element's own bounds are
											// snapped on the first change, so it lands on the grid
											// rather than keeping an off-grid position plus whole
											// steps; other moved elements are not snapped.
											this.dragItem.Bounds = this.ApplyToSnap(this.dragItem, this.dragItem.Bounds, this.dragEffect);
										}
									}
									//
									// do it!
									for (int i = 0; i < this.items.Count; ++i)
									{
										if (this.items[i].Active || this.items[i].Selected)
										{
											// ApplyChangeOffset applies each part only if the
											// element's own Transform allows it, so elements that
											// cannot move stay put in a group drag.
											this.items[i].Bounds = CoreLayout.ApplyChangeOffset(this.items[i].Bounds, change, this.dragEffect, this.items[i].Transform);
										}
									}
									//
									this.dragPoint = new Point(p.X, p.Y);
									flagRefresh = true;
									//
									this.DoPropertyChange(new PropertyChangeArgs("Bounds"));
								}
							}
							else
							{
								//
								if (this.dragRect != null)
								{
									this.dragRect.X2 = p.X;
									this.dragRect.Y2 = p.Y;
								}
								else
								{
									// The first empty-surface drag move creates the band with both
									// corners at the pointer; later moves update only the second
									// corner.
									this.dragRect = new DragRectangle();
									this.dragRect.X1 = p.X;
									this.dragRect.Y1 = p.Y;
									this.dragRect.X2 = p.X;
									this.dragRect.Y2 = p.Y;
								}
								this.dragPoint = new Point(p.X, p.Y);
								flagRefresh = true;
							}
							// After the first differing move the start point is no longer
							// re-snapped.
							this.dragStart = false;
							if (flagRefresh)
							{
								this.RefreshGraphics();
							}
						}
					}
					else if (this.dragLinkFrom != null)
					{
						ItemContext context = this.GetCurrent(p.X, p.Y);
						// The source element itself or empty surface gives a null target.
						IElement item = context != null && context.Item != this.dragLinkFrom ? context.Item : null;
						Cursor cursor = Cursors.Cross;
						if (item != this.dragLinkTo)
						{
							bool allowed = true;
							//
							if (this.OnDragLinkTo != null)
							{
								// Subscribers can refuse a target; a refused target leaves the
								// previous dragLinkTo in place and, over an element, shows the No
								// cursor.
								allowed = this.OnDragLinkTo(this.dragLinkFrom, item);
							}
							if (allowed)
							{
								this.dragLinkTo = item;
							}
							else if (context != null)
							{
								cursor = Cursors.No;
							}
						}
						if (this.Cursor != cursor)
						{
							this.Cursor = cursor;
						}
						//
						this.RefreshGraphics();
					}
				}
                if (this.dragLink !=  null && this.dragLink.Element != null)
                {
                    // Runs whatever the buttons: the arrow under the pointer becomes the
                    // highlight, and leaving both the arrows and the band around the element hides
                    // them.
                    TransformType transform = this.dragLink.Contains(p);
                    if (transform != TransformType.None)
                    {
                        this.dragLink.Selection = transform;
                        //
                        if ((transform & TransformType.Resize) != 0)
                        {
                            // Over an arrow the cross cursor replaces the one chosen above.
                            this.Cursor = Cursors.Cross;
                        }
                    }
                    else
                    {
                        this.dragLink.Element = null;
                    }
                    this.RefreshGraphics();
                }
			}
			base.OnMouseMove(e);
		}

		protected override void OnMouseUp(MouseEventArgs e)
		{
			if (!this.readOnly)
			{
				Point p = this.ToBase(e.Location);
				//
				bool redraw = false;
				//
				if (!this.dragUndo)
				{
					//
					// Out to display if out...
					if (this.dragItem != null)
					{
						// Reached only when the gesture applied a change; dragEffect is still set
						// here, so ToDisplay commits the same clamped bounds the painting showed,
						// for the dragged and every other selected element.
						this.ToDisplay(this.dragItem);
					}
					for (int i = 0; i < this.items.Count; ++i)
					{
						//
						if (this.items[i] != this.dragItem && this.items[i].Selected)
						{
							this.ToDisplay(this.items[i]);
						}
						redraw = true;
					}
				}

				// All drag fields are reset so the next press starts clean.
				this.dragFlag = false;
				//
				this.dragItem = null;
				this.dragPoint = Point.Empty;
				this.dragEffect = TransformType.None;
				this.dragStart = false;
				this.dragUndo = false;
				this.dragSnap = false;
				this.dragSurface = false;
				//
				if (this.dragLink.Element != null)
				{
					// Releasing always hides the link arrows.
					this.dragLink.Element = null;
					this.dragLink.Selected = false;
					redraw = true;
				}
				// draw a rectangle
				if (this.dragRect != null)
				{
					//
					bool first = true;
					for (int i = 0; i < this.items.Count; ++i)
					{
						// As with a click, the first element touched by the band becomes Active
						// only if none already is.
						if (this.items[i].Active)
						{
							first = false;
							break;
						}
					}
					for (int i = 0; i < this.items.Count; ++i)
					{
						// Any overlap with the band is enough; the band is in surface units like
						// the bounds, and hit elements join the current selection.
						if (this.items[i].Bounds.IntersectsWith(this.dragRect.Rectangle))
						{
							if (first)
							{
								this.items[i].Active = true;
								first = false;
							}
							this.items[i].Selected = true;
						}
					}
					for (int i = 0; i < this.links.Count; ++i)
					{
						if (this.links[i].Visible && this.links[i].Intersects( this.dragRect.Rectangle))
						{
							this.links[i].Selected = true;
						}
					}
					//
					this.dragRect = null;
					redraw = true;
				}
				if (this.dragLinkFrom != null || this.dragLinkTo != null )
				{
					if (this.dragLinkFrom != null && this.dragLinkTo != null)
					{
						// A subscriber may supply the link; when none is subscribed or it returns
						// null, CreateDefaultLinkElement is used.
						ILinkElement link = this.OnDemandLinkElement != null ? this.OnDemandLinkElement() ?? this.CreateDefaultLinkElement() : this.CreateDefaultLinkElement();
						//
						link.From = this.dragLinkFrom;
						link.To = this.dragLinkTo;
						// The new link goes to the front of links and is recorded as an addition
						// at index 0.
						this.links.Insert(0, link);
						this.reUndo.AddItem(new AddUndoItem(this.links, link, 0));
						//
						this.LayoutChanged();
					}
					// A link drag that ended without both ends is simply dropped.
					this.dragLinkFrom = null;
					this.dragLinkTo = null;
					redraw = true;
				}
				//
				this.SelectToGrid();
				//
				if (redraw)
				{
					// redraw
					this.RefreshGraphics();
				}
				// strip refresh
				this.RefreshStrip();
			}
			base.OnMouseUp(e);
		}

		protected override void OnMouseDoubleClick(MouseEventArgs e)
		{
			// Only empty surface counts; double-clicking an element adds nothing.
			if (this.AutomaticAddingEnabled && !this.readOnly)
			{
				Point p = this.ToBase(e.Location);
				ItemContext context = this.GetCurrent(p.X, p.Y);
				//
				if (context == null || context.Item == null)
				{
					// DoAdd places the new element at the pointer with its default size.
					this.DoAdd();
				}
			}
			//
			base.OnMouseDoubleClick(e);
		}

		protected override void OnMouseWheel(MouseEventArgs e)
		{
			if (this.vScroll.Visible)
			{
				// Delta is positive when the wheel turns away from the user, so the view scrolls
				// up by that many units, clamped to the reachable range; value 100 with delta 120
				// becomes 0. Setting Value fires ValueChanged, which refreshes the surface.
				int value = this.vScroll.Value - e.Delta;
				value = Math.Max(value, this.vScroll.Minimum);
				value = Math.Min(value, this.vScroll.Maximum - this.vScroll.LargeChange + 1);
				if (value != this.vScroll.Value)
				{
					this.vScroll.Value = value;
				}
			}
			base.OnMouseWheel(e);
		}
		
		protected override bool ProcessDialogKey(Keys keyData)
		{
			// Tab moves the active element to the next one in list order, wrapping to index 0;
			// with no active element nothing changes, and Tab is consumed either way so focus
			// stays here. Shift+Tab is a different key value and is not handled.
			if (keyData == Keys.Tab)
			{
				int current = -1;
				for (int i = 0; i < this.items.Count; i++)
				{
					if (this.items[i].Active)
					{
						current = i;
						break;
					}
				}
				if (current != -1)
				{
					for (int i = 0; i < this.items.Count; i++)
					{
						this.items[i].Active = this.items[i].Selected = false;
					}
					if (current + 1 < this.items.Count)
					{
						current++;
					}
					else
					{
						current = 0;
					}
					
					this.items[current].Active = this.items[current].Selected = true;
					this.SelectToGrid();
					this.RefreshGraphics();
					this.RefreshStrip();
				}
				return true;
			}
			if ((keyData & Keys.Control) == Keys.Control)
			{
				// Ctrl+Z and Ctrl+Y go straight to the undo manager.
				if ((keyData & Keys.KeyCode) == Keys.Z)
				{
					this.reUndo.Undo();
					return true;
				}
				if ((keyData & Keys.KeyCode) == Keys.Y)
				{
					this.reUndo.Redo();
					return true;
				}
				if ((keyData & Keys.KeyCode) == Keys.A)
				{
					// Ctrl+A selects every element and makes the first one Active.
					for (int i = 0; i < this.items.Count; i++)
					{
						if (i == 0)
						{
							this.items[i].Active = true;
						}
						this.items[i].Selected = true;
					}
					//
					this.SelectToGrid();
					this.RefreshGraphics();
					this.RefreshStrip();
					//
					return true;
				}
			}
			return false;
		}

		protected override bool IsInputKey(Keys keyData)
		{
			// Arrows, alone or with Shift, are claimed as input keys so they reach OnKeyDown
			// instead of moving focus.
			if (keyData == Keys.Left || keyData == Keys.Up || keyData == Keys.Right || keyData == Keys.Down)
			{
				return true;
			}
			if (keyData == (Keys.Left | Keys.Shift) || keyData == (Keys.Up | Keys.Shift) || keyData == (Keys.Right | Keys.Shift) || keyData == (Keys.Down | Keys.Shift))
			{
				return true;
			}
			return base.IsInputKey(keyData);
		}

		protected override void OnKeyDown(KeyEventArgs e)
		{
			if (!this.readOnly)
			{
				switch (e.KeyCode)
				{
					// Each press moves the selection one snap step, or one unit without snapping,
					// and records its own undo item; Shift does not change the step.
					case Keys.Up:
						this.DoClickEvent(ActionType.MoveUp.ToString());
						break;
					case Keys.Down:
						this.DoClickEvent(ActionType.MoveDown.ToString());
						break;
					case Keys.Left:
						this.DoClickEvent(ActionType.MoveLeft.ToString());
						break;
					case Keys.Right:
						this.DoClickEvent(ActionType.MoveRight.ToString());
						break;
				}
			}
			base.OnKeyDown(e);
		}

		protected override void OnKeyUp(KeyEventArgs e)
		{
			if (!this.readOnly)
			{
				// Acting on key up deletes once per press, even while the key auto-repeats.
				if (e.KeyCode == Keys.Delete)
				{
					this.DoClickEvent(ActionType.Delete.ToString());
				}
			}
			base.OnKeyUp(e);
		}

		protected override void OnDragOver(DragEventArgs e)
		{
			//
			if (this.readOnly)
			{
				e.Effect = DragDropEffects.None;
				return;
			}
			//
			if (e.Data.GetData(typeof(DragDropObject)) == null)
			{
                // Only drags carrying a DragDropObject are accepted, and only as copies.
                e.Effect = DragDropEffects.None;
			}
			else
			{
                e.Effect = DragDropEffects.Copy;
			}
		}

		protected override void OnDragDrop(DragEventArgs e)
		{
			DragDropObject item = e.Data.GetData(typeof(DragDropObject)) as DragDropObject;
			if (item != null && item.Item != null)
			{
				Point p = Point.Empty;
				// Main content is placed at the left edge one snap step below the surface and the
				// view is scrolled to the bottom-left; other content lands under the drop point,
				// which arrives in screen coordinates.
				if (item.Item.Type == ContentType.Main)
				{
					p = new Point(0, this.surfaceSize.Height + this.surfaceSnapSize.Height);
					//
					this.flagScroll = false;
					this.hScroll.Value = 0;
					this.vScroll.Value = vScroll.Maximum - vScroll.LargeChange + 1;
					this.flagScroll = true;
				}
				else
				{
					p = new Point(e.X, e.Y);
					p = this.PointToClient(p);
					p = ToBase(p);
				}
				if (this.surfaceSnapEnabled)
				{
					// Snapped on the same grid as dragging.
					p = this.ApplyToSnap(item.Item, p);
				}

				// The element gets its default size at the drop point.
				item.Item.Bounds = new Rectangle(p, item.Item.DefaultSize);
				//
				//
				for (int i = 0; i < this.items.Count; ++i)
				{
					this.items[i].Active = this.items[i].Selected = false;
				}
				// The dropped element becomes the only selection and goes to the front of items
				// with an undo record.
				item.Item.Active = item.Item.Selected = true;
				//
				this.items.Insert(0, item.Item);
				this.reUndo.AddItem(new AddUndoItem(this.items, item.Item, 0));
				//
				this.LayoutChanged();
				//
				this.SelectToCombo();
				this.SelectToGrid();
				//
				this.DoPropertyChange(new PropertyChangeArgs(String.Empty));
				this.RefreshGraphics();

				this.RefreshStrip();
			}
		}

		protected override void OnGotFocus(EventArgs e)
		{
			this.focused = true;
			// Repaint because selection frames look different with and without focus.
			this.Invalidate();
			base.OnGotFocus(e);
		}

		protected override void OnLostFocus(EventArgs e)
		{
			this.focused = false;
			this.Invalidate();
			base.OnLostFocus(e);
		}
		#endregion
		#endregion

		#region CallEvent

		/// <summary>
		/// Rename it, the toolstrip's button is also argument
		/// </summary>
		/// <param name="key"></param>
		protected virtual void DoClickEvent(string key)
		{
			// key is a button Name or an ActionType name; unknown keys do nothing. Undo and Redo
			// do nothing here; their buttons are registered with the undo manager in the
			// constructor.
			switch (key)
			{
				case EventKeys.Add:
					{
						this.DoAdd();
						break;
					}
				case EventKeys.Delete:
					{
						this.DoDelete();
						break;
					}
				case EventKeys.Undo:
					//
					break;
				case EventKeys.Redo:
					//
					break;
				case EventKeys.DisplayGrid:
					this.DoDisplayGrid();
					//
					break;
				case EventKeys.SnapToGrid:
					this.DoSnapToGrid();
					//
					break;
				case EventKeys.Group:
					this.DoGroup();
					//
					break;
				case EventKeys.UnGroup:
					this.DoUnGroup();
					//
					break;
				case EventKeys.IndexToFront:
					this.DoIndexToFront();
					//
					break;
				case EventKeys.IndexToBack:
					this.DoIndexToBack();
					//
					break;
				case EventKeys.IndexFront:
					this.DoIndexFront();
					//
					break;
				case EventKeys.IndexBack:
					this.DoIndexBack();
					//
					break;
				case EventKeys.MoveUp:
					this.DoMoveUp();
					//
					break;
				case EventKeys.MoveDown:
					this.DoMoveDown();
					//
					break;
				case EventKeys.MoveLeft:
					this.DoMoveLeft();
					//
					break;
				case EventKeys.MoveRight:
					this.DoMoveRight();
					//
					break;
				case EventKeys.AlignToLeft:
					this.DoAlignToLeft();
					//
					break;
				case EventKeys.AlignToCenter:
					this.DoAlignToCenter();
					//
					break;
				case EventKeys.AlignToRight:
					this.DoAlignToRight();
					//
					break;
				case EventKeys.AlignToTop:
					this.DoAlignToTop();
					//
					break;
				case EventKeys.AlignToMiddle:
					this.DoAlignToMiddle();
					//
					break;
				case EventKeys.AlignToBottom:
					this.DoAlignToBottom();
					//
					break;
				case EventKeys.DisplayTabIndex:
					this.DoDisplayTabIndex();
					//
					break;
				case EventKeys.AutoSize:
					this.DoAutoSize();
					//
					break;
				case EventKeys.ZoomIn:
					this.DoZoomIn();
					//
					break;
				case EventKeys.ZoomDefault:
					this.DoZoomDefault();
					//
					break;
				case EventKeys.ZoomOut:
					this.DoZoomOut();
					//
					break;
			}
		}

		protected virtual void DoClickState(string key, bool enabled)
		{
			// Add, Delete and unknown keys have no button and are ignored.
			switch (key)
			{
				case EventKeys.Undo:
					this.bUndo.Enabled = enabled;
					break;
				case EventKeys.Redo:
					this.bRedo.Enabled = enabled;
					break;
				case EventKeys.Group:
					this.bGroup.Enabled = enabled;
					break;
				case EventKeys.UnGroup:
					this.bUnGroup.Enabled = enabled;
					break;
				case EventKeys.IndexToFront:
					this.bIndexToFront.Enabled = enabled;
					break;
				case EventKeys.IndexToBack:
					this.bIndexToBack.Enabled = enabled;
					break;
				case EventKeys.IndexFront:
					this.bIndexFront.Enabled = enabled;
					break;
				case EventKeys.IndexBack:
					this.bIndexBack.Enabled = enabled;
					break;
				case EventKeys.DisplayGrid:
					this.bDisplayGrid.Enabled = enabled;
					break;
				case EventKeys.SnapToGrid:
					this.bSnapToGrid.Enabled = enabled;
					break;
				case EventKeys.MoveUp:
					this.bMoveUp.Enabled = enabled;
					break;
				case EventKeys.MoveDown:
					this.bMoveDown.Enabled = enabled;
					break;
				case EventKeys.MoveLeft:
					this.bMoveLeft.Enabled = enabled;
					break;
				case EventKeys.MoveRight:
					this.bMoveRight.Enabled = enabled;
					break;
				case EventKeys.AlignToLeft:
					this.bAlignToLeft.Enabled = enabled;
					break;
				case EventKeys.AlignToCenter:
					this.bAlignToCenter.Enabled = enabled;
					break;
				case EventKeys.AlignToRight:
					this.bAlignToRight.Enabled = enabled;
					break;
				case EventKeys.AlignToTop:
					this.bAlignToTop.Enabled = enabled;
					break;
				case EventKeys.AlignToMiddle:
					this.bAlignToMiddle.Enabled = enabled;
					break;
				case EventKeys.AlignToBottom:
					this.bAlignToBottom.Enabled = enabled;
					break;
				case EventKeys.DisplayTabIndex:
					this.bDisplayTabIndex.Enabled = enabled;
					break;
				case EventKeys.AutoSize:
					this.bAutoSize.Enabled = enabled;
					break;
				case EventKeys.ZoomIn:
					this.bZoomIn.Enabled = enabled;
					break;
				case EventKeys.ZoomDefault:
					this.bZoomDefault.Enabled = enabled;
					break;
				case EventKeys.ZoomOut:
					this.bZoomOut.Enabled = enabled;
					break;
			}
		}

		#region Add,Delete
		
		public void SetUndo(UndoItem item)
		{
			// Lets outside code put its own edits on the same undo stack; null is ignored.
			if (item != null)
			{
				this.reUndo.AddItem(item);
			}
		}
		
		private void DoAdd()
		{
			// Without an OnDemandElement subscriber, or when it returns null, nothing is added.
			if (this.OnDemandElement != null)
			{
				IElement item = this.OnDemandElement();
				if (item != null)
				{
					//
					// Position
					//
					if (this.dragRect != null)
					{
						// A live rubber band gives the position and size, each at least
						// MinimumSize; otherwise the pointer position with DefaultSize is used.
						item.Bounds = new Rectangle(this.dragRect.Left, this.dragRect.Top, Math.Max(item.MinimumSize.Width, this.dragRect.Width), Math.Max(item.MinimumSize.Height, this.dragRect.Height));
					}
					else
					{
						Point p = this.ToBase(this.PointToClient(Control.MousePosition));
						item.Bounds = new Rectangle(p.X, p.Y, item.DefaultSize.Width, item.DefaultSize.Height);
					}
					// The new element is made active and selected, but the rest of the selection
					// is not cleared.
					item.Active = item.Selected = true;
					this.items.Insert(0, item);
					this.reUndo.AddItem(new AddUndoItem(this.items, item, 0));
					//
					this.LayoutChanged();
					//
					this.SelectToCombo();
					this.SelectToGrid();
					//
					this.RefreshGraphics();
					//
					this.RefreshStrip();
				}
			}
		}

		private void DoDelete()
		{
			// HashSets keep an element or link from being listed twice, e.g. a selected link that
			// is also attached to a deleted element.
			HashSet<IElement> items = new HashSet<IElement>();
			foreach (IElement element in this.items)
			{
				if (element.Selected)
				{
					items.Add(element);
				}
			}
			
			// Hidden links go only when one of their end elements is deleted.
			HashSet<ILinkElement> links = new HashSet<ILinkElement>();
			foreach (ILinkElement link in this.links)
			{
				if (link.Visible && link.Selected)
				{
					links.Add(link);
				}
			}
			//
			// Other links
			foreach (IElement item in items)
			{
				// Every link attached to a deleted element goes too.
				foreach (ILinkElement link in this.links)
				{
					if (link.From == item || link.To == item)
					{
						links.Add(link);
					}
				}
			}
			//
			// Removes
			if (items.Count > 0 || links.Count > 0)
			{
				//
				// Undo
				RemoveUndoItem undoItem = new RemoveUndoItem();
				// Steps are recorded by ascending index before anything is removed, which is the
				// order UndoStateChanged needs to reinsert them.
				for (int i = 0; i < this.items.Count; ++i)
				{
					if (items.Contains(this.items[i]))
					{
						undoItem.Add(this.items, this.items[i], i);
					}
				}
				for (int i = 0; i < this.links.Count; ++i)
				{
					if (links.Contains(this.links[i]))
					{
						undoItem.Add(this.links, this.links[i], i);
					}
				}
				//
				if (undoItem.Steps.Count > 0)
				{
					// Links are removed before elements, so items_OnItemRemoved finds no attached
					// links left to remove outside this undo record.
					this.reUndo.AddItem(undoItem);
					//
					foreach (ILinkElement link in links)
					{
						this.links.Remove(link);
					}
					
					foreach (IElement item in items)
					{
						this.items.Remove(item);
					}
					
					//
					this.LayoutChanged();
					//
					this.SelectToCombo();
					this.SelectToGrid();
					//
					this.RefreshGraphics();
				}
			}
		}
		#endregion
		#region Group, UnGroup
		private void DoGroup()
		{
			// The active element's hash code becomes the group key shared by every active or
			// selected element.
			IElement item = this.GetActive();
			if (item != null)
			{
				PropertyChangeUndoItem undoItem = new PropertyChangeUndoItem();
				for (int i = 0; i < this.items.Count; i++)
				{
					if (this.items[i].Active || this.items[i].Selected)
					{
						undoItem.Add(this.items[i], "Group", null);
						this.items[i].Group = item.GetHashCode().ToString();
					}
				}
				//
				this.reUndo.AddItem(undoItem);
				this.RefreshStrip();
			}
		}

		private void DoUnGroup()
		{
			//
			PropertyChangeUndoItem undoItem = new PropertyChangeUndoItem();
			//
			for (int i = 0; i < this.items.Count; i++)
			{
				// Selected elements lose their group and are deselected, then the active one is
				// reselected, so the selection shrinks to it; undo restores the old group keys.
				if (this.items[i].Selected)
				{
					undoItem.Add(this.items[i], "Group", this.items[i].Group);
					
					this.items[i].Group = null;
					this.items[i].Selected = false;

				}
				if (this.items[i].Active)
				{
					this.items[i].Selected = true;
				}
			}

			//
			if (undoItem.Steps.Count > 0)
			{
				this.reUndo.AddItem(undoItem);
				this.RefreshStrip();
				//
				this.RefreshGraphics();
			}
		}
		#endregion
		#region IndexToFront, IndexToBack, MoveUp, MoveDown
		private void DoIndexToFront()
		{

			List<ArrayItemTrack> change = new List<ArrayItemTrack>();
			//
			List<IElement> selecteds = this.GetSelected();
			// Taking the selection from last to first and sending each to index 0 keeps its order
			// at the front: with A,B,C,D and B, D selected, D goes first giving D,A,B,C, then B
			// giving B,D,A,C.
			for (int i = selecteds.Count - 1; i >= 0; i--)
			{
				int index = this.items.IndexOf(selecteds[i]);
				this.items.MoveAt(index, 0);
				change.Add(new ArrayItemTrack(selecteds[i], index, 0));

			}
			

			if (change.Count > 0)
			{
				this.reUndo.AddItem(new EventUndoItem(this.DoIndex_Undo, this.DoIndex_Redo, change));
				
				//
				this.LayoutChanged();
				//
				this.RefreshGraphics();
			}
		}
		private void DoIndexToBack()
		{
			List<ArrayItemTrack> change = new List<ArrayItemTrack>();
			//
			List<IElement> selecteds = this.GetSelected();
			for (int i = 0; i < selecteds.Count; i++)
			{
				int index = this.items.IndexOf(selecteds[i]);
				// Taken first to last and each sent to the end, the selection keeps its order at
				// the back.
				this.items.MoveAt(index, this.items.Count - 1);
				change.Add(new ArrayItemTrack(selecteds[i], index, this.items.Count - 1));
			}

			if (change.Count > 0)
			{
				this.reUndo.AddItem(new EventUndoItem(this.DoIndex_Undo, this.DoIndex_Redo, change));
				//
				this.LayoutChanged();
				//
				this.RefreshGraphics();
			}
		}
		private void DoIndexFront()
		{
			List<ArrayItemTrack> change = new List<ArrayItemTrack>();
			//
			List<IElement> selecteds = this.GetSelected();
			// Taken in list order, so a selected element nearer the front has already moved when
			// the next one is checked.
			for (int i = 0; i < selecteds.Count; i++)
			{
				int index = this.items.IndexOf(selecteds[i]);
				// An item at the front, or behind a selected item that could not move, stays.
				if (index == 0 || this.items[index - 1].Selected) continue;
				this.items.MoveAt(index, index - 1);
				change.Add(new ArrayItemTrack(selecteds[i], index, index - 1));
			}
			

			if (change.Count > 0)
			{
				this.reUndo.AddItem(new EventUndoItem(this.DoIndex_Undo, this.DoIndex_Redo, change));
				//
				this.LayoutChanged();
				//
				this.RefreshGraphics();
			}
		}
		private void DoIndexBack()
		{
			List<ArrayItemTrack> change = new List<ArrayItemTrack>();
			//
			List<IElement> selecteds = this.GetSelected();
			// Taken from the back for the same reason as in DoIndexFront.
			for (int i = selecteds.Count - 1; i >= 0; i--)
			{
				int index = this.items.IndexOf(selecteds[i]);
				// An item at the back, or before a selected item that could not move, stays.
				if (index == this.items.Count - 1 || this.items[index + 1].Selected) continue;
				this.items.MoveAt(index, index + 1);
				change.Add(new ArrayItemTrack(selecteds[i], index, index + 1));
			}

			if (change.Count > 0)
			{
				this.reUndo.AddItem(new EventUndoItem(this.DoIndex_Undo, this.DoIndex_Redo, change));
				//
				this.LayoutChanged();
				//
				this.RefreshGraphics();
			}
		}
		private void DoIndex_Undo(object item)
		{
			List<ArrayItemTrack> changes = (List<ArrayItemTrack>)item;
			// Moves are undone in reverse order because each recorded index assumed the moves
			// before it had already happened.
			for (int i = changes.Count - 1; i >= 0; --i)
			{
				this.items.Move(changes[i].Item, changes[i].UndoIndex);
			}
			//
			this.RefreshGraphics();
		}
		private void DoIndex_Redo(object item)
		{
			
			List<ArrayItemTrack> changes = (List<ArrayItemTrack>)item;
			// Redo replays the moves in their original order.
			for (int i = 0; i < changes.Count; ++i)
			{
				this.items.Move(changes[i].Item, changes[i].RedoIndex);
			}
			//
			this.RefreshGraphics();
		}
		#endregion

		#region DisplayGrid, SnapToGrid
		private void DoDisplayGrid()
		{
			// The property setter updates the button's check; the repaint is done here.
			this.SurfaceSnapDraw = !this.SurfaceSnapDraw;

			this.RefreshGraphics();
		}
		private void DoSnapToGrid()
		{
			// No repaint is needed because snapping only affects later edits.
			this.SurfaceSnapEnabled = !this.SurfaceSnapEnabled;
		}
		#endregion

		#region MoveUp,MoveDown,MoveLeft,MoveRight
		private void DoMoveUp()
		{
			this.DoMove_Undo();
			// The Top part of ApplyChangeOffset shifts Y and adds the zero Height, so this is a
			// plain move of one snap step up, or one unit without snapping; elements whose
			// Transform lacks Top stay put. The horizontal moves use Left the same way.
			this.ApplyOffsetForItem(new Rectangle(0, this.surfaceSnapEnabled ? -this.surfaceSnapSize.Height : -1, 0, 0), TransformType.Top);
			this.SelectToGrid();
			this.RefreshGraphics();
		}
		private void DoMoveDown()
		{
			this.DoMove_Undo();
			this.ApplyOffsetForItem(new Rectangle(0, this.surfaceSnapEnabled ? this.surfaceSnapSize.Height : 1, 0, 0), TransformType.Top);
			this.SelectToGrid();
			this.RefreshGraphics();
		}
		private void DoMoveLeft()
		{
			this.DoMove_Undo();
			this.ApplyOffsetForItem(new Rectangle(this.surfaceSnapEnabled ? -this.surfaceSnapSize.Width : -1, 0, 0, 0), TransformType.Left);
			this.SelectToGrid();
			this.RefreshGraphics();
		}
		private void DoMoveRight()
		{
			this.DoMove_Undo();
			this.ApplyOffsetForItem(new Rectangle(this.surfaceSnapEnabled ? this.surfaceSnapSize.Width : 1, 0, 0, 0), TransformType.Left);
			this.SelectToGrid();
			this.RefreshGraphics();
		}

		private void DoMove_Undo()
		{
			//
			PropertyChangeUndoItem undoItem = new PropertyChangeUndoItem();
			// Old Bounds of the selected elements are recorded before each arrow-key move; with
			// nothing selected no undo item is added.
			for (int i = 0; i < this.items.Count; ++i)
			{
				if (this.items[i].Selected)
				{
					undoItem.Add(this.GetElementPropertyObject(this.items[i]), "Bounds", this.items[i].Bounds);
				}
			}
			if (undoItem.Steps.Count > 0)
			{
				this.reUndo.AddItem(undoItem);
				//
				this.LayoutChanged();
			}
		}
		#endregion
		#region AlignToLeft,AlignToCenter,AlignToRight,AlignToTop,AlignToMiddle,AlignToBottom
		private void DoAlignToLeft()
		{
			// The active element is the reference and does not move; every other selected element
			// is aligned to it.
			IElement item = this.GetActive();
			if (item != null)
			{
				this.DoAlign_Undo();
				for (int i = 0; i < this.items.Count; ++i)
				{
					if (!this.items[i].Active && this.items[i].Selected)
					{
						this.items[i].Bounds = new Rectangle(item.Bounds.X, this.items[i].Bounds.Y, this.items[i].Bounds.Width, this.items[i].Bounds.Height);
					}
				}
				this.SelectToGrid();
				this.RefreshGraphics();
			}
		}
		private void DoAlignToCenter()
		{
			IElement item = this.GetActive();
			if (item != null)
			{
				this.DoAlign_Undo();
				for (int i = 0; i < this.items.Count; ++i)
				{
					if (!this.items[i].Active && this.items[i].Selected)
					{
						// Centres are matched: reference X 100 and width 80 with an element of
						// width 40 gives X 120.
						this.items[i].Bounds = new Rectangle(item.Bounds.X + (item.Bounds.Width - this.items[i].Bounds.Width) / 2 , this.items[i].Bounds.Y, this.items[i].Bounds.Width, this.items[i].Bounds.Height);
					}
				}
				this.SelectToGrid();
				this.RefreshGraphics();
			}
		}
		private void DoAlignToRight()
		{
			IElement item = this.GetActive();
			if (item != null)
			{
				this.DoAlign_Undo();
				for (int i = 0; i < this.items.Count; ++i)
				{
					if (!this.items[i].Active && this.items[i].Selected)
					{
						// Right edges are matched: X becomes the reference's right edge minus the
						// element's width.
						this.items[i].Bounds = new Rectangle(item.Bounds.X + item.Bounds.Width - this.items[i].Bounds.Width, this.items[i].Bounds.Y, this.items[i].Bounds.Width, this.items[i].Bounds.Height);
					}
				}
				this.SelectToGrid();
				this.RefreshGraphics();
			}
		}
		private void DoAlignToTop()
		{
			IElement item = this.GetActive();
			if (item != null)
			{
				this.DoAlign_Undo();
				for (int i = 0; i < this.items.Count; ++i)
				{
					if (!this.items[i].Active && this.items[i].Selected)
					{
						this.items[i].Bounds = new Rectangle(this.items[i].Bounds.X, item.Bounds.Y, this.items[i].Bounds.Width, this.items[i].Bounds.Height);
					}
				}
				this.SelectToGrid();
				this.RefreshGraphics();
			}
		}
		private void DoAlignToMiddle()
		{
			IElement item = this.GetActive();
			if (item != null)
			{
				this.DoAlign_Undo();
				for (int i = 0; i < this.items.Count; ++i)
				{
					if (!this.items[i].Active && this.items[i].Selected)
					{
						// Vertical centres, with the same arithmetic as AlignToCenter.
						this.items[i].Bounds = new Rectangle(this.items[i].Bounds.X, item.Bounds.Y + (item.Bounds.Height - this.items[i].Bounds.Height) / 2, this.items[i].Bounds.Width, this.items[i].Bounds.Height);
					}
				}
				this.SelectToGrid();
				this.RefreshGraphics();
			}
		}
		private void DoAlignToBottom()
		{
			IElement item = this.GetActive();
			if (item != null)
			{
				this.DoAlign_Undo();
				for (int i = 0; i < this.items.Count; ++i)
				{
					if (!items[i].Active && items[i].Selected)
					{
						items[i].Bounds = new Rectangle(items[i].Bounds.X, item.Bounds.Y + item.Bounds.Height - items[i].Bounds.Height, items[i].Bounds.Width, items[i].Bounds.Height);
					}
				}
				this.SelectToGrid();
				this.RefreshGraphics();
			}
		}
		private void DoAlign_Undo()
		{
			//
			PropertyChangeUndoItem undoItem = new PropertyChangeUndoItem();
			for (int i = 0; i < this.items.Count; ++i)
			{
				// Records every selected element, including the active reference, which does not
				// change.
				if (this.items[i].Selected)
				{
					undoItem.Add(GetElementPropertyObject(this.items[i]), "Bounds", this.items[i].Bounds);
				}
			}
			
			if (undoItem.Steps.Count > 0)
			{
				this.reUndo.AddItem(undoItem);
				//
				this.LayoutChanged();
			}
		}
		#endregion

		#region DisplayTabIndex
		private void DoDisplayTabIndex()
		{
			this.displayTabIndex = !this.displayTabIndex;
			this.RefreshGraphics();
		}
		#endregion
		#region AutoSize
		private void DoAutoSize()
		{
			//
			if (this.items.Count > 0)
			{
				// X and Y collect the smallest left and top, while Width and Height temporarily
				// hold the largest right and bottom: elements (20,30,50,40) and (100,10,30,20)
				// give 20, 10, 130 and 70.
				Rectangle rect = new Rectangle(int.MaxValue, int.MaxValue, 0, 0);
				for (int i = 0; i < this.items.Count; ++i)
				{
					rect.X = Math.Min(rect.X, this.items[i].Bounds.X);
					rect.Y = Math.Min(rect.Y, this.items[i].Bounds.Y);
					rect.Width = Math.Max(rect.Width, this.items[i].Bounds.Right);
					rect.Height = Math.Max(rect.Height, this.items[i].Bounds.Bottom);
				}
				//
				PropertyChangeUndoItem undoItem = new PropertyChangeUndoItem();
				for (int i = 0; i < this.items.Count; ++i)
				{
					undoItem.Add(GetElementPropertyObject(this.items[i]), "Bounds", this.items[i].Bounds);

					// Every element shifts so the extent starts at 0,0; by (-20,-10) in the
					// example.
					this.items[i].Bounds = new Rectangle(this.items[i].Bounds.X - rect.X, this.items[i].Bounds.Y - rect.Y, this.items[i].Bounds.Width, this.items[i].Bounds.Height);
				}
				// The elements' old bounds and the old surface size share one undo item.
				undoItem.Add(this, "SurfaceSize", this.SurfaceSize);
				this.reUndo.AddItem(undoItem);
				this.LayoutChanged();
				// The surface becomes the extent, 110x60 in the example, subject to SurfaceMinimum
				// and SurfaceMaximum.
				this.SurfaceSize = new Size(rect.Width - rect.X, rect.Height - rect.Y);
			}
		}
		#endregion
		#region ZoomIn, ZoomDefault, ZoomOut
		protected void DoZoomIn()
		{
			// Each step adds or removes 0.1 within the 0.2 to 4.0 range; the layout is recomputed
			// because scroll ranges depend on the zoom.
			this.factor = Math.Min(this.FACTOR_MAX, this.factor + this.FACTOR_STEP);
			this.RefreshLayout();
			this.RefreshStrip();
		}
		protected void DoZoomDefault()
		{
			this.factor = this.FACTOR_DEFAULT;
			this.RefreshLayout();
			this.RefreshStrip();
		}
		protected void DoZoomOut()
		{
			this.factor = Math.Max(this.FACTOR_MIN, this.factor - this.FACTOR_STEP);
			this.RefreshLayout();
			this.RefreshStrip();
		}
		#endregion

		#region
		private IElement GetActive()
		{
			// The first active element in list order; none gives null, which makes the align
			// commands and Group do nothing.
			for (int i = 0; i < this.items.Count; i++)
			{
				if (this.items[i].Active)
				{
					return this.items[i];
				}
			}
			return null;
		}

		private List<IElement> GetSelected()
		{
			List<IElement> items = new List<IElement>();
			for (int i = 0; i < this.items.Count; ++i)
			{
				if (this.items[i].Selected)
				{
					items.Add(this.items[i]);
				}
			}
			return items;
		}
		#endregion
		#endregion
		#region
		private void RefreshLayout()
		{
			//
			//
			int hMax = Math.Max(0, this.surfaceMargin.Horizontal + this.surfaceSize.Width - this.Width);
			bool hVis = this.hScrollDraw && hMax != 0;

			int vMax = Math.Max(0, this.surfaceMargin.Vertical + this.surfaceSize.Height - this.Height);
			bool vVis = this.vScrollDraw && vMax != 0;
			//
			hMax = Math.Max(0, this.surfaceMargin.Horizontal + this.surfaceSize.Width - this.Width + (vVis ? this.vScroll.Width : 0));
			int hSize = this.surfaceMargin.Horizontal + this.surfaceSize.Width;
			int hWith = this.Width - (hSize * this.factor > this.Width ? this.vScroll.Width : 0);
			// Half a step of slack treats factors near 1 as exactly 1. Otherwise the range becomes
			// hSize minus the visible width in surface units, hWith / factor: at factor 0.5 with
			// hWith 600, 600 - 1200 = -600 pulls an overflow of 62 to 0 after clamping, while at
			// factor 2 with hSize 662 and an hWith of 1000 the else branch adds (1324 - 1000) / 2
			// = 162, that is 662 - 500.
			if (this.factor < 1 - this.FACTOR_STEP / 2)
			{
				if (hSize > hWith)
				{
					hMax += hWith - (int)(hWith / this.factor);
				}
			}
			else if (this.factor > 1 + this.FACTOR_STEP / 2)
			{
				if (hSize > hWith)
				{
					hMax += hWith - (int)(hWith / this.factor);
				}
				else if ((hSize * this.factor) > hWith)
				{
					hMax += (int)(((hSize * this.factor) - hWith) / this.factor);
				}
			}
			//
			hMax = Math.Max(0, hMax);
			// Horizontal visibility is settled for this pass, and the bar's height now feeds the
			// vertical range.
			hVis = this.hScrollDraw && hMax != 0;
			
			vMax = Math.Max(0, this.surfaceMargin.Vertical + this.surfaceSize.Height - this.Height + (hVis ? this.hScroll.Height : 0));
			int vSize = this.surfaceMargin.Vertical + this.surfaceSize.Height;
			int vWith = this.Height - (vSize * this.factor > this.Height ? this.hScroll.Height : 0);
			if (this.factor < 1 - this.FACTOR_STEP / 2)
			{
				if (vSize > vWith)
				{
					vMax += vWith - (int)(vWith / this.factor);
				}
			}
			else if (this.factor > 1 + this.FACTOR_STEP / 2)
			{
				if (vSize > vWith)
				{
					vMax += vWith - (int)(vWith / this.factor);
				}
				else if ((vSize * this.factor) > vWith)
				{
					vMax += (int)(((vSize * this.factor) - vWith) / this.factor);
				}
			}
			vMax = Math.Max(0, vMax);
			//
			// Test for vMax add hMax
			//
			if (!vVis && this.vScrollDraw && vMax != 0)
			{
				// Second pass: the vertical bar became necessary only because the horizontal bar
				// took height, so the horizontal range is recomputed with the vertical bar's width
				// removed.
				vVis = true;
				
				hMax = Math.Max(0, this.surfaceMargin.Horizontal + this.surfaceSize.Width - this.Width);
				hVis = this.hScrollDraw && hMax != 0;
				//
				hMax = Math.Max(0, this.surfaceMargin.Horizontal + this.surfaceSize.Width - this.Width + (vVis ? this.vScroll.Width : 0));
				hSize = this.surfaceMargin.Horizontal + this.surfaceSize.Width;
				hWith = this.Width - (hSize * this.factor > this.Width ? this.vScroll.Width : 0);
				if (this.factor < 1 - this.FACTOR_STEP / 2)
				{
					if (hSize > hWith)
					{
						hMax += hWith - (int)(hWith / this.factor);
					}
				}
				else if (this.factor > 1 + this.FACTOR_STEP / 2)
				{
					if (hSize > hWith)
					{
						hMax += hWith - (int)(hWith / this.factor);
					}
					else if ((hSize * this.factor) > hWith)
					{
						hMax += (int)(((hSize * this.factor) - hWith) / this.factor);
					}
				}
				//
				hMax = Math.Max(0, hMax);
				hVis = this.hScrollDraw && hMax != 0;
			}
			//
			hMax += this.hScroll.LargeChange - 1;
			// A bar's Value can only reach Maximum - LargeChange + 1, so LargeChange - 1 is added
			// to both: an overflow of 62 with the page of 30 gives Maximum 91 and Values 0 to 62.
			vMax += this.vScroll.LargeChange - 1;
			//
			this.hScroll.Visible = hVis;
			// A hidden bar is reset to its minimum without triggering a refresh, so the view
			// returns to the start of that axis.
			if (!hVis)
			{
				this.flagScroll = false;
				this.hScroll.Value = this.hScroll.Minimum;
				this.flagScroll = true;
			}
			this.hScroll.Maximum = hMax;
			//
			this.vScroll.Visible = vVis;
			if (!vVis)
			{
				this.flagScroll = false;
				this.vScroll.Value = this.vScroll.Minimum;
				this.flagScroll = true;
			}
			this.vScroll.Maximum = vMax;
			//
			// refine
			//
			this.flagScroll = false;
			//
			this.hScroll.Value = Math.Max(this.hScroll.Minimum, Math.Min(this.hScroll.Maximum - this.hScroll.LargeChange + 1, this.hScroll.Value));  
			// Both values are clamped into the new ranges with refresh suppressed, and
			// RefreshSurface runs once at the end.
			this.vScroll.Value = Math.Max(this.vScroll.Minimum, Math.Min(this.vScroll.Maximum - this.vScroll.LargeChange + 1, this.vScroll.Value));
			//
			this.flagScroll = true;
			//
			this.hScroll.Top = this.Height - this.hScroll.Height;
			// The bars always leave room for the corner square, whether or not the other bar is
			// visible.
			this.hScroll.Width = this.Width - this.vScroll.Width;
			//
			this.vScroll.Height = this.Height - this.hScroll.Height;
			this.vScroll.Left = this.Width - this.vScroll.Width;
			
			// 
			// Other
			//
			this.RefreshSurface();
		}

		private void RefreshSurface()
		{
			this.surfaceRect = new Rectangle();
			// Visible part of the surface in surface units: the origin is the scroll value minus
			// the margin, floored at 0, and the size is the client area over the zoom, capped at
			// what remains of the surface. With value 30, margin 10, factor 2 and a 600-wide
			// client without a vertical bar, X is 20 and Width min(622, 300) = 300.
			this.surfaceRect.X = Math.Max(this.hScroll.Value - this.surfaceMargin.Left, 0);
			this.surfaceRect.Y = Math.Max(this.vScroll.Value - this.surfaceMargin.Top, 0);
			this.surfaceRect.Width = Math.Min( this.surfaceSize.Width - this.surfaceRect.X, (int)((this.Width - (this.vScroll.Visible ? this.vScroll.Width : 0)) / this.factor));
			this.surfaceRect.Height = Math.Min( this.surfaceSize.Height - this.surfaceRect.Y, (int)((this.Height - (this.hScroll.Visible ? this.hScroll.Height : 0)) / this.factor));
			//
			this.RefreshGraphics();
		}

		private void RefreshGraphics()
		{
			// Only invalidates; painting happens at the next paint message.
			this.Invalidate();
		}

		private void RefreshGrid()
		{
			// The grid is refreshed only while Active, like every grid update here.
			if (this.Active)
			{
				if (this.propertyGrid != null)
				{
					this.propertyGrid.Refresh();
				}
			}
		}

		protected virtual void RefreshStrip()
		{
			
			if (!this.readOnly)
			{
				List<IElement> items = GetSelected();
				if (items.Count > 1)
				{
					// Group buttons need more than one selected element; UnGroup is enabled when
					// all selected elements share one non-empty group, compared pairwise along the
					// list.
					bool sameGroup = !String.IsNullOrEmpty(items[0].Group);
					for (int i = 1; i < items.Count; i++)
					{
						if (items[i - 1].Group != items[i].Group)
						{
							sameGroup = false;
							break;
						}
					}

					this.DoClickState(ActionType.UnGroup.ToString(), sameGroup);
					// Group reads the UnGroup button just set, so the two are always opposite;
					// these two lines must keep their order.
					this.DoClickState(ActionType.Group.ToString(), !bUnGroup.Enabled);
				}
				else
				{
					this.DoClickState(ActionType.Group.ToString(), false);
					this.DoClickState(ActionType.UnGroup.ToString(), false);
				}

				// Index and move commands need one selected element, the align commands two (the
				// active reference and one more), AutoSize any element at all.
				DoClickState(ActionType.IndexToFront.ToString(), items.Count > 0);
				DoClickState(ActionType.IndexToBack.ToString(), items.Count > 0);
				DoClickState(ActionType.IndexFront.ToString(), items.Count > 0);
				DoClickState(ActionType.IndexBack.ToString(), items.Count > 0);

				DoClickState(ActionType.MoveUp.ToString(), items.Count > 0);
				DoClickState(ActionType.MoveDown.ToString(), items.Count > 0);
				DoClickState(ActionType.MoveLeft.ToString(), items.Count > 0);
				DoClickState(ActionType.MoveRight.ToString(), items.Count > 0);
				
				DoClickState(ActionType.AlignToLeft.ToString(), items.Count > 1);
				DoClickState(ActionType.AlignToCenter.ToString(), items.Count > 1);
				DoClickState(ActionType.AlignToRight.ToString(), items.Count > 1);
				DoClickState(ActionType.AlignToTop.ToString(), items.Count > 1);
				DoClickState(ActionType.AlignToMiddle.ToString(), items.Count > 1);
				DoClickState(ActionType.AlignToBottom.ToString(), items.Count > 1);

				DoClickState(ActionType.AutoSize.ToString(), this.items.Count > 0);
			}
			//
			DoClickState(ActionType.ZoomIn.ToString(), this.factor < (FACTOR_MAX - FACTOR_STEP / 2));
			// Half a step of slack, because a factor reached by adding 0.1 may sit just below or
			// above the exact limit; the zoom buttons follow the factor even in read-only mode.
			DoClickState(ActionType.ZoomOut.ToString(), this.factor > (FACTOR_MIN + FACTOR_STEP / 2));
		}
		#endregion
		#region Override

		/// <summary>
		/// Original goods want it, but not refresh items
		/// </summary>
		/// <param name="layout"></param>
		public void Refresh(bool layout)
		{
			// With layout true, scroll ranges, combo and grid selection are rebuilt before the
			// synchronous repaint; false only repaints.
			if (layout)
			{
				this.RefreshLayout();
				this.SelectToCombo();
				this.SelectToGrid();
			}
			base.Refresh();
		}

		/// <summary>
		/// Override original
		/// </summary>
		public override void Refresh()
		{
			//
			this.Refresh(true);
		}

		protected override void OnPaint(PaintEventArgs e)
		{
			this.Draw(e.Graphics,e.ClipRectangle);
		}

		private void Draw(Graphics g,Rectangle clip)
		{
			// The scroll values give the unscaled offset of the client area into the
			// margin-plus-surface area.
			this.Draw(g, clip, new Point(this.hScroll.Value, this.vScroll.Value));
		}

		private void Draw(Graphics g,Rectangle clip,Point p)
		{
			if (g != null)
			{
				GraphicContext context = new GraphicContext(g, this.BackColor);
				// The clip is filled first because the control paints opaquely, so nothing erases
				// the background beforehand.
				g.FillRectangle(this.backBrush, clip);
				g.ScaleTransform(this.factor, this.factor);
				#region Background
				// While the left margin is in view the surface starts margin - p.X units in;
				// otherwise the shift is minus the remainder of surfaceRect.X by the snap width,
				// which keeps the tiled dots on surface multiples: with step 10 and X 23 the shift
				// is -3, and surface point 30 falls on tile coordinate 10, where a dot is drawn.
				int x = this.surfaceMargin.Left > p.X ? this.surfaceMargin.Left - p.X : -(this.surfaceRect.X % this.surfaceSnapSize.Width);
				int y = this.surfaceMargin.Top > p.Y ? this.surfaceMargin.Top - p.Y : -(this.surfaceRect.Y % this.surfaceSnapSize.Height);
				
				//

				g.TranslateTransform(x,y);

				//
				BackgroundGraphicsArgs e = new BackgroundGraphicsArgs(this, new Rectangle(x < 0 ? Math.Abs(x) : 0, y < 0 ? Math.Abs(y) : 0, this.surfaceRect.Width, this.surfaceRect.Height), context);
				
				// A subscriber may draw the background and set Handled to skip the default tile
				// fill.
				if (this.OnDrawBackground != null)
				{
					this.OnDrawBackground(e);
				}
				if (!e.Handled)
				{
					this.DrawDefaultBackground(e);
				}
				g.ResetTransform();
				
				//
				// layout margin
				//
				// After draw background,it may change the state.
				//
				g.ScaleTransform(this.factor, this.factor);
				// From here drawing is in surface units with 0,0 at the surface's top-left corner.
				g.TranslateTransform(this.surfaceMargin.Left - p.X, this.surfaceMargin.Top - p.Y);
				//
				// Grip
				//
				if (this.surfaceGripEnabled)
				{
					// Two short lines just outside the bottom-right corner mark the surface grip.
					g.DrawLine(this.surfaceGripSign, this.surfaceSize.Width + 1, this.surfaceSize.Height - this.surfaceGripSize, this.surfaceSize.Width + 1, this.surfaceSize.Height + 3);
					g.DrawLine(this.surfaceGripSign, this.surfaceSize.Width - this.surfaceGripSize, this.surfaceSize.Height + 1, this.surfaceSize.Width + 3, this.surfaceSize.Height + 1);
				}
				
				//
				#endregion

				#region Items Before, with Background
				ForegroundGraphicsArgs f = new ForegroundGraphicsArgs(this, new Rectangle(0, 0, this.surfaceRect.Width, this.surfaceRect.Height), context);
				
				// Same hook pattern for the foreground: Handled skips the default drawing of
				// elements, frames and links.
				if (this.OnDrawForeground != null)
				{
					this.OnDrawForeground(f);
				}
				if (!f.Handled)
				{
					this.DrawDefaultForeground(f);
				}
				g.ResetTransform();
				#endregion
				#region Corner block
				if (this.flagCorner)
				{
					if (this.vScroll.Visible || this.hScroll.Visible)
					{
						// Drawn after ResetTransform, so in client pixels: the filler square and a
						// small grip box in the corner between the bars.
						g.FillRectangle(this.backBrush, this.Width - this.vScroll.Width, this.Height - this.hScroll.Height, this.vScroll.Width, this.hScroll.Height);
						g.DrawRectangle(this.displayGripRect, this.Width - this.vScroll.Width * 2 / 3 - 1, this.Height - this.hScroll.Height * 2 / 3 - 1, this.vScroll.Width / 3 + 2, this.hScroll.Height / 3 + 2);
					}
				}
				#endregion
			}
		}

		#region Draw Background&Foreground
		internal void DrawDefaultBackground(GraphicsArgs ga)
		{
			Graphics g = ga.Context.Graphics;
			if (g != null)
			{
				//
				if (this.surfaceSnapDraw)
				{
					// The snap texture shows the grid dots; otherwise the plain surface colour is
					// used.
					g.FillRectangle(this.surfaceBrush, ga.Clip);
				}
				else
				{
					g.FillRectangle(this.surfaceBack, ga.Clip);
				}
			}
		}

		internal void DrawDefaultForeground(GraphicsArgs ga)
		{
			Graphics g = ga.Context.Graphics;
			if (g != null)
			{
				// Saved so each element's painting can be rolled back with Restore.
				GraphicsState state = g.Save();
				//
				// layout owner
				#region Draw item normal
				for (int i = this.items.Count - 1; i >= 0; --i)
				{
					// Drawn from the last index to 0, so index 0 ends on top.
					IElement item = this.items[i];
					Rectangle br = Rectangle.Empty;
					//
					if (item.Active || item.Selected)
					{
						// Active or selected elements are painted with the bounds ToDisplay would
						// commit, then put back: during a resize the preview respects minimum,
						// maximum and clip while the stored bounds stay raw until OnMouseUp
						// commits them.
						br = item.Bounds;
						this.ToDisplay(item);
					}
					#region Draw index
					if (this.displayTabIndex)
					{
						// Tab-index view: a gradient box with the element's name, and its list
						// position plus one in a circle on the bottom-right corner.
						using (Brush brush = new LinearGradientBrush(item.Bounds, this.displayTabGradientColorFrom, this.displayTabGradientColorTo, LinearGradientMode.ForwardDiagonal))
						{
							g.FillRectangle(brush, item.Bounds);
						}
						g.DrawRectangle(this.displayTabBorderPen, new Rectangle(item.Bounds.X, item.Bounds.Y, item.Bounds.Width - 1, item.Bounds.Height - 1));
                        //
						if (!String.IsNullOrEmpty(item.Name))
						{
							g.DrawString(item.Name, this.displayTabStringFont, this.displayTabStringBrush, item.Bounds.X + 4, item.Bounds.Y + 4);
						}
						string text = ( i + 1 ).ToString();
						SizeF size = g.MeasureString(text, this.displayTabIndexFont);
						g.FillEllipse(this.displayTabIndexBrush, item.Bounds.Right - 8, item.Bounds.Bottom - 8, 16, 16);
						g.DrawEllipse(this.displayTabIndexPen, item.Bounds.Right - 7, item.Bounds.Bottom - 7, 14, 14);
						g.DrawString(text, this.displayTabIndexFont, this.displayTabIndexFontBrush, item.Bounds.Right - size.Width / 2, item.Bounds.Bottom - size.Height / 2);
					}
					else
					{
						// Each element paints clipped to its bounds; the clip and saved graphics
						// state are reset afterwards so its settings cannot carry into later
						// elements.
						g.SetClip(new Rectangle(item.Bounds.X, item.Bounds.Y, item.Bounds.Width, item.Bounds.Height));
						//
						item.OnPaint(ga.Context);
						//
						g.ResetClip();
						g.Restore(state);
					}
					#endregion
					if (item.Active || item.Selected)
					{
						item.Bounds = br;
					}
				}
				#endregion
				#region Draw item selection
				for (int i = this.items.Count - 1; i >= 0; --i)
				{
					//
					IElement item = this.items[i];
					//
					if (item.Selected)
					{
						Rectangle br = Rectangle.Empty;
						if (item.Selected)
						{
							// Same temporary clamping as above, so frames match the previewed
							// bounds; the frame gets move handles only when the element is active
							// and may move.
							br = item.Bounds;
							this.ToDisplay(this.items[i]);
						}
						//
						this.SelectionPaint(g, item.Bounds, item.Active && (item.Transform & TransformType.Move) == TransformType.Move, item.Transform, this.focused || !this.FocusActivityEnabled);
						//
						if (item.Selected)
						{
							item.Bounds = br;
						}
					}
				}
				#endregion
				#region Draw link element
				g.SmoothingMode = SmoothingMode.AntiAlias;
				for (int i = this.links.Count - 1; i >= 0; --i)
				{
					ILinkElement link = this.links[i];
					//
					//
					Rectangle fb = Rectangle.Empty;
					// Link ends that are selected get their previewed bounds too, so links follow
					// the elements being dragged.
					if (link.From != null && link.From.Selected)
					{
						fb = link.From.Bounds;
						this.ToDisplay(link.From);
					}
					Rectangle tb = Rectangle.Empty;
					if (link.To != null && link.To.Selected)
					{
						tb = link.To.Bounds;
						this.ToDisplay(link.To);
					}
					link.OnPaint(ga.Context);
					
					if (link.From != null && link.From.Selected)
					{
						link.From.Bounds = fb;
					}
					if (link.To != null && link.To.Selected)
					{
						link.To.Bounds = tb;
					}
				}
				//
				// draw current link
				if (this.dragLinkFrom != null)
				{
					// The link being drawn is a fresh preview object each paint, made the same way
					// as the final link.
					ILinkElement link = this.OnDemandLinkElement != null ? this.OnDemandLinkElement() ?? this.CreateDefaultLinkElement() : this.CreateDefaultLinkElement();
					link.From = this.dragLinkFrom;
					link.To = this.dragLinkTo;
					//
					Rectangle fb = Rectangle.Empty;
					if (link.From != null)
					{
						fb = link.From.Bounds;
						this.ToDisplay(link.From);
					}
					Rectangle tb = Rectangle.Empty;
					if (link.To != null)
					{
						tb = link.To.Bounds;
						this.ToDisplay(link.To);
					}
					//
					if (this.dragLinkTo != null)
					{
						link.OnPaint(ga.Context);
					}
					else
					{
						// With no target yet the preview is drawn to the pointer, converted to
						// surface units.
						link.OnPaint(ga.Context, this.ToBase(this.PointToClient(Control.MousePosition)));
					}
					if (link.From != null)
					{
						link.From.Bounds = fb;
					}
					if (link.To != null)
					{
						link.To.Bounds = tb;
					}
				}
				g.SmoothingMode = SmoothingMode.None;
				#endregion
				#region Draw drag rectangle
				if (this.dragRect != null)
				{
					// The rubber band uses the dotted selection pen.
					g.DrawRectangle(this.surfaceSelect, this.dragRect.Left, this.dragRect.Top, this.dragRect.Width, this.dragRect.Height);
				}

				if (this.dragLink != null && this.dragLink.Element != null)
				{
					// The arrows are placed around the previewed bounds.
					Rectangle br = this.dragLink.Element.Bounds;
					this.ToDisplay(this.dragLink.Element);
					this.dragLink.Paint(g);
					//
					this.dragLink.Element.Bounds = br;
				}
				#endregion
			}
		}
		#endregion
		/// <summary>
		/// Integer division rounds toward zero: with a 10 step, 37 becomes 30 and -7 becomes 0.
		/// </summary>
		protected virtual Point ApplyToSnap(IElement item, Point p)
		{
			//
			p.X /= this.surfaceSnapSize.Width;
			p.X *= this.surfaceSnapSize.Width;
			//
			p.Y /= this.surfaceSnapSize.Height;
			p.Y *= this.surfaceSnapSize.Height;
			//
			//

			return p;
		}

		/// <summary>
		/// Move snaps the position; a Bottom or Right edge is snapped by rounding the far edge and
		/// recomputing the size, e.g. Y 20 and Height 37 give bottom 57, snapped to 50, so Height
		/// 30.
		/// </summary>
		protected virtual Rectangle ApplyToSnap(IElement item, Rectangle rect, TransformType transform)
		{
			//
			if ((transform & TransformType.Move) > 0)
			{
				rect.X /= this.surfaceSnapSize.Width;
				rect.X *= this.surfaceSnapSize.Width;
				//
				rect.Y /= this.surfaceSnapSize.Height;
				rect.Y *= this.surfaceSnapSize.Height;
			}
			//
			if ((transform & TransformType.Top) > 0)
			{
				rect.X /= this.surfaceSnapSize.Width;
				rect.X *= this.surfaceSnapSize.Width;
			}
			if ((transform & TransformType.Bottom) > 0)
			{
				rect.Height = rect.Bottom / this.surfaceSnapSize.Height;
				rect.Height *= this.surfaceSnapSize.Height;
				
				rect.Height -= rect.Y;
			}
			if ((transform & TransformType.Left) > 0)
			{
				//
				rect.Y /= this.surfaceSnapSize.Height;
				rect.Y *= this.surfaceSnapSize.Height;
			}
			if ((transform & TransformType.Right) > 0)
			{
				rect.Width = rect.Right / this.surfaceSnapSize.Width;
				rect.Width *= this.surfaceSnapSize.Width;
				
				rect.Width -= rect.X;
			}
			return rect;
		}

		/// <summary>
		/// A move sets both position deltas; a Top or Left edge moves the position and changes the
		/// size by the opposite amount so the far edge stays; Bottom and Right only change the
		/// size. Dragging the top edge from Y 50 to 40 gives Y -10 and Height +10.
		/// </summary>
		private Rectangle GetChangeOffset(Point pFrom, Point pTo, TransformType transform)
		{
			Rectangle r = Rectangle.Empty;
			if ((transform & TransformType.Move) > 0)
			{
				r.X = pTo.X - pFrom.X;
				r.Y = pTo.Y - pFrom.Y;
			}
			if ((transform & TransformType.Top) > 0)
			{
				r.Y = pTo.Y - pFrom.Y;
				r.Height = -r.Y;
			}
			if ((transform & TransformType.Bottom) > 0)
			{
				r.Height = pTo.Y - pFrom.Y;
			}
			
			if ((transform & TransformType.Left) > 0)
			{
				r.X = pTo.X - pFrom.X;
				r.Width = -r.X;
			}
			if ((transform & TransformType.Right) > 0)
			{
				r.Width = pTo.X - pFrom.X;
			}
			return r;
		}

		/// <summary>
		/// Each part is applied only if both the pressed handle and the element's own Transform
		/// include it, so an element that cannot resize its left edge ignores a left-edge drag.
		/// </summary>
		private static Rectangle ApplyChangeOffset(Rectangle rect, Rectangle rectOffset, TransformType transform,TransformType transformOffset)
		{
			//
			if ((transform & TransformType.Move) > 0 && ((transformOffset & TransformType.Move) > 0))
			{
				rect.X += rectOffset.X;
				rect.Y += rectOffset.Y;
			}
			//
			if ((transform & TransformType.Top) > 0 && ((transformOffset & TransformType.Top) > 0)) 
			{
				rect.Y += rectOffset.Y;
				rect.Height += rectOffset.Height;
			}
			if ((transform & TransformType.Bottom) > 0 && ((transformOffset & TransformType.Bottom) > 0))
			{
				rect.Height += rectOffset.Height;
			}
			//
			if ((transform & TransformType.Left) > 0 && ((transformOffset & TransformType.Left) > 0))
			{
				rect.X += rectOffset.X;
				rect.Width += rectOffset.Width;
			}
			if ((transform & TransformType.Right) > 0 && ((transformOffset & TransformType.Right) > 0))
			{
				rect.Width += rectOffset.Width;
			}
			//

			return rect;
		}

		#region Callback

		private void ApplyOffsetForItem(Rectangle rect, TransformType transform)
		{
			// An all-zero offset changes nothing and is skipped.
			if (!rect.IsEmpty)
			{
				for (int i = 0; i < this.items.Count; ++i)
				{
					if (this.items[i].Selected)
					{
						//
						// Apply by current
						//
						this.items[i].Bounds = ApplyChangeOffset(this.items[i].Bounds, rect, transform, this.items[i].Transform);
						//
					}
				}
			}
		}
		#endregion
		#region ToDisplay
		/// <summary>
		/// Auto fit for limited of IElement
		/// </summary>
		/// <param name="item"></param>
		private void ToDisplay(IElement item)
		{
			//
			Rectangle bounds = item.Bounds;
			//
			// Size
			if ((this.dragEffect & TransformType.Top) > 0)
			{
				// Rules apply only for the parts in dragEffect, so outside a drag the bounds come
				// back unchanged. Enforcing the minimum from the top keeps the bottom edge fixed:
				// Y 50, Height 5 and minimum 20 give Y 35, Height 20.
				bounds.Y = Math.Min(bounds.Y, bounds.Y + bounds.Height - item.MinimumSize.Height);
				bounds.Height = Math.Max(bounds.Height, item.MinimumSize.Height);
				//
				if (!item.MaximumSize.IsEmpty)
				{
					bounds.Y = Math.Max(bounds.Y, bounds.Y + bounds.Height - item.MaximumSize.Height);
					bounds.Height = Math.Min(bounds.Height, item.MaximumSize.Height);
				}
			}
			if ((this.dragEffect & TransformType.Bottom) > 0)
			{
				bounds.Height = Math.Max(bounds.Height, item.MinimumSize.Height);
				if (!item.MaximumSize.IsEmpty)
				{
					bounds.Height = Math.Min(bounds.Height, item.MaximumSize.Height);
				}
			}
			//
			if ( (this.dragEffect & TransformType.Left) > 0)
			{
				// Same for the left edge: the right edge stays where it was.
				bounds.X = Math.Min(bounds.X, bounds.X + bounds.Width - item.MinimumSize.Width);
				bounds.Width = Math.Max(bounds.Width, item.MinimumSize.Width);
				//
				if (!item.MaximumSize.IsEmpty)
				{
					bounds.X = Math.Max(bounds.X, bounds.X + bounds.Width - item.MaximumSize.Width);
					bounds.Width = Math.Min(bounds.Width, item.MaximumSize.Width);
				}
			}
			if ((this.dragEffect & TransformType.Right) > 0)
			{
				bounds.Width = Math.Max(bounds.Width, item.MinimumSize.Width);
				if (!item.MaximumSize.IsEmpty)
				{
					bounds.Width = Math.Min(bounds.Width, item.MaximumSize.Width);
				}
			}
			if (!item.Clip.IsEmpty)
			{
				// Move first,other wise clip flag may false, if you want!
				if ((this.dragEffect & TransformType.Move) > 0)
				{
					// A move keeps the whole element inside Clip; if the element is wider or
					// taller than Clip, its left or top edge is aligned with Clip.
					bounds.X = Math.Max(Math.Min(bounds.X, item.Clip.Right - bounds.Width), item.Clip.X);
					bounds.Y = Math.Max(Math.Min(bounds.Y, item.Clip.Bottom - bounds.Height), item.Clip.Y);
				}
				//
				//
				if ((this.dragEffect & TransformType.Top) > 0)
				{
					// Edge drags are trimmed at Clip instead, shortening the element by the
					// overshoot.
					int shift = item.Clip.Y - bounds.Y;
					if (shift > 0)
					{
						bounds.Y = item.Clip.Y;
						bounds.Height -= shift;
					}
				}
				if ((this.dragEffect & TransformType.Bottom) > 0)
				{
					int shift = bounds.Bottom - item.Clip.Bottom;
					if (shift > 0)
					{
						bounds.Height -= shift;
					}
				}
				//
				if ((this.dragEffect & TransformType.Left) > 0)
				{
					int shift = item.Clip.X - bounds.X;
					if (shift > 0)
					{
						bounds.X = item.Clip.X;
						bounds.Width -= shift;
					}
				}
				if ((this.dragEffect & TransformType.Right) > 0)
				{
					int shift = bounds.Right - item.Clip.Right;
					if (shift > 0)
					{
						bounds.Width -= shift;
					}
				}
			}
			// Writes back through the element's Bounds setter; the foreground painting saves and
			// restores bounds around this call.
			item.Bounds = bounds;
		}
		#endregion
		#endregion
		#region Public override
		/// <summary>
		/// Special bitmap
		/// </summary>
		/// <returns></returns>
		public Bitmap ToBitmap()
		{
			return this.ToBitmap(false);
		}

		public Bitmap ToBitmap(bool surfaceOnly)
		{
			// Renders the whole surface at zoom 1, with or without margins, whatever the current
			// zoom and scroll; the fields Draw reads are swapped for full-surface values and
			// restored afterwards.
			Bitmap bitmap = new Bitmap( this.surfaceSize.Width + (surfaceOnly ? 0 : this.surfaceMargin.Horizontal), this.surfaceSize.Height + (surfaceOnly ? 0 : this.surfaceMargin.Vertical));

			Graphics g = Graphics.FromImage(bitmap);
			g.SmoothingMode = SmoothingMode.HighQuality;

			Rectangle display = this.surfaceRect;
			// The visible rectangle is widened to the whole surface so background and foreground
			// cover all of it.
			this.surfaceRect = new Rectangle( this.surfaceRect.X, this.surfaceRect.Y, this.surfaceSize.Width, this.surfaceSize.Height);
			bool corner = this.flagCorner;
			this.flagCorner = false;
			bool grip = this.surfaceGripEnabled;
			this.surfaceGripEnabled = false;

			float factor = this.factor;
			this.factor = 1;

			// 
			this.Draw(g, new Rectangle( 0 , 0 , bitmap.Width , bitmap.Height), new Point(surfaceOnly ? this.surfaceMargin.Left : 0, surfaceOnly ? this.surfaceMargin.Top : 0) );
			

			this.surfaceRect = display;
			this.flagCorner = corner;
			this.surfaceGripEnabled = grip;
			this.factor = factor;

			g.Dispose();
			return bitmap;
		}

		/// <summary>
		/// Corners get diagonal cursors, edges straight ones, the body the four-way one; any other
		/// combination, such as Move with an edge, gives the default.
		/// </summary>
		public static Cursor GetCursor(TransformType transform)
		{
			switch (transform)
			{
				case TransformType.Move:
					return Cursors.SizeAll;
				case TransformType.Top | TransformType.Left:
				case TransformType.Bottom | TransformType.Right:
					return Cursors.SizeNWSE;
				case TransformType.Top | TransformType.Right:
				case TransformType.Bottom | TransformType.Left:
					return Cursors.SizeNESW;
				case TransformType.Top:
				case TransformType.Bottom:
					return Cursors.SizeNS;
				case TransformType.Left:
				case TransformType.Right:
					return Cursors.SizeWE;
				default:
					return Cursors.Default;
			}
		}

		/// <summary>
		/// Result of a hit test: the element under the point and the handle part found there.
		/// </summary>
		protected class ItemContext
		{
			public IElement Item;
			public TransformType Transform;

			internal ItemContext(IElement item, TransformType transform)
			{
				this.Item = item;
				this.Transform = transform;
			}
		}

		/// <summary>
		/// Drag-and-drop payload; OnDragOver and OnDragDrop look it up by this type.
		/// </summary>
		public class DragDropObject
		{
			private IElement item;

			public IElement Item
			{
				get { return this.item; }
			}

			public DragDropObject(IElement item)
			{
				this.item = item;
			}
		}

		/// <summary>
		/// The first pass gives resize handles of selected elements priority over anything beneath
		/// them; the second goes front to back and returns a selected element hit anywhere, or an
		/// unselected one hit on its move area or plainly inside its bounds. An unselected element
		/// whose result has edge flags without Move is passed over, and null means empty surface.
		/// </summary>
		protected virtual ItemContext GetCurrent(int x, int y)
		{
			//
            for (int i = 0; i < this.items.Count; ++i)
			{
				// default
                if (this.items[i].Selected)
				{
                    TransformType transform = this.SelectionGetCurrent(x, y, this.items[i].Bounds, this.items[i].Active, this.items[i].Transform);
					if ( (transform & ( TransformType.Top | TransformType.Left | TransformType.Right | TransformType.Bottom)) > 0)
					{
                        return new ItemContext(this.items[i], transform);
					}
				}
			}
            for (int i = 0; i < this.items.Count; ++i)
			{
				//
                TransformType transform = this.SelectionGetCurrent(x, y, this.items[i].Bounds, this.items[i].Active, this.items[i].Transform);
				// revise , such as rectangle focused , other context will loss it focused
				if (this.items[i].Selected)
				{
                    if (transform != TransformType.None)
					{
                        return new ItemContext(this.items[i], transform);
					}
					
					if (this.items[i].Bounds.Contains(x, y))
					{
                        return new ItemContext(this.items[i], transform);
					}
				}
				else 
				{
                    if ( (transform & TransformType.Move) > 0)
					{
                        return new ItemContext(this.items[i], transform);
					}
					//
					if (transform == TransformType.None)
					{
						if (this.items[i].Bounds.Contains(x, y))
						{
                            return new ItemContext(this.items[i], transform);
						}
					}
				}
			}
            return null;
		}

		#region ISimplePropertyComboItem
		/// <summary>
		/// Text shown for the layout itself in the grid's combo.
		/// </summary>
		public virtual string ToComboString()
		{
			return ".";
		}

		public virtual Image ToComboIcon()
		{
			return null;
		}
		#endregion
		#endregion
		#region Events
		#region IElement
		public delegate void ElementAdded(int index, IElement item);
		/// <summary>
		/// Item events
		/// </summary>
		public event ElementAdded OnElementAdded;

		public delegate void ElementRemoved(int index, IElement item);
		/// <summary>
		/// Item events
		/// </summary>
		public event ElementRemoved OnElementRemoved;
		#endregion
		#region Background
		public delegate void DrawBackground(BackgroundGraphicsArgs e);

		public event DrawBackground OnDrawBackground;
		#endregion
		#region Foreground
		public delegate void DrawForeground(ForegroundGraphicsArgs e);

		public event DrawForeground OnDrawForeground;
		#endregion
		#region Selection & Focus

		/// <summary>
		/// Virtual so a subclass can change how frames look and are hit-tested; the base uses the
		/// shared Selection helper for both.
		/// </summary>
		protected virtual void SelectionPaint(Graphics g, Rectangle rect, bool itemActive, TransformType transform, bool focus)
		{
			CoreLayout.Selection.PaintSelection(g, rect, itemActive, transform, focus);
		}

		protected virtual TransformType SelectionGetCurrent(int x, int y, Rectangle rect, bool itemActive, TransformType transform)
		{
			return CoreLayout.Selection.GetCurrent(x, y, rect, itemActive, transform);
		}
		#endregion
		#endregion

		/// <summary>
		/// Runs an action exactly as its toolbar button would, including Add and Delete, which have
		/// no button.
		/// </summary>
		public void SetAction(ActionType action)
		{
			this.DoClickEvent(action.ToString());
		}

		#region Link
		/// <summary>
		/// Returning false keeps the link arrows off an element.
		/// </summary>
		public delegate bool DragLinkFrom(IElement from);
		public event DragLinkFrom OnDragLinkFrom;

		/// <summary>
		/// Returning false refuses a target while a link is being drawn.
		/// </summary>
		public delegate bool DragLinkTo(IElement from, IElement to);
		public event DragLinkTo OnDragLinkTo;

		public delegate void LinkElementAdded(int index, ILinkElement link);
		public event LinkElementAdded OnLinkElementAdded;
		public delegate void LinkElementRemoved(int index, ILinkElement link);
		public event LinkElementRemoved OnLinkElementRemoved;
		/// <summary>
		/// Returning null falls back to CreateDefaultLinkElement.
		/// </summary>
		public delegate ILinkElement DemandLinkElement();
		/// <summary>
		/// Provider
		/// </summary>
		public event DemandLinkElement OnDemandLinkElement;


		public virtual ILinkElement CreateDefaultLinkElement()
		{
			return new DefaultLinkElement();
		}
		#endregion
		#region OnDemand
		/// <summary>
		/// Called by DoAdd; without a subscriber nothing is added.
		/// </summary>
		public delegate IElement DemandElement();
		/// <summary>
		/// Provider
		/// </summary>
		public event DemandElement OnDemandElement;
		#endregion

		#region Overrides

		protected override void Dispose(bool disposing)
		{
			// Disposes the bars, buttons and drawing objects created in the constructor and field
			// initialisers.
			if (disposing)
			{
				// Items DISPOSE!!!
				this.vScroll.Dispose();
				this.hScroll.Dispose();
				this.bUndo.Dispose();
				this.bRedo.Dispose();
				this.bGroup.Dispose();
				this.bUnGroup.Dispose();
				this.bIndexToFront.Dispose();
				this.bIndexToBack.Dispose();
				this.bIndexFront.Dispose();
				this.bIndexBack.Dispose();
				//
				this.bDisplayGrid.Dispose();
				this.bSnapToGrid.Dispose();
				this.bMoveUp.Dispose();
				this.bMoveDown.Dispose();
				this.bMoveLeft.Dispose();
				this.bMoveRight.Dispose();
				this.bAlignToLeft.Dispose();
				this.bAlignToCenter.Dispose();
				this.bAlignToRight.Dispose();
				this.bAlignToTop.Dispose();
				this.bAlignToMiddle.Dispose();
				this.bAlignToBottom.Dispose();
				this.bDisplayTabIndex.Dispose();
				this.bAutoSize.Dispose();
				this.bZoomIn.Dispose();
				this.bZoomDefault.Dispose();
				this.bZoomOut.Dispose();
				//
				this.backBrush.Dispose();
				this.surfaceBack.Dispose();
				this.surfaceSnapDot.Dispose();
				this.surfaceBrush.Dispose();
				this.surfaceGripSign.Dispose();
				this.displayGripRect.Dispose();
				this.surfaceSelect.Dispose();
				//
				this.displayTabBorderPen.Dispose();
				this.displayTabStringFont.Dispose();
				this.displayTabStringBrush.Dispose();
				this.displayTabIndexPen.Dispose();
				this.displayTabIndexBrush.Dispose();
				this.displayTabIndexFont.Dispose();
				this.displayTabIndexFontBrush.Dispose();
				//
			}
			base.Dispose(disposing);
		}

		#endregion
	}
}
