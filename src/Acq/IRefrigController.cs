/*
 * Contract for a multi-channel acquisition controller: connection, start, stop and restart, and
 * channel setup through arrays of channels, input types, offsets and scales, plus a float rate.
 */
namespace RaltaLia.Acq
{
    internal interface IRefrigController : IController
    {
        void Connect();

        void Disconnect();

        void StartAcquisition();

        void StopAcquisition();

        void RestartAcquisition();

        int GetNumberOfChannel();

        void SetMeasurementDuration(int aDuration);

        void SetChans(int[] aChans);

        void SetChansHL(int[] aChanHL);

        void SetInputType(int[] aType);

        void SetOffsets(float[] aOffsets);

        void SetScales(float[] aScales);

        void SetRate(float aRate);

        float GetRate();

        /// <summary>
        /// Read-only state flag, alongside the Connect and Disconnect methods.
        /// </summary>
        bool Connected { get; }

        void SetParameterInfoProvider(IHardwareParameterInfoProvider infoProvider);
    }
}
