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
        private readonly ToolStrip tabStrip = new ToolStrip();
        private readonly ToolStrip groupStrip = new ToolStrip();
        private RibbonTab selected;
        private bool initializing;

        public C1Ribbon()
        {
            Dock = DockStyle.Top;
            Height = 143;
            Tabs = new RibbonCollection<RibbonTab>(TabsChanged);
            QatHolder = new RibbonQat();

            tabStrip.GripStyle = ToolStripGripStyle.Hidden;
            tabStrip.Dock = DockStyle.Top;

            groupStrip.GripStyle = ToolStripGripStyle.Hidden;
            // Flow keeps every item at its own size and wraps instead of hiding items in an overflow.
            groupStrip.LayoutStyle = ToolStripLayoutStyle.Flow;
            groupStrip.AutoSize = false;
            groupStrip.Dock = DockStyle.Fill;

            // Fill first, then Top: docking lays out the last-added control first.
            Controls.Add(groupStrip);
            Controls.Add(tabStrip);
        }

        public RibbonCollection<RibbonTab> Tabs { get; }
        public RibbonApplicationMenu ApplicationMenuHolder { get; set; }
        public RibbonConfigToolBar ConfigToolBarHolder { get; set; }
        public RibbonQat QatHolder { get; set; }
        public RibbonQat Qat => QatHolder;

        public void BeginInit()
        {
            initializing = true;
        }

        public void EndInit()
        {
            initializing = false;
            TabsChanged();
        }

        private void TabsChanged()
        {
            if (initializing)
            {
                return;
            }
            tabStrip.Items.Clear();
            foreach (RibbonTab tab in Tabs)
            {
                tab.Owner = this;
                tabStrip.Items.Add(tab.Header);
            }
            if (selected == null && Tabs.Count > 0)
            {
                selected = Tabs[0];
            }
            ShowSelected();
        }

        // Called by a tab when its caption is clicked.
        internal void SelectTab(RibbonTab tab)
        {
            if (tab == selected)
            {
                return;
            }
            selected = tab;
            ShowSelected();
            tab.RaiseSelect();
        }

        // Called by a tab when its groups, or a group's items, change.
        internal void TabChanged(RibbonTab tab)
        {
            if (!initializing && tab == selected)
            {
                ShowSelected();
            }
        }

        private void ShowSelected()
        {
            foreach (RibbonTab tab in Tabs)
            {
                tab.Header.Checked = tab == selected;
            }
            groupStrip.SuspendLayout();
            groupStrip.Items.Clear();
            if (selected != null)
            {
                bool first = true;
                foreach (RibbonGroup group in selected.Groups)
                {
                    if (!first)
                    {
                        groupStrip.Items.Add(group.Divider);
                    }
                    first = false;
                    groupStrip.Items.Add(group.Caption);
                    foreach (RibbonItem item in group.Items)
                    {
                        groupStrip.Items.Add(item.ToolItem);
                    }
                }
            }
            groupStrip.ResumeLayout();
        }
    }

    public class RibbonTab
    {
        internal readonly ToolStripButton Header = new ToolStripButton();
        internal C1Ribbon Owner;

        public RibbonTab()
        {
            Groups = new RibbonCollection<RibbonGroup>(GroupsChanged);
            Header.Click += (s, e) => Owner?.SelectTab(this);
        }

        public string ID { get; set; }
        public string Text { get => Header.Text; set => Header.Text = value; }
        public string ToolTip { get => Header.ToolTipText; set => Header.ToolTipText = value; }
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
                group.Owner = this;
            }
            Owner?.TabChanged(this);
        }
    }

    public class RibbonGroup
    {
        internal readonly ToolStripLabel Caption = new ToolStripLabel();
        internal readonly ToolStripSeparator Divider = new ToolStripSeparator();
        internal RibbonTab Owner;

        public RibbonGroup()
        {
            Caption.Font = new Font(Caption.Font, FontStyle.Bold);
            Caption.ForeColor = Color.DimGray;
            Items = new RibbonCollection<RibbonItem>(() => Owner?.GroupsChanged());
        }

        public string ID { get; set; }
        public string Text { get => Caption.Text; set => Caption.Text = value; }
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
