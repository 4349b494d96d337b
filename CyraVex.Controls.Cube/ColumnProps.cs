/*
 * A WinForms control that edits the settings of one cube column at a time. It has a header label,
 * an owner-drawn column picker and an Apply button. Setting Document fills the picker and calls
 * SetColumnEditor. That method uses the current mode and the column's status or data type to pick
 * one editor panel. It creates the panel the first time it is needed, shows it and hides the
 * others. Editors subscribed to OnApply report back through visualProps_OnApply, which repaints
 * the picker and raises this control's OnApply. Set Mode before Document, because SetColumnEditor
 * reads it.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using System.Drawing.Drawing2D;

using CyraVex.Resources;
using CyraVex.DataEngine;

namespace CyraVex.Controls.Cube {
    internal class ColumnProps : System.Windows.Forms.Control, ILocalizable {
        #region Smart porperty
        /// <summary>
        /// The Document setter compares against this to decide whether the current selection can be
        /// kept.
        /// </summary>
        private CubeDocument currentDocument;

        internal delegate void ApplyPropsDelegate(int status);
        /// <summary>
        /// Raised with the status value passed up by a child editor, or int.MaxValue when Apply is
        /// pressed with the highlight panel visible.
        /// </summary>
        internal event ApplyPropsDelegate OnApply;

        private Label lblColumn;
        private ComboBox cmbColumn;
        private Button btnColumnApply;

        /// <summary>
        /// Each editor panel stays null until SetColumnEditor first needs it, so check for null
        /// before every use.
        /// </summary>
        VisualProps visualProps;
        HighlightProps highlightProps;
        CalcProps calulationProps;
        ActiveProps dynamicProps;
        VectorQuantization vectorProps;
        /// <summary>
        /// Read only inside the Document setter, so changing it has no effect until Document is
        /// assigned again.
        /// </summary>
        internal bool ShowHidden = false;

        internal enum ModeEnum {Visual, Calculations, Highlights}

        private const int LABEL_HEIGHT = 32;

        private const int CONTENER_HEIGHT = 266;

        private const int CONTENER_WIDTH = 1000;

        /// <summary>
        /// Defaults to Visual, the enum's first value, until Mode is set.
        /// </summary>
        private ModeEnum mode;
        #endregion

        #region Constructor
        /// <summary>
        /// Layout is suspended while the child controls are built and their texts are localized.
        /// </summary>
        internal ColumnProps() {
            SuspendLayout();
            InitializeComponent();

            Localize();
            ResumeLayout(false);
        }

        /// <summary>
        /// The label is added last, so it sits beneath the combo box and button that overlap it.
        /// The combo box is owner-drawn so cmbColumn_DrawItem can paint a colour swatch for each
        /// column. It is a drop-down list, so only listed columns can be picked.
        /// </summary>
        private void InitializeComponent() {
            cmbColumn = new ComboBox();
            cmbColumn.DrawMode = DrawMode.OwnerDrawFixed;
            cmbColumn.DropDownStyle = ComboBoxStyle.DropDownList;
            cmbColumn.Font = new System.Drawing.Font("Tahoma", 9F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(238)));
            cmbColumn.DrawItem += new DrawItemEventHandler(cmbColumn_DrawItem);
            cmbColumn.SelectionChangeCommitted += new EventHandler(cmbColumn_SelectionChangeCommitted);
            cmbColumn.SetBounds(82, 4, 344, 23);
            this.Controls.Add(cmbColumn);

            btnColumnApply = new Button();
            btnColumnApply.SetBounds(430, 3, 94, 25);
            btnColumnApply.Click += new EventHandler(btnColumnApply_Click);
            this.Controls.Add(btnColumnApply);

            lblColumn = new Label();
            lblColumn.BackColor = System.Drawing.SystemColors.Window;
            lblColumn.BorderStyle = BorderStyle.FixedSingle;
            lblColumn.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(238)));
            lblColumn.SetBounds(0, 0, 1100, LABEL_HEIGHT);
            lblColumn.TextAlign = ContentAlignment.MiddleLeft;
            this.Controls.Add(lblColumn);

            // Configuration
            Size = new System.Drawing.Size(1100, 298);
        }
        #endregion


        #region Dispose
        /// <summary>
        /// SetColumnEditor(null) runs before any field is cleared. Its null branch needs cmbColumn
        /// and the editors still set so it can empty the list and detach their columns.
        /// </summary>
        protected override void Dispose( bool disposing ) {
            if(disposing) {
                SetColumnEditor(null);
                currentDocument = null;

                if (cmbColumn != null) {
                    cmbColumn.DrawItem -= new DrawItemEventHandler(cmbColumn_DrawItem);
                    cmbColumn.SelectionChangeCommitted -= new EventHandler(cmbColumn_SelectionChangeCommitted);
                    cmbColumn = null;
                }

                if (btnColumnApply != null) {
                    btnColumnApply.Click -= new EventHandler(btnColumnApply_Click);
                    btnColumnApply = null;
                }

                if (visualProps != null) {
                    visualProps.OnApply -= new ApplyPropsDelegate(visualProps_OnApply);
                    visualProps = null;
                }

                if (calulationProps != null) {
                    calulationProps.OnApply -= new ApplyPropsDelegate(visualProps_OnApply);
                    calulationProps = null;
                }

                if (dynamicProps != null) {
                    dynamicProps.OnApply -= new ApplyPropsDelegate(visualProps_OnApply);
                    dynamicProps = null;
                }

                if (vectorProps != null) {
                    vectorProps.OnApply -= new ApplyPropsDelegate(visualProps_OnApply);
                    vectorProps = null;
                }
            }

            base.Dispose(disposing);
        }
        #endregion


        #region Event handlers
        /// <summary>
        /// Acts only on the panels that are currently visible. The highlight panel is reported
        /// straight through OnApply, while the calculation and active panels run their own apply
        /// step.
        /// </summary>
        private void btnColumnApply_Click(object sender, EventArgs e) {
            if (highlightProps != null && highlightProps.Visible) {
                visualProps_OnApply(int.MaxValue);
            }

            if (calulationProps != null && calulationProps.Visible) {
                calulationProps.Apply_Click();
            }

            if (dynamicProps != null && dynamicProps.Visible) {
                dynamicProps.Apply_Click();
            }
        }
        #endregion


        #region ILocalizable Members
        /// <summary>
        /// Both texts are looked up by key in this assembly's resources. Call again after a
        /// language change to refresh them.
        /// </summary>
        public void Localize() {
            lblColumn.Text = CyraVex.Resources.Text.GetLocal(System.Reflection.Assembly.GetExecutingAssembly(), "icd.Column");
            btnColumnApply.Text = CyraVex.Resources.Text.GetLocal(System.Reflection.Assembly.GetExecutingAssembly(), "icd.Apply");
        }
        #endregion


        #region Supported methods
        /// <summary>
        /// The shared handler for the visual, calculation, active and vector editors. Refreshing
        /// the combo redraws each item's swatch from the columns' current colours before the event
        /// is passed on.
        /// </summary>
        private void visualProps_OnApply(int status) {
            cmbColumn.Refresh();
            if (OnApply != null) {
                OnApply(status);
            }
        }
        #endregion

        /// <summary>
        /// The value must not be null and must hold at least one column, because cubeColumn[0] is
        /// read unconditionally. The old selection is kept only when the same document is assigned
        /// again. Items are added with sorting off and then sorted once when Sorted is set back to
        /// true.
        /// </summary>
        internal CubeDocument Document {
            get { return this.currentDocument; }
            set {
                CubeColumn cubeColumnSelected = cmbColumn.SelectedItem as CubeColumn;
                if (value != currentDocument) {
                    cubeColumnSelected = null;
                }
                cmbColumn.Items.Clear();
                cmbColumn.Sorted = false;
                for (int i = 0; i < value.cubeColumn.Count; i++) {
                    CubeColumn cubeColumn = value.cubeColumn[i];
                    // A column that is both Deleted and converted to a dimension is never listed,
                    // even when ShowHidden is set.
                    if (cubeColumn.Status == CubeColumn.CubeColumnStatusEnum.Deleted && (cubeColumn.Column.Type & CyraVex.DataEngine.ColumnBase.ColumnType.convertToDimension) != 0) {
                        continue;
                    }
                    // With ShowHidden set, the expression gives -1 and every column passes.
                    // Otherwise only the first hiddenCount entries of hiddenColumn are searched.
                    // Example: hiddenColumn {2, 5} with hiddenCount 2 skips the columns at index 2
                    // and 5.
                    if ( (this.ShowHidden ? -1 : System.Array.IndexOf<int>(value.hiddenColumn, i, 0, (int) value.hiddenCount)) < 0 ) {
                        cmbColumn.Items.Add(cubeColumn);
                    }
                }
                cmbColumn.Sorted = true;
                this.currentDocument = value;
                if (dynamicProps != null) {
                    dynamicProps.Document = value;
                }
                if (vectorProps != null) {
                    vectorProps.Document = value;
                }
                // The fallback is the document's first column even if it was filtered out.
                // SetColumnEditor then finds it missing from the list and switches to the first
                // listed item.
                if (cubeColumnSelected == null) {
                    cubeColumnSelected = value.cubeColumn[0];
                }
                SetColumnEditor(cubeColumnSelected);
            }
        }

        /// <summary>
        /// Only stores the mode. The visible panel changes on the next SetColumnEditor call.
        /// </summary>
        internal ModeEnum Mode {
            set {
                mode = value;
            }
        }

        /// <summary>
        /// Null detaches the column from every editor, empties the picker and returns early. Any
        /// other column shows exactly one editor for the current mode and then selects that column
        /// in the picker.
        /// </summary>
        internal void SetColumnEditor(CubeColumn column) {
            if (column == null) {
                if (cmbColumn != null) {
                    cmbColumn.Items.Clear();
                }

                if (visualProps != null) {
                    visualProps.Column = null;
                }

                if (highlightProps != null) {
                    highlightProps.Column = null;
                }

                if (calulationProps != null) {
                    calulationProps.Column = null;
                }

                if (dynamicProps != null) {
                    dynamicProps.Column = null;
                }

                if (vectorProps != null) {
                    vectorProps.Column = null;
                }
                return;
            }
            ColumnBase.ColumnType columnType = column.Column.DataType;
            // Highlighting is offered for Double and Decimal data, and for any Referencial column
            // whatever its data type.
            bool canHighlight = columnType == ColumnBase.ColumnType.type_Double || columnType == ColumnBase.ColumnType.type_Decimal;
            if (column.Status == CubeColumn.CubeColumnStatusEnum.Referencial) {
                canHighlight = true;
            }
            switch (mode) {
                case ModeEnum.Visual:
                    if (visualProps == null) {
                        visualProps = new VisualProps();
                        visualProps.SetBounds(8, 40, 1000, 266);
                        visualProps.OnApply += new ApplyPropsDelegate(visualProps_OnApply);
                        this.Controls.Add(visualProps);
                    }
                    visualProps.Column = column;
                    visualProps.Visible = true;
                    if (calulationProps != null) {
                        calulationProps.Visible = false;
                    }
                    if (highlightProps != null) {
                        highlightProps.Visible = false;
                    }
                    if (dynamicProps != null) {
                        dynamicProps.Visible = false;
                    }
                    if (vectorProps != null) {
                        vectorProps.Visible = false;
                    }
                    break;
                case ModeEnum.Highlights:
                    if (dynamicProps != null) {
                        dynamicProps.Visible = false;
                    }
                    if (visualProps != null) {
                        visualProps.Visible = false;
                    }
                    if (calulationProps != null) {
                        calulationProps.Visible = false;
                    }
                    if (vectorProps != null) {
                        vectorProps.Visible = false;
                    }
                    // A column that cannot be highlighted leaves no panel visible in Highlights
                    // mode.
                    if (canHighlight) {
                        if (highlightProps == null) {
                            highlightProps = new HighlightProps();
                            highlightProps.SetBounds(0, LABEL_HEIGHT, 1000, 266);
                            this.Controls.Add(highlightProps);
                        }
                        highlightProps.Column = column;
                        highlightProps.Visible = true;
                    } else if (highlightProps != null) {
                        highlightProps.Visible = false;
                    }
                    break;
                case ModeEnum.Calculations:
                    if (highlightProps != null) {
                        highlightProps.Visible = false;
                    }
                    if (visualProps != null) {
                        visualProps.Visible = false;
                    }
                    // Active and Deactive columns get the active editor and Vector columns the
                    // vector editor. Every other status falls to the calculation editor.
                    switch (column.Status) {
                        case CubeColumn.CubeColumnStatusEnum.Deactive: 
                        case CubeColumn.CubeColumnStatusEnum.Active:
                           if (calulationProps != null) calulationProps.Visible = false;
                           if (vectorProps != null) vectorProps.Visible = false;
                           if (dynamicProps == null) {
                                dynamicProps = new ActiveProps();
                                dynamicProps.SetBounds(0, LABEL_HEIGHT, 1000, 266);
                                dynamicProps.OnApply += new ApplyPropsDelegate(visualProps_OnApply);
                                this.Controls.Add(dynamicProps);
                                // The document is passed only when the panel is created. Later
                                // documents reach it through the Document setter.
                                dynamicProps.Document = currentDocument;
                           }
                           dynamicProps.Column = column;
                           dynamicProps.Visible = true;
                           break;
                        case CubeColumn.CubeColumnStatusEnum.Vector:
                            if (calulationProps != null) calulationProps.Visible = false;
                            if (dynamicProps != null) dynamicProps.Visible = false;
                            if (vectorProps == null) {
                                vectorProps = new VectorQuantization();
                                vectorProps.SetBounds(0, LABEL_HEIGHT, 1000, 266);
                                vectorProps.OnApply += new ApplyPropsDelegate(visualProps_OnApply);
                                this.Controls.Add(vectorProps);
                                vectorProps.Document = currentDocument;
                            }
                            vectorProps.Column = column;
                            vectorProps.Visible = true;
                            break;
                        default:
                           if (dynamicProps != null) dynamicProps.Visible = false;
                           if (vectorProps != null) vectorProps.Visible = false;
                           if (calulationProps == null) {
                                calulationProps = new CalcProps();
                                calulationProps.SetBounds(8, LABEL_HEIGHT, 1000, 266);
                                calulationProps.OnApply += new ApplyPropsDelegate(visualProps_OnApply);
                                this.Controls.Add(calulationProps);
                           }
                           calulationProps.Column = column;
                           calulationProps.Visible = true;
                           break;
                    }
                    break;
            }
            // If the column is not among the listed items, the selection stays empty. The picker
            // then falls back to its first item, which is listed, so the recursion stops after one
            // level. With an empty list nothing is selected.
            this.cmbColumn.SelectedItem = column;
            if (cmbColumn.SelectedItem == null && cmbColumn.Items.Count > 0) {
                SetColumnEditor(cmbColumn.Items[0] as CubeColumn);
            }
            Refresh();
        }

        /// <summary>
        /// The label always matches the control's width. Only the calculation panel in Calculations
        /// mode and the highlight panel stretch below the label. The other panels keep their fixed
        /// size.
        /// </summary>
        protected override void OnResize(EventArgs e) {
            lblColumn.SetBounds(0, 0, Width, 0, BoundsSpecified.Width);
            if (mode == ModeEnum.Calculations) {
                if (this.calulationProps != null) {
                    this.calulationProps.SetBounds(0, LABEL_HEIGHT, Width, Height - LABEL_HEIGHT);
                }
            }

            if (highlightProps != null) {
                highlightProps.SetBounds(0, LABEL_HEIGHT, Width, Height - LABEL_HEIGHT);
            }
        }

        /// <summary>
        /// SelectionChangeCommitted is raised only for user changes, so setting SelectedItem inside
        /// SetColumnEditor does not re-enter this handler.
        /// </summary>
        private void cmbColumn_SelectionChangeCommitted(object sender, System.EventArgs e) {
            if (cmbColumn.SelectedItem != null) {
                SetColumnEditor(cmbColumn.SelectedItem as CubeColumn);
            }
        }

        /// <summary>
        /// Each item is drawn as a white row with a 30-pixel horizontal gradient swatch from
        /// FirstColor to SecondColor. The swatch spans x+1 to x+31, and the text starts at x+33. A
        /// selected row also gets an outline and a divider at x+32, using LABEL_HEIGHT as that
        /// offset.
        /// </summary>
        private void cmbColumn_DrawItem(object sender, DrawItemEventArgs e) {
            if (e.Index >= 0) {
                CubeColumn cubeColumn = cmbColumn.Items[e.Index] as CubeColumn;
                if (cubeColumn != null) {
                    Graphics g = e.Graphics;
                    g.FillRectangle(Brushes.White, e.Bounds);
                    g.DrawString( cubeColumn.ToString(), cmbColumn.Font, Brushes.Black, e.Bounds.X + 33, e.Bounds.Y + 1);

                    // Create rectangle
                    Rectangle rect = new Rectangle(e.Bounds.X + 1, e.Bounds.Y + 1, 30, e.Bounds.Height - 3);
                    if (cubeColumn != null) {
                        // Create brush for a rectangle
                        Brush brush = new LinearGradientBrush(rect, cubeColumn.FirstColor, cubeColumn.SecondColor, LinearGradientMode.Horizontal);
                        g.FillRectangle(brush, rect);

                        // Cleanup
                        brush.Dispose();
                        g.DrawRectangle(Pens.Black, rect);

                        if ((e.State & DrawItemState.Selected) == DrawItemState.Selected) {
                            g.DrawRectangle(Pens.Black, e.Bounds.Left, e.Bounds.Top, e.Bounds.Width - 1, e.Bounds.Height - 1);
                            g.DrawLine(Pens.Black, e.Bounds.Left + LABEL_HEIGHT, e.Bounds.Top, e.Bounds.Left + LABEL_HEIGHT, e.Bounds.Bottom);
                        }
                    }
                }
            }
        }
    }
}
