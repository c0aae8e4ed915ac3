using System;

namespace RaltaLia.Net
{
	/// <summary>
	/// BytesReceivedEventArgs wraps up all the information about the data
	/// that is available from the receive callback.
	/// </summary>
	internal class LVTcpClientArgs : EventArgs
	{
		/// <summary>
		/// LVTcpClientArgs constructor with a ClientDataBuffer.
		/// </summary>
		/// <param name="dataBuffer">Referenced data buffer</param>
		public LVTcpClientArgs(byte[] dataBuffer)
		{
			// The array is held by reference. LVTcpClient refills it after the next swap, so its
			// contents stay valid only until the handler returns.
			mClientDataBuffer = dataBuffer;
			mBytesReceivedCount = 0;
		}

		/// <summary>
		/// ClientDataBuffer data buffer.
		/// </summary>
		[System.Runtime.InteropServices.ComVisible(true)]public byte[] DataBuffer { [System.Runtime.InteropServices.ComVisible(true)]get { return mClientDataBuffer; } }
	
		/// <summary>
		/// Total bytes received in the data buffer.
		/// </summary>
		[System.Runtime.InteropServices.ComVisible(true)]public int ByteCount { [System.Runtime.InteropServices.ComVisible(true)]get { return mBytesReceivedCount; } [System.Runtime.InteropServices.ComVisible(true)]set { mBytesReceivedCount = value; } }


		#region Attributes

		private byte[] mClientDataBuffer; 
		/// <summary>
		/// Only the first ByteCount bytes of DataBuffer hold data; the array may be longer.
		/// </summary>
		private int mBytesReceivedCount;

		#endregion
	}
}
