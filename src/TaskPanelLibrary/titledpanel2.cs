/*
 * Draws a container panel with a gradient-filled body and a gradient title band, both shaped by
 * GraphicsPaths with optional rounded corners. Property setters clamp their values, store them and
 * call Invalidate; the Paint handler then reads them and redraws everything in one pass, and
 * Resize also triggers a repaint. TopPadding, ShowTitle, Radius and BorderWidth are linked: the
 * stored padding can't fall below the radius, and the TopPadding setter keeps DockPadding.Top in
 * step so docked children sit below the title. The public static helpers GetRoundedRect and
 * GetCapsule build the outlines. An optional title image sits in a child picture box near the
 * top-left, which moves the body down and the title text right.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.Drawing.Drawing2D;
using System.Drawing.Design;
using System.Windows.Forms.Design;

namespace TaskPanelLibrary
{
	/// <summary>
	/// ParentControlDesigner lets the panel host child controls dropped onto it in the designer;
	/// docked children start below the title band through DockPadding.Top.
	/// </summary>
	[Designer("System.Windows.Forms.Design.ParentControlDesigner,System.Design", typeof(System.ComponentModel.Design.IDesigner))]	
	public class TitledPanel2 : System.Windows.Forms.UserControl
	{
		private System.ComponentModel.IContainer components;
		/// <summary>
		/// Fixed at (6,4) and 24x24 by InitializeComponent; when TitleImage is set, paint reads its
		/// height and right edge to offset the body and the title text.
		/// </summary>
		private System.Windows.Forms.PictureBox pictureBoxTitle;

		public TitledPanel2()
		{
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();
			
			// With double buffering and all painting done in WM_PAINT under UserPaint, the Paint
			// handler draws the whole control itself without flicker; SupportsTransparentBackColor
			// lets BackColor be transparent around the rounded corners.
			this.SetStyle( ControlStyles.DoubleBuffer, true);
			this.SetStyle( ControlStyles.AllPaintingInWmPaint, true);
			this.SetStyle( ControlStyles.UserPaint, true);
			this.SetStyle( ControlStyles.SupportsTransparentBackColor, true );

			// The TopPadding setter sets DockPadding.Top, keeping docked children below the title band.
			TopPadding = TopPadding;

			// Takes the control's font at construction; a later change to Font does not reach the
			// title unless TitleFont is assigned.
			mTitleFont = this.Font;
		}

		#region Component Designer generated code
		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.pictureBoxTitle = new System.Windows.Forms.PictureBox();
			((System.ComponentModel.ISupportInitialize)(this.pictureBoxTitle)).BeginInit();
			this.SuspendLayout();
			// 
			// pictureBoxTitle
			// 
			this.pictureBoxTitle.Location = new System.Drawing.Point(6, 4);
			this.pictureBoxTitle.Name = "pictureBoxTitle";
			this.pictureBoxTitle.Size = new System.Drawing.Size(24, 24);
			this.pictureBoxTitle.TabIndex = 0;
			this.pictureBoxTitle.TabStop = false;
			// 
			// TitledPanel2
			// 
			this.BackColor = System.Drawing.Color.Transparent;
			this.Controls.Add(this.pictureBoxTitle);
			this.DoubleBuffered = true;
			this.Name = "TitledPanel2";
			this.Size = new System.Drawing.Size(384, 346);
			this.Resize += new System.EventHandler(this.TitledPanel2_Resize);
			this.Paint += new System.Windows.Forms.PaintEventHandler(this.TitledPanel2_Paint);
			((System.ComponentModel.ISupportInitialize)(this.pictureBoxTitle)).EndInit();
			this.ResumeLayout(false);

		}
		#endregion



		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if( components != null )
					components.Dispose();
			}
			base.Dispose( disposing );
		}

		#region properties
		string			mTitle				= "";
		public string Title
		{
			get{ return mTitle; }
			// Paint measures and draws this text, and draws nothing for it while ShowTitle is
			// false.
			set{ mTitle = value; this.Invalidate(); }
		}

		float			mGradientFocus		= 0.5f;
		/// <summary>
		/// Clamped to 0..1, the range handed to SetSigmaBellShape in paint as the position along
		/// the title gradient where the bell peaks; e.g. 1.4 stores 1.
		/// </summary>
		public float GradientFocus
		{
			get{ return mGradientFocus; }
			set
			{
				mGradientFocus = value;
				if( mGradientFocus < 0 )
				{
					mGradientFocus = 0f;
				}
				else if( mGradientFocus > 1 )
				{
					mGradientFocus = 1f;
				}
				this.Invalidate();	
			}
		}

		double			mTitleHeightRatio	= 0.75;
		/// <summary>
		/// Clamped to 0.1..1; e.g. 0.05 stores 0.1 and 2 stores 1.
		/// </summary>
		public double TitleHeightRatio
		{
			get{ return mTitleHeightRatio; }
			set
			{
				mTitleHeightRatio = value;
				if( mTitleHeightRatio < 0.1 )
				{
					mTitleHeightRatio = 0.1;
				}
				else if( mTitleHeightRatio > 1 )
				{
					mTitleHeightRatio = 1;
				}		
				this.Invalidate();	
			}
		}

		Image			mImage				= null;
		/// <summary>
		/// Drawn by paint at the control's top-left corner as a square of side TopPadding - 6; it
		/// is separate from TitleImage and its picture box.
		/// </summary>
		public Image Icon
		{
			get{ return mImage;}		
			set{mImage=value; this.Invalidate();}
		}

		public bool RoundBottom
		{
			get{ return mRoundBottom; }
			set{ mRoundBottom = value; this.Invalidate(); }
		}

		/// <summary>
		/// Besides showing the picture box, a non-null image makes paint lower the body by a third
		/// of the box height and push the title text past the box; null hides the box and drops
		/// both offsets.
		/// </summary>
		public Image TitleImage
		{
			get{ return mTitleImage; }
			set
			{ 
				mTitleImage = value; 
				if( value == null )
				{
					pictureBoxTitle.Visible = false;
				}
				else
				{
					pictureBoxTitle.Visible = true;
					pictureBoxTitle.Image   = value;
				}
				this.Invalidate(); 
			}
		}

		public bool RoundTop
		{
			get{ return mRoundTop; }
			set{ mRoundTop = value; this.Invalidate(); }
		}

		/// <summary>
		/// When false, no title text or separator line is drawn, TopPadding reports BorderWidth and
		/// docked children start just under the border; the title gradient is still filled in a
		/// band BorderWidth tall.
		/// </summary>
		public bool ShowTitle
		{
			get{ return mShowTitle; }
			set
			{
				mShowTitle = value;
				// Reassigning re-runs the setter so DockPadding.Top follows the new ShowTitle
				// value. The stored padding is passed, as the getter yields BorderWidth while hidden.
				TopPadding = mTopPadding ;
				this.Invalidate();
			}
		}


		int				mRadius				= 30;
		/// <summary>
		/// Raising the radius above the stored padding pushes TopPadding up to it; lowering it
		/// leaves the padding unchanged. E.g. radius 40 with padding 30 gives TopPadding 40 and
		/// DockPadding.Top 45.
		/// </summary>
		public int Radius
		{
			get{ return mRadius; }
			set
			{ 
				mRadius = value;
				if( mRadius > mTopPadding )
				{
					TopPadding = mRadius;
				}
				this.Invalidate(); 
			}
		}

		float			mGradientScale		= 0.5f;
		/// <summary>
		/// Clamped to 0..1 and passed as the scale of the sigma bell, how strongly the title's end
		/// color shows at the peak.
		/// </summary>
		public float GradientScale
		{
			get{ return mGradientScale; }
			set
			{
				mGradientScale = value;
				if( mGradientScale < 0 )
				{
					mGradientScale = 0f;
				}
				else if( mGradientScale > 1 )
				{
					mGradientScale = 1f;
				}
				this.Invalidate();	
			}
		}

		Color			mTitleTextColor		= Color.Black;
		public Color TitleTextColor
		{
			get{ return mTitleTextColor; }
			set{ mTitleTextColor = value; this.Invalidate(); }
		}

		Font			mTitleFont;
		public Font TitleFont
		{
			get{ return mTitleFont; }
			set{ mTitleFont = value; this.Invalidate(); }
		}

		Color			mFillColor			= Color.White;
		public Color FillColor
		{
			get{ return mFillColor;}		
			set{ mFillColor = value; this.Invalidate(); }
		}

		bool			mFillVertical		= true;
		public bool FillVertical
		{
			get{ return mFillVertical; }
			set{ mFillVertical = value; this.Invalidate(); }
		}

		bool			mTitleFillVertical	= false;
		public bool TitleFillVertical
		{
			get{ return mTitleFillVertical; }
			set{ mTitleFillVertical = value; this.Invalidate(); }
		}
		
		Color			mFillToColor		= Color.White;
		public Color FillToColor
		{
			get{ return mFillToColor; }
			set{ mFillToColor = value; this.Invalidate(); }
		}

		Color			mBorderColor		= Color.Black;
		public Color BorderColor
		{
			get{ return mBorderColor; }
			set{ mBorderColor = value; this.Invalidate(); }
		}

		int				mBorderWidth		= 1;
		/// <summary>
		/// At least 1; paint uses it as the pen width and subtracts it from the body rectangle's
		/// width and height.
		/// </summary>
		public int BorderWidth
		{
			get{ return mBorderWidth; }
			set
			{
				mBorderWidth = value; 
				if( mBorderWidth < 1 )
				{
					mBorderWidth = 1;
				} 
				this.Invalidate();
			}
		}
		
		int				mTopPadding			= 10;
		/// <summary>
		/// The setter stores the largest of value, 10 and Radius, then sets DockPadding.Top to that
		/// plus 5 while the title shows, otherwise to BorderWidth. E.g. at construction 10 is
		/// raised to the default Radius 30, giving DockPadding.Top 35.
		/// </summary>
		public int TopPadding
		{
			get{return ShowTitle?mTopPadding:BorderWidth; }
			set
			{		
				mTopPadding = value;  
				if( mTopPadding < 10 )
				{
					mTopPadding = 10;
				}
				if( mTopPadding < Radius )
				{
					mTopPadding = Radius;
				}
				if( ShowTitle )
				{ 
					this.DockPadding.Top = mTopPadding+5;
				}
				else
				{
					this.DockPadding.Top = BorderWidth;
				}

				this.Invalidate();
			}
		}

		Color			mTitleFromColor		= Color.Maroon;
		public Color TitleFromColor
		{
			get{ return mTitleFromColor; }
			set{ mTitleFromColor = value; this.Invalidate(); }
		}

		/// <summary>
		/// Public field backing ShowTitle; writing it directly skips the padding update and repaint
		/// the setter performs.
		/// </summary>
		public bool		mShowTitle			= true;

		Color			mTitleToColor		= Color.MistyRose;
		public Color TitleToColor
		{
			get{ return mTitleToColor; }
			set{ mTitleToColor = value; this.Invalidate(); }
		}
		#endregion


		#region drawing


		/// <summary>
		/// Adds four corner arcs clockwise from top-left, which GraphicsPath joins with straight
		/// edges. Requested rounded corners use arcs of diameter 2 * radius, the others 1-pixel
		/// arcs that look square. A radius of 0 or less gives a plain rectangle, and one reaching
		/// half the shorter side returns GetCapsule, ignoring both flags; e.g. an 80-tall rect with
		/// radius 40 becomes a capsule, while radius 30 uses 60-wide arcs.
		/// </summary>
		public static GraphicsPath GetRoundedRect(RectangleF baseRect, int radius, bool RoundBottom, bool RoundTop)
		{
			if (radius <= 0)
			{
				GraphicsPath rectPath = new GraphicsPath();
				rectPath.AddRectangle(baseRect);
				rectPath.CloseFigure();
				return rectPath;
			}

			if (radius >= (Math.Min(baseRect.Width, baseRect.Height) / 2.0))
				return GetCapsule(baseRect);

			float diameter = radius * 2.0F;
			SizeF sizeF = new SizeF(diameter, diameter);
			RectangleF arc = new RectangleF(baseRect.Location, sizeF);
			GraphicsPath path = new GraphicsPath();

			// Square top corners replace the arc with a 1x1 one at the same origin before either
			// top arc is added.
			if (!RoundTop)
			{
				diameter = 1.0F;
				sizeF = new SizeF(diameter, diameter);
				arc = new RectangleF(baseRect.Location, sizeF);
			}

			path.AddArc(arc, 180, 90);

			arc.X = baseRect.Right - diameter;
			path.AddArc(arc, 270, 90);

			// When only the bottom is rounded, the arc still has the 1-pixel size from the top, so
			// the full diameter is restored and moved to the right edge.
			if (!RoundTop)
			{
				if (RoundBottom)
				{
					diameter = radius * 2.0F;
					sizeF = new SizeF(diameter, diameter);
					arc = new RectangleF(baseRect.Location, sizeF);
					arc.X = baseRect.Right - diameter;
				}
			}

			// Square bottom corners use a 1x1 arc at the right edge, whatever size the top used.
			if (!RoundBottom)
			{
				diameter = 1.0F;
				sizeF = new SizeF(diameter, diameter);
				arc = new RectangleF(baseRect.Location, sizeF);
				arc.X = baseRect.Right - 1;
			}

			// Y is set only after the size is settled, so the bottom arcs sit flush with
			// baseRect.Bottom.
			arc.Y = baseRect.Bottom - diameter;
			path.AddArc(arc, 0, 90);

			arc.X = baseRect.Left;
			path.AddArc(arc, 90, 90);

			path.CloseFigure();
			return path;
		}

		/// <summary>
		/// Rounds both short ends fully: a wide rect gets left and right half-circles of diameter
		/// Height, a tall one top and bottom half-circles of diameter Width, a square a circle.
		/// E.g. 100x40 puts 40-wide arcs at X offsets 0 and 60. If adding the arcs throws, an
		/// ellipse of the rect is added instead, and the figure is closed either way.
		/// </summary>
		public static GraphicsPath GetCapsule(RectangleF baseRect)
		{
			float diameter;
			RectangleF arc;
			GraphicsPath path = new GraphicsPath();
			try
			{
				if (baseRect.Width > baseRect.Height)
				{
					diameter = baseRect.Height;
					SizeF sizeF = new SizeF(diameter, diameter);
					arc = new RectangleF(baseRect.Location, sizeF);
					path.AddArc(arc, 90, 180);
					arc.X = baseRect.Right - diameter;
					path.AddArc(arc, 270, 180);
				}
				else if (baseRect.Width < baseRect.Height)
				{
					diameter = baseRect.Width;
					SizeF sizeF = new SizeF(diameter, diameter);
					arc = new RectangleF(baseRect.Location, sizeF);
					path.AddArc(arc, 180, 180);
					arc.Y = baseRect.Bottom - diameter;
					path.AddArc(arc, 0, 180);
				}
				else
				{
					path.AddEllipse(baseRect);
				}
			}
			catch (Exception)
			{
				path.AddEllipse(baseRect);
			}
			finally
			{
				path.CloseFigure();
			}
			return path;
		}


		/// <summary>
		/// Steps run in drawing order, each over the last: body gradient, clipped title gradient,
		/// outline and separator, title text, then the icon.
		/// </summary>
		private void TitledPanel2_Paint(object sender, System.Windows.Forms.PaintEventArgs e)
		{
			e.Graphics.SmoothingMode  = SmoothingMode.AntiAlias ;
			e.Graphics.FillRectangle(Brushes.Transparent, ClientRectangle);	
			Rectangle rect = this.ClientRectangle ; 

			// With a title image the body starts 8 pixels down (24 / 3), so the picture box at Y 4
			// straddles the top border.
			float borderSpacing = (this.pictureBoxTitle.Height)/3f; 
			if (TitleImage == null) borderSpacing = 0; 

			rect.Width  -= mBorderWidth;
			rect.Height -= mBorderWidth;
			rect.Height -= (int)borderSpacing ;
			rect.Y      += (int)borderSpacing ;

			LinearGradientBrush mainBrush;		
			// The vertical gradient runs down the body's height; the horizontal one runs along the
			// top edge from rect.X to rect.Width - 1.
			if (FillVertical)
			{
				mainBrush = new LinearGradientBrush( new Point(rect.X, rect.Y),new  Point(rect.X, rect.Y + rect.Height-1), FillColor, FillToColor);
			}
			else
			{
				mainBrush = new LinearGradientBrush( new Point(rect.X, rect.Y),new  Point(rect.Width-1, rect.Y), FillColor, FillToColor);
			}

			GraphicsPath bodyPath = GetRoundedRect(rect, mRadius, RoundBottom, RoundTop);
			e.Graphics.FillPath(mainBrush, bodyPath);

			bodyPath.Dispose();
			mainBrush.Dispose();



			float leftOffset = 0;			 
			// With the picture box at Left 6 and 24 wide, the title text moves 30 pixels right.
			if (TitleImage !=null) leftOffset = pictureBoxTitle.Width+pictureBoxTitle.Left ;
			

			Rectangle titleRect = rect;
			titleRect.Height = TopPadding;
			Region oldRegion = e.Graphics.Clip;
			// Clip to the title band, then double the rectangle and add a pixel. The square-bottomed
			// path then extends below the clip, and only its rounded top shows. A shown title's
			// TopPadding is at least Radius, so the path is taller than 2 * Radius, not a capsule.
			e.Graphics.SetClip(titleRect);
			titleRect.Height += TopPadding + 1;

			GraphicsPath titlePath = GetRoundedRect(titleRect, mRadius, false, RoundTop);

			LinearGradientBrush titleBrush;
			// Both gradients end at titleRect.Height - Radius; e.g. TopPadding 30 and Radius 30
			// give a doubled height of 61, so the vertical one spans Y 0 to 31 and the horizontal
			// one runs diagonally from (0, 31) to the top-right.
			if (TitleFillVertical)
			{
				titleBrush =new LinearGradientBrush( new Point(0,0), new Point(0, titleRect.Height-mRadius), mTitleFromColor, mTitleToColor);
			}
			else
			{
				titleBrush =new LinearGradientBrush( new Point(0,titleRect.Height-mRadius), new Point(titleRect.Width,0), mTitleFromColor, mTitleToColor);
			}

			titleBrush.SetSigmaBellShape(GradientFocus, GradientScale );

			e.Graphics.FillPath(titleBrush, titlePath);
			// The saved clip is restored before the outline and text so they can draw outside the
			// title band.
			e.Graphics.Clip = oldRegion;
			oldRegion.Dispose();
			titlePath.Dispose();
			titleBrush.Dispose();

			// The first body path was disposed after filling, so it is rebuilt for the outline,
			// which is stroked over both fills.
			bodyPath = GetRoundedRect(rect, mRadius, RoundBottom, RoundTop);
			Pen mainPen =new Pen(mBorderColor, mBorderWidth);
			e.Graphics.DrawPath (mainPen, bodyPath);

			// The separator lies mTopPadding below the body top, on the lower edge of the clipped
			// title band.
			PointF p1 = new PointF(rect.X, rect.Y+mTopPadding);
			PointF p2 = new PointF(rect.X+rect.Width-1, p1.Y);
			if( ShowTitle ) e.Graphics.DrawLine (mainPen, p1, p2);

			mainPen.Dispose();
			bodyPath.Dispose();
			
			SizeF titleSize = e.Graphics.MeasureString(mTitle, mTitleFont);
			// Text starts Radius pixels in, clear of the corner, centered in the padding band,
			// then shifted by the image offsets. E.g. padding 30, text 15 tall, Radius 30 and a
			// title image give (60, 15.5).
			PointF titlePoint = new PointF(mRadius, (mTopPadding-titleSize.Height)/2);
				
			titlePoint.X +=leftOffset;
			titlePoint.Y += borderSpacing;

			SolidBrush txtBrush =new SolidBrush(mTitleTextColor);
			if( ShowTitle ) e.Graphics.DrawString(mTitle, mTitleFont, txtBrush, titlePoint);
			txtBrush.Dispose();

			// Drawn last, over the title; with TopPadding 30 it is 24 pixels square at the control
			// origin.
			if( mImage != null )
			{
				Rectangle r = new Rectangle( 0,0,TopPadding-6, TopPadding-6 );
				e.Graphics.DrawImage( mImage, r );
			}
		}



		#endregion

		/// <summary>
		/// Paths and gradients are computed from ClientRectangle, so each resize repaints the whole
		/// control.
		/// </summary>
		private void TitledPanel2_Resize(object sender, System.EventArgs e)
		{
			this.Invalidate();
		}

	/// <summary>
	/// Both default to false, so corners get 1-pixel arcs unless the radius is large enough for
	/// GetRoundedRect to return a capsule.
	/// </summary>
	private bool mRoundBottom;
	private bool mRoundTop;
		
	private System.Drawing.Image mTitleImage;
	}
}
