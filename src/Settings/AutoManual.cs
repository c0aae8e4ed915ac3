/*
 * Control-mode choice in which Auto comes first, so Auto is 0, Manual is 1, and
 * default(AutoManual) is Auto.
 */
using RaltaLia.Localization;

#region Using directives

#endregion

namespace RaltaLia.Settings
{
    /// <summary>
    /// Enumeration for Control mode
    /// </summary>
    enum AutoManual
    {
        /// <summary>
        /// The translation key matches the member name in the shared Strings resource.
        /// </summary>
        [TranslationAttribute("RaltaLia.Settings.Resources.Translation.Strings", "Auto")]
        Auto,
        [TranslationAttribute("RaltaLia.Settings.Resources.Translation.Strings", "Manual")]
        Manual
    }
}
