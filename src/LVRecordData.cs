/*
 * Holds one recorded reading: an instrument name, an item name and a float value, marked
 * serializable. The parameterless constructor starts from empty strings and zero. The other
 * constructor and Init set all three fields at once, and Init lets one instance be refilled in
 * place. The properties read and write the fields with no checks, so null names are kept as given.
 */
using System;
using System.Runtime.InteropServices;

namespace RaltaLia
{
	[Serializable]
	class LVRecordData
	{

		private string      		instrument;                 // Instrument name
		private string				item;						//Item name
		private float				data;                 // Value
		
		public LVRecordData()
		{
			this.instrument = "";
			this.item = "";
			this.data = 0;
		}

		public LVRecordData(string aInstrument, string aItem, float aData)
		{
			this.instrument = aInstrument;
			this.item = aItem;
			this.data = aData;
		}

        /// <summary>
        /// Same effect as the three-argument constructor, applied to an existing instance.
        /// </summary>
        [ComVisible(true)]
        public void Init(string aInstrument, string aItem, float aData)
        {
            this.instrument = aInstrument;
            this.item = aItem;
            this.data = aData;
        }

        #region Public accessors

        [ComVisible(true)]
        public string Instrument
        {
            get
            {
                return instrument;
            }
            set
            {
                instrument = value;
            }
        }

        [ComVisible(true)]
        public string Item
        {
            get
            {
                return item;
            }
            set
            {
                item = value;
            }
        }

        [ComVisible(true)]
        public float Data
        {
            get
            {
                return data;
            }
            set
            {
                data = value;
            }
        }

        #endregion
    }
}
