using System;
using System.Drawing;
using System.Threading;
using System.Windows.Forms;
using RaltaLia.Windows.Forms;
using Orientation = RaltaLia.Windows.Forms.Orientation;

namespace RaltaLia.Examples
{
	/// <summary>
	/// The graph panel library as an instrument window places it: a linear and a log plot with
	/// cursors, a polar plot, a Smith chart, a phasor diagram and a histogram, each an
	/// LVGraphicPanel fed with data. The linear curve is fed from a worker thread and runs past
	/// its axis, which extends.
	/// </summary>
	static class GraphExample
	{
		public static int Run()
		{
			Form form = new Form();
			form.Text = "RaltaLia graph panels";
			form.ClientSize = new Size(1200, 800);
			TableLayoutPanel table = new TableLayoutPanel();
			table.Dock = DockStyle.Fill;
			table.ColumnCount = 3;
			table.RowCount = 2;
			for (int i = 0; i < 3; i++)
				table.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 33.3f));
			for (int i = 0; i < 2; i++)
				table.RowStyles.Add(new RowStyle(SizeType.Percent, 50f));
			form.Controls.Add(table);

			// Linear plot: a vertical cursor and a triangle cursor moved with the mouse.
			LVGraphicTitle linTitle, logTitle, title;
			LVGraphicPanel lin = NewPanel(table, "x = 2.50", out linTitle);
			LVGraphicLinAxis x = Axis(new LVGraphicLinAxis(), Orientation.South, 0, 10, 1, "0");
			LVGraphicLinAxis y = Axis(new LVGraphicLinAxis(), Orientation.West, -1.5f, 1.5f, 0.5f, "0.0");
			lin.AddDrawableToPanel(x, Orientation.South);
			lin.AddDrawableToPanel(y, Orientation.West);
			LVGraphicGrid grid = new LVGraphicGrid();
			grid.HorizontalDivisionNb = 6;
			grid.VerticalDivisionNb = 10;
			grid.ItemColor = Color.LightGray;
			lin.AddDrawableToPanel(grid, Orientation.Middle);
			LVGraphicCurve curve = new LVGraphicCurve();
			curve.HorizontalAxis = x;
			curve.VerticalAxis = y;
			curve.ItemColor = Color.Blue;
			lin.AddDrawableToPanel(curve, Orientation.Middle);
			LVGraphicCursor line = new LVGraphicCursor();
			line.Axis = x;
			line.Position = 2.5f;
			line.DrawTriangles = false;
			line.ItemColor = Color.Red;
			lin.AddDrawableToPanel(line, Orientation.Middle);
			LVGraphicLinTriangleCursor marker = new LVGraphicLinTriangleCursor(0.3f, 0.25f);
			marker.MoveabledAxis = x;
			marker.LockedAxis = y;
			marker.MoveabledPos = 2.5f;
			marker.LockedPos = -1.5f;
			marker.ItemColor = Color.Red;
			lin.AddDrawableToPanel(marker, Orientation.Middle);
			lin.ScrollablePanel = true;
			LVGraphicLinTriangleCursor dragged = null;
			lin.CenterPanelObjMouseDown += delegate(object s, int mx, int my, LVGraphicDrawable[] objs)
			{
				foreach (LVGraphicDrawable o in objs)
					if (o is LVGraphicLinTriangleCursor && ((LVGraphicLinTriangleCursor)o).IsTargeted(mx, my))
						dragged = (LVGraphicLinTriangleCursor)o;
			};
			lin.CenterPanelObjMove += delegate(object s, int mx, int my)
			{
				if (dragged == null)
					return;
				dragged.MoveabledPos = line.Position = x.GetAxisDataFromImgData(mx);
				linTitle.Text = string.Format("x = {0:0.00}  y = {1:0.00}", line.Position, curve.GetYAtXPosition(line.Position));
				lin.Refresh();
			};
			lin.CenterPanelObjMouseUp += delegate { dragged = null; };

			// Log plot: a first-order low pass from 1 Hz to 1 kHz, cursor at its corner.
			LVGraphicPanel log = NewPanel(table, "", out logTitle);
			LVGraphicLogAxis f = new LVGraphicLogAxis();
			Axis(f, Orientation.South, 0, 3, 1, "0");
			f.SubSpacing = 9;
			LVGraphicLinAxis db = Axis(new LVGraphicLinAxis(), Orientation.West, -40, 0, 10, "0");
			log.AddDrawableToPanel(f, Orientation.South);
			log.AddDrawableToPanel(db, Orientation.West);
			LVGraphicAbLogGrid logGrid = new LVGraphicAbLogGrid();
			logGrid.HorizontalDivisionNb = 4;
			logGrid.VerticalDivisionNb = 3;
			logGrid.VerticalSubDivisionNb = 9;
			logGrid.ItemColor = Color.LightGray;
			log.AddDrawableToPanel(logGrid, Orientation.Middle);
			LVGraphicCurve response = new LVGraphicCurve();
			response.HorizontalAxis = f;
			response.VerticalAxis = db;
			response.ItemColor = Color.DarkGreen;
			for (float hz = 1; hz <= 1000; hz *= 1.1f)
				response.AddData(hz, (float)(-10 * Math.Log10(1 + hz * hz / 10000)));
			log.AddDrawableToPanel(response, Orientation.Middle);
			LVGraphicCursor corner = new LVGraphicCursor();
			corner.Axis = f;
			corner.Position = 100;
			corner.ItemColor = Color.Red;
			log.AddDrawableToPanel(corner, Orientation.Middle);
			logTitle.Text = string.Format("{0:0} Hz: {1:0.0} dB", corner.Position, response.GetYAtXPosition(corner.Position));

			// Polar plot: a cardioid with a triangle cursor and a spoke at 60 degrees.
			LVGraphicPanel polar = NewPanel(table, "cardioid, cursor at 60\u00b0", out title);
			LVGraphicPolarAxis p = Axis(new LVGraphicPolarAxis(), Orientation.North, 0, 1, 0.25f, "0.##");
			p.ShowAngularUnits = true;
			polar.AddDrawableToPanel(p, Orientation.Middle);
			LVGraphicPolarCurve cardioid = new LVGraphicPolarCurve();
			cardioid.Axis = p;
			cardioid.Circular = true;
			cardioid.ItemColor = Color.Blue;
			for (int deg = 0; deg < 360; deg += 10)
				cardioid.AddData(deg, (float)(0.5 * (1 + Math.Cos(deg * Math.PI / 180))));
			polar.AddDrawableToPanel(cardioid, Orientation.Middle);
			LVGraphicPolarCursor spoke = new LVGraphicPolarCursor();
			spoke.Axis = p;
			spoke.Angle = 60;
			spoke.ItemColor = Color.Red;
			polar.AddDrawableToPanel(spoke, Orientation.Middle);
			LVGraphicPolarTriangleCursor tip = new LVGraphicPolarTriangleCursor(0.1f, 5);
			tip.Axis = p;
			tip.Angle = 60;
			tip.ItemColor = Color.Red;
			polar.AddDrawableToPanel(tip, Orientation.Middle);

			// Smith chart: the load 1 + j1 (normalised), its SWR circle and its angle.
			LVGraphicPanel smith = NewPanel(table, "z = 1 + j1, SWR 2.62", out title);
			LVGraphicSmithChartAxis chart = new LVGraphicSmithChartAxis();
			smith.AddDrawableToPanel(chart, Orientation.Middle);
			LVGraphicSWRCurve swr = new LVGraphicSWRCurve();
			swr.Axis = chart;
			swr.Resistance = 1;
			swr.Reactance = 1;
			swr.SWR = 2.618f;
			swr.ItemColor = Color.Blue;
			smith.AddDrawableToPanel(swr, Orientation.Middle);
			LVGraphicSmithChartCursor smithCursor = new LVGraphicSmithChartCursor();
			smithCursor.Axis = chart;
			smith.AddDrawableToPanel(smithCursor, Orientation.Middle);

			foreach (LVGraphicPanel c in new LVGraphicPanel[] { polar, smith })
				c.WestPanelWidth = c.EastPanelWidth = c.SouthPanelWidth = 0;

			// Phasor diagram: three 230 V phases (100 V a ring) and a 5 A current (2 A a ring).
			LVGraphicPanel phasor = NewPanel(table, "V1 V2 V3 230 V, I1 5 A at -30\u00b0", out title);
			phasor.AddDrawableToPanel(new LVGraphicPhasor(new double[] { 230, 230, 230, 5 },
				new double[] { 0, -120, 120, -30 }, new double[] { 100000, 100000, 100000, 2000 },
				new Color[] { Color.Red, Color.Green, Color.Blue, Color.Orange }, Color.Gray), Orientation.Middle);

			// Histogram: counts of readings in 10-wide bins, the fullest bin selected.
			LVGraphicPanel histo = NewPanel(table, "readings per bin", out title);
			LVGraphicHistogramAxis bins = Axis(new LVGraphicHistogramAxis(), Orientation.South, 0, 100, 10, "0");
			LVGraphicLinAxis counts = Axis(new LVGraphicLinAxis(), Orientation.West, 0, 50, 10, "0");
			histo.AddDrawableToPanel(bins, Orientation.South);
			histo.AddDrawableToPanel(counts, Orientation.West);
			LVGraphicBarHistogram bars = new LVGraphicBarHistogram();
			bars.HorizontalAxis = bins;
			bars.VerticalAxis = counts;
			bars.BarSpacing = 2;
			bars.ItemColor = Color.SteelBlue;
			int[] count = { 2, 5, 11, 24, 41, 37, 20, 9, 4, 1 };
			for (int i = 0; i < count.Length; i++)
				bars.AddBar(new LVHistogramBar(i * 10, i * 10 + 10, count[i]));
			bars.GetBar(4).IsSelected = true;
			histo.AddDrawableToPanel(bars, Orientation.Middle);

			form.Shown += delegate
			{
				// Once laid out, the visible width shows 10 x units; a point past x = 10 widens the plot.
				lin.ScalePanel = 10;
				// The chart sizes itself when painted; the angle of the load is taken after that.
				smith.Refresh();
				smithCursor.Angle = chart.CalculateAngle(swr.Reactance, swr.Resistance);
				Console.WriteLine("log: {0}; Smith: angle of 1 + j1 {1:0.0} deg", logTitle.Text, smithCursor.Angle);
				smith.Refresh();
				// The curve is fed from a worker thread; the panel refreshes itself thread-safely.
				new Thread(delegate()
				{
					for (int i = 0; i <= 120; i++)
					{
						curve.AddData(i / 10f, (float)Math.Sin(i / 10f));
						lin.Refresh();
						Thread.Sleep(20);
					}
					Thread.Sleep(500);
					Console.WriteLine("linear: last point x = 12, x axis now {0} to {1}; y(2.5) = {2:0.00}", x.Min, x.Max, curve.GetYAtXPosition(2.5f));
				}) { IsBackground = true }.Start();
			};
			Application.Run(form);
			return 0;
		}

		/// <summary>
		/// A panel in the next cell of the table, with a title in its north area.
		/// </summary>
		static LVGraphicPanel NewPanel(TableLayoutPanel table, string text, out LVGraphicTitle title)
		{
			LVGraphicPanel panel = new LVGraphicPanel();
			panel.Dock = DockStyle.Fill;
			table.Controls.Add(panel);
			panel.NorthPanelWidth = 26;
			title = new LVGraphicTitle();
			title.Text = text;
			title.TextFont = new Font(FontFamily.GenericSansSerif, 11);
			panel.AddDrawableToPanel(title, Orientation.North);
			return panel;
		}

		static T Axis<T>(T axis, Orientation side, float min, float max, float spacing, string format) where T : LVGraphicAxis
		{
			axis.Orientation = side;
			axis.Min = min;
			axis.Max = max;
			axis.Spacing = spacing;
			axis.ScaleFormat = format;
			axis.ShowLastNumber = true;
			return axis;
		}
	}
}
