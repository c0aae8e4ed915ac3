/*
 * Run state in which Stopped comes first, so Stopped is 0, Started is 1, and a fresh value reads
 * Stopped.
 */
using RaltaLia.Localization;

#region Using directives

#endregion

namespace RaltaLia.Settings
{
    /// <summary>
    /// Enumeration for Start/Stop.
    /// </summary>
    enum StartStopStatus
    {
        /// <summary>
        /// Translation keys match the member names in the shared Strings resource.
        /// </summary>
        [TranslationAttribute("RaltaLia.Settings.Resources.Translation.Strings", "Stopped")]
        Stopped,
        [TranslationAttribute("RaltaLia.Settings.Resources.Translation.Strings", "Started")]
        Started
    }
}
