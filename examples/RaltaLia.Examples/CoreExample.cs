/*
 * Runs the core helpers one after another in a single method and prints each result to the
 * console. It covers a quadratic fit and its table, two strings read from one byte stream, a
 * dynamic enum, a record pair and an integer editor. It then shows the splash, popup and error
 * windows, which block or wait wherever the user must act. It ends by creating two LVApp-derived
 * objects and printing how many instances are counted before and after they are disposed.
 */
using System;
using System.Drawing;
using System.IO;
using System.Threading;

namespace RaltaLia.Examples
{
	/// <summary>
	/// The core helpers as their callers use them: a polynomial fit, an MFC string, a dynamic enum,
	/// records, the integer editor, the splash's settings, message popups and the error box.
	/// </summary>
	static class CoreExample
	{
		public static int Run()
		{
			// y = 2x² - 3x + 1 through four points
			LVPolynomial poly = new LVPolynomial(2);
			// The four points lie exactly on the curve, so a degree-2 fit can match them. With the
			// exact fit, p(2.5) = 2·6.25 − 7.5 + 1 = 6.
			foreach (double x in new double[] { 0, 1, 2, 3 })
				poly.AddPoint(x, 2*x*x - 3*x + 1);
			// The stray point (9, 9) is added and then passed to DeletePoint with the same
			// coordinates before Solve runs.
			poly.AddPoint(9, 9);
			poly.DeletePoint(9, 9);
			Console.WriteLine("polynomial coefficients: " + string.Join(" ", Array.ConvertAll(poly.Solve(), c => c.ToString("0.###"))));
			Console.WriteLine("table 0..4: " + string.Join(" ", Array.ConvertAll(poly.GenerateTable(0, 4, 5), c => c.ToString("0.###"))) + ", p(2.5) = " + poly[2.5]);

			// "Hello" as ANSI, then "Wörld" as Unicode (FF FE FF marks the switch)
			byte[] bytes = { 5, (byte)'H', (byte)'e', (byte)'l', (byte)'l', (byte)'o', 0xFF, 0xFE, 0xFF, 5, (byte)'W', 0, 0xF6, 0, (byte)'r', 0, (byte)'l', 0, (byte)'d', 0 };
			BinaryReader reader = new BinaryReader(new MemoryStream(bytes));
			// Both calls share one reader, so the second read starts where the first one stopped,
			// at the bytes after "Hello".
			Console.WriteLine("MFC strings: " + LVMFCStringReader.ReadCString(reader) + " " + LVMFCStringReader.ReadCString(reader));

			LVDynamicEnum modes = new LVDynamicEnum(new string[] { "Power", "Voltage" });
			modes.Add("Current");
			Console.WriteLine("enum: Current = " + modes["Current"] + ", 1 = " + modes[1]);

			LVRecordData data = new LVRecordData();
			data.Init("Meter", "U1", 230.5f);
			LVRecordSetting setting = new LVRecordSetting();
			setting.Init("Meter", "U1", "V", "Phase 1 voltage", "U1*1");
			Console.WriteLine("record: " + data.Instrument + "." + data.Item + " = " + data.Data + " " + setting.Unit + " (" + setting.Description + ", " + setting.Input + ")");

			LVIntEditorControl editor = new LVIntEditorControl(20, 0, 50, 5, 1);
			Console.WriteLine("integer editor value: " + editor.Value);

			LVSplasher.Show("RaltaLia", "1.0", "Loading", "(c) RaltaLia", (string)null);
			LVSplasher.SetStatus("Core helpers");
			LVSplasher.SetFont(LVSplasher.Zone.Status, new Font("Arial", 14F, FontStyle.Bold));
			LVSplasher.SetFontColor(LVSplasher.Zone.All, Color.DarkBlue);
			LVSplasher.SetLocation(LVSplasher.Zone.Copyright, new Point(20, 230));
			// SetZoneSize is an instance method, unlike the static calls around it, so a new
			// LVSplasher is made just to call it.
			new LVSplasher().SetZoneSize(LVSplasher.Zone.Copyright, new Size(300, 24));
			LVSplasher.SetMinimumTime(1000);
			LVSplasher.Close();

			LVMessagePopper.Show("Starting");
			LVMessagePopper.SetMessage("Started");
			LVMessagePopper.Close();
			LVMessagePopper.ShowToolTip("A tool tip");
			LVMessagePopper.Close();

			ManualResetEvent clicked = new ManualResetEvent(false);
			LVMessagePopperEx.ButtonClick += delegate { Console.WriteLine("popup button clicked"); clicked.Set(); };
			LVMessagePopperEx.Show("Press Continue", "Continue");
			// This waits at most 60000 ms, one minute, and the popup is closed here only when no
			// click came in that time.
			if (!clicked.WaitOne(60000))
			{
				Console.WriteLine("popup closed without a click");
				LVMessagePopperEx.Close();
			}

			// ShowDialog blocks until the user closes the box.
			new LVErrorMessageBox("The value is out of range.").ShowDialog();
			Console.WriteLine("error box closed");

			// Both objects are disposed at the end of the using block, before the final count is
			// printed.
			using (ExampleApp first = new ExampleApp(), second = new ExampleApp())
			{
				Console.WriteLine("apps: " + LVApp.InstanceCount(typeof(ExampleApp)) + " of ExampleApp, registered: "
					+ (LVApp.GetApp(typeof(ExampleApp)) == first) + ", found as an LVApp: " + (LVApp.GetDerivedApp(typeof(LVApp)) == first));
				first.OpenBrowser("http://localhost/");
				first.OpenEmailClient("lab@localhost", null, null, "Report", null);
				Console.WriteLine("browser and e-mail client: no handler registered here, nothing opened");
			}
			Console.WriteLine("apps after dispose: " + LVApp.InstanceCount(typeof(ExampleApp)));
			return 0;
		}

		/// <summary>
		/// An empty LVApp subclass, so the instance count and lookups above concern this type
		/// alone.
		/// </summary>
		class ExampleApp : LVApp
		{
		}
	}
}
