// A small stand-in for the C1.Win.C1Ribbon ribbon library, written for this program.
// The status bar is a control docked at the bottom with a left pane filling the width and a right
// pane RightPaneWidth wide, each a strip showing its items.
using System.ComponentModel;
using System.Windows.Forms;

namespace C1.Win.C1Ribbon
{
    public class C1StatusBar : Control, ISupportInitialize
    {
        private readonly ToolStrip leftStrip = new ToolStrip();
        private readonly ToolStrip rightStrip = new ToolStrip();
        private readonly Panel rightPanel = new Panel();
        private bool initializing;

        public C1StatusBar()
        {
            Dock = DockStyle.Bottom;
            Height = 22;
            LeftPaneItems = new RibbonCollection<RibbonItem>(() => Fill(leftStrip, LeftPaneItems));
            RightPaneItems = new RibbonCollection<RibbonItem>(() => Fill(rightStrip, RightPaneItems));

            foreach (ToolStrip strip in new[] { leftStrip, rightStrip })
            {
                strip.GripStyle = ToolStripGripStyle.Hidden;
                strip.LayoutStyle = ToolStripLayoutStyle.HorizontalStackWithOverflow;
                strip.AutoSize = false;
                strip.Dock = DockStyle.Fill;
            }
            rightPanel.Dock = DockStyle.Right;
            rightPanel.Controls.Add(rightStrip);

            // Fill first, then Right: docking lays out the last-added control first.
            Controls.Add(leftStrip);
            Controls.Add(rightPanel);
        }

        public RibbonCollection<RibbonItem> LeftPaneItems { get; }
        public RibbonCollection<RibbonItem> RightPaneItems { get; }

        public int RightPaneWidth
        {
            get => rightPanel.Width;
            set => rightPanel.Width = value;
        }

        public void BeginInit()
        {
            initializing = true;
        }

        public void EndInit()
        {
            initializing = false;
            Fill(leftStrip, LeftPaneItems);
            Fill(rightStrip, RightPaneItems);
        }

        private void Fill(ToolStrip strip, RibbonCollection<RibbonItem> items)
        {
            if (initializing)
            {
                return;
            }
            strip.SuspendLayout();
            strip.Items.Clear();
            foreach (RibbonItem item in items)
            {
                strip.Items.Add(item.ToolItem);
            }
            strip.ResumeLayout();
        }
    }
}
