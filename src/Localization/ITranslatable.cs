using System;
using System.Runtime.InteropServices;

namespace RaltaLia.Localization
{
	/// <summary>
	/// A control that translates itself when <see cref="LVLanguage.Translate"/> is raised.
	/// </summary>
	interface ITranslatable
	{
		[ComVisibleAttribute(true)]
		void OnTranslate(object paramSender, EventArgs paramEvent);
	}
}
