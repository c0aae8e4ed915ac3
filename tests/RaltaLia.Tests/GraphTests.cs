/*
 * Tests the graph drawables, either alone or inside a panel, by drawing them into white bitmaps
 * and checking pixel colours at positions worked out from their axes. Axis sets an axis's
 * orientation, range, tick spacing and window size. Draw sizes a drawable and paints it. Is checks
 * one pixel exactly, and Count checks a rectangle with a tolerance for smoothed text. Plot builds
 * the panel of two 0-to-10 axes and a red curve shared by the panel, scrolling and cursor tests.
 * The last test checks that a refresh called from a worker thread paints on the thread that owns
 * the form.
 */
using System;
using System.Drawing;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using RaltaLia.Windows.Forms;
using Xunit;
using Orientation = RaltaLia.Windows.Forms.Orientation;

namespace RaltaLia.Tests
{
	public class GraphTests
	{
		/// <summary>
		/// Returns the same axis, so it can be built inline. The pixel mapping scales to
		/// WindowSize, so the tests set it even when a panel resizes the axis later.
		/// </summary>
		static T Axis<T>(T axis, Orientation side, float min, float max, float spacing, int w, int h) where T : LVGraphicAxis
		{
			axis.Orientation = side;
			axis.Min = min;
			axis.Max = max;
			axis.Spacing = spacing;
			axis.WindowSize = new Size(w, h);
			return axis;
		}

		static Bitmap Draw(LVGraphicDrawable d, int w, int h)
		{
			// The bitmap is one pixel larger than the window, so edge pixels at x = w or y = h,
			// such as a curve's bottom at (50, 100), can still be read.
			Bitmap b = new Bitmap(w + 1, h + 1);
			d.WindowSize = new Size(w, h);
			using (Graphics g = Graphics.FromImage(b))
			{
				g.Clear(Color.White);
				d.Draw(g);
			}
			return b;
		}

		static bool Is(Bitmap b, int x, int y, Color c)
		{
			// Colours are compared by ARGB because Color equality also compares names, so
			// Color.Red would never equal a colour read back from a pixel.
			return b.GetPixel(x, y).ToArgb() == c.ToArgb();
		}

		/// <summary>Pixels of r near colour c (text is drawn smoothed).</summary>
		static int Count(Bitmap b, Rectangle r, Color c)
		{
			int n = 0;
			// The rectangle is clipped to the bitmap, so only its overlap is scanned. A pixel
			// counts when its summed channel difference is under 120: against blue (0, 0, 255), a
			// pixel (40, 40, 220) differs by 115 and counts.
			for (int x = Math.Max(r.Left, 0); x < Math.Min(r.Right, b.Width); x++)
				for (int y = Math.Max(r.Top, 0); y < Math.Min(r.Bottom, b.Height); y++)
				{
					Color p = b.GetPixel(x, y);
					if (Math.Abs(p.R - c.R) + Math.Abs(p.G - c.G) + Math.Abs(p.B - c.B) < 120)
						n++;
				}
			return n;
		}

		static bool Has(Bitmap b, Color c)
		{
			return Count(b, new Rectangle(0, 0, b.Width, b.Height), c) > 0;
		}

		/// <summary>A panel with x (south) and y (west) axes from 0 to 10 and a red curve.</summary>
		static LVGraphicPanel Plot(out LVGraphicLinAxis x, out LVGraphicCurve curve)
		{
			// The axes start with a 0 x 0 window; the panel gives them their sizes when they are
			// added.
			LVGraphicPanel p = new LVGraphicPanel();
			x = Axis(new LVGraphicLinAxis(), Orientation.South, 0, 10, 1, 0, 0);
			LVGraphicLinAxis y = Axis(new LVGraphicLinAxis(), Orientation.West, 0, 10, 1, 0, 0);
			p.AddDrawableToPanel(x, Orientation.South);
			p.AddDrawableToPanel(y, Orientation.West);
			curve = new LVGraphicCurve();
			curve.HorizontalAxis = x;
			curve.VerticalAxis = y;
			curve.ItemColor = Color.Red;
			p.AddDrawableToPanel(curve, Orientation.Middle);
			return p;
		}

		[Fact]
		public void Panel_PlacesItsDrawablesAndPrintsThem()
		{
			LVGraphicLinAxis x;
			LVGraphicCurve curve;
			LVGraphicPanel p = Plot(out x, out curve);
			LVGraphicTitle title = new LVGraphicTitle();
			p.AddDrawableToPanel(title, Orientation.North);
			p.AddDrawableToPanel(new LVGraphicBorders(), Orientation.East);
			// These sizes come from the panel as each drawable is placed, not from Axis.
			Assert.Equal(new Size(199, 23), x.WindowSize);
			Assert.Equal(new Size(199, 23), title.WindowSize);
			Assert.Equal(new Size(199, 183), curve.WindowSize);
			curve.AddData(1, 1);
			curve.AddData(9, 9);

			// Print without arguments returns a bitmap of the client size. Print(g) draws onto a
			// given surface.
			Bitmap screen = p.Print();
			Assert.Equal(p.ClientSize, screen.Size);
			Assert.True(Has(screen, Color.Red));
			using (Bitmap page = new Bitmap(850, 1100))
			using (Graphics g = Graphics.FromImage(page))
			{
				g.Clear(Color.White);
				p.Print(g);
				Assert.True(Has(page, Color.Red));
			}

			// The curve is removed by type, so no red pixel is left.
			p.RemoveDrawableFromPanel(typeof(LVGraphicCurve));
			Assert.False(Has(p.Print(), Color.Red));
		}

		[Fact]
		public void Axes_MapDataToPixelsAndBack()
		{
			// Linear mapping: 55 of 0..110 over 550 px gives 55 × 550 / 110 = 275.
			LVGraphicLinAxis lin = Axis(new LVGraphicLinAxis(), Orientation.South, 0, 110, 10, 550, 20);
			Assert.Equal(275, lin.GetImgDataFromAxisData(55));
			Assert.Equal(55f, lin.GetAxisDataFromImgData(275), 3);
			// On a vertical axis pixel 0 is the top, so Max (110) maps to 0.
			LVGraphicLinAxis up = Axis(new LVGraphicLinAxis(), Orientation.West, 0, 110, 10, 20, 220);
			Assert.Equal(0, up.GetImgDataFromAxisData(110));
			Assert.Equal(110f, up.GetAxisDataFromImgData(0), 3);
			LVGraphicLinAxis inverted = Axis(new LVGraphicLinAxis(), Orientation.South, 10, 110, 10, 500, 20);
			inverted.Invert = true;
			Assert.Equal(60f, inverted.GetAxisDataFromImgData(inverted.GetImgDataFromAxisData(60)), 3);
			// The centred axis puts 0 of -10..10 at the middle of 200 px. The anchor axis puts 125
			// of 50..150 at 75 on 100 px. The histogram axis puts 55 of 0..110 at 110 on 220 px.
			Assert.Equal(100, Axis(new LVGraphicCenterLinAxis(), Orientation.South, -10, 10, 2, 200, 20).GetImgDataFromAxisData(0));
			Assert.Equal(75, Axis(new LVGraphicAnchorAxis(), Orientation.South, 50, 150, 10, 100, 20).GetImgDataFromAxisData(125));
			Assert.Equal(110, Axis(new LVGraphicHistogramAxis(), Orientation.South, 0, 110, 10, 220, 20).GetImgDataFromAxisData(55));

			// Min and Max of a log axis are exponents of its base.
			LVGraphicLogAxis log = Axis(new LVGraphicLogAxis(), Orientation.South, 0, 3, 1, 300, 20);
			// 100 is 10 to the power 2, and 2 of the exponent range 0..3 over 300 px gives 200.
			Assert.Equal(200, log.GetImgDataFromAxisData(100));
			Assert.Equal(100f, log.GetAxisDataFromImgData(200), 2);
			Assert.Equal(0, log.GetImgDataFromAxisData(0));
			LVGraphicLogAxis logUp = Axis(new LVGraphicLogAxis(), Orientation.West, 0, 3, 1, 20, 300);
			// Vertical, so the same 200 is counted from the bottom: 300 - 200 = 100.
			Assert.Equal(100, logUp.GetImgDataFromAxisData(100));
			Assert.Equal(100f, logUp.GetAxisDataFromImgData(100), 2);
			// Zero lies below Min: at the bottom edge of a vertical axis, reported out of bounds.
			int outOfBound = -1;
			logUp.OutOfBoundPoint += (s, e) => outOfBound = ((OutOfBoundAxisEventArgs)e).Bound;
			Assert.Equal(300, logUp.GetImgDataFromAxisData(0));
			Assert.Equal(300, outOfBound);
			log.Base = 2;
			log.Max = 4;
			// With base 2 and exponents 0..4, log2(8) = 3 lands at 3/4 of 300 = 225. Inverting
			// moves it to 75.
			Assert.Equal(300 * 3 / 4, log.GetImgDataFromAxisData(8));
			log.Invert = true;
			Assert.Equal(300 / 4, log.GetImgDataFromAxisData(8));
		}

		[Fact]
		public void Curve_InterpolatesKeepsItsMaxPointsAndSteps()
		{
			LVGraphicCurve c = new LVGraphicCurve();
			c.AddData(0, 0);
			c.AddData(10, 20);
			c.AddData(20, 0);
			// Interpolation between (0,0) and (10,20) gives 8 at x = 4; between (10,20) and (20,0)
			// it gives 10 at x = 15. Left of the first point the result is 0, past the last it is
			// -1e6.
			Assert.Equal(8f, c.GetYAtXPosition(4), 3);
			Assert.Equal(10f, c.GetYAtXPosition(15), 3);
			Assert.Equal(0f, c.GetYAtXPosition(-5));
			Assert.Equal(-1e6f, c.GetYAtXPosition(25));
			// Once MaxDataNumber is 2, the next AddData leaves only the newest two points, (20,0)
			// and (30,5).
			c.MaxDataNumber = 2;
			c.AddData(30, 5);
			Assert.Equal(2, c.Data.Count);
			Assert.Equal(20f, ((PointF)c.Data[0]).X);

			LVGraphicCurve step = new LVGraphicCurve();
			step.HorizontalAxis = Axis(new LVGraphicLinAxis(), Orientation.South, 0, 10, 1, 100, 100);
			step.VerticalAxis = Axis(new LVGraphicLinAxis(), Orientation.West, 0, 10, 1, 100, 100);
			step.ItemColor = Color.Red;
			step.AddData(0, 0);
			step.AddData(10, 10);
			// On 100 px axes of 0..10, the straight segment from (0,0) to (10,10) passes pixel
			// (50,50).
			Bitmap direct = Draw(step, 100, 100);
			Assert.True(Is(direct, 50, 50, Color.Red));
			Assert.False(Is(direct, 50, 100, Color.Red));
			// Squared draws a step: along the bottom row at the first point's height, then up the
			// right edge. It hits (50,100) and (100,50) and misses the diagonal.
			step.Squared = true;
			Bitmap squared = Draw(step, 100, 100);
			Assert.True(Is(squared, 50, 100, Color.Red) && Is(squared, 100, 50, Color.Red));
			Assert.False(Is(squared, 50, 50, Color.Red));
		}

		[Fact]
		public void PointCurve_DrawsDotsWithTagsAtTheirCorner()
		{
			LVGraphicPointCurve c = new LVGraphicPointCurve();
			c.HorizontalAxis = Axis(new LVGraphicLinAxis(), Orientation.South, 0, 10, 1, 200, 200);
			c.VerticalAxis = Axis(new LVGraphicLinAxis(), Orientation.West, 0, 10, 1, 200, 200);
			c.DotColor = Color.Red;
			c.TagColor = Color.Blue;
			c.AddData(5, 5, "Peak", TextPosition.TopLeft);
			c.AddData(20, 5, "Out");
			// (5,5) maps to pixel (100,100). A TopLeft tag puts blue text in the upper-left
			// quadrant and none below or right of the dot.
			Bitmap b = Draw(c, 200, 200);
			Assert.True(Is(b, 100, 100, Color.Red));
			Assert.True(Count(b, new Rectangle(0, 0, 100, 100), Color.Blue) > 0);
			Assert.Equal(0, Count(b, new Rectangle(100, 100, 101, 101), Color.Blue));
		}

		[Fact]
		public void OutOfBoundPoint_ExtendsTheAxisOfAScrollablePanel()
		{
			LVGraphicLinAxis x;
			LVGraphicCurve curve;
			LVGraphicPanel p = Plot(out x, out curve);
			LVGraphicGrid grid = new LVGraphicGrid();
			p.AddDrawableToPanel(grid, Orientation.Middle);
			curve.AddData(5, 5);
			curve.AddData(12, 5);
			p.Size = new Size(300, 250);
			// Before the panel scrolls, the point at x = 12 leaves Max at 10.
			p.Print();
			Assert.Equal(10f, x.Max);

			// The visible width shows 10 units; the plot was scrolled to its end, and stays there.
			p.ScrollablePanel = true;
			p.ScalePanel = 10;
			p.Print();
			// Max steps by Spacing past the point; the plot widens and the grid follows the ticks.
			Assert.Equal(13f, x.Max);
			Assert.Equal(13, grid.VerticalDivisionNb);
			// 10 of the 13 visible units as a percentage: 1000 / 13, about 76.9.
			Assert.Equal(1000f / 13, p.GetScrollVisiblePercentage(), 0);
			Assert.Equal(100f, p.GetScrollPosition(), 0);
			p.ScrollRight(100);
			Assert.Equal(0f, p.GetScrollPosition());
			p.ScrollLeft(10);
			Assert.InRange(p.GetScrollPosition(), 30f, 40f);
			curve.AddData(-2.5f, 5);
			p.Print();
			// The point at -2.5 pulls Min down by Spacing steps to -3, so the grid gets 13 - (-3)
			// = 16 divisions.
			Assert.Equal(-3f, x.Min);
			Assert.Equal(16, grid.VerticalDivisionNb);
		}

		[Fact]
		public void ScrollPosition_Is100BeforeThePanelScrolls()
		{
			LVGraphicLinAxis x;
			LVGraphicCurve curve;
			LVGraphicPanel p = Plot(out x, out curve);
			Assert.Equal(100f, p.GetScrollPosition());
		}

		[Fact]
		public void Cursors_AreTargetedAndMovedThroughThePanelMouseEvents()
		{
			LVGraphicLinAxis x;
			LVGraphicCurve curve;
			LVGraphicPanel p = Plot(out x, out curve);
			LVGraphicLinTriangleCursor marker = new LVGraphicLinTriangleCursor(2, 1);
			marker.MoveabledAxis = x;
			marker.LockedAxis = (LVGraphicLinAxis)curve.VerticalAxis;
			marker.MoveabledPos = 5;
			p.AddDrawableToPanel(marker, Orientation.Middle);
			// The apex is on the x axis at 5, the base 2 units above it.
			Assert.True(marker.IsTargeted(99, 170));
			Assert.False(marker.IsTargeted(60, 170));

			LVGraphicLinTriangleCursor dragged = null;
			// The handlers supply the dragging: mouse down picks a targeted cursor, each move sets
			// its position from the mouse x through the axis, and mouse up lets go. Moving to 159
			// gives 159 × 10 / 199, about 8. The move to 40 after mouse up changes nothing.
			p.CenterPanelObjMouseDown += delegate(object s, int mx, int my, LVGraphicDrawable[] objs)
			{
				foreach (LVGraphicDrawable o in objs)
					if (o is LVGraphicLinTriangleCursor && ((LVGraphicLinTriangleCursor)o).IsTargeted(mx, my))
						dragged = (LVGraphicLinTriangleCursor)o;
			};
			p.CenterPanelObjMove += delegate(object s, int mx, int my) { if (dragged != null) dragged.MoveabledPos = x.GetAxisDataFromImgData(mx); };
			p.CenterPanelObjMouseUp += delegate { dragged = null; };
			// The private mMainPanel field is read, and Control's protected OnMouseDown,
			// OnMouseMove and OnMouseUp are called on it by reflection, so that the panel's events
			// fire without a real mouse.
			Control main = (Control)typeof(LVGraphicPanel).GetField("mMainPanel", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(p);
			Action<string, int> mouse = delegate(string name, int mx)
			{
				typeof(Control).GetMethod(name, BindingFlags.NonPublic | BindingFlags.Instance)
					.Invoke(main, new object[] { new MouseEventArgs(MouseButtons.Left, 1, mx, 170, 0) });
			};
			mouse("OnMouseDown", 99);
			mouse("OnMouseMove", 159);
			mouse("OnMouseUp", 159);
			mouse("OnMouseMove", 40);
			Assert.Equal(8f, marker.MoveabledPos, 1);

			LVGraphicPolarTriangleCursor tip = new LVGraphicPolarTriangleCursor(0.2f, 10);
			tip.Axis = Axis(new LVGraphicPolarAxis(), Orientation.North, 0, 1, 0.25f, 300, 300);
			// Pixel (280,150) lies just past the angle 0, radius 1 point (273,149) where the tip
			// is; the centre is away from it.
			Assert.True(tip.IsTargeted(280, 150));
			Assert.False(tip.IsTargeted(150, 150));
		}

		[Fact]
		public void PolarAxis_MapsAngleAndRadius()
		{
			// 300 px square, border 25: 4 rings of 31 px around (149, 149).
			LVGraphicPolarAxis p = Axis(new LVGraphicPolarAxis(), Orientation.North, 0, 1, 0.25f, 300, 300);
			// Angle 0 at radius 1 is 124 px right of the centre. Angle 90 at radius 0.5 is 62 px
			// above it (149 - 62 = 87). Clockwise flips this to 211 below.
			Assert.Equal(new Point(273, 149), p.GetImgDataFromAxisData(0, 1));
			Assert.Equal(new Point(149, 87), p.GetImgDataFromAxisData(90, 0.5f));
			PointF back = p.GetAxisDataFromImgData(149, 87);
			Assert.Equal(90f, back.X, 3);
			Assert.Equal(0.5f, back.Y, 3);
			p.RotationDir = LVRotationDir.Clockwise;
			Assert.Equal(new Point(149, 211), p.GetImgDataFromAxisData(90, 0.5f));
			Assert.Equal(90f, p.GetAxisDataFromImgData(149, 211).X, 3);
			p.ScaleInverted = true;
			// With the scale inverted, radius 1 maps to the centre.
			Assert.Equal(new Point(149, 149), p.GetImgDataFromAxisData(30, 1));
		}

		[Fact]
		public void SmithChart_PlacesResistanceAndReactance()
		{
			LVGraphicSmithChartAxis chart = new LVGraphicSmithChartAxis();
			// Draw sets the window size, and the mapping below depends on the radius taken from
			// it.
			Draw(chart, 400, 400);
			// Radius 200 - 75 = 125 about (200, 200); an SWR s lies at R (s - 1) / (s + 1).
			Assert.Equal(62, chart.GetImgDataFromAxisData(3));
			Assert.Equal(0, chart.GetImgDataFromAxisData(0.5f));
			LVGraphicSWRCurve z = new LVGraphicSWRCurve();
			z.Axis = chart;
			z.Resistance = 1;
			Assert.Equal(new Point(200, 200), z.ReactanceResistancePoint);
			// 1 + j1 reflects as 0.2 + j0.4, at 63.4 degrees (to the pixel).
			z.Reactance = 1;
			// 0.2 + j0.4 lands at about (200 + 25, 200 - 50), and rounding gives (226, 151).
			Assert.Equal(new Point(226, 151), z.ReactanceResistancePoint);
			Assert.InRange(chart.CalculateAngle(1, 1), 62f, 64f);
			Assert.Equal(180f, chart.CalculateAngle(0, 0.5f));
		}

		[Fact]
		public void Phasor_ScalesEachVectorToItsRings()
		{
			// 400 px: radius 157, a ring every 39 px. 1 / 0.5 is two rings; 10 / 0.5 is capped at four.
			LVGraphicPhasor ph = new LVGraphicPhasor(new double[] { 1, 10 }, new double[] { 0, 90 },
				new double[] { 500, 500 }, new Color[] { Color.Red, Color.Lime }, Color.Blue);
			Bitmap b = Draw(ph, 400, 400);
			// Scale 0.5 gives the red vector two rings, 78 px, so pixel (270, 200), 70 px right of
			// the centre, is on it. The lime vector is capped at four rings, 156 px, so it reaches
			// 150 px above the centre at (200, 50).
			Assert.True(Is(b, 270, 200, Color.Red));
			Assert.True(Is(b, 290, 200, Color.Blue));
			Assert.True(Is(b, 200, 50, Color.Lime));
		}

		[Fact]
		public void Histograms_FillTheirBars()
		{
			LVGraphicBarHistogram bars = new LVGraphicBarHistogram();
			bars.HorizontalAxis = Axis(new LVGraphicHistogramAxis(), Orientation.South, 0, 100, 10, 100, 100);
			bars.VerticalAxis = Axis(new LVGraphicLinAxis(), Orientation.West, 0, 100, 10, 100, 100);
			bars.ItemColor = Color.Blue;
			bars.SelectedItemColor = Color.Red;
			bars.BarSpacing = 2;
			bars.AddBar(new LVHistogramBar(10, 30, 50));
			bars.AddBar(new LVHistogramBar(60, 80, 20));
			bars.GetBar(1).IsSelected = true;
			Bitmap b = Draw(bars, 100, 100);
			// On 0..100 axes over 100 px, the bar 10..30 of height 50 fills x = 20, y = 75 (value
			// 25), but not y = 45 (value 55). BarSpacing 2 keeps x = 11 outside it. The selected
			// bar 60..80 of height 20 is red at value 10 but not at value 25.
			Assert.True(Is(b, 20, 75, Color.Blue) && Is(b, 70, 90, Color.Red));
			Assert.False(Is(b, 11, 75, Color.Blue) || Is(b, 20, 45, Color.Blue) || Is(b, 70, 75, Color.Red));

			LVGraphicEqualizer eq = new LVGraphicEqualizer();
			eq.HorizontalAxis = bars.HorizontalAxis;
			eq.VerticalAxis = bars.VerticalAxis;
			eq.ItemColor = Color.Blue;
			eq.AddBar(new LVHistogramBar(10, 30, 50));
			b = Draw(eq, 100, 100);
			// The equalizer draws a mark at the bar's height (y = 50) instead of filling the bar,
			// so y = 75 stays white.
			Assert.True(Is(b, 20, 50, Color.Blue));
			Assert.False(Is(b, 20, 75, Color.Blue));

			LVBarGraph graph = new LVBarGraph(4, new Size(30, 20));
			graph.CursorPosition = 150;
			// The cursor is clamped to the scale, here 100.
			Assert.Equal(100f, graph.CursorPosition);
			graph.DivisionColor[1] = Color.Red;
			b = Draw(graph, 200, 80);
			// Division 1 runs from x = 50 to 80 and is red. Division 0, at x = 30, keeps light
			// green.
			Assert.True(Is(b, 30, 25, Color.LightGreen) && Is(b, 60, 25, Color.Red));
		}

		[Fact]
		public void BarGraph_PlacesItsCursorBetweenMinAndMax()
		{
			// 4 divisions of 30 from x=20 to 140; above the bar, at y=10, only the cursor is drawn.
			LVBarGraph graph = new LVBarGraph(4, new Size(30, 20));
			graph.MinScaleValue = 50;
			graph.MaxScaleValue = 150;
			foreach (int[] c in new[] { new[] { 50, 20 }, new[] { 100, 80 }, new[] { 150, 140 } })
			{
				graph.CursorPosition = c[0];
				// The mapping is linear: 50, 100 and 150 on 50..150 fall at 20, 80 and 140.
				Assert.True(Is(Draw(graph, 200, 80), c[1], 10, Color.Black), "cursor " + c[0]);
			}
			// The labels under the bar move with it: drawn 40 px lower, they are 40 rows down.
			int labels = Count(Draw(graph, 200, 80), new Rectangle(0, 40, 200, 20), Color.Black);
			graph.VisibleWindowLocation = new Point(0, 40);
			Assert.Equal(labels, Count(Draw(graph, 200, 120), new Rectangle(0, 80, 200, 20), Color.Black));
		}

		[Fact]
		public void Grids_DrawTheirLinesWhereTheirDivisionsOrAxesSay()
		{
			LVGraphicGrid grid = new LVGraphicGrid();
			grid.HorizontalDivisionNb = 4;
			// Four horizontal divisions put a line every 25 px, and one of them at y = 75.
			Assert.True(Is(Draw(grid, 100, 100), 50, 75, Color.Black));
			// Log grids put the lines of a decade at log10(2..9) of it: 2 at 30 px of 100.
			LVGraphicLogGrid log = new LVGraphicLogGrid();
			log.VerticalDivisionNb = 1;
			log.VerticalSubDivisionNb = 9;
			log.HorizontalDivisionNb = 1;
			// log10(2) ≈ 0.301, so on 100 px the line for 2 is at x = 30.
			Assert.True(Is(Draw(log, 100, 100), 30, 50, Color.Black));
			LVGraphicAbLogGrid ab = new LVGraphicAbLogGrid();
			ab.VerticalDivisionNb = 1;
			ab.VerticalSubDivisionNb = 9;
			Assert.True(Is(Draw(ab, 100, 100), 30, 50, Color.Black));
			LVGraphicOrLogGrid or = new LVGraphicOrLogGrid();
			or.HorizontalDivisionNb = 1;
			or.HorizontalSubDivisionNb = 9;
			or.VerticalDivisionNb = 1;
			// The horizontal log lines count from the bottom: 100 - 30 = 70.
			Assert.True(Is(Draw(or, 100, 100), 50, 70, Color.Black));
			LVGraphicAnchorAxis anchor = Axis(new LVGraphicAnchorAxis(), Orientation.South, 0, 100, 25, 100, 100);
			anchor.Anchor = 50;
			// With anchor 50 and spacing 25, one grid line falls at 25.
			Assert.True(Is(Draw(new LVGraphicAnchorGrid(anchor, anchor), 100, 100), 25, 10, Color.Black));

			LVGraphicBitsGrid bits = new LVGraphicBitsGrid();
			bits.DoDrawGrid = true;
			bits.VerticalAxis = Axis(new LVGraphicLinAxis(), Orientation.West, 0, 100, 10, 100, 100);
			bits.AddHorizontalLine(30);
			// A horizontal line at 30 of 0..100 is drawn at y = 70; a vertical line at 40 is drawn
			// at x = 40.
			Assert.True(Is(Draw(bits, 100, 100), 50, 70, Color.Black));
			LVGraphicClockGrid clock = new LVGraphicClockGrid();
			clock.DoDrawGrid = true;
			clock.HorizontalAxis = Axis(new LVGraphicLinAxis(), Orientation.South, 0, 100, 10, 100, 100);
			clock.AddVerticalLine(40);
			Assert.True(Is(Draw(clock, 100, 100), 40, 50, Color.Black));
		}

		[Fact]
		public void Decorations_DrawBordersTitleImageAndSymbol()
		{
			LVGraphicBorders borders = new LVGraphicBorders();
			borders.EastBorder = false;
			Bitmap b = Draw(borders, 100, 100);
			// The west and south borders are drawn, at x = 0 and y = 100; without the east border,
			// x = 100 stays white.
			Assert.True(Is(b, 0, 50, Color.Black) && Is(b, 50, 100, Color.Black));
			Assert.False(Is(b, 100, 50, Color.Black));

			LVGraphicTitle title = new LVGraphicTitle();
			title.TextColor = Color.Blue;
			title.Centered = false;
			title.TextLocation = new Point(0, 50);
			Assert.True(Count(Draw(title, 100, 100), new Rectangle(0, 50, 60, 30), Color.Blue) > 0);

			LVGraphicImage image = new LVGraphicImage();
			image.Image = new Bitmap(10, 10);
			using (Graphics g = Graphics.FromImage(image.Image))
				g.Clear(Color.Red);
			image.Location = new PointF(5, 5);
			image.Size = new SizeF(10, 10);
			// The 10 px red image placed at (5,5) covers pixel (8,8).
			Assert.True(Is(Draw(image, 100, 100), 8, 8, Color.Red));

			LVGraphicSymbol symbol = new LVGraphicSymbol();
			symbol.HorizontalAxis = Axis(new LVGraphicLinAxis(), Orientation.South, 0, 8, 1, 160, 100);
			symbol.VerticalAxis = Axis(new LVGraphicLinAxis(), Orientation.West, 0, 1, 1, 160, 100);
			symbol.BitWidth = 4;
			symbol.AddData(0x1A);
			symbol.AddData(0x2B);
			// Each value is a hexagon 4 units (80 px) long, its rails flat at y = 1 and 0.2 between
			// its quarter marks.
			b = Draw(symbol, 160, 100);
			// 8 units over 160 px is 20 px per unit, so x = 120 is inside the second value. The
			// rails at 1 and 0.2 of 0..1 fall at rows 0 and 80.
			Assert.True(Is(b, 120, 0, Color.Black) && Is(b, 120, 80, Color.Black));
		}

		class Probe : LVGraphicDrawable
		{
			/// <summary>
			/// Draw records the thread it ran on and draws nothing.
			/// </summary>
			public Thread DrawnOn;
			public override void Draw(Graphics g) { DrawnOn = Thread.CurrentThread; }
		}

		[Fact]
		public void Refresh_FromAWorkerThreadPaintsOnTheUiThread()
		{
			using (Form form = new Form())
			{
				LVGraphicPanel p = new LVGraphicPanel();
				form.Controls.Add(p);
				form.Show();
				Application.DoEvents();
				Probe probe = new Probe();
				p.AddDrawableToPanel(probe, Orientation.Middle);
				Thread worker = new Thread(p.Refresh);
				worker.Start();
				worker.Join();
				// Pumps messages for up to 50 × 20 ms, one second, until the paint has run.
				for (int i = 0; i < 50 && probe.DrawnOn == null; i++)
				{
					Application.DoEvents();
					Thread.Sleep(20);
				}
				Assert.Same(Thread.CurrentThread, probe.DrawnOn);
			}
		}
	}
}
