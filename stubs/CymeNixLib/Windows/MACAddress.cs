// Stand-in for CymeNixLib's MACAddress: only the members RdClient calls.
using System;
using System.Net;
using System.Net.NetworkInformation;

namespace CymeNixLib.Windows
{
    /// <summary>
    /// A network adapter's MAC address.
    /// </summary>
    public sealed class MACAddress
    {
        private readonly byte[] bytes;

        private MACAddress(byte[] bytes)
        {
            this.bytes = bytes;
        }

        /// <summary>
        /// The MAC address of the first running adapter with a default gateway; null when none has one.
        /// </summary>
        public static MACAddress FromGatewayNetworkAdapter
        {
            get
            {
                foreach (NetworkInterface adapter in NetworkInterface.GetAllNetworkInterfaces())
                {
                    if (adapter.OperationalStatus != OperationalStatus.Up)
                    {
                        continue;
                    }

                    foreach (GatewayIPAddressInformation gateway in adapter.GetIPProperties().GatewayAddresses)
                    {
                        if (!gateway.Address.Equals(IPAddress.Any))
                        {
                            return new MACAddress(adapter.GetPhysicalAddress().GetAddressBytes());
                        }
                    }
                }

                return null;
            }
        }

        /// <summary>
        /// The address as hex pairs joined by '-', e.g. 00-11-22-AA-BB-CC.
        /// </summary>
        public override string ToString()
        {
            return string.Join("-", Array.ConvertAll(bytes, b => b.ToString("X2")));
        }
    }
}
