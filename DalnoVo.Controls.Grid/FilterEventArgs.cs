/*
 * Holds a single FilterType value, set once by the constructor and exposed only through a
 * read-only property.
 */
using System;

namespace DalnoVo.Controls.Grid
{
    public class FilterEventArgs
    {
        /// <summary>
        /// Assigned only in the constructor.
        /// </summary>
        private FilterType type;

        /// <summary>
        /// tipo de filtrado
        /// </summary>
        public FilterType Type
        {
            get { return this.type; }
        }

        public FilterEventArgs(FilterType type)
        {
            this.type = type;
        }
    }
}
