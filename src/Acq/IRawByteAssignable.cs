/*
 * Contract for filling an object from raw bytes, whole or sliced.
 */
namespace RaltaLia.Acq
{
    internal interface IRawByteAssignable
    {
        void Assign(byte[] rawData);

        void Assign(byte[] rawData, int sourceIndex, int length);
    }
}
