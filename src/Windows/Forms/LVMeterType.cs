using System;
using System.Collections;

namespace RaltaLia.Windows.Forms
{
	/// <summary>
	/// Represents a type as described in the MeterNode.mxml file
	/// that is a child element to the datalogger device.
	/// </summary>
    internal class LVMeterType
    {
        private String name;
        private Int32 typeID;
        private LVMeterFunction functions;

        /// <summary>
        /// Creates a new LVMeterType class
        /// </summary>
        /// <param name="n">Type's name</param>
        /// <param name="i">Type's ID</param>
        /// <param name="f">Type's functions</param>
        public LVMeterType(String n, Int32 i, LVMeterFunction f)
        {
            name = n;
            typeID = i;
            functions = f;
        }


        /// <summary>
        /// Retrieves or sets the type name
        /// </summary>
        [System.Runtime.InteropServices.ComVisible(true)]
        public String Name
        {
            [System.Runtime.InteropServices.ComVisible(true)]
            get { return name; }
            [System.Runtime.InteropServices.ComVisible(true)]
            set { name = value; }
        }


        /// <summary>
        /// Retreives or sets the type ID
        /// </summary>
        [System.Runtime.InteropServices.ComVisible(true)]
        public Int32 MeterTypeID
        {
            [System.Runtime.InteropServices.ComVisible(true)]
            get { return typeID; }
            [System.Runtime.InteropServices.ComVisible(true)]
            set { typeID = value; }
        }


        /// <summary>
        /// Retrieves or sets the type functions
        /// </summary>
        [System.Runtime.InteropServices.ComVisible(true)]
        public LVMeterFunction Functions
        {
            [System.Runtime.InteropServices.ComVisible(true)]
            get { return functions; }
            [System.Runtime.InteropServices.ComVisible(true)]
            set { functions = value; }
        }


        /// <summary>
        /// Returns the type name as a representation of this class
        /// instance as a string object
        /// </summary>
        /// <returns>Type name</returns>
        [System.Runtime.InteropServices.ComVisible(true)]
        public override String ToString()
        {
            return name;
        }


        /// <summary>
        /// A pass-through method calling the GetRequiredInputs of LVMeterFunction
        /// </summary>
        /// <returns>ArrayList</returns>
        [System.Runtime.InteropServices.ComVisible(true)]
        public ArrayList GetRequiredInputs()
        {
            // This throws if functions is null.
            return functions.GetRequiredInputs();
        }


        /// <summary>
        /// A pass-through method calling the GetCurrentFunction of LVMeterFunction
        /// </summary>
        /// <returns>LVFunction</returns>
        [System.Runtime.InteropServices.ComVisible(true)]
        public LVFunction GetCurrentFunction()
        {
            // This throws if functions is null.
            return functions.GetCurrentFunction();
        }
    }
}
