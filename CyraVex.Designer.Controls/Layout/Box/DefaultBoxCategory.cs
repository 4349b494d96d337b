/*
 * Holds one box category's state: its items, display name, tooltip and opened flag, as plain
 * read-write properties with no validation.
 */
using System;
using System.Collections.Generic;
using CyraVex.Designer.Controls.Lang;

namespace CyraVex.Designer.Controls.Layout.Box {
    public class DefaultBoxCategory : IBoxCategory {
        /// <summary>
        /// Starts as an empty list, but the setter stores whatever is passed, null included.
        /// </summary>
        private List<IBoxItem> items = new List<IBoxItem>();
        public List<IBoxItem> Items {
            get { return items; }
            set { items = value;}
        }
        private IString name;
        public IString Name {
            get { return name; }
            set { name = value; }
        }
        /// <summary>
        /// Categories start closed.
        /// </summary>
        private Boolean opened = false;
        public Boolean Opened {
            get { return opened; }
            set { opened = value; }
        }
        private IString toolTip;
        public IString ToolTip {
            get { return toolTip; }
            set { toolTip = value; }
        }
    }
}
