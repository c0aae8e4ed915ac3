/*
 * Contract for attaching and detaching probes, each identified by probe, instrument, module and
 * test point ids.
 */
namespace RaltaLia.Acq
{
    internal interface IProbeController 
    {
        void SetProbe(int idProbe,
                      int idInstrument,
                      int idModule,
                      int idTestPoint);

        void RemoveProbe(int idProbe,
                         int idInstrument,
                         int idModule,
                         int idTestPoint);

        void RemoveAllProbes();

        /// <summary>
        /// Overload that clears the probes of one instrument id only.
        /// </summary>
        void RemoveAllProbes(int idInstrument);
    }
}
