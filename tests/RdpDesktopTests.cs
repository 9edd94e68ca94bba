/*
 * Drives RdpDesktopPad and HyperVDesktopPad through connect, disconnect and failure paths inside a
 * shown form that holds a DockPanel. Each test instance gets a loopback TcpListener on a port the
 * OS chooses, and Desktop and HyperVDesktop point their settings at that port. Connect builds the
 * pad and records every ConnectionStateUpdate in states and every StatusUpdate in messages for the
 * asserts. Pump keeps the message loop running while a test waits for events. Dispose stops the
 * listener, disposes the form and removes any WMI state folder HyperVDesktop created.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using AxMSTSCLib;
using RdClient;
using RdClient.Properties;
using RdClient.RdTreeView;
using Talnevik;
using WeifenLuo.WinFormsUI.Docking;
using Xunit;

namespace Tests
{
    /// <summary>
    /// The RDP and Hyper-V pads over the Remote Desktop control stand-in, each test against a TCP
    /// listener of its own on 127.0.0.1.
    /// </summary>
    public sealed class RdpDesktopTests : IDisposable
    {
        private readonly Form form = new Form();
        private readonly DockPanel panel = new DockPanel { Dock = DockStyle.Fill };
        /// <summary>
        /// Port 0 lets the OS pick a free port; Port reads it back once the listener has started.
        /// </summary>
        private readonly TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
        private readonly List<ConnectionState> states = new List<ConnectionState>();
        private readonly List<string> messages = new List<string>();
        /// <summary>
        /// Set only by HyperVDesktop, so Dispose deletes a folder only when one was created.
        /// </summary>
        private string wmiState;

        public RdpDesktopTests()
        {
            this.form.Controls.Add(this.panel);
            this.form.Show();
            this.listener.Start();
        }

        /// <summary>
        /// LocalEndpoint holds the chosen port only after Start, which the constructor calls.
        /// </summary>
        private int Port => ((IPEndPoint)this.listener.LocalEndpoint).Port;

        public void Dispose()
        {
            this.listener.Stop();
            this.form.Dispose();
            if (this.wmiState != null)
            {
                Directory.Delete(this.wmiState, true);
            }
        }

        [Fact]
        public void ConnectsThenDisconnectsLocally()
        {
            RdNode node = this.Connect(this.Desktop("alice"));
            // Connect has already started the connection, so AcceptTcpClient returns once the
            // pad's socket arrives.
            using (TcpClient server = this.listener.AcceptTcpClient())
            {
                Assert.True(Pump(() => this.states.Contains(ConnectionState.Connected)));
                // Exactly Connecting then Connected, with nothing in between.
                Assert.Equal(new[] { ConnectionState.Connecting, ConnectionState.Connected }, this.states.ToArray());
                Assert.Same(node.DesktopPad, this.panel.ActiveDocument);
                Assert.True(node.DesktopWidth > 0 && node.DesktopHeight > 0);

                node.DesktopPad.SendCtrlAltDel();
                byte[] keys = new byte[6];
                server.ReceiveTimeout = 5000;
                // Read may return fewer bytes than asked, so the loop advances n by each read
                // until all six have arrived; ReceiveTimeout fails a missing byte after five
                // seconds instead of hanging.
                for (int n = 0; n < 6; n += server.GetStream().Read(keys, n, 6 - n))
                {
                }
                Assert.Equal(new byte[] { 0x1d, 0x38, 0x53, 0xd3, 0xb8, 0x9d }, keys);
                node.DesktopPad.TakeScreenshot();
                // Status messages arrive in call order, both formatted with the desktop name
                // "desk".
                Assert.Equal(string.Format(Strings.CtrlAltDelSentMsg, "desk"), this.messages[0]);
                Assert.Equal(string.Format(Strings.txtScreenshotSavedMsg, "desk"), this.messages[1]);

                node.DesktopPad.Disconnect();
                Assert.True(Pump(() => this.states.Contains(ConnectionState.Disconnected)));
                // A local disconnect records code 1, then the pad's form is disposed and removed
                // from the panel.
                Assert.Equal(1, node.DiscReasonCode);
                Assert.Equal("Local disconnection.", MainForm.GetDiscReasonText(node.DiscReasonCode));
                Assert.True(((Form)node.DesktopPad).IsDisposed);
                Assert.Empty(this.panel.Documents);
                // A read returning 0 shows the pad closed its end of the socket.
                Assert.Equal(0, server.GetStream().Read(keys, 0, 6));
            }
        }

        [Fact]
        public void ListenerClosingDisconnects()
        {
            RdNode node = this.Connect(this.Desktop("alice"));
            // Closing the accepted socket at once drops the session from the server's side; either
            // code 2 or code 3 is accepted.
            this.listener.AcceptTcpClient().Close();
            Assert.True(Pump(() => this.states.Contains(ConnectionState.Disconnected)));
            Assert.Contains(node.DiscReasonCode, new[] { 2, 3 });
            Assert.StartsWith("Remote disconnection", MainForm.GetDiscReasonText(node.DiscReasonCode));
        }

        [Fact]
        public void RefusedPortGives516()
        {
            RemoteDesktop desktop = this.Desktop("alice");
            // With the listener stopped, the port refuses, and the pad goes straight from
            // Connecting to Disconnected with code 516.
            this.listener.Stop();
            RdNode node = this.Connect(desktop);
            Assert.True(Pump(() => this.states.Contains(ConnectionState.Disconnected)));
            Assert.Equal(new[] { ConnectionState.Connecting, ConnectionState.Disconnected }, this.states.ToArray());
            Assert.Equal(516, node.DiscReasonCode);
            Assert.Equal("The connection could not be established.", MainForm.GetDiscReasonText(516));
        }

        [Theory]
        [InlineData(0x300001e, 1)]
        [InlineData(0x3000008, 0x1104)]
        [InlineData(0x3000016, 0x508)]
        public void RdpPadMapsDisconnectReasons(int reason, int code)
        {
            // The pad is shown but never connected. The private OnDisconnected handler is invoked
            // with a raw reason, and DiscReasonCode must hold the mapped code, for example
            // 0x300001e becomes 1.
            RdNode node = new RdNode(this.Desktop("alice"));
            RdpDesktopPad pad = new RdpDesktopPad(node);
            pad.Show(this.panel);
            typeof(RdpDesktopPad).GetMethod("OnDisconnected", BindingFlags.Instance | BindingFlags.NonPublic)
                .Invoke(pad, new object[] { null, new IMsTscAxEvents_OnDisconnectedEvent(reason) });
            Assert.Equal(code, node.DiscReasonCode);
        }

        [Fact]
        public void ConnectWithoutUserNameFails()
        {
            // An empty user name fails inside Connect before any state update or TCP connection.
            RdClientException e = Assert.Throws<RdClientException>(() => this.Connect(this.Desktop(string.Empty)));
            Assert.Equal(string.Format(Strings.InvalidUserCredential, "RDP"), e.Message);
            Assert.Empty(this.states);
            Assert.False(this.listener.Pending());
        }

        [Fact]
        public void HyperVConnectFindsItsVirtualMachine()
        {
            RdNode node = this.Connect(this.HyperVDesktop("vm1"));
            Assert.True(Pump(() => this.states.Contains(ConnectionState.Connected)));
            // The pad's first child is the RDP control: PCB carries the VM guid from the state
            // file, and RDPPort carries the listener's port.
            AxMsRdpClient9NotSafeForScripting control = (AxMsRdpClient9NotSafeForScripting)((Control)node.DesktopPad).Controls[0];
            Assert.Equal("1A2B3C4D-0000-0000-0000-000000000001", control.AdvancedSettings9.PCB);
            Assert.Equal(this.Port, control.AdvancedSettings9.RDPPort);
            Assert.False(control.NegotiateSecurityLayer);
            node.DesktopPad.Disconnect();
            Assert.True(Pump(() => this.states.Contains(ConnectionState.Disconnected)));
        }

        [Fact]
        public void HyperVConnectToMissingMachineFails()
        {
            RdClientException e = Assert.Throws<RdClientException>(() => this.Connect(this.HyperVDesktop("vm2")));
            Assert.Equal(string.Format(Strings.VirtualMachineNotFound, "127.0.0.1"), e.Message);
            Assert.False(this.listener.Pending());
        }

        /// <summary>Runs the message loop until the condition holds or ten seconds pass.</summary>
        private static bool Pump(Func<bool> condition)
        {
            // 500 rounds of 20 ms make the ten seconds; the final check lets a condition met
            // during the last round still count.
            for (int i = 0; i < 500 && !condition(); i++)
            {
                Application.DoEvents();
                Thread.Sleep(20);
            }
            return condition();
        }

        private RemoteDesktop Desktop(string user)
        {
            // Every desktop is named "desk", the name the status messages quote.
            RemoteDesktop desktop = new RemoteDesktop("desk", DefaultType.RDP) { Hostname = "127.0.0.1" };
            desktop.RDP.Host.Port = this.Port;
            desktop.RDP.Credential = new Credential(user, Password.Encrypt("secret"), "LAB");
            return desktop;
        }

        /// <summary>A desktop on the Hyper-V host 127.0.0.1, whose WMI state knows vm1.</summary>
        private RemoteDesktop HyperVDesktop(string vm)
        {
            // A new random folder is made on each call, and the field keeps it for Dispose.
            this.wmiState = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
            Directory.CreateDirectory(this.wmiState);
            File.WriteAllText(Path.Combine(this.wmiState, "127.0.0.1.xml"), "<host><vm name=\"vm1\" guid=\"1A2B3C4D-0000-0000-0000-000000000001\" state=\"2\"/></host>");
            Environment.SetEnvironmentVariable("RDCLIENT_WMI_STATE", this.wmiState);
            // The desktop's name and Hostname carry the VM name, while the Hyper-V host name and
            // port go into the HyperV settings.
            RemoteDesktop desktop = new RemoteDesktop(vm, DefaultType.HyperV) { Hostname = vm };
            desktop.HyperV.Host.Name = "127.0.0.1";
            desktop.HyperV.Host.Port = this.Port;
            desktop.HyperV.Credential = new Credential("admin", Password.Encrypt("secret"), "LAB");
            return desktop;
        }

        /// <summary>Builds the pad as MainForm.ConnectionConnect does, then connects.</summary>
        private RdNode Connect(RemoteDesktop desktop)
        {
            RdNode node = new RdNode(desktop);
            // HyperV desktops get HyperVDesktopPad; every other type gets RdpDesktopPad.
            node.DesktopPad = desktop.DefaultDesktop == DefaultType.HyperV ? (IDesktopPad)new HyperVDesktopPad(node) : new RdpDesktopPad(node);
            node.DesktopPad.TabText = node.Text;
            // Reset so a code left from an earlier run cannot pass for this connection's.
            node.DiscReasonCode = 0;
            node.DesktopPad.Show(this.panel);
            // Handlers are attached before Connect, so the first update, Connecting, is recorded.
            node.DesktopPad.ConnectionStateUpdate += (n, s) =>
            {
                n.ConnectionState = s;
                this.states.Add(s);
            };
            node.DesktopPad.StatusUpdate += e => this.messages.Add(e.Message);
            node.DesktopPad.Connect();
            return node;
        }
    }
}
