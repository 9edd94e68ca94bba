/*
 * Describes one saved connection: a name, a host, a description and a chosen default protocol,
 * plus one DesktopType per protocol, gateway settings and Wake on LAN MAC addresses. Setup builds
 * these from config files and stores them in folders. Default picks the per-protocol settings that
 * match DefaultDesktop, Summary formats the fields into the properties pad text, and Clone
 * produces an independent copy. The three DesktopType objects are created with the instance and
 * exposed only through getters, so callers change their settings in place rather than replacing
 * them.
 */
using System;
using System.Globalization;
using System.Security.Cryptography;
using RdClient.Networking;
using RdClient.Properties;

namespace RdClient
{
    /// <summary>
    /// This class holds most of the settings of a remote desktop connection
    /// It is stored in the connections tree
    /// </summary>
	[Serializable()]
    class RemoteDesktop : ICloneable
    {
        private string name;
        private string hostname = string.Empty;
        private bool suppressStatusCheck;
        private string description;
        private DefaultType defaultDesktop;
        /// <summary>
        /// One settings object per protocol exists from construction on; there are no setters, so
        /// only Clone ever replaces them.
        /// </summary>
        private DesktopType rdp = new DesktopType(DefaultType.RDP);
        private DesktopType hyperv = new DesktopType(DefaultType.HyperV);
        private DesktopType vnc = new DesktopType(DefaultType.VNC);
        private bool useGateway;
        private string gwServer;
        /// <summary>
        /// Starts as an empty Credential, so GatewayCredential is not null unless a caller assigns
        /// null.
        /// </summary>
        private Credential gwCredential = new Credential();
        /// <summary>
        /// Null until assigned; Summary passes it as it is to MACAddress.MACAddressList.
        /// </summary>
        private MACAddress[] macAddresses;

        /// <summary>
        /// Creates a new remote desktop
        /// </summary>
        internal RemoteDesktop(string name, DefaultType type)
        {
            this.name = name;
            this.defaultDesktop = type;
        }

        /// <summary>
        /// Creates a new remote desktop
        /// </summary>
        internal RemoteDesktop(string name, string type)
        {
            this.name = name;
            // Enum.Parse matches the name case-sensitively and also accepts numeric text. An
            // unknown name throws ArgumentException and a null type throws ArgumentNullException,
            // which Setup's XML loader turns into a ConnectionIgnored message.
            this.defaultDesktop = (DefaultType)Enum.Parse(typeof(DefaultType), type);
        }

        // Makes a deep copy of the remote desktop object.
        public object Clone()
        {
            // name is cloned without a null check, so it must be set. String Clone returns the
            // same instance, and strings cannot change, so sharing them cannot link the two
            // copies. Each DesktopType and the gateway credential go through their own Clone,
            // while the MAC array is copied as an array without cloning its elements one by one.
            RemoteDesktop duplicate = new RemoteDesktop((string)this.name.Clone(),
                this.defaultDesktop)
            {
                description = description == null ? null : (string)description.Clone(),
                hostname = hostname == null ? null : (string)hostname.Clone(),
                suppressStatusCheck = suppressStatusCheck,
                rdp = (DesktopType)rdp.Clone(),
                hyperv = (DesktopType)hyperv.Clone(),
                vnc = (DesktopType)vnc.Clone(),
                useGateway = useGateway,
                gwServer = gwServer == null ? null : (string)gwServer.Clone(),
                gwCredential = (Credential)gwCredential.Clone(),
                macAddresses = macAddresses == null ? null : (MACAddress[])macAddresses.Clone()
            };
            return duplicate;
        }

        /// <summary>
        /// The name (text) of the remote desktop node
        /// </summary>
        internal string Name
        {
            get { return this.name; }
            set
            {
                this.name = value;
            }
        }

        /// <summary>
        /// Whether to suppress status checking or not
        /// </summary>
        internal bool SuppressStatusCheck
        {
            get { return this.suppressStatusCheck; }
            set { this.suppressStatusCheck = value; }
        }

        /// <summary>
        /// Site description of remote desktop
        /// </summary>
		internal string Description
        {
            get { return this.description; }
            set { this.description = value; }
        }

        /// <summary>
        /// The default desktop type
        /// </summary>
        internal DefaultType DefaultDesktop
        {
            // Changing DefaultDesktop only changes which object Default returns; the per-protocol
            // settings themselves stay as they are.
            get { return this.defaultDesktop; }
            set { this.defaultDesktop = value; }
        }

        /// <summary>
        /// The default desktop type
        /// </summary>
        internal DesktopType Default
        {
            get
            {
                // Stays null when DefaultDesktop holds a value other than RDP, HyperV or VNC, so
                // callers get null rather than an exception.
                DesktopType desktopType = null;

                switch (this.defaultDesktop)
                {
                    case DefaultType.RDP:
                        desktopType = this.RDP;
                        break;
                    case DefaultType.HyperV:
                        desktopType = this.HyperV;
                        break;
                    case DefaultType.VNC:
                        desktopType = this.VNC;
                        break;
                }

                return desktopType;
            }
        }

        /// <summary>
        /// The default hostname of the remote desktop
        /// </summary>
        internal string Hostname
        {
            get { return this.hostname; }
            set { this.hostname = value; }
        }

        /// <summary>
        /// Remote Desktop
        /// </summary>
        internal DesktopType RDP
        {
            get { return this.rdp; }
        }

        /// <summary>
        /// Hyper-V Guest
        /// </summary>
        internal DesktopType HyperV
        {
            get { return this.hyperv; }
        }

        /// <summary>
        /// VNC
        /// </summary>
        internal DesktopType VNC
        {
            get { return this.vnc; }
        }

        /// <summary>
        /// Use Terminal Server gateway
        /// </summary>
        internal bool UseGateway
        {
            get { return this.useGateway; }
            set { this.useGateway = value; }
        }

        /// <summary>
        /// Terminal Server gateway server name
        /// </summary>
        internal string GatewayServer
        {
            get { return this.gwServer; }
            set { this.gwServer = value; }
        }

        /// <summary>
        /// Terminal Server gateway logon credential
        /// </summary>
        internal Credential GatewayCredential
        {
            get { return this.gwCredential; }
            set { this.gwCredential = value; }
        }

        /// <summary>
        /// An Array of MAC Addresses of the RDC computer 
        /// This is used for Wake on LAN (WOL)
        /// </summary>
        internal MACAddress[] MACAddresses
        {
            // The getter returns the stored array itself, so edits to its elements change this
            // connection directly.
            get { return this.macAddresses; }
            set { this.macAddresses = value; }
        }

        /// <summary>
        /// The summary of the Remote Desktop display on the properties pad
        /// </summary>
        internal string Summary
        {
            get
            {
                // Argument positions must match the placeholders in Strings.txtSummary: {0} is
                // Name, {3} the RDP port, {19} the MAC list and {23} the gateway domain, while {1}
                // and {16} always receive empty text. Inserting or removing an argument shifts
                // every later placeholder. The invariant culture makes numbers and booleans look
                // the same under any UI culture.
                return string.Format(
                    CultureInfo.InvariantCulture,
                    Strings.txtSummary,
                      Name,
                      string.Empty, // Desktop Type
                      Hostname,
                      RDP.Host.Port,
                      HyperV.Host.Name,
                      RDP.Credential.UserName,
                      RDP.Credential.Domain,
                      RDP.AdminMode,
                      RDP.WindowsKey,
                      RDP.CacheBitmap,
                      RDP.WindowMode,
                      RDP.AudioMode,
                      RDP.RedirectDisks,
                      RDP.RedirectPrinters,
                      RDP.RedirectDevices,
                      RDP.RedirectPorts,
                      string.Empty, //Remote desktop Smart Sizing
                      RDP.AllowThemes,
                      RDP.AllowWallpaper,
                      MACAddress.MACAddressList(MACAddresses),
                      UseGateway,
                      GatewayServer,
                      GatewayCredential.UserName,
                      GatewayCredential.Domain);
            }
        }
    }
}
