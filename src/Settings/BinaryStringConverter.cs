/*
 * Edits a bit string as a plain number rather than a fixed width. MouseWheel passes Step, Compare
 * and Validate as delegates to StepHelper. Compare orders strings by numeric value, and Step lets
 * the digit count grow or shrink. Validate neither caps the length nor turns an empty result into
 * 0.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;

namespace RaltaLia.Settings
{
    internal class BinaryStringConverter : StringConverter, IComparator, IValidator, IStepConverter
    {
        protected bool allowSpaces = true;
        public void MouseWheel(int delta, int x, int y, bool ctrl, SettingModifier modifier)
        {
            StepHelper.MouseWheel(delta, ctrl, modifier, new StepOperation(Step), new CompareOperation(Compare), new ValidateOperation(Validate));
        }
        public int Compare(object a, object b)
        {
            int r = 0;
            if (a is String && b is String)
            {
                string aString = (string)a;
                string bString = (string)b;

                if (aString == "" && bString == "")
                    return 0;
                if (bString == "")
                    return Int32.MaxValue;
                if (aString == "")
                    return Int32.MinValue;

                if (aString != "")
                    for (int i = aString.Length - 1; i >= 0; i--)
                    {
                        if (aString[i] != '0' && aString[i] != '1')
                            aString = aString.Remove(i, 1);
                    }
                if (bString != "")
                    for (int i = bString.Length - 1; i >= 0; i--)
                    {
                        if (bString[i] != '0' && bString[i] != '1')
                            bString = bString.Remove(i, 1);
                    }
                // A cleaned string with no digits counts as 0; more than 64 digits makes
                // Convert.ToInt64 throw.
                long aValue = aString == "" ? 0 : Convert.ToInt64(aString, 2);
                long bValue = bString == "" ? 0 : Convert.ToInt64(bString, 2);
                // The result is the value difference clipped to the int range, not just its sign.
                // 1 0000 against 1111 gives 16 - 15 = 1, and 1111 against 0001 gives 14.
                if (aValue - bValue < Int32.MinValue)
                    r = Int32.MinValue;
                else if (aValue - bValue > Int32.MaxValue)
                    r = Int32.MaxValue;
                else
                    r = (int)(aValue - bValue);

                // Equal values with different raw strings are split by raw length, so 01 ranks
                // above 1.
                if (r == 0 && (string)a != (string)b)
                {
                    // si aValue == bValue, on compare la longeur des String
                    if (((string)a).Length > ((string)b).Length)
                        r = 1;
                    else
                        r = -1;
                }
                return r;
            }

            throw new Exception("Mauvais Type");
        }
        public object Step(object val, object step, int nbSteps)
        {
            if (val is String && step is int)
            {
                string s = (string)val;
                if (s != "")
                    for (int i = s.Length - 1; i >= 0; i--)
                    {
                        if (s[i] != '0' && s[i] != '1')
                            s = s.Remove(i, 1);
                    }
                if (s != "")
                {
                    // The width is not kept: 111 plus 1 gives 1000. Convert.ToInt32 reads a
                    // 32-digit string starting with 1 as negative and throws beyond 32 digits. A
                    // negative sum is written back as its 32-digit two's complement form.
                    int value = Convert.ToInt32(s, 2);
                    value += ((int)step) * nbSteps;
                    s = Convert.ToString(value, 2);
                }
                if (s != "" && allowSpaces)
                {
                    int c = 0;
                    for (int i = s.Length - 1; i >= 0; i--)
                    {
                        if (c == 3)
                        {
                            c = 0;
                            s = s.Insert(i, " ");
                        }
                        else
                            c++;
                    }
                }

                return s;
            }

            throw new Exception("Mauvais Type");
        }
        public object Validate(object obj, SettingModifier modifier)
        {
            string r = "";
            if (obj == null)
                return r;
            if (obj is String)
            {
                string s = (string)obj;
                if (s != "")
                    for (int i = s.Length - 1; i >= 0; i--)
                    {
                        if (s[i] != '0' && s[i] != '1')
                            s = s.Remove(i, 1);
                    }
                if (s != "" && allowSpaces)
                {
                    int c = 0;
                    for (int i = s.Length - 1; i >= 0; i--)
                    {
                        if (c == 3)
                        {
                            c = 0;
                            s = s.Insert(i, " ");
                        }
                        else
                            c++;
                    }
                }
                // Trim removes the leading space that grouping adds when the digit count is a
                // multiple of four. An input with no 0 or 1 stays empty here, so when Format is
                // set, the whole Format is returned.
                s = s.Trim();
                string format = modifier.Format;
                if (format != null && format.Length > s.Length)
                    s = s.Insert(0, format.Substring(0, format.Length - s.Length));
                r = s;
            }
            return r;
        }
    }
}
