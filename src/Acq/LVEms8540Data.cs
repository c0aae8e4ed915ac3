using System;
using System.Runtime.InteropServices;

namespace RaltaLia.Acq
{
	/// <summary>
	/// The record of the 8540 prime mover: two floats in the machine's byte order (8 bytes), as
	/// LV8540Receiver writes them into the Ems8540 buffers.
	/// </summary>
	[Serializable]
	internal class LVEms8540Data : LVAcqData
	{
		public LVEms8540Data()
			: base(LVAcqDataType.Ems8540, 2 * sizeof(float))
		{
		}

		/// <summary>
		/// Value 0 or 1 of the record.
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
			LVEms8540Data copy = new LVEms8540Data();
			copy.Assign(mData);
			return copy;
		}
	}
}
