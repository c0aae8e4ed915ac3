/*
 * Holds a set of LVSetting objects keyed by their integer Id, found by Id, by category and name,
 * or by category membership. Adding a setting subscribes to its SettingChanged event, and every
 * such change is re-raised as this collection's SettingsChanged. LoadFromXml and SaveToXml
 * round-trip values through Setting elements whose type and name attributes identify an enum
 * member whose integer value is the Id.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Xml;
using System.Runtime.InteropServices;

namespace RaltaLia
{
	class LVSettings
	{
		private Hashtable mSettings;
		private EventHandler mSettingsChanged;

		public LVSettings()
		{
			mSettings = new Hashtable();
		}

		[ComVisible(true)]
		public void Add(LVSetting setting)
		{
			// A new object whose Id is already a key makes Hashtable.Add throw, while the same
			// object added twice or a null is silently ignored.
			if (!mSettings.ContainsValue(setting) && setting != null)
			{			
				setting.SettingChanged += new EventHandler(OnSettingChanged);
				mSettings.Add(setting.Id, setting);
			}
		}

		[ComVisible(true)]
		public void Remove(LVSetting setting)
		{
			setting.SettingChanged -= new EventHandler(OnSettingChanged);
			mSettings.Remove(setting.Id);
		}

		[ComVisible(true)]
		public LVSetting this[int key]
		{
			get { return (LVSetting)mSettings[key]; }
			// Assigns directly without subscribing to SettingChanged, unlike Add.
			set { mSettings[key] = value; }
		}	

		[ComVisible(true)]
		public LVSetting this[string category, string name]
		{
			get { return GetSetting(category, name);}
			set { GetSetting(category, name); }
		}

		[ComVisible(true)]
		public LVSetting[] this[LVSettingCategory settingCategory]
		{
			get
			{
				ArrayList result = new ArrayList();

				// Scans every setting, so the result comes out in Hashtable order, and an empty
				// array is returned when nothing is in the category.
				foreach (LVSetting setting in mSettings.Values)
				{
					if(setting.IsInCategory(settingCategory))
					{
						result.Add(setting);
					}
				}
				return (LVSetting[])result.ToArray(typeof(LVSetting));
			}
		}

		internal void LoadFromXml(XmlNode loadFrom)
		{
			if (loadFrom.ChildNodes.Count > 0)
			{
				foreach (XmlNode key in loadFrom)
				{
					try
					{
						// The type attribute is resolved with Type.GetType, and the name is parsed
						// as a member of that enum. For a member whose value is 3, this calls
						// this[3].Parse. A child with a missing attribute, an unknown type or
						// name, or an absent Id is skipped silently.
						Type settingEnumType = Type.GetType(key.Attributes["type"].Value);
						object enumKey = Enum.Parse(settingEnumType, key.Attributes["name"].Value);
						this[(int)enumKey].Parse(key.Attributes["value"].Value);
					}
					catch(Exception)
					{
					}
				}
			}
		}

		internal void SaveToXml(XmlDocument doc, XmlNode appendTo)
		{
			foreach (LVSetting s in mSettings.Values)
			{
				// Only settings whose Tag holds their enum Type are written; the others cannot be
				// given a name that LoadFromXml could resolve.
				if (s.Tag != null)
				{
					Type settingEnumType = (Type)s.Tag;

					XmlNode settingNode = doc.CreateElement("Setting");
					XmlAttribute typeAttribute = doc.CreateAttribute("type");
					// Writing "FullName,AssemblyName" gives a type name that Type.GetType can load
					// from outside the calling assembly.
					typeAttribute.Value = settingEnumType.FullName + "," + settingEnumType.Assembly.GetName().Name;
					XmlAttribute nameAttribute = doc.CreateAttribute("name");
					nameAttribute.Value = Enum.GetName(settingEnumType, s.Id);
					XmlAttribute valueAttribute = doc.CreateAttribute("value");
					valueAttribute.Value = s.Value.ToString();
					settingNode.Attributes.Append(typeAttribute);
					settingNode.Attributes.Append(nameAttribute);
					settingNode.Attributes.Append(valueAttribute);
					appendTo.AppendChild(settingNode);
				}
			}
		}

		#region Events

		public event EventHandler SettingsChanged
		{
			[ComVisible(true)]
			add
			{
				EventHandler existingHandlers = mSettingsChanged;
				EventHandler assumedHandler;
				// A lock-free update: if another thread replaced mSettingsChanged between the read
				// and CompareExchange, the loop retries with the newer delegate list, so neither
				// handler change is lost.
				do
				{
					assumedHandler = existingHandlers;
					EventHandler newHandlers = (EventHandler)Delegate.Combine(assumedHandler, value);
					existingHandlers = System.Threading.Interlocked.CompareExchange(
						ref mSettingsChanged, newHandlers, assumedHandler);
				}
				while (existingHandlers != assumedHandler);
			}

			[ComVisible(true)]
			remove
			{
				EventHandler existingHandlers = mSettingsChanged;
				EventHandler assumedHandler;
				do
				{
					assumedHandler = existingHandlers;
					EventHandler newHandlers = (EventHandler)Delegate.Remove(assumedHandler, value);
					existingHandlers = System.Threading.Interlocked.CompareExchange(
						ref mSettingsChanged, newHandlers, assumedHandler);
				}
				while (existingHandlers != assumedHandler);
			}
		}

		#endregion
		

		#region Protected methods

		protected LVSetting GetSetting(string category, string name)
		{
			LVSetting setting = null;

			// Returns the first setting that matches both category and name, in Hashtable order,
			// or null if none matches.
			foreach (LVSetting ls in mSettings.Values)
			{
				if ((ls.Category == category) && (ls.Name == name))
				{
					setting = ls;
					break;
				}			
			}

			return setting;
		}

		#endregion
		
		#region event handlers

		protected void OnSettingChanged(object sender, EventArgs args)
		{
			if (mSettingsChanged == null)
			{
				return;
			}

			mSettingsChanged(sender, args);
		}

		#endregion
	}
}
