/*
 * Hosts the Remote Desktop ActiveX control in a docking pad and ties a session's life to its tree
 * node. A subclass calls InitActiveXControl, sets the server and size, then calls Connect. Connect
 * applies the subclass's credential and security choice, then the desktop's RDP and gateway
 * settings, and raises Connecting. The control's events then report back: OnConnected stores the
 * session size on the node and raises Connected. OnDisconnected clears that size, stores the
 * reason, raises Disconnected and disposes the pad. Every other member uses rdpclient, so
 * InitActiveXControl must run first.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using AxMSTSCLib;
using MSTSCLib;
using RdClient.Properties;
using RdClient.RdTreeView;
using WeifenLuo.WinFormsUI.Docking;

namespace RdClient
{
    /// <summary>
    /// A desktop pad that hosts the Remote Desktop control; RdpDesktopPad and HyperVDesktopPad
    /// set its server and size, then call Connect.
    /// </summary>
    internal abstract class RdpDesktopBase : DockContent
    {
        /// <summary>
        /// Supplies the desktop settings and receives the session size, colour depth and disconnect
        /// reason; it is also the sender of each state update.
        /// </summary>
        protected RdNode node;
        protected AxMsRdpClient9NotSafeForScripting rdpclient;
        /// <summary>
        /// The same control behind its non-scriptable interface, which SendCtrlAltDel needs for
        /// SendKeys.
        /// </summary>
        protected IMsRdpClientNonScriptable5 irdpclient;

        public event StatusUpdateHandler StatusUpdate;

        public event ConnectionStateUpdateHandler ConnectionStateUpdate;

        protected RdpDesktopBase(RdNode node)
        {
            this.node = node;
            this.Text = node.Text;
            this.Icon = Images.monitor_online16;
        }

        /// <summary>
        /// Creates the control, fills the pad with it and hooks its events.
        /// </summary>
        protected void InitActiveXControl()
        {
            this.rdpclient = new AxMsRdpClient9NotSafeForScripting();
            this.rdpclient.Dock = DockStyle.Fill;
            this.Controls.Add(this.rdpclient);
            this.irdpclient = (IMsRdpClientNonScriptable5)this.rdpclient.GetOcx();
            this.rdpclient.OnConnected += this.OnConnected;
            this.rdpclient.OnDisconnected += this.OnDisconnected;
        }

        /// <summary>
        /// Applies the credential and the desktop's RDP settings, then connects.
        /// </summary>
        protected void Connect()
        {
            // The subclass's credential and security layer go onto the control first, because
            // nothing can change them once Connect has run below.
            this.SetCredential();
            this.NegotiateSecurityLayer();

            DesktopType rdp = this.node.Desktop.RDP;
            AdvancedSettings advanced = this.rdpclient.AdvancedSettings9;
            advanced.ConnectToAdministerServer = rdp.AdminMode;
            advanced.RedirectDrives = rdp.RedirectDisks;
            advanced.RedirectPrinters = rdp.RedirectPrinters;
            advanced.RedirectPorts = rdp.RedirectPorts;
            advanced.RedirectDevices = rdp.RedirectDevices;
            advanced.BitmapPersistence = rdp.CacheBitmap ? 1 : 0;
            // TS_PERF_DISABLE_WALLPAPER and TS_PERF_DISABLE_THEMING
            advanced.PerformanceFlags = (rdp.AllowWallpaper ? 0 : 0x1) | (rdp.AllowThemes ? 0 : 0x8);
            // The AudioMode enum's numeric value goes straight to the control, so its members must
            // keep the control's numbering.
            this.rdpclient.SecuredSettings2.AudioRedirectionMode = (int)rdp.AudioMode;
            // The Windows key goes to the remote computer (1) or stays local (0).
            this.rdpclient.SecuredSettings2.KeyboardHookMode = rdp.WindowsKey ? 1 : 0;

            if (this.node.Desktop.UseGateway)
            {
                TransportSettings transport = this.rdpclient.TransportSettings2;
                transport.GatewayHostname = this.node.Desktop.GatewayServer;
                // TSC_PROXY_MODE_DIRECT with the profile's explicit settings
                transport.GatewayUsageMethod = 1;
                transport.GatewayProfileUsageMethod = 1;
                // Resolves a reference to the credential list. A missing list entry gives null;
                // like an empty user name, that leaves the gateway credential source unset.
                Credential gateway = this.node.Desktop.GatewayCredential.GetCredential();
                if (gateway != null && !string.IsNullOrEmpty(gateway.UserName))
                {
                    // TSC_PROXY_CREDS_MODE_USERPASS
                    transport.GatewayCredsSource = 0;
                    transport.GatewayUsername = gateway.UserName;
                    transport.GatewayDomain = gateway.Domain;
                    // The stored password is encrypted and is decrypted only as it is handed to
                    // the control.
                    transport.GatewayPassword = Talnevik.Password.Decrypt(gateway.Password);
                }
            }

            // Connecting is raised once Connect returns; Connected comes later from OnConnected.
            this.rdpclient.Connect();
            this.ConnectionStateUpdate?.Invoke(this.node, ConnectionState.Connecting);
        }

        public void Disconnect()
        {
            this.rdpclient.Disconnect();
        }

        /// <summary>
        /// Sends Ctrl+Alt+Del as scan codes: the three keys down, then up.
        /// </summary>
        public void SendCtrlAltDel()
        {
            // The flags mark key down (false) or up (true). The scan codes are Ctrl 0x1d, Alt 0x38
            // and Del 0x53, released in reverse order.
            this.irdpclient.SendKeys(6, new[] { false, false, false, true, true, true }, new[] { 0x1d, 0x38, 0x53, 0x53, 0x38, 0x1d });
            this.StatusUpdate?.Invoke(new StatusUpdateArgs(string.Format(Setup.AppSettings.Culture, Strings.CtrlAltDelSentMsg, this.node.Text), MessageLevel.Information, true));
        }

        /// <summary>
        /// Copies the control's picture to the clipboard; a failure is reported, never thrown.
        /// </summary>
        public void TakeScreenshot()
        {
            try
            {
                // Takes the control's current size; a zero width or height makes Bitmap throw, and
                // that is reported as the error message below.
                using (Bitmap bitmap = new Bitmap(this.rdpclient.Width, this.rdpclient.Height))
                {
                    this.rdpclient.DrawToBitmap(bitmap, new Rectangle(Point.Empty, bitmap.Size));
                    Clipboard.SetImage(bitmap);
                }
                this.StatusUpdate?.Invoke(new StatusUpdateArgs(string.Format(Setup.AppSettings.Culture, Strings.txtScreenshotSavedMsg, this.node.Text), MessageLevel.Information, true));
            }
            catch (Exception)
            {
                this.StatusUpdate?.Invoke(new StatusUpdateArgs(string.Format(Setup.AppSettings.Culture, Strings.txtScreenshotSavedMsgErr, this.node.Text), MessageLevel.Error));
            }
        }

        private void OnConnected(object sender, EventArgs e)
        {
            // Kept on the node while connected; OnDisconnected resets width and height to 0.
            this.node.DesktopWidth = this.rdpclient.DesktopWidth;
            this.node.DesktopHeight = this.rdpclient.DesktopHeight;
            this.node.ColorDepth = this.rdpclient.ColorDepth;
            this.ConnectionStateUpdate?.Invoke(this.node, ConnectionState.Connected);
        }

        /// <summary>
        /// Closes the pad and reports the disconnect with the control's reason code.
        /// </summary>
        protected virtual void OnDisconnected(object sender, IMsTscAxEvents_OnDisconnectedEvent e)
        {
            // The pad closes before the node is updated; the update is raised before Dispose, so
            // listeners still see a live pad. Being virtual, a subclass can add steps.
            this.DockHandler.Close();
            this.node.DesktopWidth = 0;
            this.node.DesktopHeight = 0;
            this.node.DiscReasonCode = e.discReason;
            this.ConnectionStateUpdate?.Invoke(this.node, ConnectionState.Disconnected);
            this.Dispose();
        }

        /// <summary>
        /// Called by Connect after SetCredential and before the RDP settings are applied.
        /// </summary>
        protected abstract void NegotiateSecurityLayer();

        protected abstract void SetCredential();
    }
}
