/*
 * Checks core library pieces by building each object directly and asserting on its results: a
 * polynomial fitted through points, strings read from a binary stream, a two-way name/index enum,
 * a message popper, an integer editor, a splash screen and the per-type application registry. The
 * popper and the registry keep static state across tests. For that reason the popper test
 * unsubscribes its handler and closes the popper in a finally block, and the registry test
 * disposes every instance it creates.
 */
using System;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using Xunit;

namespace RaltaLia.Tests
{
	public class CoreTests
	{
		[Fact]
		public void PolynomialFitGivesCoefficientsAndTable()
		{
			// Degree 2 gives three coefficients, highest power first: the fit of 2x²-3x+1 comes
			// back as {2, -3, 1}.
			LVPolynomial p = new LVPolynomial(2);
			// The five points lie exactly on 2x²-3x+1; for example, x=2 gives 8-6+1=3.
			foreach (double x in new double[] { -1, 0, 1, 2, 3 })
				p.AddPoint(x, 2*x*x - 3*x + 1);
			// The stray point is removed again before solving: the first delete finds it and the
			// second finds nothing.
			p.AddPoint(5, 0);
			Assert.True(p.DeletePoint(5, 0));
			Assert.False(p.DeletePoint(5, 0));
			Assert.Equal(new double[] { 2, -3, 1 }, p.Solve().Select(c => Math.Round(c, 9)));
			// Four evenly spaced samples from 0 to 3 inclusive, at x=0,1,2,3, give 1, 0, 3 and 10;
			// at x=3, 18-9+1=10.
			Assert.Equal(new double[] { 1, 0, 3, 10 }, p.GenerateTable(0, 3, 4).Select(c => Math.Round(c, 9)));
			// The indexer evaluates the fit: at 2.5, 12.5-7.5+1=6.
			Assert.Equal(6, p[2.5], 9);
		}

		[Fact]
		public void SingularSystemFails()
		{
			// Two points with the same x admit no unique line, so Solve must throw exactly
			// Exception, not a subtype.
			LVPolynomial p = new LVPolynomial(1);
			p.AddPoint(2, 1);
			p.AddPoint(2, 3);
			Assert.Throws<Exception>(() => p.Solve());
		}

		[Fact]
		public void MFCStringsAreRead()
		{
			// The strings sit back to back, so each read must leave the reader at the start of the
			// next one, and the asserts below must run in this order.
			byte[] bytes = { 3, (byte)'a', (byte)'b', (byte)'c',
				0xFF, 0xFE, 0xFF, 2, 0x41, 0, 0xAC, 0x20,
				0xFF, 0xFF, 0xFF, 2, 0, 0, 0, (byte)'x', (byte)'y',
				0xFF, 0x2C, 0x01 };
			// The last string's 300 characters come from these appended bytes.
			BinaryReader r = new BinaryReader(new MemoryStream(bytes.Concat(Enumerable.Repeat((byte)'z', 300)).ToArray()));
			Assert.Equal("abc", LVMFCStringReader.ReadCString(r));
			Assert.Equal("A\u20AC", LVMFCStringReader.ReadCString(r));
			Assert.Equal("xy", LVMFCStringReader.ReadCString(r));
			Assert.Equal(new string('z', 300), LVMFCStringReader.ReadCString(r));
			// A stream that ends before the string's declared length throws EndOfStreamException
			// rather than returning a short string.
			Assert.Throws<EndOfStreamException>(() => LVMFCStringReader.ReadCString(new BinaryReader(new MemoryStream(new byte[] { 5, (byte)'a' }))));
		}

		[Fact]
		public void DynamicEnumLooksUpBothWays()
		{
			LVDynamicEnum e = new LVDynamicEnum(new string[] { "Off", "On" });
			// The added name takes the next index, 2.
			e.Add("Auto");
			Assert.Equal(2, e["Auto"]);
			Assert.Equal("On", e[1]);
			// A name lookup that fails returns -1, while an index past the end throws.
			Assert.Equal(-1, e["Missing"]);
			Assert.Throws<IndexOutOfRangeException>(() => e[3]);
		}

		/// <summary>Reaches the window the popper shares with its subclasses.</summary>
		class PopperProbe : LVMessagePopperEx
		{
			/// <summary>
			/// Exposes the protected static window the popper thread creates.
			/// </summary>
			public static LVMessageWindow Window { get { return mMessageWindow; } }
			/// <summary>
			/// The popper counts as open while its thread field is set.
			/// </summary>
			public static bool Open { get { return mThread != null; } }
		}

		[Fact]
		public void PopperShowsMessageAndReportsButtonClick()
		{
			int clicks = 0;
			// ButtonClick is static, so the finally block must remove this handler or it would
			// count clicks in later tests.
			LVMessagePopperEx.LVMessagePopperExEvent onClick = delegate { clicks++; };
			LVMessagePopperEx.ButtonClick += onClick;
			try
			{
				// A delayed tip closed before its time leaves the popper free for the next message.
				LVMessagePopper.ShowToolTip("later", 60000);
				LVMessagePopper.Close();
				Assert.False(PopperProbe.Open);
				LVMessagePopperEx.Show("first", "Go");
				// Waits up to 100 × 50 ms for the popper thread to create the window and its
				// handle.
				for (int i = 0; i < 100 && !(PopperProbe.Window != null && PopperProbe.Window.IsHandleCreated); i++)
					Thread.Sleep(50);
				LVMessageWindow w = PopperProbe.Window;
				// LVMessagePopper.SetMessage changes the label of the window that
				// LVMessagePopperEx.Show opened.
				LVMessagePopper.SetMessage("second");
				Label label = w.Controls.OfType<Label>().Single();
				Button button = w.Controls.OfType<Button>().Single();
				Assert.Equal("second", label.Text);
				Assert.Equal("Go", button.Text);
				// The button belongs to the popper thread, so the click runs there through Invoke.
				// Invoke waits, so the click count is already updated when it returns.
				w.Invoke(new MethodInvoker(button.PerformClick));
				Assert.Equal(1, clicks);
				// The click also closes the popper.
				Assert.False(PopperProbe.Open);
			}
			finally
			{
				LVMessagePopperEx.ButtonClick -= onClick;
				LVMessagePopper.Close();
			}
		}

		[Fact]
		public void IntEditorKeepsBoxAndBarInRange()
		{
			LVIntEditorControl editor = new LVIntEditorControl(5, 0, 10, 1, 1);
			int changes = 0;
			editor.ValueChanged += delegate { changes++; };
			NumericUpDown box = editor.Controls.OfType<NumericUpDown>().Single();
			// Text beyond the maximum of 10 is expected to settle at 10 in both the box and the
			// editor, and to raise ValueChanged.
			box.Text = "99";
			Assert.Equal(10, box.Value);
			Assert.Equal(10, editor.Value);
			Assert.True(changes > 0);
			// A start value of 11 lies outside 0..10 and is rejected.
			Assert.Throws<ArgumentOutOfRangeException>(() => new LVIntEditorControl(11, 0, 10, 1, 1));
			// A range wholly above the designer's 1..60.
			Assert.Equal(70, new LVIntEditorControl(70, 65, 80, 1, 1).Value);
		}

		[Fact]
		public void SplashRefusesAMinimumTimeOfZeroAndClosesAtOnce()
		{
			bool refused = false;
			// The splash is a form, so it gets its own thread.
			Thread splash = new Thread(() =>
			{
				LVSplashScreen screen = new LVSplashScreen("RaltaLia", "", "", "");
				try { screen.SetMinimumTime(0); }
				catch (ArgumentException) { refused = true; }
				screen.Show();
				screen.Close();
			});
			// A background thread cannot keep the test process alive if the splash hangs.
			splash.IsBackground = true;
			splash.Start();
			// Show followed by Close must finish within 5 s.
			Assert.True(splash.Join(5000));
			Assert.True(refused);
		}

		/// <summary>
		/// A dedicated subclass keeps this test's registry counts apart from other LVApp types.
		/// </summary>
		class RegistryApp : LVApp
		{
		}

		[Fact]
		public void AppRegistryKeepsTheFirstInstanceAndCountsTheRest()
		{
			RegistryApp first = new RegistryApp(), second = new RegistryApp();
			Assert.Equal(2, LVApp.InstanceCount(typeof(RegistryApp)));
			Assert.Same(first, LVApp.GetApp(typeof(RegistryApp)));
			Assert.Same(first, LVApp.GetDerivedApp(typeof(RegistryApp)));
			// Disposing the second instance only lowers the count; the first instance stays
			// registered.
			second.Dispose();
			Assert.Equal(1, LVApp.InstanceCount(typeof(RegistryApp)));
			first.Dispose();
			Assert.Null(LVApp.GetApp(typeof(RegistryApp)));
			Assert.Equal(0, LVApp.InstanceCount(typeof(RegistryApp)));
		}
	}
}
