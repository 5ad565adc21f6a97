/*
 * A WinForms user control that draws its own panel: a rounded outline with an optional drop
 * shadow, a gradient fill, and an optional gradient title strip that carries text and an icon.
 * Each property setter stores its value, clamps it where the code has a range, and calls
 * Invalidate so the Paint handler redraws from the fields. TopPadding and ShowTitle also set
 * DockPadding.Top, which keeps docked children below the title strip. Every outline comes from
 * GetRoundedRect, which hands off to GetCapsule when the radius reaches half the shorter side. The
 * constructor calls InitializeComponent first because that call attaches the Paint and Resize
 * handlers.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace TaskPanelLibrary {
    /// <summary>
    /// ParentControlDesigner lets child controls be dropped onto the panel in the designer.
    /// </summary>
    [Designer("System.Windows.Forms.Design.ParentControlDesigner,System.Design", typeof(System.ComponentModel.Design.IDesigner))]
    public class TitledPanel : UserControl {
        string mTitle = "";
        /// <summary>
        /// Sets how far the title text is inset from the strip's corner: the inset is TopPadding
        /// minus TopPadding times this ratio. With TopPadding 20 and ratio 0.75 the inset is 20 -
        /// 15 = 5 pixels. The setter keeps the ratio between 0.1 and 1.
        /// </summary>
        double mTitleHeightRatio = 0.75;

        /// <summary>
        /// Stays null until the constructor copies the control's Font into it; later changes to
        /// Font do not reach it.
        /// </summary>
        Font mTitleFont;
        Color mTitleTextColor = Color.Black;
        Color mTitleFromColor = Color.Maroon;
        Color mTitleToColor = Color.MistyRose;
        /// <summary>
        /// Height of the title strip in pixels; the TopPadding setter raises anything below 10 to
        /// 10.
        /// </summary>
        int mTopPadding = 10;
        /// <summary>
        /// A radius of 0 or less gives square corners, and a radius of at least half the shorter
        /// side gives a capsule; the RoundTop and RoundBottom flags only matter between those two.
        /// </summary>
        int mRadius = 30;
        bool mShadow = true;
        Color mShadowColor = Color.Black;
        Color mBorderColor = Color.Black;
        int mBorderWidth = 1;
        Color mFillColor = Color.White;
        Color mFillToColor = Color.White;
        bool mFillVertical = true;
        public bool mShowTitle = true;
        /// <summary>
        /// Not clamped; it is both the offset of the shadow and the amount the panel body shrinks
        /// so the shadow can show.
        /// </summary>
        int mShadowWidth = 10;
        /// <summary>
        /// These two values go to SetSigmaBellShape for the title gradient, and their setters keep
        /// them between 0 and 1.
        /// </summary>
        float mGradientFocus = 0.5F;
        float mGradientScale = 0.5F;
        Image mImage;
        /// <summary>
        /// Both flags default to false, so an in-range radius still gives corners drawn as 1-pixel
        /// arcs until the flags are set.
        /// </summary>
        bool mRoundBottom;
        bool mRoundTop;

        /// <summary>
        /// Clamped to 0..1, the range SetSigmaBellShape takes for the position of the gradient's
        /// peak.
        /// </summary>
        public float GradientFocus {
            get { return mGradientFocus; }
            set {
                this.mGradientFocus = value;
                if (mGradientFocus < 0) {
                    mGradientFocus = 0;
                } else if (mGradientFocus > 1) {
                    mGradientFocus = 1;
                }
                this.Invalidate();
            }
        }

        /// <summary>
        /// Has no effect when Radius is 0 or less, or at least half the shorter side, because
        /// GetRoundedRect then ignores both flags.
        /// </summary>
        public bool RoundBottom {
            get { return mRoundBottom; }
            set {
                mRoundBottom = value;
                this.Invalidate();
            }
        }

        public bool RoundTop {
            get { return mRoundTop; }
            set {
                mRoundTop = value;
                this.Invalidate();
            }
        }

        public bool ShowTitle {
            get { return mShowTitle; }
            set {
                mShowTitle = value;
                // Running the TopPadding setter again recomputes DockPadding.Top for the new title
                // state. It is given mTopPadding, as the getter returns BorderWidth while the title
                // is hidden.
                this.TopPadding = mTopPadding;
                this.Invalidate();
            }
        }

        /// <summary>
        /// Not clamped; any value of 0 or less draws square corners.
        /// </summary>
        public int Radius {
            get { return mRadius; }
            set {
                mRadius = value;
                this.Invalidate();
            }
        }

        public float GradientScale {
            get { return mGradientScale; }
            set {
                mGradientScale = value;
                if (mGradientScale < 0) {
                    mGradientScale = 0;
                } else if (mGradientScale > 1) {
                    mGradientScale = 1;
                }
                this.Invalidate();
            }
        }

        public bool Shadow {
            get { return mShadow; }
            set {
                mShadow = value;
                this.Invalidate();
            }
        }

        public string Title {
            get { return mTitle; }
            set {
                mTitle = value;
                this.Invalidate();
            }
        }

        public double TitleHeightRatio {
            get { return mTitleHeightRatio; }
            set {
                mTitleHeightRatio = value;
                if (mTitleHeightRatio < 0.1) {
                    mTitleHeightRatio = 0.1;
                } else if (mTitleHeightRatio > 1) {
                    mTitleHeightRatio = 1;
                }
                this.Invalidate();
            }
        }

        public Image Icon {
            get { return mImage; }
            set {
                mImage = value;
                this.Invalidate();
            }
        }

        public Color TitleTextColor {
            get { return mTitleTextColor; }
            set {
                mTitleTextColor = value;
                this.Invalidate();
            }
        }

        public Font TitleFont {
            get { return mTitleFont; }
            set {
                mTitleFont = value;
                this.Invalidate();
            }
        }

        public Color ShadowColor {
            get { return mShadowColor; }
            set {
                mShadowColor = value;
                this.Invalidate();
            }
        }

        public Color FillColor {
            get { return mFillColor; }
            set {
                mFillColor = value;
                this.Invalidate();
            }
        }

        /// <summary>
        /// True runs the fill gradient top to bottom, false runs it left to right.
        /// </summary>
        public bool FillVertical {
            get { return mFillVertical; }
            set {
                mFillVertical = value;
                this.Invalidate();
            }
        }

        public Color FillToColor {
            get { return mFillToColor; }
            set {
                mFillToColor = value;
                this.Invalidate();
            }
        }

        public Color BorderColor {
            get { return mBorderColor; }
            set {
                mBorderColor = value;
                this.Invalidate();
            }
        }

        /// <summary>
        /// Kept at 1 or more. Paint uses it both as an inset and as the pen width.
        /// </summary>
        public int BorderWidth {
            get { return mBorderWidth; }
            set {
                mBorderWidth = value;
                if (mBorderWidth < 1) {
                    mBorderWidth = 1;
                }
                this.Invalidate();
            }
        }

        public int ShadowWidth {
            get { return mShadowWidth; }
            set {
                mShadowWidth = value;
                this.Invalidate();
            }
        }

        /// <summary>
        /// While the title is hidden the getter returns BorderWidth, so callers see the real top
        /// inset and not the stored strip height. The setter adds 5 pixels of gap under the strip:
        /// setting 4 clamps to 10, which gives DockPadding.Top = 15.
        /// </summary>
        public int TopPadding {
            get {
                if (this.ShowTitle) {
                    return mTopPadding;
                } else {
                    return BorderWidth;
                }
            }
            set {
                mTopPadding = value;
                if (mTopPadding < 10) {
                    mTopPadding = 10;
                }
                if (this.ShowTitle) {
                    this.DockPadding.Top = mTopPadding + 5;
                } else {
                    this.DockPadding.Top = BorderWidth;
                }
                this.Invalidate();
            }
        }

        public Color TitleFromColor {
            get { return mTitleFromColor; }
            set {
                mTitleFromColor = value;
                this.Invalidate();
            }
        }

        public Color TitleToColor {
            get { return mTitleToColor; }
            set {
                mTitleToColor = value;
                this.Invalidate();
            }
        }

        /// <summary>
        /// Paint is called for every repaint and draws into a back buffer, so the panel can be
        /// drawn in one pass without the system erasing the background first.
        /// </summary>
        public TitledPanel() {
            InitializeComponent();
            SetStyle(ControlStyles.DoubleBuffer, true);
            SetStyle(ControlStyles.AllPaintingInWmPaint, true);
            SetStyle(ControlStyles.UserPaint, true);
            SetStyle(ControlStyles.SupportsTransparentBackColor, true);
            // The TopPadding setter places docked children below the title area from the start.
            this.TopPadding = this.TopPadding;
            // TitleFont keeps this font object until it is set explicitly.
            mTitleFont = this.Font;
        }

        /// <summary>
        /// Builds a closed path clockwise from the top-left corner, one arc per corner. A corner
        /// that is not rounded gets a 1-pixel-diameter arc, which leaves it nearly square. For a
        /// 100x40 rectangle, radius 20 reaches half the height (20) and gives a capsule, while
        /// radius 10 gives arcs of diameter 20.
        /// </summary>
        public static GraphicsPath GetRoundedRect(RectangleF baseRect, int radius, bool RoundBottom, bool RoundTop) {
            GraphicsPath RoundPath;

            if (radius <= 0) {
                RoundPath = new GraphicsPath();
                RoundPath.AddRectangle(baseRect);
                RoundPath.CloseFigure();
                return RoundPath;
            }
            if (radius >= (Math.Min(baseRect.Width, baseRect.Height) / 2.0)) {
                return GetCapsule(baseRect);
            }
            float diameter = radius * 2.0F;
            SizeF sizeF = new SizeF(diameter, diameter);
            RectangleF arc = new RectangleF(baseRect.Location, sizeF);
            GraphicsPath path = new GraphicsPath();

            // Top corners that are not rounded use a 1x1 arc, so the top edge runs almost to the
            // corner.
            if (!RoundTop) {
                diameter = 1;
                sizeF = new SizeF(diameter, diameter);
                arc = new RectangleF(baseRect.Location, sizeF);
            }
            path.AddArc(arc, 180, 90);

            arc.X = baseRect.Right - diameter;
            path.AddArc(arc, 270, 90);
            // The top corners left arc at diameter 1, so a rounded bottom needs the full-size arc
            // rebuilt first; when the top was rounded, arc already has that size.
            if (!RoundTop) {
                if (RoundBottom) {
                    diameter = radius * 2.0F;
                    sizeF = new SizeF(diameter, diameter);
                    arc = new RectangleF(baseRect.Location, sizeF);
                    arc.X = baseRect.Right - diameter;
                }
            }
            // A square bottom gets a 1x1 arc pinned to the right edge; the next step then sets its
            // Y to Bottom - 1.
            if (!RoundBottom) {
                diameter = 1;
                sizeF = new SizeF(diameter, diameter);
                arc = new RectangleF(baseRect.Location, sizeF);
                arc.X = baseRect.Right - 1.0F;
            }
            // Both bottom arcs share this Y and size, so the bottom-left corner matches the
            // bottom-right one.
            arc.Y = baseRect.Bottom - diameter;
            path.AddArc(arc, 0, 90);
            arc.X = baseRect.Left;

            path.AddArc(arc, 90, 90);
            path.CloseFigure();
            return path;
        }

        /// <summary>
        /// A wide rectangle gets semicircles of diameter Height on its left and right ends, a tall
        /// one gets semicircles of diameter Width on its top and bottom, and a square becomes a
        /// circle. If adding an arc throws, an ellipse of the rectangle is added instead, and the
        /// figure is closed in every case.
        /// </summary>
        public static GraphicsPath GetCapsule(RectangleF baseRect) {
            float diameter;
            RectangleF arc;
            GraphicsPath path = new GraphicsPath();
            try {
                if (baseRect.Width > baseRect.Height) {
                    diameter = baseRect.Height;
                    SizeF sizeF = new SizeF(diameter, diameter);
                    arc = new RectangleF(baseRect.Location, sizeF);
                    path.AddArc(arc, 90, 180);
                    arc.X = baseRect.Right - diameter;
                    path.AddArc(arc, 270, 180);
                } else if (baseRect.Width < baseRect.Height) {
                    diameter = baseRect.Width;
                    SizeF sizeF = new SizeF(diameter, diameter);
                    arc = new RectangleF(baseRect.Location, sizeF);
                    path.AddArc(arc, 180, 180);
                    arc.Y = baseRect.Bottom - diameter;
                    path.AddArc(arc, 0, 180);
                } else {
                    path.AddEllipse(baseRect);
                }
            } catch (Exception) {
                path.AddEllipse(baseRect);
            } finally {
                path.CloseFigure();
            }
            return path;
        }
        /// <summary>
        /// Draws in layers, each over the last: shadow, border, interior fill, title strip, title
        /// text, icon. With a 200x100 client area, BorderWidth 1 and ShadowWidth 10, the shadow
        /// covers (11,11,189,89), the border path is (1,1,188,88) and the fill is (2,2,186,86).
        /// </summary>
        private void TitledPanel_Paint(object sender, PaintEventArgs e) {
            e.Graphics.SmoothingMode = SmoothingMode.AntiAlias;

            Rectangle rectangle = this.ClientRectangle;
            rectangle.Width -= mBorderWidth;
            rectangle.Height -= mBorderWidth;
            rectangle.X += mBorderWidth;
            rectangle.Y += mBorderWidth;

            // The shadow is the panel shape shifted by ShadowWidth down and to the right. The
            // panel then shrinks by the same amount, so only the lower-right band of the shadow
            // stays visible.
            if (mShadow) {
                Brush brush = new SolidBrush(mShadowColor);
                Rectangle shadowArea = rectangle;

                shadowArea.X += ShadowWidth;
                shadowArea.Y += ShadowWidth;
                shadowArea.Width -= ShadowWidth;
                shadowArea.Height -= ShadowWidth;
                GraphicsPath path = GetRoundedRect(shadowArea, mRadius, this.RoundBottom, this.RoundTop);

                e.Graphics.FillPath(brush, path);
                path.Dispose();
                brush.Dispose();

                rectangle.Height -= ShadowWidth;
                rectangle.Width -= ShadowWidth;
            }

            // Trims the shape again by the border width before the border outline is built.
            rectangle.Width -= mBorderWidth;
            rectangle.Height -= mBorderWidth;
            GraphicsPath BorderPath = GetRoundedRect(rectangle, mRadius, this.RoundBottom, this.RoundTop);
            Pen BorderPen = new Pen(mBorderColor, mBorderWidth);

            e.Graphics.DrawPath(BorderPen, BorderPath);
            BorderPen.Dispose();
            BorderPath.Dispose();

            // Insets the fill 1 pixel on every side so it sits inside the border line.
            rectangle.Width -= 2;
            rectangle.Height -= 2;
            rectangle.X += 1;
            rectangle.Y += 1;

            LinearGradientBrush linearGradientBrush;
            if (FillVertical) {
                linearGradientBrush = new LinearGradientBrush
                      (new Point(rectangle.X, rectangle.Y), new Point(rectangle.X, rectangle.Y + rectangle.Height - 1),
                      this.FillColor, this.FillToColor);
            } else {
                linearGradientBrush = new LinearGradientBrush
                      (new Point(rectangle.X, rectangle.Y), new Point(rectangle.X + rectangle.Width - 1, rectangle.Y),
                      this.FillColor, this.FillToColor);
            }
            // The top corners are passed as not rounded, so the fill's top corners are 1-pixel
            // arcs whatever RoundTop is; the bottom follows RoundBottom.
            GraphicsPath interiorPath = GetRoundedRect(rectangle, mRadius, this.RoundBottom, false);
            e.Graphics.FillPath(linearGradientBrush, interiorPath);
            interiorPath.Dispose();
            linearGradientBrush.Dispose();

            if (this.ShowTitle) {
                // The title strip starts 1 pixel inside the fill, is 2 pixels narrower than it,
                // and is TopPadding high.
                Rectangle r = rectangle;
                r.X += 1;
                r.Y += 1;
                r.Width -= 2;
                r.Height = this.TopPadding;
                // The current clip is saved here and put back after the title fill, then disposed.
                Region oldClip = e.Graphics.Clip;
                // The clip limits the title fill to a strip TopPadding high. The path below is
                // made taller by twice the radius so its lower edge lies outside the clip, only the
                // top corners show, and it is never short enough to become a capsule.
                e.Graphics.SetClip(r);
                r.Height += 2 * mRadius;
                // The bottom corners are passed as square, since the clip cuts off the bottom of
                // the path anyway.
                GraphicsPath titlePath = GetRoundedRect(r, mRadius, false, RoundTop);
                // The gradient runs from y = TopPadding (r.Height - 2 * mRadius) up to y = 0, so
                // TitleFromColor is at the bottom of the strip and TitleToColor at the top.
                linearGradientBrush = new LinearGradientBrush
                   (new Point(0, r.Height - 2 * mRadius), new Point(0, 0),
                   this.TitleFromColor, this.TitleToColor);
                // The sigma bell shape moves the pure TitleToColor point to GradientFocus along
                // the gradient line and fades to TitleFromColor on both sides. GradientScale sets
                // how quickly the fade happens.
                linearGradientBrush.SetSigmaBellShape(this.GradientFocus, this.GradientScale);
                e.Graphics.FillPath(linearGradientBrush, titlePath);
                e.Graphics.Clip = oldClip;
                oldClip.Dispose();
                titlePath.Dispose();
                linearGradientBrush.Dispose();

                // The text box is inset by TopPadding - (int)(TopPadding * ratio) on its left and
                // top, and its height is cut so that it ends at y = TopPadding. With a fill top of
                // 2, TopPadding 20 and ratio 0.75, the box starts at y = 8 and is 12 pixels high.
                // Its width is not reduced, so its right edge moves right by the inset.
                if (mTitle != "") {
                    e.Graphics.TextRenderingHint = System.Drawing.Text.TextRenderingHint.AntiAlias;
                    r.Height = this.TopPadding;
                    r.X += this.TopPadding - (int)(this.TopPadding * mTitleHeightRatio);
                    r.Y += this.TopPadding - (int)(this.TopPadding * mTitleHeightRatio);
                    r.Height -= r.Y;
                    SolidBrush titleBrush = new SolidBrush(this.TitleTextColor);
                    e.Graphics.DrawString(this.Title, this.TitleFont, titleBrush, r);
                    titleBrush.Dispose();
                }

                // The icon is a square of side TopPadding - 6, placed 8 pixels from the top, with
                // its right edge 11 pixels from the client area's right edge. It is positioned
                // from ClientRectangle, so the shadow and border insets do not move it. With
                // TopPadding 20 it is 14x14.
                if (mImage != null) {
                    Rectangle iconRectangle = new Rectangle(this.ClientRectangle.Width - TopPadding - 5, 8, TopPadding - 6, TopPadding - 6);
                    e.Graphics.DrawImage(this.Icon, iconRectangle);
                }
            }
        }

        /// <summary>
        /// Every shape depends on the client size, so each resize triggers a full repaint.
        /// </summary>
        private void TitledPanel_Resize(object sender, EventArgs e) {
            this.Invalidate();
        }
        /// <summary> 
        /// 清理正在使用的所有资源。
        /// </summary>
        /// <param name="disposing">如果应释放托管资源，为 true；否则为 false。</param>
        protected override void Dispose(bool disposing) {
            // Only components is released here; the control never disposes the Icon image or
            // TitleFont that were assigned to it.
            if (disposing && (components != null)) {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region 组件设计器生成的代码
        private System.ComponentModel.IContainer components = null;

        /// <summary> 
        /// 设计器支持所需的方法 - 不要使用代码编辑器修改
        /// 此方法的内容。
        /// </summary>
        private void InitializeComponent() {
            this.SuspendLayout();
            this.BackColor = System.Drawing.Color.Transparent;
            this.DoubleBuffered = true;
            this.Name = "TitledPanel";
            this.Size = new System.Drawing.Size(384, 346);
            this.Resize += new System.EventHandler(this.TitledPanel_Resize);
            this.Paint += new System.Windows.Forms.PaintEventHandler(this.TitledPanel_Paint);
            this.ResumeLayout(false);
        }
        #endregion
    }
}
