/*
 * Callback signature that receives a sender object together with SettingEventArgs.
 */
namespace RaltaLia.Settings
{
	public delegate void SettingsHandler(object obj, SettingEventArgs args);
}
