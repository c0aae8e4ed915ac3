/*
 * Builds one window that holds the library's front-panel controls, with an example voltmeter made
 * of three small classes. VoltFunction holds one Voltmeter function, and each of its three modes
 * gets its own VoltUnits list. Run fixes every control's place and value, prints to the console
 * from the controls' events, and blocks in Application.Run until the window is closed. Once the
 * window is shown, an about box and a link message open beside it, and a worker thread changes a
 * label and a meter from outside the UI thread. Closing the window prints the final knob, meter
 * and text values.
 */
using System;
using System.Collections;
using System.Drawing;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using RaltaLia.Windows.Forms;

namespace RaltaLia.Examples
{
	/// <summary>
	/// Units of the example voltmeter: the scale is the full scale of the analog panel.
	/// </summary>
	class VoltUnits : MeterUnits
	{
		/// <summary>
		/// Three units are added for the digital display and one for the analog display. Convert's
		/// factor table follows this order of calls.
		/// </summary>
		public VoltUnits()
		{
			AddUnit("10", "V", DeviceType.Digital, true);
			AddUnit("100", "V", DeviceType.Digital, false);
			AddUnit("1", "kV", DeviceType.Digital, false);
			AddUnit("100", "V", DeviceType.Analog, true);
		}

		public override double Convert(double val, int unitFrom, int unitTo)
		{
			// There is one factor per AddUnit call, in the same order, and only the kV unit
			// differs. Converting 2.5 from unit 2 to unit 0 gives 2.5 × 1000 / 1 = 2500, and
			// converting 300 from unit 1 to unit 2 gives 300 × 1 / 1000 = 0.3. An index outside
			// 0..3 throws IndexOutOfRangeException.
			double[] factors = { 1, 1, 1000, 1 };
			return val * factors[unitFrom] / factors[unitTo];
		}
	}

	/// <summary>
	/// Modes of the example voltmeter.
	/// </summary>
	class VoltModes : MeterMode
	{
		public VoltModes() { InitMode(); }

		protected override void InitMode()
		{
			// Each mode gets a separate VoltUnits object rather than sharing one.
			AddMode("DC", new VoltUnits(), true);
			AddMode("AC", new VoltUnits(), false);
			AddMode("THD", new VoltUnits(), false);
		}
	}

	/// <summary>
	/// The one function of the example voltmeter.
	/// </summary>
	class VoltFunction : LVMeterFunction
	{
		public VoltFunction()
		{
			AddFunction("Voltmeter", new VoltModes());
			// Index 0 is the only function added above.
			CurrentFunctionIndex = 0;
		}
	}

	/// <summary>
	/// Places each front-panel control on one form and gives it a value; the events print what
	/// the user does.
	/// </summary>
	static class ControlsExample
	{
		/// <summary>
		/// The handler captures this meter and its name, so with four meters on the form each
		/// printed line names the meter that raised the event. All meters sit on the row y = 10,
		/// and only x differs.
		/// </summary>
		static Meter NewMeter(Form form, int x, string name, LVMeterType type)
		{
			Meter meter = new Meter();
			meter.Location = new Point(x, 10);
			meter.MeterName = name;
			meter.MeterType = type;
			meter.MeterSettingChanged += delegate(object s, MeterEventArgs e)
			{
				Console.WriteLine("meter " + name + ": " + e.ButtonType + ", mode " + meter.Modes.CurrentMode
					+ ", unit " + meter.Modes.CurrentUnits.CurrentUnit + ", " + meter.DisplayType + ", \"" + meter.Description + "\"");
			};
			form.Controls.Add(meter);
			return meter;
		}

		public static int Run()
		{
			Form form = new Form();
			form.Text = "Front-panel controls";
			form.StartPosition = FormStartPosition.Manual;
			form.Location = new Point(0, 0);
			form.ClientSize = new Size(990, 560);

			// Each meter gets a new LVMeterType and VoltFunction instead of a shared one, and the
			// x positions step by 125 pixels: 10, 135, 260, 385.
			Meter meter = NewMeter(form, 10, "V1", new LVMeterType("Voltmeter", 1, new VoltFunction()));
			meter.Description = "Supply";
			meter.Value = 7.25;
			Meter analog = NewMeter(form, 135, "V2", new LVMeterType("Voltmeter", 1, new VoltFunction()));
			analog.DisplayType = DeviceType.Analog;
			analog.MeterType = analog.MeterType;
			analog.ShowSymbols(true);
			analog.Value = 60;
			// The third meter's value of 150 is above its DigitalValMax of 100, and the fourth
			// meter is set to clipping, so the form displays both cases next to the plain meters.
			Meter exceeded = NewMeter(form, 260, "V3", new LVMeterType("Voltmeter", 1, new VoltFunction()));
			exceeded.DigitalValMax = 100;
			exceeded.Value = 150;
			Meter clipping = NewMeter(form, 385, "V4", new LVMeterType("Voltmeter", 1, new VoltFunction()));
			clipping.Clipping = true;
			clipping.Value = 42;

			// The panel is placed on its own, without a Meter, and its value of 75 lies inside its
			// 0..100 scale.
			AnalogMeterPanel panel = new AnalogMeterPanel();
			panel.Bounds = new Rectangle(510, 10, 160, 100);
			panel.ScaleMin = 0;
			panel.ScaleMax = 100;
			panel.Value = 75;
			panel.ShowSymbols = true;
			form.Controls.Add(panel);

			LVKnobBtn knob = new LVKnobBtn();
			knob.Bounds = new Rectangle(680, 10, 140, 150);
			knob.Value = 40;
			knob.ValueChanged += delegate(KnobButtonEventArgs e) { Console.WriteLine("knob: " + e.Value); };
			form.Controls.Add(knob);
			// The knob starts with the focus, so keyboard input goes to it first.
			form.ActiveControl = knob;

			LVSynchroMeter synchro = new LVSynchroMeter();
			synchro.Bounds = new Rectangle(660, 330, 320, 210);
			synchro.Value = 90;
			form.Controls.Add(synchro);

			LVGaugeControl gauge = new LVGaugeControl();
			gauge.Bounds = new Rectangle(10, 180, 30, 150);
			// The three proportions add up to 60 + 25 + 15 = 100.
			gauge.ColorProportions = new ArrayList(new ColorProportion[] {
				new ColorProportion(Color.Green, 60), new ColorProportion(Color.Yellow, 25), new ColorProportion(Color.Red, 15) });
			gauge.Level = 7;
			form.Controls.Add(gauge);

			Led power = new Led();
			power.Location = new Point(60, 180);
			power.LightedLED = true;
			power.TextLED = "Power";
			form.Controls.Add(power);
			Led fault = new Led();
			fault.Location = new Point(60, 210);
			fault.LedColor = Color.Red;
			fault.TextLED = "Fault";
			form.Controls.Add(fault);

			SaturationBar saturation = new SaturationBar();
			saturation.Bounds = new Rectangle(60, 240, 230, 60);
			saturation.Value = 120;
			form.Controls.Add(saturation);

			LVNumericTextBox number = new LVNumericTextBox();
			number.Bounds = new Rectangle(310, 180, 140, 20);
			number.AllowFloat = true;
			number.AllowNegative = true;
			// Texts with letters mixed in are assigned to these boxes, and what each box keeps of
			// them is printed below, before the form is shown.
			number.Text = "12a.5x";
			number.EnterKeyPressed += delegate { Console.WriteLine("numeric: \"" + number.Text + "\" = " + number.NumericValue); };
			form.Controls.Add(number);
			LVNumericTextBox hex = new LVNumericTextBox();
			hex.Bounds = new Rectangle(310, 205, 140, 20);
			hex.BaseMode = 16;
			hex.Text = "1Fz";
			form.Controls.Add(hex);
			LVNumericTextBox masked = new LVNumericTextBox();
			masked.Bounds = new Rectangle(310, 230, 140, 20);
			masked.AllowFloat = true;
			masked.ValueMask = "0.00";
			masked.NumericValue = 3.14159f;
			form.Controls.Add(masked);
			// This runs before Application.Run, so it prints what the boxes hold right after the
			// assignments, with no user input yet.
			Console.WriteLine("numeric boxes: " + number.NumericValue + ", 0x" + hex.Text + " = " + hex.NumericValue + ", " + masked.Text);

			LVEnumComboBoxes answers = new LVEnumComboBoxes();
			answers.Bounds = new Rectangle(310, 260, 140, 50);
			answers.ComboBoxNumber = 2;
			answers.EnumType = typeof(YesNoEnum);
			// The handler casts the event arguments to LVEnumCBChangedEventArgs. It is attached
			// before SetSelectedObject, so if that call raises ComboBoxChanged, the initial
			// selection is printed too.
			answers.ComboBoxChanged += delegate(object s, EventArgs e)
			{
				LVEnumCBChangedEventArgs a = (LVEnumCBChangedEventArgs)e;
				Console.WriteLine("answers: box " + a.ComboBoxIndex + " " + a.OldSelectedItemIndex + " -> " + a.SelectedItemIndex
					+ ", box 1 offers " + answers.GetComboBox(1).Items.Count + " item(s)");
			};
			form.Controls.Add(answers);
			answers.SetSelectedObject(0, YesNoEnum.Yes);

			// The column has seven items for seven type names, and column[i] is the item built
			// from the i-th name. The casts below depend on that order, so reordering the names
			// makes them throw InvalidCastException.
			LVStaticColumn column = new LVStaticColumn(new Point(470, 180), 7, 170, form, new string[] {
				"RaltaLia.Windows.Forms.LVStaticItem", "RaltaLia.Windows.Forms.LVButtonItem", "RaltaLia.Windows.Forms.LVCheckBoxItem",
				"RaltaLia.Windows.Forms.LVColorItem", "RaltaLia.Windows.Forms.LVComboBoxItem", "RaltaLia.Windows.Forms.LVTextBoxItem",
				"RaltaLia.Windows.Forms.LVNumericTextBoxItem" });
			column[0].Text = "Channel 1";
			column[1].Text = "Zero";
			column[1].FontSize = 7;
			((LVButtonItem)column[1]).Click += delegate { Console.WriteLine("grid: button"); };
			((LVCheckBoxItem)column[2]).Checked = true;
			column[2].Text = "Enabled";
			((LVColorItem)column[3]).ItemColor = Color.Orange;
			((LVComboBoxItem)column[4]).Items.AddRange(new object[] { "x1", "x10", "x100" });
			((LVComboBoxItem)column[4]).SelectedIndex = 1;
			column[5].Text = "Trace A";
			((LVNumericTextBoxItem)column[6]).AllowFloat = true;
			((LVNumericTextBoxItem)column[6]).NumericValue = 2.5f;
			// The column object itself is not a control; its Panel is what goes on the form.
			form.Controls.Add(column.Panel);

			Assembly library = typeof(Meter).Assembly;
			LVCheckedListBox modules = new LVCheckedListBox(new LVTranslatableContent[] {
				new LVTranslatableContent("RaltaLia.GarmeTec.LVEmsModule.LVEmsModule", library),
				new LVTranslatableContent("LKEY_4", library) });
			modules.Bounds = new Rectangle(660, 180, 200, 50);
			modules.SetItemChecked(0, true);
			form.Controls.Add(modules);
			ListView list = new ListView();
			list.View = View.Details;
			list.Bounds = new Rectangle(660, 240, 200, 60);
			list.Columns.Add(new LVColumnHeader(new LVTranslatableContent("LKEY_3", library)));
			((LVColumnHeader)list.Columns[0]).OnTranslate(null, EventArgs.Empty);
			list.Columns[0].Width = 190;
			list.Items.Add("Module 0");
			form.Controls.Add(list);

			LVRadioButton local = new LVRadioButton();
			local.Bounds = new Rectangle(880, 180, 100, 20);
			local.Text = "Local";
			local.Checked = true;
			LVRadioButton remote = new LVRadioButton();
			remote.Bounds = new Rectangle(880, 205, 100, 20);
			remote.Text = "Remote";
			form.Controls.Add(local);
			form.Controls.Add(remote);

			LVSmoothImage image = new LVSmoothImage();
			image.Bounds = new Rectangle(880, 240, 96, 72);
			image.SizeMode = PictureBoxSizeMode.Zoom;
			image.Image = Bitmaps.inductance;
			form.Controls.Add(image);

			HexEditBase hexEdit = new HexEditBase();
			hexEdit.Bounds = new Rectangle(10, 340, 450, 80);
			hexEdit.Text = "0000\t52 61 6C 74\tRalt\n0004\t61 4C 69 61\taLia";
			// SetTextTabLocations is called after Text is set. SelectionStart counts tab and
			// line-break characters: the first row takes 4 + 1 + 11 + 1 + 4 + 1 = 22 characters,
			// so position 25 lies in the second row's offset column.
			hexEdit.SetTextTabLocations();
			hexEdit.SelectionStart = 25;
			form.Controls.Add(hexEdit);

			Label worker = new Label();
			worker.Bounds = new Rectangle(470, 430, 180, 40);
			worker.Text = "right-click for the context menu";
			// The menu is attached to the form itself, not to the label, and ParentForm is set
			// before it is attached.
			LVContextMenu menu = new LVContextMenu(new MenuItem[] { new MenuItem("Zero all", delegate { Console.WriteLine("menu: zero all"); }) });
			menu.ParentForm = form;
			form.ContextMenu = menu;
			form.Controls.Add(worker);

			LVAboutForm about = new LVAboutForm();
			about.StartPosition = FormStartPosition.Manual;
			// The about box and the link message are placed at y = 600, below the main form's
			// 560-pixel-high client area.
			about.Location = new Point(0, 600);
			about.SoftName = "RaltaLia controls";
			about.Version = "1.0";
			about.Year = "2026";
			LVLinkMessageForm link = new LVLinkMessageForm("Update", "A new version is on the web site.", "web site", "http://127.0.0.1/");
			link.StartPosition = FormStartPosition.Manual;
			link.Location = new Point(600, 600);

			// Both extra windows and the worker thread wait for Shown, when the form and its
			// controls have window handles; a cross-thread Invoke needs such a handle.
			form.Shown += delegate
			{
				about.Show();
				link.Show();
				// The worker thread sets values through LVThreadSafe and the Meter's Invoke path.
				new Thread(delegate()
				{
					LVThreadSafe.SetText(worker, "set from a worker thread");
					LVThreadSafe.SetForeColor(worker, Color.Blue);
					meter.Value = 8.5;
				}).Start();
			};
			// FormClosed runs before Application.Run returns, so the printed values are the ones
			// the user left.
			form.FormClosed += delegate
			{
				Console.WriteLine("on close: knob " + knob.Value + ", meter mode " + meter.Modes.CurrentMode + ", numeric \"" + number.Text + "\"");
			};
			// This blocks until the form is closed, and the method then returns 0 whatever
			// happened on the form.
			Application.Run(form);
			return 0;
		}
	}
}
