using System;
using System.Reflection;

namespace RaltaLia
{
	/// <summary>
	/// Validater de domaine. (en fonction d'un intervale).
	/// </summary>
    /// 
    /// <example> 
	/// LVStatement déclaration = LVStatement.GetInstance ();
    //
    //declaration.Add (new LVStatement.CreateParam("qqchose", new LVDomainValidater(valeur_min, valeure_max), valeur, categorie));
    //
    //
    //valeur est de type System.IComparable
    //
	/// </example>
    internal class LVDomainValidater : IValidater
	{
		// Bornes
		object mBottom, mUp;

		// Valeur à tester.
		IComparable mVal;

		/// <summary>
		/// Constructeur.
		/// </summary>
		/// <param name="bottom"></param>
		/// <param name="up"></param>
		public LVDomainValidater(IComparable bottom, IComparable up)
		{
			mBottom = bottom;
			mUp = up;
		}

		#region IValidater

        /// <summary>
        /// Méthode implémentée de l'interface IValidater permettant le test de la valeur.
        /// </summary>
        /// <param name="val">Valeur à tester.</param>
        /// <returns>true si tout a bien passé, une exception dans le cas contraire.</returns>

        [System.Runtime.InteropServices.ComVisible(true)]
        public bool Validate(object val)
		{
			// This never returns false. A value out of range throws LVValidaterException, whose
			// message carries both bounds.
			bool bSucceed = false; // test non passé

			// val must implement IComparable. Built-in types throw ArgumentException from
			// CompareTo when a bound is of another type, for example an int value against a double
			// bound.
			mVal = (IComparable)val;

			// Both bounds are inclusive. With bottom 1 and up 10, the values 1 and 10 pass and 11
			// throws.
			if ((mVal.CompareTo(mBottom) > 0) || (mVal.CompareTo(mBottom) == 0))
			{
				if((mVal.CompareTo(mUp) < 0) || (mVal.CompareTo(mUp) == 0))
				{
					bSucceed = true;
				return bSucceed;
			}
			}

			// test non passé
			throw new LVValidaterException(
				(string.Format(RaltaLia.Localization.LVLanguage.GetText("LKEY_13",Assembly.GetExecutingAssembly()), mBottom.ToString(), mUp.ToString()))
            );


		}
		#endregion


        #region Proprietes

        /// <summary>
		/// Borne inférieure
		/// </summary>
        /// 
        [System.Runtime.InteropServices.ComVisible(true)]
        public object Bottom
		{
            [System.Runtime.InteropServices.ComVisible(true)]
			get { return mBottom; }
            [System.Runtime.InteropServices.ComVisible(true)]
			set { mBottom = value; }
		}

		
		/// <summary>
		/// Borne Supérieure
		/// </summary>
        [System.Runtime.InteropServices.ComVisible(true)]
        public object Up
		{
            [System.Runtime.InteropServices.ComVisible(true)]
			get { return mUp; }
            [System.Runtime.InteropServices.ComVisible(true)]
			set { mUp = value; }
		}
        #endregion
	}
}
