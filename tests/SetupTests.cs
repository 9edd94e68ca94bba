/*
 * Tests the static Setup store and the main window's use of it. A full object graph is written
 * with SaveAsBin, read back with LoadFromBin and compared field by field through reflection. An
 * XML sample and edited copies of it check the import and each error message. The main window is
 * then driven by keys and menu clicks to save, reopen, switch language and report failures. Setup
 * keeps its settings in static fields, so the constructor puts in fresh ones and Dispose restores
 * the instances it found, keeping tests in one process apart. Private fields, handlers and
 * controls are reached through Field, Find, Set and Key.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Runtime.Serialization.Formatters.Binary;
using System.Security.Cryptography;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using System.Windows.Forms;
using Log = CymeNixLib.Windows.Log;
using RdClient;
using RdClient.Networking;
using RdClient.Properties;
using RdClient.RdTreeView;
using Xunit;
using static Tests.StartTests;

namespace Tests
{
    /// <summary>
    /// xUnit builds one instance per test and calls Dispose after it, so every test gets its own
    /// temp file and its own restore.
    /// </summary>
    public class SetupTests : IDisposable
    {
        /// <summary>
        /// Field initializers run before the constructor body calls Fresh, so these are the objects
        /// Setup held before the test. Dispose casts them back by index, so the order here must
        /// match the casts there.
        /// </summary>
        private readonly object[] saved = { Setup.AppSettings, Setup.ConnectionPad, Setup.PropertiesPad, Setup.ProtocolPad, Setup.rootExpanded, Setup.folders, Setup.CredentialList };
        /// <summary>
        /// GetTempFileName creates an empty file with a unique name; the tests save to it and load
        /// from it, and Dispose deletes it.
        /// </summary>
        private readonly string file = Path.GetTempFileName();

        /// <summary>
        /// Setup is static: each test works on fresh settings (loading changes them in place) and
        /// leaves the ones it found.
        /// </summary>
        public SetupTests()
        {
            Fresh();
        }

        public void Dispose()
        {
            // Indexes follow the order of saved: 0 is AppSettings, 1 to 3 are the pads, 4 is
            // rootExpanded, 5 is folders and 6 is CredentialList.
            Setup.AppSettings = (AppSettings)saved[0];
            Setup.ConnectionPad = (PadSettings)saved[1];
            Setup.PropertiesPad = (PadSettings)saved[2];
            Setup.ProtocolPad = (PadSettings)saved[3];
            Setup.rootExpanded = (bool)saved[4];
            Setup.folders = (List<Folder>)saved[5];
            Setup.CredentialList = (List<Credential>)saved[6];
            File.Delete(file);
        }

        /// <summary>
        /// CallerFilePath fills source with this file's path at compile time. The sample is
        /// therefore found in the samples folder one level above the tests folder, whatever the
        /// working directory is when tests run.
        /// </summary>
        private static string Sample([CallerFilePath] string source = "")
        {
            return File.ReadAllText(Path.Combine(Path.GetDirectoryName(source), "..", "samples", "sample.rdc"));
        }

        /// <summary>
        /// Writes a private instance field by name. An unknown name makes GetField return null, and
        /// the call then throws, failing the test.
        /// </summary>
        private static void Set(object owner, string name, object value)
        {
            owner.GetType().GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).SetValue(owner, value);
        }

        /// <summary>
        /// Replaces every static field the tests read with new, empty settings. It is also called
        /// between saving and loading, so a load cannot pass just by leaving the old objects in
        /// place.
        /// </summary>
        private static void Fresh()
        {
            Setup.AppSettings = new AppSettings();
            Setup.ConnectionPad = new PadSettings(1, false, 1);
            Setup.PropertiesPad = new PadSettings(1, false, 1);
            Setup.ProtocolPad = new PadSettings(1, false, 1);
            Setup.rootExpanded = true;
            Setup.folders = new List<Folder>();
            Setup.CredentialList = new List<Credential>();
        }

        /// <summary>
        /// Every field of the two object graphs, down to strings, numbers and enums.
        /// </summary>
        private static void AssertSameFields(object expected, object actual, string path)
        {
            // Leaves are compared with Equals: null on either side, strings, primitives such as a
            // boxed bool, and enums. A null expected value against a non-null actual fails here
            // instead of recursing.
            if (expected == null || actual == null || expected is string || expected.GetType().IsPrimitive || expected.GetType().IsEnum)
            {
                Assert.True(Equals(expected, actual), path + ": " + expected + " <> " + actual);
            }
            else if (expected is CultureInfo culture)
            {
                // A CultureInfo is matched by its Name instead of by walking its fields.
                Assert.Equal(culture.Name, ((CultureInfo)actual).Name);
            }
            else if (expected is IList list)
            {
                // Arrays and lists, including the outer object[] of the test, are compared by
                // count and then item by item. The index is added to the path, as in setup[5][0]
                // for the first folder.
                Assert.Equal(list.Count, ((IList)actual).Count);
                for (int i = 0; i < list.Count; i++)
                    AssertSameFields(list[i], ((IList)actual)[i], path + "[" + i + "]");
            }
            else
            {
                // Any other object must have exactly the same runtime type. All its instance
                // fields, public and private, are then compared recursively, so property backing
                // fields are covered as well.
                Assert.Equal(expected.GetType(), actual.GetType());
                foreach (FieldInfo field in expected.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
                    AssertSameFields(field.GetValue(expected), field.GetValue(actual), path + "." + field.Name);
            }
        }

        [Fact]
        public void SaveAndLoadKeepEveryFieldOfTheSetup()
        {
            // Three desktops with different default types and non-default values, MAC lists of
            // two, zero and one entries, and credentials with and without encrypted passwords,
            // spread over two folders built with true and false.
            RemoteDesktop rdp = new RemoteDesktop("Workstation", DefaultType.RDP)
            {
                Hostname = "ws01", Description = "desk", SuppressStatusCheck = true, UseGateway = true, GatewayServer = "gw01",
                GatewayCredential = new Credential("gwuser", Talnevik.Password.Encrypt("gwpw"), "GW"),
                MACAddresses = new[] { MACAddress.Parse("00-1A-2B-3C-4D-5E"), MACAddress.Parse("02:00:00:00:00:01") }
            };
            // Holds only the name admin. The CredentialList entry of that name carries user root,
            // which the check after loading expects GetCredential to return.
            rdp.RDP.Credential = new Credential("admin");
            rdp.RDP.Host.Port = 3390;
            rdp.RDP.WindowMode = WindowMode.Fullscreen;
            rdp.RDP.AudioMode = AudioMode.DoNotPlay;
            // The chained assignment sets every one of these flags to true.
            rdp.RDP.AdminMode = rdp.RDP.WindowsKey = rdp.RDP.CacheBitmap = rdp.RDP.RedirectDisks = rdp.RDP.RedirectPrinters = true;
            rdp.RDP.RedirectPorts = rdp.RDP.RedirectDevices = rdp.RDP.AllowThemes = rdp.RDP.AllowWallpaper = true;
            RemoteDesktop vm = new RemoteDesktop("Build VM", DefaultType.HyperV) { Hostname = "build01", MACAddresses = new MACAddress[0] };
            vm.HyperV.Host.Name = "hv01";
            vm.HyperV.Credential = new Credential("builder", Talnevik.Password.Encrypt("vmpw"), "LAB");
            vm.HyperV.WindowMode = WindowMode.Maximized;
            RemoteDesktop vnc = new RemoteDesktop("Panel", DefaultType.VNC) { Hostname = "192.0.2.5", MACAddresses = new[] { MACAddress.Parse("b827eb000001") } };
            vnc.VNC.Host.Port = 5901;
            vnc.VNC.Credential = new Credential(string.Empty, Talnevik.Password.Encrypt("vncpw"), string.Empty);
            Folder office = new Folder("Office", true);
            office.Nodes.AddRange(new[] { rdp, vm });
            Folder lab = new Folder("Lab", false);
            lab.Nodes.Add(vnc);

            // Every value differs from what Fresh assigns, so a load that leaves Fresh's values in
            // place shows up as a field mismatch.
            Setup.AppSettings = new AppSettings
            {
                Culture = new CultureInfo("de-DE"), WindowState = FormWindowState.Normal, Top = 11, Left = 22, Width = 333, Height = 444,
                ShowMenuStrip = false, ShowToolStrip = false, ShowStatusStrip = false, ShowRightPads = false
            };
            Setup.ConnectionPad = new PadSettings(210, true, 211);
            // Unlike the whole numbers of the other pads, these values are fractional doubles, so
            // the round trip must keep them exactly.
            Setup.PropertiesPad = new PadSettings(0.3, false, 0.4);
            Setup.ProtocolPad = new PadSettings(330, true, 331);
            Setup.rootExpanded = false;
            Setup.folders = new List<Folder> { office, lab };
            Setup.CredentialList = new List<Credential> { new Credential("admin") { UserName = "root", Domain = "CORP", Password = Talnevik.Password.Encrypt("pw") } };
            // Fresh assigns new objects instead of changing these, so this array keeps the values
            // as they were before saving.
            object[] expected = { Setup.AppSettings, Setup.ConnectionPad, Setup.PropertiesPad, Setup.ProtocolPad, Setup.rootExpanded, Setup.folders, Setup.CredentialList };

            // Save, reset to empty settings, then load, so everything found afterwards can only
            // have come from the file.
            Setup.SaveAsBin(file);
            Fresh();
            Setup.LoadFromBin(file);

            object[] actual = { Setup.AppSettings, Setup.ConnectionPad, Setup.PropertiesPad, Setup.ProtocolPad, Setup.rootExpanded, Setup.folders, Setup.CredentialList };
            AssertSameFields(expected, actual, "setup");
            // The loaded folder list is a new object, so the field comparison is not just
            // comparing an object with itself.
            Assert.NotSame(expected[5], actual[5]);
            // The desktop's credential still resolves through the list entry named admin to user
            // root after loading.
            Assert.Equal("root", Setup.folders[0].Nodes[0].RDP.Credential.GetCredential().UserName);
            // The gateway password survives the round trip encrypted and still decrypts to its
            // plain text.
            Assert.Equal("gwpw", Talnevik.Password.Decrypt(Setup.folders[0].Nodes[0].GatewayCredential.Password));

            // A file that names a type no setup is made of is refused before anything is built.
            string key = (string)typeof(Setup).GetField("key", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null);
            // The payload is an ArrayList holding a Version, types that make up no setup. It is
            // encrypted with TripleDES under Setup's private key field.
            using (TripleDES des = new TripleDESCryptoServiceProvider())
            using (CryptoStream stream = new CryptoStream(File.Create(file), des.CreateEncryptor(Encoding.ASCII.GetBytes(key), new byte[8]), CryptoStreamMode.Write))
                new BinaryFormatter().Serialize(stream, new ArrayList { new Version(1, 0) });
            Assert.Equal(Strings.ConfigfileInvalid, Assert.Throws<RdClientException>(() => Setup.LoadFromBin(file)).Message);
            // Folders still hold the Office folder from the earlier load, so the refused file
            // replaced nothing.
            Assert.Equal("Office", Setup.folders[0].Name);
        }

        [Fact]
        public void XmlSampleImportsAndEachFaultGivesItsMessage()
        {
            string sample = Sample();
            File.WriteAllText(file, sample);
            // LoadFromBin also takes the XML sample text, not only the form SaveAsBin writes.
            Setup.LoadFromBin(file);

            Assert.Equal("en-US", Setup.AppSettings.Culture.Name);
            // The order is Top, Left, Width, Height.
            Assert.Equal(new[] { 40, 60, 1000, 700 }, new[] { Setup.AppSettings.Top, Setup.AppSettings.Left, Setup.AppSettings.Width, Setup.AppSettings.Height });
            Assert.Equal(220, Setup.ConnectionPad.Width);
            Assert.Equal(400, Setup.ProtocolPad.HideWidth);
            Assert.Equal(new[] { "Office", "Lab" }, Setup.folders.Select(f => f.Name));
            Assert.Equal(new[] { true, false }, Setup.folders.Select(f => f.Expanded));
            RemoteDesktop[] desktops = Setup.folders.SelectMany(f => f.Nodes).ToArray();
            Assert.Equal(new[] { "Workstation", "Build VM", "Test Panel" }, desktops.Select(d => d.Name));
            Assert.Equal(new[] { "RDP", "HyperV", "VNC" }, desktops.Select(d => d.DefaultDesktop.ToString()));
            // MACAddressList gives upper-case, dash-separated addresses joined by commas, and an
            // empty string for a desktop with no addresses.
            Assert.Equal(new[] { "00-1A-2B-3C-4D-5E", "", "B8-27-EB-00-00-01,B8-27-EB-00-00-02" }, desktops.Select(d => MACAddress.MACAddressList(d.MACAddresses)));
            Assert.Equal("hv01.example.com", desktops[1].HyperV.Host.Name);
            Assert.Equal(WindowMode.Maximized, desktops[1].RDP.WindowMode);
            Assert.Equal(AudioMode.PlayOnServer, desktops[2].RDP.AudioMode);
            Assert.Equal("alice", desktops[0].RDP.Credential.UserName);
            Assert.True(desktops[0].RDP.RedirectPrinters && desktops[1].RDP.AdminMode);

            // An empty entry in the MAC list is skipped; a port above 32767 is a port.
            File.WriteAllText(file, sample.Replace("<MAC>00-1A-2B-3C-4D-5E</MAC>", "<MAC>,00-1A-2B-3C-4D-5E,,B8-27-EB-00-00-01</MAC>").Replace("<Port>3389</Port>", "<Port>50000</Port>"));
            // The edited list ",00-1A-2B-3C-4D-5E,,B8-27-EB-00-00-01" has four comma parts, two of
            // them empty. The empty parts are dropped, leaving two addresses in their order. The
            // port 50000 is above the signed 16-bit limit of 32767 and still loads unchanged.
            Setup.LoadFromBin(file);
            Assert.Equal("00-1A-2B-3C-4D-5E,B8-27-EB-00-00-01", MACAddress.MACAddressList(Setup.folders[0].Nodes[0].MACAddresses));
            Assert.Equal(50000, Setup.folders[0].Nodes[0].RDP.Host.Port);

            // Each pair is the sample with one edit and the start of the message that loading must
            // throw: a changed root element name, a changed Version attribute, and a missing
            // Culture, which is wrapped in the settings-ignored message. The others are a missing
            // AudioMode and an unknown desktop type, which names the desktop and is followed by a
            // colon and more text.
            var faults = new[]
            {
                (sample.Replace("RDC-Configuration", "Other-Configuration"), Strings.ConfigfileInvalid),
                (sample.Replace("Version=\"1.0\"", "Version=\"2.0\""), Strings.ConfigfileWrongVersion),
                (sample.Replace("<Culture>en-US</Culture>", ""), string.Format(Strings.ApplicationSettingsIgnored, string.Format(Strings.txtParamMissing, "Culture"))),
                (sample.Replace("<AudioMode>DoNotPlay</AudioMode>", ""), string.Format(Strings.txtParamMissing, "AudioMode")),
                (sample.Replace("<DesktopType>HyperV</DesktopType>", "<DesktopType>Telnet</DesktopType>"), string.Format(Strings.ConnectionIgnored, "Build VM") + ": "),
            };
            foreach (var (text, message) in faults)
            {
                File.WriteAllText(file, text);
                // StartsWith is used because a message may carry more detail after the expected
                // start.
                Assert.StartsWith(message, Assert.Throws<RdClientException>(() => Setup.LoadFromBin(file)).Message);
            }
        }

        [Fact]
        public void MainFormSavesAndReopensViewLanguageAndTreeAndSwitchesLanguageBack()
        {
            string sample = Path.GetTempFileName();
            File.WriteAllText(sample, Sample());
            // Saved so the finally block can put it back after the language menu has been used,
            // leaving later tests in the culture they started with.
            CultureInfo uiCulture = Thread.CurrentThread.CurrentUICulture;
            try
            {
                using (MainForm form = Open())
                {
                    // Points the form's private configFile at a copy of the sample; F5 then loads
                    // it, and the title ends with that path.
                    Set(form, "configFile", sample);
                    Key(form, Keys.F5);
                    Assert.EndsWith(" - " + sample, form.Text);
                    Assert.True(Field<ToolStripMenuItem>(form, "menuLangDE").Enabled);
                    // Hides the toolbar and the right pads, which the reopened window must still
                    // show hidden.
                    Field<ToolStripMenuItem>(form, "menuViewShowToolStrip").PerformClick();
                    Field<ToolStripMenuItem>(form, "menuViewShowRightPads").PerformClick();
                    // With the root node selected, the properties list checked below holds 23
                    // rows.
                    form.ConnectionPad.RdView.SelectedNode = form.ConnectionPad.RdView.RootNode;
                    Field<ToolStripMenuItem>(form, "menuLangDE").PerformClick();
                    AssertTexts(form, "&Datei", "Öffnet eine Konfigurationsdatei", "Verbindungen", "Remotedesktops", "    Standard-Desktop", "Meldung");
                    Assert.Equal("Trennt alle Desktops der Auswahl", Field<ToolStripMenuItem>(form, "menuConnectionDisconnect").ToolTipText);
                    Assert.Equal("Strg+M", Field<ToolStripMenuItem>(form, "menuViewShowMenuStrip").ShortcutKeyDisplayString);
                    // Settings: window mode to themes; Redirections: disk drives to devices.
                    ListView properties = Find<ListView>(Field<PropertiesPad>(form, "propertiesPad"), "listView");
                    // Each number is the index of a row's group: 6 rows in group 0, 2 in group 1,
                    // 7 in group 2, 4 in group 3 and 4 in group 4, 23 rows in all.
                    Assert.Equal(new[] { 0, 0, 0, 0, 0, 0, 1, 1, 2, 2, 2, 2, 2, 2, 2, 3, 3, 3, 3, 4, 4, 4, 4 },
                        properties.Items.Cast<ListViewItem>().Select(i => properties.Groups.IndexOf(i.Group)));

                    // Sends the save to this test's temp file and marks it valid, so Save writes
                    // there directly. Without a valid file, Save asks for a name, as the
                    // failed-load test shows.
                    Set(form, "configFile", file);
                    Set(form, "cnfFileValid", true);
                    Field<ToolStripMenuItem>(form, "menuFileSave").PerformClick();
                    Assert.Equal("Die Konfigurationsdatei wurde gespeichert.", Field<ToolStripStatusLabel>(form, "statusMessage").Text);
                    form.Close();
                }
                // Empties the static settings, so the second window can only show what it reads
                // from the saved file.
                Fresh();
                using (MainForm form = StartWith(file))
                {
                    Assert.EndsWith(" - " + file, form.Text);
                    // The pads show on the screen, not covered by the window's MDI area.
                    TreeView tree = form.ConnectionPad.RdView;
                    using (Bitmap pixel = new Bitmap(1, 1))
                    using (Graphics graphics = Graphics.FromImage(pixel))
                    {
                        // Copies one screen pixel from the middle of the tree's width, 10 pixels
                        // above its bottom. It must have the tree's background colour, which fails
                        // if another area is painted over the pad.
                        graphics.CopyFromScreen(tree.PointToScreen(new Point(tree.Width / 2, tree.Height - 10)), Point.Empty, pixel.Size);
                        Assert.Equal(tree.BackColor.ToArgb(), pixel.GetPixel(0, 0).ToArgb());
                    }
                    // The saved view comes back: toolbar and right pads hidden as toggled before
                    // saving, while the menu and status bars are still shown.
                    Assert.False(Field<ToolStrip>(form, "toolStrip").Visible);
                    Assert.True(Field<MenuStrip>(form, "menuStrip").Visible && Field<StatusStrip>(form, "statusStrip").Visible);
                    Assert.False(Field<PropertiesPad>(form, "propertiesPad").Visible || Field<ProtocolPad>(form, "protocolPad").Visible);
                    // Each folder becomes its text, a colon and its desktops joined by commas, so
                    // both the order and the nesting are checked.
                    Assert.Equal(new[] { "Office:Workstation,Build VM", "Lab:Test Panel" },
                        form.ConnectionPad.RdView.RootNode.Nodes.Cast<RdNode>().Select(f => f.Text + ":" + string.Join(",", f.Nodes.Cast<RdNode>().Select(d => d.Text))));
                    Assert.Equal(new[] { true, false }, form.ConnectionPad.RdView.RootNode.Nodes.Cast<RdNode>().Select(f => f.IsExpanded));
                    // German texts appear without any menu click, so the language was read from
                    // the saved file.
                    AssertTexts(form, "&Datei", "Öffnet eine Konfigurationsdatei", "Verbindungen", "Remotedesktops", "    Standard-Desktop", "Meldung");

                    Field<ToolStripMenuItem>(form, "menuLangEN").PerformClick();
                    AssertTexts(form, "&File", "Opens a configuration file", "Connections", "Remote Desktops", "    Default desktop", "Message");

                    // A hidden menu bar comes back with its shortcut.
                    Field<ToolStripMenuItem>(form, "menuViewShowMenuStrip").PerformClick();
                    // Clicking the menu item hid the menu bar that holds it; only the Ctrl+M
                    // shortcut can bring it back.
                    Assert.False(Field<MenuStrip>(form, "menuStrip").Visible);
                    Key(form, Keys.Control | Keys.M);
                    Assert.True(Field<MenuStrip>(form, "menuStrip").Visible);
                }
            }
            finally
            {
                Thread.CurrentThread.CurrentUICulture = uiCulture;
                File.Delete(sample);
            }
        }

        [Fact]
        public void AFailedLoadIsReportedAndSaveThenWritesOnlyWhereTheUserSays()
        {
            string text = Path.GetTempFileName();
            // Plain text that is neither the XML sample nor a saved setup, so loading it fails.
            // Its content is checked again after the cancelled Save.
            File.WriteAllText(text, "just some text, 25 bytes\n");
            File.WriteAllText(file, Sample());
            try
            {
                using (MainForm form = Open())
                {
                    // Loads the valid sample first, so the window has a file and a path in its
                    // title before the failed load.
                    Set(form, "configFile", file);
                    Key(form, Keys.F5);
                    Set(form, "configFile", text);
                    // Exactly one MessageBoxForm is expected from the F5 reload of the text file.
                    Assert.Equal(new[] { "MessageBoxForm" }, RegistrationTests.CloseForms(f => f.GetType().Name == "MessageBoxForm", () => Key(form, Keys.F5)));
                    // After the failure, the title no longer names any file.
                    Assert.DoesNotContain(" - ", form.Text);

                    // Save asks for a file name first; cancelled, it writes nothing.
                    Assert.Equal(new[] { "DialogForm" }, RegistrationTests.CloseForms(f => f.GetType().Name == "DialogForm", () => Key(form, Keys.Control | Keys.S)));
                    // The cancelled dialog left the text file as it was.
                    Assert.Equal("just some text, 25 bytes\n", File.ReadAllText(text));

                    // Save As into a folder that can't be written says so and leaves no file to save to.
                    Func<Form, bool> saveIntoProc = f =>
                    {
                        // For any form other than a visible DialogForm, only a MessageBoxForm is
                        // to be closed.
                        if (f.GetType().Name != "DialogForm" || !f.Visible)
                            return f.GetType().Name == "MessageBoxForm";
                        // The dialog form's private owner field holds the FileDialog. Its private
                        // file name box and save button are reached through reflection on
                        // FileDialog.
                        FileDialog dialog = Field<FileDialog>(f, "owner");
                        ((ComboBox)typeof(FileDialog).GetField("fileNameComboBox", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(dialog)).Text = "/proc/RdClient.rdc";
                        Button save = (Button)typeof(FileDialog).GetField("openSaveButton", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(dialog);
                        // BeginInvoke queues the click, so it runs after this predicate has
                        // returned instead of inside it. Returning false leaves the dialog to
                        // close by itself.
                        f.BeginInvoke((Action)save.PerformClick);
                        return false;
                    };
                    Assert.Equal(new[] { "MessageBoxForm" }, RegistrationTests.CloseForms(saveIntoProc, () => Field<ToolStripMenuItem>(form, "menuFileSaveAs").PerformClick()));
                    // The failed save leaves no valid file, so a later Save would ask for a name
                    // again.
                    Assert.False(Field<bool>(form, "cnfFileValid"));
                    Assert.DoesNotContain(" - ", form.Text);
                }
            }
            finally
            {
                File.Delete(text);
            }
        }

        /// <summary>
        /// Presses a key in the main window, as the keyboard does.
        /// </summary>
        private static void Key(MainForm form, Keys key)
        {
            // Builds a key message for the form's handle and passes it with the key to
            // Form.ProcessCmdKey, where shortcut keys are handled, so no real keyboard input or
            // focus is needed.
            Message message = Message.Create(form.Handle, 0x100, (IntPtr)(int)key, IntPtr.Zero);
            typeof(Form).GetMethod("ProcessCmdKey", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(form, new object[] { message, key });
        }

        /// <summary>
        /// Starts the main window as StartTests.Open does, with a configuration file argument.
        /// </summary>
        private static MainForm StartWith(string file)
        {
            // Clears the two static events as Open does. It does not call Logging, so it relies on
            // an earlier Open in the same test having set up the log.
            foreach (string name in new[] { "ChangeLanguage", "PropertiesUpdate" })
                typeof(MainForm).GetField(name, BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
            // The file path is passed as the only command-line argument.
            MainForm form = new MainForm(new[] { file }, new Splash(false));
            form.Show();
            // Processes the messages queued by Show before the caller inspects the window.
            Application.DoEvents();
            return form;
        }

        /// <summary>
        /// Checks one text from each part that follows the language: the first menu, a toolbar
        /// tooltip, the connection pad tab, the tree root, the second properties row and the event
        /// log's second column header.
        /// </summary>
        private static void AssertTexts(MainForm form, string fileMenu, string openTip, string connections, string root, string defaultRow, string messageColumn)
        {
            Assert.Equal(fileMenu, Field<MenuStrip>(form, "menuStrip").Items[0].Text);
            Assert.Equal(openTip, Field<ToolStrip>(form, "toolStrip").Items["toolStripOpen"].ToolTipText);
            Assert.Equal(connections, form.ConnectionPad.TabText);
            Assert.Equal(root, form.ConnectionPad.RdView.RootNode.Text);
            Assert.Equal(defaultRow, Find<ListView>(Field<PropertiesPad>(form, "propertiesPad"), "listView").Items[1].Text);
            Assert.Equal(messageColumn, Find<ListView>(Field<ProtocolPad>(form, "protocolPad"), "lstEventLog").Columns[1].Text);
        }

        [Fact]
        public void EventLogViewShowsFiltersSortsAndCopiesEntries()
        {
            Log.Protocol = Strings.ProductName;
            Log.Source = Strings.ProductName;
            // A new token marks this run's entries, since the event log also holds entries from
            // other runs and tests.
            string token = Guid.NewGuid().ToString("N");
            using (Form form = new Form())
            {
                EventLogView view = new EventLogView();
                form.Controls.Add(view);
                form.Show();
                ListView list = Field<ListView>(view, "lstEventLog");
                TextBox filter = Field<TextBox>(view, "txtFilter");
                // Gives the message column of this run's visible rows, in display order.
                Func<string[]> shown = () => list.Items.Cast<ListViewItem>().Select(i => i.SubItems[1].Text).Where(t => t.StartsWith(token)).ToArray();
                // Mono raises EntryWritten from a file watcher, at times seconds late.
                Action<Func<bool>> wait = done => { for (int i = 0; i < 3000 && !done(); i++) { Application.DoEvents(); Thread.Sleep(10); } };

                Log.AuditInfo(token + " audit");
                Log.Info(token + " b");
                Log.Error(token + " c");
                Log.Warn(token + " a");
                // Only three rows are awaited for four writes, because the audit entry is not
                // shown.
                wait(() => shown().Length == 3);
                ListViewItem[] items = list.Items.Cast<ListViewItem>().Where(i => i.SubItems[1].Text.StartsWith(token)).ToArray();
                Assert.Equal(new[] { 0, 2, 1 }, items.Select(i => i.ImageIndex));
                // Time text has a two-digit day and month, each followed by a dot, then the time,
                // with no year.
                Assert.All(items, i => Assert.Matches(new Regex(@"^\d\d\.\d\d\. \d\d:\d\d:\d\d$"), i.Text));
                using (EventLog log = new EventLog(Strings.ProductName))
                {
                    // The whole list, not just this run's rows, must match the event log's entries
                    // other than success audits, in the same order. Rows are matched on the
                    // message plus the time kept in each item's Tag.
                    Assert.Equal(log.Entries.Cast<EventLogEntry>().Where(x => x.EntryType != EventLogEntryType.SuccessAudit).Select(x => x.Message + x.TimeGenerated),
                        list.Items.Cast<ListViewItem>().Select(i => i.SubItems[1].Text + i.Tag));
                }

                filter.Text = token;
                Assert.Equal(3, list.Items.Count);
                // Calls the private column-click handler directly. The first click on a column
                // sorts ascending and the second reverses the order.
                Action clickMessageHeader = () => typeof(EventLogView).GetMethod("OnColumnClick", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(view, new object[] { list, new ColumnClickEventArgs(1) });
                clickMessageHeader();
                Assert.Equal(new[] { token + " a", token + " b", token + " c" }, shown());
                clickMessageHeader();
                Assert.Equal(new[] { token + " c", token + " b", token + " a" }, shown());

                // The time column sorts by time, across days and months.
                List<ListViewItem> buffer = Field<List<ListViewItem>>(view, "itemBuffer");
                foreach (DateTime time in new[] { new DateTime(2025, 12, 14, 8, 0, 0), new DateTime(2025, 11, 30, 23, 50, 0), new DateTime(2025, 12, 1, 0, 10, 0) })
                    buffer.Add(new ListViewItem(new[] { time.ToString("dd.MM. HH:mm:ss", CultureInfo.InvariantCulture), token + " t" + time.Day }) { ImageIndex = 0, Tag = time });
                filter.Text = token + " t";
                Action clickTimeHeader = () => typeof(EventLogView).GetMethod("OnColumnClick", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(view, new object[] { list, new ColumnClickEventArgs(0) });
                clickTimeHeader();
                // Sorted as day-first text, the rows would give t1, t14, t30. Sorting by the
                // DateTime in Tag gives t30, t1, t14, because t30 lies in the earlier month.
                Assert.Equal(new[] { token + " t30", token + " t1", token + " t14" }, shown());
                clickTimeHeader();
                Assert.Equal(new[] { token + " t14", token + " t1", token + " t30" }, shown());
                // Removes the three added items, so the later counts see only the logged entries.
                buffer.RemoveRange(buffer.Count - 3, 3);

                filter.Text = token + " b";
                Assert.Equal(new[] { token + " b" }, shown());
                Assert.Equal(1, list.Items.Count);
                Field<Button>(view, "btnFilterDelete").PerformClick();
                Assert.Equal(string.Empty, filter.Text);
                Assert.Equal(3, shown().Length);

                // A new entry arriving clears the filter: the text set here is empty again once
                // the fourth row shows.
                filter.Text = token + " b";
                Log.Info(token + " d");
                wait(() => shown().Length == 4);
                Assert.Equal(string.Empty, filter.Text);

                view.contextMenuEventLogViewCopy.PerformClick();
                string copied = Clipboard.GetText();
                // Each copied line is the time text, a tab, the message and CRLF. The items array
                // still refers to rows whose texts are unchanged.
                Assert.All(items, i => Assert.Contains(i.Text + "\t" + i.SubItems[1].Text + "\r\n", copied));
                Assert.Contains("\t" + token + " d\r\n", copied);
            }
        }
    }
}
