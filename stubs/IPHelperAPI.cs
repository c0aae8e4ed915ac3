// Stand-in for Windows' IP helper API (iphlpapi.dll: GetNetworkParams, GetAdaptersInfo), absent
// here: it reads the same information from System.Net.NetworkInformation. As on Windows, the
// adapter list holds IPv4 addresses only, leaves out the loopback, and gives an adapter without
// an address the entry 0.0.0.0.
using System.Collections;
using System.Net;
using System.Net.NetworkInformation;
using System.Net.Sockets;

namespace RaltaLia.Net.Info
{
	internal static class IPHelperAPI
	{
		internal struct FIXED_INFO
		{
			public string domainName;
			public ArrayList dnsServers;
		}

		internal struct IP_ADAPTER_INFO
		{
			public string adapterName;
			public string description;
			public byte[] address;
			public bool dhcpEnabled;
			public ArrayList ipAddressList;
			public ArrayList ipMaskList;
			public ArrayList gatewayList;
		}

		/// <returns>0 on success, as the Windows call</returns>
		public static int GetNetworkParams(ref FIXED_INFO fixedInfo)
		{
			string domain = IPGlobalProperties.GetIPGlobalProperties().DomainName;
			fixedInfo.domainName = domain == "(none)" ? "" : domain;
			fixedInfo.dnsServers = new ArrayList();
			foreach (NetworkInterface ni in NetworkInterface.GetAllNetworkInterfaces())
			{
				foreach (IPAddress dns in ni.GetIPProperties().DnsAddresses)
				{
					if (dns.AddressFamily == AddressFamily.InterNetwork && !fixedInfo.dnsServers.Contains(dns))
						fixedInfo.dnsServers.Add(dns);
				}
			}
			return 0;
		}

		/// <returns>0 on success, as the Windows call</returns>
		public static int GetAdaptersInfo(ref ArrayList adapters)
		{
			foreach (NetworkInterface ni in NetworkInterface.GetAllNetworkInterfaces())
			{
				if (ni.NetworkInterfaceType == NetworkInterfaceType.Loopback)
					continue;
				IPInterfaceProperties props = ni.GetIPProperties();
				IP_ADAPTER_INFO info = new IP_ADAPTER_INFO();
				info.adapterName = ni.Id;
				info.description = ni.Description;
				info.address = ni.GetPhysicalAddress().GetAddressBytes();
				info.dhcpEnabled = props.GetIPv4Properties().IsDhcpEnabled;
				info.ipAddressList = new ArrayList();
				info.ipMaskList = new ArrayList();
				info.gatewayList = new ArrayList();
				foreach (UnicastIPAddressInformation unicast in props.UnicastAddresses)
				{
					if (unicast.Address.AddressFamily == AddressFamily.InterNetwork)
					{
						info.ipAddressList.Add(unicast.Address);
						info.ipMaskList.Add(unicast.IPv4Mask);
					}
				}
				if (info.ipAddressList.Count == 0)
				{
					info.ipAddressList.Add(IPAddress.Any);
					info.ipMaskList.Add(IPAddress.Any);
				}
				foreach (GatewayIPAddressInformation gateway in props.GatewayAddresses)
				{
					if (gateway.Address.AddressFamily == AddressFamily.InterNetwork)
						info.gatewayList.Add(gateway.Address);
				}
				adapters.Add(info);
			}
			return 0;
		}
	}
}
