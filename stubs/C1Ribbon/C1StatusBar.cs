// A small stand-in for the C1.Win.C1Ribbon ribbon library, written for this program.
// The status bar is a control docked at the bottom with a left pane filling the width and a right
// pane RightPaneWidth wide, each a strip showing its items.
using System.ComponentModel;
using System.Windows.Forms;

namespace C1.Win.C1Ribbon
{
    public class C1StatusBar : Control, ISupportInitialize
    {
        private readonly ToolStrip mLeftStrip = new ToolStrip();
        private readonly ToolStrip mRightStrip = new ToolStrip();
        private readonly Panel mRightPanel = new Panel();
        private bool mInitializing;

        public C1StatusBar()
        {
            Dock = DockStyle.Bottom;
            Height = 22;
            LeftPaneItems = new RibbonCollection<RibbonItem>(() => Fill(mLeftStrip, LeftPaneItems));
            RightPaneItems = new RibbonCollection<RibbonItem>(() => Fill(mRightStrip, RightPaneItems));

            foreach (ToolStrip strip in new[] { mLeftStrip, mRightStrip })
            {
                strip.GripStyle = ToolStripGripStyle.Hidden;
                strip.LayoutStyle = ToolStripLayoutStyle.HorizontalStackWithOverflow;
                strip.AutoSize = false;
                strip.Dock = DockStyle.Fill;
            }
            mRightPanel.Dock = DockStyle.Right;
            mRightPanel.Controls.Add(mRightStrip);

            // Fill first, then Right: docking lays out the last-added control first.
            Controls.Add(mLeftStrip);
            Controls.Add(mRightPanel);
        }

        public RibbonCollection<RibbonItem> LeftPaneItems { get; }
        public RibbonCollection<RibbonItem> RightPaneItems { get; }

        public int RightPaneWidth
        {
            get => mRightPanel.Width;
            set => mRightPanel.Width = value;
        }

        public void BeginInit()
        {
            mInitializing = true;
        }

        public void EndInit()
        {
            mInitializing = false;
            Fill(mLeftStrip, LeftPaneItems);
            Fill(mRightStrip, RightPaneItems);
        }

        private void Fill(ToolStrip strip, RibbonCollection<RibbonItem> items)
        {
            if (mInitializing)
            {
                return;
            }
            strip.SuspendLayout();
            strip.Items.Clear();
            foreach (RibbonItem item in items)
            {
                strip.Items.Add(item.mToolItem);
            }
            strip.ResumeLayout();
        }
    }
}
