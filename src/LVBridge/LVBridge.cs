/*
 * Moves signal parameters between LVEmsSignal objects and LVBridgeSharedMem, one channel per input
 * number, with connect and disconnect passed straight to the accessor. Errors in Read and Write
 * are absorbed: Read then returns a default signal and Write does nothing.
 */
namespace LVBridge
{
    using RaltaLia.Acq;
    using System;

    internal class LVBridge
    {
        private LVBridgeSharedMem SharedMemAcessor;

        public LVBridge()
        {
            this.SharedMemAcessor = new LVBridgeSharedMem();
        }

        public void ConnectSharedMemory()
        {
            this.SharedMemAcessor.ConnectToShareMem();
        }

        public unsafe LVEmsSignal Read(int anInput)
        {
            try
            {
                // Four doubles come back in the order amplitude, frequency, phase, DC; SetData in
                // Write takes DC before phase. The range is fixed at ±800 and the shape at sine.
                double* values = stackalloc double[4];
                this.SharedMemAcessor.GetData(anInput, values);
                LVEmsSignal signal = new LVEmsSignal();
                signal.amplitude = System.Convert.ToDouble(values[0]);
                signal.frequency = System.Convert.ToDouble(values[1]);
                signal.phase = System.Convert.ToDouble(values[2]);
                signal.DC = System.Convert.ToDouble(values[3]);
                signal.waveForm = LVEmsSignal.WaveForm.Sinus;
                signal.min = -800.0;
                signal.max = 800.0;
                return signal;
            }
            catch (Exception)
            {
                return new LVEmsSignal();
            }
        }

        public void Write(LVEmsSignal signal, int anInput)
        {
            try
            {
                this.SharedMemAcessor.SetData(anInput, signal.amplitude, signal.frequency, signal.DC, signal.phase);
            }
            catch (Exception)
            {
            }
        }

        public void Disconnect()
        {
            this.SharedMemAcessor.Disconnect();
        }
    }
}
