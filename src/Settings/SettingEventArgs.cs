/*
 * Event data carrying the SettingModifier an event concerns, set once by the constructor and
 * exposed read-only.
 */
using System;

namespace RaltaLia.Settings
{
    public class SettingEventArgs : EventArgs
    {
        public SettingModifier Setting
        {
            get { return setting; }
        }

        public SettingEventArgs(SettingModifier s)
        {
            setting = s;
        }

        #region Private Variables
        private SettingModifier setting;
        #endregion
    }
}
