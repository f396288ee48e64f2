/*
 * Compares two ListView rows for a view sorted by one column. For columns 1 and 2, rows whose Tag
 * holds a WebDavFile compare their size or date values; any other pair compares the column's
 * subitem text ignoring case. Descending order negates the result.
 */
using System;
using System.Collections;
using System.Windows.Forms;

namespace BraviVel
{
    /// <summary>
    /// Sorts the folder view by one column. Size and Date compare the WebDavFile values; the ".."
    /// row stays first in either order.
    /// </summary>
    public class ListViewItemComparer : IComparer
    {
        private int column;
        private SortOrder order;

        public ListViewItemComparer(int column, SortOrder order)
        {
            this.column = column;
            this.order = order;
        }

        public int Compare(object x, object y)
        {
            ListViewItem a = (ListViewItem)x;
            ListViewItem b = (ListViewItem)y;
            if (a.Text == ".." || b.Text == "..")
            {
                // Handles any pair that includes a ".." row: if a is ".." and b is not, 0 - 1 = -1
                // sorts a first, and if both are "..", the result is 0. Returning before the order
                // check keeps ".." on top when descending.
                return (b.Text == ".." ? 1 : 0) - (a.Text == ".." ? 1 : 0);
            }

            WebDavFile fa = a.Tag as WebDavFile;
            WebDavFile fb = b.Tag as WebDavFile;
            int result;
            if (this.column == 1 && fa != null && fb != null)
            {
                result = fa.Size.CompareTo(fb.Size);
            }
            else if (this.column == 2 && fa != null && fb != null)
            {
                result = fa.LastWriteTime.CompareTo(fb.LastWriteTime);
            }
            else
            {
                result = String.Compare(a.SubItems[this.column].Text, b.SubItems[this.column].Text, StringComparison.CurrentCultureIgnoreCase);
            }

            return this.order == SortOrder.Descending ? -result : result;
        }
    }
}
