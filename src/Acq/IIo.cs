/*
 * Contract for reading and writing untyped hardware data, with a pluggable parameter-size
 * provider.
 */
namespace RaltaLia.Acq
{
    internal interface IIo
    {
        object Read(object data);

        void Write(object param, object data);

        void SetParameterInfoProvider(IHardwareParameterInfoProvider infoProvider);
    }
}
