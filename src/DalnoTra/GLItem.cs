/*
 * Holds the data model of an SLList: its columns, its rows and the cells of each row, kept in two
 * collections that the list owns. Each GLColumn and GLItem keeps a back link to the list, and each
 * GLSubItem reaches the list through its row. The collections set these links on insert and clear
 * them on clear, and for rows also on remove. Setters use the link to ask the list to repaint or
 * to report a change. The collections also keep every row with at least one cell per column:
 * inserting a row or a column pads rows with empty subitems, and subitems are never removed.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Drawing;

namespace DalnoTra
{
    /// <summary>One column of an SLList.</summary>
    public class GLColumn
    {
        public enum T_SORT_COMPARE_KIND { STRING = 0 }

        private string mText;
        private int mWidth = 100;
        private bool mCheckBoxes;
        /// <summary>
        /// Set by GLColumnCollection on insert and reset to null on clear; while it is null,
        /// changes to the column repaint nothing.
        /// </summary>
        internal SLList mList;

        public GLColumn(string text)
        {
            mText = text;
        }

        public string Text
        {
            get { return mText; }
            set { mText = value; if (mList != null) mList.Repaint(); }
        }

        /// <summary>
        /// Negative values become 0, so the column lefts summed by SLList never go backwards; a
        /// header drag in SLList keeps the width at 10 or more.
        /// </summary>
        public int Width
        {
            get { return mWidth; }
            set { mWidth = Math.Max(0, value); if (mList != null) mList.Repaint(); }
        }

        /// <summary>Draws a check box in each row's cell of this column; clicking it toggles Checked.</summary>
        public bool CheckBoxes
        {
            get { return mCheckBoxes; }
            set { mCheckBoxes = value; if (mList != null) mList.Repaint(); }
        }

        public T_SORT_COMPARE_KIND SortCompareKind { get; set; }
    }

    /// <summary>One cell of a row.</summary>
    public class GLSubItem
    {
        /// <summary>
        /// Starts empty, and the Text setter turns null into empty, so painting and sorting never
        /// see a null text.
        /// </summary>
        private string mText = "";
        private bool mChecked;
        private Color mBackColor = Color.Empty;
        /// <summary>
        /// Set by GLItem.EnsureSubItems, the only place in this code that makes subitems; through
        /// it a change reaches the owning list.
        /// </summary>
        internal GLItem mItem;

        /// <summary>Raised when Checked changes.</summary>
        public event ChangedEventHandler ChangedEvent;

        public string Text
        {
            get { return mText; }
            set { mText = value ?? ""; if (mItem != null && mItem.mList != null) mItem.mList.Repaint(); }
        }

        /// <summary>Color.Empty leaves the row's own background.</summary>
        public Color BackColor
        {
            get { return mBackColor; }
            set { mBackColor = value; if (mItem != null && mItem.mList != null) mItem.mList.Repaint(); }
        }

        public bool Checked
        {
            get { return mChecked; }
            set
            {
                // The early return means each event below marks a real flip, not a repeated
                // assignment of the same value.
                if (mChecked == value)
                {
                    return;
                }
                mChecked = value;
                // Subscribers of the subitem hear the change first; then the owning list raises
                // its ItemChangedEvent and repaints. The list step is skipped while the row is in
                // no list.
                ChangedEvent?.Invoke(this, new ChangedEventArgs(ChangedTypes.SubItemChanged, mItem));
                if (mItem != null && mItem.mList != null)
                {
                    mItem.mList.OnItemChanged(mItem, ChangedTypes.SubItemChanged);
                }
            }
        }
    }

    /// <summary>One row of an SLList. It starts with one subitem and gets one per column when added.</summary>
    public class GLItem
    {
        private readonly List<GLSubItem> mSubItems = new List<GLSubItem>();
        /// <summary>
        /// A read-only view over mSubItems, so callers can change cells but cannot add or remove
        /// them; the count grows only through EnsureSubItems.
        /// </summary>
        private readonly ReadOnlyCollection<GLSubItem> mSubItemsView;
        private bool mSelected;
        internal SLList mList;

        public GLItem()
        {
            mSubItemsView = mSubItems.AsReadOnly();
            // Every row starts with one subitem, so Text always has a cell to read and write, even
            // before the row joins a list.
            EnsureSubItems(1);
        }

        public object Tag { get; set; }

        public ReadOnlyCollection<GLSubItem> SubItems { get { return mSubItemsView; } }

        /// <summary>The text of the first subitem.</summary>
        public string Text
        {
            get { return mSubItems[0].Text; }
            set { mSubItems[0].Text = value; }
        }

        /// <summary>When the list does not allow multiselect, selecting this item deselects the others.</summary>
        public bool Selected
        {
            get { return mSelected; }
            set
            {
                // This early return also ends the chain when SLList deselects the other rows:
                // setting false on a row that is already unselected reports nothing.
                if (mSelected == value)
                {
                    return;
                }
                mSelected = value;
                if (mList != null)
                {
                    mList.OnItemSelectionChanged(this);
                }
            }
        }

        /// <summary>
        /// Only adds, never removes. A row with 1 subitem inserted into a list with 3 columns ends
        /// with 3; a row with 5 keeps 5 even if the list has fewer columns.
        /// </summary>
        internal void EnsureSubItems(int count)
        {
            while (mSubItems.Count < count)
            {
                mSubItems.Add(new GLSubItem { mItem = this });
            }
        }
    }

    #region Collections

    public class GLItemCollection : Collection<GLItem>
    {
        private readonly SLList mList;

        internal GLItemCollection(SLList list)
        {
            mList = list;
        }

        protected override void InsertItem(int index, GLItem item)
        {
            // The row is linked and padded to the current column count before it enters the list,
            // so painting and hit testing find a subitem for every column.
            item.mList = mList;
            item.EnsureSubItems(mList.Columns.Count);
            base.InsertItem(index, item);
            mList.OnListChanged();
        }

        protected override void RemoveItem(int index)
        {
            this[index].mList = null;
            base.RemoveItem(index);
            mList.OnListChanged();
        }

        protected override void ClearItems()
        {
            // Links are cleared before the base clear, because the rows can no longer be
            // enumerated from this collection afterwards.
            foreach (GLItem item in this)
            {
                item.mList = null;
            }
            base.ClearItems();
            mList.OnListChanged();
        }

        /// <summary>Puts the same items in a new order, as sorting does.</summary>
        internal void Reorder(List<GLItem> ordered)
        {
            // Works on the protected inner Items list, bypassing InsertItem and ClearItems. The
            // rows therefore keep their list link and subitems, and OnListChanged runs once for
            // the whole reorder rather than once per row.
            Items.Clear();
            foreach (GLItem item in ordered)
            {
                Items.Add(item);
            }
            mList.OnListChanged();
        }
    }

    public class GLColumnCollection : Collection<GLColumn>
    {
        private readonly SLList mList;

        internal GLColumnCollection(SLList list)
        {
            mList = list;
        }

        protected override void InsertItem(int index, GLColumn column)
        {
            column.mList = mList;
            base.InsertItem(index, column);
            foreach (GLItem item in mList.Items)
            {
                // Count already includes the new column, so each row gains one empty subitem for
                // it; going from 2 columns to 3 gives every row a third cell.
                item.EnsureSubItems(Count);
            }
            mList.OnListChanged();
        }

        protected override void ClearItems()
        {
            foreach (GLColumn column in this)
            {
                column.mList = null;
            }
            base.ClearItems();
            mList.OnListChanged();
        }
    }

    #endregion
}
