/*
 * Borderless popup that shows a strip of bracket actions (delete, add left, add right) and turns
 * the strip's item events into BracketCommand values for subscribers. The constructor builds the
 * strip and its items once, and stores each item's command in its Tag. The Command setter uses
 * those tags to enable only the items whose flag is in the assigned mask. The two handlers read
 * the same tags to raise OnCommandHighlighted and OnCommandSelected.
 */
using System;
using System.Windows.Forms;
using CyraVex.Resources;
using CyraVex.Designer.Editor.Controls;

namespace CyraVex.Designer.Editor.Forms
{
    internal class EditorPopUpBracket : Form
    {
        #region Fields

        /// <summary>
        /// Last mask given to Command; it starts as None and the getter returns it exactly as
        /// stored.
        /// </summary>
        private BracketCommand command;

        private EditorStrip strip;

        #endregion

        #region Properties

        public BracketCommand Command
        {
            get 
            {
                return this.command;
            }
            set 
            {
                this.command = value;

                // An item is enabled only when every bit of its own flag is present in value. With
                // value = Delete | AddRight (5): Delete (1) gives 5 & 1 = 1, so it is enabled;
                // AddLeft (2) gives 5 & 2 = 0, so it is disabled; AddRight (4) gives 4, so it is
                // enabled. Assigning None disables all three. Items whose Tag is not a
                // BracketCommand are left unchanged.
                foreach (EditorStripItem item in this.strip.Items)
                {
                    if (item.Tag is BracketCommand)
                        item.Enabled = ((BracketCommand)item.Tag & value) == (BracketCommand)item.Tag;
                }
            }
        }

        #endregion

        #region Types

        /// <summary>
        /// Each value is a distinct bit, so several commands can be combined into one mask for
        /// Command; None is the empty mask.
        /// </summary>
        public enum BracketCommand
        {
            None = 0,
            Delete = (1 << 0),
            AddLeft = (1 << 1),
            AddRight = (1 << 2)
        }

        public delegate void CommandHighlighted(
            object sender, BracketCommand command);

        /// <summary>
        /// Raised with the highlighted item's command, or with None when the strip reports no item.
        /// </summary>
        public event CommandHighlighted OnCommandHighlighted;

        public delegate void CommandSelected(
            object sender, BracketCommand command);

        public event CommandSelected OnCommandSelected;

        #endregion

        #region Constructors

        public EditorPopUpBracket()
        {
            this.AutoSize = true;
            this.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            this.FormBorderStyle = FormBorderStyle.None;
            this.Padding = new Padding(0);
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            // With a manual start position, the caller places the popup by setting Location before
            // showing it. With no border and GrowAndShrink autosizing, the form fits the strip.
            this.StartPosition = FormStartPosition.Manual;

            this.strip = new EditorStrip();
            this.strip.AutoSize = true;
            this.strip.Location = new System.Drawing.Point(0, 0);
            Controls.Add(this.strip);

            EditorStripItem itemDelete = new EditorStripItem();
            itemDelete.Image = Graphic.GetLocalIcon(
                System.Reflection.Assembly.GetExecutingAssembly(), 
                "Action.Delete.ico").ToBitmap();
            // The Tag carries the command; both the Command setter and the event handlers read it
            // back from here.
            itemDelete.Tag = BracketCommand.Delete;
            itemDelete.ToolTipTitle = CyraVex.Resources.Text.GetLocal(
                System.Reflection.Assembly.GetExecutingAssembly(), 
                "PopUp.Action.Delete.Text");
            itemDelete.ToolTipText = CyraVex.Resources.Text.GetLocal(
                System.Reflection.Assembly.GetExecutingAssembly(), 
                "PopUp.Action.Delete.Description");
            this.strip.Items.Add(itemDelete);
            this.strip.Items.Add(new EditorStripSeparator());

            EditorStripItem itemAddLeft = new EditorStripItem();
            itemAddLeft.Image = Graphic.GetLocalIcon(
                System.Reflection.Assembly.GetExecutingAssembly(), 
                "Action.AddLeft.ico").ToBitmap();
            itemAddLeft.Tag = BracketCommand.AddLeft;
            itemAddLeft.ToolTipTitle = CyraVex.Resources.Text.GetLocal(
                System.Reflection.Assembly.GetExecutingAssembly(), 
                "PopUp.Action.AddLeft.Text");
            itemAddLeft.ToolTipText = CyraVex.Resources.Text.GetLocal(
                System.Reflection.Assembly.GetExecutingAssembly(), 
                "PopUp.Action.AddLeft.Description");
            this.strip.Items.Add(itemAddLeft);

            EditorStripItem itemAddRight = new EditorStripItem();
            itemAddRight.Image = Graphic.GetLocalIcon(
                System.Reflection.Assembly.GetExecutingAssembly(), 
                "Action.AddRight.ico").ToBitmap();
            itemAddRight.Tag = BracketCommand.AddRight;
            itemAddRight.ToolTipTitle = CyraVex.Resources.Text.GetLocal(
                System.Reflection.Assembly.GetExecutingAssembly(), 
                "PopUp.Action.AddRight.Text");
            itemAddRight.ToolTipText = CyraVex.Resources.Text.GetLocal(
                System.Reflection.Assembly.GetExecutingAssembly(), 
                "PopUp.Action.AddRight.Description");
            this.strip.Items.Add(itemAddRight);

            this.strip.OnItemHighlight += new EditorStrip.ItemHighlight(strip_OnItemHighlight);
            this.strip.OnItemSelect += new EditorStrip.ItemSelect(strip_OnItemSelect);
        }

        #endregion

        #region Events

        private void strip_OnItemHighlight(
            object sender, EditorStripItem item)
        {
            // With no subscribers nothing is raised. A null item is reported as None rather than
            // read for a tag.
            if(this.OnCommandHighlighted != null)
            {
                if (item != null)
                    this.OnCommandHighlighted(this, (BracketCommand)item.Tag);
                else
                    this.OnCommandHighlighted(this, BracketCommand.None);
            }
        }

        private void strip_OnItemSelect(object sender, EditorStripItem item)
        {
            if (this.OnCommandSelected != null)
            {
                if (item != null)
                    this.OnCommandSelected(this, (BracketCommand)item.Tag);
                else
                    this.OnCommandSelected(this, BracketCommand.None);
            }
        }

        #endregion

        #region Disposing

        /// <summary>
        /// The owned strip is disposed only on an explicit Dispose, before the base form releases
        /// its own resources.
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
