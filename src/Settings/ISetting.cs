using System;
using System.ComponentModel;

namespace RaltaLia.Settings
{
    /// <summary>
    /// A setting that translates its labels, sends refresh and deep-refresh notifications, and
    /// knows its parent setting.
    /// </summary>
    public interface ISetting
    {
        /// <summary>
        /// Refresh notification sender
        /// </summary>
        event EventHandler RefreshNotification;

        /// <summary>
        /// DeepRefresh notification sender
        /// </summary>
        event EventHandler DeepRefreshNotification;
        /// <summary>
        /// Translate the labels
        /// </summary>
        void Translate();

        /// <summary>
        /// Send the refresh notification
        /// </summary>
        void SendRefreshNotification();

        /// <summary>
        /// Send the deep refresh notification
        /// </summary>
        void SendDeepRefreshNotification();

        /// <summary>
        /// Get content value for a specific id
        /// </summary>
        /// <param name="id"></param>
        /// <returns></returns>
        PropertyDescriptor GetModifier(string id);

        /// <summary>
        /// Set the setting parent
        /// </summary>
        /// <param name="parent"></param>
        void SetMySettingParent(ISetting parent);

        /// <summary>
        /// Return the parent which manage this setings
        /// </summary>
        /// <returns></returns>
        ISetting GetMySettingParent();
    }
}
