/*
 * A WinForms user control that builds a filter as a tree of dimensions and their members. The left
 * tree lists what can be picked, loaded lazily on expand; the right tree holds the chosen filter.
 * The right tree's levels alternate selection, dimension, object, dimension. Init fills the left
 * tree and stores the data space that later lookups read, so it must run before Selection is set
 * or left items are expanded. Moving items right copies each item's ancestor path and merges it
 * into matching right-tree nodes by displayed text. Moving left removes items together with
 * ancestors that would be left empty; every move raises OnSelectionChanged.
 */
namespace CyraVex.Document.Template.Dashboard.Data.Design.Forms
{
  //-------------------------------------------------------------------------

  using System;
  using System.Collections.Generic;
  using System.ComponentModel;
  using System.Drawing;
  using System.Reflection;
  using System.Windows.Forms;

  using Microsoft.Win32;

  using CyraVex.DataEngine;
  using CyraVex.Designer.Controls;
  using CyraVex.Document.Template.Dashboard.Data;
  using CyraVex.Document.Template.Dashboard.Util;
  using CyraVex.Resources;
  using DalnoVo.Controls;

  //-------------------------------------------------------------------------

  /// <summary>
  /// Data Space Filter Button Control
  /// </summary>
  public class DataSpaceFilterControl : UserControl
  {
    /// <summary>
    /// Assigned only by Init. SetSelection's name lookups and the object branch of tLeft_Expand
    /// both read it.
    /// </summary>
    private DataSpace dataSpace;
    /// <summary>
    /// One instance is shared by every tree item in both trees, so changing IdStrDisplay changes
    /// the text of all object items at once.
    /// </summary>
    private DisplayContext context;

    /// <summary>
    /// Display Context
    /// </summary>
    internal class DisplayContext
    {
      /// <summary>
      /// Read by ObjectTreeItem.ToString to choose between the member's IdStr and its name.
      /// </summary>
      private bool idStrDisplay;

      /// <summary>
      /// Show ID Instead Text
      /// </summary>
      public bool IdStrDisplay
      {
        get { return idStrDisplay; }
        set { idStrDisplay = value; }
      }
    }

    /// <summary>
    /// Dimension Tree Item (In Right Tree)
    /// </summary>
    internal class SelectionTreeItem : InternalTreeItem
    {
      /// <summary>
      /// Dimension this top-level item stands for; GetSelection writes its Name into each
      /// SelectionItem.
      /// </summary>
      private DimensionSpace dimensionSpace;

      /// <summary>
      /// Dimension Space
      /// </summary>
      public DimensionSpace DimensionSpace { get { return dimensionSpace; } }

      /// <summary>
      /// Constructor
      /// </summary>
      /// <param name="context">Context</param>
      /// <param name="dimensionSpace">Dimension Space</param>
      public SelectionTreeItem(DisplayContext context, DimensionSpace dimensionSpace) : base(context)
      {
        // Stored before Refresh so that an override reading the field sees it.
        this.dimensionSpace = dimensionSpace;

        Refresh();
      }

      /// <summary>
      /// Refresh
      /// </summary>
      public override void Refresh()
      {
        // Index 0 is the RedBall image in both trees' image lists.
        ImageExpandedIndex = ImageIndex = 0;
      }

      /// <summary>
      /// To String
      /// </summary>
      /// <returns>Text</returns>
      public override string ToString()
      {
        // SearchTreeItem compares this text, so merges in bToRight_Click match selection items by
        // dimension text.
        return dimensionSpace.Text;
      }

      /// <summary>
      /// Copy
      /// </summary>
      /// <returns>Copy</returns>
      public override InternalTreeItem Copy()
      {
        // Creates a fresh item with no children; CopyTreeItem relies on this so that it copies
        // only the ancestor path.
        return new SelectionTreeItem(Context, dimensionSpace);
      }
    }

    /// <summary>
    /// Dimension Tree Item (In Left Tree)
    /// </summary>
    internal class DimensionTreeItem : InternalTreeItem
    {
      /// <summary>
      /// True while the item's children are not loaded yet; tLeft_Expand loads them and then clears
      /// the flag.
      /// </summary>
      private bool dummy;
      private DimensionSpace dimensionSpace;

      /// <summary>
      /// Dummy Dimension
      /// </summary>
      public bool Dummy
      {
        get { return dummy; }
        set { dummy = value; }
      }

      /// <summary>
      /// Dimension Space
      /// </summary>
      public DimensionSpace DimensionSpace { get { return dimensionSpace; } }

      /// <summary>
      /// Constructor
      /// </summary>
      /// <param name="context">Context</param>
      /// <param name="dimensionSpace">Dimension Space</param>
      /// <param name="dummy">Dummy Content</param>
      public DimensionTreeItem(DisplayContext context, DimensionSpace dimensionSpace, bool dummy) : base(context)
      {
        this.dimensionSpace = dimensionSpace;
        this.dummy = dummy;

        // A placeholder child is added so the item has a child before tLeft_Expand replaces it
        // with real objects.
        if (dummy)
        {
          Add(new DummyTreeItem(context));
        }

        Refresh();
      }

      /// <summary>
      /// Refresh
      /// </summary>
      public override void Refresh()
      {
        ImageExpandedIndex = ImageIndex = 0;
      }

      /// <summary>
      /// To String
      /// </summary>
      /// <returns>Text</returns>
      public override string ToString()
      {
        return dimensionSpace.Text;
      }

      /// <summary>
      /// Copy
      /// </summary>
      /// <returns>Copy</returns>
      public override InternalTreeItem Copy()
      {
        // The copy is never a placeholder-holding item, so copies in the right tree do not
        // lazy-load.
        return new DimensionTreeItem(Context, dimensionSpace, false);
      }
    }

    /// <summary>
    /// Object Tree Item
    /// </summary>
    internal class ObjectTreeItem : InternalTreeItem
    {
      /// <summary>
      /// True while nested dimensions under this member have not been loaded yet.
      /// </summary>
      private bool dummy;
      private DimensionSpace dimensionSpace;
      private DataSpaceValue.ObjectItem objectItem;
      /// <summary>
      /// Row of the member in dimensionSpace's ID, IDStr and Caption arrays, or -1 for a ghosted
      /// member whose stored entry matched no row.
      /// </summary>
      private int index;

      /// <summary>
      /// Dummy Dimension
      /// </summary>
      public bool Dummy
      {
        get { return dummy; }
        set { dummy = value; }
      }

      /// <summary>
      /// Dimension Space
      /// </summary>
      public DimensionSpace DimensionSpace { get { return dimensionSpace; } }

      /// <summary>
      /// Object
      /// </summary>
      public DataSpaceValue.ObjectItem ObjectItem { get { return objectItem; } }

      /// <summary>
      /// 인덱스
      /// </summary>
      public int Index
      {
        // Row index, as opposed to ObjectItem.Index, which TreeItemImage switches between -1 and
        // this value.
        get { return index; }
        set { index = value; }
      }

      /// <summary>
      /// Constructor
      /// </summary>
      /// <param name="context">Context</param>
      /// <param name="objectItem">Object Item</param>
      /// <param name="index">Index</param>
      /// <param name="dimensionSpace">Dimension Space</param>
      /// <param name="dummy">Dummy Content</param>
      public ObjectTreeItem(DisplayContext context, DataSpaceValue.ObjectItem objectItem, int index, DimensionSpace dimensionSpace, bool dummy) : base(context)
      {
        // objectItem is held by reference; TreeItemImage writes its Index, so every tree item
        // sharing the instance sees the change.
        this.objectItem = objectItem;
        this.index = index;
        this.dimensionSpace = dimensionSpace;
        this.dummy = dummy;

        if (dummy)
        {
          Add(new DummyTreeItem(context));
        }

        Refresh();
      }

      /// <summary>
      /// Refresh
      /// </summary>
      public override void Refresh()
      {
        // Non-date members get image 1. Date members get 3 when ObjectItem.Index is set and 2 when
        // it is -1; in the right tree these are DynamicTime and ConstantTime. Example: a date
        // member with Index 5 gets image 3.
        ImageExpandedIndex = ImageIndex = (DataSpaceOperation.DateType(dimensionSpace.GroupIdStr) ? (objectItem.Index != -1 ? 3 : 2) : 1);
      }

      /// <summary>
      /// To String
      /// </summary>
      /// <returns>Text</returns>
      public override string ToString()
      {
        string text;

        // In IdStrDisplay mode an empty IdStr falls back to the name in brackets. Example: IdStr
        // "" and Name "Q1" give "[Q1]".
        if (Context.IdStrDisplay)
        {
          if (!string.IsNullOrEmpty(objectItem.IdStr))
            text = objectItem.IdStr;
          else
            text = "[" + objectItem.Name + "]";
        }
        else
          text = objectItem.Name;

        // A set Index is prefixed to the text. Example: Index 4 with text "Q1" gives "4 (Q1)".
        // Index -1 gives just "Q1".
        if (ObjectItem.Index == -1)
          return text;
        else
          return ObjectItem.Index.ToString() + " (" + text + ")";
      }

      /// <summary>
      /// Copy
      /// </summary>
      /// <returns>Copy</returns>
      public override InternalTreeItem Copy()
      {
        // The same ObjectItem instance is passed to the copy, so a left item and its right copy
        // share one Index.
        return new ObjectTreeItem(Context, objectItem, index, dimensionSpace, false);
      }
    }

    /// <summary>
    /// Internal Tree Item
    /// </summary>
    internal abstract class InternalTreeItem : DalnoVo.Controls.TreeItem
    {
      /// <summary>
      /// Shared display settings handed down from the control; each subclass passes it on to its
      /// own children and copies.
      /// </summary>
      private DisplayContext context;

      /// <summary>
      /// Refresh
      /// </summary>
      public abstract void Refresh();

      /// <summary>
      /// Copy
      /// </summary>
      public abstract InternalTreeItem Copy();

      /// <summary>
      /// Context
      /// </summary>
      public DisplayContext Context { get { return context; } }

      /// <summary>
      /// Constructor
      /// </summary>
      public InternalTreeItem(DisplayContext context)
      {
        // Every subclass reaches this constructor with the control's single DisplayContext.
        this.context = context;
      }

      /// <summary>
      /// Hides TreeItem.Add so each added child refreshes its image. The hiding applies only when
      /// the call is made through an InternalTreeItem-typed reference; a TreeItem-typed call
      /// reaches the base method.
      /// </summary>
      public new void Add(InternalTreeItem item)
      {
        base.Add(item);
        item.Refresh();
      }

      /// <summary>
      /// Same as Add, but appends at the end; SetSelection uses it to keep stored order until the
      /// final sort.
      /// </summary>
      public new void AddLast(InternalTreeItem item)
      {
        base.AddLast(item);
        item.Refresh();
      }
    }

    /// <summary>
    /// Dummy Tree Item
    /// </summary>
    internal class DummyTreeItem : InternalTreeItem
    {
      /// <summary>
      /// Constructor
      /// </summary>
      /// <param name="context">Context</param>
      public DummyTreeItem(DisplayContext context) : base(context)
      {
      }

      /// <summary>
      /// Refresh
      /// </summary>
      public override void Refresh()
      {
      }

      /// <summary>
      /// Copy
      /// </summary>
      public override InternalTreeItem Copy()
      {
        // A new placeholder is created for the copy, so it never shares a tree node with the
        // original.
        return new DummyTreeItem(Context);
      }
    }

    /// <summary>
    /// Designer container disposed in Dispose when present.
    /// </summary>
    private IContainer components;
    private DalnoVo.Controls.TreeControl tRight;
    private DalnoVo.Controls.TreeControl tLeft;
    private System.Windows.Forms.Button bToRight;
    private System.Windows.Forms.Button bToLeft;
    private TableLayoutPanel tlpLayout;
    /// <summary>
    /// Read only in ApplyActionState, together with bToRight.Enabled, when deciding whether moving
    /// right stays enabled.
    /// </summary>
    private bool multiSelect = true;
    /// <summary>
    /// When true, clicking the icon area of a date member in the right tree switches its Index.
    /// </summary>
    private bool indexSelect = true;

    /// <summary>
    /// MultiSelect
    /// </summary>
    public bool MultiSelect
    {
      get { return multiSelect; }
      set { multiSelect = value; }
    }

    /// <summary>
    /// IndexSelect
    /// </summary>
    public bool IndexSelect
    {
      get { return indexSelect; }
      set { indexSelect = value; }
    }

    /// <summary>
    /// Show ID Instead Text
    /// </summary>
    public bool IdStrDisplay
    {
      // Setter repaints the whole control, so both trees redraw with the new member text.
      get { return context.IdStrDisplay; }
      set
      {
        context.IdStrDisplay = value;
        Refresh();
      }
    }

    /// <summary>
    /// Selection
    /// </summary>
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public List<DataSpaceValue.SelectionItem> Selection
    {
      // Getter builds a new list from the right tree on every read; setter rebuilds the right
      // tree. Hidden from designer serialization, so the value is only ever set at run time.
      get { return GetSelection(); }
      set { SetSelection(value); }
    }

    /// <summary>
    /// Constructor
    /// </summary>
    public DataSpaceFilterControl()
    {
      // Creates tLeft, tRight and the buttons that the rest of the constructor configures.
      InitializeComponent();

      // Must exist before the roots below are created, because every tree item keeps this context.
      context = new DisplayContext();

      // 왼쪽 트리뷰 설정
      tLeft.MultiSelect = true;
      tLeft.ShowRoot = false;
      // Replaces the designer's plain TreeItem root with an InternalTreeItem so that the casts in
      // TreeLoad and SetSelection succeed.
      tLeft.Root = new DummyTreeItem(context);
      // 트리뷰 이미지 설정 (2009-09-22)
      tLeft.Images = new ImageList();
      // Left images: 0 RedBall for selection and dimension items, 1 and 2 BlueBall.
      tLeft.Images.Images.Add(Graphic.GetLocalIcon(Assembly.GetExecutingAssembly(), "RedBall.ico").ToBitmap());
      tLeft.Images.Images.Add(Graphic.GetLocalIcon(Assembly.GetExecutingAssembly(), "BlueBall.ico").ToBitmap());
      tLeft.Images.Images.Add(Graphic.GetLocalIcon(Assembly.GetExecutingAssembly(), "BlueBall.ico").ToBitmap());
      // Expand loads children on demand; selection changes re-evaluate the buttons; a double-click
      // moves items right.
      tLeft.Expand += new DalnoVo.Controls.TreeControl.NodeActionDelegate(tLeft_Expand);
      tLeft.AfterSelectCurrent += new DalnoVo.Controls.TreeControl.AfterSelectDelegate(tLeft_AfterSelectCurrent);
      tLeft.DoubleClick += new EventHandler(tLeft_DoubleClick);

      // 오른쪽 트리뷰 설정
      tRight.MultiSelect = true;
      tRight.ShowRoot = false;
      // Same root replacement as the left tree; SetSelection and bToRight_Click cast this root.
      tRight.Root = new DummyTreeItem(context);
      // 트리뷰 이미지 설정 (2009-09-22)
      tRight.Images = new ImageList();
      // Right images: 0 RedBall, 1 BlueBall, 2 ConstantTime and 3 DynamicTime, matching the
      // indexes set by ObjectTreeItem.Refresh.
      tRight.Images.Images.Add(Graphic.GetLocalIcon(Assembly.GetExecutingAssembly(), "RedBall.ico").ToBitmap());
      tRight.Images.Images.Add(Graphic.GetLocalIcon(Assembly.GetExecutingAssembly(), "BlueBall.ico").ToBitmap());
      tRight.Images.Images.Add(Graphic.GetLocalIcon(Assembly.GetExecutingAssembly(), "ConstantTime.ico").ToBitmap());
      tRight.Images.Images.Add(Graphic.GetLocalIcon(Assembly.GetExecutingAssembly(), "DynamicTime.ico").ToBitmap());
      tRight.DoubleClick += new EventHandler(tRight_DoubleClick);
      // MouseClick drives the icon-area toggle in tRight_MouseClick.
      tRight.MouseClick += new MouseEventHandler(tRight_MouseClick);
      tRight.AfterSelectCurrent += new DalnoVo.Controls.TreeControl.AfterSelectDelegate(tRight_AfterSelectCurrent);

      // The buttons show icons only.
      bToLeft.Text = string.Empty;
      bToLeft.Image = Graphic.GetLocalIcon(Assembly.GetExecutingAssembly(), "Action.Left.ico").ToBitmap();
      bToRight.Text = string.Empty;
      bToRight.Image = Graphic.GetLocalIcon(Assembly.GetExecutingAssembly(), "Action.Right.ico").ToBitmap();
    }

    /// <summary>
    /// Linear search returning the first matching position, or -1 when the array is null or has no
    /// match. Example: {5, 17, 30} searched for 17 gives 1.
    /// </summary>
    private int SearchInt(int[] array, int item)
    {
      if (array != null)
      {
        for (int i = 0; i < array.Length; i++)
        {
          if (array[i] == item)
            return i;
        }
      }
      return -1;
    }

    /// <summary>
    /// Same as SearchInt, but compares with string ==, which is a case-sensitive value comparison.
    /// </summary>
    private int SearchString(string[] array, string item)
    {
      if (array != null)
      {
        for (int i = 0; i < array.Length; i++)
        {
          if (array[i] == item)
            return i;
        }
      }
      return -1;
    }

    /// <summary>
    /// Select
    /// </summary>
    /// <param name="dimensionSpace">Dimension Space</param>
    public void Init(DimensionSpace dimensionSpace)
    {
      // TreeLoad reads only its argument, so it can run before dataSpace is assigned.
      TreeLoad(dimensionSpace);
      this.dataSpace = dimensionSpace.DataSpace;
    }

    /// <summary>
    /// Select
    /// </summary>
    /// <param name="measureSpace">Measure Space</param>
    public void Init(MeasureSpace measureSpace)
    {
      // Same order as the DimensionSpace overload; dataSpace comes from the measure's DataSpace.
      TreeLoad(measureSpace);
      this.dataSpace = measureSpace.DataSpace;
    }

    /// <summary>
    /// Set Selection
    /// </summary>
    /// <param name="selection">Selection</param>
    private void SetSelection(List<DataSpaceValue.SelectionItem> selection)
    {
      // Assumes the constructor has already set a DummyTreeItem root.
      InternalTreeItem root = (InternalTreeItem)tRight.Root;

      // 오른쪽 트리뷰 비우기
      root.Clear();

      // A null selection leaves the right tree empty.
      if (selection != null)
      {
        foreach (DataSpaceValue.SelectionItem item in selection)
        {
          // Entries whose dimension name is not found in dataSpace are skipped, and so are their
          // children.
          DimensionSpace dimensionSpace = DataSpaceOperation.GetDimensionSpace(dataSpace, item.Name);
          if (dimensionSpace != null)
          {
            SelectionTreeItem selectionTreeItem = new SelectionTreeItem(context, dimensionSpace);

            // Loaded items are expanded so the whole stored filter is visible; AddLast keeps
            // stored order until the sort below.
            selectionTreeItem.Expanded = true;
            root.AddLast(selectionTreeItem);
            SetSelection(item, selectionTreeItem);
          }
        }
      }

      // Sorting happens once after the whole tree is built.
      tRight.Root.BinarySort(true);
      tRight.Refresh();
    }

    /// <summary>
    /// Set Selection
    /// </summary>
    /// <param name="selection">Selection</param>
    /// <param name="item">Selection Item</param>
    private void SetSelection(DataSpaceValue.SelectionItem selection, SelectionTreeItem item)
    {
      // 항목 반영
      foreach (DataSpaceValue.DimensionItem sub in selection.Dimensions)
      {
        // Nested dimensions whose name cannot be resolved are dropped with their subtrees.
        DimensionSpace dimensionSpace = DataSpaceOperation.GetDimensionSpace(dataSpace, sub.Name);

        if (dimensionSpace != null)
        {
          // Built with dummy false, so loaded right-tree items never lazy-load.
          DimensionTreeItem dimensionTreeItem = new DimensionTreeItem(context, dimensionSpace, false);

          dimensionTreeItem.Expanded = true;
          item.AddLast(dimensionTreeItem);
          SetSelection(sub, dimensionTreeItem, dimensionSpace);
        }
      }
    }

    /// <summary>
    /// Set Selection
    /// </summary>
    /// <param name="selection">Selection</param>
    /// <param name="item">Dimension Item</param>
    /// <param name="dimensionSpace">Dimension Space</param>
    private void SetSelection(DataSpaceValue.DimensionItem selection, DimensionTreeItem item, DimensionSpace dimensionSpace)
    {
      // 항목 반영
      foreach (DataSpaceValue.ObjectItem sub in selection.Objects)
      {
        // Date dimension: the row comes from the stored Index when set; otherwise IdStr is parsed
        // as an int and searched in the numeric ID array. Example: IdStr "17" with ID {5, 17, 30}
        // gives row 1 and Caption[1]. An unparsable or missing id leaves -1.
        if (DataSpaceOperation.DateType(dimensionSpace.GroupIdStr))
        {
          // 시간 차원
          int index = -1;
          if (sub.Index != -1)
            index = sub.Index;
          else
          {
            int id = -1;
            if (int.TryParse(sub.IdStr, out id))
              index = SearchInt(item.DimensionSpace.ID, id);
          }
          if (index != -1)
          {
            // 올바른 항목
            ObjectTreeItem objectTreeItem = new ObjectTreeItem(context, new DataSpaceValue.ObjectItem(sub.IdStr, item.DimensionSpace.Caption[index], sub.Index), index, item.DimensionSpace, false);

            objectTreeItem.Expanded = true;
            item.AddLast(objectTreeItem);
            SetSelection(sub, objectTreeItem);
          }
          else
          {
            // 차원 요소가 현재 표시되지 않음
            ObjectTreeItem objectTreeItem = new ObjectTreeItem(context, new DataSpaceValue.ObjectItem(sub.IdStr, sub.Name, sub.Index), -1, item.DimensionSpace, false);

            objectTreeItem.Expanded = true;
            objectTreeItem.Ghosted = true;
            item.AddLast(objectTreeItem);
            SetSelection(sub, objectTreeItem);
          }
        }
        else
        {
          // 일반 차원
          int index = (!ConvertFlag(dimensionSpace)) ? SearchString(item.DimensionSpace.IDStr, sub.IdStr) : SearchString(item.DimensionSpace.Caption, sub.Name);

          if (index != -1)
          {
            // 올바른 항목
            ObjectTreeItem objectTreeItem = new ObjectTreeItem(context, new DataSpaceValue.ObjectItem(sub.IdStr, item.DimensionSpace.Caption[index], sub.Index), index, item.DimensionSpace, false);

            objectTreeItem.Expanded = true;
            item.AddLast(objectTreeItem);
            SetSelection(sub, objectTreeItem);
          }
          else
          {
            // 차원 요소가 현재 표시되지 않음
            ObjectTreeItem objectTreeItem = new ObjectTreeItem(context, new DataSpaceValue.ObjectItem(sub.IdStr, sub.Name, sub.Index), -1, item.DimensionSpace, false);

            objectTreeItem.Expanded = true;
            objectTreeItem.Ghosted = true;
            item.AddLast(objectTreeItem);
            SetSelection(sub, objectTreeItem);
          }
        }
      }
    }

    /// <summary>
    /// Set Selection
    /// </summary>
    /// <param name="selection">Selection</param>
    /// <param name="item">Object Item</param>
    private void SetSelection(DataSpaceValue.ObjectItem selection, ObjectTreeItem item)
    {
      // 항목 반영
      foreach (DataSpaceValue.DimensionItem sub in selection.Dimensions)
      {
        // Dimensions nested under a member are resolved by name the same way as at the top level.
        DimensionSpace dimensionSpace = DataSpaceOperation.GetDimensionSpace(dataSpace, sub.Name);

        if (dimensionSpace != null)
        {
          DimensionTreeItem dimensionTreeItem = new DimensionTreeItem(context, dimensionSpace, false);

          dimensionTreeItem.Expanded = true;
          item.AddLast(dimensionTreeItem);
          SetSelection(sub, dimensionTreeItem, dimensionSpace);
        }
      }
    }

    /// <summary>
    /// Get Selection
    /// </summary>
    /// <returns>Selection</returns>
    private List<DataSpaceValue.SelectionItem> GetSelection()
    {
      //-----------------------------------------------------------------------
      List<DataSpaceValue.SelectionItem> selection = new List<DataSpaceValue.SelectionItem>();

      // Each level is cast to the type expected for that depth: selection, dimension, object,
      // dimension and so on. Any other item type at a level throws InvalidCastException.
      for (TreeItem item = tRight.Root.Child; item != null; item = item.NextNode)
      {
        SelectionTreeItem selectionTreeItem;

        selectionTreeItem = (SelectionTreeItem)item;

        DataSpaceValue.SelectionItem selectionItem;

        selectionItem = new DataSpaceValue.SelectionItem(selectionTreeItem.DimensionSpace.Name);
        selection.Add(selectionItem);
        GetSelection(selectionItem, selectionTreeItem);
      }

      return selection;
    }

    /// <summary>
    /// Get Selection
    /// </summary>
    /// <param name="selection">Selection</param>
    /// <param name="item">Item</param>
    private void GetSelection(DataSpaceValue.SelectionItem selection, SelectionTreeItem item)
    {
      //-----------------------------------------------------------------------

      for (DimensionTreeItem dimensionTreeItem = (DimensionTreeItem)item.Child; dimensionTreeItem != null; dimensionTreeItem = (DimensionTreeItem)dimensionTreeItem.NextNode)
      {
        DataSpaceValue.DimensionItem dimensionItem = new DataSpaceValue.DimensionItem(dimensionTreeItem.DimensionSpace.Name);

        selection.Dimensions.Add(dimensionItem);
        GetSelection(dimensionItem, dimensionTreeItem);
      }
    }

    /// <summary>
    /// Get Selection
    /// </summary>
    /// <param name="selection">Selection</param>
    /// <param name="item">Item</param>
    private void GetSelection(DataSpaceValue.DimensionItem selection, DimensionTreeItem item)
    {
      //-----------------------------------------------------------------------

      for (ObjectTreeItem objectTreeItem = (ObjectTreeItem)item.Child; objectTreeItem != null; objectTreeItem = (ObjectTreeItem)objectTreeItem.NextNode)
      {
        // New ObjectItem instances are built, so the returned list does not share objects with the
        // tree items.
        DataSpaceValue.ObjectItem objectItem = new DataSpaceValue.ObjectItem(objectTreeItem.ObjectItem.IdStr, objectTreeItem.ObjectItem.Name, objectTreeItem.ObjectItem.Index);

        selection.Objects.Add(objectItem);
        GetSelection(objectItem, objectTreeItem);
      }
    }

    /// <summary>
    /// Get Selection
    /// </summary>
    /// <param name="selection">Selection</param>
    /// <param name="item">Item</param>
    private void GetSelection(DataSpaceValue.ObjectItem selection, ObjectTreeItem item)
    {
      //-----------------------------------------------------------------------

      for (DimensionTreeItem dimensionTreeItem = (DimensionTreeItem)item.Child; dimensionTreeItem != null; dimensionTreeItem = (DimensionTreeItem)dimensionTreeItem.NextNode)
      {
        // Recursion continues through nested dimensions to any depth.
        DataSpaceValue.DimensionItem dimensionItem = new DataSpaceValue.DimensionItem(dimensionTreeItem.DimensionSpace.Name);

        selection.Dimensions.Add(dimensionItem);
        GetSelection(dimensionItem, dimensionTreeItem);
      }
    }

    /// <summary>
    /// Tree Load
    /// </summary>
    /// <param name="measureSpace">Measure Space</param>
    private void TreeLoad(MeasureSpace measureSpace)
    {
      // For each dimension column of the measure, a selection item is added with dummy children
      // for every loaded dimension passing the FindPath test.
      InternalTreeItem root = (InternalTreeItem)tLeft.Root;

      // 왼쪽 트리뷰 비우기
      root.Clear();

      if (measureSpace != null)
      {
        for (int i = 0; i < measureSpace.DimensionCount; ++i)
        {
          // Columns 0 to DimensionCount - 1 are treated as dimension columns; a null reference
          // space is skipped.
          DimensionSpace dimensionSpace = (DimensionSpace)measureSpace.Columns[i].ReferenceSpace;

          if (dimensionSpace != null)
          {
            SelectionTreeItem selectionTreeItem = new SelectionTreeItem(context, dimensionSpace);

            root.Add(selectionTreeItem);
            for (int j = 0; j < measureSpace.DataSpace.LoadedDimensions; ++j)
            {
              DimensionSpace dimension = measureSpace.DataSpace.Dimensions[j];

              // A dimension is listed only when FindPath returns a value below LoadedDimensions.
              if (dimensionSpace.FindPath(dimension) < measureSpace.DataSpace.LoadedDimensions)
              {
                selectionTreeItem.Add(new DimensionTreeItem(context, dimension, true));
              }
            }
          }
        }

        // The right tree is cleared only when the argument is not null; a null argument clears
        // just the left tree.
        tLeft.Root.BinarySort(true);
        tLeft.Refresh();

        // 오른쪽 트리뷰 비우기
        tRight.Root.Clear();
        tRight.Refresh();
      }
    }

    /// <summary>
    /// Tree Load
    /// </summary>
    /// <param name="dimensionSpace">Dimension Space</param>
    private void TreeLoad(DimensionSpace dimensionSpace)
    {
      // Loads a single selection item for this dimension, expanded, with the same dummy children
      // as the measure overload.
      InternalTreeItem root = (InternalTreeItem)tLeft.Root;

      // 왼쪽 트리뷰 비우기
      root.Clear();

      if (dimensionSpace != null)
      {
        SelectionTreeItem selectionTreeItem = new SelectionTreeItem(context, dimensionSpace);

        selectionTreeItem.Expanded = true;
        root.Add(selectionTreeItem);
        for (int i = 0; i < dimensionSpace.DataSpace.LoadedDimensions; ++i)
        {
          DimensionSpace dimension = dimensionSpace.DataSpace.Dimensions[i];

          // The test is the same as in the measure overload, using this dimension's own data
          // space.
          if (dimensionSpace.FindPath(dimension) < dimensionSpace.DataSpace.LoadedDimensions)
          {
            selectionTreeItem.Add(new DimensionTreeItem(context, dimension, true));
          }
        }

        tLeft.Root.BinarySort(true);
        tLeft.Refresh();

        // 오른쪽 트리뷰 비우기
        tRight.Root.Clear();
        tRight.Refresh();
      }
    }

    /// <summary>
    /// TreeLeft_AfterSelectCurrent (Select Change Event)
    /// </summary>
    private void tLeft_AfterSelectCurrent()
    {
      // The buttons depend on what is selected, so they are re-evaluated on every selection
      // change.
      ApplyActionState();
    }

    /// <summary>
    /// TreeRight_AfterSelectCurrent (Select Change Event)
    /// </summary>
    private void tRight_AfterSelectCurrent()
    {
      ApplyActionState();
    }

    /// <summary>
    /// TreeLeft_DoubleClick (Treeview 더블 클릭)
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    private void tLeft_DoubleClick(object sender, EventArgs e)
    {
      // Runs the button handler, which returns early while the button is disabled, so
      // double-clicking a non-member item does nothing.
      bToRight_Click(sender, e);
    }

    /// <summary>
    /// TreeRight_DoubleClick (Treeview 더블 클릭)
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    private void tRight_DoubleClick(object sender, EventArgs e)
    {
      // Same as on the left: nothing is removed unless bToLeft is enabled.
      bToLeft_Click(sender, e);
    }

    /// <summary>
    /// TreeRight_MouseClick (시간 항목 인덱스 선택 전환)
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    private void tRight_MouseClick(object sender, MouseEventArgs e)
    {
      //-----------------------------------------------------------------------

      if (IndexSelect)
      {
        TreeItem item;

        // Hit-tests the click position to find the row under the mouse.
        item = tRight.GetItem(e.X, e.Y);

        if ((item != null) && (item is ObjectTreeItem) && (DataSpaceOperation.DateType(((ObjectTreeItem)item).DimensionSpace.GroupIdStr)))
        {
          // The icon column starts at Indent times the depth and is 16 pixels wide. Example:
          // Indent 20 and a member at depth 3 (selection, dimension, member) toggle for X from 60
          // to 76.
          int right = tRight.Indent * TreeItemDepth(item);

          if ((right <= e.X) && (e.X <= (right + 0x10)))
          {
            // Switches this member and every member below it, then repaints.
            TreeItemImage((InternalTreeItem)item);
            tRight.Refresh();
          }
        }
      }
    }

    /// <summary>
    /// Button 컨트롤 상태 적용
    /// </summary>
    private void ApplyActionState()
    {
      //-----------------------------------------------------------------------

      // Tree 상태 체크
      ApplyActionState(tLeft, bToRight);

      // 선택 방식
      if (bToRight.Enabled && !multiSelect)
      {
        // Walks from the right root along NextSibling; finding an ObjectTreeItem disables moving
        // right.
        for (TreeItem treeItem = tRight.Root; treeItem != null; treeItem = treeItem.NextSibling)
        {
          if (treeItem is ObjectTreeItem)
          {
            bToRight.Enabled = false;
            break;
          }
        }
      }

      // Tree 상태 체크
      ApplyActionState(tRight, bToLeft);
    }

    /// <summary>
    /// 등록 버튼 선택이 되는 Tree 상태
    /// </summary>
    private void ApplyActionState(TreeControl t, Button b)
    {
      //-----------------------------------------------------------------------

      bool state;

      // Enabled only when at least one selected item is a member; an empty selection disables the
      // button.
      state = false;
      foreach (object item in t.SelectedItems())
      {
        if (((TreeItem)item) is ObjectTreeItem)
        {
          state = true;
          break;
        }
      }
      b.Enabled = state;
    }

    /// <summary>
    /// 해당 차원 항목의 Global ID 를 가져오도록 하는 플래그
    /// </summary>
    private bool ConvertFlag(DimensionSpace dimensionSpace)
    {
      // The result decides whether SetSelection matches members by name against Caption instead of
      // by IdStr.
      return DataSpaceOperation.CheckConvertToDimension(dimensionSpace);
    }

    /// <summary>
    /// TreeItem Depth (트리 항목 깊이)
    /// </summary>
    /// <param name="item">항목</param>
    /// <returns>깊이</returns>
    private int TreeItemDepth(TreeItem item)
    {
      //-----------------------------------------------------------------------

      int depth;

      //-----------------------------------------------------------------------

      depth = 0;

      // Counts ancestors up to the root, so the root is depth 0 and a top-level item is depth 1.
      while (item.Parent != null)
      {
        ++depth;
        item = item.Parent;
      }

      return depth;
    }

    /// <summary>
    /// TreeItem Image (트리 항목 이미지)
    /// </summary>
    /// <param name="item">항목</param>
    private void TreeItemImage(TreeItem item)
    {
      // Each member flips between Index -1 and its row. Example: row 7 with Index -1 becomes 7,
      // shown as "7 (name)" with image 3; the next call sets -1 again. Descendants flip
      // independently, so mixed states stay mixed.
      if (item != null)
      {
        if (item is ObjectTreeItem)
        {
          ObjectTreeItem objectTreeItem;

          objectTreeItem = (ObjectTreeItem)item;

          // 아이콘 변경
          objectTreeItem.ObjectItem.Index = (objectTreeItem.ObjectItem.Index != -1) ? -1 : objectTreeItem.Index;
          objectTreeItem.Refresh();
        }

        // Recurses into all children, including dimension items, to reach the members below them.
        item = item.Child;
        while (item != null)
        {
          TreeItemImage(item);
          item = item.NextNode;
        }
      }
    }

    /// <summary>
    /// TreeItem Search (트리 항목 검색)
    /// </summary>
    /// <param name="item">항목</param>
    /// <param name="text">텍스트</param>
    /// <returns>하위 항목</returns>
    private TreeItem SearchTreeItem(TreeItem item, string text)
    {
      // Checks only direct children and returns the first whose displayed text equals text, or
      // null. Because it compares display text, the result depends on IdStrDisplay and on any
      // Index prefix.
      if (item != null)
      {
        item = item.Child;
        while (item != null)
        {
          if (item.ToString() == text)
            return item;

          item = item.NextNode;
        }
      }

      return null;
    }

    /// <summary>
    /// Walks up to the nearest selection item and returns its dimension, or null if there is none.
    /// </summary>
    private DimensionSpace SearchSelectionDimension(TreeItem item)
    {
      while (item != null)
      {
        if (item is SelectionTreeItem)
          return ((SelectionTreeItem)item).DimensionSpace;

          item = item.Parent;
      }
      return null;
    }

    /// <summary>
    /// Copies the item and each ancestor below the root, nesting each copy inside the next.
    /// Example: root, A, B, x gives the chain A', B', x'. Children of the original are not copied.
    /// </summary>
    private InternalTreeItem CopyTreeItem(InternalTreeItem item)
    {
      if (item != null)
      {
        InternalTreeItem result;

        result = item.Copy();
        result.Expanded = true;

        item = (InternalTreeItem)item.Parent;
        // Stops at the root, which is not copied; the chain's top is a top-level item.
        while ((item != null) && (item.Parent != null))
        {
          InternalTreeItem newItem;

          newItem = item.Copy();
          newItem.Expanded = true;
          newItem.Add(result);
          result = newItem;
          item = (InternalTreeItem)item.Parent;
        }

        return result;
      }

      return null;
    }

    /// <summary>
    /// Button Event
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    private void bToRight_Click(object sender, EventArgs e)
    {
      //-----------------------------------------------------------------------

      if (!bToRight.Enabled)
        return;

      // All selected items are moved, not only members, once at least one member enabled the
      // button.
      foreach (TreeItem item in tLeft.SelectedItems())
      {
        InternalTreeItem copyItem;

        copyItem = CopyTreeItem((InternalTreeItem)item);
        if (copyItem != null)
        {
          InternalTreeItem dest;
          InternalTreeItem dest2;

          dest = (InternalTreeItem)tRight.Root;
          // Descends the right tree while a child with the same text exists, stepping into the
          // copied chain's single child each time. Example: with A, B, x already on the right,
          // moving y under A and B matches A and B and then appends y under B. A full match leaves
          // copyItem null.
          while ((copyItem != null) && ((dest2 = (InternalTreeItem)SearchTreeItem(dest, copyItem.ToString())) != null))
          {
            copyItem = (InternalTreeItem)copyItem.Child;
            dest = dest2;
          }

          // Nothing is added when the whole path already exists, so moves never add duplicates.
          if (copyItem != null)
            dest.AddLast(copyItem);
        }
      }

      tRight.Root.BinarySort(true);

      tRight.Refresh();

      // Button 상태 변경
      ApplyActionState();

      // Raised after every move, with the control as sender; setting Selection does not raise it.
      if (OnSelectionChanged != null)
        OnSelectionChanged(this);
    }

    /// <summary>
    /// Button Event
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    private void bToLeft_Click(object sender, EventArgs e)
    {
      //-----------------------------------------------------------------------

      if (!bToLeft.Enabled)
        return;

      // The selection is copied to a list first, so the loop works on a fixed list while items are
      // removed.
      List<TreeItem> selectedItems = new List<TreeItem>();
      foreach (TreeItem item in tRight.SelectedItems())
      {
        selectedItems.Add(item);
      }

      foreach (TreeItem item in selectedItems)
      {
        TreeItem parent;

        parent = item;
        // Climbs while the parent has exactly one child and is not the root, so ancestors left
        // empty go too. Example: x as the only child of B, and B the only child of A, removes A.
        // If B also holds y, only x goes.
        while ((parent.Parent != null) && (item.Parent.Parent != null) && (parent.Parent != tRight.Root) && (parent.Parent.Count == 1))
          parent = parent.Parent;

        parent.Remove();
      }

      tRight.Root.BinarySort(true);

        tRight.Refresh();

      // Button 상태 변경
      ApplyActionState();

      if (OnSelectionChanged != null)
        OnSelectionChanged(this);
    }

    /// <summary>
    /// Expand the Selected TreeItem of Left Tree
    /// </summary>
    /// <param name="item">Selected TreeItem</param>
    private bool tLeft_Expand(TreeItem item)
    {
      //-----------------------------------------------------------------------
      // 하위 항목 전개

      try
      {
        // Loading can be slow; the finally block restores the cursor even if loading throws.
        Cursor = Cursors.WaitCursor;

        // Dimension placeholder: the placeholder is replaced by the rows of this dimension that
        // are consistent with every member above it.
        if ((item is DimensionTreeItem) && ((DimensionTreeItem)item).Dummy)
        {
          DimensionTreeItem dimensionTreeItem;

          dimensionTreeItem = (DimensionTreeItem)item;

          dimensionTreeItem.Clear();

          List<KeyValuePair<DimensionSpace, int>> paterns;

          paterns = new List<KeyValuePair<DimensionSpace, int>>();
          // Collects each ancestor member's dimension and row, from nearest to farthest.
          while ((item = item.Parent) != null)
            if (item is ObjectTreeItem)
            {
              paterns.Add(new KeyValuePair<DimensionSpace, int>(((ObjectTreeItem)item).DimensionSpace, ((ObjectTreeItem)item).Index));
            }

          DimensionSpace current;

          current = dimensionTreeItem.DimensionSpace;

          bool useCaption;

          // True for any dimension other than the owning selection's. It is passed as the dummy
          // flag, so only members of nested dimensions get a placeholder and can be expanded
          // further.
          useCaption = (current != SearchSelectionDimension(dimensionTreeItem));

          for (int i = 0; i < current.LoadedRows; ++i)
          {
            bool add;

            add = true;
            // A row is kept only if, for every collected member, PathToLine(i) equals that
            // member's row after FindPath has been called for its dimension.
            foreach (KeyValuePair<DimensionSpace, int> pater in paterns)
            {
              current.FindPath(pater.Key);

              if (pater.Value != current.PathToLine(i))
              {
                add = false;
                break;
              }
            }

            if (add)
            {
              // Date members use the numeric ID as their IdStr text; the others use IDStr.
              if ((DataSpaceOperation.DateType(current.GroupIdStr)))
              {
                dimensionTreeItem.Add(new ObjectTreeItem(context, new DataSpaceValue.ObjectItem(current.ID[i].ToString(), current.Caption[i]), i, current, useCaption));
              }
              else
              {
                dimensionTreeItem.Add(new ObjectTreeItem(context, new DataSpaceValue.ObjectItem(current.IDStr[i], current.Caption[i]), i, current, useCaption));
              }
            }
          }

          dimensionTreeItem.BinarySort();
          // Cleared so that later expansions do not reload the children.
          dimensionTreeItem.Dummy = false;
        }
        else if ((item is ObjectTreeItem) && ((ObjectTreeItem)item).Dummy)
        {
          ObjectTreeItem objectTreeItem;

          objectTreeItem = (ObjectTreeItem)item;

          if (objectTreeItem.Dummy)
          {
            objectTreeItem.Clear();

            // Member placeholder: adds every other loaded dimension that passes the FindPath test,
            // as expandable placeholders. This reads the dataSpace field set by Init.
            for (int i = 0; i < dataSpace.LoadedDimensions; ++i)
            {
              DimensionSpace current;

              current = dataSpace.Dimensions[i];

              DimensionSpace sub;

              sub = objectTreeItem.DimensionSpace;
              if ((current != sub) && (current.FindPath(sub) < dataSpace.LoadedDimensions))
              {
                objectTreeItem.Add(new DimensionTreeItem(context, current, true));
              }
            }

            objectTreeItem.BinarySort();
            objectTreeItem.Dummy = false;
          }
        }
      }
      finally
      {
        Cursor = Cursors.Default;
      }

      // Returns true on every path.
      return true;
    }

    /// <summary>
    /// Selection Changed
    /// </summary>
    public delegate void SelectionChanged(object sender);

    /// <summary>
    /// Listeners read the new filter through Selection after a move.
    /// </summary>
    public event SelectionChanged OnSelectionChanged;

    //-------------------------------------------------------------------------
    #region Main Form 에서 추가된 코드

    /// <summary>
    /// Clean up any resources being used.
    /// </summary>
    protected override void Dispose(bool disposing)
    {
      // Only the designer container is disposed here; the base class handles the child controls.
      if (disposing && (components != null))
      {
        components.Dispose();
      }
      base.Dispose(disposing);
    }

    /// <summary>
    /// Designer layout with three columns (50%, auto, 50%) and three rows (50%, 10 px, 50%).
    /// bToRight sits at the bottom of the first row and bToLeft at the top of the third, with both
    /// buttons disabled. The roots and the MultiSelect value set here are replaced in the
    /// constructor.
    /// </summary>
    private void InitializeComponent()
    {
      DalnoVo.Controls.TreeItem treeItem1 = new DalnoVo.Controls.TreeItem();
      DalnoVo.Controls.TreeItem treeItem2 = new DalnoVo.Controls.TreeItem();
      this.tRight = new DalnoVo.Controls.TreeControl();
      this.tLeft = new DalnoVo.Controls.TreeControl();
      this.bToRight = new System.Windows.Forms.Button();
      this.bToLeft = new System.Windows.Forms.Button();
      this.tlpLayout = new System.Windows.Forms.TableLayoutPanel();
      this.tlpLayout.SuspendLayout();
      this.SuspendLayout();
      // 
      // tRight
      // 
      this.tRight.AllowInternalCrossDrop = true;
      this.tRight.BackColor = System.Drawing.Color.White;
      this.tRight.BorderColor = System.Drawing.Color.Silver;
      this.tRight.CurrentNode = null;
      this.tRight.Dock = System.Windows.Forms.DockStyle.Fill;
      this.tRight.EditMode = false;
      this.tRight.Indent = 20;
      this.tRight.InternalDoubleClick = false;
      this.tRight.InternalDragDrop = false;
      this.tRight.Location = new System.Drawing.Point(159, 3);
      this.tRight.MultiSelect = false;
      this.tRight.Name = "tRight";
      treeItem1.Disabled = false;
      treeItem1.Expanded = true;
      treeItem1.Ghosted = false;
      treeItem1.Hidden = false;
      treeItem1.Linked = false;
      treeItem1.Selected = false;
      this.tRight.Root = treeItem1;
      this.tRight.RowSize = 16;
      this.tlpLayout.SetRowSpan(this.tRight, 3);
      this.tRight.ShowRoot = false;
      this.tRight.Size = new System.Drawing.Size(138, 194);
      this.tRight.TabIndex = 0;
      // 
      // tLeft
      // 
      this.tLeft.AllowInternalCrossDrop = true;
      this.tLeft.BackColor = System.Drawing.Color.White;
      this.tLeft.BorderColor = System.Drawing.Color.Silver;
      this.tLeft.CurrentNode = null;
      this.tLeft.Dock = System.Windows.Forms.DockStyle.Fill;
      this.tLeft.EditMode = false;
      this.tLeft.Indent = 20;
      this.tLeft.InternalDoubleClick = false;
      this.tLeft.InternalDragDrop = false;
      this.tLeft.Location = new System.Drawing.Point(3, 3);
      this.tLeft.MultiSelect = false;
      this.tLeft.Name = "tLeft";
      treeItem2.Disabled = false;
      treeItem2.Expanded = true;
      treeItem2.Ghosted = false;
      treeItem2.Hidden = false;
      treeItem2.Linked = false;
      treeItem2.Selected = false;
      this.tLeft.Root = treeItem2;
      this.tLeft.RowSize = 16;
      this.tlpLayout.SetRowSpan(this.tLeft, 3);
      this.tLeft.ShowRoot = false;
      this.tLeft.Size = new System.Drawing.Size(138, 194);
      this.tLeft.TabIndex = 1;
      // 
      // bToRight
      // 
      this.bToRight.AutoSize = true;
      this.bToRight.AutoSizeMode = AutoSizeMode.GrowAndShrink;
      this.bToRight.Dock = System.Windows.Forms.DockStyle.Bottom;
      this.bToRight.Enabled = false;
      this.bToRight.Location = new System.Drawing.Point(147, 86);
      this.bToRight.Name = "bToRight";
      this.bToRight.Size = new System.Drawing.Size(6, 6);
      this.bToRight.TabIndex = 2;
      this.bToRight.UseVisualStyleBackColor = true;
      this.bToRight.Click += new System.EventHandler(this.bToRight_Click);
      // 
      // bToLeft
      // 
      this.bToLeft.AutoSize = true;
      this.bToLeft.AutoSizeMode = AutoSizeMode.GrowAndShrink;
      this.bToLeft.Dock = System.Windows.Forms.DockStyle.Top;
      this.bToLeft.Enabled = false;
      this.bToLeft.Location = new System.Drawing.Point(147, 108);
      this.bToLeft.Name = "bToLeft";
      this.bToLeft.Size = new System.Drawing.Size(6, 6);
      this.bToLeft.TabIndex = 3;
      this.bToLeft.UseVisualStyleBackColor = true;
      this.bToLeft.Click += new System.EventHandler(this.bToLeft_Click);
      // 
      // tlpLayout
      // 
      this.tlpLayout.ColumnCount = 3;
      this.tlpLayout.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 50F));
      this.tlpLayout.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
      this.tlpLayout.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 50F));
      this.tlpLayout.Controls.Add(this.tLeft, 0, 0);
      this.tlpLayout.Controls.Add(this.bToLeft, 1, 2);
      this.tlpLayout.Controls.Add(this.tRight, 2, 0);
      this.tlpLayout.Controls.Add(this.bToRight, 1, 0);
      this.tlpLayout.Dock = System.Windows.Forms.DockStyle.Fill;
      this.tlpLayout.Location = new System.Drawing.Point(0, 0);
      this.tlpLayout.Name = "tlpLayout";
      this.tlpLayout.RowCount = 3;
      this.tlpLayout.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 50F));
      this.tlpLayout.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 10F));
      this.tlpLayout.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 50F));
      this.tlpLayout.Size = new System.Drawing.Size(300, 200);
      this.tlpLayout.TabIndex = 4;
      // 
      // DataSpaceFilterControl
      // 
      this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
      this.Controls.Add(this.tlpLayout);
      this.Name = "DataSpaceFilterControl";
      this.Size = new System.Drawing.Size(300, 200);
      this.tlpLayout.ResumeLayout(false);
      this.tlpLayout.PerformLayout();
      this.ResumeLayout(false);
    }

    #endregion
  }
}
