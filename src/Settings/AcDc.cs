/*
 * Two-member AC/DC mode; declaration order gives AC 0 and DC 1, so default(AcDc) is AC.
 */
using RaltaLia.Localization;

#region Using directives

#endregion

namespace RaltaLia.Settings
{
    /// <summary>
    /// Enumeration for AcDcMode.
    /// </summary>
    enum AcDc
    {
        /// <summary>
        /// Each member pairs the shared Strings resource path with a key equal to its name.
        /// </summary>
        [TranslationAttribute("RaltaLia.Settings.Resources.Translation.Strings", "AC")]
        AC,
        [TranslationAttribute("RaltaLia.Settings.Resources.Translation.Strings", "DC")]
        DC
    }
}
