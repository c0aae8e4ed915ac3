/*
 * Accepts or rejects a value based on the current state of other settings. Only a value whose text
 * equals the guarded value is checked. It passes when some listed setting currently holds one of
 * the texts allowed for it; otherwise an LVValidaterException with a localized message is thrown.
 */
using System.Collections;
using System.Collections.Specialized;
using System.Windows.Forms;
using System.Runtime.InteropServices;
using System.Reflection;
using RaltaLia.Localization;

namespace RaltaLia
{
	class LVSettingValidater : IValidater
	{
		private ListDictionary mDict;
		private object mValeur;
		private LVSettings mSettings;

		public LVSettingValidater (object val, LVSettings aSettings, ListDictionary aDict)
		{
			mValeur = val;
			mDict = aDict;
			mSettings = aSettings;
		}

		[ComVisible(true)]
		public bool Validate(object val)
		{
			string name = "";
			string valueDesc = "";
			bool ret = true;
			
			if (val.ToString() == mValeur.ToString())
			{
				ret = false;
				IDictionaryEnumerator lIDE = mDict.GetEnumerator();
				while (lIDE.MoveNext() && (ret == false)) 
				{
					// Dictionary keys are int indexes into the settings, and values are ArrayLists
					// of allowed texts; both loops stop at the first match.
					IEnumerator enumerator = ((ArrayList)lIDE.Value).GetEnumerator();
					enumerator.Reset();
					while (enumerator.MoveNext() && (ret == false)) 
					{
						if (mSettings[(int)lIDE.Key].Value.ToString() == enumerator.Current.ToString())
							ret = true;
						else
						{
							if (name == "" && valueDesc == "")
							{
								name = mSettings[(int)lIDE.Key].Name;
								valueDesc = LVDescGetter.GetTranslateDesc(mSettings[(int)lIDE.Key].Value);
							}
								
						}
					}
				}
			

				// An empty dictionary also ends up here.
				if (ret == false)
					throw (new LVValidaterException(string.Format(LVLanguage.GetText("LKEY_20", Assembly.GetExecutingAssembly()),
									LVDescGetter.GetTranslateDesc(val), 
									name, 
									valueDesc)));
			}
			return ret;
		}
	}
}
