namespace RaltaLia.GarmeTec.Acq
{
    /// <summary>
    /// Byte helpers for the module packets.
    /// </summary>
    internal class Utils
    {
        /// <summary>
        /// Writes the whole part of value as a big-endian 16-bit word, negative values in two's
        /// complement: 1000 gives 3 and 232, -1 gives 255 and 255.
        /// </summary>
        public static void ConvertFloatInTwoBytes(float value, ref byte high, ref byte low)
        {
            int word = (int)value;
            high = (byte)((word >> 8) & 0xff);
            low = (byte)(word & 0xff);
        }
    }
}
