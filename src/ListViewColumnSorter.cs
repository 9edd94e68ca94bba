using System;
using System.Collections;
using System.Windows.Forms;

namespace RdClient
{
    /// <summary>
    /// Compares two list view items by the text of one column, in the given order; the first
    /// column by the time in the items' Tag where they hold one.
    /// </summary>
    internal sealed class ListViewColumnSorter : IComparer
    {
        internal int SortColumn { get; set; }

        internal SortOrder Order { get; set; } = SortOrder.None;

        public int Compare(object x, object y)
        {
            ListViewItem itemX = (ListViewItem)x;
            ListViewItem itemY = (ListViewItem)y;
            string textX = this.SortColumn < itemX.SubItems.Count ? itemX.SubItems[this.SortColumn].Text : string.Empty;
            string textY = this.SortColumn < itemY.SubItems.Count ? itemY.SubItems[this.SortColumn].Text : string.Empty;
            int result = this.SortColumn == 0 && itemX.Tag is DateTime timeX && itemY.Tag is DateTime timeY
                ? timeX.CompareTo(timeY)
                : string.Compare(textX, textY, StringComparison.CurrentCultureIgnoreCase);

            if (this.Order == SortOrder.Descending) return -result;
            return this.Order == SortOrder.Ascending ? result : 0;
        }
    }
}
