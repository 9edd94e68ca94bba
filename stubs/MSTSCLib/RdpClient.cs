// Stand-in for the Remote Desktop ActiveX control (AxMSTSCLib/MSTSCLib), which needs Windows.
// It speaks no RDP: Connect opens a TCP socket to Server:RDPPort and paints what it is connected
// to. Disconnect reasons: 1 local, 2 the peer closed, 3 the connection broke, 516 refused or
// unreachable. Events are raised on the control's thread.
using System;
using System.Drawing;
using System.Net.Sockets;
using System.Windows.Forms;

namespace MSTSCLib
{
    /// <summary>The members of the non-scriptable interfaces that RdClient sets.</summary>
    public interface IMsRdpClientNonScriptable5
    {
        string ClearTextPassword { set; }

        bool NegotiateSecurityLayer { get; set; }

        /// <summary>Sends scan codes; the stand-in writes each as one byte (key up adds 0x80).</summary>
        void SendKeys(int numKeys, bool[] pbArrayKeyUp, int[] plKeyData);
    }

    /// <summary>AdvancedSettings2..9 in one property bag.</summary>
    public class AdvancedSettings
    {
        public int RDPPort { get; set; } = 3389;

        public int Compress { get; set; }

        public bool SmartSizing { get; set; }

        public string PCB { get; set; }

        public bool ConnectToAdministerServer { get; set; }

        public bool RedirectDrives { get; set; }

        public bool RedirectPrinters { get; set; }

        public bool RedirectPorts { get; set; }

        public bool RedirectDevices { get; set; }

        public int BitmapPersistence { get; set; }

        /// <summary>TS_PERF_* flags: 1 no wallpaper, 8 no themes.</summary>
        public int PerformanceFlags { get; set; }
    }

    /// <summary>SecuredSettings2: 0 play on client, 1 on server, 2 not; keys 0 local, 1 remote.</summary>
    public class SecuredSettings
    {
        public int AudioRedirectionMode { get; set; }

        public int KeyboardHookMode { get; set; } = 2;
    }

    /// <summary>TransportSettings2: the Remote Desktop gateway.</summary>
    public class TransportSettings
    {
        public string GatewayHostname { get; set; }

        public uint GatewayUsageMethod { get; set; }

        public uint GatewayProfileUsageMethod { get; set; }

        public uint GatewayCredsSource { get; set; }

        public string GatewayUsername { get; set; }

        public string GatewayDomain { get; set; }

        public string GatewayPassword { get; set; }
    }
}

namespace AxMSTSCLib
{
    using MSTSCLib;

    /// <summary>The OnDisconnected event's data.</summary>
    public class IMsTscAxEvents_OnDisconnectedEvent
    {
        public int discReason;

        public IMsTscAxEvents_OnDisconnectedEvent(int discReason)
        {
            this.discReason = discReason;
        }
    }

    public delegate void IMsTscAxEvents_OnDisconnectedEventHandler(object sender, IMsTscAxEvents_OnDisconnectedEvent e);

    /// <summary>The control: a TCP session in place of RDP.</summary>
    public class AxMsRdpClient9NotSafeForScripting : Control, IMsRdpClientNonScriptable5
    {
        private TcpClient tcp;
        private string state = "Disconnected";

        public AxMsRdpClient9NotSafeForScripting()
        {
            this.BackColor = Color.FromArgb(0, 78, 152);
            this.ForeColor = Color.White;
            this.DoubleBuffered = true;
            this.ResizeRedraw = true;
        }

        public event EventHandler OnConnecting;

        public event EventHandler OnConnected;

        public event IMsTscAxEvents_OnDisconnectedEventHandler OnDisconnected;

        public string Server { get; set; }

        public string UserName { get; set; }

        public string Domain { get; set; }

        public int DesktopWidth { get; set; }

        public int DesktopHeight { get; set; }

        public int ColorDepth { get; set; } = 32;

        public bool FullScreen { get; set; }

        public string FullScreenTitle { get; set; }

        public AdvancedSettings AdvancedSettings2 { get; } = new AdvancedSettings();

        public AdvancedSettings AdvancedSettings7 => this.AdvancedSettings2;

        public AdvancedSettings AdvancedSettings9 => this.AdvancedSettings2;

        public SecuredSettings SecuredSettings2 { get; } = new SecuredSettings();

        public TransportSettings TransportSettings2 { get; } = new TransportSettings();

        public string ClearTextPassword { private get; set; }

        public bool NegotiateSecurityLayer { get; set; } = true;

        public object GetOcx()
        {
            return this;
        }

        /// <summary>Opens the socket in the background; OnConnected or OnDisconnected follows.</summary>
        public void Connect()
        {
            _ = this.Handle;
            TcpClient client = this.tcp = new TcpClient();
            this.SetState("Connecting");
            this.OnConnecting?.Invoke(this, EventArgs.Empty);
            client.BeginConnect(this.Server, this.AdvancedSettings2.RDPPort, ar =>
            {
                try
                {
                    client.EndConnect(ar);
                }
                catch (Exception)
                {
                    this.End(client, 516);
                    return;
                }
                this.Post(() =>
                {
                    if (this.tcp != client)
                    {
                        return;
                    }
                    this.SetState("Connected");
                    this.OnConnected?.Invoke(this, EventArgs.Empty);
                });
                this.Read(client, new byte[4096]);
            }, null);
        }

        public void Disconnect()
        {
            this.End(this.tcp, 1);
        }

        /// <summary>Takes the new size; the socket stays open.</summary>
        public void Reconnect(uint width, uint height)
        {
            this.DesktopWidth = (int)width;
            this.DesktopHeight = (int)height;
            this.Invalidate();
        }

        public void SendKeys(int numKeys, bool[] pbArrayKeyUp, int[] plKeyData)
        {
            byte[] data = new byte[numKeys];
            for (int i = 0; i < numKeys; i++)
            {
                data[i] = (byte)(plKeyData[i] | (pbArrayKeyUp[i] ? 0x80 : 0));
            }
            try
            {
                this.tcp?.GetStream().Write(data, 0, numKeys);
            }
            catch (Exception)
            {
                // A broken socket ends the session through Read.
            }
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            string user = string.IsNullOrEmpty(this.Domain) ? this.UserName : this.Domain + "\\" + this.UserName;
            string text = string.Format("{0}:{1}\r\nUser: {2}\r\nDesktop: {3}x{4}\r\n{5}",
                this.Server, this.AdvancedSettings2.RDPPort, user, this.DesktopWidth, this.DesktopHeight, this.state);
            using (Font font = new Font(FontFamily.GenericSansSerif, 12f))
            using (Brush brush = new SolidBrush(this.ForeColor))
            {
                e.Graphics.DrawString(text, font, brush, 12f, 12f);
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                this.tcp?.Close();
                this.tcp = null;
            }
            base.Dispose(disposing);
        }

        // Reads until the peer closes (2) or the connection breaks (3).
        private void Read(TcpClient client, byte[] buffer)
        {
            try
            {
                client.GetStream().BeginRead(buffer, 0, buffer.Length, ar =>
                {
                    int n;
                    try
                    {
                        n = client.GetStream().EndRead(ar);
                    }
                    catch (Exception)
                    {
                        this.End(client, 3);
                        return;
                    }
                    if (n == 0)
                    {
                        this.End(client, 2);
                    }
                    else
                    {
                        this.Read(client, buffer);
                    }
                }, null);
            }
            catch (Exception)
            {
                this.End(client, 3);
            }
        }

        // Closes the socket and raises OnDisconnected once per session, on the UI thread.
        private void End(TcpClient client, int reason)
        {
            if (client == null)
            {
                return;
            }
            this.Post(() =>
            {
                if (this.tcp != client)
                {
                    return;
                }
                this.tcp = null;
                client.Close();
                this.SetState("Disconnected");
                this.OnDisconnected?.Invoke(this, new IMsTscAxEvents_OnDisconnectedEvent(reason));
            });
        }

        // Runs the action on the control's thread; a disposed control drops it.
        private void Post(Action action)
        {
            try
            {
                this.BeginInvoke(action);
            }
            catch (InvalidOperationException)
            {
            }
        }

        private void SetState(string state)
        {
            this.state = state;
            this.Invalidate();
        }
    }
}
