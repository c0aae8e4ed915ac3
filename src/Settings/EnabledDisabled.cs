/*
 * Boolean-style setting whose members follow the order false then true, so Disabled is 0, Enabled
 * is 1 and the default is Disabled.
 */
using RaltaLia.Localization;

#region Using directives

#endregion

namespace RaltaLia.Settings
{
    /// <summary>
    /// Enumeration for Enabled/Disabled.
    /// </summary>
    enum EnabledDisabled
    {
        /// <summary>
        /// The key is the member name in the shared Strings resource.
        /// </summary>
        [TranslationAttribute("RaltaLia.Settings.Resources.Translation.Strings", "Disabled")]
        Disabled,
        [TranslationAttribute("RaltaLia.Settings.Resources.Translation.Strings", "Enabled")]
        Enabled
    }
}
