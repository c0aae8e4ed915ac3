using System;
using System.Diagnostics.CodeAnalysis;

namespace RaltaLia.Instruments
{
    /// <summary>
	/// Evénement déclancé lorsqu'un instrument est connecté, déconnecté ou ajouté à la liste de drivers.
	/// </summary>
	[SerializableAttribute]
	[SuppressMessage("Microsoft.Maintainability", "CA1501:AvoidExcessiveInheritance",
		Justification="Le design est correct")]
	internal class LVInstrumentEventArgs : EventArgs
	{
        // Variables membres
		private	Type	mInstrumentType;
        /// <summary>
        /// Stays 0 when the one-argument constructor is used.
        /// </summary>
        private int instance;
        

        /// <summary>
        /// Constructeurs de base
        /// </summary>
        /// <param name="instrument">L'instrument en question</param>
        public LVInstrumentEventArgs(IInstrument instrument)
        {
            // Only the type is kept, not the instance, so the arguments stay serializable.
            mInstrumentType = instrument.GetType();
        }

        /// <summary>
        /// Constructeur... utilisé suite à l'ajout d'un instrument à la liste des PAMSInstrument
        /// </summary>
        /// <param name="instrument">L'instrument en question</param>
        /// <param name="index">Numéro de l'instance de l'instrument</param>
        public LVInstrumentEventArgs(IInstrument instrument, int index)
        {
            mInstrumentType = instrument.GetType();
            this.instance = index;
        }

        /// <summary>
		/// Type de l'instrument ayant déclanché l'événement.
		/// </summary>
		public Type InstrumentType
		{
			get{ return mInstrumentType; }
		}

        /// <summary>
        /// Numéro de l'instance de l'instrument
        /// </summary>
        public int Instance
        {
            get { return instance; }
            set { instance = value; }
        }
    }    
}
