/*
 * A text box that accepts only base-10 or base-16 numbers. Each key is judged twice: OnKeyDown
 * decides from the key and the current text whether its character may be entered and stores that
 * in mNumericalEntry, and OnKeyPress, which follows for the same key, cancels the character when
 * the flag is false. Text assigned through the Text property is filtered by ValidateString for the
 * current base before it reaches the underlying box, and NumericValue parses the filtered text
 * into a float. With a ValueMask in base 10, the text is reformatted through that mask when the
 * control is validated.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.Runtime.InteropServices;
using System.Globalization;

namespace RaltaLia.Windows.Forms
{
    /// <summary>
    /// AllowNegative and AllowFloat start false, so a new box accepts only unsigned digits in base
    /// 10 until they are set.
    /// </summary>
    [ToolboxBitmap(typeof(LVNumericTextBox), "Resources.LVNumericTextBox.bmp")]
    class LVNumericTextBox : LVTextBox
    {
        public LVNumericTextBox()
        {
            // Starts true, so characters are accepted until the first OnKeyDown has judged a key.
            mNumericalEntry = true;
            baseMode = 10;
            valueMask = "";

            // Goes through the Text override, so even this empty start value passes ValidateString
            // and SetTextThreadSafe.
            Text = "";
        }

        /// <summary>
        /// Set by Base10KeyDown or Base16KeyDown for each key and read by OnKeyPress for the
        /// character that follows.
        /// </summary>
        protected bool mNumericalEntry;
        /// <summary>
        /// Only 10 or 16 can be stored through the BaseMode setter. It selects the key filter, the
        /// string filter, and how NumericValue parses and formats.
        /// </summary>
        protected int baseMode;
        /// <summary>
        /// Format string for base-10 NumericValue output and for the reformatting in OnValidated.
        /// The empty string means no mask.
        /// </summary>
        protected string valueMask;

        [ComVisible(true)]
        override public string Text
        {
            [ComVisible(true)]
            get
            {
                return base.Text;
            }
            [ComVisible(true)]
            set
            {
                // The value is filtered on the calling thread, so only the cleaned string is
                // handed to the UI thread. Example in base 10 with only AllowFloat set: "-1a2.5.0"
                // becomes "12.50".
                SetTextThreadSafe(ValidateString(value));
            }
        }

        /// <summary>
        /// Its signature matches SetTextThreadSafe, so that method can be passed to BeginInvoke.
        /// </summary>
        private delegate void SetTextCallback(string text);

        [ComVisible(true)]
        public void SetTextThreadSafe(string text)
        {
            try {
                // Off the UI thread the call is posted back to this method with BeginInvoke and
                // returns at once, so Text may still show the old value right after the call. Any
                // exception from either path is discarded by the empty catch.
                if (this.InvokeRequired)
                {
                    SetTextCallback d = new SetTextCallback(this.SetTextThreadSafe);
                    this.BeginInvoke(d, new object[] { text });
                }
                else
                {
                    // Writing base.Text raises OnTextChanged below.
                    base.Text = text;
                }
            }
            catch { }
        }

        [ComVisible(true)]
        public float NumericValue
        {
            [ComVisible(true)]
            get
            {
                // Reading the value also writes the filtered text back into the box.
                string str = ValidateString(this.Text);
                this.Text = str;
                switch (baseMode)
                {
                    case 16:
                        {
                            if (str == "")
                            {
                                str = "0";
                            }
                            // Parsed as hexadecimal: "1F" gives 31 and an empty box gives 0. More
                            // than eight hex digits make Convert.ToInt32 throw.
                            return Convert.ToInt32(str, 16);
                        }

                    default: 
                        {
                            // The filter keeps '.' or ',' as typed, so the separator is swapped to
                            // the current culture's one before parsing. With ',' as the culture
                            // separator, "3.5" becomes "3,5" and parses as 3.5. Cultures with any
                            // other separator get no swap.
                            string decimalSeparator = CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator;
                            if (str == "")
                            {
                                str = "0";
                            }

                            if (decimalSeparator == ".")
                            {
                                str = str.Replace(",", ".");
                            }
                            else if (decimalSeparator == ",")
                            {
                                str = str.Replace(".", ",");
                            }

                            // A lone separator or minus such as "." or "-" would not parse, so it is read as zero.
                            if (str == decimalSeparator || str == "-" || str == "-" + decimalSeparator)
                            {
                                str = "0";
                            }

                            return (float)Convert.ToDouble(str);
                        }
                }
            }
            [ComVisible(true)]
            set
            {
                // In hex the value is truncated to int and written in upper case, so 31.7 becomes
                // "1F".
                if (baseMode == 16)
                {
                    Text = ((int)value).ToString("X");
                }
                else if (valueMask != "")
                {
                    // The masked or plain string then goes through the Text setter and is filtered
                    // again.
                    Text = value.ToString(valueMask);
                }
                else
                {
                    Text = value.ToString();
                }
            }
        }

        /// <summary>
        /// Read by ValidateBase10String and Base10KeyDown. A leading '-' is kept only while this is
        /// true.
        /// </summary>
        protected bool mAllowNegative;
        [ComVisible(true)]
        public bool AllowNegative
        {
            [ComVisible(true)]
            get
            {
                return mAllowNegative;
            }
            [ComVisible(true)]
            set
            {
                mAllowNegative = value;
            }
        }

        /// <summary>
        /// Lets one '.' or ',' through both the key filter and the string filter.
        /// </summary>
        protected bool mAllowFloat;
        [ComVisible(true)]
        public bool AllowFloat
        {
            [ComVisible(true)]
            get
            {
                return mAllowFloat;
            }
            [ComVisible(true)]
            set
            {
                mAllowFloat = value;
            }
        }

        [ComVisible(true)]
        public string ValueMask
        {
            [ComVisible(true)]
            get
            {
                return valueMask;
            }
            [ComVisible(true)]
            set
            {
                valueMask = value;
            }
        }

        [ComVisible(true)]
        public int BaseMode
        {
            [ComVisible(true)]
            get
            {
                return baseMode;
            }
            [ComVisible(true)]
            set
            {
                // Any other base is reported on the console and leaves the current base in place.
                // The existing text is not refiltered when the base changes.
                switch (value)
                {
                    case 10:
                    case 16:
                        {

                            baseMode = value;
                            break;
                        }
                    default:
                        {

                            Console.WriteLine("Unsupported decimal base. Actual supported values for BaseMode are 10, 16");
                            break;
                        }
                }
            }
        }

        /// <summary>
        /// Raised from OnKeyDown, with this box as sender, when Enter is pressed without modifiers.
        /// </summary>
        [method: ComVisible(true)]
        public event EventHandler EnterKeyPressed;

        protected override void OnKeyDown(KeyEventArgs e)
        {
            // The key filter runs before base.OnKeyDown, so mNumericalEntry is already set when
            // the matching KeyPress arrives.
            switch (baseMode)
            {
                case 10:
                    {
                        Base10KeyDown(e);
                        break;
                    }

                case 16:
                    {
                        Base16KeyDown(e);
                        break;
                    }
                default:
                    {
                        Console.WriteLine("Unsupported decimal base. Actual supported values for BaseMode are 10, 16");
                        break;
                    }
            }
            
            base.OnKeyDown(e);

            // The test is on KeyData, so Shift+Enter or Ctrl+Enter does not raise the event. It is
            // raised even though the key filter rejects Enter's own character.
            if (e.KeyData == Keys.Enter)
            {
                if (EnterKeyPressed != null)
                    EnterKeyPressed(this, new EventArgs());
            }
        }

        protected override void OnKeyPress(KeyPressEventArgs e)
        {
            // Marking the press handled stops the character from being inserted. Keys that produce
            // no character, such as Delete, never reach this method.
            if (!mNumericalEntry)
            {
                e.Handled = true;
            }

            base.OnKeyPress(e);
        }

        /// <summary>
        /// Base-10 text can gain a '-' after its first character, for example by typing a minus
        /// with the caret in the middle. This pass drops every such '-', so "12-3" becomes "123".
        /// </summary>
        protected override void OnTextChanged(EventArgs e)
        {
            string str = "";
            bool flag = false;
            char[] chArray = this.Text.ToCharArray();
            for (int i = 0; i < chArray.Length; i++)
            {
                if ((chArray[i] == '-') && (i != 0) && (this.baseMode == 10))
                {
                    flag = true;
                }
                else
                {
                    str = str + chArray[i].ToString();
                }
            }

            if (flag)
            {
                // Assigning Text here re-enters OnTextChanged through the Text setter. The second
                // pass finds no misplaced '-' and stops, so TextChanged is raised for both passes.
                this.Text = str;
            }

            base.OnTextChanged(e);
        }

        protected string ValidateString(string str)
        {
            // Any base other than 10 or 16 yields an empty string.
            switch (baseMode)
            {
                case 10:
                    return (ValidateBase10String(str));
                case 16:
                    return (ValidateBase16String(str));
                default:
                    Console.WriteLine("Unsupported decimal base. Actual supported values for BaseMode are 10, 16"); 
                    break;
            }

            return "";
        }

        /// <summary>
        /// Builds a new string from allowed characters only: a '-' at index 0 when AllowNegative is
        /// set, the first '.' or ',' when AllowFloat is set, and the digits 0 to 9. Example with
        /// both set: "-1,2.3" becomes "-1,23".
        /// </summary>
        protected string ValidateBase10String(string str)
        {
            string text = "";
            bool flag = false;
            char[] chArray = str.ToCharArray();
            for (int i = 0; i < chArray.Length; i++)
            {
                if ((this.mAllowNegative && (chArray[i] == '-')) && (i == 0))
                {
                    text = text + chArray[i];
                }
                else
                {
                    if (!flag && mAllowFloat)
                    {
                        if (chArray[i] == '.' || chArray[i] == ',')
                        {
                            text = text + chArray[i];
                            flag = true;
                            continue;
                        }
                    }
                    if (((((chArray[i] == '0') || (chArray[i] == '1')) || ((chArray[i] == '2') || (chArray[i] == '3'))) || (((chArray[i] == '4') || (chArray[i] == '5')) || ((chArray[i] == '6') || (chArray[i] == '7')))) || ((chArray[i] == '8') || (chArray[i] == '9')))
                    {
                        text = text + chArray[i];
                    }
                }
            }
            return text;
        }

        /// <summary>
        /// Keeps 0-9, A-F and a-f in their original case and drops everything else, including any
        /// '-'. Convert.ToInt32 with base 16 accepts both cases.
        /// </summary>
        protected string ValidateBase16String(string str)
        {
            string text = "";
            char[] chArray = str.ToCharArray();

            for (int i = 0; i < chArray.Length; i++)
            {
                if (
                    ((chArray[i] >= '0') && (chArray[i] <= '9')) ||
                    ((chArray[i] >= 'A') && (chArray[i] <= 'F')) ||
                    ((chArray[i] >= 'a') && (chArray[i] <= 'f'))
                   )
                {
                    text += chArray[i];
                }
            }

            return text;
        }

        protected override void OnValidated(EventArgs e)
        {
            base.OnValidated(e);
            // Only base-10 boxes with a mask are reformatted. Under a culture using '.', with mask
            // "0.00", the text "3,5" is read as 3.5 and shown as "3.50", and an empty box shows
            // "0.00".
            if (valueMask != "" && baseMode == 10)
            {
                if (Text != "")
                {
                    // Text is read through NumericValue, which swaps the separator to match the
                    // culture, before the mask is applied.
                    Text = NumericValue.ToString(valueMask);
                }
                else
                {
                    Text = 0.ToString(valueMask);
                }
            }
        }

        /// <summary>
        /// A minus is accepted only if the text has none yet and negatives are allowed. A separator
        /// key is accepted only if the text has no '.' or ',' yet and floats are allowed. Otherwise
        /// only unmodified digit keys, Delete and Backspace pass. Existing characters are looked
        /// for anywhere in the text, not at the caret.
        /// </summary>
        private void Base10KeyDown(KeyEventArgs e)
        {
            bool alreadyFloat = false;
            bool alreadyNegative = false;

            char[] characters = Text.ToCharArray();

            for (int i = 0; i < characters.Length; i++)
            {
                if (characters[i] == ',' || characters[i] == '.')
                    alreadyFloat = true;

                if (characters[i] == '-')
                    alreadyNegative = true;
            }

            if (!alreadyNegative && mAllowNegative &&
                (e.KeyData == Keys.Subtract || e.KeyData == Keys.OemMinus))
            {
                mNumericalEntry = true;
            }
            else if (!alreadyFloat && mAllowFloat &&
                (e.KeyData == Keys.Decimal || e.KeyData == Keys.Oemcomma || e.KeyData == Keys.OemPeriod))
            {
                mNumericalEntry = true;
            }
            else if (((int)e.KeyData >= (int)Keys.D0 && (int)e.KeyData <= (int)Keys.D9) ||
                ((int)e.KeyData >= (int)Keys.NumPad0 && (int)e.KeyData <= (int)Keys.NumPad9) ||
                e.KeyData == Keys.Delete ||
                e.KeyData == Keys.Back)
            {
                mNumericalEntry = true;
            }
            else
                mNumericalEntry = false;
        }

        private void Base16KeyDown(KeyEventArgs e)
        {
            // Accepts digits, A to F with no modifier, and Shift+A to Shift+F, along with Delete
            // and Backspace. The Shift case is checked through KeyCode, because KeyData then
            // carries the Shift bit. Other modified keys, such as Ctrl+C, are rejected here.
            if (((int)e.KeyData >= (int)Keys.D0 && (int)e.KeyData <= (int)Keys.D9) ||
                ((int)e.KeyData >= (int)Keys.NumPad0 && (int)e.KeyData <= (int)Keys.NumPad9) ||
                ((int)e.KeyData >= (int)Keys.A && (int)e.KeyData <= (int)Keys.F) ||
                ((int)e.KeyCode >= (int)Keys.A && (int)e.KeyCode <= (int)Keys.F && (e.Modifiers & Keys.Shift) == Keys.Shift) ||
                e.KeyData == Keys.Delete ||
                e.KeyData == Keys.Back
               )
            {
                mNumericalEntry = true;
            }
            else
            {
                mNumericalEntry = false;
            }
        }
    }
    
}
