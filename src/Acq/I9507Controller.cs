/*
 * Declares a controller contract for motor moves, program transfer and start, acquisition start,
 * stop and kill, a reset, and connection.
 */
namespace RaltaLia.Acq
{
    internal interface I9507Controller : IController
    {
        bool MoveMotor(int status);
        void Reset9507();
        bool StartProg(string fileName);
        bool TransferProg(string fileName);
        void StartAcquisition();
        void StopAcquisition();
        void KillAcquisition();
        void Connect();
        void Disconnect();
    }
}
