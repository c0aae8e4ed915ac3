/*
 * Edits a setting held as a hexadecimal string. Validate uppercases the text, drops each character
 * that is not a hex digit, groups digits in fours from the right when allowSpaces is set, and
 * left-pads the result from the modifier's Format. Compare and Step parse the same filtered digits
 * as a UInt32. MouseWheel passes Step, Compare and Validate as delegates to StepHelper, which
 * drives the wheel increment.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms.Design;
using System.Drawing.Design;
using System.Windows.Forms;

namespace RaltaLia.Settings
{
    internal class HexStringConverter : StringConverter, IComparator, IValidator, IStepConverter
    {
        /// <summary>
        /// When true, Step and Validate put a space before every fourth digit counted from the
        /// right.
        /// </summary>
        protected bool allowSpaces = true;

        public void MouseWheel(int delta, int x, int y, bool ctrl, SettingModifier modifier)
        {
            StepHelper.MouseWheel(delta, ctrl, modifier, new StepOperation(Step), new CompareOperation(Compare), new ValidateOperation(Validate));
        }

        public int Compare(object a, object b)
        {
            // Both arguments must be strings; anything else throws.
            if ((a is string) && (b is string))
            {
                string A = (string)a;
                string B = (string)b;
                A = A.ToUpper();
                B = B.ToUpper();
                if (A != "")
                {
                    // Scanning backwards lets Remove delete a character without shifting the
                    // indices still to visit; uppercasing first keeps lowercase digits.
                    for (int i = A.Length - 1; i >= 0; i--)
                    {
                        if (A[i] != '0' && A[i] != '1' && A[i] != '2' && A[i] != '3'
                            && A[i] != '4' && A[i] != '5' && A[i] != '6' && A[i] != '7'
                            && A[i] != '8' && A[i] != '9' && A[i] != 'A' && A[i] != 'B'
                            && A[i] != 'C' && A[i] != 'D' && A[i] != 'E' && A[i] != 'F'
                            )
                            A = A.Remove(i, 1);
                    }
                }
                if (B != "")
                {
                    for (int i = B.Length - 1; i >= 0; i--)
                    {
                        if (B[i] != '0' && B[i] != '1' && B[i] != '2' && B[i] != '3'
                            && B[i] != '4' && B[i] != '5' && B[i] != '6' && B[i] != '7'
                            && B[i] != '8' && B[i] != '9' && B[i] != 'A' && B[i] != 'B'
                            && B[i] != 'C' && B[i] != 'D' && B[i] != 'E' && B[i] != 'F'
                            )
                            B = B.Remove(i, 1);
                    }
                }

                // An empty string after filtering counts as 0; more than eight digits makes
                // Convert.ToUInt32 throw.
                UInt32 uA = A == "" ? 0 : Convert.ToUInt32(A, 16);
                UInt32 uB = B == "" ? 0 : Convert.ToUInt32(B, 16);
                UInt32 ret;

                // The difference is taken in unsigned arithmetic, which cannot overflow, then
                // clamped into int range. "10" against "20" gives -16, while "FFFFFFFF" against
                // "0" gives 4294967295, which becomes Int32.MaxValue.
                if (uB > uA)
                {
                    ret = uB - uA;
                    if (ret > Int32.MaxValue) return Int32.MinValue;
                    else return -1 * (int)(ret);
                }
                else
                {
                    ret = uA - uB;
                    if (ret > Int32.MaxValue) return Int32.MaxValue;
                    else return (int)(ret);
                }
            }
            else throw new Exception("Mauvais Type");
        }

        public object Step(object val, object step, int nbSteps)
        {
            if ((val is string) && (step is int))
            {
                string ret = (string)val;
                ret = ret.ToUpper();
                if (ret != "")
                {
                    for (int i = ret.Length - 1; i >= 0; i--)
                    {
                        if (ret[i] != '0' && ret[i] != '1' && ret[i] != '2' && ret[i] != '3'
                            && ret[i] != '4' && ret[i] != '5' && ret[i] != '6' && ret[i] != '7'
                            && ret[i] != '8' && ret[i] != '9' && ret[i] != 'A' && ret[i] != 'B'
                            && ret[i] != 'C' && ret[i] != 'D' && ret[i] != 'E' && ret[i] != 'F'
                            )
                            ret = ret.Remove(i, 1);
                    }
                }
                if (ret != "")
                {
                    // The same eight-digit limit as Compare applies here; an empty filtered string
                    // skips stepping and stays empty.
                    UInt32 val2 = Convert.ToUInt32(ret, 16);
                    // A negative step times count becomes a large UInt32, so in an unchecked
                    // context the sum wraps modulo 2^32: "0" stepped by -1 gives "FFFFFFFF".
                    // Leading zeros are lost, so "00FF" plus 1 gives "100".
                    val2 += ((UInt32)((int)step * nbSteps));
                    ret = Convert.ToString((long)val2, 16).ToUpper();
                }
                if (ret != "" && allowSpaces)
                {
                    int j = 0;
                    // Counting digits from the right, a space goes before every fourth one:
                    // "12345" becomes "1 2345".
                    for (int i = ret.Length - 1; i >= 0; i--)
                    {
                        if (j == 3)
                        {
                            j = 0;
                            ret = ret.Insert(i, " ");
                        }
                        else
                        {
                            j++;
                        }
                    }
                }

                return ret;
            }
            else throw new Exception("Mauvais Type");
        }

        public object Validate(object obj, SettingModifier modifier)
        {
            string ret = "";
            // Null and non-string input both give an empty string.
            if (obj == null) return ret;
            if (obj is string)
            {
                string val = ((string)obj).ToUpper();
                if (val != "")
                {
                    for (int i = val.Length - 1; i >= 0; i--)
                    {
                        if (val[i] != '0' && val[i] != '1' && val[i] != '2' && val[i] != '3'
                            && val[i] != '4' && val[i] != '5' && val[i] != '6' && val[i] != '7'
                            && val[i] != '8' && val[i] != '9' && val[i] != 'A' && val[i] != 'B'
                            && val[i] != 'C' && val[i] != 'D' && val[i] != 'E' && val[i] != 'F'
                            )
                            val = val.Remove(i, 1);
                    }
                }

                if (val != "" && allowSpaces)
                {
                    int j = 0;
                    for (int i = val.Length - 1; i >= 0; i--)
                    {
                        if (j == 3)
                        {
                            j = 0;
                            val = val.Insert(i, " ");
                        }
                        else
                        {
                            j++;
                        }
                    }
                }
                // When the digit count is a multiple of four, the grouping loop also inserts a
                // space at index 0, e.g. "12345678" becomes " 1234 5678"; Trim removes it.
                val = val.Trim();
                string format = modifier.Format;
                // Format acts as a padding template, and whatever length the value lacks is
                // prefixed from its start. Format "0000 0000" with "FF" inserts the first seven
                // characters and yields "0000 00FF". A null Format leaves the value unpadded.
                if (format != null && format.Length > val.Length)
                {
                    val = val.Insert(0, format.Substring(0, format.Length - val.Length));
                }

                ret = val;
            }

            return ret;
        }
    }
}
