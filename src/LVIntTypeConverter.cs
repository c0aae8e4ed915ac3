using System;
using System.ComponentModel;
using System.Reflection;
using System.Globalization;
using System.Windows.Forms;
using System.Runtime.InteropServices;


namespace RaltaLia
{
	internal class LVIntTypeConverter: TypeConverter
	{
		private LVErrorMessageBox lvmb;

		public LVIntTypeConverter()
		{
			// One error box is reused. It is rebuilt only after it has been disposed.
			lvmb = new LVErrorMessageBox("");
		}

		[ComVisible(true)]
		public override object ConvertFrom(ITypeDescriptorContext context,CultureInfo info,object value)
		{
			// A null value throws here. Only exactly String takes this path, not subclasses.
			if(value.GetType() == typeof(String))
			{
				string valeur = StringAjusteToInt((string)value);
				int retour = 0;
				try
				{
					// A parse failure, including overflow such as "99999999999", falls to the
					// catch.
					retour = Int32.Parse(valeur);
				}
				catch
				{
					// On failure the property keeps its current value, read through the context's
					// property descriptor. This needs a non-null context whose property holds a
					// boxed Int32.
					object o = context.PropertyDescriptor.GetValue(context.Instance);
					retour = (Int32) o;
					if (lvmb.IsDisposed)
					{
						lvmb = new LVErrorMessageBox("");
					}
					// Shown only if not already visible, so repeated bad entries do not open more
					// windows.
					if (!lvmb.Visible)
					{
						lvmb.Message =RaltaLia.Localization.LVLanguage.GetText("LKEY_19",Assembly.GetExecutingAssembly());
						lvmb.Show();
					}
				}
				return retour;
			}
			return base.ConvertFrom(context,info,value);
		}

		[ComVisible(true)]
		public override bool CanConvertFrom(ITypeDescriptorContext context,Type sourceType)
		{
			if(sourceType == typeof(String))
			{
				return true;
			}
			return base.CanConvertFrom(context,sourceType);
		}

		private string StringAjusteToInt(string s)
		{
			//
			//Prend la String et la transforme en int
			//pour réécrire dans les properties
			//

			string retour;
			retour=ValidateString(s);
			
			// The separator comes from the current culture. Both '.' and ',' are mapped to it,
			// then everything from it on is cut. With ',': "12.7" becomes "12,7", then "12". ".5"
			// becomes "", then "0".
			string point=System.Globalization.CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator;

			//si il n'y a rien on met 0
			if (retour == "")
				retour = "0";
			//on change le . ou la , dans le int
			if (point==".")
				retour = retour.Replace(",",".");
			else if (point==",")
				retour = retour.Replace(".",",");

			//on coupe a partir du . ou de la , car un int ne peu pas contenir ces
			//char
			int pos=retour.IndexOf(point);
			if (pos >=0)
			{
				retour=retour.Substring(0,pos);
				if (retour== "")
					retour="0";
			}
			return retour;
		}
		
		private string ValidateString(string s)
		{
			//
			//Vérifie tous les caractères donnés
			//et ne retourne pas tous les caractères fausses
			//

			bool negatif=false;  //atténue le bug de l'action du - dans le propertygrids 
			bool RedSeparateur=true; //reduit le nombre de separateur   . ou , dans le string
									//donc 25.23.12.3 s'arretera a 23 seulement
									//donc le string sera 25.232
			bool sep=false;

			string retour="";
			//on va chercher 
			Char[] tabchar;
			tabchar=s.ToCharArray();

			//pour tous les chars du string
			for(int i=0;i<tabchar.Length;i++)
			{
					if (negatif && tabchar[i]=='-' && i==0)
					{
						retour=retour + tabchar[i];
					}
					else
					{
						if (!sep)
						{
							if (RedSeparateur)
							{
								if (tabchar[i]=='.')
								{
									retour=retour + tabchar[i];
									sep=true;
								}
								else if (tabchar[i]==',')
								{
									retour=retour + tabchar[i];
									sep=true;
								}
							}
						}
						if (tabchar[i]=='0' ||
							tabchar[i]=='1' || 
							tabchar[i]=='2' ||
							tabchar[i]=='3' ||
							tabchar[i]=='4' ||
							tabchar[i]=='5' ||
							tabchar[i]=='6' ||
							tabchar[i]=='7' ||
							tabchar[i]=='8' ||
							tabchar[i]=='9' 
							)
						{
							retour=retour + tabchar[i];
						}
					}
				
			}
			return retour;
		}

		
	}
}
