using System;

namespace RaltaLia.Acq
{
	/// <summary>
	/// The record of the phasors: RMS, phase and frequency of each of the eight inputs (24 floats
	/// in the machine's byte order, input i at values 3i, 3i + 1 and 3i + 2), as
	/// LVAcqEmsDaiDataReceiver writes them into the EmsPhasor buffers.
	/// </summary>
	[Serializable]
	internal class LVEmsPhasorData : LVEmsFloatData
	{
		public LVEmsPhasorData()
			: base(LVAcqDataType.EmsPhasor, 8 * 3)
		{
		}
	}
}
