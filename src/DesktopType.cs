/*
 * Holds the settings for one remote-desktop protocol: a Host with name and port, credentials, and
 * display and redirection flags. The constructor presets the port for the protocol, and Clone
 * gives the copy its own Host and Credential.
 */
using System;

namespace RdClient
{
    /// <summary>
    /// A host name and port
    /// </summary>
    [Serializable()]
    class Host
    {
        /// <summary>
        /// Name starts as an empty string rather than null, so it can be read before it is ever
        /// set.
        /// </summary>
        internal string Name = string.Empty;
        internal int Port;
    }

    /// <summary>
    /// The settings of one protocol (RDP, Hyper-V or VNC) of a remote desktop
    /// </summary>
    [Serializable()]
    class DesktopType : ICloneable
    {
        internal DefaultType Type;
        /// <summary>
        /// Every DesktopType creates its own Host and Credential, which is what lets Clone replace
        /// them instead of sharing them.
        /// </summary>
        internal Host Host = new Host();
        internal Credential Credential = new Credential();
        internal WindowMode WindowMode;
        internal bool AdminMode;
        internal AudioMode AudioMode;
        internal bool WindowsKey;
        internal bool CacheBitmap;
        internal bool RedirectDisks;
        internal bool RedirectPrinters;
        internal bool RedirectPorts;
        internal bool RedirectDevices;
        internal bool AllowThemes;
        internal bool AllowWallpaper;

        internal DesktopType(DefaultType type)
        {
            this.Type = type;
            // The switch has no default, so any other DefaultType leaves Host.Port at 0;
            // DefaultType.VNC, for example, gets 5900.
            switch (type)
            {
                case DefaultType.RDP:
                    this.Host.Port = 3389;
                    break;
                case DefaultType.HyperV:
                    this.Host.Port = 2179;
                    break;
                case DefaultType.VNC:
                    this.Host.Port = 5900;
                    break;
            }
        }

        // Makes a deep copy of the desktop type.
        public object Clone()
        {
            // MemberwiseClone copies the flags, modes and Type by value but leaves Host and
            // Credential pointing at this instance's objects. The next two lines replace them;
            // without that, changing the copy's host name would change this one too.
            DesktopType duplicate = (DesktopType)this.MemberwiseClone();
            duplicate.Host = new Host { Name = this.Host.Name, Port = this.Host.Port };
            duplicate.Credential = (Credential)this.Credential.Clone();
            return duplicate;
        }
    }
}
