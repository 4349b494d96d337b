/*
 * Abstract base for document layouts on CustomCoreLayout: subclasses supply creating, opening,
 * closing and saving documents, while this class ties the layout to a loop-back connection. Every
 * layout change is reported to the loop-back as the Changed stream state. Connection state changes
 * from the loop-back refresh the property grid, but only while the layout is active. The loop-back
 * should be set through its property so the event handler moves with it.
 */
using System;
using System.Windows.Forms;
using System.ComponentModel;
using System.ComponentModel.Design;

using CyraVex.Designer.Controls;
using CyraVex.Designer.Controls.Layout;
using CyraVex.Designer.PlugIn;
using CyraVex.Objects;

namespace CyraVex.Designer.Shared.Layout
{
    public abstract class CustomLayoutBase : CustomCoreLayout, ILayout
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
                // Unhooking the previous loop-back first stops a replaced connection from still
                // refreshing this layout's grid; assigning null only detaches.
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

        public CustomLayoutBase()
        {
            // Layouts start inactive, so connection events do not refresh the grid until Active is
            // turned on.
            this.Active = false;
        }

        protected override void LayoutChanged()
        {
            this.DoLoopBackState( StreamState.Changed );
        }

        /// <summary>
        /// With no loop-back assigned the state is dropped, so changes made before connecting are
        /// not reported later.
        /// </summary>
        protected virtual void DoLoopBackState( StreamState state )
        {
            if ( this.LoopBack != null )
            {
                this.LoopBack.State = state;
            }
        }

        private void loopBack_OnConnectionStateChanged()
        {
            if ( this.Active && this.PropertyGrid != null )
            {                
                this.PropertyGrid.Refresh();
            }
        }

        #region ILayout Members

        /// <summary>
        /// Explicit implementation exposes the base tool strip through ILayout.
        /// </summary>
        ToolStrip ILayout.CustomStrip
        {
            get { return base.CustomStrip; }
        }

        #endregion
    }
}
