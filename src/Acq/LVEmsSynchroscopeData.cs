using System;
using System.Runtime.InteropServices;

namespace RaltaLia.Acq
{
	/// <summary>
	/// The record of the synchroscope: the phase of E3 against E4 in degrees, then the voltage
	/// and the frequency differences, E3 less E4 (3 floats in the machine's byte order), as
	/// LVAcqEmsDaiDataReceiver writes them into the EmsSynchroscope buffers.
	/// </summary>
	[Serializable]
	internal class LVEmsSynchroscopeData : LVAcqData
	{
		public LVEmsSynchroscopeData()
			: base(LVAcqDataType.EmsSynchroscope, 3 * sizeof(float))
		{
		}

		/// <summary>
		/// Value 0 (phase), 1 (voltage difference) or 2 (frequency difference) of the record.
		/// </summary>
		[ComVisible(true)]
		public float this[int index]
		{
			[ComVisible(true)]
			get { return BitConverter.ToSingle(mData, index * sizeof(float)); }
		}

		[ComVisible(true)]
		public override object Clone()
		{
			LVEmsSynchroscopeData copy = new LVEmsSynchroscopeData();
			copy.Assign(mData);
			return copy;
		}
	}
}
