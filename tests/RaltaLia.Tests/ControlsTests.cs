/*
 * Tests the WinForms controls by calling their protected handlers directly. Raise invokes them by
 * reflection, and the TestKnob, TestNumeric and TestHexEdit subclasses expose the rest. TestUnits,
 * TestModes and TestFunction build a small meter model: one function V with DC and AC modes, each
 * mode with digital 10 V and 100 V units and an analog 50 V unit. NewMeter wires that model into a
 * Meter and logs the button type of every settings event. The cross-thread test pumps messages
 * with Application.DoEvents while a worker thread calls into the controls.
 */
using System;
using System.Collections;
using System.Drawing;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using RaltaLia.Localization;
using RaltaLia.Windows.Forms;
using Xunit;

namespace RaltaLia.Tests
{
	/// <summary>
	/// The first argument becomes the scale, so the unit text reads "10 V" and the analog
	/// CurrentScale is 50. Two digital units and one analog unit let tests check that cycling stays
	/// within one device type.
	/// </summary>
	class TestUnits : MeterUnits
	{
		public TestUnits()
		{
			AddUnit("10", "V", DeviceType.Digital, true);
			AddUnit("100", "V", DeviceType.Digital, false);
			AddUnit("50", "V", DeviceType.Analog, true);
		}
		/// <summary>
		/// Identity conversion, so switching units changes no value in the tests.
		/// </summary>
		public override double Convert(double val, int unitFrom, int unitTo) { return val; }
	}

	class TestModes : MeterMode
	{
		public TestModes() { InitMode(); }
		protected override void InitMode()
		{
			// Each mode gets its own TestUnits, so a unit index changed in one mode does not move
			// the other.
			AddMode("DC", new TestUnits(), true);
			AddMode("AC", new TestUnits(), false);
		}
	}

	class TestFunction : LVMeterFunction
	{
		public TestFunction() { AddFunction("V", new TestModes()); CurrentFunctionIndex = 0; }
	}

	class TestKnob : LVKnobBtn
	{
		public Point Middle { get { return knobMiddle; } }
		/// <summary>
		/// Puts notches × 120, the wheel delta per notch, into the high word of wParam and sends it
		/// straight to WndProc. For example, 1 notch gives 0x00780000.
		/// </summary>
		public void Wheel(int notches) { Message m = Message.Create(Handle, WM_MOUSEWHEEL, (IntPtr)(notches * 120 << 16), IntPtr.Zero); WndProc(ref m); }
		public void Mouse(MouseButtons b, int x, int y, bool down)
		{
			// Moves first, so the control knows the pointer position before any press.
			OnMouseMove(new MouseEventArgs(b, 0, x, y, 0));
			if (down) OnMouseDown(new MouseEventArgs(b, 1, x, y, 0));
		}
	}

	class TestNumeric : LVNumericTextBox
	{
		/// <summary>Types one key as the keyboard does; true when the character is let in.</summary>
		public bool Type(Keys key, char c)
		{
			OnKeyDown(new KeyEventArgs(key));
			KeyPressEventArgs e = new KeyPressEventArgs(c);
			OnKeyPress(e);
			// A key handler marks a refused character as Handled, so the method returns the
			// inverse of that flag.
			return !e.Handled;
		}
	}

	class TestHexEdit : HexEditBase
	{
		/// <summary>
		/// Exposes the protected hex-digit conversion: 'F' gives 15.
		/// </summary>
		public byte Hex(char c) { return HexCtoB(c); }
	}

	public class ControlsTests
	{
		static void Raise(Control c, string method, EventArgs e)
		{
			// Looks up a protected method such as "OnClick" on Control by name. Reflection's
			// Invoke dispatches virtually, so any override in the control runs, and its event
			// fires without real input.
			typeof(Control).GetMethod(method, BindingFlags.NonPublic | BindingFlags.Instance).Invoke(c, new object[] { e });
		}

		static Meter NewMeter(ArrayList events)
		{
			Meter meter = new Meter();
			meter.MeterType = new LVMeterType("V", 1, new TestFunction());
			// Records only each event's ButtonType, in order, for the tests to compare.
			meter.MeterSettingChanged += delegate(object s, MeterEventArgs e) { events.Add(e.ButtonType); };
			return meter;
		}

		[Fact]
		public void MeterModeButtonCyclesModesAndReportsMode()
		{
			ArrayList events = new ArrayList();
			Meter meter = NewMeter(events);
			// Child controls are found by name in the meter's Controls collection.
			Control mode = meter.Controls["modeButton"];
			Assert.Equal("DC", mode.Text);
			Raise(mode, "OnClick", EventArgs.Empty);
			Assert.Equal("AC", mode.Text);
			Raise(mode, "OnClick", EventArgs.Empty);
			// Two modes, so two clicks go DC, AC, DC, and each click raises a Mode event.
			Assert.Equal("DC", mode.Text);
			Assert.Equal(new object[] { ButtonTypeEnum.Mode, ButtonTypeEnum.Mode }, events.ToArray());
		}

		[Fact]
		public void MeterUnitButtonCyclesUnitsOfTheDisplayTypeAndRescales()
		{
			ArrayList events = new ArrayList();
			Meter meter = NewMeter(events);
			Control units = meter.Controls["unitsButton"];
			AnalogMeterPanel panel = (AnalogMeterPanel)meter.Controls["analogMeterPanel"];
			Raise(units, "OnClick", EventArgs.Empty);
			// The display is digital, so clicks cycle only the two digital units, 10 V and 100 V,
			// and the panel scale follows. The analog 50 V unit is never offered here.
			Assert.Equal("100 V", units.Text);
			Assert.Equal(100, panel.ScaleMax);
			Raise(units, "OnClick", EventArgs.Empty);
			Assert.Equal("10 V", units.Text);
			Assert.Equal(10, panel.ScaleMax);
			// Unit changes are reported with ButtonTypeEnum.None rather than a button of their
			// own.
			Assert.Equal(new object[] { ButtonTypeEnum.None, ButtonTypeEnum.None }, events.ToArray());
		}

		[Fact]
		public void MeterValueStateAndColours()
		{
			Meter meter = NewMeter(new ArrayList());
			Control digital = meter.Controls["digitalDisplayLabel"];
			Control analog = meter.Controls["analogDisplayLabel"];
			meter.Value = 5;
			Assert.Equal(DisplayState.Normal, meter.DisplayState);
			Assert.Equal(Color.Lime, digital.ForeColor);
			// Expected text is built with the same "#0.000" format and current culture as the
			// meter.
			Assert.Equal((5.0).ToString("#0.000"), digital.Text);
			meter.DigitalValMax = 100;
			meter.Value = 150;
			// Without clipping, 150 is held at DigitalValMax 100 and the state becomes Exceeded,
			// shown in red.
			Assert.Equal(100, meter.Value);
			Assert.Equal(DisplayState.Exceeded, meter.DisplayState);
			Assert.Equal(Color.Red, digital.ForeColor);
			meter.Clipping = true;
			meter.Value = 150;
			// With Clipping on, 150 is kept as set and shown in yellow.
			Assert.Equal(150, meter.Value);
			Assert.Equal(Color.Yellow, digital.ForeColor);
			meter.Clipping = false;
			meter.DisplayType = DeviceType.Analog;
			meter.MeterType = meter.MeterType;
			meter.Value = 80;
			Assert.Equal(DisplayState.Exceeded, meter.DisplayState);
			// The analog unit scale is 50, so a value of 80 is Exceeded and the label shows 50.
			Assert.Equal((50.0).ToString("#0.000"), analog.Text);
			meter.Active = false;
			// An inactive meter shows its text in black.
			Assert.Equal(Color.Black, analog.ForeColor);
		}

		[Fact]
		public void MeterDisplaySwapRightClickAndDescriptionEditing()
		{
			ArrayList events = new ArrayList();
			Meter meter = NewMeter(events);
			int rightClicks = 0;
			meter.MeterRightClick += delegate { rightClicks++; };
			Control digital = meter.Controls["digitalDisplayLabel"];
			// A right click raises MeterRightClick and leaves the display type unchanged. A left
			// click swaps to analog, and the unit button then shows the analog unit.
			Raise(digital, "OnClick", new MouseEventArgs(MouseButtons.Right, 1, 0, 0, 0));
			Assert.Equal(DeviceType.Digital, meter.DisplayType);
			Assert.Equal(1, rightClicks);
			Raise(digital, "OnClick", new MouseEventArgs(MouseButtons.Left, 1, 0, 0, 0));
			Assert.Equal(DeviceType.Analog, meter.DisplayType);
			Assert.Equal("50 V", meter.Controls["unitsButton"].Text);

			TextBox desc = (TextBox)meter.Controls["descTextBox"];
			Assert.True(desc.ReadOnly);
			// The description box is read-only until a mouse press opens it. Leaving it restores
			// read-only and stores the text as Description.
			Raise(desc, "OnMouseDown", new MouseEventArgs(MouseButtons.Left, 1, 0, 0, 0));
			Assert.False(desc.ReadOnly);
			desc.Text = "Mains";
			Raise(desc, "OnLeave", EventArgs.Empty);
			Assert.True(desc.ReadOnly);
			Assert.Equal("Mains", meter.Description);
			// Two settings events have been logged by this point.
			Assert.Equal(2, events.Count);
			meter.IsEditable = false;
			// With IsEditable false, a mouse press no longer opens the box.
			Raise(desc, "OnMouseDown", new MouseEventArgs(MouseButtons.Left, 1, 0, 0, 0));
			Assert.True(desc.ReadOnly);

			// Clicking the tag box turns the meter off and logs an OnOff event as the third entry.
			Raise(meter.Controls["tagCheckBox"], "OnClick", EventArgs.Empty);
			Assert.False(meter.Active);
			Assert.Equal(ButtonTypeEnum.OnOff, events[2]);
		}

		[Fact]
		public void MeterModeAndUnitIndexesWrap()
		{
			TestModes modes = new TestModes();
			// Two modes: an index past the end gives the first mode, and -1 gives the last.
			modes.CurrentModeIndex = 2;
			Assert.Equal("DC", modes.CurrentMode);
			modes.CurrentModeIndex = -1;
			Assert.Equal("AC", modes.CurrentMode);
			modes.DoubleModeSwitchArray = new int[] { 1, 0 };
			// With a two-entry switch array, 2 wraps to 0. Entry 0 holds mode index 1, so AC is
			// selected.
			modes.DoubleModeSwitch = 2;
			Assert.Equal(0, modes.DoubleModeSwitch);
			Assert.Equal("AC", modes.CurrentMode);

			TestUnits units = new TestUnits();
			Assert.Equal("10 V", units.CurrentUnit);
			units.CurrentUnitIndex = 1;
			Assert.Equal("100 V", units.CurrentUnit);
			// Index 3 is past the two digital units and gives the first one, 10 V.
			units.CurrentUnitIndex = 3;
			Assert.Equal("10 V", units.CurrentUnit);
			// Switching the type resets the index to 0 within the analog units, so CurrentUnit is
			// 50 V with scale 50, and DeviceUnits lists only the analog unit.
			units.CurrentType = DeviceType.Analog;
			Assert.Equal("50 V", units.CurrentUnit);
			Assert.Equal(0, units.CurrentUnitIndex);
			Assert.Equal(50, units.CurrentScale);
			Assert.Equal(new string[] { "50 V" }, units.DeviceUnits);
		}

		[Fact]
		public void KnobWheelNotchArrowsAndClamping()
		{
			TestKnob knob = new TestKnob();
			ArrayList values = new ArrayList();
			knob.ValueChanged += delegate(KnobButtonEventArgs e) { values.Add(e.Value); };
			knob.Value = 40;
			// One notch adds 5, so 40 becomes 45. With Invert on, the same notch subtracts 5.
			knob.Wheel(1);
			Assert.Equal(45, knob.Value, 3);
			knob.Invert = true;
			knob.Wheel(1);
			Assert.Equal(40, knob.Value, 3);
			// The right button also takes 5 off here, giving 35.
			Raise(knob.Controls["rightButton"], "OnClick", EventArgs.Empty);
			Assert.Equal(35, knob.Value, 3);
			// Four events: setting 40 also raises ValueChanged, followed by 45, 40 and 35.
			Assert.Equal(4, values.Count);
			Assert.Equal(45f, (float)values[1], 3);
			// Values are held within 0 to 100.
			knob.Value = 150;
			Assert.Equal(100, knob.Value, 3);
			knob.Value = -5;
			Assert.Equal(0, knob.Value, 3);
		}

		[Fact]
		public void KnobDragModes()
		{
			TestKnob knob = new TestKnob();
			Point m = knob.Middle;
			Assert.Equal(DragType.Direct, knob.DragType);
			// In Direct mode, a left press 10 px left of the middle sets the value to 20.
			knob.Mouse(MouseButtons.Left, m.X - 10, m.Y, true);
			Assert.Equal(20, knob.Value, 3);

			knob.DragType = DragType.Mouse;
			knob.Value = 40;
			// In Mouse mode, pressing the middle button 20 px below the middle and moving up to
			// the middle raises the value by 10/3 (about 3.333), giving 43.333.
			knob.Mouse(MouseButtons.Middle, m.X, m.Y + 20, true);
			knob.Mouse(MouseButtons.Middle, m.X, m.Y, false);
			Assert.Equal(40 + 10 / 3f, knob.Value, 3);

			knob.DragType = DragType.Step;
			// In Step mode, 37 is set as 35.
			knob.Value = 37;
			Assert.Equal(35, knob.Value, 3);
		}

		[Fact]
		public void SynchroMeterMapsAndClampsItsValue()
		{
			LVSynchroMeter synchro = new LVSynchroMeter();
			synchro.Value = 90;
			Assert.Equal(90, synchro.Value, 3);
			// The value is held within 0 to 360.
			synchro.Value = 500;
			Assert.Equal(360, synchro.Value, 3);
			synchro.Value = -1;
			Assert.Equal(0, synchro.Value, 3);
			synchro.Value = 270;
			synchro.MaxAngle = 0;
			// After MaxAngle is set to 0, the value 270 reads back as 360.
			Assert.Equal(360, synchro.Value, 3);
		}

		[Fact]
		public void GaugeBandsSumTo100AndLevelStaysWithinMax()
		{
			LVGaugeControl gauge = new LVGaugeControl();
			ArrayList bands = new ArrayList(new ColorProportion[] { new ColorProportion(Color.Green, 60), new ColorProportion(Color.Red, 40) });
			gauge.ColorProportions = bands;
			// Bands must sum to 100. A list of 60 alone is refused, and the earlier list instance
			// stays in place.
			Assert.ThrowsAny<Exception>(() => gauge.ColorProportions = new ArrayList(new ColorProportion[] { new ColorProportion(Color.Green, 60) }));
			Assert.Same(bands, gauge.ColorProportions);
			// A proportion above 100 is refused.
			Assert.ThrowsAny<Exception>(() => new ColorProportion(Color.Red, 0).Proportion = 101);
			Assert.Throws<ArgumentOutOfRangeException>(() => gauge.Level = 11);
			// Lowering MaxLevel to 5 brings Level down to 5.
			gauge.MaxLevel = 5;
			Assert.Equal(5, gauge.Level);
			// A MaxLevel of 0 throws IndexOutOfRangeException and keeps the previous 5.
			Assert.Throws<IndexOutOfRangeException>(() => gauge.MaxLevel = 0);
			Assert.Equal(5, gauge.MaxLevel);
		}

		[Fact]
		public void LedSaturationBarAndMeterPanelResources()
		{
			Led led = new Led();
			Assert.Equal(20, led.ClientSize.Height);
			led.TextLED = "Power";
			// Text widens the LED to 30 px plus the width of its first child control.
			Assert.Equal(30 + led.Controls[0].Width, led.ClientSize.Width);
			Assert.NotNull(Bitmaps.inductance);
			Assert.NotNull(Bitmaps.capacitance);

			SaturationBar bar = new SaturationBar();
			int repaints = 0;
			// The control is created first so that the repaint request raised by setting Value
			// shows up as Invalidated.
			bar.CreateControl();
			bar.Invalidated += delegate { repaints++; };
			bar.Value = 250;
			Assert.True(repaints > 0);
			// Values are held within 0 to 200.
			Assert.Equal(200, bar.Value);
			bar.Value = -3;
			Assert.Equal(0, bar.Value);
			// The test passes if resizing to 30 × 30 does not throw.
			bar.Size = new Size(30, 30);	// no room left between the borders
		}

		[Fact]
		public void NumericTextFilteringByBaseSignFloatAndMask()
		{
			LVNumericTextBox box = new LVNumericTextBox();
			box.Text = "12a.5x";
			// By default only digits pass: letters and the point are dropped, so "12a.5x" becomes
			// "125".
			Assert.Equal("125", box.Text);
			box.AllowFloat = true;
			box.Text = "12a.5x";
			// AllowFloat keeps the point, giving "12.5" and a NumericValue of 12.5.
			Assert.Equal("12.5", box.Text);
			Assert.Equal(12.5f, box.NumericValue);
			box.Text = "-3-4";
			// Without AllowNegative every minus is dropped. With it, only the leading one is kept:
			// "-3-4" becomes "-34".
			Assert.Equal("34", box.Text);
			box.AllowNegative = true;
			box.Text = "-3-4";
			Assert.Equal("-34", box.Text);
			box.BaseMode = 16;
			box.BaseMode = 8;
			box.Text = "1Fz";
			// "1Fz" keeps "1F", read as 31, and 30 is written back as "1E".
			Assert.Equal("1F", box.Text);
			Assert.Equal(31, box.NumericValue);
			box.NumericValue = 30;
			Assert.Equal("1E", box.Text);
			box.BaseMode = 10;
			box.ValueMask = "0.00";
			box.NumericValue = 3.14159f;
			// ValueMask formats NumericValue like ToString with the same mask and current culture.
			Assert.Equal((3.14159f).ToString("0.00"), box.Text);
		}

		[Fact]
		public void NumericKeysAreFilteredAsTyped()
		{
			TestNumeric box = new TestNumeric();
			int enters = 0;
			box.EnterKeyPressed += delegate { enters++; };
			// Type returns false when the box refuses a key: letters, and a point while AllowFloat
			// is off.
			Assert.True(box.Type(Keys.D1, '1'));
			Assert.False(box.Type(Keys.A, 'a'));
			Assert.False(box.Type(Keys.OemPeriod, '.'));
			box.AllowFloat = true;
			Assert.True(box.Type(Keys.OemPeriod, '.'));
			box.Text = "1.5";
			// With "1.5" already in the box, a comma is refused.
			Assert.False(box.Type(Keys.Oemcomma, ','));
			box.BaseMode = 16;
			// Base 16 lets 'F' in and still refuses 'g'.
			Assert.True(box.Type(Keys.Shift | Keys.F, 'F'));
			Assert.False(box.Type(Keys.G, 'g'));
			// Enter raises EnterKeyPressed once.
			box.Type(Keys.Enter, '\r');
			Assert.Equal(1, enters);
		}

		[Fact]
		public void EnumComboBoxesExcludeTheSelectionFromTheOtherBoxes()
		{
			LVEnumComboBoxes boxes = new LVEnumComboBoxes();
			boxes.ComboBoxNumber = 2;
			boxes.EnumType = typeof(YesNoEnum);
			ArrayList changes = new ArrayList();
			boxes.ComboBoxChanged += delegate(object s, EventArgs e)
			{
				LVEnumCBChangedEventArgs a = (LVEnumCBChangedEventArgs)e;
				changes.Add(a.ComboBoxIndex + ":" + a.OldSelectedItemIndex + ">" + a.SelectedItemIndex);
			};
			// Choosing Yes in box 0 leaves box 1 with No as its only item. Switching box 0 to No
			// swaps box 1's item to Yes.
			boxes.SetSelectedObject(0, YesNoEnum.Yes);
			Assert.Equal(YesNoEnum.Yes, boxes.GetSelectedObject(0));
			Assert.Single(boxes.GetComboBox(1).Items);
			Assert.Equal(YesNoEnum.No, ((LVTransEnumContent)boxes.GetComboBox(1).Items[0]).Object);
			boxes.SetSelectedObject(0, YesNoEnum.No);
			Assert.Equal(YesNoEnum.Yes, ((LVTransEnumContent)boxes.GetComboBox(1).Items[0]).Object);
			Assert.Single(boxes.GetComboBox(1).Items);
			// A pick in box 1 takes its value out of box 0, which keeps its own selection.
			boxes.SetSelectedObject(0, YesNoEnum.Yes);
			boxes.SetSelectedObject(1, YesNoEnum.No);
			Assert.Equal(YesNoEnum.Yes, boxes.GetSelectedObject(0));
			Assert.Equal(YesNoEnum.No, boxes.GetSelectedObject(1));
			Assert.Single(boxes.GetComboBox(0).Items);
			// Each change is logged as "box:old>new" item indexes, where -1 means nothing was
			// selected before.
			Assert.Equal(new object[] { "0:-1>1", "0:1>0", "0:0>1", "1:-1>0" }, changes.ToArray());

			boxes.AutoExcludeSelection = false;
			// With exclusion off, setting EnumType again refills the lists, and box 1 keeps both
			// values after a pick in box 0.
			boxes.EnumType = typeof(YesNoEnum);
			boxes.SetSelectedObject(0, YesNoEnum.Yes);
			Assert.Equal(2, boxes.GetComboBox(1).Items.Count);
		}

		[Fact]
		public void StaticColumnBuildsItemTypesAndItemsRelayTheirEvents()
		{
			Form form = new Form();
			// One item per type name, stacked 17 px apart, so row 4 is at y = 68.
			LVStaticColumn column = new LVStaticColumn(new Point(0, 0), 5, 100, form, new string[] {
				"RaltaLia.Windows.Forms.LVButtonItem", "RaltaLia.Windows.Forms.LVColorItem", "RaltaLia.Windows.Forms.LVComboBoxItem",
				"RaltaLia.Windows.Forms.LVNumericTextBoxItem", "RaltaLia.Windows.Forms.LVCheckBoxItem" });
			Assert.Equal(5, column.Count);
			// An index past Count returns null instead of throwing.
			Assert.Null(column[5]);
			Assert.Equal(new Point(0, 17 * 4), column[4].Control.Location);
			ArrayList senders = new ArrayList();
			EventHandler h = delegate(object s, EventArgs e) { senders.Add(s); };
			((LVButtonItem)column[0]).Click += h;
			Raise(column[0].Control, "OnClick", EventArgs.Empty);
			((LVColorItem)column[1]).ItemColor = Color.Orange;
			// The colour item shows "R,G,B" in its second child control: orange is 255,165,0.
			Assert.Equal("255,165,0", column[1].Control.Controls[1].Text);
			LVComboBoxItem combo = (LVComboBoxItem)column[2];
			combo.SelectedIndexChanged += h;
			combo.Items.Add("x10");
			combo.SelectedIndex = 0;
			LVNumericTextBoxItem number = (LVNumericTextBoxItem)column[3];
			number.TextChanged += h;
			number.AllowFloat = true;
			number.Text = "7b.5";
			LVCheckBoxItem check = (LVCheckBoxItem)column[4];
			check.CheckChanged += h;
			check.Checked = true;
			// Each item raises its event with the item itself as sender, not its inner control.
			Assert.Equal(new object[] { column[0], combo, number, check }, senders.ToArray());
			// "7b.5" is filtered to 7.5 before NumericValue reads it.
			Assert.Equal(7.5f, number.NumericValue);

			// Without type names, AddRow places the third row at y = 34 (2 × 17), and deleting a
			// row leaves two.
			LVStaticColumn plain = new LVStaticColumn(new Point(0, 0), 2, form);
			plain.AddRow();
			Assert.Equal(new Point(0, 34), plain[2].Control.Location);
			plain.DeleteRow(0);
			Assert.Equal(2, plain.Count);
		}

		[Fact]
		public void ThreadSafeCallsFromAWorkerReachTheUiThread()
		{
			Form form = new Form();
			Label label = new Label();
			Meter meter = NewMeter(new ArrayList());
			form.Controls.Add(label);
			form.Controls.Add(meter);
			// Reading Handle creates each window on the test thread, so these controls belong to
			// it.
			IntPtr handle = form.Handle;
			handle = label.Handle;
			handle = meter.Handle;
			string read = null;
			Thread worker = new Thread(delegate()
			{
				LVThreadSafe.SetText(label, "from worker");
				LVThreadSafe.SetForeColor(label, Color.Blue);
				meter.Value = 3;
				// GetText hands its result back to the worker, so the worker can finish only once
				// the UI thread has run its queued calls.
				read = LVThreadSafe.GetText(label);
			});
			worker.Start();
			DateTime end = DateTime.Now.AddSeconds(10);
			// Pumps messages for up to 10 s while the worker runs, so calls handed to the UI
			// thread get processed. The last DoEvents runs any call queued just before the worker
			// ended.
			while (worker.IsAlive && DateTime.Now < end)
			{
				Application.DoEvents();
				Thread.Sleep(1);
			}
			Application.DoEvents();
			Assert.Equal("from worker", read);
			Assert.Equal(Color.Blue, label.ForeColor);
			Assert.Equal(3, meter.Value);
			form.Dispose();
		}

		[Fact]
		public void AboutFormHidesOnCloseAndLinkFormLinksTheNthOccurrence()
		{
			LVAboutForm about = new LVAboutForm();
			about.SoftName = "Soft";
			about.Show();
			// Closing only hides the form: it stays undisposed and keeps its name label text.
			about.Close();
			Assert.False(about.Visible);
			Assert.False(about.IsDisposed);
			Assert.Equal("Soft", about.NameLabel.Text);
			// The test drops the form's entry from the language provider table itself before
			// disposing.
			LVLanguage.LanguagePropertyProviderHashtable.Remove(about);
			about.Dispose();

			// In "a web b web", the 2nd "web" starts at index 8, so the link covers 8 to 10. A
			// message without the word throws.
			LVLinkMessageForm link = new LVLinkMessageForm("Update", "a web b web", "web", "http://127.0.0.1/", 2);
			LinkLabel label = null;
			foreach (Control c in link.Controls)
				if (c is LinkLabel) label = (LinkLabel)c;
			Assert.Equal(8, label.Links[0].Start);
			Assert.Equal(3, label.Links[0].Length);
			Assert.ThrowsAny<Exception>(() => new LVLinkMessageForm("Update", "a b", "web", "http://127.0.0.1/"));
		}

		[Fact]
		public void TranslatableContentsAndControlsShowTheirTableText()
		{
			Assembly library = typeof(Meter).Assembly;
			const string key = "RaltaLia.GarmeTec.LVEmsModule.LVEmsModule";
			// The key must find non-empty text in the library's table.
			string text = LVLanguage.GetText(key, library);
			Assert.False(string.IsNullOrEmpty(text));

			LVTranslatableContent content = new LVTranslatableContent(key, library);
			LVCheckedListBox list = new LVCheckedListBox(new LVTranslatableContent[] { content });
			// The content points back to the list that holds it, and disposing the list clears
			// that link.
			Assert.Same(list, content.Parent);
			Assert.Equal(text, list.Items[0].ToString());
			list.Dispose();
			Assert.Null(content.Parent);

			LVColumnHeader header = new LVColumnHeader(new LVTranslatableContent(key, library));
			header.OnTranslate(null, EventArgs.Empty);
			Assert.Equal(text, header.Text);
			Assert.Equal("", new LVTransEnumContent(ModuleConnectionMode.Virtual).ToString());

			Form form = new Form();
			LVLanguagePropertyProvider provider = new LVLanguagePropertyProvider();
			LVRadioButton radio = new LVRadioButton();
			form.Controls.Add(radio);
			MenuItem item = new MenuItem("x");
			LVContextMenu menu = new LVContextMenu(new MenuItem[] { item });
			menu.ParentForm = form;
			provider.SetTranslationID(radio, key);
			provider.SetTranslationID(item, key);
			Hashtable table = new Hashtable();
			table[form] = provider;
			// Translation looks up the provider by form: the radio button through its parent form,
			// and the menu item through the menu's ParentForm.
			LVTranslateEventArgs args = new LVTranslateEventArgs(LVLanguage.GetTranslateResManager(library), table);
			radio.OnTranslate(null, args);
			menu.OnTranslate(null, args);
			Assert.Equal(text, radio.Text);
			Assert.Equal(text, item.Text);
		}

		[Fact]
		public void HexEditFindsTheCaretLineAndColumn()
		{
			TestHexEdit edit = new TestHexEdit();
			// Reading Handle creates the window so that character-position calls work.
			IntPtr handle = edit.Handle;
			edit.Text = "0000 AB\n0004 CD";
			edit.SelectionStart = 11;
			Assert.Equal("{L=1, C=3}", edit.Position.ToString());
			Assert.Equal(8, edit.LineIndex(1));
			Assert.True(edit.CaretPosition.Y > edit.GetPositionFromCharIndex(0).Y);
			Assert.False(HexEditBase.Keyboard.ShiftPressed);
			Assert.Equal(15, edit.Hex('F'));
		}

		[Fact]
		public void HexEditColumnIsTakenOnTheSelectionStartLine()
		{
			TestHexEdit edit = new TestHexEdit();
			IntPtr handle = edit.Handle;
			edit.WordWrap = false;
			edit.Text = "000000 AB CD EF 01 23\n000005 45 67 89 AB CD\n00000A EF 01 23 45 67";
			edit.Select(40, 5);
			Assert.Equal("{L=1, C=18}", edit.Position.ToString());
		}
	}
}
