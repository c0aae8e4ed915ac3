using System;
using System.Collections;
using System.Runtime.InteropServices;

namespace RaltaLia.Collections
{
	/// <summary>
	/// Provides read/write to a fixed size array where r/w pointers wraps around. A buffer handed
	/// to a driver in another domain stays here: the driver writes through a proxy.
	/// </summary>
	internal class LVRingBuffer : MarshalByRefObject
	{
		#region Data Members

		protected int mSize;
		protected int mAllocatedSize;

		//INTERNAL POINTERS
		protected int mReadPtr;
		protected int mWritePtr;
		protected object mSizeLock = new object();
		protected object mReadPtrLock = new object();
		protected object mWritePtrLock = new object();

		//lock; must modify code below if changing array implementation
		protected ArrayList mDataList;
		protected Type mType;

		#endregion

		#region Constructors

		/// <summary>
		/// Pre-fills aSize instances of aType, which must have a public parameterless constructor.
		/// aSize must be at least 1, because ComputeNextValue never wraps for a size of 0.
		/// </summary>
		public LVRingBuffer(Type aType, int aSize)
		{
			mReadPtr = 0;
			mWritePtr = 0;
			mAllocatedSize = aSize;
			mType = aType;

			//A new size must be set to create underlying array
			Resize(mAllocatedSize);

			mSize = 0;
		}

		#endregion

		#region Properties
		/// <summary>
		/// Number of elements currently held in the buffer
		/// </summary>
		[ComVisible(true)]
		public int Size
		{
			[ComVisible(true)]
			get
			{
				lock (mSizeLock)
				{
					return mSize;
				}
			}
		}

		#endregion
		#region Methods

		/// <summary>
		/// No lease: the driver holding the buffer reaches it as long as it is registered.
		/// </summary>
		public override object InitializeLifetimeService()
		{
			return null;
		}

		/// <returns> Boolean <c>true</c> if the buffer holds no element </returns>
		[ComVisible(true)]
		public bool IsEmpty()
		{
			return (Size == 0);
		}

		/// <returns> Boolean <c>true</c> if no more availabe write slot (no space left) </returns>
		[ComVisible(true)]
		public bool IsFull()
		{
			lock (mSizeLock)
			{
				return (Size == mAllocatedSize);
			}
		}


		/// <returns> Next value read. Caller must null check if buffer is empty </returns> 
		[ComVisible(true)]
		public virtual object Read()
		{
			lock (mDataList)
			{
				object Value = null;
				if (!this.IsEmpty())
				{
					Value = mDataList[mReadPtr];
					lock (mReadPtrLock)
					{
						mReadPtr = ComputeNextValue(mReadPtr);
					}
					lock (mSizeLock)
					{
						mSize--;
					}
				}
				return Value;
			}
		}

		/// <remarks> This method will slide the read point by 1 if the buffer was full </remarks>
		[ComVisible(true)]
		public virtual void Write(object Data)
		{
			// When the buffer is full, the oldest element is dropped by advancing the read
			// pointer. For example, writing a 4th item into a full buffer of size 3 discards item
			// 1 and keeps the size at 3.
			lock (mDataList)
			{
				lock (mSizeLock)
				{
					if (mSize == mAllocatedSize)
					{
						lock (mReadPtrLock)
						{
							mReadPtr = ComputeNextValue(mReadPtr);
						}
						mSize--;
					}
				}

				lock (mWritePtrLock)
				{
					mDataList[mWritePtr] = Data;
					mWritePtr = ComputeNextValue(mWritePtr);
				}
				lock (mSizeLock)
				{
					if (mSize < mAllocatedSize)
						mSize++;
				}
			}
		}

		/// <returns> Old param value + 1 Or 0 If value reached the max size </returns>
		protected int ComputeNextValue(int Value)
		{
			Value++;
			// Indices wrap from mAllocatedSize-1 back to 0. For example, with a size of 3 the
			// sequence is 0, 1, 2, 0.
			if (Value == mAllocatedSize)
				Value = 0;

			return Value;
		}

		/// <param name="newSize"> Size of underlying array </param>
		private void Resize(int newSize)
		{
			if (mDataList == null)
				mDataList = new ArrayList(newSize);
			lock (mDataList)
			{
				mDataList.Clear();
				for (int i = 0; i < newSize; i++)
				{
					// Each slot gets a fresh instance rather than null until its first write.
					object tmp = mType.Assembly.CreateInstance(
						mType.FullName, false, System.Reflection.BindingFlags.CreateInstance,
						null, null, null, null);
					mDataList.Add(tmp);
				}
			}
		}
		#endregion
	}

}
