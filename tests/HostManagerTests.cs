/*
 * Exercises Hyper-V VM actions through HostManager, and MainForm's private shutdown and hibernate
 * routines, against XML host files in a temp folder owned by each test instance. The constructor
 * writes hv1.xml, a Hyper-V host with two VMs, and pc1.xml, a physical host. It also points
 * RDCLIENT_WMI_STATE at the folder. Each test acts on a host and then reads the file back through
 * Host, State and Snapshots to see what changed. Deleting a host's file makes that host
 * unreachable. xUnit builds a new instance per test, so every test starts from the same files, and
 * Dispose removes the folder.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using System.Xml.Linq;
using RdClient;
using RdClient.Properties;
using Xunit;

namespace Tests
{
    /// <summary>Host actions through HostManager and MainForm's WMI routines, against state files of
    /// the WMI stand-in in a folder of the test's own.</summary>
    public sealed class HostManagerTests : IDisposable
    {
        /// <summary>
        /// A fresh GUID per instance keeps tests from sharing state files.
        /// </summary>
        readonly string dir = Path.Combine(Path.GetTempPath(), "wmi-" + Guid.NewGuid().ToString("N"));
        /// <summary>
        /// Matches the user and password attributes written into both host files.
        /// </summary>
        readonly Credential admin = new Credential("admin", Talnevik.Password.Encrypt("pw"), "");

        public HostManagerTests()
        {
            Directory.CreateDirectory(dir);
            // The variable is process-wide, and RdpDesktopTests sets the same one to its own
            // folder, so it is set again for every instance here.
            Environment.SetEnvironmentVariable("RDCLIENT_WMI_STATE", dir);
            File.WriteAllText(Path.Combine(dir, "hv1.xml"),
                "<host user='admin' password='pw'><vm name='Web' guid='G-WEB' state='3'/><vm name='Db' guid='G-DB' state='2'/></host>");
            // A logged-on user has open applications there: only a forced action takes effect.
            File.WriteAllText(Path.Combine(dir, "pc1.xml"), "<host user='admin' password='pw' os='on' apps='2'/>");
        }

        public void Dispose() => Directory.Delete(dir, true);

        XElement Host(string name) => XElement.Load(Path.Combine(dir, name + ".xml"));
        /// <summary>
        /// Reads one VM's state attribute as an int; Single throws if the name is missing or
        /// appears twice.
        /// </summary>
        int State(string vm) => (int)Host("hv1").Elements("vm").Single(v => (string)v.Attribute("name") == vm).Attribute("state");
        /// <summary>
        /// Returns the snapshot child elements of one VM, an empty array when it has none.
        /// </summary>
        XElement[] Snapshots(string vm) => Host("hv1").Elements("vm").Single(v => (string)v.Attribute("name") == vm).Elements("snapshot").ToArray();

        /// <summary>
        /// Builds a HyperV desktop type for host hv1 and user admin; a different password lets a
        /// test present wrong credentials.
        /// </summary>
        HostManager Manager(string vm, string password = "pw")
        {
            var hyperV = new DesktopType(DefaultType.HyperV);
            hyperV.Host.Name = "hv1";
            hyperV.Credential = new Credential("admin", Talnevik.Password.Encrypt(password), "");
            return new HostManager(vm, hyperV);
        }

        /// <summary>
        /// Invokes a private static MainForm method by name; exceptions thrown inside arrive
        /// wrapped in TargetInvocationException, as WrongPasswordIsDenied checks.
        /// </summary>
        static void Call(string routine, params object[] args) =>
            typeof(MainForm).GetMethod(routine, BindingFlags.NonPublic | BindingFlags.Static).Invoke(null, args);

        /// <summary>
        /// Parses a name into MainForm's private nested enum so Call can pass it as an argument.
        /// </summary>
        static object ShutdownType(string name) =>
            Enum.Parse(typeof(MainForm).GetNestedType("ShutdownType", BindingFlags.NonPublic), name);

        [Fact]
        public void GetVMListNamesTheHostsVMs()
        {
            // The order follows the vm elements in hv1.xml: Web, then Db.
            Assert.Equal(new[] { "Web", "Db" }, HostManager.GetVMList("hv1", admin));
        }

        [Fact]
        public void EditorListsTheHostsVMsAndShowsWhyItCannot()
        {
            using (MainForm form = StartTests.Open())
            using (Editor editor = new Editor(form.ConnectionPad, EditMode.Add))
            {
                editor.Show();
                ComboBox vms = StartTests.Field<ComboBox>(editor, "HostName");
                // Invokes the private drop-down handler directly, with the combo box as sender, as
                // opening the list would.
                Action dropDown = () => typeof(Editor).GetMethod("HostName_DropDown", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(editor, new object[] { vms, EventArgs.Empty });
                StartTests.Field<TextBox>(editor, "HyperVHostname").Text = "hv1";
                StartTests.Field<TextBox>(editor, "HyperVUsername").Text = "admin";
                StartTests.Field<TextBox>(editor, "HyperVPassword").Text = "pw";
                dropDown();
                Assert.Equal(new[] { "Web", "Db" }, vms.Items.Cast<string>());

                // An unreachable host gives its message; the list stays empty for the next try.
                vms.Items.Clear();
                StartTests.Field<TextBox>(editor, "HyperVHostname").Text = "nohost";
                // CloseForms closes the message box from a timer while the handler waits on it,
                // and returns only that form's type name.
                Assert.Equal(new[] { "MessageBoxForm" }, RegistrationTests.CloseForms(f => f.GetType().Name == "MessageBoxForm", dropDown));
                Assert.Empty(vms.Items);
                Assert.True(editor.Visible);
            }
        }

        [Fact]
        public void StateChangesReachTheVM()
        {
            var web = Manager("Web");
            // Web starts at 3 in the file; after Running it reads 2, which GetEnabledState reports
            // as Enabled.
            web.RequestStateChange(RequestedState.Running);
            Assert.Equal(2, State("Web"));
            Assert.Equal(EnabledState.Enabled, web.GetEnabledState());
            web.RequestStateChange(RequestedState.FastSaved);
            Assert.Equal(32779, State("Web"));
            web.RequestStateChange(RequestedState.Running);
            // Running then Stopping brings Web back to 3, while Db keeps its 2, so each request
            // touches only its own vm element.
            web.RequestStateChange(RequestedState.Stopping);
            Assert.Equal(3, State("Web"));
            Assert.Equal(2, State("Db"));

            // The host drops: the request fails and says so.
            File.Delete(Path.Combine(dir, "hv1.xml"));
            // With the host file gone, the same request raises COMException.
            Assert.Throws<COMException>(() => web.RequestStateChange(RequestedState.Running));
        }

        [Fact]
        public void SnapshotsAreCreatedAppliedAndDeleted()
        {
            var db = Manager("Db");
            // Db has no snapshot element yet, so applying one fails with the NoSnapshotsFound
            // message.
            Assert.Equal(Strings.NoSnapshotsFound, Assert.Throws<ArgumentException>(() => db.RequestSnapshotChange(RequestCheckpointOperation.ApplySnapshot)).Message);
            db.RequestSnapshotChange(RequestCheckpointOperation.CreateSnapshot);
            // The new snapshot records state 2, Db's state when it was taken; a second create
            // fails with SnapshotAlreadyAvailable.
            Assert.Equal("2", (string)Snapshots("Db").Single().Attribute("state"));
            Assert.Equal(Strings.SnapshotAlreadyAvailable, Assert.Throws<ArgumentException>(() => db.RequestSnapshotChange(RequestCheckpointOperation.CreateSnapshot)).Message);

            // A running guest is saved, the snapshot applied and the guest started again.
            db.RequestSnapshotChange(RequestCheckpointOperation.ApplySnapshot);
            Assert.Equal(2, State("Db"));
            // A guest that is off takes the snapshot's state: taken running, it comes back saved.
            db.RequestStateChange(RequestedState.Stopping);
            db.RequestSnapshotChange(RequestCheckpointOperation.ApplySnapshot);
            Assert.Equal(6, State("Db"));

            // Delete removes the only snapshot, so a second delete reports that none is left.
            db.RequestSnapshotChange(RequestCheckpointOperation.DeleteSnapshot);
            Assert.Empty(Snapshots("Db"));
            Assert.Equal(Strings.NoSnapshotsFound, Assert.Throws<ArgumentException>(() => db.RequestSnapshotChange(RequestCheckpointOperation.DeleteSnapshot)).Message);

            File.Delete(Path.Combine(dir, "hv1.xml"));
            Assert.Throws<COMException>(() => db.RequestSnapshotChange(RequestCheckpointOperation.CreateSnapshot));
        }

        [Fact]
        public void MissingVMAndUnknownHostAreReported()
        {
            // A name absent from hv1.xml gives VirtualMachineNotFound, formatted with the VM name
            // and the application culture.
            var e = Assert.Throws<RdClientException>(() => Manager("Nope").RequestStateChange(RequestedState.Running));
            Assert.Equal(String.Format(Setup.AppSettings.Culture, Strings.VirtualMachineNotFound, "Nope"), e.Message);
            File.Delete(Path.Combine(dir, "hv1.xml"));
            // With no host file, the error arrives as RdClientException, and its message carries
            // this HRESULT text.
            Assert.Contains("0x800706BA", Assert.Throws<RdClientException>(() => Manager("Web").RequestStateChange(RequestedState.Running)).Message);
        }

        [Fact]
        public void WrongPasswordIsDenied()
        {
            // A wrong password is refused before anything changes: Web stays at 3.
            Assert.Throws<UnauthorizedAccessException>(() => Manager("Web", "wrong").RequestStateChange(RequestedState.Running));
            Assert.Equal(3, State("Web"));
            // The same refusal through the reflective call comes wrapped, and pc1's os attribute
            // stays "on".
            var e = Assert.Throws<TargetInvocationException>(() => Call("ShutdownSystem", "pc1", new Credential("admin", Talnevik.Password.Encrypt("wrong"), ""), ShutdownType("Shutdown")));
            Assert.IsType<UnauthorizedAccessException>(e.InnerException);
            Assert.Equal("on", (string)Host("pc1").Attribute("os"));
        }

        [Theory]
        [InlineData("Logoff", "loggedoff")]
        [InlineData("Reboot", "rebooted")]
        [InlineData("Shutdown", "shutdown")]
        public void ShutdownSystemActsOnThePhysicalHost(string type, string os)
        {
            // Each shutdown type leaves its own value in pc1's os attribute.
            Call("ShutdownSystem", "pc1", admin, ShutdownType(type));
            Assert.Equal(os, (string)Host("pc1").Attribute("os"));
        }

        [Fact]
        public void HibernateSystemStartsBothProcesses()
        {
            // Hibernation records two process elements in order: turning hibernation on, then the
            // suspend call.
            Call("HibernateSystem", "pc1", admin);
            Assert.Equal(new[] { "powercfg -h on", "rundll32.exe powrprof.dll,SetSuspendState" },
                Host("pc1").Elements("process").Select(p => p.Value));
        }
    }
}
