/*
 * Compares two ListView rows by one column's text, for use as a ListView sorter. Both cells are
 * compared as dates when they parse, and as text otherwise. The result is negated for descending
 * order.
 */
using System;
using System.Collections;
using System.Windows.Forms;

namespace TalvoZo
{
    class ListViewItemComparer : IComparer
    {
        private int col;
        private SortOrder sortorder;
        /// <summary>
        /// Uses column 0 and leaves the order at its default, SortOrder.None, so rows sort
        /// ascending.
        /// </summary>
        public ListViewItemComparer()
        {
            col = 0;
        }

        public ListViewItemComparer(int column, SortOrder order)
        {
            col = column;
            sortorder = order;
        }
        public int Compare(object x, object y)
        {
            int returnVal = -1;
            try
            {
                DateTime d1 = DateTime.Parse(((ListViewItem)x).SubItems[col].Text);
                DateTime d2 = DateTime.Parse(((ListViewItem)y).SubItems[col].Text);
                returnVal = DateTime.Compare(d1, d2);
            }
            catch
            {
                // This runs when either cell fails to parse as a date. The culture-sensitive text
                // comparison puts "10" before "9".
                returnVal = String.Compare(((ListViewItem)x).SubItems[col].Text, ((ListViewItem)y).SubItems[col].Text);
            }
            // Only Descending reverses the result; None and Ascending keep it.
            if (sortorder == SortOrder.Descending)
            {
                returnVal *= -1;
            }

            return returnVal;
        }
    }
}
