/*
 * Owner-drawn list of completion entries that tracks the selected index and the first visible
 * index, and raises an event when either changes. Entries are ordered by priority and then by
 * text. SelectItemWithStart ranks them again against typed text, re-sorts them and selects the top
 * one. SelectIndex clamps the selection and scrolls it into view, and the paging, arrow, mouse and
 * wheel handlers all go through it. Entries are cast to PriorityCompletionData by both the
 * comparer and the filter.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using CyraVex.Types.Compare;
using ICSharpCode.TextEditor.Gui.CompletionWindow;
using System.Collections.Generic;
using StringComparer = CyraVex.Types.Compare.StringComparer;

namespace CyraVex.Controls.ExpressionEditor
{
    /// <summary>
    /// This Class handles the List in the completion window.
    /// </summary>
    public class DDCodeCompletionListView : Control
    {
        /// <summary>
        /// The array passed in is sorted in place and kept, so any other holder of the same array
        /// sees the reordered entries.
        /// </summary>
        ICompletionData[] completionData;
        int firstItem  = 0;
        /// <summary>
        /// -1 means nothing is selected.
        /// </summary>
        int selectedItem = -1;
        ImageList imageList;
        /// <summary>
        /// When true, the first line of each entry's description is drawn after its text.
        /// </summary>
        bool extendedView = false;

        public ImageList ImageList {
            get {
                return imageList;
            }
            set {
                imageList = value;
            }
        }

        /// <summary>
        /// Raises FirstItemChanged only when the value actually changes.
        /// </summary>
        public int FirstItem {
            get {
                return firstItem;
            }
            set {
                if (firstItem != value) {
                    firstItem = value;
                    OnFirstItemChanged(EventArgs.Empty);
                }
            }
        }

        public ICompletionData SelectedCompletionData {
            get {
                if (selectedItem >= 0) {
                    return completionData[selectedItem];
                }
                return null;
            }
        }

        /// <summary>
        /// Example: font height 13 gives 16 (13 × 1.25 = 16.25, truncated); 16-pixel images don't
        /// exceed that, so the result is 18.
        /// </summary>
        public int ItemHeight {
            get {
                int height = (int)(Font.Height * 1.25);
                if (imageList != null) {
                    if (imageList.ImageSize.Height > height) {
                        height = imageList.ImageSize.Height;
                    }
                }
                return height + 2; // add space for top and bottom line
            }
        }

        /// <summary>
        /// Integer division, so a partly visible row is not counted; e.g. height 180 with item
        /// height 18 gives 10.
        /// </summary>
        public int MaxVisibleItem {
            get {
                return Height / ItemHeight;
            }
        }

        public event EventHandler SelectedItemChanged;
        public event EventHandler FirstItemChanged;

        /// <summary>
        /// Creates a new instance of <see cref="DDCodeCompletionListView"/>
        /// </summary>
        public DDCodeCompletionListView(ICompletionData[] completionData)
        {
            // Opaque style with an empty OnPaintBackground means OnPaint must fill every row
            // itself.
            SetStyle(ControlStyles.UserPaint | ControlStyles.Opaque | ControlStyles.AllPaintingInWmPaint, true);

            Array.Sort(completionData, ItemComparison);
            this.completionData = completionData;
        }

        /// <summary>
        /// A lower Priority value sorts first; ties are ordered by StringComparer. When that
        /// returns 13 or -13 and both texts start with '[', they are compared again without their
        /// first and last characters.
        /// </summary>
        int ItemComparison(ICompletionData x, ICompletionData y)
        {
            x = x as PriorityCompletionData;
            y = y as PriorityCompletionData;

            if (x.Priority != y.Priority)
                return (int)x.Priority - (int)y.Priority;
            int res = StringComparer.Compare(x.Text, y.Text);
            if (res == 13 || res == -13)
            {
                if (x.Text[0] == '[' && y.Text[0] == '[')
                {
                    res = StringComparer.Compare(x.Text.Substring(1, x.Text.Length - 2),
                        y.Text.Substring(1, y.Text.Length - 2));
                }
            }
            return res;
        }

        /// <summary>
        /// Closes the <see cref="DDCodeCompletionListView"/> and releases all resources.
        /// </summary>
        public void Close()
        {
            if (completionData != null) {
                Array.Clear(completionData, 0, completionData.Length);
            }
            Dispose();
        }
        
        /// <summary>
        /// Selects the entry with the index <paramref name="index"/>
        /// </summary>
        public void SelectIndex(int index)
        {
            // Clamps the index to 0 through Length-1, then scrolls: a selection above the view
            // becomes the first item. One below it is placed at the bottom, e.g. MaxVisibleItem 10
            // and selection 15 give FirstItem 6.
            int oldSelectedItem = selectedItem;

            if (index < 0) {
                index = 0;
            }
            selectedItem = Math.Max(0, Math.Min(completionData.Length - 1, index));

            if (selectedItem < firstItem) {
                FirstItem = selectedItem;
            }
            if (firstItem + MaxVisibleItem <= selectedItem) {
                FirstItem = selectedItem - MaxVisibleItem + 1;
            }
            // Repaints and notifies only when the selection really moved.
            if (oldSelectedItem != selectedItem) {
                Refresh();
                OnSelectedItemChanged(EventArgs.Empty);
            }
        }
        
        /// <summary>
        /// Clears the selection.
        /// </summary>
        public void ClearSelection()
        {
            // Does nothing when nothing is selected.
            if (selectedItem < 0) {
                return;
            }
            selectedItem = -1;
            Refresh();
            OnSelectedItemChanged(EventArgs.Empty);
        }
        
        /// <summary>
        /// Selects the entry one page further down in the list.
        /// </summary>
        public void PageDown()
        {
            // From no selection (-1), paging down with 10 visible rows selects index 9.
            SelectIndex(selectedItem + MaxVisibleItem);
        }
        
        /// <summary>
        /// Selects the entry one page further up in the list.
        /// </summary>
        public void PageUp()
        {
            // Negative results are clamped to index 0 by SelectIndex.
            SelectIndex(selectedItem - MaxVisibleItem);
        }

        /// <summary>
        /// Selects the next entry in the list.
        /// </summary>
        public void SelectNextItem()
        {
            SelectIndex(selectedItem + 1);
        }
        
        /// <summary>
        /// Selects the previous entry in the list.
        /// </summary>
        public void SelectPrevItem()
        {
            SelectIndex(selectedItem - 1);
        }
        
        /// <summary>
        /// Selects the entry which match the string typed by user so far.
        /// </summary>
        public void SelectItemWithStart(string startText)
        {
            // Null or empty text leaves priorities and selection unchanged.
            if (startText == null || startText.Length == 0) {
                return;
            }
            string typedText = startText.ToLower();

            // A leading '[' is stripped and b becomes 1, so matches are expected right after the
            // bracket.
            int b = typedText[0] == '[' ? 1 : 0;
            if (b == 1)
                typedText = typedText.Substring(1);

            foreach (PriorityCompletionData s in completionData)
            {
                string itemText = s.Text.ToLower();
                var ind = itemText.IndexOf(typedText, StringComparison.Ordinal);
                if (ind >= 0)
                {
                    // Priority 0 is a match at position b, 1 a match elsewhere, 2 the wrong
                    // bracket style, 3 no match. Typing "[na" ranks "[name]" 0, "[surname]" 1 and
                    // "name" 2; typing "na" ranks "name" 0, "rename" 1 and "[name]" 2.
                    if (b > 0)
                    {
                        s.Priority = itemText[0] == '[' ? (ind == b ? 0 : 1) : 2;
                    }
                    else
                    {
                        s.Priority = itemText[0] == '[' ? 2 : (ind == b ? 0 : 1);
                    }
                }
                else
                    s.Priority = 3;
            }

            // Resetting to -1 makes SelectIndex(0) see a change, so it repaints and raises
            // SelectedItemChanged after the re-sort.
            selectedItem = -1;
            Array.Sort(completionData, ItemComparison);
            SelectIndex(0);
        }

        protected override void OnPaint(PaintEventArgs pe)
        {
            int ypos = 1;
            int itemHeight = ItemHeight;
            int iconWidth = imageList == null ? 0 : imageList.ImageSize.Width;
            
            // Draws from firstItem until the rows pass the control height, so the last row may be
            // partly clipped.
            for (int i = firstItem; i < completionData.Length && ypos < Height; ++i) {
                ICompletionData data = completionData[i];
                
                Brush forgroundBrush = i == selectedItem ? SystemBrushes.HighlightText : SystemBrushes.WindowText;
                Brush backgroundBrush = i == selectedItem ? SystemBrushes.Highlight : SystemBrushes.Window;
                
                pe.Graphics.FillRectangle(backgroundBrush, 1, ypos, Width, itemHeight);
                
                int textStart = iconWidth;
                int imageIndex = data.ImageIndex;
                // Icons are drawn only for an index within the image list; otherwise the text
                // starts at x = 1.
                if (imageList != null && imageIndex < imageList.Images.Count && imageIndex >= 0) {
                    pe.Graphics.DrawImage(imageList.Images[imageIndex], new Rectangle(1, ypos + 1, iconWidth, itemHeight - 2));
                } else {
                    textStart = 1;
                }

                pe.Graphics.DrawString(data.Text, Font, forgroundBrush, textStart, ypos + 2);

                if (extendedView)
                {
                    textStart += (int)pe.Graphics.MeasureString(data.Text, Font).Width;

                    string text = data.Description;
                    // The description is cut at the first newline; a newline at position 0 leaves
                    // the text whole because the test is > 0.
                    if ((imageIndex = text.IndexOf("\n")) > 0)
                        text = text.Substring(0, imageIndex);

                    pe.Graphics.DrawString(text, Font, SystemBrushes.GrayText, textStart, ypos + 2);
                }
                ypos += itemHeight;
            }
            
            pe.Graphics.DrawRectangle(SystemPens.Control, new Rectangle(0, 0, Width - 1, Height - 1));
        }

        protected override void OnMouseDown(MouseEventArgs e)
        {
            // Example: item height 18 and a click at y = 40 give (40 - 1) / 18 = 2, so the entry
            // at firstItem + 2 is selected.
            SelectIndex(firstItem + (e.Y - 1) / ItemHeight);
        }
        
        protected override void OnMouseWheel(MouseEventArgs e)
        {
            // Each 120-unit wheel notch moves the selection one entry; a positive delta (wheel up)
            // moves it up.
            SelectIndex(selectedItem - (e.Delta) / 120);
        }

        /// <summary>
        /// Left empty so the background is not erased before OnPaint covers it.
        /// </summary>
        protected override void OnPaintBackground(PaintEventArgs pe)
        {

        }
        
        protected virtual void OnSelectedItemChanged(EventArgs e)
        {
            if (SelectedItemChanged != null) {
                SelectedItemChanged(this, e);
            }
        }
        protected virtual void OnFirstItemChanged(EventArgs e)
        {
            if (FirstItemChanged != null) {
                FirstItemChanged(this, e);
            }
        }

        public bool ExtendedView
        {
            set
            {
                extendedView = value;
            }
        }
    }
}
