/*
 * Contract for a client whose worker thread can be suspended and resumed.
 */
namespace RaltaLia.Acq 
{ 
    internal interface IAcqClient
    {
        void SuspendThread();

        void ResumeThread();
    }
}
