using System;
using System.Net.Sockets;

namespace RaltaLia.Net
{
	/**
  * Data handler
  * Manage the "receive" notification 
  * @param tcpObject sender TCP Object 
  * @param e receipt data: IPEndPoint and ByteArray
  */
    internal delegate void ReceiveHandler(LVTcpBase tcpObject, LVTcpClientArgs e);
}
