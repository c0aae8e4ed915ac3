/*
 * Declares the callback signature for connect events that carry ConnectEventArgs.
 */
namespace RaltaLia.Acq
{ 
    internal delegate void ConnectEventHandler(object sender, ConnectEventArgs args);
}
