/*
 * Sorts ListView rows by up to two columns and keeps separate sort state for every view registered
 * with it. A form registers each view, and optionally a value type per column. Each header click
 * then goes through ColumnClick, which finds that view's state, updates its primary and secondary
 * keys, stores the state in hotLV, attaches this object as the view's sorter and calls Sort. The
 * ListView then calls Compare, which reads only hotLV, so comparisons follow the view clicked
 * last. Cell texts are compared as strings, dates, whole numbers or currency amounts, with the
 * sign reversed for descending order.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Windows.Forms;

namespace ColumnSorter
{
    /// <summary>
    /// One instance can serve several views, because the per-view state lives in listViews and not
    /// in the sorter's own fields.
    /// </summary>
    public class ListViewColumnSorter : IComparer
    {
        /// <summary>
        /// Searched linearly by view reference and the first match wins, so if the same view is
        /// registered twice the second entry is never used.
        /// </summary>
        private List<LVSortData> listViews = new List<LVSortData>();

        /// <summary>
        /// One sort key: a column index, a direction and how that column's cell text is read. New
        /// keys start on column 0, ascending, compared as text.
        /// </summary>
        class LVColumnSortData
        {
            public int Column;                  // The column number to sort
            public SortOrder SortOrder;         // The order to sort (ascending or descending)
            public LVSortType SortType;             // The way to sort

            public LVColumnSortData()
            {
                Column = 0;
                SortOrder = SortOrder.Ascending;
                SortType = LVSortType.String;
            }
        }

        class LVSortData
        {
            public ListView lv;
            /// <summary>
            /// Primary key. Minor only decides between rows whose primary cells compare equal.
            /// </summary>
            public LVColumnSortData Major = new LVColumnSortData();
            public LVColumnSortData Minor = new LVColumnSortData();
            /// <summary>
            /// Value type per column index. A column missing from this list sorts as a string when
            /// it becomes the primary key.
            /// </summary>
            public SortedList<int, LVSortType> columnSortTypes = new SortedList<int, LVSortType>();
            public LVSortData(ListView l)
            {
                lv = l;
            }
        }

        public enum LVSortType
        {
            String,
            Date,
            Currency,
            Number
        }

        /// <summary>
        /// Adds a new entry on every call without checking for duplicates.
        /// </summary>
        internal void RegisterListView(ListView lv)
        {
            listViews.Add(new LVSortData(lv));
        }

        /// <summary>
        /// Returns a registered view to its starting keys and forgets all its column types; an
        /// unregistered view is ignored. After this, a click on column 0 reverses it instead of
        /// shifting the keys.
        /// </summary>
        internal void ClearListViewColumnData(ListView lv)
        {
            for (int i = 0; i < listViews.Count; i++)
            {
                if (listViews[i].lv == lv)
                {
                    listViews[i].columnSortTypes.Clear();
                    listViews[i].Major.Column = 0;
                    listViews[i].Major.SortOrder = SortOrder.Ascending;
                    listViews[i].Major.SortType = LVSortType.String;
                    listViews[i].Minor.Column = 0;
                    listViews[i].Minor.SortOrder = SortOrder.Ascending;
                    listViews[i].Minor.SortType = LVSortType.String;
                    break;
                }
            }
        }

        /// <summary>
        /// Records or overwrites the type used whenever column col becomes a sort key; an
        /// unregistered view is ignored.
        /// </summary>
        internal void RegisterListViewColumnData(ListView lv, int col, LVSortType type)
        {
            for (int i = 0; i < listViews.Count; i++)
            {
                if (listViews[i].lv == lv)
                {
                    listViews[i].columnSortTypes[col] = type;
                    // A sort key already on this column (both start on column 0) takes its type now.
                    if (listViews[i].Major.Column == col) listViews[i].Major.SortType = type;
                    if (listViews[i].Minor.Column == col) listViews[i].Minor.SortType = type;
                    break;
                }
            }
        }

        /// <summary>
        /// State of the view last passed to ColumnClick, or null if that view was not registered.
        /// Compare reads only this field.
        /// </summary>
        LVSortData hotLV;

        internal void ColumnClick(ListView myListView, int column)
        {
            hotLV = null;
            for (int i = 0; i < listViews.Count; i++)
            {
                if (listViews[i].lv == myListView)
                {
                    hotLV = listViews[i];
                    break;
                }
            }
            if (hotLV != null)
            {
                // Determine what kind of sorting we will do
                if (column == hotLV.Major.Column)
                {                   // Reverse the current sort direction for this column
                    // A repeat click on the primary column only flips its direction and leaves the
                    // secondary key untouched.
                    if (hotLV.Major.SortOrder == SortOrder.Ascending)
                    {
                        hotLV.Major.SortOrder = SortOrder.Descending;
                    }
                    else
                    {
                        hotLV.Major.SortOrder = SortOrder.Ascending;
                    }
                }
                else
                {                                                   // Set to sort by a new column
                    // Example: with primary column 0 descending, a click on column 3 makes column
                    // 0 descending the secondary key and column 3 ascending the primary key; the
                    // old secondary key is dropped.
                    hotLV.Minor.Column = hotLV.Major.Column;
                    hotLV.Minor.SortOrder = hotLV.Major.SortOrder;
                    hotLV.Minor.SortType = hotLV.Major.SortType;
                    hotLV.Major.Column = column;
                    hotLV.Major.SortOrder = SortOrder.Ascending;
                    // The type comes from RegisterListViewColumnData if the column was registered
                    // there; otherwise the column is compared as a string.
                    if (hotLV.columnSortTypes.ContainsKey(column))
                    {
                        hotLV.Major.SortType = hotLV.columnSortTypes[column];
                    }
                    else
                    {
                        hotLV.Major.SortType = LVSortType.String;
                    }
                }
            }
            // Sort runs even when the view is unregistered. It then uses an all-equal comparison.
            // Until the first click no sorter is attached: Mono sorts on every insert with an
            // unstable sort, which would shuffle rows that compare equal.
            myListView.ListViewItemSorter = this;
            myListView.Sort();
        }

        /// <summary>
        /// Case-insensitive and culture-aware for strings. For the parsed dates and numbers it uses
        /// their normal ordering.
        /// </summary>
        private CaseInsensitiveComparer ObjectCompare = new CaseInsensitiveComparer();

        // This is the sorting comparison function that is called automatically
        public int Compare(object xx, object yy)
        {
            ListViewItem x = (ListViewItem)xx;
            ListViewItem y = (ListViewItem)yy;

            // With no registered state every pair is equal, so rows end in whatever order the sort
            // leaves them.
            if (hotLV != null)
            {
                // A row that lacks the primary column ties with every row, and the secondary key
                // is never consulted for it. Example: with primary column 4, a row with three
                // subitems returns 0 against every other row.
                if (x.SubItems.Count <= hotLV.Major.Column
                    || y.SubItems.Count <= hotLV.Major.Column)
                {
                    return 0;
                }
                int rval = Compare(x.SubItems[hotLV.Major.Column].Text, y.SubItems[hotLV.Major.Column].Text, hotLV.Major.SortOrder, hotLV.Major.SortType);
                if (rval != 0)
                {
                    return rval;
                }
                else
                {
                    // The secondary key is reached only when the primary cells tie; a missing
                    // secondary cell again gives a tie.
                    if (x.SubItems.Count <= hotLV.Minor.Column
                        || y.SubItems.Count <= hotLV.Minor.Column)
                    {
                        return 0;
                    }
                    return Compare(x.SubItems[hotLV.Minor.Column].Text, y.SubItems[hotLV.Minor.Column].Text, hotLV.Minor.SortOrder, hotLV.Minor.SortType);
                }
            }
            else
            {
                return 0;
            }
        }

        /// <summary>
        /// Maps the sort type to a comparison of the two texts and multiplies the sign by +1 or -1,
        /// so Descending reverses every case.
        /// </summary>
        private int Compare(string x, string y, SortOrder sortOrder, LVSortType sortType)
        {
            int compareResult = 0;
            int direction = (sortOrder == SortOrder.Ascending) ? +1 : -1;
            int a, b;
            double dx, dy;
            switch (sortType)
            {
                case LVSortType.String:
                    compareResult = this.ObjectCompare.Compare(x, y);
                    break;

                case LVSortType.Date:
                    // Both texts are parsed by Convert.ToDateTime under the current culture. A
                    // text it can't parse makes the exception escape from the sort.
                    compareResult = this.ObjectCompare.Compare(Convert.ToDateTime(x), Convert.ToDateTime(y));
                    break;

                case LVSortType.Number:
                    // An empty text, or one that Convert.ToInt32 rejects (a decimal point,
                    // letters, a value outside the Int32 range), counts as 0. Example: "12"
                    // against "x" compares 12 with 0 and gives 1 when ascending and -1 when
                    // descending.
                    a = 0;
                    b = 0;
                    try
                    {
                        if (x != "")
                        {
                            a = Convert.ToInt32(x);
                        }
                    }
                    catch { }
                    try
                    {
                        if (y != "")
                        {
                            b = Convert.ToInt32(y);
                        }
                    }
                    catch { }
                    compareResult = this.ObjectCompare.Compare(a, b);
                    break;

                case LVSortType.Currency:
                    // Accepts the current culture's currency symbol, digit grouping and
                    // parenthesised negatives. Unlike the Number case, an empty or unparsable text
                    // throws here instead of counting as 0.
                    dx = double.Parse(x, System.Globalization.NumberStyles.Currency);
                    dy = double.Parse(y, System.Globalization.NumberStyles.Currency);
                    compareResult = this.ObjectCompare.Compare(dx, dy);
                    break;

                default:
                    break;
            }

            return direction * compareResult;
        }
    }
}
