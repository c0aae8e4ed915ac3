/*
 * Three connection states, Disconnected, Connected and Lost, numbered zero to two.
 */
namespace RaltaLia.Acq
{
	internal enum ConnectState
	{
		Disconnected,
		Connected,
		Lost
	}
}
