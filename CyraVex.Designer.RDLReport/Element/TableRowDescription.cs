/*
 * Describes one table row by its row type and one or two row indexes.
 */
using System;

using CyraVex.Document.Template.RDLReport;
using CyraVex.Resources;

namespace CyraVex.Designer.RDLReport.Element
{
    //-----------------------------------------------------------------------
    // Class TableRowDescription
    //-----------------------------------------------------------------------

    public class TableRowDescription
    {
        public TableRowTypeEnum Type;
        /// <summary>
        /// Index of the row; with RowIndex2 this can give a second index for the same type.
        /// </summary>
        public int RowIndex1;
        public int RowIndex2;

        public TableRowDescription(TableRowTypeEnum type, int rowIndex1, int rowIndex2)
        {
            Type = type;
            RowIndex1 = rowIndex1;
            RowIndex2 = rowIndex2;
        }

        /// <summary>
        /// Use this overload when only one index applies; RowIndex2 is then set to 0.
        /// </summary>
        public TableRowDescription(TableRowTypeEnum type, int rowIndex1)
        {
            Type = type;
            RowIndex1 = rowIndex1;
            RowIndex2 = 0;
        }

    }
}
