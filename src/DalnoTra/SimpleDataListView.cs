/*
 * Wraps a single SLList docked to fill the control and exposes a simpler API: columns and rows are
 * given as string arrays, each row carries an object tag, and rows can be selected by index or by
 * tag. The inner list's SelectedIndexChanged, ItemChangedEvent and DoubleClick events are turned
 * into this control's RowClickedEvent, ObjectSelectionChanged, SelectionState and
 * RowDoubleClickedEvent. Column widths only grow, to fit the widest text measured, and that sizing
 * relies on the header widths stored by AddColumns, so AddColumns must run before AddRow or
 * UpdateRow. SelectAll, DeselectAll, Clear and ClearRows detach the SelectedIndexChanged handler
 * while they work, so they do not raise a RowClicked for every item.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

using System.Runtime.CompilerServices; // using for enabling implementing custom events 

namespace DalnoTra
{
	public class SimpleDataListView : UserControl
	{
        /// <summary>
        /// Raised from listViewData_ItemChangedEvent with the item's tag and its new Selected flag,
        /// and only for changes of the Selected kind.
        /// </summary>
        public delegate void ObjectSelectionChangedHandler(object Obj, bool Selected);
        
        // Delegate for monitoring the state of the list view items selection
        public delegate void SelectionStateHandler(T_SELECTION_STATE State);
        /// <summary>
        /// UpdateSelectedState picks one of these values from the live selected count: 0, 1, or
        /// more than 1.
        /// </summary>
        public enum T_SELECTION_STATE { NO_SELECTED_ITEMS = 0, ONE_SELECTED_ITEM=1, MANY_SELECTED_ITEMS=2};
 
        // Delegate for monitoring if a row was clicked
        public delegate void RowClicked(object sender, int Row, object Tag);
        public delegate void RowDoubleClicked(object sender, int Row, object Tag);

        /// <summary>
        /// Backing delegates for the explicit event accessors below; each stays null until a
        /// handler subscribes, so every raise site checks for null first.
        /// </summary>
        private SelectionStateHandler mSelectionState = null;
        private ObjectSelectionChangedHandler mObjectSelectionChanged = null;

        private RowClicked mRowClicked = null;
        private RowDoubleClicked mRowDoubleClicked = null;

        private IContainer components = null;
        private SLList listViewData;

        /// <summary>
        /// The selected count last seen by UpdateSelectedState, used to detect a change; the
        /// SelectedCount property reads the live count instead.
        /// </summary>
        public int mSelectedCount = 0;
        /// <summary>
        /// When true, the in-range branch of the SelectedIndex setter and listViewData_DoubleClick
        /// skip raising their events; listViewData_SelectedIndexChanged does not read this flag.
        /// </summary>
        private bool mBlockEvents = false;

        /// <summary>
        /// The last text passed to SetWidth for each column; SetWidth reads and writes only columns
        /// below 19 (Length - 1), so any higher column is measured every time.
        /// </summary>
        private string[] mLastColTexts = new string[20];

        /// <summary>
        /// Header text width plus 5 px for each column, filled by AddColumns; SetWidth widens a
        /// column only when the measured cell width is larger than this.
        /// </summary>
        private int[] mColHeaderWidths;

        // On dispose, be sure to release all objects used...
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        // initializes the component...
        #region Component Designer generated code

        // Required method for Designer support - do not modify
        // the contents of this method with the code editor.
        private void InitializeComponent()
        {
            listViewData = new SLList();
            this.SuspendLayout();
            // 
            // listViewData
            // 
            listViewData.AllowColumnResize = true;
            listViewData.AllowMultiselect = false;
            listViewData.AlternateBackground = Color.DarkGreen;
            listViewData.AlternatingColors = false;
            listViewData.AutoHeight = true;
            listViewData.BackColor = System.Drawing.SystemColors.ControlLightLight;
            listViewData.BackgroundStretchToFit = true;
            listViewData.ControlStyle = GLControlStyles.ComCtl32;
            listViewData.Dock = System.Windows.Forms.DockStyle.Fill;
            listViewData.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular,  System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            listViewData.FullRowSelect = true;
            listViewData.GridColor = System.Drawing.Color.FromArgb(((int)(((byte)(136)))), ((int)(((byte)(170)))), ((int)(((byte)(215)))));
            listViewData.GridLines = GLGridLines.None;
            listViewData.GridLineStyle = GLGridLineStyles.None;
            listViewData.GridTypes = GLGridTypes.None;
            listViewData.HeaderHeight = 22;
            listViewData.HeaderVisible = true;
            listViewData.HeaderWordWrap = false;
            listViewData.HotColumnTracking = true;
            listViewData.HotItemTracking = true;
            listViewData.HotTrackingColor = Color.LightGray;
            listViewData.HoverEvents = false;
            listViewData.HoverTime = 1;
            listViewData.ImageList = null;
            listViewData.ItemHeight = 18;
            listViewData.ItemWordWrap = false;
            listViewData.Location = new System.Drawing.Point(0, 0);
            listViewData.Name = "listViewData";
            listViewData.Selectable = true;
            listViewData.SelectedTextColor = System.Drawing.Color.White;
            listViewData.SelectionColor = System.Drawing.Color.SteelBlue;
            listViewData.ShowBorder = true;
            listViewData.ShowFocusRect = false;
            listViewData.Size = new System.Drawing.Size(397, 493);
            listViewData.SortType = SortTypes.None;
            listViewData.SuperFlatHeaderColor = System.Drawing.Color.FromArgb(((int)(((byte)(203)))), ((int)(((byte)(218)))), ((int)(((byte)(238)))));
            listViewData.TabIndex = 0;
            listViewData.Text = "slList1";
            listViewData.DoubleClick += new EventHandler(this.listViewData_DoubleClick);
            listViewData.Click += new EventHandler(this.listViewData_Click);
            listViewData.ItemChangedEvent += new ChangedEventHandler(this.listViewData_ItemChangedEvent);
            listViewData.SelectedIndexChanged += new ClickedEventHandler(this.listViewData_SelectedIndexChanged);
            // 
            // SimpleDataListView
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.White;
            this.Controls.Add(listViewData);
            this.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular,   System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.Name = "SimpleDataListView";
            this.Size = new System.Drawing.Size(397, 493);
            this.ResumeLayout(false);
        }

        #endregion

        // Implementing the SelectionState event ( [methodimpl(MethodImplOptions.Synchronized)] included to make the events
        // be handled in a thread safe way. Always add when making your events to make them thread safe... )
        public event SelectionStateHandler SelectionState
        {
            // Synchronized locks the control instance for the length of the accessor, so adds and
            // removes on the same control run one at a time.
            [MethodImpl(MethodImplOptions.Synchronized)]
                add { mSelectionState += value; }
            [MethodImpl(MethodImplOptions.Synchronized)]
                remove { mSelectionState -= value; }
        }

        // implementing the ObjectSelectionChanged event
        public event ObjectSelectionChangedHandler ObjectSelectionChanged
        {
            [MethodImpl(MethodImplOptions.Synchronized)]
            add { mObjectSelectionChanged += value; }
            [MethodImpl(MethodImplOptions.Synchronized)]
            remove { mObjectSelectionChanged -= value; }
        }

        // implementing the RowClicked event
        public event RowClicked RowClickedEvent
        {
            [MethodImpl(MethodImplOptions.Synchronized)]
            add { mRowClicked += value; }
            [MethodImpl(MethodImplOptions.Synchronized)]
            remove { mRowClicked -= value; }
        }

        // implementing the RowDoubleClicked event
        public event RowDoubleClicked RowDoubleClickedEvent
        {
            [MethodImpl(MethodImplOptions.Synchronized)]
            add { mRowDoubleClicked += value; }
            [MethodImpl(MethodImplOptions.Synchronized)]
            remove { mRowDoubleClicked -= value; }
        }

        // allows/disallows selecting more than one item...
        public bool AllowMultiSelect
        {
            get { return this.listViewData.AllowMultiselect; }
            set { this.listViewData.AllowMultiselect = value; }
        }

        // blocks/unblocks the click events...
        public bool BlockEvents
        {
            get { return this.mBlockEvents; }
            set { this.mBlockEvents = value; }
        }

        /// <summary>
        /// InitializeComponent already sets FullRowSelect, and the constructor sets it to true once
        /// more after that call.
        /// </summary>
        public SimpleDataListView()
        {
            InitializeComponent();
            this.listViewData.FullRowSelect = true;
        }

        // returns the number of items in the list...
        public int Count
        {
            get
            {
                return this.listViewData.Items.Count;
            }
        }

        // sets/gets the selected index...
        public int SelectedIndex
        {
            // select an item with this index...
            set
            {
                // For an index in range, the setter recalculates scrolling and scrolls the item
                // into view before selecting it. RowClicked is raised only once the handle exists
                // and the list reports a selection.
                if (value >= 0 && value < this.listViewData.Items.Count)
                {
                    this.listViewData.RecalcScroll();
                    this.listViewData.EnsureItemVisible(value);
                    this.listViewData.Items[value].Selected = true;

                    if (this.listViewData.IsHandleCreated && this.listViewData.SelectedIndicies.Count > 0)
                    {
                        if (this.mRowClicked != null && !BlockEvents)
                        {
                            mRowClicked(this, value, this.listViewData.Items[value].Tag);
                        }
                    }
                }
                else
                {
                    // Any index out of range, for example -1, raises RowClicked with that index
                    // and a null tag without touching the selection, and BlockEvents is not
                    // consulted here.
                    if (mRowClicked != null)
                    {
                        mRowClicked(this, value, null);
                    }
                }
            }
            get
            {
                // Returns -1 until the inner list's handle is created; after that it returns the
                // first entry of SelectedIndicies, or -1 when nothing is selected.
                if (this.listViewData.IsHandleCreated)
                {
                    if (this.listViewData.SelectedIndicies != null &&
                        this.listViewData.SelectedIndicies.Count > 0)
                    {
                        return (int)this.listViewData.SelectedIndicies[0];
                    }
                    else
                    {
                        return (-1);
                    }
                }
                else
                {
                    return (-1);
                }
            }
        }

        // gets/sets the tag for the selected item...
        public object SelectedTag
        {
            get
            {
                if (this.listViewData.IsHandleCreated)
                {
                    if (this.listViewData.SelectedIndicies != null && this.listViewData.SelectedIndicies.Count > 0)
                    {
                        // Same handle and selection checks as SelectedIndex; the first selected
                        // item is cast to GLItem to read its tag.
                        return ((GLItem)this.listViewData.SelectedItems[0]).Tag;
                    }
                    else
                    {
                        return null;
                    }
                }
                else
                {
                    return null;
                }
            }
        }

        // gets the tag at a given index (without changing the selected index)...
        public object TagforIndex(int Index)
        {
            return listViewData.Items[Index].Tag;
        }

        // gets all selected items tags...
        public System.Collections.ArrayList SelectedItems
        {
            get { return this.listViewData.SelectedItemTags; }
        }

        // selects an item with the given tag...
        public bool SelectItemWithTag(object Tag)
        {
            // Compares tags with == on object, which is reference equality, so a separately boxed
            // equal value does not match. It selects the first match and returns true, and returns
            // false for an empty list or when nothing matches.
            int i = 0;
            foreach (GLItem it in this.listViewData.Items)
            {
                if (it.Tag == Tag)
                {
                    this.listViewData.Items[i].Selected = true;
                    return true;
                }
                i++;
            }
            return false;
        }

        // selects all items...
        public void SelectAll()
        {
            // The handler is detached so that selecting each item does not raise a RowClicked; it
            // is attached again when the loop finishes.
            this.listViewData.SelectedIndexChanged -= listViewData_SelectedIndexChanged;
            foreach (GLItem it in this.listViewData.Items)
            {
                it.Selected = true;
            }
            this.listViewData.SelectedIndexChanged += listViewData_SelectedIndexChanged;
        }

        // deselects all items...
        public void DeselectAll()
        {
            this.listViewData.SelectedIndexChanged -= listViewData_SelectedIndexChanged;
            foreach (GLItem it in this.listViewData.Items)
            {
                it.Selected = false;
            }
            this.listViewData.SelectedIndexChanged += listViewData_SelectedIndexChanged;
        }

        // clears all items in the list...
        public void Clear()
        {
            // Clear also removes the columns, so AddColumns must run again before new rows are
            // added. UpdateSelectedState runs last so that a drop to zero selected items is
            // reported through SelectionState.
            ClearLastTexts();
            this.listViewData.SelectedIndexChanged -= listViewData_SelectedIndexChanged;
            this.listViewData.Items.Clear();
            this.listViewData.Columns.Clear();
            this.listViewData.SelectedIndexChanged += listViewData_SelectedIndexChanged;
            this.UpdateSelectedState();
        }

        private void ClearLastTexts()
        {
            for (int i = 0; i < this.mLastColTexts.Length - 1; i++)
            {
                this.mLastColTexts[i] = "";
            }
        }

        // clears all items in the list...
        public void ClearRows()
        {
            // Unlike Clear, this keeps the columns and mColHeaderWidths, so rows can be added
            // again straight away; Invalidate repaints the emptied list.
            ClearLastTexts();
            this.listViewData.SelectedIndexChanged -= listViewData_SelectedIndexChanged;
            this.listViewData.Items.Clear();
            this.listViewData.Invalidate();
            this.listViewData.SelectedIndexChanged += listViewData_SelectedIndexChanged;
            this.UpdateSelectedState();
        }

        // adds columns to the list...
        public void AddColumns(string[] Columns, GLColumn.T_SORT_COMPARE_KIND[] SortCompareKinds)
        {
            // When the two lengths differ, it falls back to the one-argument overload, which
            // builds a kinds array of matching length and calls back into this method.
            if (SortCompareKinds.Length != Columns.Length)
            {
                AddColumns(Columns);
                return;
            }

            listViewData.BeginUpdate();
            ClearLastTexts();
            // Columns are appended and then read back as Columns[i], so this expects an empty
            // column list, as after Clear or on a new control.
            this.mColHeaderWidths = new int[Columns.Length];
            for (int i = 0; i < Columns.Length; i++)
            {
                // After ClearLastTexts, SetWidth sees an empty cached text and measures the header
                // itself. Example: a header measuring 40 px stores 45 here, SetWidth computes 75,
                // and the column is widened to 75 if it is narrower.
                this.mColHeaderWidths[i] = TextRenderer.MeasureText(Columns[i], this.listViewData.Font).Width + 5;
                this.listViewData.Columns.Add(new GLColumn(Columns[i]));
                this.listViewData.Columns[i].SortCompareKind = SortCompareKinds[i];
                SetWidth(i, Columns[i]);
            }
            listViewData.EndUpdate();
        }

        // adds columns to the list...
        public void AddColumns(string[] Columns)
        {
            // A kinds array with the same length as Columns makes the two-argument overload take
            // its main path instead of looping back here.
            GLColumn.T_SORT_COMPARE_KIND[] SortCompareKinds = new GLColumn.T_SORT_COMPARE_KIND[Columns.Length];
            for (int i = 0; i < Columns.Length - 1; i++)
            {
                SortCompareKinds[i] = GLColumn.T_SORT_COMPARE_KIND.STRING;
            }
            AddColumns(Columns, SortCompareKinds);
        }

        private void SetWidth(int Column, string Text)
        {
            // Measuring is skipped when the new text has no more characters than the last text
            // stored for the column. Example: after "1234", the text "99" is not measured. The
            // stored text is replaced either way, so "123" after "1" is measured again.
            bool We_Should_Calculate_The_Text_Size = true;

            if (Column < this.mLastColTexts.Length-1)
            {
                if (this.mLastColTexts[Column].Length >= Text.Length)
                {
                    We_Should_Calculate_The_Text_Size = false;
                }
                this.mLastColTexts[Column] = Text;
            }

            if (We_Should_Calculate_The_Text_Size)
            {
                int TextWidth = TextRenderer.MeasureText(Text, this.listViewData.Font).Width + 35;
                // mColHeaderWidths must hold an entry for Column, that is, AddColumns must have
                // run; otherwise the array access throws.
                int HeaderWidth = this.mColHeaderWidths[Column];
                if (HeaderWidth < TextWidth)
                {
                    // Width only ever increases here; shorter text never narrows a column.
                    if (TextWidth > this.listViewData.Columns[Column].Width)
                    {
                        this.listViewData.Columns[Column].Width = TextWidth;
                    }
                }
            }
        }
       
        //---------ADDING DATA TO DATA LIST---------------------------------------------------------------
        // begins updating the control...
        public void BeginUpdate()
        {
            // Pass-throughs to the inner list; bracket many AddRow calls between BeginUpdate and
            // EndUpdate to batch the repaints.
            listViewData.BeginUpdate();
        }

        // end updating the control...
        public void EndUpdate()
        {
            listViewData.EndUpdate();
        }
        //----------------------------------------------------------------
        // adds a new row to the list...
        public void AddRow(String[] Values, object Tag)
        {
            // The last cell's background defaults to white.
            AddRow(Values, Tag, Color.White);
        }

        // adds a new row to the list...
        public void AddRow(String[] Values, object Tag, Color LastColBackColor)
        {
            // An empty array adds nothing. Values[0] becomes the item text and later values fill
            // SubItems[1..]. Only the last value's cell gets LastColBackColor, so a one-value row
            // colors no cell.
            if (Values.Length > 0)
            {
                GLItem item = new GLItem();
                item.Text = Values[0];
                item.Tag = Tag;
                this.listViewData.Items.Add(item);
                SetWidth(0, Values[0]);

                for (int j = 1; j < Values.Length; j++)
                {
                    item.SubItems[j].Text = Values[j];
                    if (j == Values.Length - 1)
                    {
                        item.SubItems[j].BackColor = LastColBackColor;
                    }
                    SetWidth(j, Values[j]);
                }
            }
        }

        public void UpdateRow(String[] Values, object Tag)
        {
            UpdateRow(Values, Tag, Color.White);
        }

        public void UpdateRow(String[] Values, object Tag, Color LastColBackColor)
        {
            // Updates the first row whose Tag is reference-equal to Tag, then selects and repaints
            // it and stops; when no row matches, nothing changes.
            foreach (GLItem item in this.listViewData.Items)
            {
                if (item.Tag == Tag)
                {
                    item.Text = Values[0];
                    SetWidth(0, Values[0]);
                    for (int j = 1; j <= Values.Length; j++)
                    {
                        item.SubItems[j - 1].Text = Values[j - 1];
                        SetWidth(j - 1, Values[j - 1]);
                        if (j == Values.Length - 1)
                        {
                            item.SubItems[j].BackColor = LastColBackColor;
                        }
                    }
                    item.Selected = true;
                    this.listViewData.Invalidate();
                    break;
                }
            }
        }
        //----------------------------------------------------------------


        // changed the selected index...
        int mSelIndex = -1;
        private void listViewData_ItemSelectionChanged(object sender, ListViewItemSelectionChangedEventArgs e)
        {
            if (e.IsSelected && mRowClicked != null)
            {
                mRowClicked(this, (int)this.listViewData.SelectedIndicies[0], ((GLItem)this.listViewData.SelectedItems[0]).Tag);
            }
        }
        // changed the selected index...
        private void listViewData_SelectedIndexChanged(object sender, ClickEventArgs e)
        {
            if (mRowClicked != null)
            {
                // An ItemIndex of -1 means the selection was cleared, so RowClicked is raised with
                // a null tag.
                if (e.ItemIndex == -1)
                {
                    mRowClicked(this, -1, null);
                    mSelIndex = -1;
                }
                else
                {
                    mRowClicked(this, e.ItemIndex, this.listViewData.Items[e.ItemIndex].Tag);
                    mSelIndex = e.ItemIndex;
                }
            }
        }

        private void listViewData_MouseDoubleClick(object sender, MouseEventArgs e)
        {
            if (mRowDoubleClicked != null && !BlockEvents)
            {
                if (this.listViewData.SelectedIndicies.Count > 0)
                {
                    mRowDoubleClicked(this, (int)this.listViewData.SelectedIndicies[0], ((GLItem)this.listViewData.SelectedItems[0]).Tag);
                }
            }
        }

        // returns the number of items selected....
        public int SelectedCount
        {
            // Reads the live count from the inner list and returns 0 when SelectedItems is null.
            get
            {
                int ret = 0;
                if (this.listViewData.SelectedItems != null)
                {
                    ret = this.listViewData.SelectedItems.Count;
                }
                return ret;
            }
        }

         // double click on the selected index...
        private void listViewData_DoubleClick(object sender, EventArgs e)
        {
            // Uses the index recorded by the last SelectedIndexChanged, not the current selection,
            // and requires the list to hold at least one item.
            if (mRowDoubleClicked != null && mSelIndex != -1 && !BlockEvents)
            {
                if (this.listViewData.Items.Count > 0)
                {
                    mRowDoubleClicked(this, mSelIndex, this.listViewData.Items[mSelIndex].Tag);
                }
            }
        }

        /// <summary>
        /// Raises SelectionState only when the count changes, and MANY_SELECTED_ITEMS only on a
        /// move up from 0 or 1. Example: 0→1 raises ONE, 1→3 raises MANY, 3→5 raises nothing but
        /// stores 5, and 5→0 raises NO.
        /// </summary>
        private void UpdateSelectedState()
        {
            int theCount = 0;
            if (this.listViewData.SelectedIndicies != null)
            {
                theCount = this.listViewData.SelectedIndicies.Count;
            }
            if (theCount != this.mSelectedCount)
            {
                if (mSelectionState != null)
                {
                    if (theCount == 0)
                    {
                        mSelectionState(T_SELECTION_STATE.NO_SELECTED_ITEMS);
                    }
                    else if (theCount == 1)
                    {
                        mSelectionState(T_SELECTION_STATE.ONE_SELECTED_ITEM);
                    }
                    else if (theCount > 1 && this.mSelectedCount <= 1)
                    {
                        mSelectionState(T_SELECTION_STATE.MANY_SELECTED_ITEMS);
                    }
                }
                this.mSelectedCount = theCount;
            }
        }

        private void listViewData_ItemChangedEvent(object source, ChangedEventArgs e)
        {
            // UpdateSelectedState runs for every item change, whether or not
            // ObjectSelectionChanged fires.
            if (mObjectSelectionChanged != null && e.Item != null)
            {
                if (e.ChangedType == ChangedTypes.Selected)
                {
                    mObjectSelectionChanged(e.Item.Tag, e.Item.Selected);
                }
            }
            UpdateSelectedState();
        }

        private void listViewData_Click(object sender, EventArgs e)
        {
        }
    }
}
