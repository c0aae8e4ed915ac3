/*
 * Closed is declared before Opened, so Closed is 0, Opened is 1, and default(OpenedClosed) is
 * Closed.
 */
using RaltaLia.Localization;

#region Using directives

#endregion

namespace RaltaLia.Settings
{
	/// <summary>
	/// Enumeration for Opened/Closed.
	/// </summary>
    enum OpenedClosed
	{
        /// <summary>
        /// The resource key repeats the member name under the shared Strings table.
        /// </summary>
        [TranslationAttribute("RaltaLia.Settings.Resources.Translation.Strings", "Closed")]
		Closed,
        [TranslationAttribute("RaltaLia.Settings.Resources.Translation.Strings", "Opened")]
        Opened
	}
}
