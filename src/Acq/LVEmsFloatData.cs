using System;
using System.Runtime.InteropServices;

namespace RaltaLia.Acq
{
	/// <summary>
	/// A record of a fixed count of floats in the machine's byte order, as the EMS receivers write
	/// them into their buffers.
	/// </summary>
	[Serializable]
	internal abstract class LVEmsFloatData : LVAcqData
	{
		protected LVEmsFloatData(LVAcqDataType dataType, int count)
			: base(dataType, count * sizeof(float))
		{
		}

		/// <summary>
		/// Value index of the record.
		/// </summary>
		[ComVisible(true)]
		public float this[int index]
		{
			[ComVisible(true)]
			get { return BitConverter.ToSingle(mData, index * sizeof(float)); }
		}

		/// <summary>
		/// A record of the same type holding a copy of the bytes.
		/// </summary>
		[ComVisible(true)]
		public override object Clone()
		{
			LVEmsFloatData copy = (LVEmsFloatData)MemberwiseClone();
			copy.mData = (byte[])mData.Clone();
			return copy;
		}
	}
}
