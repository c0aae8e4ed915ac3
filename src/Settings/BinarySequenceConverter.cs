/*
 * Edits a bit string as a fixed-width value. Step adds step times count to the value but keeps the
 * digit count, so results wrap. Compare orders by digit count first, then by value. Validate keeps
 * only 0 and 1, caps the string at 32 digits, groups digits by four and pads from the setting's
 * Format. MouseWheel chains these: it steps, wraps or clamps to the modifier's bounds, validates,
 * then stores the result only when it differs.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;

namespace RaltaLia.Settings
{
    internal class BinarySequenceConverter : StringConverter, IComparator, IValidator, IStepConverter
    {
        /// <summary>
        /// When true, Step and Validate put a space before each group of four digits counted from
        /// the right, so 10110110 becomes 1011 0110.
        /// </summary>
        protected bool allowSpaces = true;
        public void MouseWheel(int delta, int x, int y, bool ctrl, SettingModifier modifier)
        {
            // Nothing happens unless both bounds and both step sizes are set. Ctrl picks the fine
            // step, otherwise the coarse one is used.
            if (modifier.Up != null && modifier.Bottom != null && modifier.FineStep != null && modifier.CoarseStep != null)
            {
                object val;
                if (ctrl)
                    val = Step(modifier.Value, modifier.FineStep, delta);
                else
                    val = Step(modifier.Value, modifier.CoarseStep, delta);

                // With looping, going past Up restarts at Bottom and going below Bottom restarts
                // at Up; without it the value is clamped. The bounds go through Compare, so a
                // value with more digits than Up counts as above it.
                if (modifier.LoopStep == true)
                {
                    if (Compare(val, modifier.Up) > 0)
                        val = modifier.Bottom;
                    if (Compare(val, modifier.Bottom) < 0)
                        val = modifier.Up;
                }
                else
                {
                    if (Compare(val, modifier.Up) > 0)
                        val = modifier.Up;
                    if (Compare(val, modifier.Bottom) < 0)
                        val = modifier.Bottom;
                }
                val = Validate(val, modifier);
                if (Compare(val, modifier.Value) != 0)
                    modifier.Value = val;
            }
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

                for (int i = aString.Length - 1; i >= 0; i--)
                {
                    if (aString[i] != '0' && aString[i] != '1')
                        aString = aString.Remove(i, 1);
                }
                for (int i = bString.Length - 1; i >= 0; i--)
                {
                    if (bString[i] != '0' && bString[i] != '1')
                        bString = bString.Remove(i, 1);
                }

                if (aString == "")
                    aString = "0";
                if (bString == "")
                    bString = "0";
                if (aString.Length > 32)
                    aString = aString.Remove(32, aString.Length - 32);
                if (bString.Length > 32)
                    bString = bString.Remove(32, bString.Length - 32);
                UInt32 aValue = Convert.ToUInt32(aString, 2);
                UInt32 bValue = Convert.ToUInt32(bString, 2);
                // Longeur de la chaine et fine
                r = aString.Length - bString.Length;
                if (r == 0)
                {
                    // equilibre de la chaine
                    double rd = (double)aValue - (double)bValue;
                    if (rd < 0)
                        r = -1;
                    else if (rd > 0)
                        r = 1;
                    else
                        r = 0;
                }
                // Equal cleaned strings are split by raw length, so 0011 ranks below 0 011. Two
                // different raw strings never compare as 0.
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
                    int size = s.Length;
                    // The width is the digit count before the step, and the sum is padded with
                    // zeros or cut from the left back to it. So 111 plus 1 gives 1000, cut to 000.
                    // 000 minus 1 gives -1, whose 64-digit two's complement form is cut to 111.
                    // More than 64 digits makes Convert.ToInt64 throw.
                    Int64 value = Convert.ToInt64(s, 2);
                    value += ((Int32)step) * nbSteps;
                    s = Convert.ToString(value, 2);
                    if (s.Length < size)
                    {
                        string str = "";
                        for (int i = 0; i < size - s.Length; i++)
                            str += "0";
                        s = str + s;
                    }
                    if (s.Length > size)
                        s = s.Remove(0, s.Length - size);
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
                if (s != "" && s.Substring(0, 1) == " ")
                    s = s.Remove(0, 1);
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
                {
                    for (int i = s.Length - 1; i >= 0; i--)
                    {
                        if (s[i] != '0' && s[i] != '1')
                            s = s.Remove(i, 1);
                    }
                }
                // Only the first 32 digits are kept, before grouping, so a grouped result can
                // reach 39 characters.
                if (s.Length > 32)
                    s = s.Remove(32, s.Length - 32);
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
                if (s == "")
                    s = "0";
                s = s.Trim();
                string format = modifier.Format;
                // A short result takes its leading characters from Format. With Format 0000 0000
                // and 101, the first six characters, 0000 0, go in front to give 0000 0101.
                if (format != null && format.Length > s.Length)
                    s = s.Insert(0, format.Substring(0, format.Length - s.Length));
                r = s;
            }
            return r;

        }
    }
}
