/*
 * Property-inspector panel with two tabs, one holding a tree of the document's measure spaces and
 * the other a tree of its dimensions. Update rebuilds both trees from the Document of the layout
 * supplied through CurrentLayout. Until that layout is an ExternalDataSpaceLayout, the trees are
 * not refilled and every tree action is ignored. Go-to, remove, property and drag-reorder events
 * from either tree are forwarded to the layout, with the element id or the new order. FilterSpace
 * and Duplicate pass through to the layout's active space or to the layout itself. Localize
 * depends on the measures tab being added first and the dimensions tab second.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Drawing;
using DalnoVo.Controls;
using CyraVex.Designer.PlugIn;
using CyraVex.Resources;
using System.Reflection;
using CyraVex.Document.Template.ExternalDataSpace;

namespace CyraVex.Designer.ExternalDataSpace
{
    /// <summary>
    /// Especifa da classe para a aba do inspector de propriedades para a versão 2.0 do Plataforma CyraVex.
    /// </summary>
    public class ExternalDataSpaceBox : Control, IBox, ILocalizable
    {
        /// <summary>
        /// Hosts the two trees as tab items, with item 0 for measures and item 1 for dimensions.
        /// </summary>
        private TabButtonControl tabNavigator;
        private StructureTreeControl treeMeasures;
        private StructureTreeControl treeDimensions;

        /// <summary>
        /// Set only through CurrentLayout; each handler casts it to ExternalDataSpaceLayout and
        /// does nothing when the cast fails.
        /// </summary>
        ILayout layout;

        #region Constructor

        /// <summary>
        /// Construtor da classe.
        /// </summary>
        public ExternalDataSpaceBox()
        {
            this.TabStop = false;

            this.tabNavigator = new TabButtonControl() { TabStop = false, Dock = DockStyle.Fill, MultiTab = true, BorderWidth = 0 };
            this.Controls.Add(this.tabNavigator);

            this.treeMeasures = new StructureTreeControl();
            this.treeMeasures.DefaultImage = Graphic.GetLocalImage(Assembly.GetExecutingAssembly(), "schedule.png");
            // Only the measures tree gets the MEASURE flag; the dimensions tree keeps its default.
            this.treeMeasures.ExtraFlag = (Int32)Flag.MEASURE;
            this.treeMeasures.GoToElement += new StructureTreeControl.ElementActionDelegate(GoToDelegate);
            this.treeMeasures.RemoveElement += new StructureTreeControl.ElementActionDelegate(RemoveElement);
            this.treeMeasures.PropertyElement += new StructureTreeControl.ElementActionDelegate(PropertyElement);
            this.treeMeasures.DragDrop += new DragEventHandler(Reorder_DragDrop);
            TabButtonItem tabMeas = new TabButtonItem(this.treeMeasures, String.Empty) { FramePen = new Pen(Color.CornflowerBlue) };
            tabMeas.TabStop = false;
            // With MultiTab on, both tab items are set active.
            tabMeas.Active = true;
            this.tabNavigator.AddItem(tabMeas);

            this.treeDimensions = new StructureTreeControl();
            this.treeDimensions.DefaultImage = Graphic.GetLocalImage(Assembly.GetExecutingAssembly(), "mesh.png");
            this.treeDimensions.GoToElement += new StructureTreeControl.ElementActionDelegate(GoToDelegate);
            this.treeDimensions.RemoveElement += new StructureTreeControl.ElementActionDelegate(RemoveElement);
            this.treeDimensions.PropertyElement += new StructureTreeControl.ElementActionDelegate(PropertyElement);
            this.treeDimensions.DragDrop += new DragEventHandler(Reorder_DragDrop);
            TabButtonItem tabDim = new TabButtonItem(this.treeDimensions, String.Empty) { FramePen = new Pen(Color.CornflowerBlue) };
            tabDim.TabStop = false;
            tabDim.Active = true;
            this.tabNavigator.AddItem(tabDim);

            // Localize needs both items already added, because it indexes Items[0] and Items[1].
            this.Localize();
        }

        /// <summary>
        /// After a drag within a tree, sends the tree's new top-level order to the layout. Nothing
        /// is sent while no ExternalDataSpaceLayout is set.
        /// </summary>
        void Reorder_DragDrop(object sender, DragEventArgs e)
        {
            StructureTreeControl tree = sender as StructureTreeControl;
            if (tree != null)
            {
                List<ExternalElement> elements = new List<ExternalElement>();
                // Collects the Link of each top-level node by walking from Root.Child along
                // NextNode; the walk stops at the first node that is not a TreeElement.
                for (TreeElement elem = tree.Root.Child as TreeElement; elem != null; elem = elem.NextNode as TreeElement)
                    elements.Add(elem.Link);
                ExternalDataSpaceLayout layout = this.layout as ExternalDataSpaceLayout;
                if (layout != null)
                    layout.Reorder(elements);
            }
        }

        /// <summary>
        /// Métoodo invocado quando o elemento é deletado e para liberar os recursos da memória. 
        /// </summary>
        /// <param name="disposing">Valor boleano indicando se pode liberar as referências dos objetos do elemento</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                // Removing with a new delegate instance works because delegates compare equal by
                // target and method.
                this.treeMeasures.GoToElement -= new StructureTreeControl.ElementActionDelegate(GoToDelegate);
                this.treeMeasures.RemoveElement -= new StructureTreeControl.ElementActionDelegate(RemoveElement);
                this.treeMeasures.PropertyElement -= new StructureTreeControl.ElementActionDelegate(PropertyElement);
                this.treeMeasures.DragDrop -= new DragEventHandler(Reorder_DragDrop);
                this.treeDimensions.GoToElement -= new StructureTreeControl.ElementActionDelegate(GoToDelegate);
                this.treeDimensions.RemoveElement -= new StructureTreeControl.ElementActionDelegate(RemoveElement);
                this.treeDimensions.PropertyElement -= new StructureTreeControl.ElementActionDelegate(PropertyElement);
                this.treeDimensions.DragDrop -= new DragEventHandler(Reorder_DragDrop);
                this.tabNavigator = null;
                this.treeMeasures = null;
                this.treeDimensions = null;
                this.layout = null;
            }
            base.Dispose(disposing);
        }

        #endregion

        #region Methods

        /// <summary>
        /// Each of these three handlers receives an element id from either tree and forwards it to
        /// the matching layout method.
        /// </summary>
        private void PropertyElement(Int32 elementId)
        {
            ExternalDataSpaceLayout layout = this.layout as ExternalDataSpaceLayout;
            if (layout != null)
                layout.Property(elementId);
        }

        private void RemoveElement(Int32 elementId)
        {
            ExternalDataSpaceLayout layout = this.layout as ExternalDataSpaceLayout;
            if (layout != null)
                layout.Remove(elementId);
        }

        private void GoToDelegate(Int32 elementId)
        {
            ExternalDataSpaceLayout layout = this.layout as ExternalDataSpaceLayout;
            if (layout != null)
                layout.GoToElement(elementId);
        }

        #endregion

        #region Methods

        internal void FilterSpace()
        {
            ExternalDataSpaceLayout externalLayout = this.layout as ExternalDataSpaceLayout;
            if (externalLayout == null)
                return;
            // Runs the active space's filter action by calling its menu click handler with a null
            // sender and null arguments. Nothing happens when the layout or the active space is of
            // another type.
            ExternalDataSpaceControl ctrl = externalLayout.ActiveSpace as ExternalDataSpaceControl;
            if (ctrl != null)
                ctrl.menuFilterLoadedRowstem_Click(null, null);
        }

        internal void Duplicate()
        {
            ExternalDataSpaceLayout externalLayout = this.layout as ExternalDataSpaceLayout;
            // Nothing happens without an ExternalDataSpaceLayout.
            if (externalLayout != null)
                externalLayout.Duplicate();
        }

        #endregion

        #region IBox Members

        /// <summary>
        /// Método da Interface IBox que atualiza os valores mostrados no inspector de propriedades.
        /// </summary>
        public void Update()
        {
            ExternalDataSpaceLayout layout = this.layout as ExternalDataSpaceLayout;
            if (layout != null)
            {
                // The trees are cleared only when the layout is an ExternalDataSpaceLayout, so
                // with another layout the previous content stays. With a null Document both trees
                // end up empty.
                this.treeDimensions.Root.Clear();
                this.treeMeasures.Root.Clear();

                CyraVex.Document.Template.ExternalDataSpace.ExternalDataSpace dataSpace = layout.Document;
                if (dataSpace != null)
                {
                    // Elements are appended in collection order, so each tree mirrors Dimensions
                    // or Spaces; Reorder_DragDrop sends that order back after a drag.
                    foreach (var dimension in dataSpace.Dimensions)
                        this.treeDimensions.Root.AddLast(new TreeElement(dimension));
                    foreach (var space in dataSpace.Spaces)
                        this.treeMeasures.Root.AddLast(new TreeElement(space));
                }
            }
            // Refresh runs in every case, even when the trees were left untouched.
            this.Refresh();
        }

        /// <summary>
        /// Método da Interface IBox que define a referência do layout atual.
        /// </summary>
        public ILayout CurrentLayout
        {
            // Write-only and does not refresh; Update must be called afterwards to show the new
            // layout's content.
            set { this.layout = value; }
        }

        #endregion

        #region ILocalizable Members

        /// <summary>
        /// Método que renomeia todos os campos para o idioma local.
        /// </summary>
        public void Localize()
        {
            // Items are indexed by position, matching the order of the AddItem calls in the
            // constructor.
            this.tabNavigator.Items[0].Text = CyraVex.Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), "MeasureSpace");
            this.tabNavigator.Items[1].Text = CyraVex.Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), "DimSpace");
        }

        #endregion
    }
}
