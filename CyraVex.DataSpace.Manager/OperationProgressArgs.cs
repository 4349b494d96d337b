/*
 * Wraps the engine's ProgressArgs as event arguments and reads each property through to the
 * wrapped object. Setting Cancel writes into that ProgressArgs rather than into this wrapper.
 */
using System;
using System.Collections.Generic;
using CyraVex.Types.Time;
using CyraVex.DataEngine;

namespace CyraVex.DataSpace.Manager
{
    public class OperationProgressArgs : EventArgs
    {
        private ProgressArgs args;

        public List<ColumnBase> CurrentColumnList { get { return args.CurrentColumnList; } }
        public DatePoint CurrentDate { get { return args.CurrentDate; } }
        public ColumnSpace CurrentSpace { get { return args.CurrentSpace; } }
        public ProgressEstimator Estimator { get { return args.Estimator; } }
        /// <summary>
        /// Cancels the operation
        /// </summary>
        public bool Cancel { get { return args.Cancel; } set { args.Cancel = value; } }

        internal OperationProgressArgs(ProgressArgs args)
        {
            this.args = args;
        }
    }
}
