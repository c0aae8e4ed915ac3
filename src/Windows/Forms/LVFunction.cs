namespace RaltaLia.Windows.Forms
{
    using System.Runtime.InteropServices;

    /// <summary>
    /// A class that contains the function
    /// </summary>
    internal class LVFunction
    {
        private string name;
        private string label;
        private int functionID;
        /// <summary>
        /// Translate checks for null, but CurrentModeIndex and CurrentUnitsIndex use modes
        /// directly, so those need a non-null MeterMode.
        /// </summary>
        private MeterMode modes;

        /// <summary>
        /// Constructor of the LVFunction
        /// Takes a string for the name of the function, an int for an identifier for the function, and a class LVMeterMode which is a class containing the
        /// different modes of the function
        /// </summary>
        public LVFunction(string n, int i, MeterMode m)
        {
            name = n;
            // Label starts equal to the name. Set it separately to show different text on the
            // meter.
            label = n;
            functionID = i;
            modes = m;
        }

        /// <summary>
        /// Permit to get or set the Name of the function
        /// This name should already be translated
        /// </summary>
        [ComVisible(true)]
        public string Name
        {
            [ComVisible(true)]
            get { return name; }
            [ComVisible(true)]
            set { name = value; }
        }

        /// <summary>
        /// Permit to get or set the Label of the meter.
        /// This label should already be translated.
        /// This label is used to display on the meter instead of the name
        /// </summary>
        [ComVisible(true)]
        public string Label
        {
            [ComVisible(true)]
            get { return label; }
            [ComVisible(true)]
            set { label = value; }
        }

        /// <summary>
        /// Permit to get or Set the function an hexadecimal value that will be used by the downloaded program to inform which function is selected
        /// </summary>
        [ComVisible(true)]
        public int FunctionID
        {
            [ComVisible(true)]
            get { return functionID; }
            [ComVisible(true)]
            set { functionID = value; }
        }

        /// <summary>
        /// Permit to get or set the class MeterMode for this function.
        /// Each function should have at least one mode.
        /// </summary>
        [ComVisible(true)]
        public MeterMode Modes
        {
            [ComVisible(true)]
            get { return modes; }
            [ComVisible(true)]
            set { modes = value; }
        }

        /// <summary>
        /// Return the index of the currently selected mode in this function
        /// </summary>
        [ComVisible(true)]
        public int CurrentModeIndex
        {
            [ComVisible(true)]
            get { return modes.CurrentModeIndex; }
            [ComVisible(true)]
            set { modes.CurrentModeIndex = value; }
        }

        /// <summary>
        /// Get and set the index of the currently select Unit in the currently selected mode.
        /// </summary>
        [ComVisible(true)]
        public int CurrentUnitsIndex
        {
            // The units belong to the currently selected mode, so select the mode first, then the
            // unit index.
            [ComVisible(true)]
            get { return modes.CurrentUnits.CurrentUnitIndex; }
            [ComVisible(true)]
            set { modes.CurrentUnits.CurrentUnitIndex = value; }
        }

        /// <summary>
        /// ToString method of the class function.
        /// Return the name of the function.
        /// </summary>
        [ComVisible(true)]
        public override string ToString()
        {
            // List controls show items through ToString, so they display the name, not the label.
            return name;
        }

        /// <summary>
        /// This method takes for each Mode in this function a call to the Translate() method for all the Unit in this Mode
        /// the Name and Label of this function should be already translated before calling this method
        /// </summary>
        [ComVisible(true)]
        public void Translate()
        {
            // Only the modes and their units are translated. Name and Label are left unchanged.
            if (modes != null)
                modes.Translate();
        }
    }
}
