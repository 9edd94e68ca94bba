/*
 * Opens the main window the way the program starts and checks its initial layout. It also holds
 * the reflection helpers that SetupTests imports statically. Open clears MainForm's static events
 * and sets up the event log before building the form, so each test gets one window with a working
 * log. Field reads private instance fields, and Find looks up a control by name anywhere below a
 * parent.
 */
using System.Linq;
using System.Windows.Forms;
using CymeNixLib.Windows;
using RdClient;
using RdClient.Properties;
using WeifenLuo.WinFormsUI.Docking;
using Xunit;

namespace Tests
{
    public class StartTests
    {
        /// <summary>
        /// Opens the main window as Program.Main does, after setting up the event log.
        /// </summary>
        internal static MainForm Open()
        {
            // The static events keep the pads of windows that earlier tests closed: one window a
            // process, as the program has.
            foreach (string name in new[] { "ChangeLanguage", "PropertiesUpdate" })
            {
                typeof(MainForm).GetField(name, System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static).SetValue(null, null);
            }
            Logging();
            // With no command-line arguments, no configuration file is given.
            MainForm form = new MainForm(new string[0], new Splash(false));
            form.Show();
            Application.DoEvents();
            return form;
        }

        /// <summary>
        /// Sets up the event log as Program.Main does.
        /// </summary>
        internal static void Logging()
        {
            Log.Protocol = Strings.ProductName;
            Log.Source = Strings.ProductName;
        }

        internal static T Field<T>(object owner, string name)
        {
            // An unknown field name makes GetField return null, and the call then throws, failing
            // the test.
            return (T)owner.GetType().GetField(name, System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(owner);
        }

        internal static T Find<T>(Control parent, string name) where T : Control
        {
            // Searches all descendants; Single throws unless exactly one control has the name.
            return (T)parent.Controls.Find(name, true).Single();
        }

        [Fact]
        public void MainWindowShowsPadsRootEnglishMenusAndStartEntry()
        {
            using (MainForm form = Open())
            {
                DockPanel dockPanel = Find<DockPanel>(form, "dockPanel");
                DockContent[] pads = dockPanel.Contents.Cast<DockContent>().ToArray();
                Assert.Equal(new[] { "ConnectionPad", "PropertiesPad", "ProtocolPad" }, pads.Select(p => p.GetType().Name));
                Assert.Equal(DockState.DockLeft, pads[0].DockHandler.DockState);
                // A right pad may be docked or auto-hidden; either state passes.
                Assert.All(pads.Skip(1), p => Assert.Contains(p.DockHandler.DockState, new[] { DockState.DockRight, DockState.DockRightAutoHide }));

                Assert.Equal(Strings.txtRoot, ((ConnectionPad)pads[0]).RdView.RootNode.Text);
                Assert.StartsWith("RdClient ", form.Text);
                Assert.EndsWith(" x64", form.Text);

                MenuStrip menu = Find<MenuStrip>(form, "menuStrip");
                Assert.Equal(Strings.menuStripFile, menu.Items[0].Text);
                Assert.Equal("&File", menu.Items[0].Text);

                ListView events = Find<ListView>(pads[2], "lstEventLog");
                Assert.True(VncServer.Pump(() => events.Items.Cast<ListViewItem>().Any(i => i.SubItems[1].Text == Strings.logAppStarted)));
            }
        }
    }
}
