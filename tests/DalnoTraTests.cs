using System;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using DalnoTra;
using Xunit;

namespace Tests
{
    /// <summary>An SLList with fixed geometry (no border, 20 px header and rows, 4 rows visible) that can be clicked.</summary>
    internal class ClickableList : SLList
    {
        public ClickableList(params string[] columns)
        {
            Size = new Size(300, 100); ShowBorder = false; HeaderHeight = 20; ItemHeight = 20;
            foreach (string column in columns) Columns.Add(new GLColumn(column));
        }

        /// <summary>
        /// Gives the middle of a row below the 20 px header: row 0 gives 30 and row 1 gives 50.
        /// </summary>
        public static int RowY(int row) { return 30 + 20 * row; }
        /// <summary>
        /// Calls the handler directly, so no window or message loop is needed.
        /// </summary>
        public void Press(int x, int y) { OnMouseDown(new MouseEventArgs(MouseButtons.Left, 1, x, y, 0)); }

        public GLItem Add(params string[] texts)
        {
            GLItem item = new GLItem();
            Items.Add(item);
            // Relies on an added item already having one sub-item per column.
            for (int i = 0; i < texts.Length; i++) item.SubItems[i].Text = texts[i];
            return item;
        }
        public string[] Column(int c) { return Items.Select(it => it.SubItems[c].Text).ToArray(); }
    }

    /// <summary>
    /// xUnit runs the tests of one collection one after another, never in parallel with each other.
    /// </summary>
    [Collection("DalnoTra")]
    public class SimpleDataListViewTests
    {
        private readonly object mTagA = new object(), mTagB = new object();

        private SimpleDataListView NewView()
        {
            SimpleDataListView view = new SimpleDataListView();
            view.CreateControl();
            view.AddColumns(new[] { "Name", "Size" });
            view.AddRow(new[] { "a", "1" }, mTagA);
            view.AddRow(new[] { "b", "2" }, mTagB);
            return view;
        }

        private static SLList Inner(SimpleDataListView view)
        {
            // Reads the private field by name, so renaming listViewData breaks these tests.
            return (SLList)typeof(SimpleDataListView).GetField("listViewData", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(view);
        }

        private static void Call(Control control, string method, EventArgs e)
        {
            // These handlers are protected on Control. Invoke dispatches virtually, so the inner
            // list's override runs.
            typeof(Control).GetMethod(method, BindingFlags.NonPublic | BindingFlags.Instance).Invoke(control, new object[] { e });
        }

        [Fact]
        public void AddRowsUpdateRowAndClear()
        {
            SimpleDataListView view = NewView();
            Assert.Equal(2, view.Count);

            view.UpdateRow(new[] { "b2", "20" }, mTagB);
            Assert.Equal(new[] { "b2", "20" }, Inner(view).Items[1].SubItems.Select(s => s.Text));
            // Updating a row leaves that row selected.
            Assert.Same(mTagB, view.SelectedTag);

            view.Clear();
            Assert.Equal(0, view.Count);
            // Clear removes the columns as well as the rows.
            Assert.Empty(Inner(view).Columns);
        }

        [Fact]
        public void SelectItemWithTagSelectsThatRowOnly()
        {
            SimpleDataListView view = NewView();
            Assert.True(view.SelectItemWithTag(mTagA));
            // Selecting another tag drops the earlier selection, and an unknown tag selects
            // nothing and returns false.
            Assert.True(view.SelectItemWithTag(mTagB));
            Assert.Same(mTagB, view.SelectedTag);
            Assert.Equal(1, view.SelectedCount);
            Assert.False(view.SelectItemWithTag(new object()));
        }

        [Fact]
        public void RowClickAndDoubleClickReportTheRowTag()
        {
            SimpleDataListView view = NewView();
            object clicked = null, doubleClicked = null;
            view.RowClickedEvent += (s, row, tag) => clicked = tag;
            view.RowDoubleClickedEvent += (s, row, tag) => doubleClicked = tag;

            // Row 1 of the inner list: 1 px border, 22 px header, one 18 px row above it.
            Call(Inner(view), "OnMouseDown", new MouseEventArgs(MouseButtons.Left, 1, 20, 50, 0));
            // The double click reports the row chosen by the press just before it.
            Call(Inner(view), "OnDoubleClick", EventArgs.Empty);

            Assert.Same(mTagB, clicked);
            Assert.Same(mTagB, doubleClicked);
        }
    }

    public class FilesInCreationDateOrderTests
    {
        [Fact]
        public void ListsFilesOldestFirstFilesOfTheSameTimeTooAndNullForMissingFolder()
        {
            // A fresh folder for each run, deleted in the finally block even when an assert fails.
            string dir = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            try
            {
                // By name a.txt comes first, but its time is later, so the expected order proves
                // sorting by time.
                string newer = Path.Combine(dir, "a.txt"), older = Path.Combine(dir, "b.txt");
                File.WriteAllText(newer, ""); File.WriteAllText(older, "");
                // Mono reports the earlier of a file's change and write times as its creation time
                // and ignores SetCreationTime, so both times are set.
                foreach (var f in new[] { Tuple.Create(newer, 2020), Tuple.Create(older, 2010) })
                {
                    File.SetCreationTime(f.Item1, new DateTime(f.Item2, 1, 1));
                    File.SetLastWriteTime(f.Item1, new DateTime(f.Item2, 1, 1));
                }

                var files = CFilesInCreationDateOrder.GetFilesInDirectory(dir, "*.txt");
                Assert.Equal(new[] { older, newer }, files.Values.Select(f => f.PathName));
                // A missing folder gives null, not an empty result.
                Assert.Null(CFilesInCreationDateOrder.GetFilesInDirectory(Path.Combine(dir, "missing"), "*.txt"));

                // This file ties with the 2020 file. Both must be listed, and the order between
                // the two is not checked.
                string sameTime = Path.Combine(dir, "c.txt");
                File.WriteAllText(sameTime, "");
                File.SetLastWriteTime(sameTime, new DateTime(2020, 1, 1));
                files = CFilesInCreationDateOrder.GetFilesInDirectory(dir, "*.txt");
                Assert.Equal(older, files.Values[0].PathName);
                Assert.Equal(new[] { newer, sameTime }, files.Values.Skip(1).Select(f => f.PathName).OrderBy(p => p));
            }
            finally { Directory.Delete(dir, true); }
        }
    }

    [Collection("DalnoTra")]
    public class SLListTests
    {
        [Fact]
        public void AddedItemGetsOneSubItemPerColumn()
        {
            ClickableList list = new ClickableList("A", "B", "C");
            GLItem item = new GLItem { Text = "x" };
            list.Items.Add(item);
            Assert.Equal(new[] { "x", "", "" }, item.SubItems.Select(s => s.Text));
        }

        [Fact]
        public void SelectionIsSingleUnlessMultiselect()
        {
            ClickableList list = new ClickableList("A");
            list.Add("a"); list.Add("b"); list.Add("c");
            int selectedChanges = 0, clicked = -2;
            list.ItemChangedEvent += (s, e) => { if (e.ChangedType == ChangedTypes.Selected) selectedChanges++; };
            list.SelectedIndexChanged += (s, e) => clicked = e.ItemIndex;

            list.Items[0].Selected = true;
            list.Items[2].Selected = true;
            // Without multiselect, selecting row 2 deselects row 0.
            Assert.Equal(new object[] { 2 }, list.SelectedIndicies.ToArray());
            Assert.Equal(3, selectedChanges); // 0 on, 2 on, 0 off

            // A press on row 1 selects that row alone and reports its index.
            list.Press(50, ClickableList.RowY(1));
            Assert.Equal(1, clicked);
            Assert.Equal(new object[] { 1 }, list.SelectedIndicies.ToArray());

            // With multiselect on, selecting row 0 keeps row 1 selected.
            list.AllowMultiselect = true;
            list.Items[0].Selected = true;
            Assert.Equal(new object[] { 0, 1 }, list.SelectedIndicies.ToArray());
        }

        [Fact]
        public void ClickingCheckBoxTogglesCheckedAndRaisesEvents()
        {
            ClickableList list = new ClickableList("Done", "Name");
            list.Columns[0].CheckBoxes = true;
            GLItem item = list.Add("", "a");
            object fromSubItem = null, fromList = null;
            item.SubItems[0].ChangedEvent += (s, e) => fromSubItem = s;
            list.ItemChangedEvent += (s, e) => { if (e.ChangedType == ChangedTypes.SubItemChanged) fromList = e.Item; };

            // x = 8 falls inside the checkbox of the first column in row 0.
            list.Press(8, ClickableList.RowY(0));
            Assert.True(item.SubItems[0].Checked);
            Assert.Same(item.SubItems[0], fromSubItem);
            Assert.Same(item, fromList);

            list.Press(60, ClickableList.RowY(0)); // beside the box: no toggle
            Assert.True(item.SubItems[0].Checked);
            list.Press(8, ClickableList.RowY(0));
            Assert.False(item.SubItems[0].Checked);
        }

        [Fact]
        public void HeaderClickSortsByColumnAndReverses()
        {
            ClickableList list = new ClickableList("Name", "Size");
            list.Add("b", "1"); list.Add("c", "3"); list.Add("a", "2");

            // y = 10 is in the 20 px header. With the default column widths, x = 150 hits the
            // second column and x = 50 hits the first.
            list.Press(150, 10); // SortType None: no sorting
            Assert.Equal(new[] { "b", "c", "a" }, list.Column(0));

            list.SortType = SortTypes.QuickSort;
            list.Press(150, 10);
            Assert.Equal(new[] { "1", "2", "3" }, list.Column(1));
            // A second click on the same column reverses the order.
            list.Press(150, 10);
            Assert.Equal(new[] { "3", "2", "1" }, list.Column(1));
            // Switching to another column sorts ascending again.
            list.Press(50, 10);
            Assert.Equal(new[] { "a", "b", "c" }, list.Column(0));
        }

        [Fact]
        public void EnsureItemVisibleScrollsTheRowIntoView()
        {
            ClickableList list = new ClickableList("A");
            for (int i = 0; i < 10; i++) list.Add(i.ToString());
            list.EnsureItemVisible(9); // 4 rows fit, so rows 6 to 9 show
            // After scrolling, the top visible row is index 6, so a press there selects it.
            list.Press(50, ClickableList.RowY(0));
            Assert.Same(list.Items[6], list.SelectedItems[0]);
        }
    }
}
