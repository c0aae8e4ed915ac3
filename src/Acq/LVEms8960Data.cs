using System;
using System.Runtime.InteropServices;

namespace RaltaLia.Acq
{
	/// <summary>
	/// The record of the 8960: the seven readings of LV8960Controller.ConvertData (operating mode,
	/// voltage or speed, current or torque, thermistor count, start/stop, faults, saturation), then
	/// 1 once a sweep has ended, as floats in the machine's byte order, as LV8960Receiver writes
	/// them into the Ems8960 buffers.
	/// </summary>
	[Serializable]
	internal class LVEms8960Data : LVAcqData
	{
		public LVEms8960Data()
			: base(LVAcqDataType.Ems8960, 8 * sizeof(float))
		{
		}

		/// <summary>
		/// Value 0 to 7 of the record.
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
			LVEms8960Data copy = new LVEms8960Data();
			copy.Assign(mData);
			return copy;
		}
	}
}
