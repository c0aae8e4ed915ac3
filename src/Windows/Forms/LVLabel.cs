using RaltaLia.Localization;
using System;
using System.Resources;
using System.Windows.Forms;
using System.Drawing;

namespace RaltaLia.Windows.Forms
{
	/// <summary>
	/// Label qui se traduit comme <see cref="LVButton"/> : son texte est la chaîne dont le
	/// LVLanguagePropertyProvider de sa feuille tient l'ID.
	/// </summary>
	internal class LVLabel : System.Windows.Forms.Label, ITranslatable
	{
		public LVLabel() : base()
		{
			LVLanguage.Translate += new EventHandler(OnTranslate);
		}

		[System.Runtime.InteropServices.ComVisible(true)]
		public void OnTranslate(object paramSender, EventArgs paramEvent)
		{
			LVLanguagePropertyProvider lLangProp = null;
			if (this.TopLevelControl != null)
				lLangProp = (LVLanguagePropertyProvider)
					((LVTranslateEventArgs)paramEvent).LanguagePropertyProviderHashtable[this.TopLevelControl];
			string lTranslationID = lLangProp != null ? lLangProp.GetTranslationID(this) : "";
			if (lTranslationID == "")
				return;
			// Le ResourceManager du premier parent ITranslatableContainer, sinon celui de l'événement.
			ResourceManager lRessMgr = null;
			for (Control c = this; c != null && lRessMgr == null; c = c.Parent)
				if (c is ITranslatableContainer)
					lRessMgr = ((ITranslatableContainer)c).GetRessMgr();
			if (lRessMgr == null)
				lRessMgr = ((LVTranslateEventArgs)paramEvent).ResourceManager;
			if (lRessMgr != null)
				this.Text = lRessMgr.GetString(lTranslationID);
		}

		protected override void Dispose(bool disposing)
		{
			LVLanguage.Translate -= new EventHandler(OnTranslate);
			base.Dispose(disposing);
		}
	}
}
