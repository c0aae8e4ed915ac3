/*
 * Writes the XML held in DRAWING to a temporary folder, loads it into an ExampleDocument and
 * prints each layer's object count. It then checks a round trip: the loaded document is saved, the
 * saved file is loaded into a second document and saved again, and the two XML texts are compared.
 * Save walks the panel's layers by index until GetLayer returns null, converts them with
 * LVVectorObjects2Xml and lets the Debug panel wrap the result before writing the file. The first
 * document is finally shown as a window, and the comparison sets the return value once that window
 * is closed.
 */
using System;
using System.Collections;
using System.IO;
using System.Windows.Forms;
using System.Xml;
using RaltaLia.Drawing;
using RaltaLia.Windows.GuiComponents;

namespace RaltaLia.Examples
{
	/// <summary>
	/// Part "drawing": a drawing document subclass loads a drawing XML into its interactive
	/// display panel, saves it and loads the saved file again.
	/// </summary>
	static class DrawingExample
	{
		/// <summary>
		/// There are two layers, both visible up to zoom 4000: layer 1 from zoom 0, and layer 2,
		/// which holds only the last text, from zoom 100. Every object carries its Layer, and its
		/// DrawingOrder equals its id. TEXT 11 names RECTANGLE10 as its TextContainer, and
		/// RECTANGLE 14 with CIRCLE 15 form composite 1 with orders 0 and 1.
		/// </summary>
		const string DRAWING = @"<?xml version=""1.0"" encoding=""ISO-8859-1""?>
<drawing>
  <LAYER id=""1""><MinVisibleZoom value=""0""/><MaxVisibleZoom value=""4000""/></LAYER>
  <LAYER id=""2""><MinVisibleZoom value=""100""/><MaxVisibleZoom value=""4000""/></LAYER>
  <MULTITEXT id=""1""><Coordinate n=""0"" x=""0.5"" y=""8.8""/><Coordinate n=""1"" x=""11.5"" y=""7.3""/><Text value=""Drawing example""/><Justification value=""MIDDLECENTER""/><Font name=""DejaVu Sans"" size=""0.45"" color=""NAVY"" style=""BOLD""/><TraductionKey value=""TITLE""/><Layer value=""1""/><DrawingOrder value=""1""/></MULTITEXT>
  <RECTANGLE id=""2""><Coordinate n=""0"" x=""0.5"" y=""7""/><Coordinate n=""1"" x=""3.5"" y=""5""/><LineStyle value=""SOLID""/><Pen color=""FF000080"" width=""0.05""/><Brush color=""FFADD8E6"" brushType=""SOLID""/><ObjectStyle value=""FULL""/><IsShadowed value=""TRUE""/><Layer value=""1""/><DrawingOrder value=""2""/></RECTANGLE>
  <CIRCLE id=""3""><Coordinate n=""0"" x=""5.5"" y=""6""/><Radius value=""1""/><LineStyle value=""SOLID""/><Pen color=""BLACK"" width=""0.05""/><Brush color=""ORANGE"" brushType=""SOLID""/><ObjectStyle value=""FULL""/><IsShadowed value=""TRUE""/><Layer value=""1""/><DrawingOrder value=""3""/></CIRCLE>
  <BANANA id=""4""><Coordinate n=""0"" x=""7.5"" y=""6.8""/><Coordinate n=""1"" x=""11.5"" y=""5.3""/><LineStyle value=""SOLID""/><Pen color=""DARKGREEN"" width=""0.05""/><Brush color=""FF90EE90"" brushType=""SOLID""/><ObjectStyle value=""FULL""/><IsShadowed value=""FALSE""/><Layer value=""1""/><DrawingOrder value=""4""/></BANANA>
  <SEGMENT id=""5""><Coordinate n=""0"" x=""0.5"" y=""4""/><Coordinate n=""1"" x=""3"" y=""4""/><Coordinate n=""2"" x=""3"" y=""2.5""/><LineStyle value=""SOLID""/><EndArrow value=""TRUE""/><Pen color=""BLACK"" width=""0.05""/><Layer value=""1""/><DrawingOrder value=""5""/></SEGMENT>
  <SEGMENT id=""6""><Coordinate n=""0"" x=""4"" y=""4""/><Coordinate n=""1"" x=""6"" y=""4""/><Coordinate n=""2"" x=""5"" y=""2.5""/><LineStyle value=""SOLID""/><Pen color=""PURPLE"" width=""0.05""/><Brush color=""PLUM"" brushType=""SOLID""/><ObjectStyle value=""FULL""/><Layer value=""1""/><DrawingOrder value=""6""/></SEGMENT>
  <TRIANGLE id=""7""><Coordinate n=""0"" x=""6.5"" y=""2.5""/><Coordinate n=""1"" x=""8.5"" y=""2.5""/><Coordinate n=""2"" x=""7.5"" y=""4""/><LineStyle value=""SOLID""/><Pen color=""RED"" width=""0.05""/><Brush color=""WHITE"" brushType=""SOLID""/><ObjectStyle value=""EMPTY""/><Layer value=""1""/><DrawingOrder value=""7""/></TRIANGLE>
  <CURVE id=""8""><Coordinate n=""0"" x=""0.5"" y=""1.5""/><Coordinate n=""1"" x=""1.5"" y=""0.5""/><Coordinate n=""2"" x=""2.5"" y=""1.5""/><Coordinate n=""3"" x=""3.5"" y=""0.5""/><LineStyle value=""SOLID""/><Pen color=""BLUE"" width=""0.05""/><TENSION value=""0.5""/><Layer value=""1""/><DrawingOrder value=""8""/></CURVE>
  <DATAPOINT id=""9""><Coordinate n=""0"" x=""9.5"" y=""4.5""/><Coordinate n=""1"" x=""11"" y=""2.5""/><LineStyle value=""SOLID""/><Pen color=""BLACK"" width=""0.03""/><Brush color=""GOLD"" brushType=""SOLID""/><ObjectStyle value=""FULL""/><Layer value=""1""/><DrawingOrder value=""9""/></DATAPOINT>
  <RECTANGLE id=""10""><Coordinate n=""0"" x=""7"" y=""1.8""/><Coordinate n=""1"" x=""11.5"" y=""0.3""/><LineStyle value=""SOLID""/><Pen color=""BLACK"" width=""0.03""/><Brush color=""FFFFFFE0"" brushType=""SOLID""/><ObjectStyle value=""FULL""/><Layer value=""1""/><DrawingOrder value=""10""/></RECTANGLE>
  <TEXT id=""11""><Coordinate n=""0"" x=""9.25"" y=""0.65""/><Text value=""Text container""/><Justification value=""MIDDLECENTER""/><Font name=""DejaVu Sans"" size=""0.4"" color=""BLACK"" style=""REGULAR""/><IsShadowed value=""FALSE""/><Layer value=""1""/><DrawingOrder value=""11""/><TextContainer id=""RECTANGLE10"" order=""1""/></TEXT>
  <TESTPOINT id=""12""><Coordinate n=""0"" x=""5"" y=""1""/><Radius value=""0.25""/><TP value=""1""/><Instruments value=""Oscilloscope, Spectrum""/><Pen color=""BLACK"" width=""0.03""/><Brush color=""RED"" brushType=""SOLID""/><Layer value=""1""/><DrawingOrder value=""12""/></TESTPOINT>
  <TEXT id=""13""><Coordinate n=""0"" x=""5.4"" y=""0.7""/><Text value=""TP1""/><Justification value=""MIDDLELEFT""/><Font name=""DejaVu Sans"" size=""0.3"" color=""BLACK"" style=""ITALIC""/><IsShadowed value=""TRUE""/><Layer value=""1""/><DrawingOrder value=""13""/></TEXT>
  <RECTANGLE id=""14""><Coordinate n=""0"" x=""4"" y=""5""/><Coordinate n=""1"" x=""4.6"" y=""4.4""/><LineStyle value=""SOLID""/><Pen color=""BLACK"" width=""0.03""/><Brush color=""GRAY"" brushType=""SOLID""/><ObjectStyle value=""FULL""/><Layer value=""1""/><DrawingOrder value=""14""/><Composite n=""1"" order=""0""/></RECTANGLE>
  <CIRCLE id=""15""><Coordinate n=""0"" x=""4.3"" y=""4.7""/><Radius value=""0.15""/><LineStyle value=""SOLID""/><Pen color=""BLACK"" width=""0.03""/><Brush color=""YELLOW"" brushType=""SOLID""/><ObjectStyle value=""FULL""/><Layer value=""1""/><DrawingOrder value=""15""/><Composite n=""1"" order=""1""/></CIRCLE>
  <TEXT id=""16""><Coordinate n=""0"" x=""5"" y=""1.2""/><Text value=""seen from zoom 100""/><Justification value=""BOTTOMCENTER""/><Font name=""DejaVu Sans"" size=""0.1"" color=""GRAY"" style=""REGULAR""/><IsShadowed value=""FALSE""/><Layer value=""2""/><DrawingOrder value=""16""/></TEXT>
</drawing>";

		/// <summary>
		/// The caller's part of a drawing document: it names the XML and creates the panel.
		/// </summary>
		class ExampleDocument : LVDrawingDocument
		{
			public ExampleDocument(string path)
			{
				// The path and the panel are set before InitializeControl, the base-class step
				// that runs last here. The panel is the Debug variant that Save casts to.
				mXmlPath = path;
				mSchemasDisplayPanel = new RaltaLia.Windows.GuiComponents.Debug.LVInteractiveDisplayPanel();
				InitializeControl();
			}
		}

		/// <summary>
		/// Saves the document's layers with the Debug panel's PANEL and LAYER nodes.
		/// </summary>
		static string Save(LVDrawingDocument doc, string path)
		{
			// Layer indices are read from 0 upward and the first null ends the walk, so only
			// layers at consecutive indices from 0 are saved.
			ArrayList layers = new ArrayList();
			for (int i = 0; doc.PanelControl.GetLayer(i) != null; i++)
				layers.Add(doc.PanelControl.GetLayer(i));
			// The cast needs the panel to be the Debug LVInteractiveDisplayPanel that
			// ExampleDocument creates; any other panel type makes it throw InvalidCastException.
			XmlDocument xml = ((RaltaLia.Windows.GuiComponents.Debug.LVInteractiveDisplayPanel)doc.PanelControl).Export2Xml(LVVectorObjects2Xml.Export2Xml(layers));
			xml.Save(path);
			// The returned text is what Run compares between the first and the second save.
			return xml.OuterXml;
		}

		public static int Run()
		{
			string dir = Path.Combine(Path.GetTempPath(), "RaltaLia.Drawing");
			// CreateDirectory does nothing if the folder already exists, and WriteAllText replaces
			// any earlier drawing.xml, so each run starts from the same file.
			Directory.CreateDirectory(dir);
			File.WriteAllText(Path.Combine(dir, "drawing.xml"), DRAWING);
			ExampleDocument doc = new ExampleDocument(Path.Combine(dir, "drawing.xml"));
			// This uses the same index walk as Save; the XML above defines two layers.
			for (int i = 0; doc.PanelControl.GetLayer(i) != null; i++)
				Console.WriteLine("layer {0}: {1} objects", doc.PanelControl.GetLayer(i).LayerId, doc.PanelControl.GetLayer(i).Count);
			string saved = Save(doc, Path.Combine(dir, "saved.xml"));
			// The second document is loaded from saved.xml and only saved, never shown. Identical
			// texts mean that loading the saved file and saving it again reproduces the same XML.
			string savedAgain = Save(new ExampleDocument(Path.Combine(dir, "saved.xml")), Path.Combine(dir, "saved2.xml"));
			Console.WriteLine("saved to {0}; loaded again and saved: {1}", dir, saved == savedAgain ? "identical" : "DIFFERENT");
			// Shown on its own, the borderless document gets a frame so that it can be closed.
			doc.FormBorderStyle = FormBorderStyle.Sizable;
			Application.Run(doc);
			// Application.Run returns only when the window is closed, so the result of the earlier
			// comparison is reported after that.
			return saved == savedAgain ? 0 : 1;
		}
	}
}
