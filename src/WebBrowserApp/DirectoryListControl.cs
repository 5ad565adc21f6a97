/*
 * Shows directory URLs in a three-column list (a checkbox, a rank and the URL) and tracks which
 * rows are checked as submitted. LoadData fills the rows from a CPagesWithFields collection and
 * skips any URL in the deleted set. That set is read by LoadDeletedURLS, so it must be called
 * first to affect loading. Every checkbox change goes through DirectoryListControl_ChangedEvent,
 * which raises DataChanged and then UpdateStats; UpdateStats reports totals through
 * DirectoryStats. The selection-based properties and NextDirectoryURL let a host step through
 * rows, and DeleteURL removes rows and adds them to the deleted set.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using DalnoTra;
using System.IO;


namespace WebBrowserApp
{
    public partial class DirectoryListControl : UserControl
    {
        public delegate void DataChangedHandler(object sender);
        public delegate void DirectoryDoubleClickedHandler(object sender);
        public delegate void DirectoryStatsHandler(int Total, int Submitted);

        /// <summary>
        /// Keys and values are the same URL string, so each dictionary is used only as a set.
        /// mDeletedDirs holds lower-cased keys, which makes its lookups case-insensitive; mDirs
        /// keeps the URL exactly as given.
        /// </summary>
        private Dictionary<string, string> mDirs = new Dictionary<string, string>();
        private Dictionary<string, string> mDeletedDirs = new Dictionary<string, string>();

        /// <summary>
        /// The public events below wrap these private delegate fields through custom add/remove
        /// accessors, and the class invokes the fields directly after checking them for null.
        /// </summary>
        private DataChangedHandler DataChangedEvent;
        private DirectoryDoubleClickedHandler DirectoryDoubleClickedEvent;
        private DirectoryStatsHandler DirectoryStatsEvent;

        public event DataChangedHandler DataChanged
        {
            add { DataChangedEvent += value; }
            remove { DataChangedEvent -= value; }
        }
        public event DirectoryDoubleClickedHandler DirectoryDoubleClicked
        {
            add { DirectoryDoubleClickedEvent += value; }
            remove { DirectoryDoubleClickedEvent -= value; }
        }
        public event DirectoryStatsHandler DirectoryStats
        {
            add { DirectoryStatsEvent += value; }
            remove { DirectoryStatsEvent -= value; }
        }

        /// <summary>
        /// Dictionary.Add throws on a key that is already present, so a repeated URL is dropped
        /// silently by the empty catch.
        /// </summary>
        private void AddDeletedDir(string URL)
        {
            try
            {
                string ustr = URL.ToLower();
                mDeletedDirs.Add(ustr, ustr);
            }
            catch (Exception)
            {
            }
        }
        /// <summary>
        /// The deleted set is cleared before reading. If the file is missing or cannot be read, the
        /// exception is swallowed and the set stays empty, so no URL is filtered.
        /// </summary>
        public void LoadDeletedURLS(string PathName)
        {
            try
            {
                this.mDeletedDirs.Clear();
                string[] lines = File.ReadAllLines(PathName);
                for (int i = 0; i < lines.Length; ++i)
                {
                    this.AddDeletedDir(lines[i]);
                }
            }
            catch (Exception)
            {
            }
        }
        private bool IsDeletedDir(string URL)
        {
            string ustr = URL.ToLower();
            string v;
            if (this.mDeletedDirs.TryGetValue(ustr, out v))
            {
                return true;
            }
            return false;
        }
        /// <summary>
        /// The key is not lower-cased, so URLs differing only in case both get in. A duplicate
        /// still gets its row in LoadData, because the row is added before this call and only a
        /// message box reports the duplicate.
        /// </summary>
        private void AddDir(string URL)
        {
            try
            {
                this.mDirs.Add(URL, URL);
            }
            catch (Exception)
            {
                MessageBox.Show("Duplicate entry: " + URL);
            }
        }
        public DirectoryListControl()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Only ever widens the column, by the text width plus 15 pixels of padding. After loading,
        /// the URL column fits the longest URL seen.
        /// </summary>
        private void SetWidth(int Column, string Text)
        {
            int Width = TextRenderer.MeasureText(Text, DirectoryListView.Font).Width + 15;
            if (Width > DirectoryListView.Columns[Column].Width)
                DirectoryListView.Columns[Column].Width = Width;
        }
        /// <summary>
        /// Sets the width from the header text plus 10 pixels. Unlike SetWidth, this can shrink the
        /// column.
        /// </summary>
        private void SetMinWidth(int Column)
        {
            int Width = TextRenderer.MeasureText(DirectoryListView.Columns[Column].Text, DirectoryListView.Font).Width + 10;
            DirectoryListView.Columns[Column].Width = Width;
        }

        /// <summary>
        /// A negative Index starts the scan at row 0; otherwise the scan starts just after Index.
        /// It does not wrap. For example, with rows 0–3 where only row 1 is unchecked,
        /// NextUnSubmittedAfter(1) returns -1 and NextUnSubmittedAfter(-1) returns 1.
        /// </summary>
        private int NextUnSubmittedAfter(int Index)
        {
            if (Index < 0)
                Index = 0;
            else
                ++Index;

            if (Index < DirectoryListView.Items.Count)
            {
                for (int i = Index; i < DirectoryListView.Items.Count; ++i)
                {
                    GLItem Item = DirectoryListView.Items[i];
                    if (Item.SubItems.Count > 0)
                    {
                        if (!Item.SubItems[0].Checked)
                            return i;
                    }
                }
            }
            return -1;
        }
        public void LoadData(CPagesWithFields Directories)
        {
            // All three columns are added before any item, and each row's SubItems[0..2] are read
            // only after Items.Add, so the column count decides what subitems a row has.
            GLColumn column = new GLColumn(Properties.Resources.VISITED);
            column.CheckBoxes = true;
            DirectoryListView.Columns.Add(column);
            DirectoryListView.Columns.Add(new GLColumn(Properties.Resources.PAGERANK));
            // Columns 0 and 1 are sized to their headers here; column 2 is then widened per URL by
            // SetWidth.
            SetMinWidth(0);
            SetMinWidth(1);
            DirectoryListView.Columns.Add(new GLColumn(Properties.Resources.DIRECTORY_URL));

            // Each page can yield several rows: one for its own URL and one per entry in
            // FurtherURLs. Every row from the same page shares that page as its Tag and shows its
            // PR, and each URL is checked against the deleted set separately.
            foreach (CPageWithFields fpage in Directories.Pages)
            {
                if (!IsDeletedDir(fpage.URL))
                {
                    GLItem item = new GLItem();
                    item.Tag = fpage;
                    DirectoryListView.Items.Add(item);
                    item.SubItems[0].ChangedEvent += new ChangedEventHandler(DirectoryListControl_ChangedEvent);
                    item.SubItems[1].Text = fpage.PR;
                    item.SubItems[2].Text = fpage.URL;
                    this.AddDir(fpage.URL);
                    this.SetWidth(2, fpage.URL);
                }
                if (fpage.FurtherURLs != null)
                {
                    foreach (string URL in fpage.FurtherURLs)
                    {
                        if (!IsDeletedDir(URL))
                        {
                            GLItem item = new GLItem();
                            item.Tag = fpage;
                            DirectoryListView.Items.Add(item);
                            // Every row hooks ChangedEvent, so its checkbox changes raise
                            // DataChanged and refresh the totals.
                            item.SubItems[0].ChangedEvent += new ChangedEventHandler(DirectoryListControl_ChangedEvent);

                            item.SubItems[1].Text = fpage.PR;
                            item.SubItems[2].Text = URL;

                            this.SetWidth(2, URL);
                            this.AddDir(URL);
                        }
                    }
                }
            }
            UpdateStats();
        }

        /// <summary>
        /// Does no counting when nothing is subscribed. Total counts every row, including rows with
        /// no subitems, while Submitted counts only rows whose first subitem is checked.
        /// </summary>
        private void UpdateStats()
        {
            if (this.DirectoryStatsEvent != null)
            {
                int Total = DirectoryListView.Items.Count;
                int Submitted = 0;

                foreach (GLItem item in DirectoryListView.Items)
                {
                    if (item.SubItems.Count > 0)
                    {
                        if (item.SubItems[0].Checked)
                        {
                            ++Submitted;
                        }
                    }
                }

                this.DirectoryStatsEvent(Total, Submitted);
            }
        }

        void DirectoryListControl_ChangedEvent(object source, ChangedEventArgs e)
        {
            if (DataChangedEvent != null)
            {
                DataChangedEvent(this);
            }

            UpdateStats();
        }

        /// <summary>
        /// Acts on the first selected row only. The change handler stays hooked here, unlike in the
        /// SubmittedDirectories setter, so the check goes through the normal change notification.
        /// </summary>
        public void Mark()
        {
            ArrayList SelectedIndicies = DirectoryListView.SelectedIndicies;
            if (SelectedIndicies.Count > 0)
            {
                int ListIndex = (int)SelectedIndicies[0];
                GLItem item = DirectoryListView.Items[ListIndex];
                if (item.SubItems.Count > 0)
                {
                    item.SubItems[0].Checked = true;
                }
            }
        }
        /// <summary>
        /// Writes one DirStat element per checked row, with the URL lower-cased and PR taken from
        /// the row's Tag page. Status, PageIndex and Captcha get fixed values, and the result is
        /// saved to a fixed file path.
        /// </summary>
        public void OutputFastData()
        {
            CSimpleXmlElement Root = new CSimpleXmlElement("Dirs");
            foreach (GLItem item in DirectoryListView.Items)
            {
                if (item.SubItems.Count > 2 && item.SubItems[0].Checked)
                {
                    CSimpleXmlElement DirStat = Root.AddChildElement("DirStat");
                    CPageWithFields fpage = item.Tag as CPageWithFields;
                    DirStat.AddChildElement("URL", item.SubItems[2].Text.ToLower());
                    DirStat.AddChildElement("PR", fpage.PR);
                    DirStat.AddChildElement("Status", "NOT_VISITED");
                    DirStat.AddChildElement("PageIndex", "0");
                    DirStat.AddChildElement("Captcha", "0");
                }
            }
            Root.SaveTo("c:\\a.dirs", true);
        }
        /// <summary>
        /// The getter returns URL text as displayed, in row order. The setter checks exactly the
        /// rows whose URL is in the list, using a case-sensitive List.Contains, and clears all
        /// checks when given null or an empty list.
        /// </summary>
        public List<string> SubmittedDirectories
        {
            get
            {
                List<string> Directories = new List<string>();
                foreach (GLItem item in DirectoryListView.Items)
                {
                    if (item.SubItems.Count > 2 && item.SubItems[0].Checked)
                    {
                        Directories.Add(item.SubItems[2].Text);
                    }
                }
                return Directories;
            }
            set
            {
                if (value == null || value.Count == 0)
                {
                    foreach (GLItem item in DirectoryListView.Items)
                    {
                        if (item.SubItems.Count > 2)
                        {
                            // The handler is detached around each programmatic change so setting
                            // many checks raises no DataChanged per row. Removing a new delegate
                            // instance works because delegates compare equal by target and method.
                            // A single UpdateStats runs at the end.
                            item.SubItems[0].ChangedEvent -= new ChangedEventHandler(DirectoryListControl_ChangedEvent);
                            item.SubItems[0].Checked = false;
                            item.SubItems[0].ChangedEvent += new ChangedEventHandler(DirectoryListControl_ChangedEvent);
                        }
                    }
                }
                else
                {
                    foreach (GLItem item in DirectoryListView.Items)
                    {
                        if (item.SubItems.Count > 2)
                        {
                            string Directory = item.SubItems[2].Text;
                            item.SubItems[0].ChangedEvent -= new ChangedEventHandler(DirectoryListControl_ChangedEvent);
                            if (value.Contains(Directory))
                            {
                                item.SubItems[0].Checked = true;
                            }
                            else
                            {
                                item.SubItems[0].Checked = false;
                            }
                            item.SubItems[0].ChangedEvent += new ChangedEventHandler(DirectoryListControl_ChangedEvent);
                        }
                    }
                }
                UpdateStats();
            }
        }
        /// <summary>
        /// Searches forward from the row after the first selected one, then wraps to the top,
        /// selecting and scrolling to the first unchecked row found. The selected row itself is
        /// never examined. With rows 0–4, row 2 selected and rows 3 and 4 checked, the first loop
        /// finds nothing and the second returns row 0 if it is unchecked. With no selection the
        /// start is -1, so the first loop covers every row and the second does not run.
        /// </summary>
        public string NextDirectoryURL
        {
            get
            {
                ArrayList SelectedIndicies = DirectoryListView.SelectedIndicies;
                int ListIndex = -1;
                if (SelectedIndicies.Count > 0)
                {
                    ListIndex = (int)SelectedIndicies[0];
                }
                int BeginIndex = ListIndex;
                for (int i = ListIndex + 1; i < DirectoryListView.Items.Count; ++i)
                {
                    GLItem item = DirectoryListView.Items[i];
                    if (item.SubItems.Count > 2 && !item.SubItems[0].Checked)
                    {
                        string Directory = item.SubItems[2].Text;
                        item.Selected = true;
                        this.DirectoryListView.EnsureItemVisible(i);
                        return Directory;
                    }
                }
                for (int i = 0; i < BeginIndex; ++i)
                {
                    GLItem item = DirectoryListView.Items[i];
                    if (item.SubItems.Count > 2 && !item.SubItems[0].Checked)
                    {
                        string Directory = item.SubItems[2].Text;
                        item.Selected = true;
                        this.DirectoryListView.EnsureItemVisible(i);
                        return Directory;
                    }
                }
                // An empty string means no unchecked row was found outside the current selection.
                return "";
            }
        }
        /// <summary>
        /// The URL is added to the deleted set even if no row matches. Matching is
        /// case-insensitive, and only the first matching row is removed.
        /// </summary>
        public void DeleteURL(string URL)
        {
            string LowerURL = URL.ToLower();
            this.AddDeletedDir(URL);
            for (int i = 0; i < DirectoryListView.Items.Count; ++i)
            {
                GLItem item = DirectoryListView.Items[i];
                if (item.SubItems.Count > 2)
                {
                    string ItemURL = item.SubItems[2].Text.ToLower();
                    if (LowerURL.Equals(ItemURL))
                    {
                        DirectoryListView.Items.RemoveAt(i);
                        // The previous row gets the selection; removing row 0 leaves nothing newly
                        // selected.
                        if (i > 0)
                        {
                            DirectoryListView.Items[i - 1].Selected = true;
                        }
                        break;
                    }
                }
            }
            UpdateStats();
        }
        /// <summary>
        /// Returns the Tag page of the first selected row, or null if nothing is selected or the
        /// row lacks a URL subitem. Rows made from FurtherURLs return their parent page.
        /// </summary>
        public CPageWithFields DirectoryPage
        {
            get
            {
                ArrayList SelectedIndicies = DirectoryListView.SelectedIndicies;
                if (SelectedIndicies.Count > 0)
                {
                    int ListIndex = (int)SelectedIndicies[0];
                    GLItem item = DirectoryListView.Items[ListIndex];
                    if (item.SubItems.Count > 2)
                    {
                        return item.Tag as CPageWithFields;
                    }
                }
                return null;
            }
        }
        /// <summary>
        /// Same selection rule as DirectoryPage, but returns the row's URL text, or an empty
        /// string.
        /// </summary>
        public string DirectoryURL
        {
            get
            {
                ArrayList SelectedIndicies = DirectoryListView.SelectedIndicies;
                if (SelectedIndicies.Count > 0)
                {
                    int ListIndex = (int)SelectedIndicies[0];
                    GLItem item = DirectoryListView.Items[ListIndex];
                    if (item.SubItems.Count > 2)
                    {
                        return item.SubItems[2].Text;
                    }
                }
                return "";
            }
        }

        /// <summary>
        /// Raises DirectoryDoubleClicked with this control as sender and no row data. Handlers read
        /// the selection through DirectoryURL or DirectoryPage.
        /// </summary>
        private void DirectoryListView_DoubleClick(object sender, EventArgs e)
        {
            if (this.DirectoryDoubleClickedEvent != null)
            {
                this.DirectoryDoubleClickedEvent(this);
            }
        }
    }
}
