/*
 * Borderless popup that offers selection actions (copy, paste, delete, bracket) on a strip split
 * into groups by separators. It reports highlights and choices as SelectionCommand values.
 * Construction builds the strip once and sets each item's Tag to its command. The Command setter
 * uses those tags to enable only the items whose flag is in the given mask. The handlers turn the
 * strip's item events into OnCommandHighlighted and OnCommandSelected; setting Command raises no
 * event.
 */
using System;
using System.Windows.Forms;
using CyraVex.Resources;
using CyraVex.Designer.Editor.Controls;

namespace CyraVex.Designer.Editor.Forms
{
    internal class EditorPopUpSelection : Form
    {
        #region Fields

        /// <summary>
        /// Holds the last assigned mask, None until Command is first set.
        /// </summary>
        private SelectionCommand command;

        private EditorStrip strip;

        #endregion

        #region Properties

        public SelectionCommand Command
        {
            get 
            {
                return this.command;
            }
            set 
            {
                this.command = value;

                // An item is enabled only when its flag is fully contained in value. Example:
                // value = Copy | Delete | Bracket (1 + 4 + 8 = 13). Copy gives 13 & 1 = 1, so it
                // is enabled; Paste gives 13 & 2 = 0, so it is disabled; Delete gives 13 & 4 = 4,
                // enabled; Bracket gives 13 & 8 = 8, enabled. Items without a SelectionCommand tag
                // are skipped.
                foreach (EditorStripItem item in this.strip.Items)
                {
                    if (item.Tag is SelectionCommand)
                        item.Enabled = ((SelectionCommand)item.Tag & value) == (SelectionCommand)item.Tag;
                }
            }
        }

        #endregion

        #region Types

        /// <summary>
        /// Bit values, so any set of commands fits in one mask; Bracket is the fourth bit, value 8,
        /// and None is the empty mask.
        /// </summary>
        public enum SelectionCommand
        {
            None = 0,
            Copy = (1 << 0),
            Paste = (1 << 1),
            Delete = (1 << 2),
            Bracket = (1 << 3)
        }

        public delegate void CommandHighlighted(
            object sender, SelectionCommand command);

        /// <summary>
        /// Subscribers get the command from the highlighted item's Tag, or None when the strip
        /// passes a null item.
        /// </summary>
        public event CommandHighlighted OnCommandHighlighted;

        public delegate void CommandSelected(
            object sender, SelectionCommand command);

        /// <summary>
        /// Uses the same mapping as highlighting, applied to the item the user picks.
        /// </summary>
        public event CommandSelected OnCommandSelected;

        #endregion

        #region Constructors
        
        public EditorPopUpSelection()
        {
            this.AutoSize = true;
            this.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            this.FormBorderStyle = FormBorderStyle.None;
            this.Padding = new Padding(0);
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            // The caller positions the popup by setting Location. Borderless GrowAndShrink sizing
            // keeps the form the size of its strip.
            this.StartPosition = FormStartPosition.Manual;

            this.strip = new EditorStrip();
            this.strip.AutoSize = true;
            this.strip.Location = new System.Drawing.Point(0, 0);
            // The strip sits at the form's origin, so the autosized form wraps it without a
            // margin.
            Controls.Add(this.strip);

            EditorStripItem itemCopy = new EditorStripItem();
            itemCopy.Image = Graphic.GetLocalIcon(
                System.Reflection.Assembly.GetExecutingAssembly(), 
                "Action.Copy.ico").ToBitmap();
            // This tag is what the Command setter tests and what the handlers cast back into the
            // reported command.
            itemCopy.Tag = SelectionCommand.Copy;
            itemCopy.ToolTipTitle = CyraVex.Resources.Text.GetLocal(
                System.Reflection.Assembly.GetExecutingAssembly(), 
                "PopUp.Action.Copy.Text");
            itemCopy.ToolTipText = CyraVex.Resources.Text.GetLocal(
                System.Reflection.Assembly.GetExecutingAssembly(), 
                "PopUp.Action.Copy.Description");
            this.strip.Items.Add(itemCopy);

            EditorStripItem itemPaste = new EditorStripItem();
            itemPaste.Image = Graphic.GetLocalIcon(
                System.Reflection.Assembly.GetExecutingAssembly(), 
                "Action.Paste.ico").ToBitmap();
            itemPaste.Tag = SelectionCommand.Paste;
            itemPaste.ToolTipTitle = CyraVex.Resources.Text.GetLocal(
                System.Reflection.Assembly.GetExecutingAssembly(), 
                "PopUp.Action.Paste.Text");
            itemPaste.ToolTipText = CyraVex.Resources.Text.GetLocal(
                System.Reflection.Assembly.GetExecutingAssembly(), 
                "PopUp.Action.Paste.Description");
            this.strip.Items.Add(itemPaste);

            // Separators split the copy/paste, delete and bracket groups. They are given no
            // command tag here, so Command does not change them.
            this.strip.Items.Add(new EditorStripSeparator());

            EditorStripItem itemDelete = new EditorStripItem();
            itemDelete.Image = Graphic.GetLocalIcon(
                System.Reflection.Assembly.GetExecutingAssembly(), 
                "Action.Delete.ico").ToBitmap();
            itemDelete.Tag = SelectionCommand.Delete;
            itemDelete.ToolTipTitle = CyraVex.Resources.Text.GetLocal(
                System.Reflection.Assembly.GetExecutingAssembly(), 
                "PopUp.Action.Delete.Text");
            itemDelete.ToolTipText = CyraVex.Resources.Text.GetLocal(
                System.Reflection.Assembly.GetExecutingAssembly(), 
                "PopUp.Action.Delete.Description");
            this.strip.Items.Add(itemDelete);

            this.strip.Items.Add(new EditorStripSeparator());

            EditorStripItem itemBracket = new EditorStripItem();
            itemBracket.Image = Graphic.GetLocalIcon(
                System.Reflection.Assembly.GetExecutingAssembly(), 
                "Action.Bracket.ico").ToBitmap();
            itemBracket.Tag = SelectionCommand.Bracket;
            itemBracket.ToolTipTitle = CyraVex.Resources.Text.GetLocal(
                System.Reflection.Assembly.GetExecutingAssembly(), 
                "PopUp.Action.Bracket.Text");
            itemBracket.ToolTipText = CyraVex.Resources.Text.GetLocal(
                System.Reflection.Assembly.GetExecutingAssembly(), 
                "PopUp.Action.Bracket.Description");
            this.strip.Items.Add(itemBracket);

            this.strip.OnItemHighlight += new EditorStrip.ItemHighlight(strip_OnItemHighlight);
            this.strip.OnItemSelect += new EditorStrip.ItemSelect(strip_OnItemSelect);
        }

        #endregion

        #region Events

        private void strip_OnItemHighlight(
            object sender, EditorStripItem item)
        {
            // The guard skips raising the event when no one has subscribed. The null-item branch
            // maps "nothing highlighted" to None.
            if(this.OnCommandHighlighted != null)
            {
                if (item != null)
                    this.OnCommandHighlighted(this, (SelectionCommand)item.Tag);
                else
                    this.OnCommandHighlighted(this, SelectionCommand.None);
            }
        }

        private void strip_OnItemSelect(object sender, EditorStripItem item)
        {
            if (this.OnCommandSelected != null)
            {
                if (item != null)
                    this.OnCommandSelected(this, (SelectionCommand)item.Tag);
                else
                    this.OnCommandSelected(this, SelectionCommand.None);
            }
        }

        #endregion

        #region Disposing

        /// <summary>
        /// Disposes the owned strip on an explicit Dispose, then lets the form release the rest.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                this.strip.Dispose();
            }
            base.Dispose(disposing);
        }

        #endregion
    }
}
