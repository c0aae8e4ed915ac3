/*
 * Exercises the library's translation path. A test form registers its translation provider in the
 * shared static table, so a language switch can re-apply texts to it. Each described enum value in
 * the common assembly must resolve to non-empty text. A chosen language must also survive a write
 * and read through the per-application settings file.
 */
using System;
using System.ComponentModel;
using System.IO;
using System.Reflection;
using System.Resources;
using RaltaLia.GarmeTec.LVEmsCommon;
using RaltaLia.Localization;
using RaltaLia.Settings;
using RaltaLia.Windows.Forms;
using Xunit;

namespace RaltaLia.Tests
{
	/// <summary>
	/// A form of the library's kind: its controls take their texts from the library table.
	/// </summary>
	internal class TranslatedForm : LVForm, ITranslatableContainer
	{
		/// <summary>
		/// Public so the tests can read each control's translated text directly.
		/// </summary>
		public LVButton Button = new LVButton();
		public LVCheckBox CheckBox = new LVCheckBox();
		public LVLabel Label = new LVLabel();
		public LVLanguagePropertyProvider Provider = new LVLanguagePropertyProvider();

		public TranslatedForm()
		{
			Controls.AddRange(new System.Windows.Forms.Control[] { Button, CheckBox, Label });
			// The form itself gets an ID, so its title is translated along with its controls.
			Provider.SetTranslationID(this, "LKEY_7");
			Provider.SetTranslationID(Button, "LKEY_5");
			Provider.SetTranslationID(CheckBox, "LKEY_4");
			Provider.SetTranslationID(Label, "LKEY_3");
			// Only providers in this shared table are reached by SetLanguage, so without this
			// entry no text changes.
			LVLanguage.LanguagePropertyProviderHashtable.Add(this, Provider);
		}

		public ResourceManager GetRessMgr()
		{
			return LVLanguage.GetTranslateResManager(typeof(LVForm).Assembly);
		}
	}

	public class TranslationTests
	{
		[Fact]
		public void LanguageChangeReachesEveryControl()
		{
			using (TranslatedForm form = new TranslatedForm())
			{
				// Going through fr first makes the en call a real change, so the asserted English
				// texts come from re-applied translations.
				LVLanguage.SetLanguage("fr");
				LVLanguage.SetLanguage("en");
				Assert.Equal("Functionality Selection", form.Text);
				Assert.Equal("OK", form.Button.Text);
				Assert.Equal("Work in stand-alone mode", form.CheckBox.Text);
				Assert.Equal("Functionality", form.Label.Text);
				// Removing the entry keeps the static table from holding the disposed form after
				// the test.
				LVLanguage.LanguagePropertyProviderHashtable.Remove(form);
			}
		}

		[Fact]
		public void EnumKeysReadTheirOwnTexts()
		{
			foreach (Type t in typeof(LVDescGetter).Assembly.GetTypes())
				if (t.IsEnum)
					foreach (FieldInfo f in t.GetFields(BindingFlags.Public | BindingFlags.Static))
						if (f.IsDefined(typeof(DescriptionAttribute), false))
							Assert.False(String.IsNullOrEmpty(LVDescGetter.GetTranslateDesc(f.GetValue(null))), t + "." + f.Name);
			Assert.Equal("Oscilloscope", LVDescGetter.GetTranslateDesc(LVInstruments.Oscilloscope));
			Assert.Equal("Voltage source", EnumLocalization.GetTranslatedText(LVEms8960.PowerSupplyType.Voltage));
		}

		[Fact]
		public void SavedLanguageRoundTrips()
		{
			string dir = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData) + "/RaltaLia/RaltaLiaTests";
			try
			{
				LVApp.setLanguageToFile("RaltaLiaTests", "fr");
				Assert.Equal("fr", LVApp.getLanguageFromFile("RaltaLiaTests"));
				// A second write after fr shows the stored value is replaced, not kept.
				LVApp.setLanguageToFile("RaltaLiaTests", "es");
				Assert.Equal("es", LVApp.getLanguageFromFile("RaltaLiaTests"));
			}
			finally
			{
				// The file must go first, because Directory.Delete fails on a folder that is not
				// empty.
				File.Delete(dir + "/Settings.xml");
				Directory.Delete(dir);
			}
		}
	}
}
