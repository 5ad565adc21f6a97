// A small stand-in for the C1.Win.C1Ribbon ribbon library, written for this program.
// Each ribbon item owns one WinForms ToolStripItem and forwards its properties to it, so a change
// made at run time shows at once wherever the item is displayed.
using System;
using System.Drawing;
using System.Windows.Forms;

namespace C1.Win.C1Ribbon
{
    public enum TextImageRelation
    {
        ImageAboveText
    }

    public abstract class RibbonItem
    {
        internal readonly ToolStripItem ToolItem;

        // ToolStripItem.Visible reads false while its strip is not on screen (another tab is
        // selected, the form is not shown yet), so the value the program set is kept here.
        private bool visible = true;

        internal RibbonItem(ToolStripItem toolItem)
        {
            ToolItem = toolItem;
        }

        public string ID { get; set; }

        internal bool VisibleValue
        {
            get => visible;
            set
            {
                visible = value;
                ToolItem.Visible = value;
            }
        }
    }

    public class RibbonButton : RibbonItem
    {
        private readonly ToolStripButton button;
        private Image largeImage;
        private Image smallImage;

        public RibbonButton() : this("")
        {
        }

        public RibbonButton(string text) : base(new ToolStripButton(text))
        {
            button = (ToolStripButton)ToolItem;
            button.ImageScaling = ToolStripItemImageScaling.None;
            button.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageAboveText;
            button.Click += (s, e) => Click?.Invoke(this, e);
        }

        public string Text { get => button.Text; set => button.Text = value; }
        public string ToolTip { get => button.ToolTipText; set => button.ToolTipText = value; }
        public bool Visible { get => VisibleValue; set => VisibleValue = value; }
        public object Tag { get; set; }

        // Buttons show their large image; the small one is used only when there is no large one.
        public Image LargeImage
        {
            get => largeImage;
            set { largeImage = value; button.Image = largeImage ?? smallImage; }
        }

        public Image SmallImage
        {
            get => smallImage;
            set { smallImage = value; button.Image = largeImage ?? smallImage; }
        }

        // ImageAboveText is the only layout; the button is built that way.
        public TextImageRelation TextImageRelation { get; set; }

        public event EventHandler Click;
    }

    public class RibbonLabel : RibbonItem
    {
        public RibbonLabel() : base(new ToolStripLabel())
        {
        }

        public string Text { get => ToolItem.Text; set => ToolItem.Text = value; }
        public string ToolTip { get => ToolItem.ToolTipText; set => ToolItem.ToolTipText = value; }
        public bool Visible { get => VisibleValue; set => VisibleValue = value; }
    }

    // A toggle button that draws a check box in front of its text.
    public class RibbonCheckBox : RibbonItem
    {
        private readonly ToolStripButton button;

        public RibbonCheckBox() : base(new ToolStripButton())
        {
            button = (ToolStripButton)ToolItem;
            button.CheckOnClick = true;
            button.DisplayStyle = ToolStripItemDisplayStyle.ImageAndText;
            button.ImageScaling = ToolStripItemImageScaling.None;
            button.Image = Glyph(false);
            button.CheckedChanged += (s, e) =>
            {
                button.Image = Glyph(button.Checked);
                CheckedChanged?.Invoke(this, e);
            };
        }

        public string Text { get => button.Text; set => button.Text = value; }
        public string ToolTip { get => button.ToolTipText; set => button.ToolTipText = value; }
        public bool Checked { get => button.Checked; set => button.Checked = value; }
        public bool Visible { get => VisibleValue; set => VisibleValue = value; }

        public event EventHandler CheckedChanged;

        private static Image Glyph(bool isChecked)
        {
            Bitmap glyph = new Bitmap(13, 13);
            using (Graphics g = Graphics.FromImage(glyph))
            {
                ControlPaint.DrawCheckBox(g, 0, 0, 13, 13, isChecked ? ButtonState.Checked : ButtonState.Normal);
            }
            return glyph;
        }
    }

    public class RibbonSeparator : RibbonItem
    {
        public RibbonSeparator() : base(new ToolStripSeparator())
        {
        }
    }

    public class RibbonProgressBar : RibbonItem
    {
        private readonly ToolStripProgressBar bar;

        public RibbonProgressBar() : base(new ToolStripProgressBar())
        {
            bar = (ToolStripProgressBar)ToolItem;
            bar.Minimum = 0;
            bar.Maximum = 100;
        }

        public string ToolTip { get => bar.ToolTipText; set => bar.ToolTipText = value; }
        public int Value { get => bar.Value; set => bar.Value = value; }
    }

    // A drop-down button whose list is Items; choosing an entry raises that entry's Click.
    public class RibbonMenu : RibbonItem
    {
        private readonly ToolStripDropDownButton menu;

        public RibbonMenu() : base(new ToolStripDropDownButton())
        {
            menu = (ToolStripDropDownButton)ToolItem;
            Items = new RibbonCollection<RibbonItem>(FillDropDown);
            menu.DropDownOpening += (s, e) => DropDown?.Invoke(this, e);
            menu.MouseEnter += (s, e) => MouseEnter?.Invoke(this, e);
        }

        public string Text { get => menu.Text; set => menu.Text = value; }
        public string ToolTip { get => menu.ToolTipText; set => menu.ToolTipText = value; }
        public bool GripHandleVisible { get; set; }
        public RibbonCollection<RibbonItem> Items { get; }

        public event EventHandler DropDown;
        public event EventHandler MouseEnter;

        private void FillDropDown()
        {
            menu.DropDownItems.Clear();
            foreach (RibbonItem item in Items)
            {
                menu.DropDownItems.Add(item.ToolItem);
            }
        }
    }
}
