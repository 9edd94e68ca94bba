/*
 * Hosts a VNC panel in a docked document window, connects it with the node's stored credential and
 * reports results through StatusUpdate and ConnectionStateUpdate. Connect passes host, port, logon
 * name and decrypted password to the panel. The panel's ConnectComplete and ConnectionLost events
 * then drive OnConnected and OnDisconnected, which write desktop size into the shared RdNode and
 * raise ConnectionStateUpdate. WndProc turns key messages into a screenshot or the CTRL+ALT+DEL
 * substitute.
 */
namespace RdClient {
    using System;
    using System.Windows.Forms;
    using System.ComponentModel;
    using System.Drawing;
    using VncClient;
    using RdClient.RdTreeView;
    using WeifenLuo.WinFormsUI.Docking;

    internal sealed class VncDesktopPad : DockContent, IDesktopPad {
        /// <summary>
        /// Window message ids that WndProc compares against m.Msg.
        /// </summary>
        const int WM_KEYDOWN = 0x100;
        const int WM_KEYUP = 0x101;
        public event StatusUpdateHandler StatusUpdate;
        public event ConnectionStateUpdateHandler ConnectionStateUpdate;
        VncPanel vncclient;
        RdNode node;
        IContainer components;

        internal VncDesktopPad(RdNode node) {
            InitializeComponent();
            this.Icon = Properties.Images.monitor_online16;
            this.node = node;
            this.Text = node.Text;
            this.vncclient = new VncPanel();
            this.vncclient.Dock = System.Windows.Forms.DockStyle.Fill;
            this.vncclient.Invalidate();
            this.vncclient.ConnectComplete += OnConnected;
            this.vncclient.ConnectionLost += OnDisconnected;
            this.vncclient.ClipboardChanged += OnClipboardChanged;
            this.Controls.Add(this.vncclient);
        }

        public void Connect() {
            GC.Collect();
            // Set to -1 before each attempt; OnDisconnected later writes 1.
            this.node.DiscReasonCode = -1;
            string userName, domain;
            Credential credential = node.Desktop.VNC.Credential.GetCredential();
            // A missing credential or empty user name throws before the panel is contacted.
            if (credential == null || String.IsNullOrEmpty(credential.UserName)) {
                throw new RdClientException(String.Format(Setup.AppSettings.Culture, Properties.Strings.InvalidUserCredential, DefaultType.VNC.ToString()));
            }
            userName = credential.UserName;
            domain = credential.Domain;
            // Domain "D" and user "U" give "D\U"; an empty domain gives just "U".
            string logonName = String.IsNullOrEmpty(domain) ? userName : domain + @"\" + userName;
            this.vncclient.Connect(node.Desktop.Hostname, logonName, Talnevik.Password.Decrypt(credential.Password), this.node.Desktop.VNC.Host.Port);
        }

        public void SendCtrlAltDel() {
            // the first call presses the keys, the second releases them
            this.vncclient.PressKeys(new uint[] { 0xffe3, 0xffe9, 0xffff }, true);
            this.vncclient.PressKeys(new uint[] { 0xffe3, 0xffe9, 0xffff }, false);
            if (StatusUpdate != null) StatusUpdate(new StatusUpdateArgs(String.Format(Setup.AppSettings.Culture, Properties.Strings.CtrlAltDelSentMsg, this.node.Text), MessageLevel.Information, true));
        }

        public void TakeScreenshot() {
            try {
                // Any exception here is caught and reported as an Error status, so a failed copy
                // never reaches the caller.
                Clipboard.SetImage(this.vncclient.Desktop);
                if (StatusUpdate != null) StatusUpdate(new StatusUpdateArgs(String.Format(Setup.AppSettings.Culture, Properties.Strings.txtScreenshotSavedMsg, this.node.Text), MessageLevel.Information, true));
            } catch {
                if (StatusUpdate != null) StatusUpdate(new StatusUpdateArgs(String.Format(Setup.AppSettings.Culture, Properties.Strings.txtScreenshotSavedMsgErr, this.node.Text), MessageLevel.Error));
            }
        }

        public void Disconnect() {
            this.vncclient.Disconnect();
        }

        internal void OnConnected(object sender, VncEventArgs e) {
            this.node.DesktopWidth = this.vncclient.VncData.Width;
            this.node.DesktopHeight = this.vncclient.VncData.Height;
            this.node.ColorDepth = this.vncclient.VncData.bpp;
            if (this.ConnectionStateUpdate != null) this.ConnectionStateUpdate(this.node, ConnectionState.Connected);
        }

        internal void OnDisconnected(object sender, EventArgs e) {
            // The pad is disposed at the end of this handler, so it cannot be reused after the
            // connection drops.
            this.DockHandler.Close();
            this.node.DesktopWidth = 0;
            this.node.DesktopHeight = 0;
            this.node.DiscReasonCode = 1;
            if (this.ConnectionStateUpdate != null) this.ConnectionStateUpdate(this.node, ConnectionState.Disconnected);
            Dispose();
        }

        internal void OnClipboardChanged(object sender, EventArgs e) {
        }

        protected override void WndProc(ref System.Windows.Forms.Message m) {
            // Held modifiers are OR-ed into the key, so Snapshot only matches with no modifier
            // down, while End matches only with Ctrl and Alt both held.
            Keys keys = (Keys)(int)(long)m.WParam | Control.ModifierKeys;
            if (m.Msg == WM_KEYUP && keys == Keys.Snapshot) {
                // the snapshot key will release the last fullscreen snapshot from the clipboard,
                // so we need to grab the screen in the actual keyup event
                TakeScreenshot();
            }
            if (m.Msg == WM_KEYDOWN && keys == (Keys.End | Keys.Control | Keys.Alt)) {
                // CTRL+ALT+END stands in for CTRL+ALT+DEL on the remote desktop
                SendCtrlAltDel();
            }
            // Every message, including the handled keys, still goes on to the base handling.
            base.WndProc(ref m);
        }

        protected override void Dispose(bool disposing) {
            // Designer components are released only on the explicit disposing path.
            if (disposing && (this.components != null)) {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Keeps the pad in the document area only, with no close button and user docking turned
        /// off.
        /// </summary>
        private void InitializeComponent() {
            this.SuspendLayout();
            this.AllowEndUserDocking = false;
            this.AutoScroll = true;
            this.ClientSize = new System.Drawing.Size(221, 365);
            this.CloseButtonVisible = false;
            this.DockAreas = WeifenLuo.WinFormsUI.Docking.DockAreas.Document;
            this.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.HideOnClose = true;
            this.Name = "VncDesktopPad";
            this.ShowHint = WeifenLuo.WinFormsUI.Docking.DockState.Document;
            this.ShowInTaskbar = false;
            this.TabText = "Vnc Desktop";
            this.ResumeLayout(false);
        }

        /// <summary>
        /// Explicit interface member that forwards to the form's own Close.
        /// </summary>
        void IDesktopPad.Close() {
            this.Close();
        }
    }
}
