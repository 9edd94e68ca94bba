/*
 * Tests model types in isolation: credential references resolved against the shared
 * Setup.CredentialList, MAC address parsing and formatting, and how ConnectionPad files desktops
 * into folder nodes keyed by folder name. The only shared state is CredentialList, which the
 * credential test clears before and after it runs.
 */
using System;
using System.Linq;
using RdClient;
using RdClient.Networking;
using RdClient.RdTreeView;
using Xunit;

namespace Tests
{
    public class ModelTests
    {
        [Fact]
        public void CredentialReferenceResolvesFromTheListOrToNull()
        {
            // A credential built from a name alone refers to the list entry of that name; this
            // entry carries the real user, domain and password.
            Credential entry = new Credential("admin") { UserName = "root", Domain = "LAB", Password = Talnevik.Password.Encrypt("pw") };
            Setup.CredentialList.Clear();
            Setup.CredentialList.Add(entry);

            // Resolution returns the list's own instance; a name not in the list gives null.
            Assert.Same(entry, new Credential("admin").GetCredential());
            Assert.Null(new Credential("missing").GetCredential());
            Credential typed = new Credential("user", Talnevik.Password.Encrypt("secret"), "DOM");
            // A credential given a user and password resolves to itself without consulting the
            // list.
            Assert.Same(typed, typed.GetCredential());
            Setup.CredentialList.Clear();
        }

        [Fact]
        public void MACAddressParsesValidatesAndDisplays()
        {
            // Colons, dashes, dots and no separator at all are accepted in one string, and
            // lower-case hex comes out in upper case.
            MACAddress mac = MACAddress.Parse("00:1a:2B-3c4d.5E");
            Assert.Equal("00-1A-2B-3C-4D-5E", mac.Display());
            // ToString gives the twelve hex digits bare; Display puts dashes between the pairs.
            Assert.Equal("001A2B3C4D5E", mac.ToString());
            Assert.Equal(string.Empty, MACAddress.Parse(string.Empty).ToString());
            Assert.True(MACAddress.Validate("00-1A-2B-3C-4D-5E"));
            // Five groups, or a non-hex digit such as G, fail validation; Parse throws
            // ArgumentException on text it cannot read.
            Assert.False(MACAddress.Validate("00-1A-2B-3C-4D"));
            Assert.False(MACAddress.Validate("00-1A-2B-3C-4D-5G"));
            Assert.Throws<ArgumentException>(() => MACAddress.Parse("xyz"));
            // MACAddressList joins the displayed forms with commas, in array order.
            Assert.Equal("00-1A-2B-3C-4D-5E,00-00-00-00-00-01", MACAddress.MACAddressList(new[] { mac, MACAddress.Parse("000000000001") }));
        }

        [Fact]
        public void ConnectionPadAddsIntoFoldersByKeyInsertsAndFinds()
        {
            StartTests.Logging();
            using (ConnectionPad pad = new ConnectionPad())
            {
                pad.AddNode(new RemoteDesktop("one", DefaultType.RDP) { MACAddresses = new MACAddress[0] }, "Lab");
                pad.AddNode(new RemoteDesktop("two", DefaultType.VNC) { MACAddresses = new MACAddress[0] }, "Lab");
                pad.AddNode(new RemoteDesktop("three", DefaultType.RDP) { MACAddresses = new MACAddress[0] }, "Office");

                // AddNode makes one folder per distinct name, so three desktops in Lab, Lab and
                // Office give two folders.
                RdNodeCollection folders = pad.RdView.RootNode.Nodes;
                Assert.Equal(2, folders.Count);
                Assert.True(folders.ContainsKey("Lab"));
                Assert.Equal(new[] { "one", "two" }, folders["Lab"].Nodes.Cast<RdNode>().Select(n => n.Text));
                Assert.Equal(NodeType.Folder, folders["Office"].NodeType);

                RdNode moved = folders["Lab"].Nodes[1];
                folders["Lab"].Nodes.Remove(moved);
                // Insert returns the node it placed, here moving "two" ahead of "one".
                Assert.Same(moved, folders["Lab"].Nodes.Insert(0, moved));
                Assert.Equal(new[] { "two", "one" }, folders["Lab"].Nodes.Cast<RdNode>().Select(n => n.Text));

                // Find with true searches every level, so the desktop under Office is found from
                // the view's top.
                RdNode[] found = pad.RdView.Nodes.Find("three", true);
                Assert.Same(folders["Office"], found.Single().Parent);
                Assert.Equal("three", found[0].Desktop.Name);
            }
        }
    }
}
