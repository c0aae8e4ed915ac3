/*
 * Keeps the ordered list of modes a meter device offers, each a name paired with its MeterUnits,
 * and tracks which one is current and which one is the base mode. Base indices are kept separately
 * for the digital and analog device types, and BaseMode reads and writes go to whichever type is
 * current. Subclasses fill the list in InitMode by calling AddMode, and Translate rebuilds it with
 * Clear followed by InitMode while keeping the current position. Double mode devices step through
 * a two-entry table of mode indices via DoubleModeSwitch, which in turn drives CurrentModeIndex.
 */
using System;
using System.Collections;

namespace RaltaLia.Windows.Forms
{
	/// <summary>
	/// Base class for all device modes (Analog, Digital, LVMeter).
	/// </summary>
    internal abstract class MeterMode
    {
        // Represents one mode : 
        // Mode name and its units : ex: Volts & V, Amps & A, etc.
        internal class Mode
        {
            /// <summary>
            /// Internal, so it can be written directly as well as through Name.
            /// </summary>
            internal string name;
            private MeterUnits units;

            internal Mode(string n, MeterUnits u)
            {
                name = n;
                units = u;
            }
            internal string Name
            {
                get { return name; }
                set { name = value; }
            }
            internal MeterUnits Units
            {
                get { return units; }
                set { units = value; }
            }
        }
        // is the current mode the base mode: based on device type ( analog or digital )
        protected bool isBase = true;

        // Modes
        private ArrayList modes = new ArrayList();
        /// <summary>
        /// -1 means there is no current mode, and the getters below then return empty or null
        /// values; it stays -1 until AddMode adds a base mode while isBase is true, or
        /// CurrentModeIndex is set.
        /// </summary>
        protected int currentModeIndex = -1;
        /// <summary>
        /// Base mode positions for each device type; each stays -1 until AddMode marks a mode as
        /// base while that type is current.
        /// </summary>
        protected int baseModeDigitalIndex = -1;
        protected int baseModeAnalogIndex = -1;

        // Double mode devices: handle the two modes
        protected int[] doubleModeSwitchArray = new int[2];
        /// <summary>
        /// -1 until DoubleModeSwitch is set; doubleModeSwitchArray starts as {0, 0}, so both switch
        /// positions select mode 0 until a table is assigned.
        /// </summary>
        protected int doubleModeSwitch = -1;
        private DeviceType currentType = DeviceType.Digital;

        /// <summary>
        /// Property that returns an array of string
        /// containing all modes supported by the current device
        /// </summary>
        [System.Runtime.InteropServices.ComVisible(true)]
        public string[] Modes
        {
            [System.Runtime.InteropServices.ComVisible(true)]
            get
            {
                // Names are returned in the order the modes were added.
                string[] result = new string[modes.Count];
                for (int i = 0; i < result.Length; i++)
                    result[i] = ((Mode)modes[i]).Name;
                return result;
            }
        }

        /// <summary>
        /// Function to retreive supported units for a specific mode
        /// </summary>
        [System.Runtime.InteropServices.ComVisible(true)]
        public string[] Units(string mode)
        {
            // Linear, case-sensitive search: the first mode with that name wins, and an unknown
            // name gives null.
            for (int i = 0; i < modes.Count; i++)
            {
                if (((Mode)modes[i]).Name == mode)
                    return ((Mode)modes[i]).Units.Units;
            }
            return null;
        }

        /// <summary>
        /// Base mode for current Device Type (Digital or Analog)
        /// </summary>
        [System.Runtime.InteropServices.ComVisible(true)]
        public string BaseMode
        {
            [System.Runtime.InteropServices.ComVisible(true)]
            get
            {
                int temp;
                if (currentType == DeviceType.Analog)
                    temp = baseModeAnalogIndex;
                else temp = baseModeDigitalIndex;
                // An unset (-1) or out-of-range base index yields an empty string.
                if (temp < 0 || temp >= modes.Count)
                    return "";
                else return ((Mode)modes[temp]).Name;
            }
        }

        /// <summary>
        /// Base mode index
        /// </summary>
        [System.Runtime.InteropServices.ComVisible(true)]
        public int BaseModeIndex
        {
            [System.Runtime.InteropServices.ComVisible(true)]
            get
            {
                int temp;
                if (currentType == DeviceType.Analog)
                    temp = baseModeAnalogIndex;
                else temp = baseModeDigitalIndex;
                return temp;
            }
            [System.Runtime.InteropServices.ComVisible(true)]
            set
            {
                int temp;
                // Clamps into range: with 3 modes, 5 becomes 2 and -1 becomes 0; with no modes,
                // any non-negative value becomes -1 and a negative one becomes 0.
                if (value >= modes.Count)
                    temp = modes.Count - 1;
                else if (value < 0)
                    temp = 0;
                else
                    temp = value;

                // Only the base index of the current device type changes.
                if (currentType == DeviceType.Analog)
                    baseModeAnalogIndex = temp;
                else baseModeDigitalIndex = temp;
            }
        }

        /// <summary>
        /// Current device type (Digital or Analog)
        /// </summary>
        [System.Runtime.InteropServices.ComVisible(true)]
        public DeviceType CurrentType
        {
            [System.Runtime.InteropServices.ComVisible(true)]
            get { return currentType; }
            [System.Runtime.InteropServices.ComVisible(true)]
            set
            {
                currentType = value;
                // Pushes the type into every existing mode's units; modes added afterwards keep
                // whatever type their units already had.
                for (int i = 0; i < modes.Count; i++)
                    ((Mode)modes[i]).Units.CurrentType = currentType;
            }
        }

        /// <summary>
        /// Current mode name
        /// </summary>
        [System.Runtime.InteropServices.ComVisible(true)]
        public string CurrentMode
        {
            [System.Runtime.InteropServices.ComVisible(true)]
            get
            {
                if (currentModeIndex < 0 || currentModeIndex >= modes.Count)
                    return "";
                else return ((Mode)modes[currentModeIndex]).Name;
            }
        }

        /// <summary>
        /// Current mode's units
        /// </summary>
        [System.Runtime.InteropServices.ComVisible(true)]
        public MeterUnits CurrentUnits
        {
            [System.Runtime.InteropServices.ComVisible(true)]
            get
            {
                if (currentModeIndex < 0 || currentModeIndex >= modes.Count)
                    return null;
                else return ((Mode)modes[currentModeIndex]).Units;
            }
        }

        /// <summary>
        /// Current mode's deviceUnits
        /// </summary>
        [System.Runtime.InteropServices.ComVisible(true)]
        public string[] DeviceUnits
        {
            [System.Runtime.InteropServices.ComVisible(true)]
            get
            {
                if (modes.Count == 0)
                    return new string[0];
                // No current mode gives an empty array, unlike CurrentUnits, which gives null.
                if (currentModeIndex >= 0 && currentModeIndex < modes.Count)
                    return ((Mode)modes[currentModeIndex]).Units.DeviceUnits;
                return new string[0];
            }
        }

        /// <summary>
        /// Current mode's index
        /// </summary>
        [System.Runtime.InteropServices.ComVisible(true)]
        public int CurrentModeIndex
        {
            [System.Runtime.InteropServices.ComVisible(true)]
            get { return currentModeIndex; }
            [System.Runtime.InteropServices.ComVisible(true)]
            set
            {
                // Wraps rather than clamps, so stepping past either end cycles: with 3 modes, 3
                // becomes 0 and -1 becomes 2; with no modes, a non-negative value gives 0 and a
                // negative one gives -1.
                if (value >= modes.Count)
                    currentModeIndex = 0;
                else if (value < 0)
                    currentModeIndex = modes.Count - 1;
                else currentModeIndex = value;
            }
        }

        /// <summary>
        /// Modes count
        /// </summary>
        [System.Runtime.InteropServices.ComVisible(true)]
        public int Count
        {
            [System.Runtime.InteropServices.ComVisible(true)]
            get { return modes.Count; }
        }

        /// <summary>
        /// For doulbe mode devices only, supported modes
        /// </summary>
        [System.Runtime.InteropServices.ComVisible(true)]
        public int[] DoubleModeSwitchArray
        {
            [System.Runtime.InteropServices.ComVisible(true)]
            get
            {
                return doubleModeSwitchArray;
            }
            [System.Runtime.InteropServices.ComVisible(true)]
            set
            {
                doubleModeSwitchArray = value;
            }
        }

        /// <summary>
        /// Current mode for double mode devices
        /// </summary>
        [System.Runtime.InteropServices.ComVisible(true)]
        public int DoubleModeSwitch
        {
            [System.Runtime.InteropServices.ComVisible(true)]
            get { return doubleModeSwitch; }
            [System.Runtime.InteropServices.ComVisible(true)]
            set
            {
                // The switch wraps over the table length the same way, and its table entry then
                // selects the mode through the wrapping CurrentModeIndex setter; e.g. with table
                // {4, 7}, setting 2 wraps to 0 and selects mode 4.
                doubleModeSwitch = value;
                if (doubleModeSwitch >= doubleModeSwitchArray.Length)
                    doubleModeSwitch = 0;
                else if (doubleModeSwitch < 0)
                    doubleModeSwitch = doubleModeSwitchArray.Length - 1;

                CurrentModeIndex = doubleModeSwitchArray[doubleModeSwitch];
            }
        }

        /// <summary>
        /// Appends a mode; when b is true it becomes the base mode for the current device type and,
        /// while isBase holds, also the current mode, so a later base mode for the same type
        /// replaces an earlier one.
        /// </summary>
        [System.Runtime.InteropServices.ComVisible(true)]
        public void AddMode(string n, MeterUnits u, bool b)
        {
            int i=modes.Add(new Mode(n, u));
            if (b)
            {
                if (currentType == DeviceType.Analog)
                    baseModeAnalogIndex = i;
                else baseModeDigitalIndex = i;
                if (isBase)
                    currentModeIndex = i;
            }
        }

        /// <summary>
        /// Virtual so subclasses can report the mode differently; the base version returns
        /// CurrentModeIndex.
        /// </summary>
        [System.Runtime.InteropServices.ComVisible(true)]
        public virtual int GetCurrentModeInt()
        {
            return CurrentModeIndex;
        }

        /// <summary>
        /// Langauage translator function
        /// </summary>
        [System.Runtime.InteropServices.ComVisible(true)]
        public virtual void Translate()
        {
            // The indices are saved before Clear because the AddMode calls made by InitMode can
            // overwrite currentModeIndex.
            int m = currentModeIndex;
            int s = doubleModeSwitch;
            Clear();
            InitMode();
            // Restored through the wrapping setter, which keeps the index in range if the rebuilt
            // list is shorter; doubleModeSwitch is written to the field directly, so restoring it
            // does not reselect a mode.
            CurrentModeIndex = m;
            doubleModeSwitch = s;
        }

        /// <summary>
        /// A function to clone a certain MeterMode instance
        /// </summary>
        [System.Runtime.InteropServices.ComVisible(true)]
        public MeterMode Clone()
        {
            // MemberwiseClone is shallow: the clone shares the same modes list, Mode objects and
            // doubleModeSwitchArray, so Clear or Translate on either one affects both, while the
            // index fields are copied.
            MeterMode result = (MeterMode)this.MemberwiseClone();
            return result;
        }

        /// <summary>
        /// Clears the mode array
        /// </summary>
        protected void Clear()
        {
            modes.Clear();
        }

        /// <summary>
        /// Initializes the mode array: Must be overridden by sub classes to populate
        /// the modes array
        /// </summary>
        protected abstract void InitMode();


    }
}
