/*
 * Exercises the connection editor, the connection tree, the properties list and the options dialog
 * on a real MainForm, driving them as a user would. Text is set on controls so their change
 * handlers run, buttons are clicked with PerformClick, and private handlers, fields and properties
 * are reached by reflection. Every test starts from OpenMain, which empties the static Setup
 * credential list and folders and the tree, since those outlive a single form. Desktop adds a node
 * and leaves it selected, and Edit opens the editor on whatever is selected, so the order of these
 * calls decides what a dialog starts from. Results are read back from the RdNode tree and its
 * RemoteDesktop objects.
 */
using System;
using System.Drawing;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using RdClient;
using RdClient.RdTreeView;
using Xunit;
using static Tests.StartTests;

namespace Tests
{
    public class EditorTests
    {
        /// <summary>
        /// Clears the credential list and folders before opening the form, and the tree and
        /// credential list again after it, so each test starts empty whatever opening the form
        /// filled in; the pad is handed out because most helpers need it.
        /// </summary>
        private static MainForm OpenMain(out ConnectionPad pad)
        {
            Setup.CredentialList.Clear();
            Setup.folders.Clear();
            MainForm form = Open();
            pad = Field<ConnectionPad>(form, "connectionPad");
            pad.RdView.RootNode.Nodes.Clear();
            Setup.CredentialList.Clear();
            return form;
        }

        /// <summary>
        /// Looks only among non-public instance methods declared on the owner's own runtime type,
        /// so an inherited handler gives null and Invoke then throws a NullReferenceException;
        /// exceptions raised inside the handler come back wrapped in TargetInvocationException.
        /// </summary>
        private static void Call(object owner, string name, params object[] args)
        {
            owner.GetType().GetMethod(name, BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly).Invoke(owner, args);
        }

        /// <summary>
        /// Shows the editor without blocking and pumps pending messages once, so its load handling
        /// has run before a test reads or sets its controls; the tests show that Edit and Copy
        /// modes start from the pad's selected node.
        /// </summary>
        private static Editor Edit(ConnectionPad pad, EditMode mode)
        {
            Editor editor = new Editor(pad, mode);
            editor.Show();
            Application.DoEvents();
            return editor;
        }

        /// <summary>
        /// Setting Text raises TextChanged as typing would, so the form's checks and colours
        /// update; setting the text a box already holds raises nothing.
        /// </summary>
        private static void Type(Form form, string name, string text)
        {
            Field<Control>(form, name).Text = text;
        }

        /// <summary>
        /// Adds an RDP desktop whose host equals its name and which has no MAC addresses, into the
        /// named folder, which the tests show AddNode creates when missing; the node is read back
        /// from SelectedNode, so this relies on AddNode selecting what it adds.
        /// </summary>
        private static RdNode Desktop(ConnectionPad pad, string folder, string name)
        {
            pad.AddNode(new RemoteDesktop(name, DefaultType.RDP) { Hostname = name, MACAddresses = new RdClient.Networking.MACAddress[0] }, folder);
            return pad.SelectedNode;
        }

        /// <summary>
        /// Child texts in tree order, so assertions check order as well as membership.
        /// </summary>
        private static string[] Names(RdNode node)
        {
            return node.Nodes.Cast<RdNode>().Select(n => n.Text).ToArray();
        }

        [Fact]
        public void AddFillsEveryTabAndLandsInNewThenSelectedFolder()
        {
            using (MainForm form = OpenMain(out ConnectionPad pad))
            {
                Setup.CredentialList.Add(new Credential("Admin"));
                Editor editor = Edit(pad, EditMode.Add);
                Button ok = Field<Button>(editor, "btnOk");
                // With the tree empty there is no folder to pick, so only the create-folder choice
                // is open, and the still-empty name is flagged.
                Assert.False(Field<RadioButton>(editor, "SelectFolder").Enabled);
                Assert.True(Field<RadioButton>(editor, "CreateFolder").Checked);
                Assert.Equal(Color.LightCoral, Field<TextBox>(editor, "ConnectionName").BackColor);

                Type(editor, "ConnectionName", "srv1");
                Type(editor, "HostName", "host1");
                // OK stays off after name and host, and again after a default type is chosen,
                // until the new folder also has a name.
                Assert.False(ok.Enabled);
                // The handler is called directly with the RDPDefault box as sender; the saved
                // desktop ends with DefaultType.RDP.
                Call(editor, "OnDefaultClick", Field<CheckBox>(editor, "RDPDefault"), EventArgs.Empty);
                Assert.False(ok.Enabled);
                Type(editor, "CreateFolderText", "Lab");
                Assert.True(ok.Enabled);

                // Index 2 of the window mode list and index 1 of the audio list come back below as
                // WindowMode.Fullscreen and AudioMode.PlayOnServer.
                Field<NumericUpDown>(editor, "RDPPort").Value = 3390;
                Field<ComboBox>(editor, "RDPWindowMode").SelectedIndex = 2;
                Field<ComboBox>(editor, "RDPAudioMode").SelectedIndex = 1;
                Field<CheckBox>(editor, "AdminMode").Checked = true;
                // Choosing individual VNC credentials makes the typed user, domain and password
                // the VNC credential, while RDP keeps the credential list.
                Field<RadioButton>(editor, "VNCSelectIndividualCredential").Checked = true;
                Type(editor, "VNCUsername", "bob");
                Type(editor, "VNCDomain", "LAB");
                Type(editor, "VNCPassword", "pw");
                Field<NumericUpDown>(editor, "VNCPort").Value = 5901;
                // The Hyper-V port starts disabled while no Hyper-V host is entered.
                Assert.False(Field<NumericUpDown>(editor, "HyperVPort").Enabled);
                Type(editor, "HyperVHostname", "hv");
                Field<NumericUpDown>(editor, "HyperVPort").Value = 2180;
                Field<ComboBox>(editor, "HyperVWindowMode").SelectedIndex = 1;
                Field<CheckBox>(editor, "UseGateway").Checked = true;
                Type(editor, "GWHostname", "gw");
                Field<TabControl>(editor, "tabControl").SelectedIndex = 3;
                ListBox macs = Field<ListBox>(editor, "MACAddresses");
                // The third address repeats the second in other case, so only two entries are
                // kept. Removing entry 0 then leaves aabbccddeeff, shown below as
                // AA-BB-CC-DD-EE-FF.
                foreach (string mac in new[] { "001A2B3C4D5E", "aabbccddeeff", "AABBCCDDEEFF" })
                {
                    Type(editor, "MACAddressText", mac);
                    Field<Button>(editor, "MACAddressAdd").PerformClick();
                }
                Assert.Equal(2, macs.Items.Count);
                macs.SelectedIndex = 0;
                Field<Button>(editor, "MACAddressRemove").PerformClick();
                ok.PerformClick();

                // The new folder Lab was created at the root and holds the desktop as its first
                // child, which is also left selected.
                RdNode node = pad.RdView.RootNode.Nodes["Lab"].Nodes[0];
                Assert.Same(node, pad.SelectedNode);
                RemoteDesktop d = node.Desktop;
                Assert.Equal(new object[] { "srv1", "host1", DefaultType.RDP, 3390, WindowMode.Fullscreen, AudioMode.PlayOnServer, true },
                    new object[] { d.Name, d.Hostname, d.DefaultDesktop, d.RDP.Host.Port, d.RDP.WindowMode, d.RDP.AudioMode, d.RDP.AdminMode });
                // RDP credentials were left on the credential list, so the desktop refers to its
                // only entry, Admin, by name.
                Assert.True(d.RDP.Credential.UseCredentialList);
                Assert.Equal("Admin", d.RDP.Credential.Name);
                Assert.Equal(new[] { "bob", "LAB" }, new[] { d.VNC.Credential.UserName, d.VNC.Credential.Domain });
                // The password is stored encrypted, and Password.Decrypt gives the typed text
                // back.
                Assert.NotEqual("pw", d.VNC.Credential.Password);
                Assert.Equal("pw", Talnevik.Password.Decrypt(d.VNC.Credential.Password));
                Assert.Equal(new object[] { 5901, "hv", 2180, WindowMode.Maximized, true, "gw" },
                    new object[] { d.VNC.Host.Port, d.HyperV.Host.Name, d.HyperV.Host.Port, d.HyperV.WindowMode, d.UseGateway, d.GatewayServer });
                Assert.Equal(new[] { "AA-BB-CC-DD-EE-FF" }, d.MACAddresses.Select(m => m.Display()));

                // With a desktop selected, its folder is preselected.
                editor = Edit(pad, EditMode.Add);
                Assert.True(Field<RadioButton>(editor, "SelectFolder").Checked);
                Assert.Equal("Lab", Field<ComboBox>(editor, "SelectFolderCombo").SelectedItem);
                Type(editor, "ConnectionName", "srv2");
                Type(editor, "HostName", "host2");
                // VNCDefault as sender makes VNC the default type of srv2.
                Call(editor, "OnDefaultClick", Field<CheckBox>(editor, "VNCDefault"), EventArgs.Empty);
                Field<Button>(editor, "btnOk").PerformClick();
                // srv2 is appended after srv1 in the same folder and becomes the selected node.
                Assert.Equal(new[] { "srv1", "srv2" }, Names(pad.RdView.RootNode.Nodes["Lab"]));
                Assert.Equal(DefaultType.VNC, pad.SelectedNode.Desktop.DefaultDesktop);
            }
        }

        [Fact]
        public void CopyAddsAnIndependentCloneAndEditMovesToAnotherFolder()
        {
            using (MainForm form = OpenMain(out ConnectionPad pad))
            {
                // Desktop leaves srv1 selected, so Copy below starts from it; its credential, MAC
                // list and status flag are set afterwards on the same RemoteDesktop object.
                RdNode source = Desktop(pad, "Lab", "srv1");
                source.Desktop.RDP.Credential = new Credential("alice", Talnevik.Password.Encrypt("pw"), "LAB");
                source.Desktop.MACAddresses = new[] { RdClient.Networking.MACAddress.Parse("001A2B3C4D5E") };
                source.Desktop.SuppressStatusCheck = true;

                Editor editor = Edit(pad, EditMode.Copy);
                // The copy's fields are filled from the source, including the RDP user name.
                Assert.Equal("alice", Field<TextBox>(editor, "RDPUsername").Text);
                Type(editor, "ConnectionName", "srv2");
                Field<Button>(editor, "btnOk").PerformClick();
                RdNode copy = pad.SelectedNode;
                Assert.Equal(new[] { "srv1", "srv2" }, Names(pad.RdView.RootNode.Nodes["Lab"]));
                // The copy has its own RemoteDesktop: renaming it to srv2 left the source's name
                // alone, while the encrypted password, the MAC address and SuppressStatusCheck
                // carried over.
                Assert.NotSame(source.Desktop, copy.Desktop);
                Assert.Equal("srv1", source.Desktop.Name);
                Assert.Equal("pw", Talnevik.Password.Decrypt(copy.Desktop.RDP.Credential.Password));
                // ToString gives the hex digits without separators, unlike Display, which the
                // first test shows with dashes.
                Assert.Equal("001A2B3C4D5E", copy.Desktop.MACAddresses.Single().ToString());
                Assert.True(copy.Desktop.SuppressStatusCheck);

                // Edit moves srv1 into a new folder; Lab keeps srv2.
                pad.RdView.SelectedNode = source;
                // Edit starts from the selected node again, and its title names the desktop.
                editor = Edit(pad, EditMode.Edit);
                Assert.Contains("srv1", editor.Text);
                Field<RadioButton>(editor, "CreateFolder").Checked = true;
                Type(editor, "CreateFolderText", "Prod");
                Type(editor, "Description", "moved");
                Field<Button>(editor, "btnOk").PerformClick();
                // The very node moves to the new Prod folder rather than being recreated, and
                // keeps the changed description.
                Assert.Same(source, pad.RdView.RootNode.Nodes["Prod"].Nodes[0]);
                Assert.Equal("moved", source.Desktop.Description);
                Assert.Equal(new[] { "srv2" }, Names(pad.RdView.RootNode.Nodes["Lab"]));
            }
        }

        [Fact]
        public void OkStaysOffWhileConnectedAndSelectedFolderFollowsTheRadioButtons()
        {
            using (MainForm form = OpenMain(out ConnectionPad pad))
            {
                // A folder listed earlier whose name starts with the node's folder's name.
                Desktop(pad, "Lab 2", "srv9");
                Desktop(pad, "Prod", "srv0");
                RdNode node = Desktop(pad, "Lab", "srv1");
                // While the selected desktop is connected, the editor opens with OK off.
                node.ConnectionState = ConnectionState.Connected;
                Editor editor = Edit(pad, EditMode.Edit);
                Assert.False(Field<Button>(editor, "btnOk").Enabled);
                node.ConnectionState = ConnectionState.Disconnected;
                // UpdateButtons is called directly so that OK is evaluated again after the state
                // change.
                Call(editor, "UpdateButtons");
                Assert.True(Field<Button>(editor, "btnOk").Enabled);

                // SelectedFolder is non-public; it reports the folder the desktop would go to
                // under the current radio buttons, combo box and new-folder text.
                PropertyInfo selected = typeof(Editor).GetProperty("SelectedFolder", BindingFlags.NonPublic | BindingFlags.Instance);
                ComboBox combo = Field<ComboBox>(editor, "SelectFolderCombo");
                // The exact folder Lab is chosen even though Lab 2, listed first, starts with the
                // same text.
                Assert.Equal("Lab", selected.GetValue(editor));
                combo.SelectedItem = "Prod";
                Assert.Equal("Prod", selected.GetValue(editor));
                Field<RadioButton>(editor, "CreateFolder").Checked = true;
                // An empty new-folder name turns OK off.
                Type(editor, "CreateFolderText", "");
                Assert.False(Field<Button>(editor, "btnOk").Enabled);
                Type(editor, "CreateFolderText", "New");
                Assert.Equal("New", selected.GetValue(editor));
                // A new folder named like an existing one keeps the current folder.
                Type(editor, "CreateFolderText", "Prod");
                Assert.Equal("Lab", selected.GetValue(editor));
                // The editor is closed by hand, since the using block disposes only the main form.
                editor.Close();
            }
        }

        [Fact]
        public void PadAddsEditsAndRemovesNodes()
        {
            using (MainForm form = OpenMain(out ConnectionPad pad))
            {
                RdNode a = Desktop(pad, "Lab", "a");
                RdNode b = Desktop(pad, "Lab", "b");
                RdNode lab = a.Parent;
                // Editing a desktop into the folder it already sits in keeps its place.
                pad.EditNode(a, lab, "Lab");
                Assert.Equal(new[] { "a", "b" }, Names(lab));

                // Moving a to Prod creates Prod after Lab at the root.
                pad.EditNode(a, lab, "Prod");
                Assert.Equal(new[] { "Lab", "Prod" }, Names(pad.RdView.RootNode));
                // Once b leaves too, the emptied Lab folder is gone, and b follows a in Prod.
                pad.EditNode(b, lab, "Prod");
                Assert.Equal(new[] { "Prod" }, Names(pad.RdView.RootNode));
                Assert.Equal(new[] { "a", "b" }, Names(pad.RdView.RootNode.Nodes["Prod"]));

                RdNode prod = a.Parent;
                pad.RemoveNode(prod);
                pad.RemoveNode(a);
                Assert.Equal(new[] { "b" }, Names(prod));
                // Removing b, the last desktop, leaves the root empty, with no folder left over.
                pad.RemoveNode(b);
                Assert.Empty(Names(pad.RdView.RootNode));
            }
        }

        [Fact]
        public void MenusAndPropertiesFollowTheSelectedNode()
        {
            using (MainForm form = OpenMain(out ConnectionPad pad))
            {
                // The property rows are read from the list view named listView inside the
                // properties pad.
                ListView properties = Find<ListView>(Field<PropertiesPad>(form, "propertiesPad"), "listView");
                RdNode a = Desktop(pad, "Lab", "a");
                // A desktop without a default type shows its name, and Unknown for type and port.
                pad.AddNode(new RemoteDesktop("b", DefaultType.Unknown) { Hostname = "b", MACAddresses = new RdClient.Networking.MACAddress[0] }, "Lab");
                RdNode b = pad.SelectedNode;
                // The second column of the first five rows is checked; the fifth is empty for this
                // desktop.
                Assert.Equal(new[] { "b", RdClient.Properties.Strings.Unknown, "b", RdClient.Properties.Strings.Unknown, "" },
                    properties.Items.Cast<ListViewItem>().Take(5).Select(i => i.SubItems[1].Text));

                // Another node's session leaves the selected node's menus and properties.
                pad.RdView.SelectedNode = a;
                form.OnConnectionStateUpdate(b, ConnectionState.Connected);
                Assert.True(Field<ToolStripMenuItem>(form, "menuConnectionConnect").Enabled);
                Assert.Equal("a", properties.Items[0].SubItems[1].Text);
                // Only a state change of the selected node turns Connect off.
                form.OnConnectionStateUpdate(a, ConnectionState.Connected);
                Assert.False(Field<ToolStripMenuItem>(form, "menuConnectionConnect").Enabled);
            }
        }

        /// <summary>
        /// Simulates a drop without a real drag. Messages are pumped so the tree has laid out and
        /// Bounds holds the target's rectangle, and the target's centre is turned into screen
        /// coordinates, as DragEventArgs carries them. The private dragnode field is set to the
        /// dragged node, since no drag start has set it. The drop handler gets a null data object.
        /// </summary>
        private static void Drop(ConnectionPad pad, RdNode drag, RdNode target)
        {
            Application.DoEvents();
            Rectangle r = target.Bounds;
            Point p = pad.RdView.PointToScreen(new Point(r.X + r.Width / 2, r.Y + r.Height / 2));
            typeof(ConnectionPad).GetField("dragnode", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(pad, drag);
            Call(pad, "OnDragDrop", pad.RdView, new DragEventArgs(null, 0, p.X, p.Y, DragDropEffects.Move, DragDropEffects.Move));
        }

        [Fact]
        public void MoveUpAndDownReorderTheSelectedNode()
        {
            using (MainForm form = OpenMain(out ConnectionPad pad))
            {
                // d3, added last, is the selected node the menu items act on.
                Desktop(pad, "A", "d1");
                Desktop(pad, "A", "d2");
                RdNode d3 = Desktop(pad, "A", "d3");
                RdNode a = pad.RdView.RootNode.Nodes["A"];

                // Moving up from the bottom, d3 swaps with d2; the second call brings it to the
                // top, and the third, made at the top, changes nothing.
                Call(form, "menuConnectionMoveUp_Click", form, EventArgs.Empty);
                Assert.Equal(new[] { "d1", "d3", "d2" }, Names(a));
                Call(form, "menuConnectionMoveUp_Click", form, EventArgs.Empty);
                Call(form, "menuConnectionMoveUp_Click", form, EventArgs.Empty);
                Assert.Equal(new[] { "d3", "d1", "d2" }, Names(a));
                // Moving down swaps it back below d1 and leaves d3 selected.
                Call(form, "menuConnectionMoveDown_Click", form, EventArgs.Empty);
                Assert.Equal(new[] { "d1", "d3", "d2" }, Names(a));
                Assert.Same(d3, pad.SelectedNode);
            }
        }

        [Fact]
        public void DragAndDropMovesDesktopsAndFoldersButNotFoldersOntoDesktops()
        {
            using (MainForm form = OpenMain(out ConnectionPad pad))
            {
                RdNode d1 = Desktop(pad, "A", "d1");
                RdNode d2 = Desktop(pad, "A", "d2");
                RdNode d3 = Desktop(pad, "A", "d3");
                RdNode x = Desktop(pad, "B", "x");
                Desktop(pad, "C", "y");
                RdNode root = pad.RdView.RootNode;
                RdNode a = root.Nodes["A"], b = root.Nodes["B"], c = root.Nodes["C"];

                // A drag from outside the tree is refused.
                DragEventArgs outside = new DragEventArgs(new DataObject("text"), 0, 0, 0, DragDropEffects.All, DragDropEffects.None);
                Call(pad, "OnDragEnter", pad.RdView, outside);
                Assert.Equal(DragDropEffects.None, outside.Effect);

                // A folder dropped onto a desktop is refused: the root order is unchanged.
                Drop(pad, a, x);
                Assert.Equal(new[] { "A", "B", "C" }, Names(root));

                // A node dragged up onto a sibling lands before it, and one dragged down lands
                // after it. d3 from index 2 onto d1 at 0 gives d3 d1 d2, then d3 from 0 onto d2 at
                // 2 gives d1 d2 d3.
                Drop(pad, d3, d1);
                Assert.Equal(new[] { "d3", "d1", "d2" }, Names(a));
                Drop(pad, d3, d2);
                Assert.Equal(new[] { "d1", "d2", "d3" }, Names(a));

                // Folders follow the same rule at the root: C from index 2 onto A goes before it,
                // then from 0 onto B goes after it.
                Drop(pad, c, a);
                Assert.Equal(new[] { "C", "A", "B" }, Names(root));
                Drop(pad, c, b);
                Assert.Equal(new[] { "A", "B", "C" }, Names(root));

                // A desktop dropped onto a desktop of another folder lands right after it, and its
                // old folder B, now empty, is removed.
                Drop(pad, x, d1);
                Assert.Equal(new[] { "A", "C" }, Names(root));
                Assert.Equal(new[] { "d1", "x", "d2", "d3" }, Names(a));
                // A desktop dropped onto a folder is appended to it and selected.
                Drop(pad, d2, c);
                Assert.Equal(new[] { "y", "d2" }, Names(c));
                Assert.Same(d2, pad.SelectedNode);

                // Onto itself, or the only desktop onto its own folder: nothing moves or goes.
                Drop(pad, d1, d1);
                Assert.Equal(new[] { "d1", "x", "d3" }, Names(a));
                RdNode z = Desktop(pad, "D", "z");
                // z, the only desktop of D, is dropped onto D: D is kept and still holds z.
                Drop(pad, z, root.Nodes["D"]);
                Assert.Equal(new[] { "A", "C", "D" }, Names(root));
                Assert.Equal(new[] { "z" }, Names(root.Nodes["D"]));
            }
        }

        [Fact]
        public void OptionsReachTheCredentialListOnlyThroughOk()
        {
            using (MainForm form = OpenMain(out ConnectionPad pad))
            {
                Setup.CredentialList.Add(new Credential("Old") { UserName = "u", Domain = "D", Password = Talnevik.Password.Encrypt("p") });
                Options options = new Options();
                options.Show();
                Application.DoEvents();
                Button add = Field<Button>(options, "CLAdd");
                // The dialog loads Old and shows its password decrypted.
                Assert.Equal("p", Field<TextBox>(options, "CLPassword").Text);
                // An update, an empty password that turns Add off and flags the box, and an add
                // all happen in this dialog, which is then closed without OK, so the shared list
                // keeps user u.
                Type(options, "CLUsername", "x");
                Field<Button>(options, "CLUpdate").PerformClick();
                Type(options, "CLPassword", "");
                Assert.False(add.Enabled);
                Assert.Equal(Color.LightCoral, Field<TextBox>(options, "CLPassword").BackColor);
                Type(options, "CLPassword", "s3cret");
                add.PerformClick();
                options.Close();
                Assert.Equal("u", Setup.CredentialList.Single().UserName);

                // In a second dialog Admin is added, its user is changed to bob, and Old, at index
                // 0, is removed; until OK the shared list still holds only Old.
                options = new Options();
                options.Show();
                Application.DoEvents();
                Type(options, "CLName", "Admin");
                Type(options, "CLUsername", "alice");
                Type(options, "CLPassword", "s3cret");
                Field<Button>(options, "CLAdd").PerformClick();
                Type(options, "CLUsername", "bob");
                Field<Button>(options, "CLUpdate").PerformClick();
                Field<ComboBox>(options, "CredentialListCombo").SelectedIndex = 0;
                Field<Button>(options, "CLRemove").PerformClick();
                Assert.Equal(new[] { "Old" }, Setup.CredentialList.Select(c => c.Name));
                Field<Button>(options, "Ok").PerformClick();

                Credential admin = Setup.CredentialList.Single();
                // Admin keeps domain D, which the domain box still showed from Old, since no
                // domain was typed.
                Assert.Equal(new[] { "Admin", "bob", "D" }, new[] { admin.Name, admin.UserName, admin.Domain });
                Assert.Equal("s3cret", Talnevik.Password.Decrypt(admin.Password));

                // With a desktop selected, the Connect menu offers connecting with Admin, the
                // list's only entry, using the menuConnectionConnectUsing text.
                Desktop(pad, "Lab", "srv1");
                ToolStripMenuItem connect = Field<ToolStripMenuItem>(form, "menuConnectionConnect");
                Assert.Equal(new[] { string.Format(RdClient.Properties.Strings.menuConnectionConnectUsing, "Admin") }, connect.DropDownItems.Cast<ToolStripItem>().Select(i => i.Text));
            }
        }
    }
}
