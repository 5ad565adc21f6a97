/*
 * Stacks a list of task panes down a control painted with a vertical gradient, and pushes one
 * shared set of colours, fonts, margins and corner radius onto every pane. Every style setter
 * routes through SetPropertiesIfLoaded, so values set before the Load event are only stored; Load
 * then sets mLoaded and runs SetProperties once, and each later change restyles, relays out and
 * repaints at once. SetProperties makes two passes: the first applies styles and finds the widest
 * pane, the second gives all panes that width and positions them top to bottom. Action events
 * raised by the panes are re-raised through this control's own TakeActionEvent.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Windows.Forms;
using System.Drawing;
using System.Drawing.Drawing2D;

namespace TaskPanelLibrary
{
    public class CTaskPanes : System.Windows.Forms.UserControl 
    {
        private System.ComponentModel.IContainer components;

        /// <summary>
        /// Tag carries the integer that was given to AddOption for the chosen action.
        /// </summary>
        public delegate void TakeAction(object sender, int Tag);
        public event TakeAction TakeActionEvent;

        private Color mTopColor = Color.DarkGreen;
        private Color mBottomColor = Color.Green;
        private Color mTaskPaneTopColor = Color.DarkGreen;
        private Color mTaskPaneTitleForeColor = Color.Black;
        private Color mTaskPaneActionForeColor = Color.Black;
        private Color mTaskPaneActionBackColor = Color.Blue;
        private Color mTaskPaneBottomColor = Color.Green;
        /// <summary>
        /// Holds CTaskPane instances in the order AddPane created them, which is also their
        /// top-to-bottom order on screen.
        /// </summary>
        ArrayList mPanes = new ArrayList();
        private int mTaskPaneCornerRadius = 10;
        private Color mTaskPaneShadowColor = Color.Gray;
        private Color mTaskPaneTitleFromColor = Color.PaleGreen;
        private Color mTaskPaneTitleToColor = Color.White;
        private int mActionLeftMargin = 10;
        private int mActionRightMargin = 10;
        private int mActionYMargin = 10;
        private int mPostTitleMargin = 4;
        private int mPostActionsMargin = 4;

        private Color mButtonDownColor = Color.Orange;
        private Color mButtonMouseOverColor = Color.LightGreen;

        public CTaskPanes()
        {
            InitializeComponent();
            // Runs after InitializeComponent, so both pane fonts start as the control's own Font
            // until a property overrides them.
            mTaskPaneTitleFont = Font;
            mTaskPaneActionFont = Font;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.SuspendLayout();
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.DoubleBuffered = true;
            this.Name = "CTaskPanes";
            this.Size = new Size(345, 504);
            this.Load += new EventHandler(this.CTaskPanes_Load);
            this.Paint += new PaintEventHandler(this.CTaskPanes_Paint);
            this.SizeChanged += new EventHandler(this.CTaskPanes_SizeChanged);
            this.ResumeLayout(false);
        }

        #region " Properties "

        private Font mTaskPaneTitleFont;
        public Font TaskPaneTitleFont
        {
            get
            {
                return mTaskPaneTitleFont;
            }
            set
            {
                mTaskPaneTitleFont = value;
                SetPropertiesIfLoaded();
            }
        }

        public Color TaskPaneTitleForeColor
        {
            get
            {
                return mTaskPaneTitleForeColor;
            }
            set
            {
                mTaskPaneTitleForeColor = value;
                SetPropertiesIfLoaded();
            }
        }
        public Color TaskPaneActionForeColor
        {
            get
            {
                return mTaskPaneActionForeColor;
            }
            set
            {
                mTaskPaneActionForeColor = value;
                SetPropertiesIfLoaded();
            }
        }
        public Color TaskPaneActionBackColor
        {
            get
            {
                return mTaskPaneActionBackColor;
            }
            set
            {
                mTaskPaneActionBackColor = value;
                SetPropertiesIfLoaded();
            }
        }
        private Font mTaskPaneActionFont;

        

        public Font TaskPaneActionFont
        {
            get
            {
                return mTaskPaneActionFont;
            }
            set
            {
                mTaskPaneActionFont = value;
                SetPropertiesIfLoaded();
            }
        }


        private void CTaskPanes_Paint(object sender, PaintEventArgs e)
        {
            // A zero height would give the gradient brush below two identical end points, so
            // nothing is painted until the control has area.
            if (ClientRectangle.Height == 0)
            {
                return;
            }
            if (ClientRectangle.Width == 0)
            {
                return;
            }
            // The gradient runs from the top edge down to Height, so TopColor is at the top and
            // BottomColor at the bottom.
            LinearGradientBrush LinearBrush = new LinearGradientBrush(new Point(0, 0), new Point(0, Height), mTopColor, mBottomColor);
            e.Graphics.FillRectangle(LinearBrush, ClientRectangle);
            LinearBrush.Dispose();
        }


        public Color TaskPaneTitleFromColor
        {
            get
            {
                return mTaskPaneTitleFromColor;
            }
            set
            {
                mTaskPaneTitleFromColor = value;
                SetPropertiesIfLoaded();
            }
        }
        public Color TaskPaneTitleToColor
        {
            get
            {
                return mTaskPaneTitleToColor;
            }
            set
            {
                mTaskPaneTitleToColor = value;
                SetPropertiesIfLoaded();
            }
        }


        public int TaskPaneCornerRadius
        {
            get
            {
                return mTaskPaneCornerRadius;
            }
            set
            {
                mTaskPaneCornerRadius = value;
                SetPropertiesIfLoaded();
            }
        }




        /// <summary>
        /// Adds the pane to both the layout list and Controls but does not call SetProperties, so a
        /// pane added after Load is not styled or placed until some property setter triggers a
        /// layout.
        /// </summary>
        public CTaskPane AddPane(string Title)
        {
            CTaskPane Pane = new CTaskPane();
            mPanes.Add(Pane);
            Controls.Add(Pane);
            Pane.Title = Title;
            return Pane;
        }

        private int mFirstPaneYOffset = 10;
        private int mSecondPaneYOffset = 10;
        private int mPaneXOffset = 10;


        public int FirstPaneYOffset
        {
            get
            {
                return mFirstPaneYOffset;
            }
            set
            {
                mFirstPaneYOffset = value;
                SetPropertiesIfLoaded();
            }
        }
        public int SecondPaneYOffset
        {
            get
            {
                return mSecondPaneYOffset;
            }
            set
            {
                mSecondPaneYOffset = value;
                SetPropertiesIfLoaded();
            }
        }

        public int PaneXOffset
        {
            get
            {
                return mPaneXOffset;
            }
            set
            {
                mPaneXOffset = value;
                SetPropertiesIfLoaded();
            }
        }
        public int DesiredWidth
        {
            get
            {
                // Reports the space needed for the widest pane, with PaneXOffset on both sides;
                // e.g. MinPaneWidth 150, mGreatestWidth 200 and PaneXOffset 10 give 220.
                if (MinPaneWidth > mGreatestWidth)
                {
                    return MinPaneWidth + (2 * PaneXOffset);
                }
                else
                {
                    return mGreatestWidth + (2 * PaneXOffset);
                }
            }
        }


        /// <summary>
        /// Widest pane width from the last SetProperties run; it stays 10 until Load lays the panes
        /// out.
        /// </summary>
        private int mGreatestWidth = 10;
        private void SetProperties()
        {
            // Starting from MinPaneWidth keeps every pane at least that wide even when all of them
            // ask for less.
            mGreatestWidth = MinPaneWidth;
            int CtlTop = mFirstPaneYOffset;
            int CtlLeft = PaneXOffset;
            int PaneHeight;

            foreach (CTaskPane Pane in mPanes)
            {
                // Styles must be applied before DesiredWidth is read below, since fonts and
                // margins are set on the pane first and the width is then read from it.
                Pane.TopColor = mTaskPaneTopColor;
                Pane.BottomColor = mTaskPaneBottomColor;
                Pane.Font = mTaskPaneTitleFont;
                Pane.ActionFont = mTaskPaneActionFont;
                Pane.TitleFromColor = mTaskPaneTitleFromColor;
                Pane.TitleToColor = mTaskPaneTitleToColor;
                Pane.Radius = mTaskPaneCornerRadius;
                Pane.ForeColor = mTaskPaneTitleForeColor;
                Pane.ActionForeColor = mTaskPaneActionForeColor;
                Pane.ActionBackColor = mTaskPaneActionBackColor;
                Pane.LeftMargin = mActionLeftMargin;
                Pane.RightMargin = mActionRightMargin;
                Pane.ActionMargin = mActionYMargin;
                Pane.ShadowColor = mTaskPaneShadowColor;
                Pane.PostTitleMargin = mPostTitleMargin;

                Pane.ButtonDownColor = mButtonDownColor;
                Pane.ButtonMouseOverColor = mButtonMouseOverColor;



                if (Pane.DesiredWidth > mGreatestWidth)
                {
                    mGreatestWidth = Pane.DesiredWidth;
                }

            }




            // The second pass cannot be merged into the first, because each pane's width depends
            // on the widest pane, which is known only after all panes are styled.
            foreach (CTaskPane Pane in mPanes)
            {
                Pane.Left = CtlLeft;
                Pane.Top = CtlTop;
                Pane.Width = mGreatestWidth;

                // Width is assigned first; the value RePositionAllActions returns becomes the pane
                // height before PostActionsMargin is added.
                PaneHeight = Pane.RePositionAllActions();
                PaneHeight += mPostActionsMargin;
                Pane.Height = PaneHeight;
                // E.g. FirstPaneYOffset 10, a pane returning 80 and PostActionsMargin 4 give
                // height 84, so the next pane starts at 10 + 84 + 10 = 104.
                CtlTop += (PaneHeight + mSecondPaneYOffset);

                // Removing before adding keeps exactly one subscription per pane, since
                // SetProperties runs again on every property change; removing a handler that is
                // not attached does nothing.
                Pane.TakeActionEvent -= Pane_TakeActionEvent;
                Pane.TakeActionEvent += Pane_TakeActionEvent;

            }
        }

        #endregion
        /// <summary>
        /// Passes the pane's sender and Tag on unchanged, so subscribers can tell which pane and
        /// action fired; with no subscribers the event is dropped.
        /// </summary>
        private void Pane_TakeActionEvent(object sender, int Tag)
        {
            if (TakeActionEvent != null)
            {
                TakeActionEvent(sender, Tag);
            }
        }
        /// <summary>
        /// Only forwards to the pane and does not relayout, so the new option is not positioned
        /// until SetProperties runs again.
        /// </summary>
        public void AddOption(CTaskPane Pane, string Option, int Tag)
        {
            Pane.AddOption(Option, Tag);
        }

        public int MinPaneWidth
        {
            get
            {
                return mMinPaneWidth;
            }
            set
            {
                mMinPaneWidth = value;
                SetPropertiesIfLoaded();
            }
        }

        public Color TaskPaneShadowColor
        {
            get
            {
                return mTaskPaneShadowColor;
            }
            set
            {
                mTaskPaneShadowColor = value;
                SetPropertiesIfLoaded();
            }
        }

        private int GetTextHeight()
        {
            // Measures a single character to get one line's height in the control's Font.
            return System.Windows.Forms.TextRenderer.MeasureText("*", Font).Height;
        }

        /// <summary>
        /// Used only by the background gradient in Paint; its setter still goes through
        /// SetPropertiesIfLoaded, which also repaints.
        /// </summary>
        public Color TopColor
        {
            get
            {
                return mTopColor;
            }
            set
            {
                mTopColor = value;
                SetPropertiesIfLoaded();
            }
        }
        public Color BottomColor
        {
            get
            {
                return mBottomColor;
            }
            set
            {
                mBottomColor = value;
                SetPropertiesIfLoaded();
            }
        }

        public Color TaskPaneTopColor
        {
            get
            {
                return mTaskPaneTopColor;
            }
            set
            {
                mTaskPaneTopColor = value;
                SetPropertiesIfLoaded();
            }
        }



        public Color TaskPaneBottomColor
        {
            get
            {
                return mTaskPaneBottomColor;
            }
            set
            {
                mTaskPaneBottomColor = value;
                SetPropertiesIfLoaded();
            }
        }


        /// <summary>
        /// Stays false until the Load event, which holds back layout while properties are still
        /// being set up.
        /// </summary>
        private bool mLoaded;
        private int mMinPaneWidth;

        private void SetPropertiesIfLoaded()
        {
            if (mLoaded)
            {
                SetProperties();
                // Invalidate repaints the background; the panes are moved and resized directly by
                // SetProperties.
                Invalidate();
            }
        }
        private void CTaskPanes_Load(object sender, EventArgs e)
        {
            // The flag is set first, so setters called after Load run SetProperties right away.
            mLoaded = true;
            SetProperties();
        }


        public Color ButtonDownColor
        {
            get
            {
                return mButtonDownColor;
            }
            set
            {
                mButtonDownColor = value;
                SetPropertiesIfLoaded();
            }
        }


        public Color ButtonMouseOverColor
        {
            get
            {
                return mButtonMouseOverColor;
            }
            set
            {
                mButtonMouseOverColor = value;
                SetPropertiesIfLoaded();
            }
        }




        public int PostTitleMargin
        {
            get
            {
                return mPostTitleMargin;
            }
            set
            {
                mPostTitleMargin = value;
                SetPropertiesIfLoaded();
            }
        }




        public int PostActionsMargin
        {
            get
            {
                return mPostActionsMargin;
            }
            set
            {
                mPostActionsMargin = value;
                SetPropertiesIfLoaded();
            }
        }
        public int TaskPaneActionLeftMargin
        {
            get
            {
                return mActionLeftMargin;
            }
            set
            {
                mActionLeftMargin = value;
                SetPropertiesIfLoaded();
            }
        }


        public int TaskPaneActionRightMargin
        {
            get
            {
                return mActionRightMargin;
            }
            set
            {
                mActionRightMargin = value;
                SetPropertiesIfLoaded();
            }
        }
        public int TaskPaneActionYMargin
        {
            get
            {
                return mActionYMargin;
            }
            set
            {
                mActionYMargin = value;
                SetPropertiesIfLoaded();
            }
        }
        /// <summary>
        /// Only repaints, because the background gradient is scaled to the control's height; pane
        /// positions do not change on resize.
        /// </summary>
        private void CTaskPanes_SizeChanged(object sender, EventArgs e)
        {
            Invalidate();
        }

    }
}
