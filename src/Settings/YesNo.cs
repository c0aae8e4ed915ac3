/*
 * Boolean setting in which No is listed first, so No is 0, Yes is 1, and default(YesNo) is No.
 */
using System;
using RaltaLia.Localization;

#region Using directives

#endregion

namespace RaltaLia.Settings
{
	/// <summary>
	/// YesNo enumeration for Boolean Setting
	/// </summary>
    enum YesNo
	{
        /// <summary>
        /// Each member is tied to the Strings resource by a key equal to its name.
        /// </summary>
        [TranslationAttribute("RaltaLia.Settings.Resources.Translation.Strings", "No")]
		No,
        [TranslationAttribute("RaltaLia.Settings.Resources.Translation.Strings", "Yes")]
		Yes
	}
}
