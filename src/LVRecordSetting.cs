/*
 * Describes one recorded column: which instrument and item it reads, plus its mode, unit,
 * description, input expression, column number and an enabled flag, marked serializable. Every
 * constructor and both Init overloads set the column number to -1, so a real column has to be
 * assigned through ColNumber afterwards. Only the seven-argument constructor sets the enabled
 * flag. Everywhere else the flag keeps its current value, which for a new object is false. The
 * properties store values unchanged.
 */
using System;
using System.Runtime.InteropServices;

namespace RaltaLia
{
	[Serializable]
	class LVRecordSetting
	{

		private string      		instrument;                 // Instrument name
		private string				item;						//Item name
		private string      		mode;                       //Mode ex: power, Voltage
		private string				unit;						//Unit
		private string				description;				//Description
		private string				input;						//Input expression
		/// <summary>
		/// -1 marks a setting with no column assigned yet.
		/// </summary>
		private int					colNumber;					//Column number
		/// <summary>
		/// Defaults to false; only the seven-argument constructor and the Enabled setter change it.
		/// </summary>
		private bool				enabled;					//Save if enabled or disabled
		



		/// <summary>
		/// All strings start empty, not null, and enabled stays false.
		/// </summary>
		public LVRecordSetting()
		{
			this.instrument = "";
			this.item = "";
			this.mode = "";
			this.unit = "";
			this.description = "";
			this.colNumber = -1;
			this.input = "";
		}

		/// <summary>
		/// Mode and input are cleared to empty strings; enabled is left false.
		/// </summary>
		public LVRecordSetting(string aInstrument, string aItem, string aUnit, string aDescription)
		{
			this.instrument = aInstrument;
			this.item = aItem;
			this.mode = "";
			this.unit = aUnit;
			this.description = aDescription;
			this.colNumber = -1;
			this.input = "";
		}

		/// <summary>
		/// Column is -1 and enabled stays false; only the seven-argument overload also sets
		/// enabled.
		/// </summary>
		public LVRecordSetting(string aInstrument, string aItem, string aMode, string aUnit, string aDescription, string aInput)
		{
			this.instrument = aInstrument;
			this.item = aItem;
			this.mode = aMode;
			this.unit = aUnit;
			this.description = aDescription;
			this.colNumber = -1;
			this.input = aInput;
		}

		public LVRecordSetting(string aInstrument, string aItem, string aMode, string aUnit, string aDescription, string aInput, bool aEnabled)
		{
			this.instrument = aInstrument;
			this.item = aItem;
			this.mode = aMode;
			this.unit = aUnit;
			this.description = aDescription;
			this.colNumber = -1;
			this.input = aInput;
			this.enabled = aEnabled;
		}

        /// <summary>
        /// Resets mode and input to empty and the column to -1, leaving enabled as it was.
        /// </summary>
        [ComVisible(true)]
        public void Init(string aInstrument, string aItem, string aUnit, string aDescription)
        {
            this.instrument = aInstrument;
            this.item = aItem;
            this.mode = "";
            this.unit = aUnit;
            this.description = aDescription;
            this.colNumber = -1;
            this.input = "";
        }

        /// <summary>
        /// Unlike the four-argument Init, mode is not touched here, so a mode set earlier survives;
        /// column goes back to -1 and enabled is kept.
        /// </summary>
        [ComVisible(true)]
        public void Init(string aInstrument, string aItem, string aUnit, string aDescription, string aInput)
        {
            this.instrument = aInstrument;
            this.item = aItem;
            this.unit = aUnit;
            this.description = aDescription;
            this.colNumber = -1;
            this.input = aInput;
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
        public string Mode
        {
            get
            {
                return mode;
            }
            set
            {
                mode = value;
            }
        }

        [ComVisible(true)]
        public string Unit
        {
            get
            {
                return unit;
            }
            set
            {
                unit = value;
            }
        }

        [ComVisible(true)]
        public string Description
        {
            get
            {
                return description;
            }
            set
            {
                description = value;
            }
        }

        /// <summary>
        /// Holds -1 until assigned; constructors and Init put it back to -1.
        /// </summary>
        [ComVisible(true)]
        public int ColNumber
        {
            get
            {
                return colNumber;
            }
            set
            {
                colNumber = value;
            }
        }

        [ComVisible(true)]
        public bool Enabled
        {
            get
            {
                return enabled;
            }
            set
            {
                enabled = value;
            }
        }

        /// <summary>
        /// Stores the expression text as given; nothing here parses it.
        /// </summary>
        [ComVisible(true)]
        public string Input
        {
            get
            {
                return input;
            }
            set
            {
                input = value;
            }
        }
        #endregion
    }
}
