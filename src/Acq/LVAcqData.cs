/*
 * Base for acquisition samples: a byte buffer whose size is fixed in the constructor, plus a data
 * type tag. Subclasses supply Clone, and Assign fills the buffer from raw bytes.
 */
using System;
using System.Runtime.InteropServices;

namespace RaltaLia.Acq
{
	[Serializable]
	internal abstract class LVAcqData
		: IRawByteAssignable, System.ICloneable
	{
		#region Data Members

		protected byte[] mData;
		protected LVAcqDataType mDataType;

		#endregion

		#region Constructors

		public LVAcqData(LVAcqDataType dataType, int size)
		{
			mData = new byte[size];
			mDataType = dataType;
		}

		#endregion

		#region Properties

		[ComVisible(true)]
		public LVAcqDataType DataType
		{
			[ComVisible(true)]
			get { return mDataType; }
		}

		#endregion

		#region Methods

		[ComVisible(true)]
		public void Assign(byte[] rawData)
		{
			// Input longer than the buffer is ignored entirely; shorter input overwrites only the
			// leading bytes, e.g. 4 bytes into an 8-byte buffer leave bytes 4 to 7 as they were.
			if (rawData.Length > mData.Length)
			{
				return;
			}
			rawData.CopyTo(mData, 0);
		}

		[ComVisible(true)]
		public void Assign(byte[] rawData, int sourceIndex, int length)
		{
			if (length > mData.Length)
			{
				return;
			}
			Array.Copy(rawData, sourceIndex, mData, 0, length);
		}

		[ComVisible(true)]
		public abstract object Clone();

		#endregion
	}
}
