/*
 * Lists where a dimension is referenced. Update searches the fields of every measure space,
 * including nested fields at any depth, for those whose ConvertToDimension equals dimensionId. It
 * adds one ReferenceViewRow per match, stacked ROW_SIZE pixels apart. Measures and Fields are
 * parallel lists, where entry i of one pairs with entry i of the other. ReferenceCout reports the
 * match count from the last Update and is 0 before the first one.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using DalnoVo.Controls;
using CyraVex.Document.Template.ExternalDataSpace;

namespace CyraVex.Designer.ExternalDataSpace
{
    class ReferenceViewer : Control
    {
        /// <summary>
        /// Row pitch; each row is drawn 2 pixels shorter, leaving a gap between rows.
        /// </summary>
        private const int ROW_SIZE = 41;

        private int dimensionId;
        private CyraVex.Document.Template.ExternalDataSpace.ExternalDataSpace dataSpace;
        private List<ExternalMeasureSpace> Measures;
        private List<ExternalField> Fields;

        internal ReferenceViewer(CyraVex.Document.Template.ExternalDataSpace.ExternalDataSpace dataSpace, int dimensionId)
        {
            this.TabStop = false;
            this.dimensionId = dimensionId;
            this.dataSpace = dataSpace;
            this.Measures = new List<ExternalMeasureSpace>();
            this.Fields = new List<ExternalField>();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                this.dataSpace = null;
                if (this.Measures != null)
                {
                    this.Measures.Clear();
                    this.Measures = null;
                }
                if (this.Fields != null)
                {
                    this.Fields.Clear();
                    this.Fields = null;
                }
            }
            base.Dispose(disposing);
        }

        private void FindDimensionReference(ExternalMeasureSpace measure, ExternalFieldCollection fields)
        {
            if (fields != null)
            {
                foreach (ExternalField f in fields)
                {
                    // Recursion into child fields continues even after a match, so one space can
                    // be added several times, once per matching field.
                    if (f.ConvertToDimension == this.dimensionId)
                    {
                        Measures.Add(measure); 
                        this.Fields.Add(f);
                    }
                    this.FindDimensionReference(measure, f.Fields);
                }
            }
        }

        internal void Update()
        {
            Fields.Clear();
            Measures.Clear();

            foreach (ExternalMeasureSpace m in dataSpace.Spaces)
            {
                this.FindDimensionReference(m, m.Fields);
            }

            // Example: three matches give a height of 123, with rows at y 0, 41 and 82.
            this.Height = Measures.Count * ROW_SIZE;
            // The previous rows are removed before the new ones are added; each new row takes its
            // width from the current Width.
            for (int i = this.Controls.Count - 1; i >= 0; i--)
                this.Controls.RemoveAt(i);
            for (int i = 0; i < Measures.Count; i++)
            {
                ReferenceViewRow ctrl = new ReferenceViewRow(Measures[i], Fields[i]);
                ctrl.SetBounds(0, i * ROW_SIZE, this.Width, ROW_SIZE - 2);
                this.Controls.Add(ctrl);
            }
        }

        internal Int32 ReferenceCout
        {
            get { return this.Measures.Count; }
        }
    }
}
