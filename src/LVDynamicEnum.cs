/*
 * Maps positions to strings the way an enum maps values to names, with one lookup in each
 * direction. Keys are compared through their string form, so the int keys added by the array
 * constructor and Add(string[]) and the string keys added by Add(string) all match.
 */
using System;
using System.Collections;

namespace RaltaLia
{

    /// <summary>
    /// Version fonctionnelle de la gestion des énumérations à l'exécution.
    /// </summary>
	internal class LVDynamicEnum
	{
		//le tableau de valeurs possible de l'énumération
		private Hashtable mTable;

        //Construit un LVDynamicEnum 
		public LVDynamicEnum(string[] attributes)
		{
			mTable= new Hashtable ();
			for (int i=0 ; i<attributes.Length ; i++)
			{
				this.mTable.Add(i, attributes[i]);
			}
		}

        public LVDynamicEnum()
		{
			mTable= new Hashtable ();
		}
        
        //permet de récupérer le string défini sur l'index index
        [System.Runtime.InteropServices.ComVisible(true)]
        public string this[int index]
		{
            [System.Runtime.InteropServices.ComVisible(true)]
			get
			{
				// The range is checked against the entry count. For example, with {"A","B"}, index
				// 1 returns "B" and index 2 throws.
				if (index >= 0 && index < mTable.Count)
				{
					IDictionaryEnumerator enumerator = this.mTable.GetEnumerator();
					while (enumerator.MoveNext())
					{
						if(Convert.ToInt16(enumerator.Key.ToString()) == index)
						{
							return enumerator.Value.ToString();
						}
						
					}
					// Reached when no key matches an index that is within the count.
					return null;
				}
				else
					throw new IndexOutOfRangeException("L'index demandé n'est pas compris dans la table");
			}
		}
        
        //permet de récupérer l'index du string paramName
        [System.Runtime.InteropServices.ComVisible(true)]
        public int this[string paramName]
		{
            [System.Runtime.InteropServices.ComVisible(true)]
            get
			{
				if(mTable.ContainsValue(paramName) == true)
				{
					IDictionaryEnumerator enumerator = this.mTable.GetEnumerator();
					while (enumerator.MoveNext())
					{
						if(enumerator.Value.ToString() == paramName)
						{
							// With duplicate strings, the result is whichever matching entry the
							// hashtable enumeration reaches first. An absent string gives -1.
							return Convert.ToInt16(enumerator.Key.ToString());
						}
						
					}
				}
				return -1;
			}
		}
        [System.Runtime.InteropServices.ComVisible(true)]
        public void Add(string element)
		{
			// The current count becomes the key, stored as a string. For example, on an empty
			// table, Add("X") stores key "0".
			mTable.Add(mTable.Count.ToString(), element);
		}
        [System.Runtime.InteropServices.ComVisible(true)]
        public void Add(string[] element)
		{
			int count = mTable.Count;
			for(int i=0; i<element.Length; i++)
			{
				// Numbering continues from the current count, so a new table built from {"A","B"}
				// followed by Add({"C"}) gives "C" index 2.
				mTable.Add(count+i, element[i]);
			}
		}

	}

}
