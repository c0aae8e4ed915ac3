namespace RaltaLia.Settings
{
	/// <summary>
	/// Handler for setting events; the details come in SettingEventArgs.
	/// </summary>
	delegate void SettingsHandler(object obj, SettingEventArgs args);
}
