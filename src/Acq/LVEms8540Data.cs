using System;

namespace RaltaLia.Acq
{
	/// <summary>
	/// The record of the 8540 prime mover: two floats in the machine's byte order (8 bytes), as
	/// LV8540Receiver writes them into the Ems8540 buffers.
	/// </summary>
	[Serializable]
	internal class LVEms8540Data : LVEmsFloatData
	{
		public LVEms8540Data()
			: base(LVAcqDataType.Ems8540, 2)
		{
		}
	}
}
