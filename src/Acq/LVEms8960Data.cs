using System;

namespace RaltaLia.Acq
{
	/// <summary>
	/// The record of the 8960: the seven readings of LV8960Controller.ConvertData (operating mode,
	/// voltage or speed, current or torque, thermistor count, start/stop, faults, saturation), then
	/// 1 once a sweep has ended, as floats in the machine's byte order, as LV8960Receiver writes
	/// them into the Ems8960 buffers.
	/// </summary>
	[Serializable]
	internal class LVEms8960Data : LVEmsFloatData
	{
		public LVEms8960Data()
			: base(LVAcqDataType.Ems8960, 8)
		{
		}
	}
}
