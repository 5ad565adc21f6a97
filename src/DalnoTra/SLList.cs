/*
 * Draws and runs a multi-column list by itself: a header strip, rows of text or check-box cells,
 * and a vertical scroll bar child that is shown only when the rows overflow. Rows and columns live
 * in a GLItemCollection and a GLColumnCollection, which call back into OnListChanged, Repaint,
 * OnItemSelectionChanged and OnItemChanged when their content changes. BeginUpdate and EndUpdate
 * hold back layout and repainting and redo both once at the end. The same geometry helpers turn
 * mouse positions into header edges, columns and rows and also place cells during painting, so hit
 * testing and drawing stay in step.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace DalnoTra
{
    /// <summary>
    /// A self-drawn list with a header, columns of text or check boxes, row selection, header
    /// sorting and a vertical scroll bar.
    /// </summary>
    public class SLList : Control
    {
        /// <summary>
        /// How many pixels on either side of a column's right edge count as a resize grab in the
        /// header.
        /// </summary>
        private const int ResizeGrip = 3;
        private const int MinColumnWidth = 10;
        /// <summary>
        /// Side of the drawn check box in pixels; painting and click testing both build the box
        /// through CheckBoxRect.
        /// </summary>
        private const int CheckSize = 13;

        private readonly GLItemCollection mItems;
        private readonly GLColumnCollection mColumns;
        /// <summary>
        /// Scrolls by whole rows: its Value is the index of the first row drawn.
        /// </summary>
        private readonly VScrollBar mVScroll = new VScrollBar();
        /// <summary>
        /// Result of the last RecalcScroll; FirstVisibleRow and RowsArea(true) read it instead of
        /// recomputing.
        /// </summary>
        private bool mScrollNeeded;
        /// <summary>
        /// Nesting count of BeginUpdate calls; layout and repainting only happen while it is 0.
        /// </summary>
        private int mUpdateDepth;
        /// <summary>
        /// Column being resized by a header drag, or -1 when no drag is in progress; set on mouse
        /// down and cleared on mouse up.
        /// </summary>
        private int mResizeColumn = -1;
        /// <summary>
        /// Last sorted column and direction, so a second click on the same header reverses the
        /// order.
        /// </summary>
        private int mSortColumn = -1;
        private bool mSortDescending;

        private bool mAllowColumnResize = true;
        private bool mAllowMultiselect;
        private Color mAlternateBackground = Color.Gainsboro;
        private bool mAlternatingColors;
        private GLControlStyles mControlStyle = GLControlStyles.ComCtl32;
        private Color mGridColor = SystemColors.ControlLight;
        private GLGridLines mGridLines = GLGridLines.None;
        private GLGridLineStyles mGridLineStyle = GLGridLineStyles.None;
        private int mHeaderHeight = 22;
        private bool mHeaderVisible = true;
        private int mItemHeight = 18;
        private Color mSelectedTextColor = SystemColors.HighlightText;
        private Color mSelectionColor = SystemColors.Highlight;
        private bool mShowBorder = true;
        private SortTypes mSortType = SortTypes.None;
        private Color mSuperFlatHeaderColor = SystemColors.Control;

        /// <summary>Raised when a row click selects a row, or with ItemIndex -1 when a click hits no row.</summary>
        public event ClickedEventHandler SelectedIndexChanged;

        /// <summary>Raised when an item's selection or a subitem's Checked changes.</summary>
        public event ChangedEventHandler ItemChangedEvent;

        public SLList()
        {
            SetStyle(ControlStyles.UserPaint | ControlStyles.AllPaintingInWmPaint |
                     ControlStyles.OptimizedDoubleBuffer | ControlStyles.ResizeRedraw, true);
            mItems = new GLItemCollection(this);
            mColumns = new GLColumnCollection(this);
            mVScroll.Visible = false;
            mVScroll.ValueChanged += delegate { Invalidate(); };
            Controls.Add(mVScroll);
        }

        #region Collections and selection

        public GLItemCollection Items { get { return mItems; } }

        public GLColumnCollection Columns { get { return mColumns; } }

        /// <summary>Indices (int) of the selected items, in list order.</summary>
        public ArrayList SelectedIndicies
        {
            // Scans all rows on each read and returns a new list, which later selection changes do
            // not alter.
            get
            {
                ArrayList result = new ArrayList();
                for (int i = 0; i < mItems.Count; i++)
                {
                    if (mItems[i].Selected)
                    {
                        result.Add(i);
                    }
                }
                return result;
            }
        }

        /// <summary>The selected GLItems, in list order.</summary>
        public ArrayList SelectedItems
        {
            get { return new ArrayList(mItems.Where(it => it.Selected).ToList()); }
        }

        /// <summary>The Tags of the selected items, in list order.</summary>
        public ArrayList SelectedItemTags
        {
            get { return new ArrayList(mItems.Where(it => it.Selected).Select(it => it.Tag).ToList()); }
        }

        #endregion

        #region Properties with behaviour

        public bool AllowColumnResize { get { return mAllowColumnResize; } set { mAllowColumnResize = value; } }
        public bool AllowMultiselect { get { return mAllowMultiselect; } set { mAllowMultiselect = value; } }
        public Color AlternateBackground { get { return mAlternateBackground; } set { mAlternateBackground = value; Repaint(); } }
        public bool AlternatingColors { get { return mAlternatingColors; } set { mAlternatingColors = value; Repaint(); } }
        public GLControlStyles ControlStyle { get { return mControlStyle; } set { mControlStyle = value; Repaint(); } }
        public Color GridColor { get { return mGridColor; } set { mGridColor = value; Repaint(); } }
        public GLGridLines GridLines { get { return mGridLines; } set { mGridLines = value; Repaint(); } }
        public GLGridLineStyles GridLineStyle { get { return mGridLineStyle; } set { mGridLineStyle = value; Repaint(); } }
        /// <summary>
        /// Header height, row height and border change the row area, so these setters go through
        /// OnListChanged and recompute the scroll bar as well as repaint. ItemHeight stays at 1 or
        /// more because VisibleRowCount and RowAt divide by it.
        /// </summary>
        public int HeaderHeight { get { return mHeaderHeight; } set { mHeaderHeight = Math.Max(0, value); OnListChanged(); } }
        public bool HeaderVisible { get { return mHeaderVisible; } set { mHeaderVisible = value; OnListChanged(); } }
        public int ItemHeight { get { return mItemHeight; } set { mItemHeight = Math.Max(1, value); OnListChanged(); } }
        public Color SelectedTextColor { get { return mSelectedTextColor; } set { mSelectedTextColor = value; Repaint(); } }
        public Color SelectionColor { get { return mSelectionColor; } set { mSelectionColor = value; Repaint(); } }
        public bool ShowBorder { get { return mShowBorder; } set { mShowBorder = value; OnListChanged(); } }
        /// <summary>
        /// Only None is told apart: any other value lets a header click sort by that column's text.
        /// </summary>
        public SortTypes SortType { get { return mSortType; } set { mSortType = value; } }
        public Color SuperFlatHeaderColor { get { return mSuperFlatHeaderColor; } set { mSuperFlatHeaderColor = value; Repaint(); } }

        #endregion

        #region Stored designer properties (no behaviour)

        public bool AutoHeight { get; set; }
        public bool BackgroundStretchToFit { get; set; }
        public bool FullRowSelect { get; set; }
        public GLGridTypes GridTypes { get; set; }
        public bool HeaderWordWrap { get; set; }
        public bool HotColumnTracking { get; set; }
        public bool HotItemTracking { get; set; }
        public Color HotTrackingColor { get; set; }
        public bool HoverEvents { get; set; }
        public int HoverTime { get; set; }
        public ImageList ImageList { get; set; }
        public bool ItemWordWrap { get; set; }
        public bool Selectable { get; set; }
        public bool ShowFocusRect { get; set; }

        #endregion

        #region Updating and scrolling

        /// <summary>Holds back repainting and scroll bar updates until the matching EndUpdate.</summary>
        public void BeginUpdate()
        {
            mUpdateDepth++;
        }

        public void EndUpdate()
        {
            // Only the call that brings the depth from 1 to 0 redoes the layout; an EndUpdate
            // without a matching BeginUpdate leaves the depth at 0 and does nothing.
            if (mUpdateDepth > 0 && --mUpdateDepth == 0)
            {
                RecalcScroll();
                Invalidate();
            }
        }

        /// <summary>Shows the vertical scroll bar when the rows do not fit, and keeps its range in step.</summary>
        public void RecalcScroll()
        {
            int rows = VisibleRowCount;
            Rectangle area = RowsArea(false);
            // Example: a client height of 200, a border and a 22 pixel header leave 176 pixels,
            // which is 9 rows of 18. With 12 items the bar is needed, and the largest first row is
            // 12 - 9 = 3.
            mScrollNeeded = mItems.Count > rows;
            int maxValue = mScrollNeeded ? mItems.Count - rows : 0;
            // The value is pulled back when rows were removed or the area grew, so the view never
            // scrolls past the last page.
            if (mVScroll.Value > maxValue)
            {
                mVScroll.Value = maxValue;
            }
            // A scroll bar can reach Maximum - LargeChange + 1. Setting Maximum to Count - 1 and
            // LargeChange to rows therefore gives the same top value as maxValue: 11 - 9 + 1 = 3
            // in the example above.
            mVScroll.Maximum = Math.Max(0, mItems.Count - 1);
            mVScroll.LargeChange = rows;
            mVScroll.SmallChange = 1;
            // The bar sits on the right edge of the full row area, below the header;
            // RowsArea(true) then narrows the painted rows by its width.
            mVScroll.Bounds = new Rectangle(area.Right - mVScroll.Width, area.Top, mVScroll.Width, area.Height);
            mVScroll.Visible = mScrollNeeded;
        }

        /// <summary>Scrolls as little as needed to show the row with this index whole.</summary>
        public void EnsureItemVisible(int index)
        {
            // Layout is updated first, so the visible row count and the scroll range match the
            // current size and row count.
            RecalcScroll();
            if (!mScrollNeeded || index < 0 || index >= mItems.Count)
            {
                return;
            }
            int rows = VisibleRowCount;
            // Example with 9 visible rows and first row 0: index 12 sets the first row to 12 - 9 +
            // 1 = 4, so rows 4 to 12 show with row 12 last. An index already on screen changes
            // nothing.
            if (index < mVScroll.Value)
            {
                mVScroll.Value = index;
            }
            else if (index >= mVScroll.Value + rows)
            {
                mVScroll.Value = index - rows + 1;
            }
        }

        /// <summary>
        /// Used for changes that do not alter the layout; during an update they are dropped,
        /// because EndUpdate invalidates anyway.
        /// </summary>
        internal void Repaint()
        {
            if (mUpdateDepth == 0)
            {
                Invalidate();
            }
        }

        /// <summary>Rows, columns or layout changed.</summary>
        internal void OnListChanged()
        {
            if (mUpdateDepth == 0)
            {
                RecalcScroll();
                Invalidate();
            }
        }

        internal void OnItemSelectionChanged(GLItem item)
        {
            // Only a row becoming selected clears the others; a row being deselected just reports.
            // Setting the other rows to false calls back here with Selected false, so the chain
            // stops after one level.
            if (item.Selected && !mAllowMultiselect)
            {
                DeselectAllBut(item);
            }
            OnItemChanged(item, ChangedTypes.Selected);
        }

        internal void OnItemChanged(GLItem item, ChangedTypes type)
        {
            // The event is raised even during BeginUpdate; only the repaint waits.
            ItemChangedEvent?.Invoke(this, new ChangedEventArgs(type, item));
            Repaint();
        }

        private void DeselectAllBut(GLItem keep)
        {
            // Iterates over a copy, because each deselection raises ItemChangedEvent and a handler
            // that adds or removes rows would otherwise change the collection mid-loop. Passing
            // null deselects every row.
            foreach (GLItem other in mItems.ToList())
            {
                if (other != keep)
                {
                    other.Selected = false;
                }
            }
        }

        protected override void OnResize(EventArgs e)
        {
            base.OnResize(e);
            // OnResize can run before the constructor body has assigned mItems, and RecalcScroll
            // would then fail on the null collection.
            if (mItems != null)
            {
                RecalcScroll();
            }
        }

        #endregion

        #region Geometry

        private int BorderWidth { get { return mShowBorder ? 1 : 0; } }

        private Rectangle HeaderArea
        {
            get
            {
                int b = BorderWidth;
                // The header spans the client width inside the border and has zero height while
                // hidden, so the rows then start right under the border.
                return new Rectangle(b, b, Math.Max(0, ClientSize.Width - 2 * b), mHeaderVisible ? mHeaderHeight : 0);
            }
        }

        /// <summary>The area under the header; withoutScrollBar leaves out the scroll bar when shown.</summary>
        private Rectangle RowsArea(bool withoutScrollBar)
        {
            int b = BorderWidth;
            int top = b + (mHeaderVisible ? mHeaderHeight : 0);
            // Painting and hit testing pass true, so rows are neither drawn nor clicked under the
            // bar. Sizing passes false, because it must not depend on the bar whose visibility it
            // decides.
            int width = ClientSize.Width - 2 * b - (withoutScrollBar && mScrollNeeded ? mVScroll.Width : 0);
            return new Rectangle(b, top, Math.Max(0, width), Math.Max(0, ClientSize.Height - b - top));
        }

        /// <summary>
        /// At least 1, so the scroll bar's LargeChange and the paging in EnsureItemVisible stay
        /// positive even when the control is shorter than one row.
        /// </summary>
        private int VisibleRowCount { get { return Math.Max(1, RowsArea(false).Height / mItemHeight); } }

        /// <summary>
        /// When all rows fit, drawing always starts at row 0.
        /// </summary>
        private int FirstVisibleRow { get { return mScrollNeeded ? mVScroll.Value : 0; } }

        private int ColumnLeft(int column)
        {
            // Columns start inside the border and follow one another without gaps: widths 100 and
            // 80 with a border give lefts of 1, 101 and 181.
            int x = BorderWidth;
            for (int c = 0; c < column; c++)
            {
                x += mColumns[c].Width;
            }
            return x;
        }

        /// <summary>
        /// Returns -1 for x left of the first column or right of the last; callers treat that as no
        /// column.
        /// </summary>
        private int ColumnAt(int x)
        {
            for (int c = 0; c < mColumns.Count; c++)
            {
                int left = ColumnLeft(c);
                if (x >= left && x < left + mColumns[c].Width)
                {
                    return c;
                }
            }
            return -1;
        }

        /// <summary>The column whose right edge is under x, for resizing; -1 if none or resizing is off.</summary>
        private int ColumnEdgeAt(int x)
        {
            int found = -1;
            // The loop does not stop at the first match, so when two edges lie within the grip, as
            // with a very narrow column, the rightmost column wins. With edges at 101 and 181, x
            // 99 gives column 0 and x 184 gives column 1.
            for (int c = 0; mAllowColumnResize && c < mColumns.Count; c++)
            {
                if (Math.Abs(x - (ColumnLeft(c) + mColumns[c].Width)) <= ResizeGrip)
                {
                    found = c;
                }
            }
            return found;
        }

        private int RowAt(int y)
        {
            Rectangle area = RowsArea(true);
            if (y < area.Top || y >= area.Bottom)
            {
                return -1;
            }
            // Example: row area top 23, row height 18, first row 4: y 60 gives 4 + 37 / 18 = 6. A
            // y below the last row returns -1.
            int row = FirstVisibleRow + (y - area.Top) / mItemHeight;
            return row < mItems.Count ? row : -1;
        }

        private Rectangle CheckBoxRect(Rectangle cell)
        {
            // The box is 3 pixels from the cell's left and centred vertically: in an 18 pixel row
            // it starts 2 pixels down.
            return new Rectangle(cell.Left + 3, cell.Top + (cell.Height - CheckSize) / 2, CheckSize, CheckSize);
        }

        #endregion

        #region Mouse

        protected override void OnMouseDown(MouseEventArgs e)
        {
            base.OnMouseDown(e);
            if (e.Button != MouseButtons.Left)
            {
                return;
            }
            // Header clicks never change the selection. On a column edge they start a resize;
            // elsewhere they sort by the column under the mouse, if sorting is on.
            if (mHeaderVisible && HeaderArea.Contains(e.Location))
            {
                mResizeColumn = ColumnEdgeAt(e.X);
                int column = ColumnAt(e.X);
                if (mResizeColumn < 0 && column >= 0 && mSortType != SortTypes.None)
                {
                    SortByColumn(column);
                }
                return;
            }

            int row = RowAt(e.Y);
            if (row < 0)
            {
                // A click in the row area below the last row clears every selection and reports
                // index -1.
                DeselectAllBut(null);
                SelectedIndexChanged?.Invoke(this, new ClickEventArgs(-1));
                return;
            }
            GLItem item = mItems[row];
            // With multiselect on, Ctrl toggles only this row. Any other click selects the row and
            // explicitly clears the rest. This is needed because OnItemSelectionChanged clears the
            // others only when multiselect is off, and does nothing for a row that was already
            // selected.
            if (mAllowMultiselect && (ModifierKeys & Keys.Control) != 0)
            {
                item.Selected = !item.Selected;
            }
            else
            {
                item.Selected = true;
                DeselectAllBut(item);
            }
            // Raised for every click on a row, also when the selection did not change or Ctrl just
            // deselected the row.
            SelectedIndexChanged?.Invoke(this, new ClickEventArgs(row));

            int col = ColumnAt(e.X);
            // The row is selected before its check box is tested, so a click on a box both selects
            // the row and flips the box. The cell rectangle is rebuilt the way PaintRows builds
            // it, so the clickable box matches the drawn one.
            if (col >= 0 && mColumns[col].CheckBoxes && col < item.SubItems.Count)
            {
                Rectangle cell = new Rectangle(ColumnLeft(col), RowsArea(true).Top + (row - FirstVisibleRow) * mItemHeight,
                                               mColumns[col].Width, mItemHeight);
                if (CheckBoxRect(cell).Contains(e.Location))
                {
                    item.SubItems[col].Checked = !item.SubItems[col].Checked;
                }
            }
        }

        protected override void OnMouseMove(MouseEventArgs e)
        {
            base.OnMouseMove(e);
            // While a drag is active, the new width is the distance from the column's left to the
            // mouse, at least 10: a left of 101 and x 150 give 49. This keeps working outside the
            // header until mouse up.
            if (mResizeColumn >= 0)
            {
                mColumns[mResizeColumn].Width = Math.Max(MinColumnWidth, e.X - ColumnLeft(mResizeColumn));
            }
            else
            {
                // Without a drag, the cursor shows the split shape only over a resizable edge in
                // the header.
                bool onEdge = mHeaderVisible && HeaderArea.Contains(e.Location) && ColumnEdgeAt(e.X) >= 0;
                Cursor = onEdge ? Cursors.VSplit : Cursors.Default;
            }
        }

        protected override void OnMouseUp(MouseEventArgs e)
        {
            base.OnMouseUp(e);
            mResizeColumn = -1;
        }

        /// <summary>Sorts by the column's text, ascending first and reversed when the same column is clicked again.</summary>
        private void SortByColumn(int column)
        {
            // The same column flips the direction; a different column, or the first sort, starts
            // ascending.
            mSortDescending = column == mSortColumn && !mSortDescending;
            mSortColumn = column;
            // Rows without a cell for this column sort as empty text.
            Func<GLItem, string> key = it => column < it.SubItems.Count ? it.SubItems[column].Text : "";
            // OrderBy and OrderByDescending are stable, so rows with equal text keep their current
            // relative order. Text is always compared by the current culture.
            IEnumerable<GLItem> sorted = mSortDescending
                ? mItems.OrderByDescending(key, StringComparer.CurrentCulture)
                : mItems.OrderBy(key, StringComparer.CurrentCulture);
            // The query is materialised before Reorder, which clears the collection that the query
            // reads.
            mItems.Reorder(sorted.ToList());
        }

        #endregion

        #region Painting

        protected override void OnPaint(PaintEventArgs e)
        {
            Graphics g = e.Graphics;
            g.Clear(BackColor);
            // Rows are painted first and the header and border on top; PaintRows clips itself to
            // the row area.
            PaintRows(g);
            if (mHeaderVisible)
            {
                PaintHeader(g);
            }
            if (mShowBorder)
            {
                ControlPaint.DrawBorder(g, ClientRectangle, SystemColors.ControlDark, ButtonBorderStyle.Solid);
            }
        }

        private void PaintHeader(Graphics g)
        {
            Rectangle area = HeaderArea;
            // SuperFlat draws a flat header in SuperFlatHeaderColor with thin separators and a
            // bottom line. Every other style draws each column as a raised 3D box on the system
            // control colour.
            bool flat = mControlStyle == GLControlStyles.SuperFlat;
            using (SolidBrush back = new SolidBrush(flat ? mSuperFlatHeaderColor : SystemColors.Control))
            using (Pen line = new Pen(SystemColors.ControlDark))
            {
                g.FillRectangle(back, area);
                int x = area.Left;
                foreach (GLColumn column in mColumns)
                {
                    Rectangle r = new Rectangle(x, area.Top, column.Width, area.Height);
                    if (flat)
                    {
                        g.DrawLine(line, r.Right - 1, r.Top + 2, r.Right - 1, r.Bottom - 3);
                    }
                    else
                    {
                        ControlPaint.DrawBorder3D(g, r, Border3DStyle.RaisedInner);
                    }
                    // The text is inset 3 pixels from each side of the column.
                    r.Inflate(-3, 0);
                    TextRenderer.DrawText(g, column.Text, Font, r, ForeColor, CellTextFlags);
                    x += column.Width;
                }
                if (flat)
                {
                    g.DrawLine(line, area.Left, area.Bottom - 1, area.Right, area.Bottom - 1);
                }
            }
        }

        /// <summary>
        /// NoPrefix shows &amp; literally, and EndEllipsis cuts long text with an ellipsis, since
        /// each cell is a single line.
        /// </summary>
        private const TextFormatFlags CellTextFlags = TextFormatFlags.Left | TextFormatFlags.VerticalCenter |
            TextFormatFlags.SingleLine | TextFormatFlags.EndEllipsis | TextFormatFlags.NoPrefix;

        private void PaintRows(Graphics g)
        {
            Rectangle area = RowsArea(true);
            // Grid lines need both GridLines and GridLineStyle to be something other than None;
            // the particular values are not told apart.
            bool grid = mGridLines != GLGridLines.None && mGridLineStyle != GLGridLineStyles.None;
            int first = FirstVisibleRow;
            int y = area.Top;
            // Clipping keeps a partly visible last row, and columns wider than the control, from
            // drawing under the header or the scroll bar.
            g.SetClip(area);
            using (Pen gridPen = new Pen(mGridColor))
            {
                // Stops after the last item or at the first row that would start below the area,
                // so one partly visible row is drawn at the bottom.
                for (int i = first; i < mItems.Count && y < area.Bottom; i++, y += mItemHeight)
                {
                    GLItem item = mItems[i];
                    // The selection colour wins over striping. Stripes follow the row's index in
                    // the list, not its screen position, so they stay with the rows while
                    // scrolling.
                    Color back = item.Selected ? mSelectionColor
                        : (mAlternatingColors && i % 2 == 1 ? mAlternateBackground : BackColor);
                    Color fore = item.Selected ? mSelectedTextColor : ForeColor;
                    using (SolidBrush b = new SolidBrush(back))
                    {
                        g.FillRectangle(b, area.Left, y, area.Width, mItemHeight);
                    }
                    int x = area.Left;
                    // Cells are drawn only for columns that both the list and the row have.
                    for (int c = 0; c < mColumns.Count && c < item.SubItems.Count; c++)
                    {
                        GLSubItem sub = item.SubItems[c];
                        Rectangle cell = new Rectangle(x, y, mColumns[c].Width, mItemHeight);
                        x += cell.Width;
                        // A cell's own BackColor shows only on unselected rows, so the selection
                        // band stays uniform.
                        if (!item.Selected && sub.BackColor != Color.Empty)
                        {
                            using (SolidBrush b = new SolidBrush(sub.BackColor))
                            {
                                g.FillRectangle(b, cell);
                            }
                        }
                        Rectangle text = Rectangle.FromLTRB(cell.Left + 3, cell.Top, cell.Right - 2, cell.Bottom);
                        // A check-box column draws the box first and starts the text 3 pixels to
                        // its right.
                        if (mColumns[c].CheckBoxes)
                        {
                            Rectangle box = CheckBoxRect(cell);
                            ControlPaint.DrawCheckBox(g, box, ButtonState.Flat | (sub.Checked ? ButtonState.Checked : ButtonState.Normal));
                            text = Rectangle.FromLTRB(box.Right + 3, cell.Top, cell.Right - 2, cell.Bottom);
                        }
                        TextRenderer.DrawText(g, sub.Text, Font, text, fore, CellTextFlags);
                    }
                    if (grid)
                    {
                        g.DrawLine(gridPen, area.Left, y + mItemHeight - 1, area.Right, y + mItemHeight - 1);
                    }
                }
                if (grid)
                {
                    // Vertical lines run to the end of the last drawn row, or to the area bottom
                    // when rows fill it: 3 rows from y 23 at 18 pixels end at 77.
                    int bottom = Math.Min(y, area.Bottom);
                    int x = area.Left;
                    foreach (GLColumn column in mColumns)
                    {
                        x += column.Width;
                        // Each line sits on the last pixel of its column, just as each horizontal
                        // line sits on the last pixel row of its row.
                        g.DrawLine(gridPen, x - 1, area.Top, x - 1, bottom);
                    }
                }
            }
            // The clip is reset so the header and border painted next are not cut off.
            g.ResetClip();
        }

        #endregion
    }
}
