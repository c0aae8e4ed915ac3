/*
 * Callback signature that is handed one client Socket and returns nothing.
 */
using System.Net.Sockets;

namespace RaltaLia.Net
{
    internal delegate void ConnectionRequestHandler(Socket client);
}
