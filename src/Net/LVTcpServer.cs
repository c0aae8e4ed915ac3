using System;
using System.Collections;
using System.Net;
using System.Net.Sockets;

namespace RaltaLia.Net
{
	/// <summary>
	/// Summary description for LVTcpServer.
	/// </summary>
	internal class LVTcpServer : LVTcpBase
	{
		#region Internal class

		internal sealed class Client
		{
			/// <summary>
			/// Constructor for client.
			/// </summary>
			/// <param name="socket"></param>
			public Client(Socket socket)
			{
				mReceiveBuffer = new byte[1024];
				mSocket = socket;
			}

			/// <summary>
			/// Socket
			/// </summary>
			[System.Runtime.InteropServices.ComVisible(true)]public Socket Socket { [System.Runtime.InteropServices.ComVisible(true)]get { return mSocket; } }
			
			[System.Runtime.InteropServices.ComVisible(true)]public void ReceiveCallback(LVTcpServer server)
			{
				// Appeler le callback de réception du serveur
				AsyncCallback callback = new AsyncCallback(server.OnReceiveData);
				
				mSocket.BeginReceive(
					mReceiveBuffer,0,mReceiveBuffer.Length,
					SocketFlags.None,callback,this);
			}

			/// <summary>
			/// Get the received data in byte[]
			/// from the specified Client.
			/// </summary>
			/// <param name="ar"></param>
			/// <returns></returns>
			[System.Runtime.InteropServices.ComVisible(true)]public byte[] GetReceivedData(IAsyncResult ar)
			{
				int recv = 0;
				recv = mSocket.EndReceive(ar);
				byte[] data = new byte[recv];
				Array.Copy(mReceiveBuffer,data,recv);

				return data;
			}

			private byte[] mReceiveBuffer;
			private Socket mSocket;

		}

		#endregion

		#region Constructors

		public LVTcpServer(
			int maxClients,
			ReceiveHandler rh,
			ConnectionRequestHandler crh,
			ErrorHandler eh)
		{
			mMaxClients = maxClients;
						
			mReceiveHandler = rh;
			mConnectionRequestHandler = crh;
			mErrorHandler = eh;

			// Clients join and leave on the socket threads, so the list is synchronized and walked
			// through copies.
			mClients = ArrayList.Synchronized(new ArrayList(maxClients));
		}

		#endregion

		#region TcpBase Implementations

		protected override void OnReceiveData(IAsyncResult ar)
		{
			// Retrieve the client
			Client client = (Client)ar.AsyncState;

			byte[] data;
			// A reset, or Stop shutting the socket down, ends the receive with an error: the
			// connection is gone as when nothing is received
			try { data = client.GetReceivedData(ar); }
			catch(SocketException) { data = new byte[0]; }
			if(data.Length > 0)
			{
				mReceiveHandler(this,new LVTcpClientArgs(data) { ByteCount = data.Length });
			}
			// Socket is closed, connection is invalid
			else
			{
				client.Socket.Close();
				mClients.Remove(client);
				return;
			}

			client.ReceiveCallback(this);
		}		

		#endregion

		#region Public Server Interface

		/// <summary>
		/// Start listening for new connections on specific host & port.
		/// </summary>
		/// <param name="hostIp"></param>
		/// <param name="port"></param>
		[System.Runtime.InteropServices.ComVisible(true)]public void Start(string hostIp, int port)
		{
			mSocket = new Socket(AddressFamily.InterNetwork,SocketType.Stream,ProtocolType.Tcp);

			IPEndPoint ipe = new IPEndPoint(IPAddress.Parse(hostIp),port);
			mSocket.Bind(ipe);

			mSocket.Listen(mMaxClients);

			mSocket.BeginAccept(
				new AsyncCallback(OnConnectRequest),mSocket);

			mbIsRunning = true;
		}

		/// <summary>
		/// Stop server.
		/// </summary>
		[System.Runtime.InteropServices.ComVisible(true)]public void Stop()
		{
			// Shutdown children sockets
			// A copy: each shutdown ends a receive, which removes its client from mClients
			foreach(LVTcpServer.Client client in mClients.ToArray())
			{
				client.Socket.Shutdown(SocketShutdown.Both);
			}

			// Shutdown server socket
		    mSocket.Close();

			mbIsRunning = false;
		}

		/// <summary>
		/// Send
		/// </summary>
		/// <param name="clients"></param>
		/// <param name="message"></param>
		[System.Runtime.InteropServices.ComVisible(true)]public void Send(IPEndPoint[] clients,byte[] message)
		{
			foreach(IPEndPoint ep in clients)
			{
				foreach(LVTcpServer.Client clt in mClients.ToArray())
				{
					if(clt.Socket.RemoteEndPoint.Equals(ep))
					{
						clt.Socket.BeginSendTo(message,0,message.Length,
						   SocketFlags.None,ep,new AsyncCallback(OnEndSend),clt.Socket);
					}
				}
			}
		}
		
		/// <summary>
		/// Get the clients currently connected.
		/// </summary>
		[System.Runtime.InteropServices.ComVisible(true)]public IPEndPoint[] Clients
		{
			[System.Runtime.InteropServices.ComVisible(true)]get
			{
				object[] clients = mClients.ToArray();
				IPEndPoint[] eps = new IPEndPoint[clients.Length];

				for(int i = 0; i < clients.Length; i++)
				{
					eps[i] = (IPEndPoint)((LVTcpServer.Client)(clients[i])).Socket.RemoteEndPoint;
				}

				return eps;
			}
		}

		/// <summary>
		/// Get the number of client currently connected on this server.
		/// </summary>
		[System.Runtime.InteropServices.ComVisible(true)]public int ClientCount { [System.Runtime.InteropServices.ComVisible(true)]get { return mClients.Count; } }

		/// <summary>
		/// Server listening state.
		/// </summary>
		[System.Runtime.InteropServices.ComVisible(true)]public bool IsRunning { [System.Runtime.InteropServices.ComVisible(true)]get { return mbIsRunning; } }

		#endregion

		#region Private Methods

		/// <summary>
		/// Create a new client for each connection requests.
		/// </summary>
		/// <param name="clientSocket"></param>
		private void NewConnection(Socket clientSocket)
		{
			LVTcpServer.Client client = new LVTcpServer.Client(clientSocket);
			
			if(mClients.Count < mMaxClients)
			{
				mClients.Add(client);
				client.ReceiveCallback(this);
				mConnectionRequestHandler(client.Socket);
			}
			else
			{
				// The refused connection is closed, so that it does not stay open
				clientSocket.Close();
				mErrorHandler(this,new Exception("Maximum clients count exceeded!"));
			}
		}

		/// <summary>
		/// Handle incoming connection requests and create a client
		/// for each connection accepted.
		/// </summary>
		/// <param name="ar"></param>
		private void OnConnectRequest(IAsyncResult ar)
		{
			Socket sListen = (Socket)ar.AsyncState;
			Socket clientSocket;
			try { clientSocket = sListen.EndAccept(ar); }
			// Stop closed the listening socket, which ends the pending accept
			catch(ObjectDisposedException) { return; }
			NewConnection(clientSocket);
			sListen.BeginAccept(new AsyncCallback(OnConnectRequest),sListen);
		}

		private void OnEndSend(IAsyncResult ar)
		{
			Socket c = (Socket)ar.AsyncState;
			// A client that is gone ends the send with an error, reported as the other errors are
			try { c.EndSend(ar); }
			catch(Exception e) { mErrorHandler(this,e); }
		}

		#endregion

		#region Protected Attributes

		protected ConnectionRequestHandler mConnectionRequestHandler;

		#endregion

		#region Private Attributes

		private ArrayList mClients;

		private int mMaxClients;
		private bool mbIsRunning;

		#endregion
	}
}
