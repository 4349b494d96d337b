/*
 * Abstract base for document layouts on CoreLayout, shown in property grids through a browsing
 * type converter. Subclasses supply creating, opening, closing and saving documents, and this
 * class links the layout to a loop-back connection. Each layout change sets the loop-back state to
 * Changed. A connection state change refreshes the property grid only when the layout is active
 * and a grid exists.
 */
using System;
using System.Windows.Forms;
using System.ComponentModel;
using System.ComponentModel.Design;

using CyraVex.Designer.Controls;
using CyraVex.Designer.Controls.Layout;
using CyraVex.Designer.PlugIn;
using CyraVex.Types.Attribute;
using CyraVex.Types.Attribute.Strict;
using CyraVex.Objects;

namespace CyraVex.Designer.Shared.Layout
{
	/// <summary>
	/// The type converter attribute decides how instances of derived layouts are converted and
	/// presented when edited as property values.
	/// </summary>
	[
		TypeConverter( typeof( SimpleBrowseTypeConverter ) )
	]
	public abstract class LayoutBase : CoreLayout, ILayout
    {
        private ILoopBack loopBack = null;

        private IBox box = null;
        private Type boxType = null;

        public abstract void Create( CyraVexDocument.DocumentType type );
        public abstract void Open( CyraVexDocument d );
        public abstract void Close();
        public abstract void Save( CyraVexDocument d );

        public virtual ILoopBack LoopBack
        {
            get { return loopBack; }
            set
            {
                // The handler is removed from the old loop-back before replacing it, so only the
                // current connection can trigger grid refreshes; null simply detaches.
                if ( loopBack != null )
                {
                    loopBack.OnConnectionStateChanged -= new ConnectionStateChanged( loopBack_OnConnectionStateChanged );
                }

                loopBack = value;

                if ( loopBack != null )
                {
                    loopBack.OnConnectionStateChanged += new ConnectionStateChanged( loopBack_OnConnectionStateChanged );
                }
            }
        }

        public virtual IBox Box
        {
            set { this.box = value; }
        }

        public System.Type BoxType
        {
            get { return boxType; }
            set { boxType = value; }
        }

        public LayoutBase() : base()
        {
            // Starting inactive keeps connection events from refreshing the grid until the layout
            // is activated.
            Active = false;
        }

        protected override void LayoutChanged()
        {
            this.DoLoopBackState( StreamState.Changed );
        }

        /// <summary>
        /// Silently ignores the state when no loop-back is connected; derived classes may override
        /// to report elsewhere.
        /// </summary>
        protected virtual void DoLoopBackState( StreamState state )
        {
            if ( LoopBack != null )
            {
                LoopBack.State = state;
            }
        }

        private void loopBack_OnConnectionStateChanged()
        {
            // Both checks are needed: the handler can fire while the layout is inactive or before
            // a property grid is attached.
            if ( this.Active && this.PropertyGrid != null )
            {                
                this.PropertyGrid.Refresh();
            }
        }

        #region ILayout Members

        ToolStrip ILayout.CustomStrip
        {
            get { return base.CustomStrip; }
        }

        #endregion
    }
}
