using System;
using System.Collections.Generic;
using System.Configuration;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Management;
using System.Net;
using System.Net.NetworkInformation;
using System.Net.Sockets;
using System.Runtime.InteropServices;
using RdClient;
using RdClient.Networking;

namespace Networking
{
    /// <summary>
    /// Reachability, name and physical address look-ups, and Wake-on-LAN.
    /// </summary>
    internal static class NetworkManager
    {
        /// <summary>
        /// Whether the host answers an echo request within a second; a name that does not
        /// resolve gives false.
        /// </summary>
        internal static bool Ping(string host)
        {
            try
            {
                using (Ping ping = new Ping())
                {
                    return ping.Send(host, 1000).Status == IPStatus.Success;
                }
            }
            catch (Exception ex) when (ex is PingException || ex is SocketException || ex is ArgumentException || ex is InvalidOperationException)
            {
                return false;
            }
        }

        internal static IPAddress[] ResolveIPAddress(string host)
        {
            return Dns.GetHostAddresses(host);
        }

        /// <summary>
        /// The MAC addresses of these IP addresses: from this machine's own interfaces, and from
        /// the neighbour (ARP) table for the others.
        /// </summary>
        internal static MACAddress[] ResolvePhysicalAddressNetwork(IPAddress[] addresses)
        {
            List<MACAddress> result = new List<MACAddress>();

            foreach (NetworkInterface adapter in NetworkInterface.GetAllNetworkInterfaces())
            {
                byte[] bytes = adapter.GetPhysicalAddress().GetAddressBytes();
                if (bytes.Length == 6 && adapter.GetIPProperties().UnicastAddresses.Any(u => addresses.Contains(u.Address)))
                {
                    result.Add(MACAddress.Parse(BitConverter.ToString(bytes)));
                }
            }

            foreach (IPAddress address in addresses.Where(a => a.AddressFamily == AddressFamily.InterNetwork))
            {
                string mac = LookupNeighbour(address);
                if (mac != null && mac != "00:00:00:00:00:00") result.Add(MACAddress.Parse(mac));
            }

            return result.ToArray();
        }

        /// <summary>
        /// The MAC addresses of the host's IP-enabled adapters, asked over WMI.
        /// </summary>
        internal static MACAddress[] ResolvePhysicalAddressWMI(string host, Credential credential)
        {
            return Query(host, @"\root\cimv2", credential, "SELECT MACAddress FROM Win32_NetworkAdapterConfiguration WHERE IPEnabled = TRUE",
                adapter => (string)adapter["MACAddress"]);
        }

        /// <summary>
        /// The current addresses of the host's Ethernet adapters, asked over WMI from NDIS.
        /// </summary>
        internal static MACAddress[] ResolvePhysicalAddressNDIS(string host, Credential credential)
        {
            return Query(host, @"\root\WMI", credential, "SELECT * FROM MSNdis_EthernetCurrentAddress",
                adapter => BitConverter.ToString((byte[])adapter["NdisCurrentAddress"]));
        }

        /// <summary>
        /// Runs the query on the host and parses the address that read gives for each answer
        /// (none where it gives null).
        /// </summary>
        private static MACAddress[] Query(string host, string path, Credential credential, string wql, Func<ManagementObject, string> read)
        {
            List<MACAddress> result = new List<MACAddress>();

            using (ManagementObjectSearcher searcher = new ManagementObjectSearcher(Scope(host, path, credential), new ObjectQuery(wql)))
            {
                foreach (ManagementObject adapter in searcher.Get())
                {
                    string mac = read(adapter);
                    if (mac != null) result.Add(MACAddress.Parse(mac));
                }
            }

            return result.ToArray();
        }

        /// <summary>
        /// Sends the magic packet (six 0xFF bytes, then the address sixteen times) over UDP to the
        /// address and port of the WakeOnLanAddress and WakeOnLanPort settings, by default the
        /// broadcast address and port 9.
        /// </summary>
        internal static void WakeOnLAN(MACAddress macAddress)
        {
            byte[] mac = macAddress.GetAddressBytes();
            byte[] packet = new byte[6 + 16 * mac.Length];

            for (int i = 0; i < 6; i++) packet[i] = 0xFF;
            for (int i = 0; i < 16; i++) Buffer.BlockCopy(mac, 0, packet, 6 + i * mac.Length, mac.Length);

            string address = ConfigurationManager.AppSettings["WakeOnLanAddress"] ?? IPAddress.Broadcast.ToString();
            int port = int.Parse(ConfigurationManager.AppSettings["WakeOnLanPort"] ?? "9", CultureInfo.InvariantCulture);

            using (UdpClient client = new UdpClient())
            {
                client.EnableBroadcast = true;
                client.Send(packet, packet.Length, new IPEndPoint(IPAddress.Parse(address), port));
            }
        }

        private static ManagementScope Scope(string host, string path, Credential credential)
        {
            ConnectionOptions options = new ConnectionOptions();
            if (credential != null)
            {
                options.Username = credential.UserName;
                options.Password = Talnevik.Password.Decrypt(credential.Password);
                if (!string.IsNullOrEmpty(credential.Domain)) options.Authority = "ntlmdomain:" + credential.Domain;
            }
            return new ManagementScope(@"\\" + host + path, options);
        }

        /// <summary>
        /// The neighbour table's MAC address for this IPv4 address, or null: read from
        /// /proc/net/arp where the system has it, else asked with SendARP.
        /// </summary>
        private static string LookupNeighbour(IPAddress address)
        {
            if (File.Exists("/proc/net/arp"))
            {
                foreach (string line in File.ReadAllLines("/proc/net/arp").Skip(1))
                {
                    string[] fields = line.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
                    if (fields.Length > 3 && fields[0] == address.ToString()) return fields[3];
                }
                return null;
            }

            byte[] mac = new byte[6];
            int length = mac.Length;
            return SendARP(BitConverter.ToInt32(address.GetAddressBytes(), 0), 0, mac, ref length) == 0 ? BitConverter.ToString(mac, 0, length) : null;
        }

        [DllImport("iphlpapi.dll", ExactSpelling = true)]
        private static extern int SendARP(int destIP, int srcIP, byte[] macAddr, ref int physicalAddrLen);
    }
}
