/*
 * On/off setting in which Off is listed first, so Off is 0, On is 1, and a zero-initialized value
 * reads Off.
 */
using RaltaLia.Localization;

#region Using directives

#endregion

namespace RaltaLia.Settings
{
	/// <summary>
	/// Enumeration for On/Off.
	/// </summary>
	public enum OnOff
	{
        /// <summary>
        /// Both members use the same Strings resource with their own names as keys.
        /// </summary>
        [TranslationAttribute("RaltaLia.Settings.Resources.Translation.Strings", "Off")]
		Off,
        [TranslationAttribute("RaltaLia.Settings.Resources.Translation.Strings", "On")]
		On
	}
}
