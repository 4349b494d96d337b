/*
 * Orders ColumnObject instances for sorting: higher GroupIndex first, then lower Level first
 * within a group, then by ColumnText.
 */
using System;
using System.Collections.Generic;
using System.Collections;

namespace CyraVex.Designer.RDLReport
{
    /// <summary>
    /// Summary description for ColumnObjectComparer.
    /// </summary>
    public class ColumnObjectComparer : IComparer<Object>
    {
        /// <summary>
        /// 比较两个层数
        /// </summary>
        /// <param name="x">第一个比较的对象必须是ColumnObject</param>
        /// <param name="y">第二个比较的对象必须是ColumnObject</param>
        public int Compare(Object x, Object y)
        {
            ColumnObject tempX = x as ColumnObject;
            ColumnObject tempY = y as ColumnObject;
            // If either argument is null or not a ColumnObject, the pair counts as equal instead
            // of throwing.
            if ((tempX == null) || (tempY == null))
            {
                return 0;
            }
            if(tempX.GroupIndex== tempY.GroupIndex)
            {
                if (tempX.Level > tempY.Level)
                {
                    return 1;
                }
                else if (tempX.Level < tempY.Level)
                {
                    return -1;
                }
                else
                {
                    // Culture-sensitive string comparison; a null ColumnText on x throws, while a
                    // null on y makes x sort after it.
                    return tempX.ColumnText.CompareTo(tempY.ColumnText);
                }

            }
            else if (tempX.GroupIndex <  tempY.GroupIndex)
            {
                // Groups sort descending: x in group 1 against y in group 2 returns 1, so group 2
                // comes before group 1.
                return 1;
            }
            else
            {
                return -1;
            }
        }

        public ColumnObjectComparer()
        {
        }

    }
}
