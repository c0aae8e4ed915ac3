using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Management;
using System.Runtime.InteropServices;

namespace RaltaLia.Net.Info
{
    /// <summary>
    /// This class is used to get the properties repportedby the current
    /// TCPIP configuration on the Host PC.
    /// </summary>
    internal class NetworkConfiguration
    {
        /// <summary>
        /// Plain field holder filled by either the WMI or the IP Helper reader; array fields may be
        /// null when the source gave no values.
        /// </summary>
        [ComVisible(true)]
        public class AdapterTCPIPSettings
        {
            [ComVisible(true)]
            public string Description;
            [ComVisible(true)]
            public string Id;
            [ComVisible(true)]
            public string MacAddress;
            [ComVisible(true)]
            public bool DHCP;
            [ComVisible(true)]
            public IPAddress[] Ips;
            [ComVisible(true)]
            public IPAddress[] SubnetMasks;
            [ComVisible(true)]
            public IPAddress[] Gateways;
            [ComVisible(true)]
            public IPAddress[] DNSServers;
            [ComVisible(true)]
            public string DNSDomain;
            [ComVisible(true)]
            public string[] DNSDomainSuffixSearchOrder;
        }

        //default list of adapters
        static ArrayList mSettings;
        // A simple lock manager to sequence refreshes
        static readonly object mThreadLock = new object();

        /// <summary>
        /// This method will return a list of the local NICs without the 127.0.0.1
        /// loop back address that is the default for this machine.
        /// </summary>
        [ComVisible(true)]
        public static ArrayList GetIPAddressList()
        {
            //Local variables
            ArrayList ipList = new ArrayList();
            // Any name-resolution failure is swallowed and yields whatever was collected so far,
            // possibly an empty list.
            try
            {
                IPAddress[] list = Dns.GetHostEntry(Dns.GetHostName()).AddressList;
                for (int i = 0; i < list.Length; i++)
                {
                    if (!IPAddress.IsLoopback(list[i]))
                    {
                        ipList.Add(list[i]);
                    }
                }
            }
            catch (Exception e)
            {
            }

            return ipList;
        }

        /// <summary>
        /// This method will return the name of the host.
        /// </summary>
        [ComVisible(true)]
        public static string GetLocalHostName()
        {
            return System.Net.Dns.GetHostName();
        }

        /// <summary>
        /// This method will return the domain of the host.
        /// </summary>
        [ComVisible(true)]
        public static string GetLocalDomainName()
        {
            IPHelperAPI.FIXED_INFO fixedInfo = new IPHelperAPI.FIXED_INFO();

            //get the local network parameters to find out the domain name
            int ret = IPHelperAPI.GetNetworkParams(ref fixedInfo);
            if (ret != 0)
            {
                // A nonzero return from GetNetworkParams means failure, and an empty string is
                // returned in place of a domain.
                return "";
            }
            return fixedInfo.domainName;
        }

        /// <summary>
        /// This method will return the list of DNS servers an IPAddress[]
        /// </summary>
        [ComVisible(true)]
        public static ArrayList GetDNSServers()
        {
            // Make sure there is sufficient time to sequence the refresh.
            System.Threading.Monitor.Enter(mThreadLock);            
            // The lock is taken here and again inside RefreshTCPIPSettingCache; Monitor is
            // re-entrant on the same thread, so this does not deadlock.
            try
            {
                //attempt to refresh
                if (mSettings == null)
                {
                    // Only the first call fills the cache; later calls reuse it until
                    // RefreshTCPIPSettingCache is called directly.
                    RefreshTCPIPSettingCache();
                }

                //local collections
                ArrayList settings = new ArrayList();

                foreach (AdapterTCPIPSettings setting in mSettings)
                {
                    // Adapters without DNS servers have a null array, so they are skipped; servers
                    // shared by several adapters appear once per adapter.
                    if (setting.DNSServers != null)
                    {
                        foreach (IPAddress ip in setting.DNSServers)
                        {
                            settings.Add(ip);
                        }
                    }
                }
                return settings;
            }
            finally
            {
                // Sequence the refresh.
                System.Threading.Monitor.Exit(mThreadLock);                             
                
            }
        }

        /// <summary>
        /// Method to refresh the global cache
        /// </summary>
        [ComVisible(true)]
        public static void RefreshTCPIPSettingCache()
        {
            // Make sure there is sufficient time to sequence the refresh.
            System.Threading.Monitor.Enter(mThreadLock);
            try
            {
               // The whole list is replaced under the lock, so readers holding the lock never see
               // it half built.
               mSettings = GetTCPIPSettings();               
            }
            finally
            {
                // Sequence the refresh.
                System.Threading.Monitor.Exit(mThreadLock);   
            }
        }

        /// <summary>
        /// This method will return an arraylist of AdapterTCPIPSettings objects.  This could be
        /// the default (if the static cache was not populated) or the cached list populated previously.
        /// </summary>
        [ComVisible(true)]
        public static ArrayList GetTCPIPSettings()
        {
            ArrayList adapterSettings = new ArrayList();
            try
            {
                //First attempt to read the adapter info from WMI
                adapterSettings = GetTCPIPSettings_WMI();
                // WMI is tried first; any exception there falls through to the IP Helper reader.
                return adapterSettings;
            }
            catch (Exception e)
            {
            }
            //If you hit an error in a WMI read, do the low level IPHLP API to read the adapters
            adapterSettings = GetTCPIPSettings_IPHLPAPI();            
            return adapterSettings;
        }

        /// <summary>
        /// This method will return the local IP address that is on the same subnet as the server address.
        /// </summary>
        /// 
        [ComVisible(true)]
        public static string GetLocalIPFromServerAddress(string ipAddress) 
        {
            ArrayList adapters = null;
            System.Net.IPHostEntry hostEntry = null;

            try
            {
                adapters = GetTCPIPSettings();
                hostEntry = System.Net.Dns.GetHostEntry(ipAddress);
                if (hostEntry != null && adapters != null)
                {
                    // The untyped ArrayList is narrowed to a typed list; entries of other types
                    // are dropped by OfType.
                    List<AdapterTCPIPSettings> adaptersList = adapters.ToArray().OfType<AdapterTCPIPSettings>().ToList();
                    IPAddress ip = CheckHostServerSubnet(adaptersList, hostEntry.AddressList);
                    //return the first ipv4 address that matches the subnet of the incoming server ipaddress.                    
                    if (!IPAddress.None.Equals(ip)) return ip.ToString();
                }
            }
            catch(Exception e)
            {

            }            
            // Loopback is returned when lookup or matching threw, when either result was null, or
            // when no adapter is on the server's subnet.
            return "127.0.0.1";
        }

        //compare a list of known IPAddress structures with another list of IPAddress structures
        //returning the first match.
        [ComVisible(true)]
        public static IPAddress CheckHostServerSubnet(List<AdapterTCPIPSettings> adapters, IPAddress[] server)
        {
            byte[] address = new byte[4];
            byte[] serverAddress = new byte[4];
            bool subnetMatch = false;

            foreach (AdapterTCPIPSettings adapter in adapters)
            {
                // An adapter with no addresses has a null Ips and is passed over.
                if (adapter.Ips == null)
                    continue;
                for (int jj = 0; jj < adapter.Ips.Length; jj++)
                {
                    if (adapter.Ips[jj].AddressFamily == System.Net.Sockets.AddressFamily.InterNetwork && adapter.Ips[jj].ToString() != "0.0.0.0")
                    {
                        //testing for IPv4 only ipaddresses
                        byte[] ip = adapter.Ips[jj].GetAddressBytes();
                        // Assumes SubnetMasks is non-null and parallel to Ips, as both readers
                        // fill them.
                        byte[] mask = adapter.SubnetMasks[jj].GetAddressBytes();

                        for (int ii = 0; ii < server.Length; ii++)
                        {
                            //testing for IPv4 only ipaddresses
                            if (server[ii].AddressFamily == System.Net.Sockets.AddressFamily.InterNetwork)
                            {
                                byte[] serverIp = server[ii].GetAddressBytes();

                                //test the address vs the subnet mask against the server ip address
                                for (int kk = 0; kk < ip.Length; kk++)
                                {
                                    address[kk] = (byte)(ip[kk] & mask[kk]);
                                    serverAddress[kk] = (byte)(serverIp[kk] & mask[kk]);
                                    if (address[kk] != serverAddress[kk])
                                    {
                                        subnetMatch = false;
                                        // One differing byte ends the compare; the flag is reset
                                        // per server address because it is rewritten on each byte.
                                        break;
                                    }
                                    else
                                    {
                                        subnetMatch = true;
                                    }
                                }
                                if (subnetMatch)
                                {
                                    // Returns the first adapter address sharing a subnet, in
                                    // adapter order then address order.
                                    return adapter.Ips[jj];
                                }                                                                           
                            }
                        }
                    }

                }
            }
            //never found a match so return none.
            return IPAddress.None;
        }

        // Uses the WMI object to read the adapter settings
        private static ArrayList GetTCPIPSettings_WMI()
        {
            ArrayList adapterSettings = new ArrayList();
            // Only adapters with IP enabled are read; the others are never listed.
            SelectQuery sQuery = new SelectQuery(
                "SELECT * FROM Win32_NetworkAdapterConfiguration" +
             " WHERE IPEnabled = true");

            ManagementObjectSearcher mgmtObjectSearcher =
                 new ManagementObjectSearcher(sQuery);

            ManagementObjectCollection moCollection =
                 mgmtObjectSearcher.Get();

            //loop through each network adapter to find the necessary info
            foreach (ManagementObject adapter in moCollection)
            {
                // Each configuration is tied to its physical adapter through its Index key.
                string assoc = "Win32_NetworkAdapterConfiguration.Index="
                + adapter["Index"].ToString();

                //query each each device
                RelatedObjectQuery rQuery = new RelatedObjectQuery(assoc,
                    "Win32_NetworkAdapter", "Win32_NetworkAdapterSetting",
                    "", "", "", "", false);

                //create a searcher object
                ManagementObjectSearcher rObjectSearcher =
                    new ManagementObjectSearcher(rQuery);

                //get the related adapter info
                ManagementObjectCollection rCollection = rObjectSearcher.Get();

                foreach (ManagementObject device in rCollection)
                {
                    // ** Only use devices that are correctly bound **
                    object errorCode = device["ConfigManagerErrorCode"];
                    if (errorCode != null)
                    {
                        // Only devices whose ConfigManagerErrorCode is zero are kept; a missing
                        // code also excludes the adapter.
                        if (errorCode.ToString() == "0")
                        {
                            //OK so the int list starts out with the results from the TCPIP adapter configuration
                            AdapterTCPIPSettings settings = new AdapterTCPIPSettings();
                            settings.Description = (string)adapter["Description"];
                            settings.Id = (string)adapter["SettingID"];
                            settings.MacAddress = (string)adapter["MACAddress"];
                            // DHCPEnabled is unboxed directly; a null value there would throw and
                            // push the caller to the IP Helper fallback.
                            settings.DHCP = (bool)adapter["DHCPEnabled"];
                            settings.Ips = ConvertStringArrayToIPAddressArray((string[])adapter["IPAddress"]);
                            settings.SubnetMasks = ConvertStringArrayToIPAddressArray((string[])adapter["IPSubnet"]);
                            settings.Gateways = ConvertStringArrayToIPAddressArray((string[])adapter["DefaultIPGateway"]);
                            settings.DNSServers = ConvertStringArrayToIPAddressArray((string[])adapter["DNSServerSearchOrder"]);
                            settings.DNSDomain = (string)adapter["DNSDomain"];
                            settings.DNSDomainSuffixSearchOrder = (string[])adapter["DNSDomainSuffixSearchOrder"];

                            adapterSettings.Add(settings);
                        }//Error Code=0
                    }//Contains Error Code
                }//Device foreach                
            }//Adapter foreach

            return adapterSettings;

        }//GetTCPIPSettings_WMI

        private static ArrayList GetTCPIPSettings_IPHLPAPI()
        {
            ArrayList adapterSettings = new ArrayList();

            // Get local network parameters
            IPHelperAPI.FIXED_INFO fixedInfo = new IPHelperAPI.FIXED_INFO();
            ArrayList adapterInfo = new ArrayList();

            //get the local network parameters to find out the domain name
            int ret = IPHelperAPI.GetNetworkParams(ref fixedInfo);
            if (ret != 0)
            {
                return adapterSettings;
            }

            ret = IPHelperAPI.GetAdaptersInfo(ref adapterInfo);
            if (ret != 0)
            {
                return adapterSettings;
            }

            // Get information on all the local network adapters
            foreach (IPHelperAPI.IP_ADAPTER_INFO adapter in adapterInfo)
            {
                AdapterTCPIPSettings settings = new AdapterTCPIPSettings();
                settings.Description = adapter.description;
                settings.Id = adapter.adapterName;
                settings.DHCP = adapter.dhcpEnabled;
                // IP Helper gives one domain and one DNS list for the host, so every adapter gets
                // the same values.
                settings.DNSDomain = fixedInfo.domainName;
                settings.DNSDomainSuffixSearchOrder = null;
                settings.DNSServers = ConvertIPArrayListToIPAddressArray(fixedInfo.dnsServers);
                settings.Gateways = ConvertIPArrayListToIPAddressArray(adapter.gatewayList);
                settings.Ips = ConvertIPArrayListToIPAddressArray(adapter.ipAddressList);
                settings.MacAddress = ConvertMACAddressBytesToString(adapter.address);
                // One mask per address, in the same order as Ips.
                settings.SubnetMasks = ConvertIPArrayListToIPAddressArray(adapter.ipMaskList);
                adapterSettings.Add(settings);
            }

            return adapterSettings;

        }//GetTCPIPSettings_IPHLPAPI

        //This method just converts the array of IP strings into an array of 
        //IPAddress structures.
        private static IPAddress[] ConvertStringArrayToIPAddressArray(string[] array)
        {
            if (array == null)
            {
                return null;
            }
            IPAddress[] ips = new IPAddress[array.Length];
            for (int ii = 0; ii < ips.Length; ii++)
            {
                if (array[ii] == "")
                {
                    //IPAddress.Parse() throws an exception on empty strings, so use an empty address.
                    ips[ii] = new IPAddress(new byte[4]);
                }
                else
                {
                    ips[ii] = IPAddress.Parse(array[ii]);
                }
            }
            return ips;
        }

        //This method just converts the ArrayList into an array of 
        //IPAddress structures.
        private static IPAddress[] ConvertIPArrayListToIPAddressArray(ArrayList array)
        {
            // An empty list gives null rather than an empty array, like a missing WMI value; a
            // null list would throw.
            if (array.Count == 0)
            {
                return null;
            }
            IPAddress[] ips = new IPAddress[array.Count];
            for (int ii = 0; ii < ips.Length; ii++)
            {
                ips[ii] = (IPAddress)array[ii];
            }
            return ips;
        }

        //This method converts the MAC address bytes into a
        //colon separated hex string
        private static string ConvertMACAddressBytesToString(byte[] ab)
        {
            // Only 6-byte addresses are formatted, e.g. "00:1A:2B:3C:4D:5E"; any other length
            // gives null.
            if (ab.Length != 6)
            {
                return null;
            }

            return string.Format("{0:X2}:{1:X2}:{2:X2}:{3:X2}:{4:X2}:{5:X2}", ab[0], ab[1], ab[2], ab[3], ab[4], ab[5]);
        }
    }
}
