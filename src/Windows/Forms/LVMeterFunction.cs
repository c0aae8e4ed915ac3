namespace RaltaLia.Windows.Forms
{
    using System.Collections;
    using System.Runtime.InteropServices;

    /// <summary>
    /// The class defining a MeterFunction. A MeterFunction is a function the meter can do.
    /// 
    /// Virtual methods are methods to create functions
    /// </summary>
    internal abstract class LVMeterFunction
    {
        /// <summary>
        /// Constructor of the MeterFunction class.
        /// The index of the selected function is initialized to -1
        /// the count of functions is initialized to 0
        /// </summary>
        public LVMeterFunction()
        {
            // -1 means no function is selected. Until this changes, GetCurrentFunction returns
            // null, CurrentFunction returns "" and CurrentFunctionID returns -1.
            currentFunctionIndex = -1;
            functions = new ArrayList();
        }

        /// <summary>
        /// the index of the function that is selected.
        /// </summary>
        protected int currentFunctionIndex;

        /// <summary>
        /// contains the various possibilities for function so it can be selected.
        /// </summary>
        private ArrayList functions;


        /// <summary>
        /// get the list of function.
        /// </summary>
        /// <value>
        /// The functions.
        /// </value>
        [ComVisible(true)]
        public string[] Functions
        { 
            [ComVisible(true)]
            get 
            {
                // A new array is built on each call, in list order. Changing it does not rename
                // any function.
                string[] result = new string[functions.Count];
                for (int i = 0; i < result.Length; ++i)
                {
                    result[i] = ((LVFunction)functions[i]).Name;
                }
                return result; // return the name of each existing functions
            } 
        }

        /// <summary>
        /// function's label.
        /// </summary>
        /// <value>
        /// The labels.
        /// </value>
        [ComVisible(true)]
        public string[] Labels
        { 
            [ComVisible(true)]
            get
            {
                string[] result = new string[functions.Count];
                for (int i = 0; i < result.Length; ++i)
                {
                    result[i] = ((LVFunction)functions[i]).Label;
                }
                return result; // return the name of each existing functions
            }
            [ComVisible(true)]
            set
            {
                // A shorter array changes no label at all. Extra entries in a longer array are
                // ignored. A null array throws on Length.
                if (value.Length < functions.Count)
                {
                    // label insertion failed, nothing changes
                    return;
                }
                for (int i = 0; i < functions.Count; ++i)
                {
                    ((LVFunction)functions[i]).Label = value[i];
                }
                // this operation work, functions received new labels
            }
        }


        /// <summary>
        /// get the function from the function ID in parameter
        /// </summary>
        /// <param name="functionID">f.ID to search</param>
        /// <returns>function</returns>
        [ComVisible(true)]
        public LVFunction GetFunctionFromID(int functionID)
        {
            // When several functions share an ID, the first in list order is returned. Null means
            // the ID is absent.
            for (int i = 0; i < functions.Count; ++i)
            {
                if (((LVFunction)functions[i]).FunctionID == functionID)
                {
                    return (LVFunction)functions[i];
                }
            }
            return null;
        }

        /// <summary>
        /// Gets the function from the function index in parameter.
        /// </summary>
        /// <param name="functionIndex">Index of the function to search</param>
        [ComVisible(true)]
        public LVFunction GetFunctionFromIndex(int functionIndex)
        {
            // An index out of range, including -1, returns null instead of throwing.
            if (functionIndex < 0 || functionIndex >= functions.Count)
            {
                return null;
            }
            return (LVFunction)functions[functionIndex];
        }

        /// <summary>
        /// Return the current selected function.
        /// </summary>
        /// <returns>the current function</returns>
        /// 
        /// <see cref="GetFunctionFromIndex"/>
        [ComVisible(true)]
        public virtual LVFunction GetCurrentFunction()
        {
            return GetFunctionFromIndex(currentFunctionIndex);
        }


        /// <summary>
        /// this method replace a existing function with a new one by specifying an identifier.
        /// </summary>
        /// <param name="function">the new function that will be inserted</param>
        /// <param name="functionID">identifier of the function to replace</param>
        [ComVisible(true)]
        public void SetFunction(LVFunction function, int functionID)
        {
            // Only the first function with this ID is replaced, and an unknown ID changes nothing.
            // Selection is by index, so a replaced current function becomes the new one.
            for (int i = 0; i < functions.Count; ++i)
            {
                if (((LVFunction)functions[i]).FunctionID == functionID)
                {
                    functions[i] = function;
                    return;
                }
            }
        }

        /// <summary>
        /// gets the function.
        /// </summary>
        /// <value>
        /// The name of the current function.
        /// </value>
        [ComVisible(true)]
        public string CurrentFunction
        {
            [ComVisible(true)]
            get
            {
                LVFunction current = GetFunctionFromIndex(currentFunctionIndex);
                // The name comes from the first function that has the same ID as the function at
                // the current index.
                LVFunction function = current != null ? GetFunctionFromID(current.FunctionID) : null;
                if (function != null)
                {
                    return function.Name;
                }
                return "";
            }
        }

        /// <summary>
        /// gets or sets the index of the current function.
        /// </summary>
        /// <value>
        /// The index of the current function.
        /// </value>
        [ComVisible(true)]
        public int CurrentFunctionIndex
        {
            [ComVisible(true)]
            get { return currentFunctionIndex; }
            [ComVisible(true)]
            set { currentFunctionIndex = value; }
        }

        /// <summary>
        /// gets or sets the current function's identifier.
        /// </summary>
        /// <value>
        /// The current function ID
        /// </value>
        [ComVisible(true)]
        public int CurrentFunctionID
        {
            [ComVisible(true)]
            get
            {
                // -1 is returned whenever the index does not point at an existing function.
                if (currentFunctionIndex >= 0 && currentFunctionIndex < functions.Count)
                {
                    return ((LVFunction)functions[currentFunctionIndex]).FunctionID;
                }
                return -1;
            }
            [ComVisible(true)]
            set
            {
                // The loop has no break, so with duplicate IDs the last match is selected. An ID
                // that is not found leaves the selection unchanged.
                for (int i = 0; i < functions.Count; ++i)
                {
                    if (((LVFunction)functions[i]).FunctionID == value)
                    {
                        currentFunctionIndex = i;
                    }
                }
            }
        }

        /// <summary>
        /// Method to add a function to functions.
        /// </summary>
        /// <param name="n">the name of the function</param>
        /// <param name="i">identifier</param>
        /// <param name="m">class MeterMode</param>
        [ComVisible(true)]
        public void AddFunction(string n, int i, MeterMode m)
        {
            functions.Add(new LVFunction(n, i, m));
        }

        /// <summary>
        /// Add the specified function.
        /// </summary>
        /// <param name="n">name</param>
        /// <param name="m">mode</param>
        [ComVisible(true)]
        public void AddFunction(string n, MeterMode m)
        {
            // The new ID is the count before adding. Example: three functions give ID 3. After a
            // removal, this can equal an ID already in the list.
            int index = functions.Count;
            functions.Add(new LVFunction(n, index, m));
        }

        /// <summary>
        /// Add a new function to functions.
        /// it add this function to the list of possible function for this MeterMode Function.
        /// </summary>
        /// <param name="function">the new function that will be added to the list of functions</param>
        [ComVisible(true)]
        public void AddFunction(LVFunction function)
        {
            functions.Add(function);
        }

        /// <summary>
        /// delete a function to the functions list.
        /// </summary>
        /// <param name="functionID">id for the function to delete</param>
        /// 
        [ComVisible(true)]
        public void RemoveFunction(int functionID)
        {
            LVFunction function; 

            function = GetFunctionFromID(functionID);
            if (function != null)
            {
                // Later functions move down one index. currentFunctionIndex is not adjusted here,
                // so it may then refer to a different function.
                functions.Remove(function);
            }
        }

        /// <summary>
        /// return a collection of input from the meter to make the function meter work
        /// </summary>
        /// 
        /// <returns>ArrayList</returns>
        [ComVisible(true)]
        public virtual ArrayList GetRequiredInputs()
        {
            // The base class needs no inputs. Derived meters override this to list theirs.
            return new ArrayList();
        }

        /// <summary>
        /// Does a copy of this MeterFunction
        /// </summary>
        /// <returns>a clone of the current meter</returns>
        [ComVisible(true)]
        public virtual LVMeterFunction Clone() { return this; }
        /// <summary>
        /// Clones the function with various units.
        /// </summary>
        /// <param name="units">the units to clone</param>
        [ComVisible(true)]
        public virtual LVMeterFunction Clone(int units) { return this; }

        /// <summary>
        /// Translates the whole functions
        /// </summary>
        [ComVisible(true)]
        public virtual void Translate()
        {
            // translate every function
            for (int i = 0; i < functions.Count; ++i)
            {
                ((LVFunction)functions[i]).Translate();
            }

            // translate the labels
            TranslateLabel();
        }

        /// <summary>
        /// Do a 'X' function depending on the mode chosen
        /// </summary>
        [ComVisible(true)]
        public virtual double CalculateCurrentFunction(int meterIndex, object inputData)
        {
            // The base result is 0 for every meter and input.
            return 0;
        }

        /// <summary>
        /// Translates the labels.
        /// </summary>
        [ComVisible(true)]
        public virtual void TranslateLabel() { }
    }
}
