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
        internal readonly ToolStripItem mToolItem;

        // ToolStripItem.Visible reads false while its strip is not on screen (another tab is
        // selected, the form is not shown yet), so the value the program set is kept here.
        private bool mVisible = true;

        internal RibbonItem(ToolStripItem toolItem)
        {
            mToolItem = toolItem;
        }

        public string ID { get; set; }

        internal bool VisibleValue
        {
            get => mVisible;
            set
            {
                mVisible = value;
                mToolItem.Visible = value;
            }
        }
    }

    public class RibbonButton : RibbonItem
    {
        private readonly ToolStripButton mButton;
        private Image mLargeImage;
        private Image mSmallImage;

        public RibbonButton() : this("")
        {
        }

        public RibbonButton(string text) : base(new ToolStripButton(text))
        {
            mButton = (ToolStripButton)mToolItem;
            mButton.ImageScaling = ToolStripItemImageScaling.None;
            mButton.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageAboveText;
            mButton.Click += (s, e) => Click?.Invoke(this, e);
        }

        public string Text { get => mButton.Text; set => mButton.Text = value; }
        public string ToolTip { get => mButton.ToolTipText; set => mButton.ToolTipText = value; }
        public bool Visible { get => VisibleValue; set => VisibleValue = value; }
        public object Tag { get; set; }

        // Buttons show their large image; the small one is used only when there is no large one.
        public Image LargeImage
        {
            get => mLargeImage;
            set { mLargeImage = value; mButton.Image = mLargeImage ?? mSmallImage; }
        }

        public Image SmallImage
        {
            get => mSmallImage;
            set { mSmallImage = value; mButton.Image = mLargeImage ?? mSmallImage; }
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

        public string Text { get => mToolItem.Text; set => mToolItem.Text = value; }
        public string ToolTip { get => mToolItem.ToolTipText; set => mToolItem.ToolTipText = value; }
        public bool Visible { get => VisibleValue; set => VisibleValue = value; }
    }

    // A toggle button that draws a check box in front of its text.
    public class RibbonCheckBox : RibbonItem
    {
        private readonly ToolStripButton mButton;

        public RibbonCheckBox() : base(new ToolStripButton())
        {
            mButton = (ToolStripButton)mToolItem;
            mButton.CheckOnClick = true;
            mButton.DisplayStyle = ToolStripItemDisplayStyle.ImageAndText;
            mButton.ImageScaling = ToolStripItemImageScaling.None;
            mButton.Image = Glyph(false);
            mButton.CheckedChanged += (s, e) =>
            {
                mButton.Image = Glyph(mButton.Checked);
                CheckedChanged?.Invoke(this, e);
            };
        }

        public string Text { get => mButton.Text; set => mButton.Text = value; }
        public string ToolTip { get => mButton.ToolTipText; set => mButton.ToolTipText = value; }
        public bool Checked { get => mButton.Checked; set => mButton.Checked = value; }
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
        private readonly ToolStripProgressBar mBar;

        public RibbonProgressBar() : base(new ToolStripProgressBar())
        {
            mBar = (ToolStripProgressBar)mToolItem;
            mBar.Minimum = 0;
            mBar.Maximum = 100;
        }

        public string ToolTip { get => mBar.ToolTipText; set => mBar.ToolTipText = value; }
        public int Value { get => mBar.Value; set => mBar.Value = value; }
    }

    // A drop-down button whose list is Items; choosing an entry raises that entry's Click.
    public class RibbonMenu : RibbonItem
    {
        private readonly ToolStripDropDownButton mMenu;

        public RibbonMenu() : base(new ToolStripDropDownButton())
        {
            mMenu = (ToolStripDropDownButton)mToolItem;
            Items = new RibbonCollection<RibbonItem>(FillDropDown);
            mMenu.DropDownOpening += (s, e) => DropDown?.Invoke(this, e);
            mMenu.MouseEnter += (s, e) => MouseEnter?.Invoke(this, e);
        }

        public string Text { get => mMenu.Text; set => mMenu.Text = value; }
        public string ToolTip { get => mMenu.ToolTipText; set => mMenu.ToolTipText = value; }
        public bool GripHandleVisible { get; set; }
        public RibbonCollection<RibbonItem> Items { get; }

        public event EventHandler DropDown;
        public event EventHandler MouseEnter;

        private void FillDropDown()
        {
            mMenu.DropDownItems.Clear();
            foreach (RibbonItem item in Items)
            {
                mMenu.DropDownItems.Add(item.mToolItem);
            }
        }
    }
}
