/*
 * Callback type that creates and returns an acquisition data provider.
 */
namespace RaltaLia.Acq  
{
    internal delegate IAcqDataProvider InitializeAcq();
}
