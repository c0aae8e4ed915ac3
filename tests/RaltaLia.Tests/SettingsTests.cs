/*
 * Checks two settings layers through their public behaviour and a live PropertyGrid. TestSetting
 * declares its limits, formats, wheel steps and converters as attributes on its properties. The
 * tests then check clamping, wrapping, rounding, snapshots, wheel steps, XML round trips and the
 * grid's converters. TestRootSettings builds LVSetting entries by hand, with validaters and an
 * inter-setting rule. Those entries are edited through a PropertyBag whose GetValue and SetValue
 * events are routed to the root. ErrorBoxOf, Row and Grid let each test find a grid row and catch
 * the error box a rejected edit opens.
 */
using System;
using System.Collections;
using System.Collections.Specialized;
using System.ComponentModel;
using System.IO;
using System.Windows.Forms;
using System.Xml;
using RaltaLia.Settings;
using Xunit;

namespace RaltaLia.Tests
{
	public class TestSetting : Setting
	{
		/// <summary>
		/// The 10 here matches DefaultValue(10) on Gain, which ResetAllSettings brings back.
		/// </summary>
		int gain = 10;
		float level = 1.5f;
		double time;
		OnOff power;
		string hex = "0A";
		SettingCollection<TestChannel> channels = new SettingCollection<TestChannel>();

		/// <summary>
		/// Gain stays in 0 to 100 and is formatted "000". The final false makes it clamp (250
		/// becomes 100). Its wheel step is 5, or 1 with Ctrl. Only Gain is Reloadable, and only
		/// Gain comes back from a snapshot.
		/// </summary>
		[Browsable(true), Reloadable(true), DefaultValue(10), Validation(typeof(int), 0, 100, "000", false), Step(5, 1), TypeConverter(typeof(IntTypeConverter))]
		public int Gain { get { return gain; } set { gain = value; } }

		/// <summary>
		/// The final true makes Level wrap instead of clamp, so 10.5 becomes 0. Values round to
		/// "0.00", so 2.346 becomes 2.35.
		/// </summary>
		[Browsable(true), Validation(typeof(float), 0f, 10f, "0.00", true), Step(0.5f, 0.01f), TypeConverter(typeof(FloatTypeConverter))]
		public float Level { get { return level; } set { level = value; } }

		/// <summary>
		/// The domain is 0 to 24 hours, and TimeConverter reads and writes the value as h:mm:ss.
		/// </summary>
		[Browsable(true), Validation(typeof(double), 0.0, 24.0), TypeConverter(typeof(TimeConverter))]
		public double Time { get { return time; } set { time = value; } }

		/// <summary>
		/// The display name is looked up under the "Enabled" key of the named resource table once
		/// Translate runs.
		/// </summary>
		[Browsable(true), Translation("RaltaLia.Settings.Resources.Translation.Strings", "Enabled"), TypeConverter(typeof(EnumerationConverter))]
		public OnOff Power { get { return power; } set { power = value; } }

		/// <summary>
		/// Hex values are padded and uppercased to two digits, so "b" becomes "0B". A wheel tick
		/// adds 16, so "0A" becomes "1A".
		/// </summary>
		[Browsable(true), Validation(typeof(string), "00", "FF", "00"), Step(16, 1), TypeConverter(typeof(HexStringConverter))]
		public string Hex { get { return hex; } set { hex = value; } }

		[Browsable(true)]
		public SettingCollection<TestChannel> Channels { get { return channels; } set { channels = value; } }
	}

	public class TestChannel : ExpandableSetting
	{
	}

	enum TestSwitch { Off, On }

	enum TestMode { Auto, Manual }

	class TestRootSettings : LVCommonSettings
	{
		public enum Ids { Gain, Level, Filter, Mode }

		public static readonly LVSettingCategory Grid = new LVSettingCategory("Grid");

		/// <summary>
		/// Every entry sits in the Grid category and is tagged with Ids, so an entry is found by
		/// its Ids value.
		/// </summary>
		public TestRootSettings()
		{
			LVSettingCategory[] grid = new LVSettingCategory[] { Grid };
			// The last argument names the converter by type and assembly; the grid tests use it
			// for parsing and wheel steps.
			Add(new LVSetting(10, (int)Ids.Gain, "Gain", "Cat", "Desc", typeof(int), grid, null,
				new IValidater[] { new LVDomainValidater(0, 100) }, "RaltaLia.IncIntTypeConverter, RaltaLia"));
			Add(new LVSetting(1.5f, (int)Ids.Level, "Level", "Cat", "Desc", typeof(float), grid, null,
				new IValidater[] { new LVDomainValidater(0f, 10f) }, "RaltaLia.IncFloatTypeConverter, RaltaLia"));
			Add(new LVComboBoxSetting(TestSwitch.On, (int)Ids.Filter, "Filter", "Cat", "Desc", typeof(TestSwitch), grid, null, null));
			// This maps the Filter id to the values Filter must hold: Mode can be set to Auto only
			// while Filter is On.
			ListDictionary needs = new ListDictionary();
			needs.Add((int)Ids.Filter, new ArrayList(new object[] { TestSwitch.On }));
			Add(new LVComboBoxSetting(TestMode.Manual, (int)Ids.Mode, "Mode", "Cat", "Desc", typeof(TestMode), grid, null,
				new IValidater[] { new LVSettingValidater(TestMode.Auto, mSettings, needs) }));
		}

		void Add(LVSetting setting)
		{
			// The Tag holds the id enum. OtherRootSettings sets the same Tag on its single entry.
			setting.Tag = typeof(Ids);
			mSettings.Add(setting);
		}
	}

	class OtherRootSettings : LVCommonSettings
	{
		public OtherRootSettings()
		{
			// This reuses Gain's id and Tag but holds a string. The save test relies on the store
			// keeping it apart from TestRootSettings.
			LVSetting s = new LVSetting("a", (int)TestRootSettings.Ids.Gain, typeof(string));
			s.Tag = typeof(TestRootSettings.Ids);
			mSettings.Add(s);
		}
	}

	public class SettingsTests
	{
		/// <summary>Runs the action while a timer closes the error box it opens; returns the box's message.</summary>
		static string ErrorBoxOf(Action action)
		{
			string message = null;
			// A Forms timer ticks only while messages are pumped. If the action opens a modal box,
			// its loop pumps and the tick closes it; otherwise the loop below pumps.
			Timer timer = new Timer();
			timer.Interval = 50;
			timer.Tick += delegate
			{
				foreach (Form f in Application.OpenForms)
					if (f is LVErrorMessageBox && f.Visible)
					{
						message = ((LVErrorMessageBox)f).Message;
						f.Close();
						return;
					}
			};
			timer.Start();
			action();
			// After the action returns, messages are pumped for at most 40 × 25 ms = 1 s. If no
			// box is seen, null is returned.
			for (int i = 0; message == null && i < 40; i++)
			{
				Application.DoEvents();
				System.Threading.Thread.Sleep(25);
			}
			timer.Stop();
			return message;
		}

		static GridItem Row(PropertyGrid grid, string label)
		{
			GridItem item = grid.SelectedGridItem;
			// The search climbs from the selected item to the root, so rows in every category are
			// reached.
			while (item.Parent != null)
				item = item.Parent;
			return Find(item, label);
		}

		static GridItem Find(GridItem item, string label)
		{
			// Category rows have no PropertyDescriptor, so only property rows match. The first
			// match in depth-first order wins.
			if (item.Label == label && item.PropertyDescriptor != null)
				return item;
			foreach (GridItem child in item.GridItems)
				if (Find(child, label) != null)
					return Find(child, label);
			return null;
		}

		static PropertyGrid Grid(object selected)
		{
			PropertyGrid grid = new PropertyGrid();
			// The control is created before selection so the grid has items to walk from
			// SelectedGridItem.
			grid.CreateControl();
			grid.SelectedObject = selected;
			return grid;
		}

		[Fact]
		public void SettingValueClampsWrapsRoundsAndRaisesEvents()
		{
			TestSetting s = new TestSetting();
			ArrayList changed = new ArrayList();
			s["Gain"].SettingsChanged += delegate(object o, SettingEventArgs e) { changed.Add(e.Setting.Name); };
			// 250 is clamped to Gain's 100. 10.5 passes Level's 10 and wraps to 0, because Level's
			// Validation flag is true.
			s["Gain"].Value = 250;
			s["Level"].Value = 10.5f;
			Assert.Equal(100, s.Gain);
			Assert.Equal(0f, s.Level);
			s["Level"].Value = 2.346f;
			s["Hex"].Value = "b";
			Assert.Equal(2.35f, s.Level);
			Assert.Equal("0B", s.Hex);
			// Only Gain has a handler, and its value changed once, so one name is recorded.
			Assert.Equal(new object[] { "Gain" }, changed.ToArray());

			// The modifier changes the range at run time; names default to the property's, or
			// come from the translation table.
			s["Gain"].Up = 50;
			// With Up lowered to 50, 80 is clamped to 50, even though the declared limit is 100.
			s["Gain"].Value = 80;
			Assert.Equal(50, s.Gain);
			Assert.Equal("Gain", s["Gain"].DisplayName);
			s.Translate();
			Assert.Equal("Enabled", s["Power"].DisplayName);
		}

		[Fact]
		public void SnapshotsMouseWheelAndReset()
		{
			TestSetting s = new TestSetting();
			s.Gain = 40;
			s.SaveSettings(1);
			s["Gain"].Value = 60;
			s["Level"].Value = 3f;
			// Slot 1 restores Gain to 40, but Level stays 3 because only Gain is Reloadable. Slot
			// 2 was never saved, and loading it changes nothing.
			s.LoadSettings(1);
			s.LoadSettings(2);
			Assert.Equal(40, s.Gain);
			Assert.Equal(3f, s.Level);

			((IStepConverter)s["Gain"].Converter).MouseWheel(2, 0, 0, false, s["Gain"]);
			// Two ticks at the coarse step of 5 take 40 to 50. Three ticks at the fine step with
			// Ctrl then take 50 to 47.
			Assert.Equal(50, s.Gain);
			((IStepConverter)s["Gain"].Converter).MouseWheel(-3, 0, 0, true, s["Gain"]);
			Assert.Equal(47, s.Gain);
			((IStepConverter)s["Gain"].Converter).MouseWheel(20, 0, 0, false, s["Gain"]);
			// Twenty ticks of 5 would reach 147, so Gain clamps at 100.
			Assert.Equal(100, s.Gain);
			((IStepConverter)s["Level"].Converter).MouseWheel(15, 0, 0, false, s["Level"]);
			// Fifteen ticks of 0.5 take 3 to 10.5, past Level's top, so it wraps to 0.
			Assert.Equal(0f, s.Level);
			((IStepConverter)s["Hex"].Converter).MouseWheel(1, 0, 0, false, s["Hex"]);
			Assert.Equal("1A", s.Hex);

			s.ResetAllSettings();
			Assert.Equal(10, s.Gain);
		}

		[Fact]
		public void CollectionRaisesItsEvents()
		{
			SettingCollection<TestChannel> c = new TestSetting().Channels;
			ArrayList seen = new ArrayList();
			c.ElementInsertComplete += delegate(object o, OnInsertEventArgs e) { seen.Add("insert " + e.Index); };
			c.RemoveElement += delegate(object o, OnRemoveEventArgs e) { seen.Add("remove asked"); };
			c.DeepRefreshNotification += delegate { seen.Add("refresh"); };
			c.ClearingAllElements += delegate { seen.Add("clear"); };
			TestChannel a = new TestChannel(), b = new TestChannel();
			c.Add(a);
			c.Insert(0, b);
			// The list holds two items here, so index 9 adds nothing, and after a is removed the
			// count is 1.
			c.Insert(9, new TestChannel());
			c.OnRemoveElement(a);
			Assert.True(c.Remove(a));
			Assert.False(c.RemoveWithID("none"));
			Assert.Same(b, c[0]);
			// An index past the end gives null rather than an exception.
			Assert.Null(c[5]);
			// The collection converter shows the element count in brackets.
			Assert.Equal("[1]", new SettingCollectionConverter().ConvertTo(null, null, c, typeof(string)));
			c.Clear();
			Assert.Equal(new object[] { "refresh", "insert 0", "refresh", "insert 0", "remove asked", "refresh", "clear", "refresh" }, seen.ToArray());
		}

		[Fact]
		public void SettingXmlRoundTrip()
		{
			string path = Path.GetTempFileName();
			TestSetting s = new TestSetting();
			s["Gain"].Value = 33;
			s["Power"].Value = OnOff.On;
			s.Channels.Add(new TestChannel());
			// SaveXml writes the whole object, the child collection included.
			Setting.SaveXml(path, s);
			TestSetting back = (TestSetting)Setting.LoadXml(path, typeof(TestSetting));
			File.Delete(path);
			Assert.Equal(33, back.Gain);
			Assert.Equal(OnOff.On, back.Power);
			Assert.Single(back.Channels);
			// The file was deleted above, so loading it gives null rather than an exception.
			Assert.Null(Setting.LoadXml(path, typeof(TestSetting)));
		}

		[Fact]
		public void SettingConvertersInAGrid()
		{
			TestSetting s = new TestSetting();
			PropertyGrid grid = Grid(s);
			GridItem gain = Row(grid, "Gain"), level = Row(grid, "Level"), time = Row(grid, "Time"), power = Row(grid, "Power");
			TypeConverter c = gain.PropertyDescriptor.Converter;
			// "x12,7" parses to 12, and "250" is clamped to Gain's 100.
			Assert.Equal(12, c.ConvertFrom((ITypeDescriptorContext)gain, null, "x12,7"));
			Assert.Equal(100, c.ConvertFrom((ITypeDescriptorContext)gain, null, "250"));
			Assert.Equal("007", c.ConvertTo((ITypeDescriptorContext)gain, null, 7, typeof(string)));
			// The "000" format comes from the context's property: with the Power row as context, 7
			// prints as plain "7".
			Assert.Equal("7", c.ConvertTo((ITypeDescriptorContext)power, null, 7, typeof(string)));
			// "1e3" reads as 10, the top of Level's domain.
			Assert.Equal(10f, level.PropertyDescriptor.Converter.ConvertFrom((ITypeDescriptorContext)level, null, "1e3"));
			Assert.Equal("2.50", level.PropertyDescriptor.Converter.ConvertTo((ITypeDescriptorContext)level, null, 2.5f, typeof(string)));

			// Time strings: missing fields count from the right, overflow carries upward.
			c = time.PropertyDescriptor.Converter;
			// Fields are read as hours, minutes and seconds: 1 + 30/60 + 36/3600 = 1.51 hours.
			Assert.Equal(1.51, (double)c.ConvertFrom((ITypeDescriptorContext)time, null, "1:30:36"), 9);
			// A single field counts as seconds, so "125" is 125 s and prints as "00:02:05".
			Assert.Equal("00:02:05", c.ConvertTo((ITypeDescriptorContext)time, null, c.ConvertFrom((ITypeDescriptorContext)time, null, "125"), typeof(string)));
			// Thirty hours is over the domain, so the result is the 24-hour maximum.
			Assert.Equal(24.0, c.ConvertFrom((ITypeDescriptorContext)time, null, "30:00:00"));

			// Translated enum drop-down.
			c = power.PropertyDescriptor.Converter;
			Assert.Equal(2, c.GetStandardValues((ITypeDescriptorContext)power).Count);
			Assert.Equal("On", c.ConvertTo((ITypeDescriptorContext)power, null, OnOff.On, typeof(string)));
			Assert.Equal(OnOff.On, c.ConvertFrom((ITypeDescriptorContext)power, null, "On"));
			// Text that matches no translated name falls back to Off.
			Assert.Equal(OnOff.Off, c.ConvertFrom((ITypeDescriptorContext)power, null, "bad"));
		}

		[Fact]
		public void HexAndBinaryStringRules()
		{
			HexStringConverter hex = new HexStringConverter();
			// The "0x" prefix is accepted, and 0x1F is greater than 0x0A.
			Assert.True(hex.Compare("1F", "0x0a") > 0);
			Assert.Equal("1 0000", hex.Step("FFFF", 1, 1));
			// Stepping 0 down wraps to eight F digits. The output is grouped in fours, with a
			// leading space before each group.
			Assert.Equal(" FFFF FFFF", hex.Step("0", 1, -1));
			BinaryStringConverter bin = new BinaryStringConverter();
			Assert.Equal(0, bin.Compare("", ""));
			// Both strings read as five, yet "0101" compares greater than "101".
			Assert.True(bin.Compare("0101", "101") > 0);
			Assert.True(bin.Compare("", "1") < 0);
			// Leading zeros are dropped from the result: 0011 + 1 prints as "100".
			Assert.Equal("100", bin.Step("0011", 1, 1));
			Assert.Equal("1 0000", bin.Step("1111", 1, 1));
		}

		[Fact]
		public void RootSettingsEditedThroughTheBag()
		{
			TestRootSettings root = new TestRootSettings();
			PropertyBag bag = new PropertyBag();
			// Only entries in the Grid category are given to the bag. Values travel through the
			// root's GetValue and SetValue handlers.
			foreach (LVSetting s in root[TestRootSettings.Grid])
				bag.Properties.Add(s.PropertySpec);
			bag.GetValue += root.GetValue;
			bag.SetValue += root.SetValue;
			PropertyGrid grid = Grid(bag);
			// Rows in this grid are labelled with a "!_" prefix before the setting's name.
			PropertyDescriptor gain = Row(grid, "!_Gain").PropertyDescriptor;
			gain.SetValue(bag, 42);
			gain.SetValue(bag, 43);
			Assert.Equal(43, gain.GetValue(bag));
			// The domain rejects 500 in an error box, and the root keeps 43.
			Assert.Equal(string.Format("The value must be between {0} and {1}.", 0, 100), ErrorBoxOf(delegate { gain.SetValue(bag, 500); }));
			Assert.Equal(43, root[(int)TestRootSettings.Ids.Gain].Value);

			// The combo takes its drop-down text; Auto needs the filter on.
			PropertyDescriptor filter = Row(grid, "!_Filter").PropertyDescriptor, mode = Row(grid, "!_Mode").PropertyDescriptor;
			Assert.Equal(new string[] { "Auto", "Manual" }, ToStrings(mode.Converter.GetStandardValues((ITypeDescriptorContext)Row(grid, "!_Mode"))));
			// Filter is On by default, so the rule for Auto is met and Mode takes Auto.
			mode.SetValue(bag, "Auto");
			Assert.Equal(TestMode.Auto, root[(int)TestRootSettings.Ids.Mode].Value);
			mode.SetValue(bag, "Manual");
			filter.SetValue(bag, "Off");
			// With Filter Off, Auto is refused. The box names the Filter row, and Mode stays
			// Manual.
			Assert.Contains("!_Filter", ErrorBoxOf(delegate { mode.SetValue(bag, "Auto"); }));
			Assert.Equal(TestMode.Manual, root[(int)TestRootSettings.Ids.Mode].Value);

			// This makes Gain read-only in the bag, as the grid's property descriptors show.
			LVSetting.SetStateSetting(bag, true, root[(int)TestRootSettings.Ids.Gain]);
			Assert.True(TypeDescriptor.GetProperties(bag)["!_Gain"].IsReadOnly);

			// A value missing from the list leaves no key: it is reported, and reads back as null.
			LVComboBoxSetting list = new LVComboBoxSetting("a", 1, "List", "Cat", "Desc", typeof(string), new string[] { "a", "b" }, null, null, null);
			int changes = 0;
			list.SettingChanged += delegate { changes++; };
			// "z" is outside the list. The change is still reported once, and the value then reads
			// as null.
			list.Value = "z";
			Assert.Equal(1, changes);
			Assert.Null(list.Value);
			Assert.Null(list.ToString());
		}

		static string[] ToStrings(ICollection c)
		{
			string[] r = new string[c.Count];
			c.CopyTo(r, 0);
			return r;
		}

		[Fact]
		public void RootConvertersAndWheelSteps()
		{
			TestRootSettings root = new TestRootSettings();
			PropertyBag bag = new PropertyBag();
			bag.Properties.Add(root[(int)TestRootSettings.Ids.Gain].PropertySpec);
			bag.Properties.Add(root[(int)TestRootSettings.Ids.Level].PropertySpec);
			bag.GetValue += root.GetValue;
			bag.SetValue += root.SetValue;
			PropertyGrid grid = Grid(bag);
			GridItem gain = Row(grid, "!_Gain"), level = Row(grid, "!_Level");
			TypeConverter c = gain.PropertyDescriptor.Converter;
			// This converter reads "1x2.7" as 12 and ",5" as 0.
			Assert.Equal(12, c.ConvertFrom((ITypeDescriptorContext)gain, null, "1x2.7"));
			Assert.Equal(0, c.ConvertFrom((ITypeDescriptorContext)gain, null, ",5"));
			// The float converter reads "-1.2,3x" as -1.23.
			Assert.Equal(-1.23f, level.PropertyDescriptor.Converter.ConvertFrom((ITypeDescriptorContext)level, null, "-1.2,3x"));
			// A number that does not parse keeps the current value and shows the error box.
			string box = ErrorBoxOf(delegate { Assert.Equal(10, c.ConvertFrom((ITypeDescriptorContext)gain, null, "99999999999")); });
			Assert.Equal("Invalid integer: the previous value is kept.", box);
			Assert.Equal("Invalid number: the previous value is kept.", ErrorBoxOf(delegate { Assert.Equal(1.5f, level.PropertyDescriptor.Converter.ConvertFrom((ITypeDescriptorContext)level, null, "-")); }));

			// Wheel steps wrap at the domain's ends; Ctrl takes the fine step.
			PropertySpec gainSpec = bag.Properties[0], levelSpec = bag.Properties[1];
			((IPropertyEventReceiver)c).MouseWheel(-11, 0, 0, gain.PropertyDescriptor, gainSpec, false);
			Assert.Equal(100, root[(int)TestRootSettings.Ids.Gain].Value);
			// A single tick down from 100 lands on 0.
			new Inc100IntTypeConverter().MouseWheel(-1, 0, 0, gain.PropertyDescriptor, gainSpec, false);
			Assert.Equal(0, root[(int)TestRootSettings.Ids.Gain].Value);
			// With Ctrl, three ticks take 1.5 to 1.485.
			new IncFloatTypeConverter().MouseWheel(-3, 0, 0, level.PropertyDescriptor, levelSpec, true);
			Assert.Equal(1.485f, root[(int)TestRootSettings.Ids.Level].Value);
			new IncFloatTypeConverter().MouseWheel(1, 0, 0, level.PropertyDescriptor, levelSpec, false);
			Assert.Equal(1.6f, root[(int)TestRootSettings.Ids.Level].Value);
			// Ninety coarse ticks carry Level past 10, so it wraps to 0.
			new IncFloatTypeConverter().MouseWheel(90, 0, 0, level.PropertyDescriptor, levelSpec, false);
			Assert.Equal(0f, root[(int)TestRootSettings.Ids.Level].Value);
		}

		[Fact]
		public void ValidaterRules()
		{
			LVDomainValidater domain = new LVDomainValidater(1, 5);
			// The domain includes its upper end: 5 passes and 6 throws with the range message.
			Assert.True(domain.Validate(5));
			Assert.Equal("The value must be between 1 and 5.", Assert.Throws<LVValidaterException>(() => domain.Validate(6)).Message);
			Assert.True(new LVTypeValidater(typeof(int)).Validate(3));
			Assert.Throws<LVValidaterException>(() => new LVTypeValidater(typeof(int)).Validate("3"));
			Assert.True(new LVPowerValidater(256).Validate(256));
			Assert.Equal("The value must be zero or a power of two.", Assert.Throws<LVValidaterException>(() => new LVPowerValidater(256).Validate(300)).Message);
			Assert.True(new BinaryNumberValidator(true).Validate("10 01"));
			Assert.Throws<LVValidaterException>(() => new BinaryNumberValidator().Validate("10 01"));
			// An empty string returns false where a bad one throws.
			Assert.False(new BinaryNumberValidator().Validate(""));
			// The default 7 is outside the 1 to 5 domain, so building the setting throws.
			Assert.Throws<LVValidaterException>(() => new LVSetting(7, 1, typeof(int), new IValidater[] { domain }));
		}

		[Fact]
		public void RootSettingsSaveAndLoadTwoClasses()
		{
			string name = "SettingsTests";
			TestRootSettings root = new TestRootSettings();
			root[(int)TestRootSettings.Ids.Gain].Value = 77;
			root[(int)TestRootSettings.Ids.Mode].Value = TestMode.Auto;
			OtherRootSettings other = new OtherRootSettings();
			other[0].Value = "b";
			// Both classes save under the same name, and each gets its own values back on load.
			root.Save(new LVXmlSettingsPersistor(name));
			other.Save(new LVXmlSettingsPersistor(name));

			TestRootSettings root2 = new TestRootSettings();
			OtherRootSettings other2 = new OtherRootSettings();
			root2.Load(new LVXmlSettingsPersistor(name));
			other2.Load(new LVXmlSettingsPersistor(name));
			Assert.Equal(77, root2[(int)TestRootSettings.Ids.Gain].Value);
			Assert.Equal(TestMode.Auto, root2[(int)TestRootSettings.Ids.Mode].Value);
			Assert.Equal("b", other2[0].Value);
		}

		[Fact]
		public void EncryptedXmlSettingsRoundTrip()
		{
			string path = Path.GetTempFileName();
			// The temp file is deleted at once, so the settings class starts with no file;
			// ChangeSetting then finds no node and returns false.
			File.Delete(path);
			RaltaLia.Util.LVXmlFileSettings xml = new RaltaLia.Util.LVXmlFileSettings(path);
			Assert.False(xml.ChangeSetting("Port", "1"));
			xml.CreateNode("", "Settings", null);
			xml.CreateNode("Settings", "Port", new string[] { "Value" });
			xml.CreateNode("Settings", "Secret", new string[] { "Value" });
			Assert.True(xml.ChangeSetting("Port", "8080"));
			Assert.True(xml.ChangeEncryptedSetting("Secret", "s3cret"));
			Assert.False(xml.ChangeSetting("Missing", "1"));
			Assert.Equal("8080", xml.GetSetting("Port"));
			Assert.Equal("s3cret", xml.GetEncryptedSetting("Secret"));
			// The encrypted value is stored in a form that plain GetSetting does not return as
			// "s3cret".
			Assert.NotEqual("s3cret", xml.GetSetting("Secret"));
			Assert.Null(xml.GetSetting("Missing"));

			// The obsolete class keeps its own key.
			LVXmlFileSettings.ChangeAttribute(path, "Settings", "Secret", "Value", "old", true);
			Assert.Equal("old", LVXmlFileSettings.GetAttribute(path, "Settings", "Secret", "Value", true));
			Assert.True(LVXmlFileSettings.NodeExist(path, "Port"));
			File.Delete(path);
			// Assert.Throws needs the exact type, so a missing file must raise a plain Exception.
			Assert.Throws<Exception>(() => LVXmlFileSettings.GetAttribute(path, "Settings", "Port", "Value"));
		}
	}
}
