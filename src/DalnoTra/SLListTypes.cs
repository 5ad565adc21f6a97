/*
 * Declares the option enums, handler delegates and event argument types that SLList raises and
 * SimpleDataListView consumes. ChangedEventArgs pairs a change kind with the affected GLItem, and
 * ClickEventArgs carries a row index; both are read-only after construction.
 */
using System;

namespace DalnoTra
{
    #region Enums

    /// <summary>How the header is drawn: SuperFlat fills it with SLList.SuperFlatHeaderColor.</summary>
    public enum GLControlStyles { ComCtl32 = 0, SuperFlat = 1 }

    public enum GLGridLines { None = 0, gridBoth = 1 }

    public enum GLGridLineStyles { None = 0, gridSolid = 1 }

    public enum GLGridTypes { None = 0, gridOnExists = 1 }

    /// <summary>Any value but None lets a header click sort the rows.</summary>
    public enum SortTypes { None = 0, QuickSort = 1 }

    /// <summary>
    /// SimpleDataListView forwards only Selected changes to ObjectSelectionChanged, but
    /// SubItemChanged still makes it recount the selection.
    /// </summary>
    public enum ChangedTypes { Selected = 0, SubItemChanged = 1 }

    #endregion

    #region Delegates and event arguments

    public delegate void ChangedEventHandler(object source, ChangedEventArgs e);

    public delegate void ClickedEventHandler(object source, ClickEventArgs e);

    public class ChangedEventArgs : EventArgs
    {
        private readonly ChangedTypes mChangedType;
        /// <summary>
        /// Not checked for null; SimpleDataListView then skips ObjectSelectionChanged but still
        /// recounts the selection.
        /// </summary>
        private readonly GLItem mItem;

        public ChangedEventArgs(ChangedTypes ChangedType, GLItem Item)
        {
            mChangedType = ChangedType;
            mItem = Item;
        }

        public ChangedTypes ChangedType { get { return mChangedType; } }
        public GLItem Item { get { return mItem; } }
    }

    public class ClickEventArgs : EventArgs
    {
        private readonly int mItemIndex;

        /// <summary>ItemIndex is -1 when the click hit no row.</summary>
        public ClickEventArgs(int ItemIndex)
        {
            mItemIndex = ItemIndex;
        }

        /// <summary>
        /// SimpleDataListView indexes Items with any value other than -1.
        /// </summary>
        public int ItemIndex { get { return mItemIndex; } }
    }

    #endregion
}
