using System;
using System.ComponentModel;
using System.Collections;
using System.Runtime.InteropServices;

namespace RaltaLia.Windows.Forms
{
	/// <summary>
	/// Provider de propriétés <em>TranslationID</em> : la clé du texte de l'objet dans le fichier resx.
	/// Une feuille l'inscrit dans <see cref="RaltaLia.Localization.LVLanguage.LanguagePropertyProviderHashtable"/>
	/// pour que ses contrôles se traduisent.
	/// </summary>
	[ProvideProperty("TranslationID", typeof(object))]
	internal class LVLanguagePropertyProvider : System.ComponentModel.Component, IExtenderProvider
	{
		private Hashtable mComponentsTable = new Hashtable();

		public LVLanguagePropertyProvider(System.ComponentModel.IContainer paramContainer)
		{
			paramContainer.Add(this);
		}

		public LVLanguagePropertyProvider()
		{
		}

		[Category("Misc")]
		[Description("Clé du texte de l'objet dans le fichier de traduction.")]
		[DefaultValue("")]
		[ComVisible(true)]
		public string GetTranslationID(object paramObject)
		{
			if (paramObject != null && mComponentsTable[paramObject] != null)
			{
				return (string)mComponentsTable[paramObject];
			}
			return "";
		}

		[ComVisible(true)]
		public void SetTranslationID(object paramObject, string paramString)
		{
			mComponentsTable[paramObject] = paramString;
		}

		bool IExtenderProvider.CanExtend(object paramTarget)
		{
			return true;
		}
	}
}
