/*
 * Contract for a source that hands back arrays of acquired data and stops.
 */
namespace RaltaLia.Acq 
{ 
    internal interface IAcqDataProvider
    {
        LVAcqData[] GetData();

        void Stop();
    }
}
