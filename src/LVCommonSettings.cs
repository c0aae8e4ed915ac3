/*
 * Keeps one LVSettings collection per settings class, moves it to and from XML through an
 * IPersistor, and feeds a property grid through the GetValue and SetValue handlers. Load and Save
 * accept only an LVXmlSettingsPersistor and file the settings under an element named after the
 * runtime type's full name, so each derived class keeps its own section. SetValue shares one
 * static flag with ResetValueChanged across all instances. Derived classes hook in by overriding
 * SettingFileNotFound, OnSettingsChanged and the Write and Read methods.
 */
using System;
using System.Xml;
using System.Reflection;
using System.Windows.Forms;


namespace RaltaLia
{
    internal abstract class LVCommonSettings
	{
		protected LVSettings mSettings;
        /// <summary>
        /// Static, so it is shared by every settings object: while one SetValue is running, any
        /// other SetValue call on any instance is dropped.
        /// </summary>
        static bool mValueChanged = false;


		/// <summary>
		/// Constructeur.
		/// </summary>
		public LVCommonSettings()
		{
			mSettings = new LVSettings();
			// Routes every change in the collection to OnSettingsChanged, so a derived class can
			// react by overriding it.
			mSettings.SettingsChanged += new EventHandler(OnSettingsChanged);
		}

		#region Public methods

        [System.Runtime.InteropServices.ComVisible(true)]
        virtual public void Load(IPersistor persistor)
		{
			if (persistor is LVXmlSettingsPersistor)
			{
				XmlDocument xmlDoc = (XmlDocument)persistor.Open();
				XmlNode node;
				// The key is the full name of the derived type, which is the same element name
				// that Save writes. When no section is found, the SettingFileNotFound hook runs
				// and the current values stay as they are.
				if ((node = (XmlNode)persistor.Read(this.GetType().FullName)) != null)
				{
					mSettings.LoadFromXml(node);
				}
                else
                    this.SettingFileNotFound();
			}
			else
			{
				throw new NotImplementedException();
			}
		}


        [System.Runtime.InteropServices.ComVisible(true)]
        virtual public void SettingFileNotFound()
        {
        }

        [System.Runtime.InteropServices.ComVisible(true)]
        virtual public void Save(IPersistor persistor)
		{
			if (persistor is LVXmlSettingsPersistor)
			{
				XmlDocument xmlDoc = (XmlDocument)persistor.Open();
				string nodeName = this.GetType().FullName; 
				XmlNode node = xmlDoc.CreateElement(nodeName);
				mSettings.SaveToXml(xmlDoc, node);
				persistor.Write(node);
				// Save closes the persistor after writing, while Load leaves it open.
				persistor.Close();
			}
			else
			{
				throw new NotImplementedException();
			}
		}
		#endregion

		#region Public Get/Set Properties
		/// <summary>
		/// Get one setting. 
		/// </summary>
		/// <value>The setting of index "key".</value>
        [System.Runtime.InteropServices.ComVisible(true)]
        public LVSetting this[int key]
		{
            [System.Runtime.InteropServices.ComVisible(true)]
            get { return mSettings[key]; }
		}

		/// <summary>
		/// Get one collection of settings. 
		/// </summary>
		/// <value>The collections.</value>
        [System.Runtime.InteropServices.ComVisible(true)]
        public LVSetting[] this[LVSettingCategory settingCategory]
		{
            [System.Runtime.InteropServices.ComVisible(true)]
            get { return mSettings[settingCategory]; }
		}
        #endregion




        [System.Runtime.InteropServices.ComVisible(true)]
        public void GetValue(object sender, PropertySpecEventArgs e)
		{
            try
            {
                // A lookup or conversion failure is swallowed and leaves e.Value as it was, so the
                // grid shows its own default instead of an error.
                e.Value = mSettings[e.Property.Category, e.Property.Name].GetValueForUI();
            }
            catch (IndexOutOfRangeException ex)
            {
            }
            catch (Exception ex)
            {
            }

		}


        [System.Runtime.InteropServices.ComVisible(true)]
        public void SetValue(object sender, PropertySpecEventArgs e)
        {
            if(!mValueChanged)
            {
                // Raised before the value is applied, so a SetValue re-entered while this one runs
                // or while its error box is open does nothing.
                mValueChanged = true;
                try
                {
                    mSettings[e.Property.Category, e.Property.Name].SetValueFromUI(e.Value);

                }
                catch (LVValidaterException aValidaterException)
                {
                    // A validator rejection shows the validator's own text, such as the range
                    // message from LVDomainValidater; any other exception shows a generic
                    // localized message.
                    using (LVErrorMessageBox leErrorMessageBox = new LVErrorMessageBox(aValidaterException.Message))
                        leErrorMessageBox.ShowDialog();
                }
                catch
                {
                    using (LVErrorMessageBox leErrorMessageBox = new LVErrorMessageBox(RaltaLia.Localization.LVLanguage.GetText("LKEY_SET_1",Assembly.GetExecutingAssembly())))
                        leErrorMessageBox.ShowDialog();
                }
                // Cleared only after any error box has been closed.
                mValueChanged = false;
            }
        }

        [System.Runtime.InteropServices.ComVisible(true)]
        public static void ResetValueChanged()
        {
            mValueChanged = false;
        }
		/// <summary>
		/// Exporte les param.
		/// </summary>
        [System.Runtime.InteropServices.ComVisible(true)]
        virtual public void Write()
		{
		}

        [System.Runtime.InteropServices.ComVisible(true)]
        virtual public void Write(LVSetting aSetting)
		{
		}
		/// <summary>
		/// Charge les param.
		/// </summary>
        [System.Runtime.InteropServices.ComVisible(true)]
        virtual public void Read()
		{
		}
		#region Protected virtual methods
		/// <summary>
		/// Empty by default; derived classes override it.
		/// </summary>
		protected virtual void OnSettingsChanged(object sender, EventArgs args)
		{
		}
		#endregion
	}
}
