using System;
using System.Runtime.InteropServices;
using System.Runtime.Remoting.Lifetime;

namespace RaltaLia.Acq
{
	/// <summary>
	/// Classe envoyée par remoting vers le projetLVScanner, afin de 
	/// maintenir la durée de vie des objets de type LVSharedMemStatus
	/// qui communique les paramètres de connexion
	/// </summary>
	internal class LVSponsor : MarshalByRefObject, ISponsor
	{
		/// <summary>
		/// Null gives this sponsor an infinite lease, so it stays alive while it keeps renewing
		/// other leases.
		/// </summary>
		[ComVisible(true)]
		public override object InitializeLifetimeService()
		{
			return null;
		}

		[ComVisible(true)]
		public TimeSpan Renewal(ILease lease)
		{
			// Each renewal extends the sponsored lease by one year.
			return TimeSpan.FromDays(365);
		}
	}
}
