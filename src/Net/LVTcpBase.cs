using System;
using System.Net;
using System.Net.Sockets;

namespace RaltaLia.Net
{
	/// <summary>
	/// Summary description for LVTcpBase.
	/// </summary>
	internal abstract class LVTcpBase
	{
		/// <summary>
		/// Parses the tcp port number from the URI.
		/// </summary>
		/// <param name="uri"></param>
		/// <returns></returns>
		[System.Runtime.InteropServices.ComVisible(true)]public static int ParseURIPort(string uri) 
		{
			int index1 = uri.LastIndexOf(':');
			int index2 = index1 == -1 ? -1 : uri.IndexOf('/',index1);
			if(index1 != -1 && index2 != -1 && index1 < index2)
			{
				return int.Parse(uri.Substring(index1 + 1,index2 - index1 - 1));
			}
			return -1;
		}

		/// <summary>
		/// Find a valid socket on the local host.
		/// </summary>
		/// <returns></returns>
		[System.Runtime.InteropServices.ComVisible(true)]public static int FindAvailablePort()
		{
			try
			{
				// Port 0 lets the OS pick a free port. The socket is closed on return, so the port
				// is released and can be taken before the caller binds it.
				IPEndPoint localep = new IPEndPoint(IPAddress.Any,0);
				using(Socket portFinder = new Socket(
					AddressFamily.InterNetwork,SocketType.Stream,ProtocolType.Tcp))
				{
					portFinder.Bind(localep);
					IPEndPoint acceptedlocalep = (IPEndPoint)portFinder.LocalEndPoint;
					int pn = acceptedlocalep.Port;
					return pn;
				}
			}
			catch(Exception e)
			{
				throw new Exception("Unable to assign a valid communication port!" + e.ToString());
			}
		}

		#region Abstract/Virtual Methods

		protected abstract void OnReceiveData(IAsyncResult ar);

		#endregion

		#region Attributes
		protected Socket mSocket;

		protected ReceiveHandler mReceiveHandler;
		protected ErrorHandler mErrorHandler;

		#endregion
	}
}
