/*
 * Draws and drives an owner-painted Windows Forms tree over linked TreeItem nodes, walking them
 * through their parent, child and sibling links. PrepareView flattens the expanded, non-hidden
 * nodes from the vertical scroll position into fixed 100-entry row caches. Painting, mouse hit
 * tests, keyboard navigation, label editing and drag-and-drop all index those caches with row = Y
 * / rowSize. Clicks, navigation keys and type-ahead change the current node and selection through
 * the CurrentNode setter, which reads the modifier keys at the moment of assignment; callers clear
 * internalEnforceState first when only the focus should move. Expansion, collapse, drag start, row
 * drawing and the drop operation are handed to events that can veto or replace the default, and
 * MergeTrees applies the chosen drop.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Drawing.Drawing2D;

namespace DalnoVo.Controls
{
    public class TreeControl:Control
    {
        /// <summary>
        /// The low ten bits (OperationMask) carry the drop operation. Copy is a separate flag bit,
        /// and CopyWithoutChildren is Copy plus one more bit, so OnDragDrop can split one returned
        /// value into an operation and a copy mode. Example: Add|Copy = 0x401 drops a clone with
        /// its whole subtree, while Add|CopyWithoutChildren = 0xC01 clones only the node itself.
        /// </summary>
        public enum InternalDropResult
        {
            Cancel = 0,
            Add = 1,
            Combine = 2,
            AddLast = 3,
            CombineBefore =4,
            CombineAuto = 5,
            OperationMask = 0x3ff,
            Copy = 0x400,
            CopyWithoutChildren = 0xc00,
        }
        public enum TryChangeAnswerEnum
        {
            Allow = 0,
            Deny = 1
        }
        /// <summary>
        /// Although marked as flags, the CurrentNode setter compares this value with == and single
        /// switch cases. A combination of modes, or None, therefore matches no case and leaves
        /// Ctrl-selection unrestricted.
        /// </summary>
        [Flags]
        public enum MultiSelectModeEnum
        {
            None = 0,
            FreeSelection = 1,
            OneLevelOneParent = 2,
            OneLevel = 4,
            EqualParents = 8
        }
        public delegate void BeforeDeselectDelegate();
        public delegate void AfterSelectDelegate();
        /// <summary>
        /// Returning true lets the item join a FreeSelection multi-selection; false denies it.
        /// </summary>
        public delegate bool FreeMultiSelectDelegate(TreeItem item);
        /// <summary>
        /// Raised before a node's selection flag is changed; Deny leaves the flag as it was.
        /// </summary>
        public delegate TryChangeAnswerEnum TryChangeSelectedDelagate(object sender, TreeItem item);
        public delegate void AfterChangedSelectedDelegate(object sender);
        public delegate void ItemDoubleClickDelegate(object sender, TreeItem item);

        /// <summary>
        /// For DrawItem, returning true means the handler drew the row itself, and the default
        /// image and text drawing is skipped. X is the left edge after the indent, and Y is the row
        /// top. The result returned by AfterDrawItem is ignored.
        /// </summary>
        public delegate bool TreeItemDrawDelegate(Graphics graphics, TreeItem item, int X, int Y);
        /// <summary>
        /// Shared by Expand, Collapse and DragStart. The node's new state follows the answer: true
        /// lets the expansion, collapse or drag happen, and with no subscriber each is allowed.
        /// </summary>
        public delegate bool NodeActionDelegate(TreeItem item);
        public delegate void LabelEditDelegate(string newLabel);
        public delegate void CancelEditDelegate();
        public delegate bool LabelBeforeEditDelegate();
        /// <summary>
        /// InternalDrop picks the operation for source dropped on destination, optionally OR-ed
        /// with the Copy flags. InternalDragOver returning false turns the drag effect to None.
        /// </summary>
        public delegate InternalDropResult InternalDropDelegate(TreeItem destination, TreeItem source);
        public delegate bool InternalDragOverDelegate(TreeItem destination, TreeItem source);

        public event BeforeDeselectDelegate BeforeDeselectCurrent;
        public event AfterSelectDelegate AfterSelectCurrent;
        public event FreeMultiSelectDelegate FreeMultiSelection;
        public event LabelEditDelegate AfterLabelEdit;
        public event CancelEditDelegate AfterCancelEdit;
        public event LabelBeforeEditDelegate BeforeLabelEdit;
        public event TryChangeSelectedDelagate TryChangeSelected;
        public event AfterChangedSelectedDelegate AfterChangedSelected;
        public event ItemDoubleClickDelegate ItemDoubleClick;

        public event TreeItemDrawDelegate DrawItem;
        public event TreeItemDrawDelegate AfterDrawItem;
        public event NodeActionDelegate DragStart;
        public event NodeActionDelegate Expand;
        public event NodeActionDelegate Collapse;
        public event InternalDragOverDelegate InternalDragOver;
        public event InternalDropDelegate InternalDrop;

        /// <summary>
        /// Supplies per-node icons. When null, no icon column is reserved, but an image carried by
        /// a RichTreeItem is still drawn.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public ImageList Images;
        private bool internalDragDrop;
        private bool internalDoubleClick;
        /// <summary>
        /// Drop operation derived from the pointer position inside the hovered row during
        /// OnDragOver. OnPaint uses it to draw the target marker, and OnDragDrop uses it when no
        /// InternalDrop handler is attached.
        /// </summary>
        private InternalDropResult draggedMethod;
        /// <summary>
        /// Set only by a selecting mouse click. OnMouseUp reads it to finish a deferred
        /// multi-selection, and OnDoubleClick reads it to act on the clicked node.
        /// </summary>
        private TreeItem doubleClickedItem;
        private Pen borderPen;
        /// <summary>
        /// Capacity of the row cache arrays below. PrepareView never stores more rows than this, so
        /// rows past this count are not drawn.
        /// </summary>
        private const int MAX_VISIBLED_NODES = 100;
        /// <summary>
        /// Index of the last cached row that is drawn, which may be one partly visible row at index
        /// visibledMax. It is -1 when nothing is shown.
        /// </summary>
        private int visibledCount;
        /// <summary>
        /// Number of entries PrepareView actually filled in visibledNodes.
        /// </summary>
        private int maxVisibleNodes;
        /// <summary>
        /// Number of whole rows that fit above the horizontal scroll bar; recalculated in
        /// OnSizeChanged and at the start of every paint.
        /// </summary>
        private int visibledMax;
        /// <summary>
        /// Widest row width seen while painting, made of indent plus image, text and link. It only
        /// grows, so the horizontal range does not shrink until a different Root is assigned or
        /// Reset runs.
        /// </summary>
        private int maximalRowSize;
        protected readonly VScrollBar scrollVertical;
        private HScrollBar scrollHorizontal;
        private Font linkedFont;
        private TreeItem currentNode;
        private TreeItem draggedNode;
        /// <summary>
        /// Mouse-down location. OnMouseMove starts a drag only after the pointer moves more than 4
        /// pixels from it along either axis.
        /// </summary>
        private Point dragPoint;
        /// <summary>
        /// Counts consecutive DragOver events over the same row. Once it passes ExpandedTime, the
        /// hovered collapsed node is expanded.
        /// </summary>
        private int dragCounterTime;
        /// <summary>
        /// True while the control has focus. It chooses the highlight brushes for selected rows
        /// instead of the inactive ones.
        /// </summary>
        private bool activeControl;
        private Bitmap imageGhosted;
        /// <summary>
        /// Minimum editor width during label editing. Escape sets it to -1, which tells
        /// edytor_LostFocus the edit was cancelled.
        /// </summary>
        private int editedMin;
        /// <summary>
        /// Width available from the editor's left edge to the vertical scroll bar; the editor never
        /// grows past it.
        /// </summary>
        private int editedMax;
        private bool editMode;
        /// <summary>
        /// The control's context menu, saved while the editor is open and restored when the editor
        /// loses focus.
        /// </summary>
        private ContextMenuStrip editedContextMenu;
        /// <summary>
        /// Extra horizontal offset added before default-drawn images and text, and to the editor
        /// position.
        /// </summary>
        public int InlineOffset;
        /// <summary>
        /// Reset to 0 at each paint. Default drawing sets it to the row's image, text and link
        /// width. When a DrawItem handler draws the row itself, the value the handler leaves, or
        /// else the previous row's value, counts toward the horizontal scroll range.
        /// </summary>
        public int OwnerDrawRowSize;
        /// <summary>
        /// Pixel bands at the top and bottom of a row that turn a drop into CombineBefore or
        /// Combine instead of Add.
        /// </summary>
        public int DragDropTopCombineSize;
        public int DragDropBottomCombineSize;
        /// <summary>
        /// Drawn centred in grey when there is no root, or when the hidden root has no children.
        /// </summary>
        public string NoElementsText;
        private bool multiSelect;
        /// <summary>
        /// Running count of selected nodes kept by the CurrentNode setter and recomputed by
        /// Synchronise. A value above 1 makes the next plain selection clear every selection flag
        /// first.
        /// </summary>
        private int multiSelectCount;
        private TreeItem root;
        /// <summary>
        /// When false, the root is not drawn and its children form the top level at depth 0.
        /// </summary>
        private bool showRoot;

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public Brush DisabledBrush=SystemBrushes.GrayText;
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public Brush SelectedBrush=SystemBrushes.HighlightText;
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public Brush SelectedBackBrush=SystemBrushes.Highlight;
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public Brush CurrentBrush=SystemBrushes.HighlightText;
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public Brush CurrentBackBrush=SystemBrushes.Highlight;
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public Brush InactiveBrush=SystemBrushes.WindowText;
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public Brush InactiveBackBrush=SystemBrushes.ButtonFace;
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public Brush DragDropBrush=SystemBrushes.HighlightText;
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public Brush DragDropBackBrush=new SolidBrush(Color.FromArgb(160,SystemColors.Highlight));
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public Brush LinkBrush=Brushes.Blue;
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public Brush BackBrush=SystemBrushes.Window;
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public Brush ForeBrush=SystemBrushes.WindowText;
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public Pen LinePen=new Pen(SystemBrushes.ControlDark);
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public Brush DisabledControlBrush = new SolidBrush(Color.FromArgb(160, Color.White));

        /// <summary>
        /// Counted in DragOver events, not milliseconds: a collapsed node is expanded after this
        /// many events hovering over the same row.
        /// </summary>
        public int ExpandedTime=16;
        /// <summary>
        /// Width in pixels of the expander hit area to the right of a row's indent start.
        /// </summary>
        public int ExpandElementSize=14;
        /// <summary>
        /// Width from the indent start in which drag hovering may expand a node; 0x7fff lets the
        /// whole row qualify.
        /// </summary>
        public int DragDropExpandSize=0x7fff;
        public bool DrawLines=true;
        public bool DrawItemExpandBox=true;
        public bool AllowSelection=true;
        public bool AllowExpansion=true;
        /// <summary>
        /// When false, OnDragOver rejects a dragged node whose topmost ancestor is not this
        /// control's root.
        /// </summary>
        private bool allowInternalCrossDrop = true;

        /// <summary>
        /// Row caches refilled by PrepareView, all indexed by on-screen row. They hold the node,
        /// its depth, the text end X used for link hit tests, and the link width.
        /// </summary>
        private TreeItem[] visibledNodes = new TreeItem[MAX_VISIBLED_NODES];
        private int[] visibledLevel = new int[MAX_VISIBLED_NODES];
        private int[] normalSize = new int[MAX_VISIBLED_NODES];
        private int[] linkedSize = new int[MAX_VISIBLED_NODES];
        /// <summary>
        /// For each depth, the Y where the last vertical connector at that depth ended, so the next
        /// sibling's line continues from there. PrepareView grows it when the tree gets deeper.
        /// </summary>
        private int[] levelsRow = new int[16];
        private int rowSize = 16;
        private int halfRowSize = 8;
        private int textCenter = 2;
        private int indent = 20;

        public TreeControl()
        {
            // All painting happens in OnPaint. Opaque suppresses the background erase, which is
            // why OnPaint fills the background itself before drawing rows.
            SetStyle(ControlStyles.UserPaint|ControlStyles.Opaque|ControlStyles.ResizeRedraw|ControlStyles.FixedWidth|
                ControlStyles.FixedHeight|ControlStyles.StandardClick|ControlStyles.Selectable|
                ControlStyles.StandardDoubleClick|ControlStyles.OptimizedDoubleBuffer,true);
            SetStyle(ControlStyles.UserMouse, false);
            MultiSelectMode = MultiSelectModeEnum.FreeSelection;
            // A placeholder root is created. With ShowRoot false it is not drawn, and it is marked
            // expanded so that PrepareView descends into its children.
            root=new TreeItem("Root");
            root.Expanded=true;
            BackColor=Color.White;
            // Both scroll bars start hidden with Maximum 0. PrepareView and OnPaint show them and
            // set their ranges once the content exceeds the view.
            scrollVertical=new VScrollBar();
            scrollVertical.Anchor = AnchorStyles.None;
            scrollVertical.CausesValidation = false;
            scrollVertical.Scroll  += Scroll_Handler;
            scrollVertical.Visible = false;
            scrollVertical.LargeChange = 10;
            scrollVertical.Maximum = 0;
            Controls.Add(scrollVertical);
            scrollHorizontal=new HScrollBar();
            scrollHorizontal.Anchor = AnchorStyles.None;
            scrollHorizontal.CausesValidation = false;
            scrollHorizontal.Scroll += Scroll_Handler;
            scrollHorizontal.Visible = false;
            scrollHorizontal.LargeChange = 10;
            scrollHorizontal.Maximum = 0;
            Controls.Add(scrollHorizontal);
            LinePen.DashStyle=DashStyle.Dot;
            // Underlined variant of Font, used for link text and rebuilt in OnFontChanged.
            linkedFont=new Font(Font,FontStyle.Underline);
        }
        public InternalDropResult DragDropMethod
        {
            get { return draggedMethod; }
        }
        public void Clear()
        {
            // Leaves the control without a root. Clearing CurrentNode through the setter still
            // raises BeforeDeselectCurrent if a node was current.
            root=null;
            draggedNode=null;
            CurrentNode=null;
        }
        public int RowSize
        {
            get { return rowSize; }
            set 
            { 
                rowSize=value;
                // halfRowSize is the Y offset of horizontal connector lines inside a row.
                halfRowSize=rowSize>>1;
                // Vertically centres text in the row. Example: rowSize 16 with a 13 pixel font
                // gives (16-13+1)/2 = 2.
                textCenter=(rowSize-Font.Height+1)/2;
                Refresh();
            }
        }
        public int Indent
        {
            get { return indent; }
            set 
            {
                indent=value;
                Refresh();
            }
        }
        public bool MultiSelect
        {
            get { return multiSelect; }
            set 
            {
                // Turning multi-selection off clears every selection flag and reselects only the
                // current node; turning it on changes nothing immediately.
                if(!value)
                {
                    root.SelectNodes(false);
                    if(currentNode!=null)
                        currentNode.Selected=true;
                }
                multiSelect=value;
            }
        }
        public bool ShowRoot
        {
            get { return showRoot; }
            set 
            {
                if(showRoot!=value)
                {
                    showRoot = value;
                    Refresh();
                }
            }
        }
        public Color BorderColor
        {
            get 
            {
                if(borderPen!=null) 
                    return borderPen.Color;
                return Color.Empty;
            }
            set
            {
                // Color.Empty removes the border and disposes its pen, while any other colour
                // reuses the existing pen. OnLayout insets the scroll bars by one pixel while a
                // border exists.
                if(value.IsEmpty)
                {
                    if(borderPen!=null)
                        borderPen.Dispose();
                    borderPen=null;
                }
                else 
                {
                    if(borderPen==null)
                        borderPen=new Pen(value);
                    else
                        borderPen.Color=value;
                }
            }
        }
        /// <summary>
        /// Selects the sibling range between first and last, excluding last, asking
        /// TryChangeSelected for each visible unselected node. The first loop decides the
        /// direction: if last is reached forward from first, the second loop walks forward,
        /// otherwise backward. Example: for siblings A B C D, first B and last D select B and C,
        /// while first D and last B select D and C. Only sibling links are walked, which is why the
        /// caller requires a shared parent.
        /// </summary>
        private void ShiftSelect(TreeItem first,TreeItem last)
        {
            TreeItem t = first;
            bool next = false;
            while(t!=null)
            {
                if(t==last)
                {
                    next = true;
                    break;
                }
                t = t.internalNextNode;
            }
            t = first;
            while(t!=null)
            {
                if(t==last) 
                    break;
                if((t.ItemFlags&(TreeItem.TreeItemFlag.IsSelected|TreeItem.TreeItemFlag.IsHidden))==0)
                {
                    TryChangeAnswerEnum anslewer = TryChangeSelected!=null?TryChangeSelected(this,t):TryChangeAnswerEnum.Allow;
                    if(anslewer==TryChangeAnswerEnum.Allow)
                    {
                        t.ItemFlags |= TreeItem.TreeItemFlag.IsSelected;
                        if (AfterChangedSelected != null)
                            AfterChangedSelected(this);
                    }
                }
                t = next?t.internalNextNode:t.internalPreviousNode;
            }
            // Last's flags are masked here; the CurrentNode setter then handles last through its
            // Ctrl toggle, since shift-selection continues on the Ctrl path.
            last.ItemFlags &= TreeItem.TreeItemFlag.IsSelectedXOR;
        }
        /// <summary>
        /// Counts self plus ancestors for first and subtracts the same count for second; zero means
        /// both sit at the same depth. Example: depths 3 and 2 leave 1, so the result is false.
        /// </summary>
        private static bool CheckLevels(TreeItem first, TreeItem second)
        {
            int level = 0;
            while(first!=null)
            {
                first = first.internalParent;
                level++;
            }
            while(second!=null)
            {
                second = second.internalParent;
                level--;
            }
            return level == 0;
        }
        /// <summary>
        /// Assigning moves the focus and, unless internalEnforceState was cleared, updates
        /// selection from the modifier keys held at that moment. Plain assignment keeps a single
        /// selection, Ctrl toggles, and Shift selects a sibling range and then toggles. Events fire
        /// in order: BeforeDeselectCurrent, TryChangeSelected, AfterChangedSelected, then
        /// AfterSelectCurrent only when the node changed. Assigning null clears the focus without
        /// touching selection flags.
        /// </summary>
        [Browsable(false),DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public TreeItem CurrentNode
        {
            get { return currentNode; }
            set
            {
                TryChangeAnswerEnum anslewer = TryChangeAnswerEnum.Allow;
                bool controlPressed = ((Control.ModifierKeys&Keys.Control)==Keys.Control)&&multiSelect;
                // Shift applies a range only when the old and new current nodes share a parent;
                // either way the assignment continues as a Ctrl toggle.
                if(!controlPressed && Control.ModifierKeys==Keys.Shift && multiSelect)
                {
                    if (currentNode != null && value != null && currentNode.internalParent == value.internalParent)
                        ShiftSelect(currentNode, value);
                    controlPressed = true;    // ciagla mulsi selekcja
                }
                if(controlPressed)   // jesli mozna zaznaczyc wiele elementow
                {
                    if (currentNode != null && value != null)
                    {
                        // FreeSelection defers to FreeMultiSelection; with no subscriber the
                        // addition is allowed.
                        if (MultiSelectMode == MultiSelectModeEnum.FreeSelection)
                            anslewer = FreeMultiSelection!=null?FreeMultiSelection(value)?TryChangeAnswerEnum.Allow:TryChangeAnswerEnum.Deny:TryChangeAnswerEnum.Allow;
                        else
                        {
                            // The other modes compare the new node with the first selected node,
                            // or with the current node when nothing is selected.
                            List<TreeItem> list = root.CollectSelected();
							TreeItem item = list.Count>0?list[0]:currentNode;
                            switch (MultiSelectMode)
                            {
                                case MultiSelectModeEnum.OneLevelOneParent:
                                    if (item.internalParent!=value.internalParent)
                                        anslewer = TryChangeAnswerEnum.Deny;
                                    break;
                                case MultiSelectModeEnum.OneLevel:
                                    if (!CheckLevels(item,value))
                                        anslewer = TryChangeAnswerEnum.Deny;
                                    break;
                                case MultiSelectModeEnum.EqualParents:
                                    // EqualParents compares parents with Equals, while
                                    // OneLevelOneParent compares references.
                                    if (!item.internalParent.Equals(value.internalParent))
                                        anslewer = TryChangeAnswerEnum.Deny;
                                    break;
                            }
                        }
                    }
                }
                bool differences = currentNode!=value;
                if (BeforeDeselectCurrent != null && currentNode != null && differences)
                    BeforeDeselectCurrent();
                currentNode = value;
                if (value != null)
                {
                    // The row at index visibledMax is only partly visible, so making it current
                    // scrolls down one row.
                    if (visibledCount == visibledMax && currentNode==visibledNodes[visibledCount] && scrollVertical.Value < scrollVertical.Maximum)
                        scrollVertical.Value++;
                    // When false, set by mouse or keyboard code just before the assignment, only
                    // the focus moves and selection flags stay untouched. It is restored to true
                    // at the end of every assignment.
                    if(internalEnforceState)
                        if ((TryChangeSelected != null ? TryChangeSelected(this, currentNode) : anslewer) == TryChangeAnswerEnum.Allow)
                        {
                            // Ctrl path: toggles the node, and multiSelectCount is raised only
                            // when a node is added.
                            if (controlPressed)
                            {
                                if (currentNode != null)
                                {
                                    if (currentNode.Selected)
                                        currentNode.Selected = false;
                                    else
                                    {
                                        currentNode.Selected = true;
                                        multiSelectCount++;
                                    }
                                }
                            }
                            else
                            {
                                // Plain path: if more than one node was selected, every flag is
                                // cleared before the new node is marked, leaving the count at 1.
                                // Example: count 3 and a click on an unselected node give 4, so
                                // SelectNodes(false) runs and the node ends up as the only
                                // selection.
                                if(currentNode!=null)
                                {
                                    if(!currentNode.Selected)
                                        multiSelectCount++;
                                    else
                                        currentNode.Selected=false;
                                }
                                if(multiSelectCount>1)
                                    root.SelectNodes(false);
                                multiSelectCount=1;
                                if (currentNode != null)
                                    currentNode.Selected = true;
                            }
                            if (AfterChangedSelected != null)
                                AfterChangedSelected(this);
                        }
                    if (AfterSelectCurrent != null && differences)
                        AfterSelectCurrent();
                }
                internalEnforceState = true;
            }
        }
        [Browsable(false),DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public TreeItem Root
        {
            get { return root; }
            set 
            {
                // maximalRowSize resets only when a different object is assigned. The static
                // TreeItem fields quickLastNode and quickParentSearch are cleared, and the row
                // cache is emptied either way.
                if(root!=value)
                    maximalRowSize = 0;
                root = value;
                TreeItem.quickLastNode = null;
                TreeItem.quickParentSearch = null;
                for(int t=0;t<MAX_VISIBLED_NODES;t++)
                    visibledNodes[t]=null;
            }
        }
        public MultiSelectModeEnum MultiSelectMode { get; set; }

        /// <summary>
        /// Pre-order walk over expanded branches. It counts non-hidden nodes into index and caches
        /// those at or after the scroll position, up to 100, together with their depth. Example:
        /// with 25 visible nodes, Value 5 and visibledMax 10, the cache starts at the sixth visible
        /// node and visibledCount becomes 10, one partly visible row.
        /// </summary>
        private void PrepareView()
        {
            int scrollPos=scrollVertical.Value;
            TreeItem item=root;
            int index=0;
            int vis=0;
            int lvl=0,maxLevel=0;
        
            // A negative capacity, possible from OnSizeChanged on a very short control, leaves the
            // cache as it was.
            if(visibledMax<0)
                return;
            if(item!=null && !showRoot)
                item=item.Child;
            while(item!=null)
            {
                // A hidden node takes no row, but its expanded children are still walked.
                if((item.ItemFlags&TreeItem.TreeItemFlag.IsHidden)==0)
                {
                    if(index>=scrollPos && vis<MAX_VISIBLED_NODES)
                    {
                        visibledNodes[vis]=item;
                        visibledLevel[vis]=lvl;
                        vis++;
                    }
                    index++;
                }
                // Descends only when masking the flags with IsOpen yields exactly IsExpanded.
                if(item.internalChild!=null && (item.ItemFlags&TreeItem.TreeItemFlag.IsOpen)==TreeItem.TreeItemFlag.IsExpanded)
                {
                    item=item.internalChild;
                    lvl++;
                    if(maxLevel<lvl) 
                        maxLevel = lvl;
                }
                else if(item.internalNextNode==null)
                    while((item=item.internalParent)!=null)
                    {
                        // Climbing back up lowers the depth once per ancestor until one has a next
                        // sibling; passing above the root ends the walk.
                        lvl--;
                        if(item.internalNextNode!=null)
                        {
                            item=item.internalNextNode;
                            break;
                        }
                    }
                else
                    item=item.internalNextNode;
            }
            maxVisibleNodes = vis;
            visibledCount=vis-1;
            if(visibledCount>visibledMax)
                visibledCount=visibledMax;
            // Everything fits: a non-zero scroll position is reset and the view rebuilt once,
            // otherwise the vertical bar is hidden and the horizontal bar widened.
            if(index<=visibledMax)
            {
                if(scrollVertical.Value!=0)
                {
                    scrollVertical.Value=0;
                    PrepareView();
                }
                else if(scrollVertical.Visible)
                {
                    scrollVertical.Visible=false;
                    scrollHorizontal.Width=Width-(borderPen==null?0:2);
                }
            }
            else
            {
                // Example: 25 visible nodes and visibledMax 10 give Maximum 24 and LargeChange 10,
                // so the highest reachable Value is 24-10+1 = 15, which equals index-visibledMax
                // and keeps the last page full.
                scrollVertical.LargeChange=visibledMax;
                scrollVertical.Maximum=index-1;
                if(scrollVertical.Value>index-visibledMax)
                    scrollVertical.Value=index-visibledMax;
                if(!scrollVertical.Visible)
                {
                    scrollVertical.Visible=true;
                    scrollHorizontal.Width=Width-scrollVertical.Width;
                }
            }
            // OnPaint writes levelsRow up to depth+1, hence the two-entry margin.
            if(levelsRow.Length<=maxLevel+2)
                levelsRow=new int[maxLevel+16];
        }
        /// <summary>
        /// Expands collapsed ancestors, asking Expand for each and stopping at the first refusal,
        /// then scrolls until item is on screen. Returns true only when item was found in an
        /// expanded path and was not already a fully shown cached row; in that case it has scrolled
        /// as needed and repainted. Keyboard handlers treat true as consuming the key, so a first
        /// press on an off-screen current node just brings it into view.
        /// </summary>
        public bool EnforceVisible(TreeItem item)
        {
            TreeItem t;
            bool expanded=true;
            int posY=0;

            if(item==null)
                return false;
            for(t=item.internalParent;t!=null;t=t.internalParent)
                if((t.ItemFlags&TreeItem.TreeItemFlag.IsExpanded)==0)
                {
                    expanded=false;
                    t.Expanded = Expand==null || Expand(t);
                    if((t.ItemFlags&TreeItem.TreeItemFlag.IsExpanded)==0)
                        break;
                }
            if(expanded)
            {
                // Rows 0..visibledCount-1 count as shown, and the last cached row only when it is
                // a whole row.
                for(int t_=0;t_<visibledCount;t_++)
                    if(visibledNodes[t_]==item)
                        return false;
                if(visibledCount<visibledMax && visibledCount>=0 && visibledNodes[visibledCount]==item)
                    return false;
            }
            else 
                PrepareView();
            expanded=false;
            t=root;
            // The root counts as position 0 only when it is shown; otherwise its first child must
            // be 0, so counting starts at -1.
            posY=showRoot?0:-1;
            while(t!=null)
            {
                if(t==item)
                {
                    expanded=true;
                    break;
                }
                // Same walk as PrepareView, counting non-hidden nodes until item is reached.
                if(t.internalChild!=null && (t.ItemFlags&TreeItem.TreeItemFlag.IsOpen)==TreeItem.TreeItemFlag.IsExpanded)
                    t=t.internalChild;
                else if(t.internalNextNode==null)
                {
                    while((t=t.internalParent)!=null)
                        if(t.internalNextNode!=null)
                        {
                            t=t.internalNextNode;
                            break;
                        }
                }
                else
                    t=t.internalNextNode;
                if(t!=null)
                    if((t.ItemFlags&TreeItem.TreeItemFlag.IsHidden)==0)
                        posY++;
            }
            if(expanded)
            {
                if(posY<scrollVertical.Value)
                {
                    // Item above the view is centred. Example: visibledMax 10 and posY 12 give
                    // Value 7, placing item on row 5.
                    posY-=visibledMax>>1;
                    if(posY<0)
                        posY=0;
                    scrollVertical.Value=posY;
                }
                else if(posY>=scrollVertical.Value+visibledMax)
                {
                    // Item below the view: Maximum grows if needed, the position is centred, then
                    // clamped to the last full page and to 0.
                    if(posY>scrollVertical.Maximum)
                        scrollVertical.Maximum=posY;
                    posY-=visibledMax>>1;
                    if(posY>=scrollVertical.Maximum-visibledMax)
                        posY=scrollVertical.Maximum-visibledMax+1;
                    if(posY<0)
                        posY=0;
                    if(posY<=scrollVertical.Maximum)
                        scrollVertical.Value=posY;
                }
                Refresh();
            }
            return expanded;
        }
        protected override void OnFontChanged(EventArgs e)
        {
            base.OnFontChanged(e);
            // The link font must follow Font, since OnPaint measures and draws link text with it.
            linkedFont=new Font(Font,FontStyle.Underline);
        }
        protected override void OnBackColorChanged(EventArgs e)
        {
            base.OnBackColorChanged(e);
            // Replaces the background brush so OnPaint fills with the new colour.
            BackBrush=new SolidBrush(BackColor);
            Refresh();
        }
        protected override void OnForeColorChanged(EventArgs e)
        {
            base.OnForeColorChanged(e);
            ForeBrush=new SolidBrush(ForeColor);
            Refresh();
        }
        private void CreateGhosted()
        {
            // Builds an overlay the size of the image list images in which pixels where x+y is
            // even take BackColor, while the rest of the new bitmap stays transparent. Drawn over
            // a ghosted node's icon, it hides half of that icon's pixels.
            int width = Images.ImageSize.Width;
            int height = Images.ImageSize.Height;

            imageGhosted = new Bitmap(width, height);
            for (int y = 0; y < height; y++)
                for (int x = 0; x < width; x += 2)
                    imageGhosted.SetPixel(x + (y%2), y, BackColor);
        }
        protected override void OnPaint(PaintEventArgs e)
        {
            // Recomputes capacity and rebuilds the row cache. It then draws each cached row
            // (connectors, expander, drop marker, image, text with selection and link), sets the
            // horizontal range from the widest row, and adds continuation lines, border, disabled
            // overlay and empty text.
            Graphics g=e.Graphics;
            TreeItem item = null, item2 = null;
            RichTreeItem rich;
            Brush brush;
            Font fon = null;
            Image img = null;
            int finalsize, imgwidth;
            int imgsize=Images==null?0:Images.ImageSize.Width+1;
            // Vertical offset that centres image-list icons in the row.
            int imgcent=Images==null?0:(rowSize-Images.ImageSize.Height)/2;
            int imgidx, scrollToRight=0, y, x, imgTabSkip, textwidth=0;
            int bottom=0;
            visibledMax=(Height-scrollHorizontal.Height)/rowSize;
            if(visibledMax<0)
                visibledMax=0;
            PrepareView();
            // Connector origins for depths up to the first row's depth restart at the top of the
            // control.
            for(int t=visibledLevel[0];t>=0;t--)
                levelsRow[t]=0;
            g.FillRectangle(BackBrush, 0, 0, Width-(scrollVertical.Visible?scrollVertical.Width:0), Height);
            OwnerDrawRowSize = 0;
            // The loop runs to visibledCount+1, capped by maxVisibleNodes, so one more cached row
            // past the clamp can be painted at the bottom edge.
            for(int t=0;t<=visibledCount+1;t++)
            {
                if(t>=maxVisibleNodes)
                    break;
                item=visibledNodes[t];
                // Inside this loop scrollToRight holds the row's depth, y the horizontal start of
                // its indent cell, and x the vertical centre of the row.
                scrollToRight=visibledLevel[t];
                y=scrollToRight*indent-scrollHorizontal.Value*indent;
                x=bottom+halfRowSize;
                // The expander decision uses the first non-hidden child, so a node whose children
                // are all hidden gets a plain leaf connector.
                item2=item.internalChild;
                while(item2!=null && ((item2.ItemFlags&TreeItem.TreeItemFlag.IsHidden)>0))
                    item2=item2.internalNextNode;
                if(DrawLines)
                {
                    if(item2!=null)
                    {
                        if(DrawItemExpandBox)
                        {
                            // An 8 by 8 box with a horizontal stroke; the extra vertical stroke
                            // for a collapsed node turns it into a plus.
                            g.DrawRectangle(Pens.Silver,y+2,x-4,8,8);
                            g.DrawLine(Pens.Black,y+4,x,y+8,x);
                            if(!item.Expanded)
                                g.DrawLine(Pens.Black,y+6,x-2,y+6,x+2);
                        }
                        g.DrawLine(LinePen,DrawItemExpandBox?y+10:y+8,x,y+indent-2,x);
                        // The vertical line runs from where the previous sibling's connector ended
                        // down to the box top; the box bottom (x+5) becomes the next starting
                        // point.
                        g.DrawLine(LinePen,y+6,levelsRow[scrollToRight],y+6,DrawItemExpandBox?x-5:x-1);
                        levelsRow[scrollToRight]=x+5;
                    }
                    else
                    {
                        g.DrawLine(LinePen,y+indent-2,x,y+6,x);
                        g.DrawLine(LinePen,y+6,DrawItemExpandBox?levelsRow[scrollToRight]:levelsRow[scrollToRight]-5,y+6,x);
                        levelsRow[scrollToRight]=x;
                    }
                }
                y+=indent - 3;
                // Combine marks a 3 pixel band at the row bottom and CombineBefore one at the top;
                // other operations shade the whole row.
                if(item==draggedNode)
                    switch(draggedMethod)
                    {
                        case InternalDropResult.Combine:
                            g.FillRectangle(DragDropBackBrush, y, bottom + rowSize - 1, Width - y, 3);
                            break;
                        case InternalDropResult.CombineBefore:
                            g.FillRectangle(DragDropBackBrush, y, bottom - 1, Width - y, 3);
                            break;
                        default:
                            g.FillRectangle(DragDropBackBrush, y, bottom, Width - y, rowSize);
                            break;
                    }
                if(DrawItem==null || !DrawItem(g,item,y,bottom))
                {
                    y += InlineOffset;
                    rich = item as RichTreeItem;
                    fon = rich == null ? Font : rich.Font == null ? Font : rich.Font;
                    img = rich == null ? null : rich.Image;
                    if(imgsize>0 && img==null)
                    {
                        // The collapsed or expanded image index is chosen by state; an
                        // out-of-range index falls back to image 0.
                        imgidx=((item.ItemFlags&TreeItem.TreeItemFlag.IsExpanded)==0)?item.ImageIndex:item.ImageExpandedIndex;
                        if(imgidx<0 || imgidx>=Images.Images.Count)
                            imgidx=0;
                        img=Images.Images[imgidx];
                    }
                    if(img!=null)
                    {
                        g.DrawImage(img,y,bottom+imgcent);
                        if((item.ItemFlags&TreeItem.TreeItemFlag.IsGhosted)>0)
                        {
                            if(imageGhosted==null)
                                CreateGhosted();
                            if(imageGhosted!=null)
                                g.DrawImage(imageGhosted,y,bottom+imgcent);
                        }
                        y+=imgwidth=img.Width+1;
                    }
                    else
                        imgwidth=0;
                    // The row's text width is cached for link hit tests and the label editor.
                    normalSize[t]=textwidth=(int)g.MeasureString(item.ToString(),fon).Width;
                    // A linked node shows its first child's text after its own in the underlined
                    // font.
                    if((item.ItemFlags&TreeItem.TreeItemFlag.IsLinked)>0 && (item2=item.internalChild)!=null)
                        linkedSize[t]=g.MeasureString(item2.ToString(),linkedFont).ToSize().Width;
                    else
                        linkedSize[t]=0;
                    // Disabled wins over selected. A selected row gets a background rectangle
                    // under the text, using inactive colours when the control is unfocused.
                    if((item.ItemFlags&TreeItem.TreeItemFlag.IsDisabled)>0)
                        brush=DisabledBrush;
                    else if((item.ItemFlags&TreeItem.TreeItemFlag.IsSelected)>0)
                    {
                        brush = activeControl?(item == currentNode ? CurrentBackBrush : SelectedBackBrush):InactiveBackBrush;
                        g.FillRectangle(brush,y, bottom+1, textwidth, rowSize);
                        brush=activeControl?(item == currentNode ? CurrentBrush : SelectedBrush):InactiveBrush;
                    }
                    else if(rich == null)
                        brush=ForeBrush;
                    else
                        brush=rich.ForeBrush==null?ForeBrush:rich.ForeBrush;
                    if(item==currentNode)
                        g.DrawRectangle(LinePen,y,bottom + 1, textwidth, rowSize - 1);
                    x=bottom+textCenter;
                    g.DrawString(item.ToString(),fon,brush,y,x);
                    if(linkedSize[t]>0)
                    {
                        // normalSize becomes the absolute X of the text end, so OnMouseDown and
                        // OnMouseMove can compare it with e.X directly.
                        normalSize[t]+=y;
                        g.DrawString("(",fon,Brushes.Black,normalSize[t],x);
                        g.DrawString(item2.ToString(),linkedFont,LinkBrush,normalSize[t]+4,x);
                        // A single child is shown as "(child)", adding 6 pixels for the brackets;
                        // several children as "(child, ...)", adding 20.
                        if(item2.internalNextNode==null)
                        {
                            g.DrawString(")",fon,Brushes.Black,normalSize[t]+linkedSize[t]+2,x);
                            linkedSize[t]+=6;
                        }
                        else
                        {
                            g.DrawString(",",fon,Brushes.Black,normalSize[t]+linkedSize[t]+2,x);
                            g.DrawString("...",linkedFont,LinkBrush,normalSize[t]+linkedSize[t]+8,x);
                            g.DrawString(")",fon,Brushes.Black,normalSize[t]+linkedSize[t]+18,x);
                            linkedSize[t]+=20;
                        }
                    }
                    OwnerDrawRowSize = imgwidth + textwidth + linkedSize[t];
                }
                // The row's right edge is (depth+1)*indent plus its content width; the widest
                // value seen sets the horizontal range.
                imgTabSkip = (scrollToRight + 1) * indent + OwnerDrawRowSize;
                if(maximalRowSize<imgTabSkip)
                    maximalRowSize=imgTabSkip;
                if(AfterDrawItem!=null)
                    AfterDrawItem(g,item,y+textwidth,bottom);
                bottom+=rowSize;
                // Children's connectors start from their parent row's bottom.
                levelsRow[scrollToRight+1]=bottom;
            }
            // The horizontal bar scrolls in indent units. Example: width needed 500, indent 20 and
            // Width 300 give Maximum 25 and LargeChange 15, so Value is clamped to 11.
            finalsize=maximalRowSize+(scrollVertical.Visible?scrollVertical.Width:0);
            if(Width<finalsize)
            {
                scrollHorizontal.Maximum=finalsize/indent;
                scrollHorizontal.LargeChange=Width/indent;
                imgTabSkip=scrollHorizontal.Maximum-scrollHorizontal.LargeChange+1;
                if(scrollHorizontal.Value>imgTabSkip)
                {
                    scrollHorizontal.Value=imgTabSkip;
                    Invalidate();
                }
                if(!scrollHorizontal.Visible)
                    scrollHorizontal.Visible=true;
            }
            else
            {
                scrollHorizontal.Visible=false;
                if(scrollHorizontal.Value!=0)
                {
                    scrollHorizontal.Value=0;
                    Invalidate();
                }
            }
            // Walks from the last drawn row up through its ancestors. At each depth with a later
            // visible sibling, a vertical line is drawn to the bottom of the control, since that
            // sibling lies below the view.
            bottom=Height;
            while(item!=null && scrollToRight>=0)
            {
                item2=item;
                while((item2=item2.internalNextNode)!=null)
                    if((item2.ItemFlags&TreeItem.TreeItemFlag.IsHidden)==0)
                    {
                        y=scrollToRight*indent-scrollHorizontal.Value*indent+6;
                        if(!DrawLines)
                            break;
                        g.DrawLine(LinePen,y,bottom,y,levelsRow[scrollToRight]);
                        break;
                    }
                scrollToRight--;
                item=item.internalParent;
            }
            // Fills the square between the two scroll bars.
            if (scrollVertical.Visible && scrollHorizontal.Visible)
            {
                int scrW = scrollVertical.Width;
                g.FillRectangle(SystemBrushes.Control, scrollVertical.Left, scrollVertical.Bottom, scrW, scrW);
            }
            else if (scrollVertical.Visible)
            {
                int height = Height - (borderPen == null ? 0 : 2);
                if (scrollVertical.Height != height)
                    scrollVertical.Height = height;
            }
            if(borderPen!=null)
                g.DrawRectangle(borderPen,0,0,Width-1,Height-1);
            // A translucent white overlay over everything marks the disabled state.
            if(!Enabled)
                g.FillRectangle(DisabledControlBrush, 0, 0, Width, Height);
            if (root == null || (!ShowRoot && root.Child==null))
            {
                if (!String.IsNullOrEmpty(NoElementsText))
                    g.DrawString(NoElementsText, Font, Brushes.DimGray, new Rectangle(0, 0, Width, Height), new StringFormat() { Alignment = StringAlignment.Center, LineAlignment = StringAlignment.Center});
            }
            base.OnPaint(e);
        }
        protected override void OnMouseDown(MouseEventArgs e)
        {
            TreeItem item;
            int row,scrX;

            if(!Focused)
                Focus();
            doubleClickedItem=null;
            dragPoint=e.Location;
            // Clicks below the last cached row only focus the control and clear doubleClickedItem.
            if((row=e.Y/rowSize)<=visibledCount)
            {
                // scrX is the left edge of the row's indent cell. Example: depth 2, indent 20 and
                // no scroll give 40, so with ExpandElementSize 14 clicks at X 41 to 53 hit the
                // expander.
                scrX=(visibledLevel[row]-scrollHorizontal.Value)*indent;
                item=visibledNodes[row];
                if(e.X>scrX && e.X-ExpandElementSize<scrX)
                {
                    if(e.Button==MouseButtons.Left && item.internalChild!=null)
                    {
                        // Expand returning true expands the node; Collapse returning true
                        // collapses it.
                        if(AllowExpansion)
                            if((item.ItemFlags&TreeItem.TreeItemFlag.IsExpanded)==0)
                                item.Expanded = Expand == null || Expand(item);
                            else
                                item.Expanded = !(Collapse == null || Collapse(item));
                        // In single selection, collapsing a node that hid the current node makes
                        // the collapsed node current.
                        if(AllowSelection && !multiSelect)
                            if((item.ItemFlags&TreeItem.TreeItemFlag.IsExpanded)==0)
                            {
                                TreeItem navigatedchild=currentNode;
                                while(navigatedchild!=null)
                                {
                                    navigatedchild=navigatedchild.internalParent;
                                    if(navigatedchild==item)
                                    {
                                        CurrentNode=item;
                                        break;
                                    }
                                }
                        }
                        if(AllowExpansion||AllowSelection)
                            Refresh();
                    }
                }
                else if(e.X>scrX)
                {
                    // Click on the link text drawn after the label.
                    if(linkedSize[row]>0 && e.X>normalSize[row] && e.X<normalSize[row]+linkedSize[row])
                    {
                        if(AllowExpansion)
                        {
                            if((item.ItemFlags&TreeItem.TreeItemFlag.IsExpanded)==0)
                                item.Expanded = Expand == null || Expand(item);
                            if(item.internalChild!=null)
                            {
                                // With one linked child that child becomes current. With several,
                                // the last 14 pixels (the ", ...)" part) select the node itself,
                                // and the rest select its first child.
                                if(item.internalChild.internalNextNode==null)
                                    CurrentNode=item.internalChild;
                                else
                                    CurrentNode=e.X>normalSize[row]+linkedSize[row]-14?item:item.internalChild;
                            }
                            Refresh();
                        }
                    }
                    else if(item!=null && AllowSelection)
                    {
                        // Clicking an already selected node, or Ctrl-clicking, defers the
                        // selection change to OnMouseUp, so a multi-selection survives long enough
                        // to be dragged.
                        if(multiSelect)
                            if(item.Selected || (Control.ModifierKeys&Keys.Control)==Keys.Control)
                                internalEnforceState=false;
                        CurrentNode=item;
                        doubleClickedItem = item;
                        Refresh();
                    }
                }
            }
            base.OnMouseDown(e);
        }
        protected override void OnMouseUp(MouseEventArgs e)
        {
            if(!Focused)
                Focus();
            // Completes a deferred selection. Reassigning the same node runs the setter with
            // selection enforced: Ctrl held toggles it, otherwise a multi-selection collapses to
            // this node. No deselect or select-current events fire, because the node is unchanged.
            if(AllowSelection && e.Button == MouseButtons.Left && doubleClickedItem !=null && multiSelect && (multiSelectCount>1 || (Control.ModifierKeys&Keys.Control)==Keys.Control))
            {
                CurrentNode = currentNode;
                Refresh();
            }
            base.OnMouseUp(e);
        }
        protected override void OnLayout(LayoutEventArgs levent)
        {
            // Positions the scroll bars along the right and bottom edges, inset by one pixel when
            // a border is drawn.
            if(levent.AffectedControl==this)
            {
                int yBr = borderPen==null?0:1, yPos = Height - scrollHorizontal.Height - yBr;
                scrollVertical.SetBounds(Width-scrollVertical.Size.Width - yBr,yBr,0,yPos,BoundsSpecified.X|BoundsSpecified.Y|BoundsSpecified.Height);
                scrollHorizontal.SetBounds(yBr,yPos,Width-(scrollVertical.Visible?scrollVertical.Width:0)-yBr*2,0,BoundsSpecified.X|BoundsSpecified.Y|BoundsSpecified.Width);
            }
        }
        protected override bool ProcessDialogKey(Keys keyData)
        {
            TreeItem navigated;
            int y;
            // With multi-selection, Ctrl is stripped so Ctrl+arrow reaches the same cases, and
            // internalEnforceState = !controlPressed then moves only the focus.
            bool controlPressed = (keyData & Keys.Control) == Keys.Control && multiSelect;
            Keys key = controlPressed ? keyData ^ Keys.Control : keyData;

            switch(key)
            {
                case Keys.Up:
                    if(EnforceVisible(currentNode))
                        break;
                    // Moving up never lands on the hidden root; at the top row the view scrolls
                    // one row first.
                    navigated=currentNode==null?currentNode:currentNode.PreviousVisibleNode;
                    if(navigated!=null)
                    {
                        if(showRoot || navigated!=root)
                        {
                            if(currentNode==visibledNodes[0] && scrollVertical.Value>0)
                                scrollVertical.Value--;
                            internalEnforceState = !controlPressed;
                            CurrentNode=navigated;
                            Refresh();
                        }
                    }
                    break;
                case Keys.Down:
                    if(EnforceVisible(currentNode))
                        break;
                    // With no current node, Down starts at the root, or at its first child when
                    // the root is hidden.
                    navigated=currentNode==null?showRoot?root:root.Child:currentNode.NextVisibleNode;
                    if(navigated!=null)
                    {
                        internalEnforceState = !controlPressed;
                        CurrentNode=navigated;
                        Refresh();
                    }
                    break;
                case Keys.Right:
                    if(EnforceVisible(currentNode))
                        break;
                    // Right expands a collapsed node through Expand, or moves into the first
                    // non-hidden child of an expanded one.
                    if(currentNode!=null && currentNode.internalChild!=null)
                    {
                        if(currentNode.Expanded)
                        {
                            navigated=currentNode.internalChild;
                            while((navigated.ItemFlags&TreeItem.TreeItemFlag.IsHidden)>0)
                            {
                                navigated=navigated.internalNextNode;
                                if(navigated==null)
                                    break;
                            }
                            if(navigated!=null)
                            {
                                internalEnforceState = !controlPressed;
                                CurrentNode=navigated;
                            }
                        }
                        else
                            currentNode.Expanded = Expand == null || Expand(currentNode);
                        Refresh();
                    }
                    break;
                case Keys.Left:
                    if(currentNode!=null)
                    {
                        // Left goes to the parent from a leaf or a collapsed node, and otherwise
                        // asks Collapse.
                        if(currentNode.internalChild==null || (currentNode.internalChild!=null && !currentNode.Expanded))
                        {
                            navigated=currentNode.internalParent;
                            if(navigated!=null && (showRoot || navigated!=root))
                            {
                                internalEnforceState = !controlPressed;
                                CurrentNode=navigated;
                            }
                        }
                        else
                            currentNode.Expanded = !(Collapse == null || Collapse(currentNode));
                        if(EnforceVisible(currentNode))
                            break;
                        Refresh();
                    }
                    break;
                case Keys.Space:
                    // Ctrl+Space toggles the current node. Plain Space returns false so it is left
                    // to normal key processing.
                    if(controlPressed && currentNode!=null)
                    {
                        CurrentNode=currentNode;
                        Refresh();
                    }
                    return controlPressed;       // akceptacja spacji w multiselekcie
                case Keys.PageUp:
                    if(EnforceVisible(currentNode))
                        break;
                    // Already on the top row: scroll up one page, clamped at 0, and make the new
                    // top row current.
                    if(currentNode==visibledNodes[0])
                    {
                        y=scrollVertical.Value-visibledMax;
                        if(y<0)
                            y=0;
                        scrollVertical.Value=y;
                        PrepareView();
                        internalEnforceState = !controlPressed;
                        CurrentNode=visibledNodes[0];
                        Refresh();
                    }
                    else
                    {
                        internalEnforceState = !controlPressed;
                        CurrentNode=visibledNodes[0];
                        Refresh();
                    }
                    break;
                case Keys.PageDown:
                    if(EnforceVisible(currentNode))
                        break;
                    // A full view exists when a partly visible row is cached. The last whole row
                    // is visibledMax-1, and if it is already current the view scrolls down one
                    // page, clamped to the last valid position.
                    if(visibledMax<=visibledCount)
                    {
                        if(visibledNodes[visibledMax-1]==currentNode)
                        {
                            y=scrollVertical.Value+visibledMax;
                            if(y>scrollVertical.Maximum-visibledMax)
                                y=scrollVertical.Maximum-visibledMax+1;
                            scrollVertical.Value=y;
                            PrepareView();
                        }
                        internalEnforceState = !controlPressed;
                        CurrentNode=visibledNodes[visibledMax-1];
                        Refresh();
                    }
                    else if(visibledCount>=0)
                    {
                        internalEnforceState = !controlPressed;
                        CurrentNode=visibledNodes[visibledCount];
                        Refresh();
                    }
                    break;
                case Keys.F2:
                    EditLabel();
                    break;
                default:
                    return base.ProcessDialogKey(keyData);
            }
            return true;
        }
        public void EditLabel()
        {
            // Does nothing unless EditMode is set and there is a current node.
            if(currentNode==null || !editMode)
                return;
            if(multiSelectCount>1)
                root.SelectNodes(false);
            EnforceVisible(currentNode);
            for(int tudu=0;tudu<=visibledCount;tudu++)
                if(visibledNodes[tudu]==currentNode)
                {
                    if (BeforeLabelEdit != null && !BeforeLabelEdit())
                        break;
                    TextBox editor = new TextBox();
                    editor.Visible = false;
                    editor.AutoSize = false;
                    editor.WordWrap = false;
                    editor.BorderStyle = BorderStyle.FixedSingle;
                    editor.Parent = this;
                    var richTreeItem = currentNode as RichTreeItem;
                    editor.Font = richTreeItem == null ? Font : richTreeItem.Font == null ? Font : richTreeItem.Font;
                    editor.Text = currentNode.Text;
                    // The editor starts at least 16 pixels wider than both the measured text and
                    // the painted text width.
                    editedMin=TextRenderer.MeasureText(editor.Text,editor.Font).Width+16;
                    if(normalSize[tudu]+16>editedMin)
                        editedMin=normalSize[tudu]+16;
                    int imgwidth=Images==null?0:Images.ImageSize.Width+1;
                    // Mirrors OnPaint's text position (depth+1-hscroll)*indent + image width - 3,
                    // with InlineOffset added in SetBounds. Example: depth 1, indent 20, no scroll
                    // and 16 pixel images give 40+17-3 = 54.
                    int posX=(visibledLevel[tudu]+1-scrollHorizontal.Value)*indent+imgwidth-3;
                    editedMax=Width-(scrollVertical.Visible?scrollVertical.Width:0)-posX;

                    editor.SetBounds(posX + InlineOffset, tudu * rowSize, editedMin, rowSize + 2);
                    editor.SelectionLength = editor.Text.Length;
                    editor.LostFocus+= edytor_LostFocus;
                    editor.PreviewKeyDown += edytor_PreviewKeyDown;
                    editor.TextChanged += edytor_TextChanged;
                    // The context menu is removed and both scroll bars are disabled while editing;
                    // edytor_LostFocus restores them.
                    editedContextMenu = ContextMenuStrip;
                    ContextMenuStrip = null;
                    scrollHorizontal.Enabled = false;
                    scrollVertical.Enabled = false;
                    editor.Visible = true;
                    editor.Focus();
                    break;
                }
        }
    
        private void edytor_PreviewKeyDown(object sender, PreviewKeyDownEventArgs e)
        {
            Keys klucz=e.KeyCode;
            // Enter commits and Escape marks a cancel. Hiding the editor and focusing the tree
            // makes the editor lose focus, which runs edytor_LostFocus.
            if(klucz==Keys.Return || klucz==Keys.Escape)
            {
                if(e.KeyCode==Keys.Escape)
                    editedMin=-1;
                e.IsInputKey=false;
                (sender as Control).Visible=false;
                Focus();
            }
        }
        private void edytor_TextChanged(object sender, EventArgs e)
        {
            var tbx = sender as TextBox;
            // The editor's width follows the text, kept between editedMin and editedMax. Example:
            // editedMin 80 and editedMax 200 with 250 pixel text give 200.
            var posX = TextRenderer.MeasureText(tbx.Text, tbx.Font).Width+16;
            posX = posX < editedMin ? editedMin : posX;
            if(posX>editedMax)
                posX = editedMax;
            if(tbx.Width!=posX)
                tbx.Width=posX;
        }
        private void edytor_LostFocus(object sender, EventArgs e)
        {
            TextBox etx=sender as TextBox;

            if(etx!=null)
            {
                // Losing focus any other way than Escape also commits. The new text is not written
                // into the node here; AfterLabelEdit receives only the string.
                if(editedMin>0 && AfterLabelEdit!=null)
                    AfterLabelEdit(etx.Text);
                else if(AfterCancelEdit!=null)
                    AfterCancelEdit();
                scrollHorizontal.Enabled = true;
                scrollVertical.Enabled = true;
                if (!etx.IsDisposed)
                {
                    etx.Parent.ContextMenuStrip = editedContextMenu;
                    etx.Parent = null;
                    etx.Visible = false;
                    etx.Dispose();
                }
            }
        }
        protected override void OnGotFocus(EventArgs e)
        {
            // Focus state selects active or inactive brushes for selected rows, so the control
            // repaints.
            activeControl=true;
            base.OnGotFocus(e);
            Refresh();
        }
        protected override void OnLostFocus(EventArgs e)
        {
            activeControl=false;
            base.OnLostFocus(e);
            Refresh();
        }
        protected override void OnMouseWheel(MouseEventArgs e)
        {
            // Example: a standard wheel notch with Delta 120 scrolls 3 rows. The result is clamped
            // to the last full page.
            int vs=scrollVertical.Value-e.Delta/40;
            if(vs<0)
                vs=0;
            else if(vs>scrollVertical.Maximum-scrollVertical.LargeChange)
                vs=scrollVertical.Maximum-scrollVertical.LargeChange+1;
            scrollVertical.Value=vs;
            Refresh();
            base.OnMouseWheel(e);
        }
        /// <summary>
        /// Type-ahead state: the phrase typed so far, the last key and the tick count of the last
        /// key press.
        /// </summary>
        string keyboardPhrase="";
        char keyboardLastKey=new char();
        int keyboardTime=0;
        protected override void OnKeyPress(KeyPressEventArgs e)
        {
            TreeItem item=currentNode;
            if(item==null)
                item=root;
            int timex=Environment.TickCount;
            // After a pause of more than 800 ms, or on repeating the same key, the phrase restarts
            // and the search begins at the next node. Repeated presses of one letter therefore
            // step through matches, while typing "ab" quickly keeps matching from the current
            // node.
            if(timex-keyboardTime>800)
            {
                keyboardPhrase=string.Empty;
                item=item.NextVisibleNode;
            }
            else if(e.KeyChar==keyboardLastKey)
            {
                keyboardPhrase=string.Empty;
                item=item.NextVisibleNode;
            }
            keyboardTime=timex;
            keyboardLastKey=e.KeyChar;
            keyboardPhrase+=keyboardLastKey.ToString();
            while(item!=null)
            {	// w dol
                // Searches forward for a node whose text starts with the phrase, ignoring case.
                if(item.ToString().StartsWith(keyboardPhrase,StringComparison.OrdinalIgnoreCase))
                { // rozpoczyna sie od pasujacego tekstu, a nie zawiera
                    e.Handled=true;
                    CurrentNode=item;
                    if(!EnforceVisible(item))
                        Refresh();
                    return;
                }
                item=item.NextVisibleNode;
            }
            // No match after the current node, so the search wraps from the root up to the current
            // node.
            item=root;
            while(item!=currentNode && item!=null)
            { // od poczatku do aktualnego
                if(item.ToString().StartsWith(keyboardPhrase,StringComparison.OrdinalIgnoreCase))
                { // rozpoczyna sie od pasujacego tekstu, a nie zawiera
                    e.Handled=true;
                    CurrentNode=item;
                    if(!EnforceVisible(item))
                        Refresh();
                    return;
                }
                item=item.NextVisibleNode;
            }
            base.OnKeyPress(e);
        }
        private void Scroll_Handler(object sender, ScrollEventArgs e)
        {
            // Applies the new scroll position and repaints during scrolling; the EndScroll
            // notification is ignored.
            if (e.Type!=ScrollEventType.EndScroll)
            {
                (sender as ScrollBar).Value=e.NewValue;
                Refresh();
            }
        }
        public TreeItem GetItem(int X, int Y)
        {
            // Maps a client Y to a cached row at rowSize pitch and returns null outside rows
            // 0..visibledCount.
            int row=Y/rowSize;
            if(row<0 || row>visibledCount)
                return null;
            return visibledNodes[row];
        }
        [CLSCompliant(false)]
        public TreeItem GetItem(ref int X, ref int Y)
        {
            // Also snaps Y to the row top and X to where the row's image or text starts, matching
            // OnPaint before InlineOffset.
            int row = Y/rowSize;
            if(row<=visibledCount && row>=0)
            {
                Y=row*rowSize;
                X=(visibledLevel[row]-scrollHorizontal.Value)*indent+(indent-3);
                return visibledNodes[row];
            }
            return null;
        }	
        public void Synchronise()
        {
            // Recounts selected nodes across the whole tree, descending into collapsed branches
            // too, unlike PrepareView.
            TreeItem item=root;

            multiSelectCount=0;
            while(item!=null)
            {
                if((item.ItemFlags&TreeItem.TreeItemFlag.IsSelected)>0)
                    multiSelectCount++;
                if(item.internalChild!=null)
                    item=item.internalChild;
                else if(item.internalNextNode==null)
                    while((item=item.internalParent)!=null)
                    {
                        if(item.internalNextNode!=null)
                        {
                            item=item.internalNextNode;
                            break;
                        }
                    }
                else
                    item=item.internalNextNode;
            }
        }

        #region Zdarzenia w Drag&Drop
        protected override void OnMouseMove(MouseEventArgs e)
        {
            if(e.Button==MouseButtons.Left)
            {
                if(currentNode!=null && currentNode!=root && internalDragDrop)
                {
                    int x=e.X>dragPoint.X?e.X-dragPoint.X:dragPoint.X-e.X;
                    int y=e.Y>dragPoint.Y?e.Y-dragPoint.Y:dragPoint.Y-e.Y;
                    // A drag starts only after more than 4 pixels of movement, and only if the
                    // node under the press point is selected.
                    if(x>4 || y>4)
                    {
                        var item  = GetItem(dragPoint.X,dragPoint.Y);
                        if(item==null || !item.Selected)
                            return;
                        if (DragStart == null || DragStart(currentNode))
                        {
                            // With AllowDrop the dragged node starts out as the highlighted
                            // target; DoDragDrop then carries the current node as the data.
                            if(AllowDrop)
                                draggedNode = currentNode;
                            DoDragDrop(currentNode, DragDropEffects.Move);
                        }
                        return;
                    }
                }
            }
            else
            {
                // With no button held, a hand cursor shows over link text, using the same bounds
                // as OnMouseDown.
                int row=e.Y/rowSize;
                if(row>=0 && row<=visibledCount && linkedSize[row]>0 && e.X>normalSize[row] && e.X<normalSize[row]+linkedSize[row])
                {
                    Cursor=Cursors.Hand;
                    return;
                }
                Cursor=Cursors.Default;
            }
            base.OnMouseMove(e);
        }
        /// <summary>
        /// Cleared by mouse and keyboard code just before assigning CurrentNode when only the focus
        /// should move; the setter sets it back to true.
        /// </summary>
        private bool internalEnforceState = true;
        protected override void OnDragOver(DragEventArgs e)
        {
            if(internalDragDrop && AllowDrop)
            {
                // The dragged node is read from the first format offered by the data object.
                TreeItem source = e.Data.GetData(e.Data.GetFormats()[0]) as TreeItem;
                // Cross drops are refused by climbing from the source to its topmost ancestor and
                // comparing it with this root.
                if (!allowInternalCrossDrop)
                {
                    TreeItem top = source;
                    while (top != null && top.internalParent != null)
                        top = top.internalParent;
                    if (top != root)
                    {
                        draggedMethod = InternalDropResult.Cancel;
                        e.Effect = DragDropEffects.None;
                        base.OnDragOver(e);
                        return;
                    }
                }

                bool refreshneeded = false;
                Point point = PointToClient(new Point(e.X, e.Y));
                int row = point.Y / rowSize, xplus;
                InternalDropResult drgmethod;
                if(row <= visibledCount)
                {
                    e.Effect = DragDropEffects.Move;
                    // Hovering over the top row scrolls up one row, and hovering past the last
                    // whole row scrolls down one.
                    if (row == 0)
                    {
                        if (scrollVertical.Value > 0)
                        {
                            scrollVertical.Value--;
                            PrepareView();
                        }
                    }
                    else if(row >= visibledMax && (scrollVertical.Value+visibledMax) <= scrollVertical.Maximum)
                    {
                        scrollVertical.Value++;
                        PrepareView();
                    }
                    // A new hovered row becomes the target and restarts the hover counter.
                    if(visibledNodes[row]!=draggedNode || row>=visibledMax)
                    {
                        dragCounterTime=0;
                        if(internalDragDrop)
                            draggedNode=visibledNodes[row];
                        refreshneeded=true;
                    }
                    else
                    {
                        dragCounterTime++;
                        if(dragCounterTime>ExpandedTime && draggedNode!=null && !draggedNode.Expanded && draggedNode.internalChild!=null)
                        {
                            dragCounterTime=0;
                            // Hovering long enough over a collapsed node expands it, if the
                            // pointer is within DragDropExpandSize of the indent start.
                            xplus=(visibledLevel[row]-scrollHorizontal.Value)*indent;
                            if(point.X>xplus && point.X<xplus+DragDropExpandSize)
                                draggedNode.Expanded = Expand == null || Expand(draggedNode);
                            refreshneeded=true;
                        }
                    }
                    // Example: rowSize 16 with both bands at 4 pixels: offset 2 gives
                    // CombineBefore, 13 gives Combine, and 8 gives Add.
                    xplus=point.Y-row*rowSize;
                    if(xplus<DragDropTopCombineSize)
                        drgmethod=InternalDropResult.CombineBefore;
                    else
                        drgmethod=xplus>rowSize-DragDropBottomCombineSize?InternalDropResult.Combine:InternalDropResult.Add;
                    // Combine onto an expanded node with children becomes Add.
                    if(drgmethod==InternalDropResult.Combine)
                    {
                        if(draggedNode!=null && draggedNode.Expanded && draggedNode.Child!=null)
                            drgmethod=InternalDropResult.Add;
                    }
                    if(draggedMethod!=drgmethod)
                    {
                        draggedMethod=drgmethod;
                        refreshneeded=true;
                    }
                }
                else
                {
                    // Below the rows there is no target; the drop still counts as a move unless
                    // the source is the current node, and OnDragDrop then appends it under the
                    // root.
                    e.Effect = ((source!=null) && (source != currentNode)) ? DragDropEffects.Move : DragDropEffects.None;
                    if(draggedNode!=null)
                    {
                        draggedNode=null;
                        refreshneeded=true;
                    }
                }
                if(refreshneeded)
                    Refresh();
                if (source != null && InternalDragOver != null)
                {
                    // InternalDragOver gets the root as destination when no row is targeted.
                    if (!InternalDragOver(draggedNode ?? root, source))
                        e.Effect = DragDropEffects.None;
                }
            }
            base.OnDragOver(e);
        }
        private void CloneSubTree(TreeItem source, TreeItem destination)
        {
            TreeItem ptrx, ptry;

            // Recursively appends clones of source's children under destination in their original
            // order, building a deep copy.
            ptrx = source.internalChild;
            while (ptrx != null)
            {
                ptry = (TreeItem)ptrx.Clone();
                destination.AddLast(ptry);
                CloneSubTree(ptrx, ptry);
                ptrx = ptrx.internalNextNode;
            }
        }
        private void MergeTrees(TreeItem destinyItem, TreeItem item, InternalDropResult result)
        {
            // Applies one drop operation to item relative to destinyItem.
            switch(result)
            {
                case InternalDropResult.Add:
                    destinyItem.Add(item);
                    destinyItem.Expanded = true;
                    break;
                case InternalDropResult.Combine:
                    destinyItem.Insert(item);
                    break;
                case InternalDropResult.AddLast:
                    destinyItem.AddLast(item);
                    destinyItem.Expanded = true;
                    break;
                case InternalDropResult.CombineBefore:
                    // CombineBefore on a first child adds item to the parent; otherwise it is
                    // inserted through the previous sibling, unless that sibling is item itself.
                    if (destinyItem.internalPreviousNode == null)
                    {
                        destinyItem = destinyItem.Parent;
                        if(destinyItem!=null)
                            destinyItem.Add(item);
                    }
                    else
                    {
                        destinyItem = destinyItem.internalPreviousNode;
                        if(destinyItem!=item)
                            destinyItem.Insert(item);
                    }
                    break;
                case InternalDropResult.CombineAuto:
                    // Among siblings, positions decide: an item coming from before the target goes
                    // through Insert on the target, one from after is placed as CombineBefore
                    // would, and the same position changes nothing. Across parents it always uses
                    // Insert.
                    if (item.Parent == destinyItem.Parent)
                    {
                        int itemPos = CalculatePositionFromParent(item);
                        int dstPos = CalculatePositionFromParent(destinyItem);
                        if (itemPos < dstPos)
                            destinyItem.Insert(item);
                        else if (itemPos != dstPos)
                        {
                            if (destinyItem.internalPreviousNode == null)
                            {
                                destinyItem = destinyItem.Parent;
                                if (destinyItem != null)
                                    destinyItem.Add(item);
                            }
                            else
                            {
                                destinyItem = destinyItem.internalPreviousNode;
                                if (destinyItem != item)
                                    destinyItem.Insert(item);
                            }
                        }
                    }
                    else
                        destinyItem.Insert(item);
                    break;

            }
        }
        protected override void OnDragDrop(DragEventArgs e)
        {
            bool startFromRoot = false;
            if(internalDragDrop && e.Effect!=DragDropEffects.None)
            {
                // A drop with no target row falls back to the root, and the operation is then
                // forced to AddLast unless it is Cancel.
                if(draggedNode==null)
                {
                    draggedNode = root;
                    startFromRoot = true;
                    if(draggedNode==null)
                        return;
                }
                InternalDropResult method, droppedMethod,copymethod;
                TreeItem source;
                source = e.Data.GetData(e.Data.GetFormats()[0]) as TreeItem;
                if(source!=null)
                {
                    // Example: a handler returning Combine|Copy = 0x402 yields copymethod Copy,
                    // droppedMethod Copy and method Combine, so clones are merged together with
                    // their subtrees.
                    method = InternalDrop!=null?InternalDrop(draggedNode,source):draggedMethod;
                    copymethod =  method & InternalDropResult.Copy;
                    droppedMethod = method & InternalDropResult.CopyWithoutChildren;
                    method &= InternalDropResult.OperationMask;
                    if(startFromRoot && method!=InternalDropResult.Cancel)
                         method = InternalDropResult.AddLast;
                    if(method!=InternalDropResult.Cancel)
                    {
                        List<TreeItem> list = source.CollectSelected();
                        int index, max, step;
                        // Add and Combine take the selected items from last to first; other
                        // operations take them from first to last.
                        switch(method)
                        {
                            case InternalDropResult.Add:
                            case InternalDropResult.Combine:
                                index = list.Count-1;
                                max = -1;
                                step = -1;
                                break;
                            default:
                                index=0;
                                max = list.Count;
                                step = 1;
                                break;
                        }
                        while(index!=max)
                        {
                            TreeItem sourceItem = list[index];
                            // With Copy each selected node is cloned; otherwise the node itself is
                            // moved.
                            TreeItem target = copymethod==InternalDropResult.Copy?(TreeItem)sourceItem.Clone():sourceItem;

                            // Skipping a node that is the target or an ancestor of it prevents
                            // moving a node under its own descendant.
                            if(target!=draggedNode && !ContainsNode(target,draggedNode)) // wykluczenie "otwierania" obcej galezi
                            {
                                MergeTrees(draggedNode, target, method);
                                if(copymethod==InternalDropResult.Copy && droppedMethod!=InternalDropResult.CopyWithoutChildren)
                                    CloneSubTree(sourceItem, target);
                            }
                            index += step;
                        }
                    }
                }
            }
            // The target highlight is cleared and the view repainted whether or not anything was
            // dropped.
            draggedNode = null;
            base.OnDragDrop(e);
            Refresh();
        }
        private int CalculatePositionFromParent(TreeItem item)
        {
            // 1-based position among siblings: a first child gives 1 and its next sibling 2.
            int result = 0;
            while (item != null)
            {
                result++;
                item = item.internalPreviousNode;
            }
            return result;
        }
        protected override void OnDragLeave(EventArgs e)
        {
            // Leaving the control removes the drop target highlight.
            if(draggedNode!=null)
            {
                draggedNode=null;
                Refresh();
            }
            base.OnDragLeave(e);
        }
        #endregion
        private bool ContainsNode(TreeItem tree, TreeItem item)
        {
            // True only when tree is a strict ancestor of item; item itself does not count.
            // Example: for root, A and child B, ContainsNode(A, B) is true and ContainsNode(B, B)
            // is false.
            while(item!=null)
            {
                item=item.internalParent;
                if(item==tree)
                    return true;
            }
            return false;
        }
        public IEnumerable SelectedItems()
        {
            // Lazily yields selected nodes in display order, only inside expanded branches, and
            // skips the root when it is hidden.
            var item = root;

            if (!showRoot && item != null)
                item = item.internalChild;
            while (item != null)
            {
                if ((item.ItemFlags & TreeItem.TreeItemFlag.IsSelected) > 0)
                    yield return item;
                if (item.internalChild != null && ((item.ItemFlags & TreeItem.TreeItemFlag.IsOpen) == TreeItem.TreeItemFlag.IsExpanded))
                    item = item.internalChild;
                else if (item.internalNextNode == null)
                    while ((item = item.internalParent) != null)
                    {
                        if (item.internalNextNode != null)
                        {
                            item = item.internalNextNode;
                            break;
                        }
                    }
                else
                    item = item.internalNextNode;
            }
        }
        public IEnumerable Items()
        {
            // Yields the root followed by its NextSibling chain.
            var item = root;
            while (item != null)
            {
                yield return item;
                item=item.NextSibling;
            }
        }
        public bool IsMultiSelected
        {
            get
            {
                // The count is checked first as a cheap test, then confirmed by enumerating
                // selected nodes and stopping at the second one (found++ is 0 for the first).
                if(this.multiSelect && multiSelectCount>1)
                {
                    int found = 0;

                    foreach (TreeItem item in SelectedItems())
                        if (found++ > 0)
                            return true;
                }
                return false;
            }
        }
        public bool InternalDragDrop
        {
            get { return internalDragDrop; }
            set { internalDragDrop = value; }
        }
        public bool AllowInternalCrossDrop
        {
                get { return allowInternalCrossDrop; }
                set { allowInternalCrossDrop = value; }
        }
        public bool InternalDoubleClick
        {
            get { return internalDoubleClick; }
            set { internalDoubleClick = value; }
        }
        public bool EditMode
        {
            get { return editMode; }
            set { editMode = value; }
        }
        public Bitmap ImageGhosted
        {
            get
            {
                // Created on first use from the image list size.
                if (imageGhosted == null)
                    CreateGhosted();
                return imageGhosted;
            }
        }
        protected override void OnSizeChanged(EventArgs e)
        {
            // Keeps the row capacity current for hit tests made before the next paint.
            visibledMax=(Height-scrollHorizontal.Height)/rowSize;
            base.OnSizeChanged(e);
        }
        protected override void OnDoubleClick(EventArgs e)
        {
            // With InternalDoubleClick a double-click expands the node, with Expand able to
            // refuse, and ItemDoubleClick is not raised.
            if (doubleClickedItem != null)
            {
                if (internalDoubleClick)
                {
                    if(doubleClickedItem.Child!=null)
                    {
                        doubleClickedItem.Expanded = Expand == null || Expand(doubleClickedItem);
                        doubleClickedItem = null;
                        Refresh();
                    }
                }
                else if(ItemDoubleClick!=null)
                    ItemDoubleClick(this,doubleClickedItem);
            }
            base.OnDoubleClick(e);
        }
        public void Reset()
        {
            currentNode = null;
            // Reassigning the same root clears the static TreeItem fields and the row cache;
            // maximalRowSize is reset separately because the setter keeps it for the same root.
            Root = root;
            Synchronise();
            // Raising a non-zero count guarantees it exceeds 1, so the next plain selection clears
            // every selection flag before marking its node.
            if(multiSelectCount>0)
                multiSelectCount++;
            maximalRowSize = 0;
            currentNode = null;
            scrollVertical.Value = 0;
            scrollHorizontal.Value = 0;
            Invalidate();
        }
        protected override void Dispose(bool disposing)
        {
            if(disposing)
            {
                // Going through the Root setter also clears the static TreeItem fields before
                // references are dropped.
                Root = null;
                currentNode = null;
                draggedNode = null;
                editedContextMenu = null;
                doubleClickedItem = null;
                visibledNodes = null;
            }
            base.Dispose(disposing);
        }
        public Size CalculateSize()
        {
            // Estimates the size needed to show every visible node without scrolling: the widest
            // row plus the vertical bar width, and rows times rowSize plus the horizontal bar
            // height.
            int imgsize=Images==null?0:Images.ImageSize.Width+1;
            int finalsize=0;
            int maxWidth=0;
            int level=1;
            TreeItem item=Root,old=null;
            int itemRight;

            if(item!=null && !showRoot)
                item=item.Child;
            while(item!=null)
            {
                // Depth is tracked from the previous node: a sibling step keeps it, moving to a
                // child adds one, and otherwise it climbs from the previous node until both share
                // a parent.
                if(item.internalPreviousNode!=old)
                {
                    if(item.internalParent==old)
                        level++;
                    else
                        while(old!=null)
                            if(old.internalParent!=item.internalParent)
                            {
                                level--;
                                old=old.internalParent;
                            }
                            else
                                break;
                }
                var rich = item as RichTreeItem;
                var fon = rich == null || rich.Font == null ? Font : rich.Font;
                var img = rich == null ? null : rich.Image;
                itemRight = TextRenderer.MeasureText(item.ToString(), fon).Width;
                // Depth starts at 1 so each row includes the indent cell before its content, as
                // (depth+1)*indent does in OnPaint.
                itemRight += level * indent + InlineOffset;
                itemRight += img == null ? imgsize : img.Width;
                if(itemRight>maxWidth)
                    maxWidth=itemRight;
                old=item;
                item=item.NextVisibleNode;
                finalsize++;
            }
            return new Size(maxWidth+scrollVertical.Width,finalsize*rowSize+scrollHorizontal.Height);
        }
    }
}
