/*
 * Checks the layout and click routing of CTaskPanes, and the outline and title padding of
 * TitledPanel, TitledPanel2 and RoundPanel2. The layout tests share ShowPanes, which fixes
 * distinct offsets (x 5, first y 7, gap 13) so the expected bounds can be computed from each
 * pane's own sizes. The outline tests compare GraphicsPath points and hit-test single points. The
 * padding tests read TopPadding and DockPadding after toggling ShowTitle or Radius. The drawing
 * tests render panels to bitmaps and sample pixels, with no form shown.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using TaskPanelLibrary;
using Xunit;

namespace Tests
{
    public class TaskPanelTests
    {
        /// <summary>
        /// A shown form holding a CTaskPanes with two panes. Showing it creates the control and
        /// runs its Load, which is where CTaskPanes lays the panes out.
        /// </summary>
        private static Form ShowPanes(int MinPaneWidth, out CTaskPanes Panes, out CTaskPane First, out CTaskPane Second)
        {
            Form Host = new Form();
            Host.ShowInTaskbar = false;
            Panes = new CTaskPanes();
            // The three offsets differ, so a wrong one shows up as a wrong coordinate in the
            // bounds checks.
            Panes.FirstPaneYOffset = 7;
            Panes.SecondPaneYOffset = 13;
            Panes.PaneXOffset = 5;
            Panes.MinPaneWidth = MinPaneWidth;
            First = Panes.AddPane("First");
            First.AddOption("Open", 1);
            // The long option makes First's DesiredWidth exceed Second's, which the layout test
            // needs so that the common width is meaningful.
            First.AddOption("A much longer option than the others", 2);
            Second = Panes.AddPane("Second");
            Second.AddOption("Close", 3);
            Host.Controls.Add(Panes);
            Host.Show();
            return Host;
        }

        [Theory]
        [InlineData(0)]
        [InlineData(600)]
        public void PanesAreStackedAtOneCommonWidth(int MinPaneWidth)
        {
            CTaskPanes Panes;
            CTaskPane First, Second;
            using (ShowPanes(MinPaneWidth, out Panes, out First, out Second))
            {
                // Both panes take the largest of MinPaneWidth and the two desired widths. With 0
                // the wider pane sets the width; with 600 the minimum sets it unless a pane wants
                // more.
                int Width = Math.Max(MinPaneWidth, Math.Max(First.DesiredWidth, Second.DesiredWidth));
                Assert.NotEqual(First.DesiredWidth, Second.DesiredWidth);
                // Each pane's height is the value RePositionAllActions returns plus the
                // container's PostActionsMargin. The first pane sits at x 5, y 7.
                Assert.Equal(new Rectangle(5, 7, Width, First.RePositionAllActions() + Panes.PostActionsMargin), First.Bounds);
                // The second pane starts 13 below the first pane's bottom edge.
                Assert.Equal(new Rectangle(5, First.Bottom + 13, Width, Second.RePositionAllActions() + Panes.PostActionsMargin), Second.Bounds);
                // The container's width adds the x offset on both sides, so 600 becomes 610.
                Assert.Equal(Width + (2 * 5), Panes.DesiredWidth);
            }
        }

        [Fact]
        public void OptionsStackBelowTheTitleBetweenTheMargins()
        {
            CTaskPanes Panes;
            CTaskPane First, Second;
            using (ShowPanes(0, out Panes, out First, out Second))
            {
                // The options are the pane's Label children, in the order they were added.
                Label[] Options = First.Controls.OfType<Label>().ToArray();
                Assert.Equal(new[] { "Open", "A much longer option than the others" }, Options.Select(o => o.Text));
                // The first option starts no higher than the top padding plus the margin after the
                // title.
                Assert.True(Options[0].Top >= First.TopPadding + First.PostTitleMargin);
                // Consecutive options are separated by exactly ActionMargin.
                Assert.Equal(Options[0].Bottom + First.ActionMargin, Options[1].Top);
                // The height returned leaves the last option inside the body, above the shadow.
                Assert.True(Options[1].Bottom < First.RePositionAllActions() - First.ShadowWidth);
                foreach (Label Option in Options)
                {
                    Assert.Equal(First.LeftMargin, Option.Left);
                    // Each option spans from LeftMargin to the pane width less the shadow and the
                    // right margin.
                    Assert.Equal(First.Width - First.ShadowWidth - First.RightMargin, Option.Right);
                    // DesiredWidth left room for the widest option's text.
                    Assert.True(Option.PreferredWidth <= Option.Width);
                }
            }
        }

        [Fact]
        public void ClickingAnOptionReportsItsTagThroughCTaskPanes()
        {
            CTaskPanes Panes;
            CTaskPane First, Second;
            using (ShowPanes(0, out Panes, out First, out Second))
            {
                List<int> Tags = new List<int>();
                // The container raises one event for options in any of its panes, passing the
                // number given to AddOption.
                Panes.TakeActionEvent += (sender, Tag) => Tags.Add(Tag);
                // The second pane is clicked first, so the expected order 3, 2 shows that events
                // follow the click order.
                Click(Second.Controls.OfType<Label>().Single());
                Click(First.Controls.OfType<Label>().Last());
                Assert.Equal(new[] { 3, 2 }, Tags);
            }
        }

        private static void Click(Control Option)
        {
            // OnClick is protected on Control, so it is invoked by reflection. This raises Click
            // as a user click would, without a mouse or focus.
            MethodInfo OnClick = typeof(Control).GetMethod("OnClick", BindingFlags.NonPublic | BindingFlags.Instance);
            OnClick.Invoke(Option, new object[] { EventArgs.Empty });
        }

        private static GraphicsPath RoundedRect(string Panel, RectangleF Rect, int Radius)
        {
            // Lets one theory run the same geometry against each of the three panel classes, with
            // every flag argument passed as true.
            switch (Panel)
            {
                case "TitledPanel": return TitledPanel.GetRoundedRect(Rect, Radius, true, true);
                case "TitledPanel2": return TitledPanel2.GetRoundedRect(Rect, Radius, true, true);
                default: return RoundPanel2.GetRoundedRect(Rect, Radius, true);
            }
        }

        private static GraphicsPath Capsule(string Panel, RectangleF Rect)
        {
            switch (Panel)
            {
                case "TitledPanel": return TitledPanel.GetCapsule(Rect);
                case "TitledPanel2": return TitledPanel2.GetCapsule(Rect);
                default: return RoundPanel2.GetCapsule(Rect);
            }
        }

        /// <summary>
        /// Radius 0 gives the plain rectangle; a radius of half the shorter side (20 for 100x40)
        /// or more gives the capsule, whose semicircles cap the short sides.
        /// </summary>
        [Theory]
        [InlineData("TitledPanel")]
        [InlineData("TitledPanel2")]
        [InlineData("RoundPanel2")]
        public void RoundedRectIsPlainAtZeroAndACapsuleFromHalfTheShorterSide(string Panel)
        {
            // For 100 by 40 at (10, 20) the shorter side is 40, so half of it is 20.
            RectangleF Wide = new RectangleF(10, 20, 100, 40);
            // At radius 0 the path is just the four corners, clockwise from the top-left.
            Assert.Equal(new[] { new PointF(10, 20), new PointF(110, 20), new PointF(110, 60), new PointF(10, 60) },
                RoundedRect(Panel, Wide, 0).PathPoints);
            GraphicsPath Rounded = RoundedRect(Panel, Wide, 10);
            // At radius 10, (11, 21) lies in the cut-away corner, while (20, 21) sits where the
            // arc meets the top edge.
            Assert.False(Rounded.IsVisible(11, 21));
            Assert.True(Rounded.IsVisible(20, 21));
            GraphicsPath WideCapsule = Capsule(Panel, Wide);
            // Radius 19 still gives a rounded rectangle; 20 and 35 give exactly the capsule's
            // points.
            foreach (int Radius in new[] { 19, 20, 35 })
            {
                Assert.Equal(Radius >= 20, WideCapsule.PathPoints.SequenceEqual(RoundedRect(Panel, Wide, Radius).PathPoints));
            }
            // The left cap is a circle around (30, 40) with radius 20. The point (20, 21) is 461
            // squared units from its centre, past 400, so it is outside; (30, 21) and (11, 40) are
            // inside.
            Assert.False(WideCapsule.IsVisible(20, 21));
            Assert.True(WideCapsule.IsVisible(30, 21));
            Assert.True(WideCapsule.IsVisible(90, 21));
            Assert.True(WideCapsule.IsVisible(11, 40));
            // In a tall 40 by 100 rectangle the caps are at the top and bottom: the corner (1, 1)
            // is outside, while the top centre and the side midpoint are inside.
            GraphicsPath TallCapsule = Capsule(Panel, new RectangleF(0, 0, 40, 100));
            Assert.False(TallCapsule.IsVisible(1, 1));
            Assert.True(TallCapsule.IsVisible(20, 1));
            Assert.True(TallCapsule.IsVisible(1, 50));
        }

        /// <summary>
        /// Hiding the title and showing it again brings back the TopPadding that was set, and the
        /// room below it for docked children.
        /// </summary>
        [Fact]
        public void TopPaddingSurvivesHidingTheTitle()
        {
            TitledPanel Titled = new TitledPanel();
            Titled.TopPadding = 30;
            Titled.ShowTitle = false;
            Titled.ShowTitle = true;
            Assert.Equal(30, Titled.TopPadding);
            TitledPanel2 Titled2 = new TitledPanel2();
            Titled2.TopPadding = 40;
            Titled2.ShowTitle = false;
            // With the title hidden, the docking gap at the top is 1 whatever TopPadding was set
            // to.
            Assert.Equal(1, Titled2.DockPadding.Top);
            Titled2.ShowTitle = true;
            Assert.Equal(40, Titled2.TopPadding);
            // With the title shown, the docking gap is TopPadding plus 5.
            Assert.Equal(45, Titled2.DockPadding.Top);
        }

        [Fact]
        public void TitledPanel2DocksChildrenBelowABandGrownToTheRadius()
        {
            TitledPanel2 Titled2 = new TitledPanel2();
            Titled2.TopPadding = 30;
            // A radius larger than TopPadding raises TopPadding to the radius, 30 to 50, and the
            // docking gap follows at 55.
            Titled2.Radius = 50;
            Assert.Equal(50, Titled2.TopPadding);
            Assert.Equal(55, Titled2.DockPadding.Top);
        }

        private static Bitmap Render(Control Panel)
        {
            // The panel is drawn at its default size without ever being shown on a form.
            Bitmap Bmp = new Bitmap(Panel.Width, Panel.Height);
            Panel.DrawToBitmap(Bmp, new Rectangle(Point.Empty, Panel.Size));
            return Bmp;
        }

        /// <summary>
        /// With RoundTop false and TopPadding equal to Radius, the title band fills its square
        /// top-left corner rather than leaving it to the white body.
        /// </summary>
        [Fact]
        public void SquareTopTitleBandFillsItsCorner()
        {
            TitledPanel Titled = new TitledPanel();
            Titled.TopPadding = 30;
            TitledPanel2 Titled2 = new TitledPanel2();
            Titled2.TopPadding = 30;
            // Pixels (4, 4) and (2, 2) sit inside the square top-left corner of the title band.
            using (Bitmap Bmp = Render(Titled))
                Assert.NotEqual(Color.White.ToArgb(), Bmp.GetPixel(4, 4).ToArgb());
            using (Bitmap Bmp = Render(Titled2))
                Assert.NotEqual(Color.White.ToArgb(), Bmp.GetPixel(2, 2).ToArgb());
        }

        [Fact]
        public void TitledPanel2DrawsNoTitleWhileItIsHidden()
        {
            TitledPanel2 Titled2 = new TitledPanel2();
            Titled2.Title = "Title";
            Titled2.ShowTitle = false;
            // Every pixel from x 35 to 299 and y 5 to 49 must stay white while the title is
            // hidden.
            using (Bitmap Bmp = Render(Titled2))
                for (int y = 5; y < 50; y++)
                    for (int x = 35; x < 300; x++)
                        Assert.Equal(Color.White.ToArgb(), Bmp.GetPixel(x, y).ToArgb());
        }
    }
}
