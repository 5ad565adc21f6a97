/*
 * Paints a rounded panel made of an optional offset shadow, a vertical gradient body and a border
 * line, with all drawing done in the Paint handler. The static GetRoundedRect builds the outline
 * path, using a plain rectangle when the radius is zero or less and GetCapsule when the radius is
 * too large for the corners. Every property setter calls Invalidate, so the next paint uses the
 * new value.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using System.Drawing;
using System.Drawing.Drawing2D;

namespace TaskPanelLibrary
{
    /// <summary>
    /// ParentControlDesigner lets the panel accept child controls dropped onto it in the Windows
    /// Forms designer.
    /// </summary>
    [System.ComponentModel.Designer("System.Windows.Forms.Design.ParentControlDesigner,System.Design", typeof(System.ComponentModel.Design.IDesigner))]
    public class RoundPanel2 : System.Windows.Forms.UserControl
    {
        private System.ComponentModel.IContainer components;

        #region  Properties 
        /// <summary>
        /// When false, GetRoundedRect shrinks the bottom corners to 1-pixel arcs, giving a flat
        /// bottom under rounded top corners.
        /// </summary>
        public bool RoundBottom
        {
            get
            {
                return mRoundBottom;
            }
            set
            {
                mRoundBottom = value;
                Invalidate();
            }
        }


        public int Radius
        {
            get
            {
                return mRadius;
            }
            set
            {
                mRadius = value;
                Invalidate();
            }
        }

        public bool Shadow
        {
            get
            {
                return mShadow;
            }
            set
            {
                mShadow = value;
                Invalidate();
            }
        }

        public Color ShadowColor
        {
            get
            {
                return mShadowColor;
            }
            set
            {
                mShadowColor = value;
                Invalidate();
            }
        }

        public Color FillColor
        {
            get
            {
                return mFillColor;
            }
            set
            {
                mFillColor = value;
                Invalidate();
            }
        }
        public Color ToColor
        {
            get
            {
                return mToColor;
            }
            set
            {
                mToColor = value;
                Invalidate();
            }
        }

        public Color BorderColor
        {
            get
            {
                return mBorderColor;
            }
            set
            {
                mBorderColor = value;
                Invalidate();
            }
        }
        /// <summary>
        /// Clamped to at least 1; the paint code also takes this width off the drawing rectangle so
        /// the border stroke stays inside the control.
        /// </summary>
        public int BorderWidth
        {
            get
            {
                return mBorderWidth;
            }
            set
            {
                mBorderWidth = value;
                if (mBorderWidth < 1)
                {
                    mBorderWidth = 1;
                }
                Invalidate();
            }
        }

        /// <summary>
        /// Sets how far the shadow is shifted right and down; the panel body shrinks by the same
        /// amount to leave the shadow showing.
        /// </summary>
        public int ShadowWidth
        {
            get
            {
                return mShadowWidth;
            }
            set
            {
                mShadowWidth = value;
                Invalidate();
            }
        }

        private int mRadius = 30;
        private bool mShadow = true;
        private bool mRoundBottom = true;
        private Color mShadowColor = Color.Black;
        private Color mBorderColor = Color.Black;
        private int mBorderWidth = 1;
        private Color mFillColor = Color.White;
        /// <summary>
        /// With a Transparent end colour, the body fades from FillColor at the top to fully
        /// transparent at the bottom.
        /// </summary>
        private Color mToColor = Color.Transparent;
        private int mShadowWidth = 10;

        #endregion

        public RoundPanel2()
        {
            InitializeComponent();
            // UserPaint and AllPaintingInWmPaint hand all drawing to the Paint handler, and
            // SupportsTransparentBackColor permits the Transparent BackColor.
            SetStyle(ControlStyles.DoubleBuffer, true);
            SetStyle(ControlStyles.AllPaintingInWmPaint, true);
            SetStyle(ControlStyles.UserPaint, true);
            SetStyle(ControlStyles.SupportsTransparentBackColor, true);

        }
        /// <summary>
        /// Corner arcs are added clockwise from the top left and joined by CloseFigure; e.g. a
        /// 200x100 rectangle with radius 30 gets 60x60 arc boxes in each corner.
        /// </summary>
        static public GraphicsPath GetRoundedRect(RectangleF baseRect, int radius, bool RoundBottom)
        {

            // A zero or negative radius falls back to a plain rectangle path.
            if (radius <= 0)
            {
                GraphicsPath rectPath = new GraphicsPath();
                rectPath.AddRectangle(baseRect);
                rectPath.CloseFigure();
                return rectPath;
            }
            else if (radius >= (Math.Min(baseRect.Width, baseRect.Height) / 2.0))
            {
                // Once the radius reaches half the shorter side, opposite arcs would meet or
                // overlap, so a capsule is drawn; e.g. 100x60 with radius 30 qualifies since 60 /
                // 2 = 30.
                return GetCapsule(baseRect);
            }

            //diameter can't exceed width or height
            float diameter = radius * 2F;
            SizeF sizeF = new SizeF(diameter, diameter);
            RectangleF arc = new RectangleF(baseRect.Location, sizeF);
            GraphicsPath path = new GraphicsPath();

            //top left arc  
            path.AddArc(arc, 180, 90);

            //top right arc  
            arc.X = baseRect.Right - diameter;
            path.AddArc(arc, 270, 90);

            if (!RoundBottom)
            {
                // A 1-pixel arc box pinned to the right edge makes the two bottom corners almost
                // square while the path stays a closed shape of four arcs.
                diameter = 1;
                sizeF = new SizeF(diameter, diameter);
                arc = new RectangleF(baseRect.Location, sizeF);

                arc.X = baseRect.Right - 1;
            }

            //bottom right arc  
            arc.Y = baseRect.Bottom - diameter;
            // Both bottom arcs reuse arc's width; with RoundBottom false that is the 1-pixel box,
            // otherwise the full diameter.
            path.AddArc(arc, 0, 90);

            //bottom left arc 
            arc.X = baseRect.Left;
            path.AddArc(arc, 90, 90);


            path.CloseFigure();
            return path;
        }
        /// <summary>
        /// Builds a stadium shape whose round ends are half circles with the shorter side as
        /// diameter, or a circle when width equals height.
        /// </summary>
        static public GraphicsPath GetCapsule(RectangleF baseRect)
        {
            float diameter;
            RectangleF arc;
            GraphicsPath path = new GraphicsPath();
            try
            {
                if (baseRect.Width > baseRect.Height)
                {
                    //return horizontal capsule  
                    diameter = baseRect.Height;
                    SizeF sizeF = new SizeF(diameter, diameter);
                    arc = new RectangleF(baseRect.Location, sizeF);
                    // Left half circle sweeps 90 to 270 degrees and the right one 270 to 450, so
                    // the closed figure joins their ends with straight top and bottom edges.
                    path.AddArc(arc, 90, 180);
                    arc.X = baseRect.Right - diameter;
                    path.AddArc(arc, 270, 180);
                }
                else if (baseRect.Width < baseRect.Height)
                {
                    //return vertical capsule  
                    diameter = baseRect.Width;
                    SizeF sizeF = new SizeF(diameter, diameter);
                    arc = new RectangleF(baseRect.Location, sizeF);
                    path.AddArc(arc, 180, 180);
                    arc.Y = baseRect.Bottom - diameter;
                    path.AddArc(arc, 0, 180);
                }
                else
                {
                    //return circle  
                    path.AddEllipse(baseRect);
                }
            }
            catch (Exception)
            {
                // Any exception while adding arcs falls back to an ellipse appended to the same
                // path, and finally always closes the figure.
                path.AddEllipse(baseRect);
            }
            finally
            {
                path.CloseFigure();
            }
            return path;
        }

        private void RoundPanel2_Paint(object sender, PaintEventArgs e)
        {

            e.Graphics.SmoothingMode = SmoothingMode.AntiAlias;
            Rectangle rect = this.ClientRectangle;
            // Taking the border width off the right and bottom keeps the pen stroke on the far
            // edges within the client area.
            rect.Width -= mBorderWidth;
            rect.Height -= mBorderWidth;

            e.Graphics.FillRectangle(Brushes.Transparent, this.ClientRectangle);

            Brush shadow;
            if (mShadow)
            {
                shadow = new SolidBrush(mShadowColor);
                // The shadow rectangle is shifted and shrunk by ShadowWidth, so its right and
                // bottom edges match the unshadowed rectangle; e.g. client 384x346, border 1,
                // shadow 10 gives a 373x335 shadow at (10,10).
                Rectangle sRect = rect;
                sRect.X += ShadowWidth;
                sRect.Y += ShadowWidth;
                sRect.Width -= ShadowWidth;
                sRect.Height -= ShadowWidth;
                GraphicsPath spath = GetRoundedRect(sRect, mRadius, RoundBottom);
                e.Graphics.FillPath(shadow, spath);
                spath.Dispose();
                shadow.Dispose();
                // The body shrinks by the same ShadowWidth, so in that example it is 373x335 at
                // (0,0) and the shadow shows along the right and bottom.
                rect.Height -= ShadowWidth;
                rect.Width -= ShadowWidth;
            }

            // The gradient runs vertically from the body's top row to its last row, with FillColor
            // at the top and ToColor at the bottom.
            LinearGradientBrush grad = new LinearGradientBrush(new Point(rect.X, rect.Y), new Point(rect.X, rect.Y + rect.Height - 1), mFillColor, mToColor);
            GraphicsPath path = GetRoundedRect(rect, mRadius, RoundBottom);
            e.Graphics.FillPath(grad, path);
            path.Dispose();

            // The border is stroked on a separate path after the fill, so it is drawn over the
            // gradient edge.
            GraphicsPath borderPath = GetRoundedRect(rect, mRadius, RoundBottom);
            Pen pen = new Pen(BorderColor, mBorderWidth);
            e.Graphics.DrawPath(pen, borderPath);
            pen.Dispose();
            borderPath.Dispose();

            grad.Dispose();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Sets a Transparent BackColor and hooks the Paint handler that does all the drawing.
        /// </summary>
        private void InitializeComponent()
        {
            this.SuspendLayout();
            this.BackColor = Color.Transparent;
            this.DoubleBuffered = true;
            this.Name = "TitledPanel";
            this.Size = new Size(384, 346);
            this.Paint += new PaintEventHandler(this.RoundPanel2_Paint);
            this.ResumeLayout(false);
        }

    }

}
