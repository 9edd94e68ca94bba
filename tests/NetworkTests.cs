using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using Networking;
using RdClient;
using RdClient.Networking;
using RdClient.RdTreeView;
using Xunit;

namespace Tests
{
    public class NetworkTests
    {
        /// <summary>
        /// Builds an RDP desktop node; an empty mac gives an empty MAC array rather than null.
        /// </summary>
        private static RdNode Desktop(string name, string host, bool suppress = false, string mac = "")
        {
            RemoteDesktop desktop = new RemoteDesktop(name, DefaultType.RDP) { Hostname = host, SuppressStatusCheck = suppress };
            desktop.MACAddresses = mac == "" ? new MACAddress[0] : new[] { MACAddress.Parse(mac) };
            return new RdNode(desktop);
        }

        /// <summary>
        /// Poll takes microseconds, so Receive waits up to two seconds for the first datagram, then
        /// drains whatever is already queued. It returns an empty array if nothing arrives, so
        /// Single and Assert.Single catch both missing and extra packets.
        /// </summary>
        private static byte[][] Receive(UdpClient listener)
        {
            var packets = new System.Collections.Generic.List<byte[]>();
            IPEndPoint from = null;
            while (listener.Available > 0 || packets.Count == 0 && listener.Client.Poll(2000000, SelectMode.SelectRead))
            {
                packets.Add(listener.Receive(ref from));
            }
            return packets.ToArray();
        }

        [Fact]
        public void WakeOnLanSendsTheMagicPacketToTheConfiguredPort()
        {
            using (UdpClient listener = new UdpClient(new IPEndPoint(IPAddress.Loopback, 47009)))
            {
                NetworkManager.WakeOnLAN(MACAddress.Parse("00-1A-2B-3C-4D-5E"));
                byte[] packet = Receive(listener).Single();

                // 102 = 6 bytes of 0xFF followed by the six-byte MAC repeated 16 times (6 + 16 ×
                // 6).
                Assert.Equal(102, packet.Length);
                Assert.All(packet.Take(6), b => Assert.Equal(0xFF, b));
                for (int i = 0; i < 16; i++)
                {
                    // Repetition i starts at 6 + 6i; the last one starts at 96.
                    Assert.Equal(new byte[] { 0x00, 0x1A, 0x2B, 0x3C, 0x4D, 0x5E }, packet.Skip(6 + i * 6).Take(6));
                }
            }
        }

        [Fact]
        public void OnlineAndImageFollowTheHost()
        {
            Assert.True(NetworkManager.Ping("127.0.0.1"));
            Assert.False(NetworkManager.Ping("no-such-host.invalid"));

            RdNode reachable = Desktop("up", "127.0.0.1");
            RdNode unreachable = Desktop("down", "no-such-host.invalid");
            RdNode unchecked_ = Desktop("unchecked", "no-such-host.invalid", suppress: true);

            // Reading Online pings the host: 3 is the image for a reachable host and 2 for an
            // unreachable one. A desktop with its check suppressed reads online with image 5
            // although its host never resolves, and a connected desktop shows 4.
            Assert.True(reachable.Online);
            Assert.Equal(3, reachable.ImageIndex);
            Assert.False(unreachable.Online);
            Assert.Equal(2, unreachable.ImageIndex);
            Assert.True(unchecked_.Online);
            Assert.Equal(5, unchecked_.ImageIndex);
            reachable.ConnectionState = ConnectionState.Connected;
            Assert.Equal(4, reachable.ImageIndex);
        }

        [Fact]
        public void SelectionShowsTheLastAnswerAndPingsAgainInTheBackground()
        {
            using (MainForm form = StartTests.Open())
            {
                RdNode folder = new RdNode(new Folder("Lab", true));
                RdNode node = Desktop("pc", "127.0.0.1");
                folder.Nodes.Add(node);
                form.ConnectionPad.RdView.RootNode.Nodes.Add(folder);
                // Pump runs the message loop until the condition holds; image 3 means the first
                // ping has answered.
                Assert.True(VncServer.Pump(() => node.ImageIndex == 3));

                // The host goes away: selecting it does not wait for a ping.
                node.Desktop.Hostname = "no-such-host.invalid";
                // Selection enables the shutdown item from the last known answer, before any new
                // ping against the changed host name returns.
                form.ConnectionPad.RdView.SelectedNode = node;
                Assert.True(StartTests.Field<System.Windows.Forms.ToolStripMenuItem>(form, "menuHostManagerShutdown").Enabled);
                // The image turns to 2 only once the background ping has completed.
                Assert.True(VncServer.Pump(() => node.ImageIndex == 2), "the background ping's answer");
            }
        }

        [Fact]
        public void StartupOfAFolderWakesOnlyItsOfflineDesktops()
        {
            using (MainForm form = StartTests.Open())
            using (UdpClient listener = new UdpClient(new IPEndPoint(IPAddress.Loopback, 47009)))
            {
                RdNode folder = new RdNode(new Folder("Lab", true));
                RdNode up = Desktop("up", "127.0.0.1", mac: "00-00-00-00-00-01");
                folder.Nodes.Add(up);
                folder.Nodes.Add(Desktop("down", "no-such-host.invalid", mac: "00-00-00-00-00-02"));
                StartTests.Field<ConnectionPad>(form, "connectionPad").RdView.RootNode.Nodes.Add(folder);
                // Both desktops have a known online state before start-up is invoked.
                Assert.True(VncServer.Pump(() => up.ImageIndex == 3), "the tree shows the first ping's answer");

                // Selects the handler overload taking an RdNode by its parameter types and starts
                // the folder directly.
                typeof(MainForm).GetMethod("menuHostManagerStartup_Click", BindingFlags.NonPublic | BindingFlags.Instance, null, new[] { typeof(RdNode) }, null)
                    .Invoke(form, new object[] { folder });

                byte[][] packets = Receive(listener);
                Assert.Single(packets);
                // Byte 11 is the last byte of the first MAC copy (offsets 6 to 11): 0x02 belongs
                // to "down", so the online "up" desktop was not woken.
                Assert.Equal(0x02, packets[0][11]);
            }
        }
    }
}
