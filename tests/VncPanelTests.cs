/*
 * Integration tests that drive the VNC client against real VNC servers running on loopback. xUnit
 * builds one VncServer per test class through IClassFixture and disposes it after the last test.
 * That server starts Xvfb, paints its root window, writes a password file and starts x11vnc, then
 * waits until x11vnc reports its port. Each test connects either a full VncDesktopPad hosted in
 * MainForm or a bare VncPanel. It then polls with Pump while the message loop runs, checking
 * pixels, connection state, status text or the x11vnc keyboard log.
 */
using System;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Security.Authentication;
using System.Threading;
using System.Windows.Forms;
using RdClient;
using RdClient.Networking;
using RdClient.Properties;
using RdClient.RdTreeView;
using VncClient;
using WeifenLuo.WinFormsUI.Docking;
using Xunit;

namespace Tests
{
    /// <summary>
    /// A real VNC server on 127.0.0.1: Xvfb on a free display with a #336699 root window, shown by
    /// x11vnc with a password file; keyboard events go to its log. Needs the Debian packages xvfb,
    /// x11vnc and x11-xserver-utils.
    /// </summary>
    public sealed class VncServer : IDisposable
    {
        public const string Password = "secret12";
        /// <summary>
        /// A GUID makes the folder unique per fixture; it holds the password file and the log, and
        /// Dispose deletes it recursively.
        /// </summary>
        public readonly string Folder = Path.Combine(Path.GetTempPath(), "vnc-" + Guid.NewGuid().ToString("N"));
        public readonly int Port = FreePort();
        private readonly Process xvfb;
        private readonly Process x11vnc;

        public VncServer()
        {
            Directory.CreateDirectory(this.Folder);
            // With -displayfd 1, Xvfb writes the display number it picked to the redirected
            // stdout, so the ReadLine below blocks until the X server is ready.
            this.xvfb = Start("Xvfb", "-displayfd 1 -noreset -screen 0 320x200x24 -nolisten tcp");
            string display = ":" + this.xvfb.StandardOutput.ReadLine();
            // Waiting here makes sure the root colour is set before any client connects, since
            // tests compare pixels against #336699.
            Start("xsetroot", "-display " + display + " -solid #336699").WaitForExit();
            string passwd = Path.Combine(this.Folder, "passwd");
            // The password file must be written before the next x11vnc reads it through -rfbauth.
            Start("x11vnc", "-storepasswd " + Password + " " + passwd).WaitForExit();
            // -forever and -shared keep the server up across the successive connections of several
            // tests, and -debug_keyboard writes key events into the -o log that tests search.
            this.x11vnc = Start("x11vnc", $"-display {display} -rfbauth {passwd} -localhost -rfbport {this.Port} -forever -shared -debug_keyboard -o {this.Log}");
            string line;
            // Reads x11vnc output until the line starting with PORT=; if stdout closes first,
            // ReadLine returns null and the loop also ends.
            while ((line = this.x11vnc.StandardOutput.ReadLine()) != null && !line.StartsWith("PORT="))
            {
            }
        }

        public string Log => Path.Combine(this.Folder, "x11vnc.log");

        public static int FreePort()
        {
            // Port 0 makes the OS choose a free port, and stopping the listener releases it for
            // the caller.
            TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            int port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            return port;
        }

        /// <summary>Runs the message loop until the condition holds or ten seconds pass.</summary>
        public static bool Pump(Func<bool> condition)
        {
            // 500 rounds of 20 ms give about ten seconds; DoEvents lets controls on this thread
            // handle their queued messages between checks.
            for (int i = 0; i < 500 && !condition(); i++)
            {
                Application.DoEvents();
                Thread.Sleep(20);
            }

            // The condition is evaluated once more, so a condition that becomes true during the
            // last sleep still counts.
            return condition();
        }

        public void Dispose()
        {
            // Each process is waited for after the kill, so the folder holding the log is deleted
            // only after x11vnc has exited.
            foreach (Process process in new[] { this.x11vnc, this.xvfb })
            {
                process.Kill();
                process.WaitForExit();
            }

            Directory.Delete(this.Folder, true);
        }

        private static Process Start(string file, string arguments)
        {
            return Process.Start(new ProcessStartInfo(file, arguments) { UseShellExecute = false, RedirectStandardOutput = true });
        }
    }

    public class VncPanelTests : IClassFixture<VncServer>
    {
        private readonly VncServer server;

        public VncPanelTests(VncServer server)
        {
            this.server = server;
        }

        [Fact]
        public void PadConnectsShowsTheScreenSendsCtrlAltDelAndDisconnects()
        {
            using (MainForm form = StartTests.Open())
            {
                // Built as MainForm.ConnectionConnect does behind its licence check.
                RemoteDesktop desktop = new RemoteDesktop("vnc", DefaultType.VNC) { Hostname = "127.0.0.1", MACAddresses = new MACAddress[0] };
                // The port comes from the shared fixture, so the pad reaches the x11vnc started
                // for this class.
                desktop.VNC.Host.Port = this.server.Port;
                desktop.VNC.Credential = new Credential("user", Talnevik.Password.Encrypt(VncServer.Password), string.Empty);
                RdNode node = new RdNode(desktop);
                form.ConnectionPad.RdView.RootNode.Nodes.Add(node);
                VncDesktopPad pad = new VncDesktopPad(node);
                node.DesktopPad = pad;
                node.DesktopPad.TabText = node.Text;
                // The pad is docked into the form's DockPanel, found by its control name.
                node.DesktopPad.Show(StartTests.Find<DockPanel>(form, "dockPanel"));
                node.DesktopPad.ConnectionStateUpdate += form.OnConnectionStateUpdate;
                // OnStatusUpdate is bound by name on the form instance so status messages reach
                // the statusMessage label checked below.
                node.DesktopPad.StatusUpdate += (StatusUpdateHandler)Delegate.CreateDelegate(typeof(StatusUpdateHandler), form, "OnStatusUpdate");
                node.DesktopPad.Connect();

                // The pad's inner panel is read from its vncclient field so its framebuffer can be
                // inspected.
                VncPanel panel = StartTests.Field<VncPanel>(pad, "vncclient");
                // Passes only when the node reports Connected and pixel (10,10) shows the root
                // colour; comparing ToArgb values avoids Color equality.
                Assert.True(VncServer.Pump(() => node.ConnectionState == ConnectionState.Connected && panel.Desktop.GetPixel(10, 10).ToArgb() == Color.FromArgb(0x33, 0x66, 0x99).ToArgb()));
                // The size matches the Xvfb -screen 320x200, while the reported depth is 32.
                Assert.Equal(new[] { 320, 200, 32 }, new[] { node.DesktopWidth, node.DesktopHeight, node.ColorDepth });

                node.DesktopPad.SendCtrlAltDel();
                // Waits until the x11vnc keyboard log contains 0xffff.
                Assert.True(VncServer.Pump(() => File.ReadAllText(this.server.Log).Contains("0xffff")));
                node.DesktopPad.TakeScreenshot();
                ToolStripStatusLabel status = StartTests.Field<ToolStripStatusLabel>(form, "statusMessage");
                Assert.Equal(string.Format(Strings.txtScreenshotSavedMsg, "vnc"), status.Text);

                node.DesktopPad.Disconnect();
                Assert.True(VncServer.Pump(() => node.ConnectionState == ConnectionState.Disconnected));
                Assert.True(pad.IsDisposed);
                // After Disconnect the pad is disposed and the status line shows the text for
                // reason code 1.
                Assert.Equal(string.Format(Strings.DisconnectedMsg, "vnc", MainForm.GetDiscReasonText(1)), status.Text);
            }
        }

        [Fact]
        public void KeyReachesTheServer()
        {
            using (Form form = new Form())
            {
                // KeyPanel lets the test call VncPanel's protected key handlers directly.
                KeyPanel panel = new KeyPanel();
                form.Controls.Add(panel);
                form.Show();
                panel.Connect("127.0.0.1", "user", VncServer.Password, this.server.Port);
                panel.Type(Keys.Q, 'q');
                panel.Type(Keys.OemPeriod, '.');
                // x11vnc logs each key release with its keysym and name; both keys must appear.
                Assert.True(VncServer.Pump(() => File.ReadAllText(this.server.Log).Contains("keyboard(up, 0x71 \"q\")")));
                Assert.True(VncServer.Pump(() => File.ReadAllText(this.server.Log).Contains("keyboard(up, 0x2e \"period\")")));
                panel.Disconnect();
            }
        }

        [Fact]
        public void UpdateInBandsIsDrawnWhereEachBandBelongs()
        {
            // Xvnc (Debian's tigervnc-standalone-server) sends a 640x480 screen in bands of rows.
            int port = VncServer.FreePort();
            // -SecurityTypes None lets Connect succeed with an empty password below.
            using (Process xvnc = Process.Start(new ProcessStartInfo("Xvnc", $"-displayfd 1 -geometry 640x480 -depth 24 -SecurityTypes None -localhost -rfbport {port} -nolisten tcp") { UseShellExecute = false, RedirectStandardOutput = true }))
            using (Form form = new Form())
            {
                try
                {
                    // The first stdout line of Xvnc is its display number, again via -displayfd 1.
                    Process.Start("xsetroot", "-display :" + xvnc.StandardOutput.ReadLine() + " -solid #336699").WaitForExit();
                    VncPanel panel = new VncPanel();
                    form.Controls.Add(panel);
                    form.Show();
                    panel.Connect("127.0.0.1", "user", string.Empty, port);
                    int colour = Color.FromArgb(0x33, 0x66, 0x99).ToArgb();

                    // Read back as the pad paints it.
                    Func<bool> drawn = () =>
                    {
                        // Copying the Desktop bitmap gives a snapshot to read pixels from; it is
                        // disposed after each poll.
                        using (Bitmap shown = new Bitmap(panel.Desktop))
                        {
                            // Column 320 at rows 0, 240 and 479 covers the top, middle and last
                            // rows of the 640x480 screen, so every band must land in place.
                            return new[] { 0, 240, 479 }.All(y => shown.GetPixel(320, y).ToArgb() == colour);
                        }
                    };
                    Assert.True(VncServer.Pump(drawn));
                    panel.Disconnect();
                }
                finally
                {
                    // The finally block stops Xvnc even when an assertion fails.
                    xvnc.Kill();
                    xvnc.WaitForExit();
                }
            }
        }

        [Fact]
        public void WrongPasswordIsAnAuthenticationError()
        {
            using (VncPanel panel = new VncPanel())
            {
                // x11vnc rejects the password checked against its -rfbauth file, and Connect
                // surfaces that as an AuthenticationException.
                Assert.Throws<AuthenticationException>(() => panel.Connect("127.0.0.1", "user", "wrong123", this.server.Port));
            }
        }

        [Fact]
        public void ClosedPortIsAConnectionError()
        {
            using (VncPanel panel = new VncPanel())
            {
                // A freshly freed port has no listener, so Connect fails with a SocketException.
                Assert.Throws<SocketException>(() => panel.Connect("127.0.0.1", "user", VncServer.Password, VncServer.FreePort()));
            }
        }

        /// <summary>Presses and releases a key the way the panel gets it from WinForms.</summary>
        private sealed class KeyPanel : VncPanel
        {
            /// <summary>
            /// Down, press, up is the order WinForms delivers events for one keystroke.
            /// </summary>
            public void Type(Keys key, char character)
            {
                this.OnKeyDown(new KeyEventArgs(key));
                this.OnKeyPress(new KeyPressEventArgs(character));
                this.OnKeyUp(new KeyEventArgs(key));
            }
        }
    }
}
