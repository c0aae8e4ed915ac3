using System;
using System.Net;
using System.Net.Sockets;
using System.Threading;

namespace RaltaLia.Net
{
	/// <summary>
	/// Summary description for LVTcpClient.
	/// </summary>
	internal class LVTcpClient : LVTcpBase
	{
		/// <summary>
		/// TcpClient constructor.
		/// </summary>
		/// <param name="bufferSize">Max data size received at once</param>
		/// <param name="rh">Receive handler</param>
		/// <param name="eh">Error handler</param>
		public LVTcpClient(uint bufferSize,
			ReceiveHandler rh,
			ErrorHandler eh)
		{
			mRcvHdlrReady = true;

			mReceiveBuffer = new byte[2][]
				{
					new byte[bufferSize],
					new byte[bufferSize]
				};

			mArgs = new LVTcpClientArgs[2]
				{
					new LVTcpClientArgs(mReceiveBuffer[0]),
					new LVTcpClientArgs(mReceiveBuffer[1])
				};

			mReceiveHandler = rh;
			mErrorHandler = eh;
		}


		/// <summary>
		/// WARNING : CALLED IN SEPARATE THREAD
		/// </summary>
		/// <param name="ar">Async. call infos</param>
		protected override void OnReceiveData(IAsyncResult ar)
		{
			bool mustNotify = false;

			// On récupère la socket à partir des paramètres de la méthode
			Socket sck = (Socket)ar.AsyncState;
			int bytesReceived = 0;
			
			try
			{
				// Termine l'appel asynchrone
				bytesReceived = sck.EndReceive(ar);

				// On a reçu des données...
				if (bytesReceived > 0)
				{
					// Mis à jour du total de données reçues
					mArgs[mCbu].ByteCount += bytesReceived;

					// A full buffer waits for the handler, so that no receive of zero bytes is posted
					while(mCwOffset + bytesReceived == mReceiveBuffer[mCbu].Length && !mRcvHdlrReady) { Thread.Sleep(1); }

					// Vérifier si le gestionnaire de réception est libre
					lock(this) { if(mRcvHdlrReady) { mustNotify = true; } }

					// Vérifier si on doit notifé le client
					if(mustNotify)
					{
						lock(this) { mRcvHdlrReady = false; }

						// Alterner les buffers
						mReceiveHandler.BeginInvoke(
							this,
							mArgs[SwapBuffers()],
							new AsyncCallback(OnEndHandleReceive),
							mReceiveHandler);

						// Réinitialiser le bytecount
						bytesReceived = 0;	
					}

					// Rappeler la méthode de réception
					ReceiveCallback(sck,bytesReceived);
				}
				// La socket est fermée...
				else
				{
					mErrorHandler(
						this,
						new Exception("Socket shutdown, connection must be reset."));

					mSocket.Close();

					if(mDisconnectedEvent != null)
						mDisconnectedEvent(this,null);
				}
			}
			catch (Exception e)
			{
				// Socket validity could be changed, so we place it in the user code path
				mSocket.Close();
			
				// Notify the Error Handler
				mErrorHandler(this,e);

				// Socket state change raise the Disconnected event
				if(mDisconnectedEvent != null)
					mDisconnectedEvent(this,null);
			}
		}


		#region Public Methods et Properties

		/// <summary>
		/// Establish connection to the server.
		/// </summary>
		/// <param name="hostIp">Server IP</param>
		/// <param name="port">Server port</param>
		[System.Runtime.InteropServices.ComVisible(true)]public void Connect(string hostIp, int port)
		{
			try
			{
				// Création de la socket
				mSocket = new Socket( AddressFamily.InterNetwork, SocketType.Stream, ProtocolType.Tcp );
				mSocket.SetSocketOption( SocketOptionLevel.Socket, SocketOptionName.ReceiveTimeout, 30000 );

				// On crée un "IPEndPoint" avec l'adresse et le port du serveur.
				IPEndPoint ep = new IPEndPoint(IPAddress.Parse(hostIp), port);
				mEndPoint = ep;

				// On change le mode de la socket à non-bloquante directement après la création de celle-ci.
				mSocket.Blocking = false;

				// On crée le callback qui sera appelé à la fin de la méthode asynchrone BeginConnect.
				AsyncCallback cb = new AsyncCallback(OnConnect);

				// Demande de connection asynchrone à la cible.
				mSocket.BeginConnect(ep,cb,mSocket);
			}
			catch(SocketException e)
			{
				mErrorHandler(this,e);
			}
		}

		/// <summary>
		/// Disconnecting the client from the server.
		/// </summary>
		[System.Runtime.InteropServices.ComVisible(true)]public void Disconnect()
		{
			mSocket.Shutdown(SocketShutdown.Both);
		}

		/// <summary>
		/// Sending data to the server without validation.
		/// </summary>
		/// <param name="data">data to be sent</param>
		[System.Runtime.InteropServices.ComVisible(true)]public void Send(byte[] data)
		{
			try
			{
				mSocket.BeginSend(data,0,data.Length,SocketFlags.None,null,null);
			}
			catch(Exception e)
			{
				mErrorHandler(this,e);
			}
		}

		/// <summary>
		/// Sending data to the server with a specified length.
		/// </summary>
		/// <param name="data">data to be sent</param>
		/// <param name="length">data to be sent</param>
		[System.Runtime.InteropServices.ComVisible(true)]public void Send(byte[] data, int length)
		{
			try
			{
				mSocket.BeginSend(data,0,length,SocketFlags.None,null,null);
			}
			catch(Exception e)
			{
				mErrorHandler(this,e);
			}
		}

		/// <summary>
		/// Event raised when the client is connected to the server.
		/// </summary>
		public event EventHandler Connected
		{
			[System.Runtime.InteropServices.ComVisible(true)]add
			{
				EventHandler handler;
				EventHandler existingHandler = mConnectedEvent;
				do
				{
					handler = existingHandler;
					EventHandler newHandler = (EventHandler)Delegate.Combine(handler,value);
					existingHandler = Interlocked.CompareExchange(ref mConnectedEvent,newHandler,handler);
				}
				while(existingHandler != handler);
			}
			[System.Runtime.InteropServices.ComVisible(true)]remove
			{
				EventHandler handler;
				EventHandler existingHandler = mConnectedEvent;
				do
				{
					handler = existingHandler;
					EventHandler newHandler = (EventHandler)Delegate.Remove(handler,value);
					existingHandler = Interlocked.CompareExchange(ref mConnectedEvent,newHandler,handler);
				}
				while(existingHandler != handler);
			}
		}

		/// <summary>
		/// Event raised when the client is disconnected from the server.
		/// </summary>
		public event EventHandler Disconnected
		{
			[System.Runtime.InteropServices.ComVisible(true)]add
			{
				EventHandler handler;
				EventHandler existingHandler = mDisconnectedEvent;
				do
				{
					handler = existingHandler;
					EventHandler newHandler = (EventHandler)Delegate.Combine(handler,value);
					existingHandler = Interlocked.CompareExchange(ref mDisconnectedEvent,newHandler,handler);
				}
				while(existingHandler != handler);
			}
			[System.Runtime.InteropServices.ComVisible(true)]remove
			{
				EventHandler handler;
				EventHandler existingHandler = mDisconnectedEvent;
				do
				{
					handler = existingHandler;
					EventHandler newHandler = (EventHandler)Delegate.Remove(handler,value);
					existingHandler = Interlocked.CompareExchange(ref mDisconnectedEvent,newHandler,handler);
				}
				while(existingHandler != handler);
			}
		}

		/// <summary>
		/// Socket local infos.
		/// </summary>
		[System.Runtime.InteropServices.ComVisible(true)]public EndPoint LocalEndPoint { [System.Runtime.InteropServices.ComVisible(true)]get { return mSocket.LocalEndPoint; }}

		/// <summary>
		/// Socket remote infos.
		/// </summary>
		[System.Runtime.InteropServices.ComVisible(true)]public EndPoint RemoteEndPoint { [System.Runtime.InteropServices.ComVisible(true)]get { return mSocket.RemoteEndPoint; } }

		#endregion

		#region Private Methods & properties


		private void OnConnect(IAsyncResult ar)
		{
			// Extraire la socket des paramètres du callback
			Socket sck = (Socket)ar.AsyncState;

			try
			{
				// Termine l'appel asynchrone; a failed connection throws here and is reported
				sck.EndConnect(ar);

				// Évènement de connection réussie
				if(mConnectedEvent != null)
					mConnectedEvent(this,null); // Send an empty EventArgs...

				// Prépare la première réception
				ReceiveCallback(sck,0);
			}
			catch(Exception e)
			{
				mErrorHandler(this,e);
			}
		}


		/// <summary>
		/// WARNING : CALLED IN SEPARATE THREAD
		/// </summary>
		/// <param name="ar"></param>
		private void OnEndHandleReceive(IAsyncResult ar)
		{
			lock(this)
			{ 
				mRcvHdlrReady = true;
			}
		}


		private void ReceiveCallback(Socket socket,int byteCount)
		{
			try
			{
				mCwOffset += byteCount;

				// Créer le callback asynchrone
				AsyncCallback callback = new AsyncCallback(OnReceiveData);
		
				// Appliquer à la socket de courante
				socket.BeginReceive(
					mReceiveBuffer[mCbu],
					mCwOffset,
					mReceiveBuffer[mCbu].Length - mCwOffset,
					SocketFlags.None,
					callback,socket);
			}
			catch(Exception e)
			{
				mErrorHandler(this,e);
			}
		}


		private int SwapBuffers()
		{
			// Sauvegarder l'index du buffer de réception actuel
			int csaved = mCbu;
			
			// Inverser l'état du buffer de réception
			mCbu = Convert.ToInt32(!Convert.ToBoolean(mCbu));

			// Mettre le bytecount du nouveau buffer de réception à 0
			mArgs[mCbu].ByteCount = 0;

			// Réinitialiser l'offset de Casting
			mCwOffset = 0;

			return csaved;
		}

		#endregion

		#region Attributes

		private System.EventHandler mConnectedEvent;
		private System.EventHandler mDisconnectedEvent;

		private EndPoint mEndPoint;

		private byte[][] mReceiveBuffer;
		private bool mRcvHdlrReady;

		private LVTcpClientArgs[] mArgs;

		// Index du buffer courant et précédent
		private int mCbu;
		
		// Current Write Offset
		private int mCwOffset;

		#endregion
	}
}
