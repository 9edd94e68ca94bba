/*
 * Hosts a remote desktop ActiveX session for one tree node as a docked document pad. Connect sets
 * the server, port, compression, smart sizing and a desktop size chosen by the node's RDP window
 * mode, then hands over to the base class. The overrides supply security negotiation and
 * credentials, and they remap some disconnect reasons. While connected, resizing the pad
 * reconnects at the new size, except when the parent form only enters or leaves the minimized
 * state, which parentWindowState tracks.
 */
using System;
using System.Windows.Forms;
using AxMSTSCLib;
using Talnevik;
using RdClient.RdTreeView;
using RdClient.Properties;
using WeifenLuo.WinFormsUI.Docking;

namespace RdClient
{
    internal sealed partial class RdpDesktopPad : RdpDesktopBase, IDesktopPad
    {
        /// <summary>
        /// The parent form's last recorded window state; it is set when the pad gets a parent and
        /// updated on each minimize transition seen during a resize.
        /// </summary>
        private FormWindowState parentWindowState;

        internal RdpDesktopPad(RdNode node)
            : base(node)
        {
            InitializeComponent();
            this.ParentChanged += new System.EventHandler(this.RdpDesktopPad_ParentChanged);
        }

        private void RdpDesktopPad_ParentChanged(object sender, EventArgs e)
        {
            if (this.ParentForm != null)
                parentWindowState = this.ParentForm.WindowState;
        }

	    public void Connect()
	    {
		    // Runs first because every following line sets properties on the client.
		    this.InitActiveXControl();

		    rdpclient.Server = this.node.Desktop.Hostname;
		    rdpclient.AdvancedSettings2.RDPPort = this.node.Desktop.RDP.Host.Port;
	        rdpclient.AdvancedSettings7.Compress = 1;
		    rdpclient.AdvancedSettings9.SmartSizing = true;

		    // Fullscreen uses the primary screen's bounds. Maximized sizes the pad to the working
		    // area and uses its client size. Embedded uses the pad's outer size, and any other
		    // mode leaves the desktop size unchanged.
		    switch (this.node.Desktop.RDP.WindowMode)
		    {
			    case WindowMode.Fullscreen:
			        rdpclient.DesktopWidth  = System.Windows.Forms.Screen.PrimaryScreen.Bounds.Width;
			        rdpclient.DesktopHeight = System.Windows.Forms.Screen.PrimaryScreen.Bounds.Height;
                    rdpclient.FullScreen = true;
			        rdpclient.FullScreenTitle = this.node.Text;
				    break;
			    case WindowMode.Maximized:
                    this.WindowState = FormWindowState.Maximized;
			        this.Top = 0;
                    this.Left = 0;
			        this.Width  = System.Windows.Forms.Screen.PrimaryScreen.WorkingArea.Width;
			        this.Height = System.Windows.Forms.Screen.PrimaryScreen.WorkingArea.Height;
			        rdpclient.DesktopWidth  = this.ClientSize.Width;
			        rdpclient.DesktopHeight = this.ClientSize.Height;
                    rdpclient.FullScreen = false;
				    break;
			    case WindowMode.Embedded:
			        rdpclient.DesktopWidth  = this.Width;
			        rdpclient.DesktopHeight = this.Height;
                    rdpclient.FullScreen = false;
				    break;
		    }

		    base.Connect();
	    }

        /// <summary>
        /// Three specific reason codes are replaced by other codes before the base handler sees
        /// them; every other reason passes through unchanged.
        /// </summary>
        protected override void OnDisconnected(object sender, IMsTscAxEvents_OnDisconnectedEvent e)
        {
            if (e.discReason == 0x300001e)
                e.discReason = 1;
            if (e.discReason == 0x3000008)
                e.discReason = 0x1104;
            if (e.discReason == 0x3000016)
                e.discReason = 0x508;
            base.OnDisconnected(sender, e);
        }

        protected override void NegotiateSecurityLayer()
        {
            this.irdpclient.NegotiateSecurityLayer = true;
        }

        /// <summary>
        /// Throws RdClientException when no credential resolves or its user name is empty; the
        /// domain is set only when it is non-empty.
        /// </summary>
        protected override void SetCredential()
        {
            Credential cred = this.node.Desktop.RDP.Credential.GetCredential();
            if ((cred == null) || string.IsNullOrEmpty(cred.UserName))
                throw new RdClientException(string.Format(Setup.AppSettings.Culture, Strings.InvalidUserCredential, DefaultType.RDP.ToString()));

            this.rdpclient.UserName = cred.UserName;
            if (!string.IsNullOrEmpty(cred.Domain))
                this.rdpclient.Domain = cred.Domain;

            this.irdpclient.ClearTextPassword = Password.Decrypt(cred.Password);
        }

        // Reconnect Desktop on Resize
        private void RdpDesktopPad_SizeChanged(object sender, EventArgs e)
        {
            // The target size follows the same per-mode rule as Connect; each comparison replaces
            // w and h only when they differ, so the result equals that target either way.
            if (this.node.ConnectionState == ConnectionState.Connected)
            {
                uint w = (uint)this.rdpclient.DesktopWidth;
                uint h = (uint)this.rdpclient.DesktopHeight;

                switch (this.node.Desktop.RDP.WindowMode)
                {
                    case WindowMode.Embedded:
					    if (((uint)this.Width != w) || ((uint)this.Height != h))
					    {
						    w = (uint)this.Width;
						    h = (uint)this.Height;
					    }
					    break;
                    case WindowMode.Maximized:
					    if (((uint)this.ClientSize.Width != w) || ((uint)this.ClientSize.Height != h))
					    {
						    w = (uint)this.ClientSize.Width;
						    h = (uint)this.ClientSize.Height;
					    }
					    break;
                    case WindowMode.Fullscreen:
					    if (((uint)System.Windows.Forms.Screen.PrimaryScreen.Bounds.Width != w) || ((uint)System.Windows.Forms.Screen.PrimaryScreen.Bounds.Height != h))
					    {
						    w = (uint)System.Windows.Forms.Screen.PrimaryScreen.Bounds.Width;
						    h = (uint)System.Windows.Forms.Screen.PrimaryScreen.Bounds.Height;
					    }
				        break;
                }

                // A resize caused by the parent entering or leaving the minimized state only
                // records that state; restoring a minimized window, for example, stores Normal and
                // returns without reconnecting.
                if (((this.ParentForm.WindowState == FormWindowState.Minimized) && (parentWindowState != FormWindowState.Minimized)) ||
                    ((this.ParentForm.WindowState != FormWindowState.Minimized)  && (parentWindowState == FormWindowState.Minimized)))
                {
                    parentWindowState = this.ParentForm.WindowState;
                    return; // minimized, maximized or restored without reconnect
                }

                // No reconnect is made while the parent stays minimized.
                if(parentWindowState != FormWindowState.Minimized)
                    this.rdpclient.Reconnect(w, h);
            }
        }

        void IDesktopPad.Close()
        {
            this.Close();
        }
    }
}
