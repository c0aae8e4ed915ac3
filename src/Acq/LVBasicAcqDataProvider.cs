using System;
using System.Collections;

namespace RaltaLia.Acq
{
    /// <summary>
    /// Hands out the packets gathered in its data buffer. A derived class creates mDataBuffer and
    /// has it filled (for example by registering it with a router or a receiver).
    /// </summary>
    internal abstract class LVBasicAcqDataProvider : IAcqDataProvider, IDisposable
    {
        protected LVAcqDataBuffer mDataBuffer;

        /// <summary>
        /// Lire les données dans le tampon, sans limite de temps
        /// </summary>
        public LVAcqData[] GetData()
        {
            return GetData(-1);
        }

        /// <summary>
        /// Lire les données dans le tampon...
        /// </summary>
        /// <param name="timeOut">Temps avant l'expiration en ms, -1 pour attendre sans limite</param>
        /// <returns>Copies of the packets read; empty when the acquisition was stopped</returns>
        public virtual LVAcqData[] GetData(int timeOut)
        {
            // The buffer reuses its packet objects for later writes, so copies are handed out.
            ArrayList packets = mDataBuffer.ReadAll(timeOut);
            LVAcqData[] data = new LVAcqData[packets.Count];
            for (int i = 0; i < data.Length; i++)
            {
                data[i] = (LVAcqData)((LVAcqData)packets[i]).Clone();
            }
            return data;
        }

        /// <summary>
        /// Wakes a reader blocked in GetData and stops the reception into the buffer.
        /// </summary>
        public void Stop()
        {
            if (mDataBuffer != null)
            {
                mDataBuffer.Stop();
            }
        }

        public virtual void Dispose()
        {
            Stop();
        }
    }
}
