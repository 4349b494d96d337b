using System;
using System.Collections.Generic;

namespace DecisionEngine
{
    /// <summary>
    /// Provides infrastructure and basic mechanisms for local grid computation. 
    /// </summary>
    public class ComputationalNodeBase
    {

        protected DateTime startTime;
        /// <summary>
        /// Wrapper for diagnostics. Allows multiple others links.
        /// </summary>
        public DiagItem Diagnostics;

        /// <summary>
        /// Tool for inserting diagnostics.
        /// </summary>
        /// <param name="type">Category Critical, Error, Warning or Info.</param>
        /// <param name="source">Component name</param>
        /// <param name="message">Self explanatory text.</param>
        public void AddDiagItem(DiagItem.DiagType type, string source, string message)
        {
            // The root and its list are created lazily, so Diagnostics stays null until the first
            // item is added.
            if (Diagnostics == null)
                Diagnostics = new DiagItem();
            if (Diagnostics.Items == null)
                Diagnostics.Items = new List<DiagItem>();
            Diagnostics.Items.Add(new DiagItem { Type = type, Source = source, Message = message });
        }

        public void AddDiagItem(DiagItem item)
        {
            // Null items are ignored rather than added to the list.
            if(item == null)
                return;
            if (Diagnostics == null)
                Diagnostics = new DiagItem();
            if (Diagnostics.Items == null)
                Diagnostics.Items = new List<DiagItem>();
            Diagnostics.Items.Add(item);
        }

        public void AddDiagItems(ComputationalNodeBase unit)
        {
            // The other node's whole Diagnostics root is nested as one child item, not merged item
            // by item; nothing is added when it is null.
            if(unit != null)
                AddDiagItem(unit.Diagnostics);
        }
    }
}
