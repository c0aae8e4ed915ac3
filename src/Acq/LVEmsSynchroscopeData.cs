using System;

namespace RaltaLia.Acq
{
	/// <summary>
	/// The record of the synchroscope: the phase of E3 against E4 in degrees, then the voltage
	/// and the frequency differences, E3 less E4 (3 floats in the machine's byte order), as
	/// LVAcqEmsDaiDataReceiver writes them into the EmsSynchroscope buffers.
	/// </summary>
	[Serializable]
	internal class LVEmsSynchroscopeData : LVEmsFloatData
	{
		public LVEmsSynchroscopeData()
			: base(LVAcqDataType.EmsSynchroscope, 3)
		{
		}
	}
}
