using System;
using System.Runtime.InteropServices;

namespace RaltaLia.Acq
{
	/// <summary>
	/// The record of the phasors: RMS, phase and frequency of each of the eight inputs (24 floats
	/// in the machine's byte order), as LVAcqEmsDaiDataReceiver writes them into the EmsPhasor
	/// buffers.
	/// </summary>
	[Serializable]
	internal class LVEmsPhasorData : LVAcqData
	{
		public LVEmsPhasorData()
			: base(LVAcqDataType.EmsPhasor, 8 * 3 * sizeof(float))
		{
		}

		/// <summary>
		/// Value index of the record: input i has its RMS at 3i, phase at 3i + 1 and frequency at
		/// 3i + 2.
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
			LVEmsPhasorData copy = new LVEmsPhasorData();
			copy.Assign(mData);
			return copy;
		}
	}
}
