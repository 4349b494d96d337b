using System;
using System.Collections.Generic;
using CyraVex.DataEngine;

namespace CyraVex.Controls.Cube
{
    /// <summary>
    /// One step of the cube's navigation history: the filter state of the dimensions, measure
    /// rows or condition filters it was given, taken when they are added. CreateRedo puts the
    /// saved state back and returns a step holding the state it replaced.
    /// </summary>
    internal class CubeNavigatorItem : IDisposable
    {
        readonly CubeNavigatorItemEnum type;
        List<object> spaces = new List<object>();
        List<object> states = new List<object>();

        public CubeNavigatorItem(CubeNavigatorItemEnum type)
        {
            this.type = type;
        }

        /// <summary>
        /// Records a DimensionSpace (its disabled rows), a MeasureSpace (its row filter) or a
        /// ColumnBase (the condition filters of its measure space).
        /// </summary>
        public void Add(object space)
        {
            spaces.Add(space);
            states.Add(Capture(space));
        }

        public CubeNavigatorItem CreateRedo()
        {
            CubeNavigatorItem redo = new CubeNavigatorItem(type);
            for (int i = 0; i < spaces.Count; i++)
            {
                redo.Add(spaces[i]);
                Restore(spaces[i], states[i]);
            }
            return redo;
        }

        /// <summary>The text of the step's kind, which the undo and redo entries show.</summary>
        public override string ToString()
        {
            return CyraVex.Resources.Text.GetLocal(System.Reflection.Assembly.GetExecutingAssembly(), type.ToString());
        }

        public void Dispose()
        {
            spaces.Clear();
            states.Clear();
        }

        static object Capture(object space)
        {
            DimensionSpace dimension = space as DimensionSpace;
            if (dimension != null)
                return dimension.Rights == null ? null : (byte[])dimension.Rights.Clone();
            MeasureSpace measure = space as MeasureSpace;
            if (measure != null)
                return measure.RowFilter == null ? null : (byte[])measure.RowFilter.Clone();
            ColumnBase column = space as ColumnBase;
            if (column != null && column.Space is MeasureSpace)
                return Copy(((MeasureSpace)column.Space).ExternalFilter);
            return null;
        }

        static void Restore(object space, object state)
        {
            DimensionSpace dimension = space as DimensionSpace;
            if (dimension != null)
            {
                if (state != null && dimension.Rights != null)
                    Array.Copy((byte[])state, dimension.Rights, Math.Min(((byte[])state).Length, dimension.Rights.Length));
                return;
            }
            MeasureSpace measure = space as MeasureSpace;
            if (measure != null)
            {
                measure.RowFilter = (byte[])state;
                return;
            }
            ColumnBase column = space as ColumnBase;
            if (column != null && column.Space is MeasureSpace)
                ((MeasureSpace)column.Space).ExternalFilter = (ExternalFilterClass)state;
        }

        static ExternalFilterClass Copy(ExternalFilterClass filter)
        {
            if (filter == null)
                return null;
            ExternalFilterClass copy = new ExternalFilterClass();
            copy.LogicalOperator = filter.LogicalOperator;
            copy.ColumnName = filter.ColumnName;
            copy.Operator = filter.Operator;
            copy.Arguments = filter.Arguments;
            copy.NextPredicate = Copy(filter.NextPredicate);
            copy.InnerPredicate = Copy(filter.InnerPredicate);
            return copy;
        }
    }
}
