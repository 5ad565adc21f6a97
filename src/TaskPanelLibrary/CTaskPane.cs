using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace TaskPanelLibrary
{
    /// <summary>
    /// One pane of a CTaskPanes: a TitledPanel (rounded body, title band, shadow) holding a column
    /// of clickable options. Font and ForeColor are the title's; the options use ActionFont and
    /// ActionForeColor. Clicking an option raises TakeActionEvent with the tag given to AddOption.
    /// </summary>
    public class CTaskPane : TitledPanel
    {
        public event CTaskPanes.TakeAction TakeActionEvent;

        private ArrayList mOptions = new ArrayList();
        private Font mActionFont;
        private Color mActionForeColor = Color.Black;
        private Color mActionBackColor = Color.Transparent;
        private Color mButtonDownColor = Color.Orange;
        private Color mButtonMouseOverColor = Color.LightGreen;
        private int mLeftMargin = 10;
        private int mRightMargin = 10;
        private int mActionMargin = 10;
        private int mPostTitleMargin = 4;

        public CTaskPane()
        {
            InitializeComponent();
            mActionFont = Font;
            FitTitle();
        }

        #region Component Designer generated code
        private void InitializeComponent()
        {
            this.SuspendLayout();
            this.Name = "CTaskPane";
            this.RoundBottom = true;
            this.RoundTop = true;
            this.ShadowWidth = 4;
            this.Size = new System.Drawing.Size(200, 100);
            this.ResumeLayout(false);
        }
        #endregion

        #region " Properties "

        /// <summary>
        /// The body gradient runs from TopColor to BottomColor; these are TitledPanel's fill colours.
        /// </summary>
        public Color TopColor
        {
            get { return FillColor; }
            set { FillColor = value; }
        }

        public Color BottomColor
        {
            get { return FillToColor; }
            set { FillToColor = value; }
        }

        public Font ActionFont
        {
            get { return mActionFont; }
            set { mActionFont = value; StyleOptions(); }
        }

        public Color ActionForeColor
        {
            get { return mActionForeColor; }
            set { mActionForeColor = value; StyleOptions(); }
        }

        public Color ActionBackColor
        {
            get { return mActionBackColor; }
            set { mActionBackColor = value; StyleOptions(); }
        }

        /// <summary>
        /// The option text colour while the mouse button is held down on an option.
        /// </summary>
        public Color ButtonDownColor
        {
            get { return mButtonDownColor; }
            set { mButtonDownColor = value; }
        }

        /// <summary>
        /// The option text colour while the mouse is over an option.
        /// </summary>
        public Color ButtonMouseOverColor
        {
            get { return mButtonMouseOverColor; }
            set { mButtonMouseOverColor = value; }
        }

        /// <summary>
        /// The margins take effect at the next RePositionAllActions. Left and right are measured
        /// from the pane's left edge and from the right edge of its body (inside the shadow).
        /// </summary>
        public int LeftMargin
        {
            get { return mLeftMargin; }
            set { mLeftMargin = value; }
        }

        public int RightMargin
        {
            get { return mRightMargin; }
            set { mRightMargin = value; }
        }

        /// <summary>
        /// The vertical gap between two options.
        /// </summary>
        public int ActionMargin
        {
            get { return mActionMargin; }
            set { mActionMargin = value; }
        }

        /// <summary>
        /// The vertical gap between the title band and the first option.
        /// </summary>
        public int PostTitleMargin
        {
            get { return mPostTitleMargin; }
            set { mPostTitleMargin = value; }
        }

        /// <summary>
        /// Width that shows the title and the widest option whole: the title with its inset on
        /// both sides, or the option between LeftMargin and RightMargin, plus the shadow.
        /// </summary>
        public int DesiredWidth
        {
            get
            {
                int Widest = 0;
                foreach (Label Option in mOptions)
                {
                    Widest = Math.Max(Widest, Option.PreferredSize.Width);
                }
                int Inset = TopPadding - (int)(TopPadding * TitleHeightRatio);
                int TitleWidth = (int)Math.Ceiling(MeasureTitle().Width) + (2 * Inset) + (2 * Edge);
                return Math.Max(TitleWidth, Widest + mLeftMargin + mRightMargin) + ShadowSpace;
            }
        }

        /// <summary>
        /// TitledPanel paints its body one pixel inside its border.
        /// </summary>
        private int Edge
        {
            get { return BorderWidth + 2; }
        }

        private int ShadowSpace
        {
            get { return Shadow ? ShadowWidth : 0; }
        }

        #endregion

        /// <summary>
        /// The option is a Label tagged with Tag; it is placed by the next RePositionAllActions.
        /// </summary>
        public void AddOption(string Option, int Tag)
        {
            Label OptionLabel = new Label();
            OptionLabel.AutoSize = false;
            OptionLabel.Text = Option;
            OptionLabel.Tag = Tag;
            OptionLabel.Cursor = Cursors.Hand;
            OptionLabel.TextAlign = ContentAlignment.MiddleLeft;
            OptionLabel.Click += new EventHandler(this.Option_Click);
            OptionLabel.MouseEnter += new EventHandler(this.Option_MouseEnter);
            OptionLabel.MouseLeave += new EventHandler(this.Option_MouseLeave);
            OptionLabel.MouseDown += new MouseEventHandler(this.Option_MouseDown);
            OptionLabel.MouseUp += new MouseEventHandler(this.Option_MouseUp);
            mOptions.Add(OptionLabel);
            Controls.Add(OptionLabel);
            StyleOptions();
        }

        /// <summary>
        /// Stacks the options in the order added, PostTitleMargin below the title band and
        /// ActionMargin apart, each as tall as its text and as wide as the margins allow. Returns
        /// the pane height that shows them all; the pane's own Height is left to the caller.
        /// </summary>
        public int RePositionAllActions()
        {
            FitTitle();
            int OptionWidth = Math.Max(0, Width - ShadowSpace - mLeftMargin - mRightMargin);
            int Bottom = Edge + TopPadding + mPostTitleMargin;
            int Gap = 0;
            foreach (Label Option in mOptions)
            {
                Option.SetBounds(mLeftMargin, Bottom + Gap, OptionWidth, Option.PreferredSize.Height);
                Bottom = Option.Bottom;
                Gap = mActionMargin;
            }
            return Bottom + Edge + ShadowSpace;
        }

        #region " Title "

        protected override void OnFontChanged(EventArgs e)
        {
            base.OnFontChanged(e);
            TitleFont = Font;
            FitTitle();
        }

        protected override void OnForeColorChanged(EventArgs e)
        {
            base.OnForeColorChanged(e);
            TitleTextColor = ForeColor;
        }

        /// <summary>
        /// TitledPanel gives the title text (int)(TopPadding * TitleHeightRatio) - BorderWidth - 2
        /// pixels of height, so the band is made just tall enough for TitleFont.
        /// </summary>
        private void FitTitle()
        {
            TopPadding = (int)Math.Ceiling((TitleFont.Height + Edge) / TitleHeightRatio);
        }

        /// <summary>
        /// Measured as TitledPanel draws it, with Graphics.DrawString.
        /// </summary>
        private SizeF MeasureTitle()
        {
            using (Bitmap Bmp = new Bitmap(1, 1))
            using (Graphics G = Graphics.FromImage(Bmp))
            {
                return G.MeasureString(Title, TitleFont);
            }
        }

        #endregion

        #region " Options "

        private void StyleOptions()
        {
            foreach (Label Option in mOptions)
            {
                Option.Font = mActionFont;
                Option.ForeColor = mActionForeColor;
                Option.BackColor = mActionBackColor;
            }
        }

        private void Option_Click(object sender, EventArgs e)
        {
            if (TakeActionEvent != null)
            {
                TakeActionEvent(this, (int)((Label)sender).Tag);
            }
        }

        private void Option_MouseEnter(object sender, EventArgs e)
        {
            ((Label)sender).ForeColor = mButtonMouseOverColor;
        }

        private void Option_MouseLeave(object sender, EventArgs e)
        {
            ((Label)sender).ForeColor = mActionForeColor;
        }

        private void Option_MouseDown(object sender, MouseEventArgs e)
        {
            ((Label)sender).ForeColor = mButtonDownColor;
        }

        /// <summary>
        /// A release outside the option (the press was dragged off it) returns to the plain colour.
        /// </summary>
        private void Option_MouseUp(object sender, MouseEventArgs e)
        {
            Label Option = (Label)sender;
            Option.ForeColor = Option.ClientRectangle.Contains(e.Location) ? mButtonMouseOverColor : mActionForeColor;
        }

        #endregion
    }
}
