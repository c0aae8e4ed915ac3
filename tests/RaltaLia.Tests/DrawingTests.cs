/*
 * Tests the vector drawing library end to end. DrawingXml builds one XML drawing with two layers
 * and an element of each kind the loader reads. Load turns that XML into an ArrayList of
 * LVGraphicLayer, and Save writes the layers back through LVVectorObjects2Xml and a debug panel.
 * The tests then check object kinds, round trips, bounding boxes, hit tests and translation. Panel
 * tests place a TestPanel on a form that is never shown, call its protected mouse and key handlers
 * directly, and use ToPanel to turn drawing coordinates into pixels. Each test disposes that form
 * at the end.
 */
using System;
using System.Collections;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using System.Xml;
using RaltaLia.Drawing;
using RaltaLia.Localization;
using RaltaLia.Windows.GuiComponents;
using Xunit;
using DebugPanel = RaltaLia.Windows.GuiComponents.Debug.LVInteractiveDisplayPanel;

namespace RaltaLia.Tests
{
	/// <summary>Marker that makes LVLanguage find this assembly's tables (Resources/Translation).</summary>
	class NAMESPACE
	{
	}

	public class DrawingTests
	{
		/// <summary>
		/// Shared temporary folder. DrawingXml rewrites its two image files there on every call,
		/// and the document tests write their XML files there too.
		/// </summary>
		static readonly string Dir = Path.Combine(Path.GetTempPath(), "RaltaLia.DrawingTests");

		/// <summary>A drawing with one element of each kind the loader reads, in two layers.</summary>
		static string DrawingXml()
		{
			Directory.CreateDirectory(Dir);
			string wmf = Path.Combine(Dir, "image.wmf"), png = Path.Combine(Dir, "image.png");
			using (BinaryWriter w = new BinaryWriter(File.Create(wmf)))
			{
				// Placeable WMF header, WMF header and the end record: an empty 100x100 picture.
				ushort[] head = { 0xCDD7, 0x9AC6, 0, 0, 0, 100, 100, 1440, 0, 0 };
				// The checksum is the XOR of the ten header words and is written right after them.
				ushort sum = 0;
				foreach (ushort u in head) { w.Write(u); sum ^= u; }
				w.Write(sum);
				w.Write((ushort)1); w.Write((ushort)9); w.Write((ushort)0x300); w.Write(12u); w.Write((ushort)0); w.Write(3u); w.Write((ushort)0);
				w.Write(3u); w.Write((ushort)0);
			}
			// A 4x4 PNG for the BMPIMAGE element to load.
			using (Bitmap b = new Bitmap(4, 4))
				b.Save(png, System.Drawing.Imaging.ImageFormat.Png);
			// The placeholders {0}..{4} are pen colour, brush colour, object style, shadow flag
			// and layer, filled in order by the lambda s.
			string shape = "<LineStyle value='SOLID'/><Pen color='{0}' width='0.05'/><Brush color='{1}' brushType='SOLID'/><ObjectStyle value='{2}'/><IsShadowed value='{3}'/><Layer value='{4}'/>";
			Func<string, string, string, string, int, string> s = (pen, brush, style, shadow, layer) => string.Format(shape, pen, brush, style, shadow, layer);
			// Uses the invariant culture, so coordinates are written with a decimal point even
			// while the round-trip test runs under de-DE.
			Func<double, double, int, string> c = (x, y, n) => string.Format(CultureInfo.InvariantCulture, "<Coordinate n='{2}' x='{0}' y='{1}'/>", x, y, n);
			string font = "<Font name='DejaVu Sans' size='0.5' color='BLACK' style='BOLD'/>";
			// The loader negates y, so rectangle 3 at (1,6)-(3,4) becomes the box (1,-6,2,2)
			// checked later. The two elements with Composite n='7' form one group, and TEXT 18
			// names RECTANGLE17 as its container. The C# text "\\P" is a backslash followed by P,
			// which the loader turns into a line break. Single quotes become double quotes at the
			// end.
			return ("<drawing>"
				+ "<LAYER id='1'><MinVisibleZoom value='0'/><MaxVisibleZoom value='50'/></LAYER>"
				+ "<LAYER id='2'><MinVisibleZoom value='2.5'/><MaxVisibleZoom value='50'/></LAYER>"
				+ "<TEXT id='1'>" + c(1, 9, 0) + "<Text value='Label'/><Justification value='TOPLEFT'/>" + font + "<IsShadowed value='TRUE'/><Layer value='1'/><DrawingOrder value='1.5'/></TEXT>"
				+ "<MULTITEXT id='2'>" + c(1, 8, 0) + c(5, 7, 1) + "<Text value='First\\PSecond'/>" + font + "<TraductionKey value='TITLE_KEY'/><Layer value='1'/></MULTITEXT>"
				+ "<RECTANGLE id='3'>" + c(1, 6, 0) + c(3, 4, 1) + s("FF000080", "RED", "FULL", "TRUE", 1) + "</RECTANGLE>"
				+ "<DATAPOINT id='4'>" + c(4, 6, 0) + c(5, 4, 1) + s("BLACK", "GOLD", "FULL", "FALSE", 1) + "</DATAPOINT>"
				+ "<BANANA id='5'>" + c(6, 6, 0) + c(10, 5, 1) + s("DARKGREEN", "FF90EE90", "FULL", "TRUE", 1) + "</BANANA>"
				+ "<CURVE id='6'>" + c(1, 3, 0) + c(2, 2, 1) + c(3, 3, 2) + s("BLUE", "WHITE", "EMPTY", "FALSE", 1) + "<TENSION value='0.5'/></CURVE>"
				+ "<SEGMENT id='7'>" + c(4, 3, 0) + c(5, 3, 1) + "<LineStyle value='SOLID'/><StartArrow value='TRUE'/><Pen color='BLACK' width='0.05'/><Layer value='1'/></SEGMENT>"
				+ "<SEGMENT id='8'>" + c(6, 3, 0) + c(7, 3, 1) + c(6.5, 2, 2) + s("PURPLE", "PLUM", "FULL", "FALSE", 1) + "</SEGMENT>"
				+ "<SEGMENT id='9'>" + c(8, 3, 0) + c(9, 2, 1) + "<LineStyle value='DOTTED'/><Pen color='BLACK' width='0.05'/><TENSION value='0.25'/><Layer value='1'/></SEGMENT>"
				+ "<TRIANGLE id='10'>" + c(9, 3, 0) + c(10, 3, 1) + c(9.5, 2, 2) + s("RED", "WHITE", "EMPTY", "FALSE", 1) + "</TRIANGLE>"
				+ "<CIRCLE id='11'>" + c(2, 2, 0) + "<Radius value='1'/>" + s("BLACK", "FF00FF00", "FULL", "TRUE", 1) + "</CIRCLE>"
				+ "<IMAGE id='12'>" + c(6, 1, 0) + c(7, 0, 1) + "<Path value='" + wmf + "'/><Layer value='1'/></IMAGE>"
				+ "<BMPIMAGE id='13'>" + c(7, 1, 0) + c(8, 0, 1) + "<Path value='" + png + "'/><Layer value='1'/></BMPIMAGE>"
				+ "<TESTPOINT id='14'>" + c(9, 2, 0) + "<Radius value='0.5'/><TP value='3'/><Instruments value='Oscilloscope'/>" + s("BLACK", "RED", "FULL", "FALSE", 1) + "</TESTPOINT>"
				+ "<RECTANGLE id='15'>" + c(11, 6, 0) + c(12, 5, 1) + s("BLACK", "GRAY", "FULL", "FALSE", 2) + "<Composite n='7' order='0'/></RECTANGLE>"
				+ "<CIRCLE id='16'>" + c(11.5, 5.5, 0) + "<Radius value='0.25'/>" + s("BLACK", "YELLOW", "FULL", "FALSE", 2) + "<Composite n='7' order='1'/></CIRCLE>"
				+ "<RECTANGLE id='17'>" + c(1, 1, 0) + c(4, 0, 1) + s("BLACK", "WHITE", "FULL", "FALSE", 1) + "</RECTANGLE>"
				+ "<TEXT id='18'>" + c(2.5, 0.5, 0) + "<Text value='Inside'/><Justification value='MIDDLECENTER'/>" + font + "<Layer value='1'/><TextContainer id='RECTANGLE17' order='1'/></TEXT>"
				+ "</drawing>").Replace('\'', '"');
		}

		/// <summary>
		/// Returns the layers in the order of their LAYER nodes.
		/// </summary>
		static ArrayList Load(string xml)
		{
			XmlDocument doc = new XmlDocument();
			doc.LoadXml(xml);
			return LVXml2LVVectorObject.XmlExport(doc, 1);
		}

		/// <summary>Saves as the Debug panel does: the objects, then its PANEL and LAYER nodes.</summary>
		static string Save(ArrayList layers)
		{
			// A new panel on each call, so two saves of the same layers match only if the export
			// itself is repeatable.
			DebugPanel panel = new DebugPanel();
			foreach (LVGraphicLayer layer in layers)
				panel.AddLayer(layer);
			return panel.Export2Xml(LVVectorObjects2Xml.Export2Xml(layers)).OuterXml;
		}

		static string[] Kinds(LVGraphicLayer layer)
		{
			// Type names in layer order, so two loads can be compared kind by kind.
			return Enumerable.Range(0, layer.Count).Select(i => layer[i].GetType().Name).ToArray();
		}

		/// <summary>Panel whose mouse and key handlers the tests call directly.</summary>
		class TestPanel : DebugPanel
		{
			/// <summary>
			/// Anything other than "down" or "move" is sent as a mouse up. The click count is 1 and
			/// the wheel delta is 0.
			/// </summary>
			public void Mouse(string what, MouseButtons b, int x, int y)
			{
				MouseEventArgs e = new MouseEventArgs(b, 1, x, y, 0);
				if (what == "down") OnMouseDown(e);
				else if (what == "move") OnMouseMove(e);
				else OnMouseUp(e);
			}

			public void Key(Keys k)
			{
				OnKeyDown(new KeyEventArgs(k));
			}
		}

		/// <summary>
		/// The caller owns the returned form; disposing it also disposes the panel.
		/// </summary>
		static TestPanel Panel(ArrayList layers, out Form form)
		{
			form = new Form();
			TestPanel p = new TestPanel();
			p.Parent = form;
			p.Size = new Size(400, 300);
			foreach (LVGraphicLayer layer in layers)
				p.AddLayer(layer);
			return p;
		}

		static Point ToPanel(LVInteractiveDisplayPanel p, float x, float y)
		{
			// pixel = (drawing coordinate + offset) × zoom. For example, at zoom 10 with CurrentY
			// 10, y=-5 maps to (−5+10)×10 = 50.
			return new Point((int)Math.Round((x + p.CurrentX) * p.ZoomFactor), (int)Math.Round((y + p.CurrentY) * p.ZoomFactor));
		}

		/// <summary>Drawing document as a caller makes one: it names the XML, the panel and the texts' table.</summary>
		class TestDocument : LVDrawingDocument
		{
			/// <summary>
			/// All three protected fields are assigned before InitializeControl runs.
			/// </summary>
			public TestDocument(string path)
			{
				mXmlPath = path;
				mRessourcesFile = "DrawingTexts";
				mSchemasDisplayPanel = new DebugPanel();
				InitializeControl();
			}
		}

		[Fact]
		public void LoadReadsEveryElementKindIntoItsLayer()
		{
			ArrayList layers = Load(DrawingXml());

			// Two LAYER nodes give two layers, in document order.
			Assert.Equal(2, layers.Count);
			LVGraphicLayer one = (LVGraphicLayer)layers[0], two = (LVGraphicLayer)layers[1];
			Assert.Equal(new object[] { 1, 0f, 50f, 2, 2.5f, 50f }, new object[] { one.LayerId, one.MinVisibleZoom, one.MaxVisibleZoom, two.LayerId, two.MinVisibleZoom, two.MaxVisibleZoom });
			// Elements keep document order. A SEGMENT loads by its content: two points with an
			// arrow give a polyline, three filled points give a polygon, and a tension gives a
			// curve. RECTANGLE 17 and TEXT 18 merge into one container at the end of layer 1.
			Assert.Equal(new[] { "LVVectorText", "LVMultiText", "LVRectangle", "LVDataPoint", "LVBanana", "LVCurve", "LVPolyline", "LVPolygon", "LVCurve",
				"LVPolygon", "LVEllipse", "LVImage", "LVBmpImage", "LVTestPoint", "LVTextContainer" }, Kinds(one));
			// The members of composite 7 leave the element list and become one composite on their
			// own layer.
			Assert.Equal(new[] { "LVCommonComposite" }, Kinds(two));
			// Members follow their order attribute.
			Assert.Equal(new[] { "LVRectangle", "LVEllipse" }, ((LVComposite)two[0]).VectorObjectArray.Select(o => o.GetType().Name));
			LVTextContainer container = (LVTextContainer)one[14];
			Assert.Equal("Inside", ((LVVectorText)container.VectorObjectArray[1]).Text);
			// The literal \P became a line break.
			Assert.Equal("First\nSecond", ((LVMultiText)one[1]).Text);
			LVTestPoint tp = (LVTestPoint)one[13];
			Assert.Equal(new object[] { 3, LVInstruments.Oscilloscope, 0.5f }, new object[] { tp.TP, tp.Instruments, tp.Radius });
			Assert.True(((LVPolyline)one[6]).HasStartArrow);
			LVBmpImage bmp = (LVBmpImage)one[12];
			string path = bmp.Path;
			// Pointing the image at a missing file throws and leaves the old path in place.
			Assert.ThrowsAny<Exception>(() => bmp.Path = path + ".missing");
			Assert.Equal(path, bmp.Path);

			// A composite member on layer 1, after the layer 2 members: the whole composite, curve
			// included, goes to layer 1.
			layers = Load(DrawingXml().Replace("</drawing>", "<CURVE id=\"19\"><Coordinate n=\"0\" x=\"1\" y=\"3\"/><Coordinate n=\"1\" x=\"2\" y=\"2\"/>"
				+ "<Pen color=\"BLUE\" width=\"0.05\"/><TENSION value=\"0.5\"/><Layer value=\"1\"/><Composite n=\"7\" order=\"2\"/></CURVE></drawing>"));
			// The composite is now the last object of layer 1, and layer 2 has nothing left.
			one = (LVGraphicLayer)layers[0];
			Assert.Equal(new[] { "LVRectangle", "LVEllipse", "LVCurve" }, ((LVComposite)one[one.Count - 1]).VectorObjectArray.Select(o => o.GetType().Name));
			Assert.Equal(0, ((LVGraphicLayer)layers[1]).Count);

			// A circle whose corners came in reverse order is exported at its own centre.
			XmlDocument doc = new XmlDocument();
			doc.LoadXml("<CIRCLE id=\"20\"><Coordinate n=\"0\" x=\"4\" y=\"0\"/><Coordinate n=\"1\" x=\"2\" y=\"-2\"/><Pen color=\"BLACK\" width=\"0.05\"/><Brush color=\"RED\" brushType=\"SOLID\"/><ObjectStyle value=\"FULL\"/><Layer value=\"1\"/></CIRCLE>");
			// With corners (4,0) and (2,-2), the centre x is (4+2)/2 = 3.
			Assert.Equal("3", new LVEllipse(doc.DocumentElement).Export2Xml(doc)["Coordinate"].Attributes["x"].Value);
		}

		[Fact]
		public void SaveThenLoadGivesTheSameObjectsColoursShadowsAndLayers()
		{
			// The culture is restored in the finally block so de-DE cannot leak into other tests
			// on this thread.
			CultureInfo culture = Thread.CurrentThread.CurrentCulture;
			ArrayList layers, again;
			string saved, savedAgain;
			try
			{
				// A comma culture must not change what is written or read.
				Thread.CurrentThread.CurrentCulture = new CultureInfo("de-DE");
				layers = Load(DrawingXml());
				saved = Save(layers);
				// Saving twice gives the same text, so saving does not alter the objects.
				Assert.Equal(saved, Save(layers));
				again = Load(saved);
				savedAgain = Save(again);
			}
			finally
			{
				Thread.CurrentThread.CurrentCulture = culture;
			}

			// Load, save, load and save again must reproduce the first save exactly.
			Assert.Equal(saved, savedAgain);
			Assert.Equal(Kinds((LVGraphicLayer)layers[0]), Kinds((LVGraphicLayer)again[0]));
			Assert.Equal(new object[] { 2, 2.5f }, new object[] { ((LVGraphicLayer)again[1]).LayerId, ((LVGraphicLayer)again[1]).MinVisibleZoom });
			Assert.Equal(2, ((LVComposite)((LVGraphicLayer)again[1])[0]).VectorObjectArray.Length);
			LVRectangle rect = (LVRectangle)((LVGraphicLayer)again[0])[2];
			// Rectangle 3 keeps its RED brush, its hex pen colour as ARGB, its width of 3-1=2 and
			// its negated top y of -6.
			Assert.Equal(new object[] { Color.Red.ToArgb(), unchecked((int)0xFF000080), 2f, -6f }, new object[] { rect.FillColor.ToArgb(), rect.BorderColor.ToArgb(), rect.Width, rect.Points[0].Y });
			// Objects written with IsShadowed TRUE come back with a shadow object; data point 4
			// was written FALSE and has none.
			Assert.NotNull(rect.VectorObject);
			Assert.NotNull(((LVVectorText)((LVGraphicLayer)again[0])[0]).VectorObject);
			Assert.NotNull(((LVEllipse)((LVGraphicLayer)again[0])[10]).VectorObject);
			Assert.Null(((LVDataPoint)((LVGraphicLayer)again[0])[3]).VectorObject);
			// The fractional drawing order of TEXT 1 survives the round trip.
			Assert.Equal(1.5f, ((LVGraphicLayer)again[0])[0].DrawingOrder);
		}

		[Fact]
		public void PanelPaintsAgainAndShowsALayerOnlyInItsZoomRange()
		{
			// At zoom 8 the 10x10 rectangle covers pixels 0..80. At zoom 2 it would cover 0..20,
			// so a non-red pixel at (5,5) shows that the layer is not drawn at that zoom.
			LVGraphicLayer near = new LVGraphicLayer(5, 50, 2);
			near.Add(new LVRectangle(new RectangleF(0, 0, 10, 10), new LVDisplayInfo(Color.Red, Color.Red), true));
			ZoomedPanel p = new ZoomedPanel();
			p.Size = new Size(100, 100);
			p.AddLayer(near);

			Assert.Equal(Color.Red.ToArgb(), p.PixelAt(8, 50, 50));
			Assert.NotEqual(Color.Red.ToArgb(), p.PixelAt(2, 5, 5));
			// Grown after its first paint, it paints at its new size instead of stretching.
			p.Size = new Size(200, 200);
			// At 200x200 and zoom 8 the rectangle still ends at pixel 80. A stretched 100x100
			// image would have put red at pixel 160, so (120,120) must stay unpainted.
			Assert.NotEqual(Color.Red.ToArgb(), p.PixelAt(8, 120, 120));
		}

		class ZoomedPanel : LV2DDisplayPanel
		{
			/// <summary>
			/// Sets the protected zoom directly and paints onto a white bitmap through OnPaint,
			/// without showing the panel.
			/// </summary>
			public int PixelAt(float zoom, int x, int y)
			{
				mZoomFactor = zoom;
				using (Bitmap b = new Bitmap(ClientSize.Width, ClientSize.Height))
				{
					using (Graphics g = Graphics.FromImage(b))
					{
						g.Clear(Color.White);
						OnPaint(new PaintEventArgs(g, ClientRectangle));
					}
					return b.GetPixel(x, y).ToArgb();
				}
			}
		}

		[Fact]
		public void FitZoomZoomWindowPanAndPreviousView()
		{
			LVGraphicLayer layer = new LVGraphicLayer(0, 4000, 1);
			layer.Add(new LVRectangle(new RectangleF(10, 20, 200, 100), new LVDisplayInfo(Color.Black, Color.Red), true));
			Form form;
			TestPanel p = Panel(new ArrayList { layer }, out form);
			// History is kept only up to this many views; the PreviousView calls below rely on it.
			p.MaxPreviousViews = 10;

			// After fitting, the 200-unit-wide rectangle spans the panel's full width, and its top
			// and bottom margins differ by at most one pixel.
			p.FitToWindowSaveView();
			Point topLeft = ToPanel(p, 10, 20), bottomRight = ToPanel(p, 210, 120);
			Assert.Equal(p.ClientSize.Width, bottomRight.X - topLeft.X);
			Assert.InRange(p.ClientSize.Height - bottomRight.Y - topLeft.Y, -1, 1);

			float fitZoom = p.ZoomFactor;
			// One wheel notch at pixel (100,50) is expected to add exactly 15 to the zoom.
			p.MouseWheelRotate(120, 100, 50);
			Assert.Equal(fitZoom + 15, p.ZoomFactor);
			Assert.Equal(100 / fitZoom - (p.CurrentX - 100 / p.ZoomFactor + 100 / fitZoom), 100 / p.ZoomFactor - p.CurrentX, 3);

			// Going back undoes the wheel zoom.
			p.PreviousView();
			Assert.Equal(fitZoom, p.ZoomFactor);

			// A 100x20 band at (40,60) fills the panel's width.
			float x0 = 40 / p.ZoomFactor - p.CurrentX, zoom = p.ZoomFactor;
			p.Mode = LVInteractiveDisplayPanel.MouseMode.ZoomWindow;
			p.Mouse("down", MouseButtons.Left, 40, 60);
			p.Mouse("move", MouseButtons.Left, 140, 80);
			p.Mouse("up", MouseButtons.Left, 140, 80);
			// A band 100 px wide grows to the full width, so the zoom scales by width/100; a 400
			// px panel quadruples it.
			Assert.Equal(zoom * p.Width / 100, p.ZoomFactor, 3);
			// The band's left edge, x0, now maps to pixel 0.
			Assert.Equal(0, (x0 + p.CurrentX) * p.ZoomFactor, 3);

			p.Mode = LVInteractiveDisplayPanel.MouseMode.Pan;
			float cx = p.CurrentX, cy = p.CurrentY;
			p.Mouse("down", MouseButtons.Left, 100, 100);
			p.Mouse("move", MouseButtons.Left, 130, 110);
			p.Mouse("up", MouseButtons.Left, 130, 110);
			// A drag of (30,10) px shifts the offsets by 30/zoom and 10/zoom drawing units.
			Assert.Equal(cx + 30 / p.ZoomFactor, p.CurrentX, 4);
			Assert.Equal(cy + 10 / p.ZoomFactor, p.CurrentY, 4);

			p.PreviousView();
			// Going back after the pan restores the offsets from before it.
			Assert.Equal(new[] { cx, cy }, new[] { p.CurrentX, p.CurrentY });
			form.Dispose();
		}

		[Fact]
		public void ZoomWindowIsOneStepOfThePreviousViews()
		{
			LVGraphicLayer layer = new LVGraphicLayer(0, 4000, 1);
			layer.Add(new LVRectangle(new RectangleF(10, 20, 200, 100), new LVDisplayInfo(Color.Black, Color.Red), true));
			Form form;
			TestPanel p = Panel(new ArrayList { layer }, out form);
			p.MaxPreviousViews = 10;
			bool empty = false;
			// The flag records when going back leaves no earlier view.
			p.PreviousViewsEmpty += delegate { empty = true; };
			// No FitToWindowSaveView here, so the starting view is the panel's default and nothing
			// is in the history yet.
			float zoom = p.ZoomFactor, cx = p.CurrentX, cy = p.CurrentY;

			p.Mode = LVInteractiveDisplayPanel.MouseMode.ZoomWindow;
			p.Mouse("down", MouseButtons.Left, 40, 60);
			p.Mouse("move", MouseButtons.Left, 140, 80);
			p.Mouse("up", MouseButtons.Left, 140, 80);
			Assert.NotEqual(zoom, p.ZoomFactor);

			// The zoom is one entry of the history: going back to the view before it empties it.
			p.PreviousView();
			Assert.Equal(new[] { zoom, cx, cy }, new[] { p.ZoomFactor, p.CurrentX, p.CurrentY });
			Assert.True(empty);
			form.Dispose();
		}

		[Fact]
		public void DocumentFindsObjectsByTypeIdAndNameAndHitTests()
		{
			// The document loads from a file path, so the drawing is written to disk first.
			File.WriteAllText(Path.Combine(Dir, "find.xml"), DrawingXml());
			using (TestDocument doc = new TestDocument(Path.Combine(Dir, "find.xml")))
			{
				LVVectorObject rect = doc.GetObject(typeof(LVRectangle), 3);
				// Objects are also named by element name and id, and the name lookup gives the
				// same object.
				Assert.Same(rect, doc.GetObject("RECTANGLE_3"));
				// The id matches, but no ellipse has it, so the result is null.
				Assert.Null(doc.GetObject(typeof(LVEllipse), 3));
				// Circle 11 sits at index 10 of layer 1.
				Assert.Equal(10, doc.PanelControl.GetObjectOrder("CIRCLE_11"));

				doc.PanelControl.ZoomFactor = 10;
				doc.PanelControl.CurrentY = 10;
				// (2,-5) is the centre of rectangle 3, and x=3.5 lies beyond its right edge at 3.
				Point inside = ToPanel(doc.PanelControl, 2, -5), outside = ToPanel(doc.PanelControl, 3.5f, -5);
				Assert.True(doc.IsPointInObject("RECTANGLE_3", inside.X, inside.Y));
				Assert.False(doc.IsPointInObject("RECTANGLE_3", outside.X, outside.Y));
				// An unknown name returns false rather than throwing.
				Assert.False(doc.IsPointInObject("NO_SUCH", inside.X, inside.Y));
			}
		}

		[Fact]
		public void ProbeDocksOnATestPointThatAcceptsItsInstrument()
		{
			Form form;
			TestPanel p = Panel(Load(DrawingXml()), out form);
			p.ZoomFactor = 10;
			p.CurrentY = 10;
			Bitmap image = new Bitmap(32, 32);
			// Both probes share one 32x32 image. Only the first has the oscilloscope instrument
			// that test point 14 accepts.
			p.SetProbeImages(new[] {
				new LVInteractiveDisplayPanel.LVProbeImage(image, image, LVInteractiveDisplayPanel.ProbeEnd.BottomLeft, LVInteractiveDisplayPanel.ProbeGrab.Center, LVInstruments.Oscilloscope),
				new LVInteractiveDisplayPanel.LVProbeImage(image, image, LVInteractiveDisplayPanel.ProbeEnd.BottomLeft, LVInteractiveDisplayPanel.ProbeGrab.Center, LVInstruments.Spectrum) });
			ArrayList docked = new ArrayList();
			p.DockedProbe += (s, e) => docked.Add((LVProbeEventArgs)e);
			// Test point 14 at drawing (9,-2) maps to pixel (90, 80) at zoom 10 with CurrentY 10.
			Point tp = ToPanel(p, 9, -2);
			Assert.Equal(tp, ((LVTestPoint)p.GetObject("TESTPOINT_14")).GetDockPosition(p.ZoomFactor, p.CurrentX, p.CurrentY));

			// With a centre grab and a bottom-left tip, the tip is 16 px left of and below the cursor.
			for (int probe = 0; probe < 2; probe++)
			{
				p.DragProbe(probe);
				// The tip lands 3 px right of the dock position, and the oscilloscope probe still
				// docks there.
				p.Mouse("move", MouseButtons.None, tp.X + 16 + 3, tp.Y - 16);
				p.Mouse("up", MouseButtons.Left, tp.X + 16 + 3, tp.Y - 16);
			}

			// Only the oscilloscope probe docks. Its ID is its index, 0, and TP 3 comes from the
			// test point.
			LVProbeEventArgs args = (LVProbeEventArgs)Assert.Single(docked);
			Assert.Equal(new object[] { 0, 3, LVInstruments.Oscilloscope }, new object[] { args.ID, args.TP, args.Instrument });
			form.Dispose();
		}

		[Fact]
		public void DebugPanelEditsAreSaved()
		{
			Form form;
			TestPanel p = Panel(Load(DrawingXml()), out form);
			p.Print().Dispose();
			p.ZoomFactor = 10;
			p.CurrentX = 0;
			p.CurrentY = 10;
			p.Mode = LVInteractiveDisplayPanel.MouseMode.Select;
			LVRectangle rect = (LVRectangle)p.GetObject("RECTANGLE_3");
			object changed = null;
			p.ObjectChanged += (s, e) => changed = s;

			Point centre = ToPanel(p, 2, -5);
			// In Select mode a mouse up on the rectangle selects it and raises ObjectChanged with
			// the rectangle as sender.
			p.Mouse("up", MouseButtons.Left, centre.X, centre.Y);
			Assert.Same(rect, p.SelectedObject);
			Assert.Same(rect, changed);

			// Move by (20, 10) px from the centre handle, then drag the bottom-right corner 10 px right.
			p.Mouse("down", MouseButtons.Left, centre.X, centre.Y);
			// At zoom 10, 20 px right and 10 px down move the rectangle 2 and 1 units, from (1,-6)
			// to (3,-5), which puts its bottom-right corner at (5,-3).
			p.Mouse("move", MouseButtons.Left, centre.X + 20, centre.Y + 10);
			p.Mouse("up", MouseButtons.Left, centre.X + 20, centre.Y + 10);
			Point corner = ToPanel(p, 5, -3);
			p.Mouse("down", MouseButtons.Left, corner.X, corner.Y);
			// 10 px is one unit, so the width grows from 2 to 3 while the height stays 2.
			p.Mouse("move", MouseButtons.Left, corner.X + 10, corner.Y);
			p.Mouse("up", MouseButtons.Left, corner.X + 10, corner.Y);
			Assert.Equal(new[] { 3f, -5f, 3f, 2f }, new[] { rect.Points[0].X, rect.Points[0].Y, rect.Width, rect.Height });

			// The D key disables the selected rectangle and switches its brush to the inactive
			// colour.
			p.Key(Keys.D);
			Assert.False(rect.IsEnabled);
			Assert.Equal(rect.DisplayInfo.InactiveBrushColor, rect.DisplayInfo.BrushColor);

			ArrayList layers = new ArrayList { p.GetLayer(0), p.GetLayer(1) };
			LVRectangle saved = (LVRectangle)((LVGraphicLayer)Load(p.Export2Xml(LVVectorObjects2Xml.Export2Xml(layers)).OuterXml)[0])[2];
			Assert.Equal(new[] { 3f, -5f, 3f, 2f }, new[] { saved.Points[0].X, saved.Points[0].Y, saved.Width, saved.Height });
			// The export still writes the rectangle's original red fill, not the inactive brush.
			Assert.Equal(Color.Red.ToArgb(), saved.FillColor.ToArgb());
			form.Dispose();
		}

		[Fact]
		public void DocumentTranslatesItsMultiTexts()
		{
			File.WriteAllText(Path.Combine(Dir, "translate.xml"), DrawingXml());
			using (TestDocument doc = new TestDocument(Path.Combine(Dir, "translate.xml")))
			{
				LVMultiText text = (LVMultiText)doc.GetObject("MULTITEXT_2");

				// An empty hashtable still translates the TITLE_KEY text through the DrawingTexts
				// table that TestDocument names.
				doc.OnTranslate(null, new LVTranslateEventArgs(null, new Hashtable()));
				Assert.Equal("Translated\nTitle", text.Text);

				text.Text = "kept";
				// With translation turned off, a later translation leaves the hand-set text alone.
				text.DoTranslation = false;
				doc.OnTranslate(null, new LVTranslateEventArgs(null, new Hashtable()));
				Assert.Equal("kept", text.Text);
			}
		}

		[Fact]
		public void ColorScaleKeepsColoursAndValuesUntilRebuilt()
		{
			using (ColorScaleForm scale = new ColorScaleForm())
			{
				// The one-index form reads and writes colours. The DataBox form reads the colour
				// as ARGB or reads the value.
				scale[2] = Color.Red;
				scale[10, ColorScaleForm.DataBox.Value] = 1.5f;
				Assert.Equal(Color.Red.ToArgb(), (int)scale[2, ColorScaleForm.DataBox.Color]);
				Assert.Equal(1.5f, scale[10, ColorScaleForm.DataBox.Value]);
				// A colour never set reads as black.
				Assert.Equal(Color.Black, scale[10]);

				// Changing the orientation keeps the entries.
				scale.VerticalScale = true;
				Assert.Equal(Color.Red, scale[2]);

				// Changing the count rebuilds the entries and drops the red colour and the value
				// set above.
				scale.NumberOfValue = 4;
				Assert.Equal(Color.White, scale[2]);
				Assert.Equal(0f, scale[5, ColorScaleForm.DataBox.Value]);
			}
		}

		class TestPrintSelector : LVPrintDocSelector
		{
			public void Accept() { AcceptChanges(); }
			public void Cancel() { CancelChanges(); }
			/// <summary>
			/// The only child control that has children of its own holds one check box per
			/// document, in order.
			/// </summary>
			public CheckBox Box(int i) { return (CheckBox)Controls.OfType<Control>().Single(c => c.Controls.Count > 0).Controls[i]; }
		}

		[Fact]
		public void PrintSelectorAppliesTicksOnlyWhenAccepted()
		{
			using (TestPrintSelector selector = new TestPrintSelector())
			{
				int changes = 0;
				selector.ValuesChanged += (s, e) => changes++;
				selector.Documents = new[] { "Drawing", "Graph" };

				// A tick changes nothing until it is accepted, and Cancel puts the box back from
				// the stored value.
				selector.Box(1).Checked = false;
				Assert.True(selector["Graph"]);
				selector.Cancel();
				Assert.True(selector.Box(1).Checked);

				selector.Box(1).Checked = false;
				selector.Accept();
				Assert.Equal(new[] { true, false }, new[] { selector["Drawing"], selector["Graph"] });
				// ValuesChanged fires once, on Accept; setting Documents and cancelling did not
				// raise it.
				Assert.Equal(1, changes);
				// The selector registers itself in a static LVLanguage table, so it is removed
				// here so the table does not keep holding it after disposal.
				LVLanguage.LanguagePropertyProviderHashtable.Remove(selector);
			}
		}

		[Fact]
		public void BoundingBoxes()
		{
			LVGraphicLayer layer = (LVGraphicLayer)Load(DrawingXml())[0];
			Assert.Equal(new RectangleF(1, -6, 2, 2), layer[2].GetBoundingBox());
			Assert.Equal(new RectangleF(1, -3, 2, 2), layer[10].GetBoundingBox());
			// The curve through (1,3), (2,2), (3,3) spans x 1..3 and y -3..-2 once negated.
			Assert.Equal(new RectangleF(1, -3, 2, 1), layer[5].GetBoundingBox());
			// Test point centre (9,-2) with radius 0.5.
			Assert.Equal(new RectangleF(8.5f, -2.5f, 1, 1), layer[13].GetBoundingBox());
			// A text is estimated one font size per character, centred on its point.
			Assert.Equal(new RectangleF(1 - 1.25f, -9.5f, 2.5f, 0.5f), layer[0].GetBoundingBox());
			// A text container spans its shape and texts.
			RectangleF box = layer[14].GetBoundingBox();
			// Rectangle 17, from (1,1) to (4,0), gives x=1, y=-1 and width 3.
			Assert.Equal(new[] { 1f, -1f, 3f }, new[] { box.X, box.Y, box.Width });
			// The union runs from the label's left edge at -0.25 and top at -9.5 to x=10 and y=0.
			Assert.Equal(new RectangleF(-0.25f, -9.5f, 10.25f, 9.5f), LVDrawingBoundingBox.GetLayerBoundingBox(layer));
			// A layer with no shape yet adds nothing to the drawing's box.
			Assert.Equal(LVDrawingBoundingBox.GetLayerBoundingBox(layer), LVDrawingBoundingBox.GetDrawingBoundingBox(new ArrayList { new LVGraphicLayer(), layer }));
		}

		[Fact]
		public void PointOverFollowsEachShape()
		{
			LVGraphicLayer layer = (LVGraphicLayer)Load(DrawingXml())[0];
			Rectangle area = new Rectangle(0, 0, 400, 300);
			// The pixel conversion is ToPanel's at zoom 10 with a y offset of 10, and the next
			// three arguments pass those same values.
			Func<int, float, float, bool> over = (i, x, y) => layer[i].IsPointOver((int)(x * 10), (int)((y + 10) * 10), area, 10, 0, 10, null);

			Assert.True(over(2, 2, -5));                              // rectangle
			Assert.False(over(2, 3.5f, -5));
			Assert.True(over(10, 2, -2));                             // circle
			// (1.1,-2.9) is inside the circle's bounding square, but about 1.27 from its centre
			// (2,-2), beyond radius 1.
			Assert.False(over(10, 1.1f, -2.9f));                      // corner of its square
			Assert.True(over(7, 6.5f, -2.7f));                        // polygon (winding)
			// The triangle's apex is at (6.5,-2). At y=-2.1 its width is only about 6.45..6.55, so
			// x=6.1 is outside.
			Assert.False(over(7, 6.1f, -2.1f));
			Assert.True(over(6, 4.5f, -3.2f));                        // polyline within 3 px
			// The line lies at y=-3: 0.2 units is 2 px, and 0.5 units is 5 px.
			Assert.False(over(6, 4.5f, -3.5f));
			Assert.True(over(5, 1.5f, -2.5f));                        // curve, as straight segments
			Assert.True(over(4, 6.2f, -5.1f));                        // banana: its whole box
			Assert.True(over(13, 9.3f, -2));                          // test point: its circle
			// Radius 0.5: x=9.3 is 3 px from the centre and x=9.6 is 6 px.
			Assert.False(over(13, 9.6f, -2));
			// Pixel (96,80) is 6 px from the centre (90,80), outside the 5 px circle, yet it
			// counts as near the test point.
			Assert.True(((LVTestPoint)layer[13]).IsPointNearTP(96, 80, area, 10, 0, 10, null));
			Assert.True(over(3, 4.5f, -5));                           // data point
			Assert.True(over(11, 6.5f, -0.5f));                       // image
			Assert.True(over(1, 3, -7.5f));                           // multitext box
			LVVectorText text = new LVVectorText(new PointF(10, 10), "Label", new LVDisplayInfo(Color.Black, new Font("DejaVu Sans", 20, GraphicsUnit.Pixel), new StringFormat()));
			using (Bitmap b = new Bitmap(1, 1))
			using (Graphics g = Graphics.FromImage(b))
			{
				// The text at (10,10) in a 20 px font, at zoom 1 with no offset: (15,15) is inside
				// it, (5,15) is left of it and (15,40) is below it.
				Assert.True(text.IsPointOver(15, 15, area, 1, 0, 0, g));       // text, measured from its top left
				Assert.False(text.IsPointOver(5, 15, area, 1, 0, 0, g));
				Assert.False(text.IsPointOver(15, 40, area, 1, 0, 0, g));
			}
		}

		[Fact]
		public void CurveKeepsItsTension()
		{
			ArrayList layers = Load(DrawingXml());
			// Index 8 is SEGMENT 9, which has a TENSION and a DOTTED line style.
			LVCurve segment = (LVCurve)((LVGraphicLayer)layers[0])[8];
			Assert.Equal(0.25f, segment.Tension);
			Assert.Equal(System.Drawing.Drawing2D.DashStyle.Dash, segment.DisplayInfo.PenDashStyle);
			XmlNode node = segment.Export2Xml(new XmlDocument());
			// Export keeps the SEGMENT element name instead of writing CURVE.
			Assert.Equal("SEGMENT", node.Name);
			Assert.Equal("0.25", node["TENSION"].Attributes["value"].Value);
		}

		[Fact]
		public void BananaIsTwoHalfEllipsesAroundARectangle()
		{
			LVDisplayInfo info = new LVDisplayInfo(Color.Black, Color.Green);
			// With a height of 4, each end is a 4x4 half ellipse, at x 0..4 and 6..10, and the
			// middle runs between the cap centres, from x 2 to 8.
			LVBanana flat = new LVBanana(new PointF(0, 0), new PointF(10, 4), info);
			LVVectorObject[] parts = flat.VectorObjectArray;
			Assert.Equal(new RectangleF(0, 0, 4, 4), parts[0].GetBoundingBox());
			Assert.Equal(new RectangleF(2, 0, 6, 4), parts[1].GetBoundingBox());
			Assert.Equal(new RectangleF(6, 0, 4, 4), parts[2].GetBoundingBox());
			Assert.Equal(new[] { 88f, 268f }, new[] { ((LVEllipse)parts[0]).StartAngle, ((LVEllipse)parts[2]).StartAngle });

			LVBanana upright = new LVBanana(new RectangleF(0, 0, 2, 6), info);
			// Taller than wide, so the caps go top and bottom, and the middle starts 1 (half the
			// width) in from each end.
			Assert.Equal(new RectangleF(0, 1, 2, 4), upright.VectorObjectArray[1].GetBoundingBox());
			Assert.Equal(178f, ((LVEllipse)upright.VectorObjectArray[0]).StartAngle);

			// An end point left of the start point is rejected.
			Assert.Throws<Exception>(() => new LVBanana(new PointF(5, 0), new PointF(0, 4), info));
			Assert.True(new LVBanana(new PointF(0, 0), new PointF(10, 4), info, true).IsFilled);
			// A shadowed pie's shadow has the pie's angles.
			LVEllipse pie = new LVEllipse(new RectangleF(0, 0, 4, 4), info, 30, 90, true, true);
			Assert.Equal(new[] { 30f, 90f }, new[] { ((LVEllipse)pie.VectorObject).StartAngle, ((LVEllipse)pie.VectorObject).SweepAngle });
		}
	}
}
