/*
 * Covers licence-key storage, the registration form, start-up checks and command-line options, all
 * against a registry kept in a temp folder. RegistryStore.Isolate runs as a module initializer
 * before any test, so every registry read and write here goes to that folder. StoredKey reads the
 * saved key straight from HKLM, and Call reaches private members by reflection. CloseForms
 * dismisses dialogs that would otherwise block a test. Tests that store a key remove it
 * afterwards, because the registry state is shared across tests.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using CymeNixLib.Security;
using Microsoft.Win32;
using RdClient;
using RdClient.Properties;
using RdClient.RdTreeView;
using RdClient.Registration;
using WeifenLuo.WinFormsUI.Docking;
using Xunit;
using Utilities = CymeNixLib.Windows.Utilities;

namespace System.Runtime.CompilerServices
{
    /// <summary>
    /// The C# compiler recognises ModuleInitializerAttribute by its full name, so declaring it here
    /// lets Isolate run as a module initializer on a framework that lacks the type.
    /// </summary>
    [AttributeUsage(AttributeTargets.Method)]
    internal sealed class ModuleInitializerAttribute : Attribute
    {
    }
}

namespace Tests
{
    internal static class RegistryStore
    {
        /// <summary>
        /// Mono keeps HKLM and HKCR under MONO_REGISTRY_PATH, read at their first use: a temp
        /// folder set before any test runs keeps the machine's store untouched.
        /// </summary>
        [System.Runtime.CompilerServices.ModuleInitializer]
        internal static void Isolate()
        {
            // A path already set from outside is kept.
            if (Environment.GetEnvironmentVariable("MONO_REGISTRY_PATH") == null)
            {
                Environment.SetEnvironmentVariable("MONO_REGISTRY_PATH", Path.Combine(Path.GetTempPath(), "RdClientRegistry-" + Guid.NewGuid()));
            }
        }
    }

    /// <summary>
    /// Registration, start-up checks and command-line options. All start behind the licence
    /// check: no key here gives days.
    /// </summary>
    public class RegistrationTests
    {
        /// <summary>
        /// RunOnce key that holds the PendingReboot value created and removed by
        /// PendingRebootStopsTheStart.
        /// </summary>
        private const string RunOnce = @"SOFTWARE\Microsoft\Windows\CurrentVersion\RunOnce";

        private static object StoredKey()
        {
            // Null-conditional access gives null whether the key or the value is absent, so
            // Assert.Null covers both cases.
            using (RegistryKey key = Registry.LocalMachine.OpenSubKey(@"SOFTWARE\RdClient"))
            {
                return key?.GetValue("Key");
            }
        }

        private static object Call(Type type, object target, string name, params object[] args)
        {
            // One binding covers private static and instance methods; target is null for static
            // ones.
            return type.GetMethod(name, BindingFlags.NonPublic | BindingFlags.Static | BindingFlags.Instance).Invoke(target, args);
        }

        /// <summary>
        /// Runs action while a timer closes every form that match picks; returns their type names.
        /// </summary>
        internal static List<string> CloseForms(Func<Form, bool> match, Action action)
        {
            List<string> closed = new List<string>();
            // This is the WinForms timer: its ticks run on the UI thread whenever a message loop
            // runs, including the one inside a modal dialog that action opens. Every 300 ms it
            // closes the matching forms. The timer is disposed when action returns, so forms
            // opened afterwards are left alone.
            using (Timer timer = new Timer { Interval = 300 })
            {
                timer.Tick += (sender, e) =>
                {
                    // ToArray copies the matches first, because closing a form changes
                    // Application.OpenForms during the loop.
                    foreach (Form form in Application.OpenForms.Cast<Form>().Where(match).ToArray())
                    {
                        closed.Add(form.GetType().Name);
                        form.Close();
                    }
                };
                timer.Start();
                action();
            }

            return closed;
        }

        [Fact]
        public void DaysIsZeroWithNoKey()
        {
            // Saving null removes the stored key.
            RegManager.Instance.SaveSingleKey(null);
            Assert.Null(StoredKey());
            Assert.Equal(0, RegManager.Instance.Days);
        }

        [Fact]
        public void DaysIsZeroWithAKeyThatDoesNotResolve()
        {
            try
            {
                RegManager.Instance.SaveSingleKey(new SecureString("abc"));
                Assert.Equal("abc", StoredKey());
                // WinTrust.IsTrusted holds here, so the zero days comes from a key that does not
                // resolve.
                Assert.True(WinTrust.IsTrusted);
                Assert.Equal(0, RegManager.Instance.Days);
            }
            finally
            {
                RegManager.Instance.SaveSingleKey(null);
            }
        }

        [Fact]
        public void SaveSingleKeyStoresTheTrimmedKeyAndNullRemovesIt()
        {
            // Leading spaces are trimmed and the key ends at the next space: "  ab-c$ de" stores
            // "ab-c$".
            RegManager.Instance.SaveSingleKey(new SecureString("  ab-c$ de"));
            Assert.Equal("ab-c$", StoredKey());
            RegManager.Instance.SaveSingleKey(null);
            Assert.Null(StoredKey());
        }

        [Fact]
        public void RegFormShowsTheVersionAndKeepsTheKeyWhenSavedEmpty()
        {
            RegManager.Instance.SaveSingleKey(new SecureString("ABC-123"));
            using (RegForm form = new RegForm())
            {
                form.Show();
                Assert.Equal("RdClient " + typeof(RegForm).Assembly.GetName().Version, form.Controls.OfType<LicenseInfo>().Single().ProdVersion.Text);
                ((Button)form.AcceptButton).PerformClick();
                Assert.Equal("ABC-123", StoredKey());
            }
        }

        [Fact]
        public void SaveKeyOptionStoresOrRemovesTheKeyAndEndsWithMinusOne()
        {
            // Elevated here (root); not elevated, the option shows a message and gives -2.
            Assert.True(Utilities.IsProcessElevated());
            // Option names match regardless of case: "-savekey xyz" stores xyz, "-SAVEKEY" with no
            // value removes the key, and both return -1.
            Assert.Equal(-1, Call(typeof(Program), null, "CommandOptions", (object)new[] { "-savekey", "xyz" }));
            Assert.Equal("xyz", StoredKey());
            Assert.Equal(-1, Call(typeof(Program), null, "CommandOptions", (object)new[] { "-SAVEKEY" }));
            Assert.Null(StoredKey());
        }

        [Fact]
        public void PendingRebootStopsTheStart()
        {
            using (RegistryKey key = Registry.LocalMachine.CreateSubKey(RunOnce))
            {
                key.SetValue("PendingReboot", "1");
            }

            try
            {
                // MainForm is matched too, so a start that got past the check would be closed and
                // would show up in closed.
                List<string> closed = CloseForms(f => f.GetType().Name == "MessageBoxForm" || f is MainForm,
                    () => Call(typeof(Program), null, "Main", (object)new[] { "-NOSPLASH" }));
                // Only the message box was closed, so MainForm never opened.
                Assert.Equal(new[] { "MessageBoxForm" }, closed);

                // The start stopped at the reboot check, before the client check.
                using (Splash splash = (Splash)typeof(Program).GetField("splash", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null))
                {
                    // The splash bar text shows the last check reached.
                    Assert.Equal(Strings.SplashCheckPendingReboot, splash.Bar);
                }
            }
            finally
            {
                using (RegistryKey key = Registry.LocalMachine.CreateSubKey(RunOnce))
                {
                    key.DeleteValue("PendingReboot");
                }
            }
        }

        [Fact]
        public void RdpClientCheckNeedsTheMstscStandIn()
        {
            string folder = Path.Combine(Path.GetTempPath(), "RdClientMstsc-" + Guid.NewGuid());
            string mstsc = Path.Combine(folder, "mstsc.exe");
            string current = Environment.CurrentDirectory;
            Directory.CreateDirectory(folder);
            try
            {
                // With the current directory set to an empty folder the check fails; copying
                // mstsc.exe from the test output folder there makes it pass.
                Environment.CurrentDirectory = folder;
                Assert.False(Program.IsRDP7Available());
                File.Copy(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "mstsc.exe"), mstsc);
                Assert.True(Program.IsRDP7Available());

                // A file version below 6.1.7600 fails.
                File.Copy(typeof(RegistrationTests).Assembly.Location, mstsc, true);
                Assert.False(Program.IsRDP7Available());
            }
            finally
            {
                Environment.CurrentDirectory = current;
                Directory.Delete(folder, true);
            }
        }

        [Fact]
        public void ConnectWithNoDaysShowsRegFormAndOpensNoPad()
        {
            RegManager.Instance.SaveSingleKey(null);
            using (MainForm form = StartTests.Open())
            {
                RdNode node = new RdNode(new RemoteDesktop("pc1", DefaultType.RDP));
                // Cleared so the later StartsWith shows that ConnectionConnect set the title.
                form.Text = string.Empty;
                List<string> closed = CloseForms(f => f is RegForm,
                    () => Call(typeof(MainForm), form, "ConnectionConnect", node, node.Desktop.RDP));

                Assert.Equal(new[] { "RegForm" }, closed);
                Assert.Null(node.DesktopPad);
                Assert.Empty(StartTests.Find<DockPanel>(form, "dockPanel").Documents);
                Assert.StartsWith("RdClient ", form.Text);
            }
        }
    }
}
