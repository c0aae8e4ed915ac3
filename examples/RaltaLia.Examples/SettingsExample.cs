/*
 * Opens two settings models side by side. A DemoSetting is loaded from a temp XML file, or built
 * new when LoadXml returns null, and a DemoRootSettings is loaded through an XML persistor. Both
 * are printed; unless the mode is "show", they are edited in two property grids, the right one
 * through a PropertyBag whose get and set events are routed to the root settings. Closing the form
 * saves and prints both. In "auto" mode a timer runs Script, which edits grid rows through Find
 * and Edit, applies mouse-wheel steps, clicks away the error box of a refused value, and closes
 * the form.
 */
using System;
using System.Collections;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Design;
using System.IO;
using System.Windows.Forms;
using RaltaLia.Settings;
using RaltaLia.Windows.Forms;

namespace RaltaLia.Examples
{
	/// <summary>
	/// The two settings models side by side: a Setting shown in one grid and an LVCommonSettings
	/// shown through a PropertyBag in the other. "settings" opens them for editing and saves on
	/// close, "settings auto" makes a scripted edit in each and closes, "settings show" prints
	/// what was saved.
	/// </summary>
	static class SettingsExample
	{
		/// <summary>
		/// A fixed path in the temp folder, so "settings show" reads what the last edit run saved.
		/// </summary>
		static string SettingFile = Path.Combine(Path.GetTempPath(), "RaltaLia.Examples.DemoSetting.xml");

		public static int Run(string mode)
		{
			DemoSetting demo = (DemoSetting)Setting.LoadXml(SettingFile, typeof(DemoSetting)) ?? new DemoSetting();
			DemoRootSettings root = new DemoRootSettings();
			root.Load(new LVXmlSettingsPersistor());
			Print(demo, root);
			if (mode == "show")
				return 0;

			Form form = new Form();
			form.Text = "Settings";
			form.Size = new Size(900, 500);
			LVPropertyGrid left = new LVPropertyGrid(), right = new LVPropertyGrid();
			left.Dock = DockStyle.Left;
			left.Width = 440;
			right.Dock = DockStyle.Fill;
			// The Fill grid is added before the Left grid because WinForms docks later-added
			// controls first, which leaves the right grid the space the left one does not take.
			form.Controls.Add(right);
			form.Controls.Add(left);
			left.SelectedObject = demo;
			demo.RefreshNotification += delegate { left.Refresh(); };
			PropertyBag bag = new PropertyBag();
			// Only entries in the Grid category become rows; the bag asks root for every value
			// read or written, so no values are stored in the bag.
			foreach (LVSetting s in root[DemoRootSettings.Grid])
				bag.Properties.Add(s.PropertySpec);
			bag.GetValue += root.GetValue;
			bag.SetValue += root.SetValue;
			right.SelectedObject = bag;
			// Moving the splitter waits for Shown, when the grid has its final size.
			form.Shown += delegate { left.SetSpitterTo(180); };
			form.FormClosed += delegate
			{
				Setting.SaveXml(SettingFile, demo);
				root.Save(new LVXmlSettingsPersistor());
				Print(demo, root);
			};
			if (mode == "auto")
			{
				Timer timer = new Timer();
				timer.Interval = 1500;
				// Stopping the timer in its first tick makes Script run only once.
				timer.Tick += delegate { timer.Stop(); Script(form, left, right, demo, root); };
				timer.Start();
			}
			Application.Run(form);
			return 0;
		}

		/// <summary>
		/// Edits as the grids do: the row's converter turns typed text into a value, then the row's
		/// descriptor sets it. The root model's bad entry shows the error box, whose OK is clicked after 3 s.
		/// </summary>
		static void Script(Form form, PropertyGrid left, PropertyGrid right, DemoSetting demo, DemoRootSettings root)
		{
			// The handler is attached before Add, so the insertion below prints its index.
			demo.Channels.ElementInsertComplete += delegate(object sender, OnInsertEventArgs e) { Console.WriteLine("channel added at " + e.Index); };
			demo.Channels.Add(new DemoChannel());
			// Channel is expanded before the edits, so its child rows exist in the grid tree.
			Find(left.SelectedGridItem, "Channel").Expanded = true;
			Edit(left, "Gain", "250");
			Edit(left, "Duration", "1:30:36");
			SettingModifier level = demo["Level"];
			((IStepConverter)level.Converter).MouseWheel(3, 0, 0, false, level);
			Console.WriteLine("Settings model: Gain 250 gives " + demo.Gain + ", Duration 1:30:36 gives " + demo.Duration + " h, Level +3 wheel steps gives " + demo.Level);

			// Started before the root-model edits: the refused Gain 500 shows the error box, and
			// this timer, polling every 3 s, prints its message and clicks its buttons so the
			// script can go on.
			Timer close = new Timer();
			close.Interval = 3000;
			close.Tick += delegate
			{
				foreach (Form f in Application.OpenForms)
					if (f is LVErrorMessageBox)
					{
						Console.WriteLine("error box: " + ((LVErrorMessageBox)f).Message);
						// The timer stops as soon as it finds a box, so it handles one box only.
						close.Stop();
						foreach (Control c in f.Controls)
							if (c is Button)
								((Button)c).PerformClick();
						return;
					}
			};
			close.Start();
			// 500 lies outside the 0..100 domain of the root Gain entry, while 42 lies inside it.
			Edit(right, "Gain", "500");
			Edit(right, "Gain", "42");
			Edit(right, "Mode", "Fast");
			GridItem gain = Find(right.SelectedGridItem, "Gain");
			PropertySpec spec = root[(int)DemoRootSettings.Ids.Gain].PropertySpec;
			((IPropertyEventReceiver)gain.PropertyDescriptor.Converter).MouseWheel(-2, 0, 0, gain.PropertyDescriptor, spec, false);
			Console.WriteLine("root model: Gain 500 refused, 42 then -2 wheel steps gives " + gain.PropertyDescriptor.GetValue(right.SelectedObject) + ", Mode Fast gives " + Find(right.SelectedGridItem, "Mode").Value);
			right.Refresh();
			// A second timer closes the form 3 s later; closing it runs the save and print in
			// FormClosed.
			close = new Timer();
			close.Interval = 3000;
			close.Tick += delegate { form.Close(); };
			close.Start();
		}

		static void Edit(PropertyGrid grid, string label, string text)
		{
			GridItem item = Find(grid.SelectedGridItem, label);
			// The grid item itself is passed as the type descriptor context, as the grid does when
			// it converts typed text, and the descriptor then writes the value to the grid's
			// object.
			item.PropertyDescriptor.SetValue(grid.SelectedObject, item.PropertyDescriptor.Converter.ConvertFromString((ITypeDescriptorContext)item, text));
		}

		static GridItem Find(GridItem item, string label)
		{
			// Find climbs to the root item first, so any selected row can start the search.
			while (item.Parent != null)
				item = item.Parent;
			return FindBelow(item, label);
		}

		static GridItem FindBelow(GridItem item, string label)
		{
			// Depth-first search returning the first item with this label that has a descriptor.
			// Category rows have none, so they are skipped, and null comes back when no row
			// matches.
			if (item.Label == label && item.PropertyDescriptor != null)
				return item;
			foreach (GridItem child in item.GridItems)
			{
				GridItem found = FindBelow(child, label);
				if (found != null)
					return found;
			}
			return null;
		}

		static void Print(DemoSetting demo, DemoRootSettings root)
		{
			Console.WriteLine("DemoSetting: Gain " + demo.Gain + ", Level " + demo.Level + ", Duration " + demo.Duration + ", Power " + demo.Power + ", Channel " + demo.Channel.Frequency + " Hz, Channels " + demo.Channels.Count);
			Console.Write("DemoRootSettings:");
			// The entries are read by their Ids value, in the enum's order.
			foreach (DemoRootSettings.Ids id in Enum.GetValues(typeof(DemoRootSettings.Ids)))
				Console.Write(" " + id + " " + root[(int)id].Value);
			Console.WriteLine();
		}
	}

	/// <summary>
	/// A Settings-model object: each property carries its range, steps, format, converter and
	/// translation keys.
	/// </summary>
	public class DemoSetting : Setting
	{
		/// <summary>
		/// The same translation table that the NAMESPACE class names, so the Translation
		/// attributes' keys are found there.
		/// </summary>
		const string Table = "RaltaLia.Examples.Resources.Translation.Strings";
		int gain = 10;
		float level = 1.5f;
		double duration = 0.5;
		OnOff power = OnOff.On;
		DemoChannel channel = new DemoChannel();
		SettingCollection<DemoChannel> channels = new SettingCollection<DemoChannel>();

		public DemoSetting()
		{
			Translate();
		}

		/// <summary>
		/// The field's starting value 10 matches DefaultValue(10), and the grid keeps Gain within
		/// 0..100 through its Validation attribute.
		/// </summary>
		[Browsable(true), Reloadable(true), DefaultValue(10), Translation(Table, 0, "Demo", "Gain", "GainDesc")]
		[Validation(typeof(int), 0, 100, "0", false), Step(5, 1), TypeConverter(typeof(IntTypeConverter))]
		public int Gain { get { return gain; } set { gain = value; } }

		[Browsable(true), Reloadable(true), Translation(Table, 0, "Demo", "Level", "LevelDesc")]
		[Validation(typeof(float), 0f, 10f, "0.00", true), Step(0.5f, 0.01f), TypeConverter(typeof(FloatTypeConverter))]
		public float Level { get { return level; } set { level = value; } }

		[Browsable(true), Translation(Table, 0, "Demo", "Duration", "DurationDesc")]
		[Validation(typeof(double), 0.0, 24.0), Step(1.0, 1 / 60.0), TypeConverter(typeof(TimeConverter))]
		public double Duration { get { return duration; } set { duration = value; } }

		[Browsable(true), Translation(Table, 0, "Demo", "Power", ""), TypeConverter(typeof(EnumerationConverter))]
		public OnOff Power { get { return power; } set { power = value; } }

		[Browsable(true), Translation(Table, 0, "Inputs", "Channel", ""), TypeConverter(typeof(ExpandableSettingConverter))]
		public DemoChannel Channel { get { return channel; } set { channel = value; } }

		[Browsable(true), Translation(Table, 0, "Inputs", "Channels", ""), TypeConverter(typeof(SettingCollectionConverter))]
		[Editor(typeof(SettingCollectionEditor), typeof(UITypeEditor))]
		public SettingCollection<DemoChannel> Channels { get { return channels; } set { channels = value; } }
	}

	/// <summary>
	/// A sub-setting, shown expanded under its parent and as an element of its collection.
	/// </summary>
	public class DemoChannel : ExpandableSetting
	{
		int frequency = 50;

		[Browsable(true), Translation("RaltaLia.Examples.Resources.Translation.Strings", "Frequency")]
		[Validation(typeof(int), 10, 400), Step(10, 1), TypeConverter(typeof(IntTypeConverter))]
		public int Frequency { get { return frequency; } set { frequency = value; } }

		/// <summary>
		/// With the default frequency the row shows "50 Hz".
		/// </summary>
		public override string GeneralDisplayValue { get { return frequency + " Hz"; } }
	}

	enum DemoMode
	{
		/// <summary>
		/// Each Description holds a translation key, not the text shown.
		/// </summary>
		[Description("ModeSlow")]
		Slow,
		[Description("ModeFast")]
		Fast
	}

	enum DemoSwitch
	{
		[Description("SwitchOff")]
		Off,
		[Description("SwitchOn")]
		On
	}

	/// <summary>
	/// A root-model settings class. Every entry carries validaters; Fast is refused while the
	/// filter is off.
	/// </summary>
	class DemoRootSettings : LVCommonSettings
	{
		/// <summary>
		/// The enum values are the entries' ids; Print and the root's indexer use them as ints.
		/// </summary>
		public enum Ids { Gain, Level, Samples, Mask, Filter, Mode }

		public static readonly LVSettingCategory Grid = new LVSettingCategory("Grid");

		public DemoRootSettings()
		{
			LVSettingCategory[] grid = new LVSettingCategory[] { Grid };
			Add(new LVSetting(10, (int)Ids.Gain, "Gain", "Acquisition", "GainDesc", typeof(int), grid, null,
				new IValidater[] { new LVTypeValidater(typeof(int)), new LVDomainValidater(0, 100) }, "RaltaLia.IncIntTypeConverter, RaltaLia"));
			Add(new LVSetting(1.5f, (int)Ids.Level, "Level", "Acquisition", "LevelDesc", typeof(float), grid, null,
				new IValidater[] { new LVDomainValidater(0f, 10f) }, "RaltaLia.IncFloatTypeConverter, RaltaLia"));
			Add(new LVSetting(256, (int)Ids.Samples, "Samples", "Acquisition", "SamplesDesc", typeof(int), grid, null,
				new IValidater[] { new LVPowerValidater(256) }));
			Add(new LVSetting("1010", (int)Ids.Mask, "Mask", "Acquisition", "MaskDesc", typeof(string), grid, null,
				new IValidater[] { new BinaryNumberValidator(true) }));
			Add(new LVComboBoxSetting(DemoSwitch.On, (int)Ids.Filter, "Filter", "Acquisition", "FilterDesc", typeof(DemoSwitch), grid, null, null));
			ListDictionary needs = new ListDictionary();
			// needs maps the Filter id to the values it must have, here only On, so the Mode
			// validater refuses Fast unless Filter is On.
			needs.Add((int)Ids.Filter, new ArrayList(new object[] { DemoSwitch.On }));
			Add(new LVComboBoxSetting(DemoMode.Slow, (int)Ids.Mode, "Mode", "Acquisition", "ModeDesc", typeof(DemoMode), grid, null,
				new IValidater[] { new LVSettingValidater(DemoMode.Fast, mSettings, needs) }));
		}

		void Add(LVSetting setting)
		{
			// Every entry is tagged with the Ids enum type before it goes into mSettings.
			setting.Tag = typeof(Ids);
			mSettings.Add(setting);
		}
	}
}
