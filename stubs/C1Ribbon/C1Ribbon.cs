// A small stand-in for the C1.Win.C1Ribbon ribbon library, written for this program.
// The ribbon is a control docked at the top: a strip of tab captions, and under it a strip with
// the selected tab's groups (each group's caption, then its items).
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace C1.Win.C1Ribbon
{
    public class C1Ribbon : Control, ISupportInitialize
    {
        private readonly ToolStrip mTabStrip = new ToolStrip();
        private readonly ToolStrip mGroupStrip = new ToolStrip();
        private RibbonTab mSelected;
        private bool mInitializing;

        public C1Ribbon()
        {
            Dock = DockStyle.Top;
            Height = 143;
            Tabs = new RibbonCollection<RibbonTab>(TabsChanged);
            QatHolder = new RibbonQat();

            mTabStrip.GripStyle = ToolStripGripStyle.Hidden;
            mTabStrip.Dock = DockStyle.Top;

            mGroupStrip.GripStyle = ToolStripGripStyle.Hidden;
            // Flow keeps every item at its own size and wraps instead of hiding items in an overflow.
            mGroupStrip.LayoutStyle = ToolStripLayoutStyle.Flow;
            mGroupStrip.AutoSize = false;
            mGroupStrip.Dock = DockStyle.Fill;

            // Fill first, then Top: docking lays out the last-added control first.
            Controls.Add(mGroupStrip);
            Controls.Add(mTabStrip);
        }

        public RibbonCollection<RibbonTab> Tabs { get; }
        public RibbonApplicationMenu ApplicationMenuHolder { get; set; }
        public RibbonConfigToolBar ConfigToolBarHolder { get; set; }
        public RibbonQat QatHolder { get; set; }
        public RibbonQat Qat => QatHolder;

        public void BeginInit()
        {
            mInitializing = true;
        }

        public void EndInit()
        {
            mInitializing = false;
            TabsChanged();
        }

        private void TabsChanged()
        {
            if (mInitializing)
            {
                return;
            }
            mTabStrip.Items.Clear();
            foreach (RibbonTab tab in Tabs)
            {
                tab.mOwner = this;
                mTabStrip.Items.Add(tab.mHeader);
            }
            if (mSelected == null && Tabs.Count > 0)
            {
                mSelected = Tabs[0];
            }
            ShowSelected();
        }

        // Called by a tab when its caption is clicked.
        internal void SelectTab(RibbonTab tab)
        {
            if (tab == mSelected)
            {
                return;
            }
            mSelected = tab;
            ShowSelected();
            tab.RaiseSelect();
        }

        // Called by a tab when its groups, or a group's items, change.
        internal void TabChanged(RibbonTab tab)
        {
            if (!mInitializing && tab == mSelected)
            {
                ShowSelected();
            }
        }

        private void ShowSelected()
        {
            foreach (RibbonTab tab in Tabs)
            {
                tab.mHeader.Checked = tab == mSelected;
            }
            mGroupStrip.SuspendLayout();
            mGroupStrip.Items.Clear();
            if (mSelected != null)
            {
                bool first = true;
                foreach (RibbonGroup group in mSelected.Groups)
                {
                    if (!first)
                    {
                        mGroupStrip.Items.Add(group.mDivider);
                    }
                    first = false;
                    mGroupStrip.Items.Add(group.mCaption);
                    foreach (RibbonItem item in group.Items)
                    {
                        mGroupStrip.Items.Add(item.mToolItem);
                    }
                }
            }
            mGroupStrip.ResumeLayout();
        }
    }

    public class RibbonTab
    {
        internal readonly ToolStripButton mHeader = new ToolStripButton();
        internal C1Ribbon mOwner;

        public RibbonTab()
        {
            Groups = new RibbonCollection<RibbonGroup>(GroupsChanged);
            mHeader.Click += (s, e) => mOwner?.SelectTab(this);
        }

        public string ID { get; set; }
        public string Text { get => mHeader.Text; set => mHeader.Text = value; }
        public string ToolTip { get => mHeader.ToolTipText; set => mHeader.ToolTipText = value; }
        public RibbonCollection<RibbonGroup> Groups { get; }

        public event EventHandler Select;

        internal void RaiseSelect()
        {
            Select?.Invoke(this, EventArgs.Empty);
        }

        internal void GroupsChanged()
        {
            foreach (RibbonGroup group in Groups)
            {
                group.mOwner = this;
            }
            mOwner?.TabChanged(this);
        }
    }

    public class RibbonGroup
    {
        internal readonly ToolStripLabel mCaption = new ToolStripLabel();
        internal readonly ToolStripSeparator mDivider = new ToolStripSeparator();
        internal RibbonTab mOwner;

        public RibbonGroup()
        {
            mCaption.Font = new Font(mCaption.Font, FontStyle.Bold);
            mCaption.ForeColor = Color.DimGray;
            Items = new RibbonCollection<RibbonItem>(() => mOwner?.GroupsChanged());
        }

        public string ID { get; set; }
        public string Text { get => mCaption.Text; set => mCaption.Text = value; }
        public RibbonCollection<RibbonItem> Items { get; }
    }

    // The application menu, configuration toolbar and quick access toolbar are not drawn; the
    // program hides the first and the last.
    public class RibbonApplicationMenu
    {
        public string ID { get; set; }
        public bool Visible { get; set; }
    }

    public class RibbonConfigToolBar
    {
        public string ID { get; set; }
    }

    public class RibbonQat
    {
        public string ID { get; set; }
        public bool Visible { get; set; }
    }
}
