/*
 * Maps a hardware parameter number to its size through one lookup.
 */
namespace RaltaLia.Acq
{
    internal interface IHardwareParameterInfoProvider
    {
        int GetParamSize(int param);
    }
}
