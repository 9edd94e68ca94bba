/*
 * Runs the help, homepage and support-tool menu handlers and the help viewer, then checks what the
 * started programs leave behind in files. xUnit builds a new instance for each test, so the
 * constructor gives each test its own temp folder, runs it from the test output folder and points
 * HH_RECORD at a file there. Dispose puts back the working folder, UI culture and variable, and
 * deletes the folder. Handlers are run by reflection, mostly on controls that were never
 * constructed, and each result is awaited by polling a file for about 30 seconds, since the
 * programs run on their own. The environment variables, culture and registry keys set here reach
 * beyond one test, so every test restores what it changed.
 */
using System;
using System.Globalization;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Reflection;
using System.Runtime.Serialization;
using System.Threading;
using System.Windows.Forms;
using CymeNixLib.Windows;
using Microsoft.Win32;
using Registry = Microsoft.Win32.Registry;
using RdClient;
using Xunit;

namespace Tests
{
    /// <summary>
    /// The programs RdClient starts: the help viewer (hh.exe stand-in), the browser and the support
    /// tool. They run from the output folder, as the start command runs RdClient.
    /// </summary>
    public class HelpTests : IDisposable
    {
        /// <summary>
        /// Folder of the test assembly; the tests run from it and expect the help files and the
        /// test log file there.
        /// </summary>
        private static readonly string Output = Path.GetDirectoryName(typeof(HelpTests).Assembly.Location);
        /// <summary>
        /// A new name per instance, so separate tests never share files.
        /// </summary>
        private readonly string temp = Path.Combine(Path.GetTempPath(), "HelpTests" + Guid.NewGuid().ToString("N"));
        private readonly string folder = Environment.CurrentDirectory;
        private readonly CultureInfo culture = Thread.CurrentThread.CurrentUICulture;

        public HelpTests()
        {
            Directory.CreateDirectory(this.temp);
            Environment.CurrentDirectory = Output;
            // WaitForLines reads the help viewer's recorded lines back from this file.
            Environment.SetEnvironmentVariable("HH_RECORD", Path.Combine(this.temp, "hh.txt"));
        }

        public void Dispose()
        {
            Environment.SetEnvironmentVariable("HH_RECORD", null);
            Environment.CurrentDirectory = this.folder;
            Thread.CurrentThread.CurrentUICulture = this.culture;
            Directory.Delete(this.temp, true);
        }

        /// <summary>
        /// Runs a Click handler that uses no instance state, on an unconstructed control.
        /// </summary>
        private static void Click(Type type, string handler)
        {
            // GetUninitializedObject makes the instance without running any constructor, and
            // SuppressFinalize keeps a finalizer from running later on that never-initialized
            // object.
            object target = FormatterServices.GetUninitializedObject(type);
            GC.SuppressFinalize(target);
            // The handler is matched by its (object, EventArgs) signature and gets a null sender.
            type.GetMethod(handler, BindingFlags.NonPublic | BindingFlags.Instance, null, new[] { typeof(object), typeof(EventArgs) }, null).Invoke(target, new object[] { null, EventArgs.Empty });
        }

        private static string[] WaitForLines(string file, int count)
        {
            // Polls every 100 ms, at most 300 times (about 30 seconds), until the file exists with
            // at least count lines. On time-out it returns what is there, possibly nothing, and
            // the caller's Last then throws on an empty array.
            for (int i = 0; i < 300 && !(File.Exists(file) && File.ReadAllLines(file).Length >= count); i++)
            {
                Thread.Sleep(100);
            }

            return File.Exists(file) ? File.ReadAllLines(file) : new string[0];
        }

        [Fact]
        public void HelpItemsOpenTheirPageOfTheHelpFileOfTheLanguage()
        {
            // Under the test runner StartupPath holds no help file, so hh records the path it was
            // given; Mono drops its backslashes, so paths compare without separators.
            var items = new[] { (typeof(MainForm), "menuHelpManual_Click", ""), (typeof(MainForm), "menuConnectionHelp_Click", "::/connectionpad.html"), (typeof(PropertiesPad), "contextMenuPropertiesPadHelp_Click", "::/propertiespad.html"), (typeof(EventLogView), "contextMenuEventLogViewHelp_Click", "::/protocolpad.html"), (typeof(Options), "btnHelp_Click", "::/options.html"), (typeof(Editor), "Help_Click", "::/editor.html") };
            int count = 0;
            foreach (string language in new[] { "en-US", "de-DE" })
            {
                Thread.CurrentThread.CurrentUICulture = new CultureInfo(language);
                // The German help file is looked for in the de subfolder of StartupPath.
                string chm = Application.StartupPath + (language == "de-DE" ? @"\de" : "") + @"\RdClient.chm";
                foreach (var (type, handler, page) in items)
                {
                    Click(type, handler);
                    string line = WaitForLines(Environment.GetEnvironmentVariable("HH_RECORD"), ++count).Last();
                    // Only the first tab-separated field, the path and page hh was given, is
                    // compared.
                    Assert.Equal((chm + page).Replace("\\", "").Replace("/", ""), line.Split('\t')[0].Replace("/", ""));
                }
            }
        }

        [Fact]
        public void HelpFilesHoldEachPageInTheirLanguage()
        {
            // Started the way RdClient starts hh; the titles are those of help/en and help/de.
            string[] pages = { "", "::connectionpad.html", "::propertiespad.html", "::protocolpad.html", "::options.html", "::editor.html", "::missing.html" };
            string[] en = { "RdClient Help", "Connections", "Properties", "Protocol", "Options", "Add or edit a connection" };
            string[] de = { "RdClient-Hilfe", "Verbindungen", "Eigenschaften", "Protokoll", "Optionen", "Verbindung hinzufügen oder bearbeiten" };
            int count = 0;
            // Empty for English, and the de subfolder for German.
            foreach (string language in new[] { "", @"\de" })
            {
                // The recorded path uses forward slashes, so the expected one does too.
                string chm = Output + language.Replace('\\', '/') + "/RdClient.chm";
                string[] titles = language == "" ? en : de;
                for (int i = 0; i < pages.Length; i++)
                {
                    System.Diagnostics.Process.Start("hh.exe", "-800 " + Output + language + @"\RdClient.chm" + pages[i]);
                    string line = WaitForLines(Environment.GetEnvironmentVariable("HH_RECORD"), ++count).Last();
                    // Page 0 is the file alone, recorded as its index page; the others drop their
                    // leading ::, so ::options.html is expected as /options.html.
                    string page = i == 0 ? "/index.html" : "/" + pages[i].Substring(2);
                    // missing.html lies past the end of the titles, so a message naming the page
                    // and the file is expected instead.
                    string title = i < titles.Length ? titles[i] : "The page " + page + " is not in " + chm + ".";
                    Assert.Equal(chm + "::" + page + "\t" + title, line);
                }
            }
        }

        [Fact]
        public void HomepageOpensTheRegisteredBrowserAtThePageOfTheLanguage()
        {
            const string Command = @"HKEY_CLASSES_ROOT\http\shell\open\command";
            string browser = Path.Combine(this.temp, "browser");
            // The browser is a shell script that writes its arguments to a file named after itself
            // plus .txt; chmod makes it runnable.
            File.WriteAllText(browser, "#!/bin/sh\necho \"$@\" > \"$0.txt\"\n");
            System.Diagnostics.Process.Start("chmod", "+x " + browser).WaitForExit();
            // The registered command, or null, is kept and restored in finally.
            object registered = Registry.GetValue(Command, "", null);
            Registry.SetValue(Command, "", "\"" + browser + "\" \"%1\"");
            try
            {
                // SystemDefaultBrowser takes the program path out of the quoted command, without
                // the %1 argument.
                Assert.Equal(browser, WinOS.SystemDefaultBrowser);
                Thread.CurrentThread.CurrentUICulture = new CultureInfo("de-DE");
                Click(typeof(MainForm), "menuHelpHomepage_Click");
                // Under de-DE the handler opens the German homepage.
                Assert.Equal("https://www.software-vendor.example/Software/RdClient/de", WaitForLines(browser + ".txt", 1).Single());

                // With none registered, xdg-open opens the desktop's browser, here the one BROWSER names.
                Registry.ClassesRoot.DeleteSubKeyTree("http", false);
                // The earlier output is deleted so the wait sees only the second run's line.
                File.Delete(browser + ".txt");
                Environment.SetEnvironmentVariable("BROWSER", browser);
                Thread.CurrentThread.CurrentUICulture = new CultureInfo("en-US");
                Click(typeof(MainForm), "menuHelpHomepage_Click");
                Assert.Equal("https://www.software-vendor.example/Software/RdClient/en", WaitForLines(browser + ".txt", 1).Single());
            }
            finally
            {
                Environment.SetEnvironmentVariable("BROWSER", null);
                // If nothing was registered before, the http key is removed again; otherwise the
                // old command is put back.
                if (registered == null)
                {
                    Registry.ClassesRoot.DeleteSubKeyTree("http", false);
                }
                else
                {
                    Registry.SetValue(Command, "", registered);
                }
            }
        }

        [Fact]
        public void SupportToolZipsTheEventLogLogFilesAndRegistryKey()
        {
            // A fresh value marks the event log entry, the log file and the registry value, so no
            // match can come from an earlier run.
            string probe = Guid.NewGuid().ToString("N");
            string zip = Path.Combine(this.temp, "RdClient.zip");
            // The log file goes into the output folder, which is the working folder during these
            // tests.
            string logFile = Path.Combine(Output, "RdClient_HelpTests.log");
            // The desktop folder is redirected to the test's temp folder, where the zip is then
            // expected.
            Environment.SetEnvironmentVariable("XDG_DESKTOP_DIR", this.temp);
            File.WriteAllText(logFile, probe);
            using (RegistryKey key = Registry.LocalMachine.CreateSubKey(@"SOFTWARE\RdClient\HelpTests"))
            {
                key.SetValue("Probe", probe);
            }

            try
            {
                using (MainForm form = StartTests.Open())
                {
                    // The probe is logged through Log.Info and is later looked for in the zip's
                    // event log text.
                    Log.Info("Support " + probe);
                    typeof(MainForm).GetMethod("menuHelpSupportTool_Click", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(form, new object[] { null, EventArgs.Empty });
                    ZipArchive archive = null;
                    // The zip is read whole into memory so the file isn't held open. Reading fails
                    // with IOException while the file is missing or locked and with
                    // InvalidDataException while it is incomplete, and is retried every 100 ms for
                    // about 30 seconds.
                    for (int i = 0; i < 300 && archive == null; i++)
                    {
                        Thread.Sleep(100);
                        try
                        {
                            archive = new ZipArchive(new MemoryStream(File.ReadAllBytes(zip)));
                        }
                        catch (Exception e) when (e is IOException || e is InvalidDataException)
                        {
                        }
                    }

                    // If the zip never became readable, archive is null and the first read throws.
                    using (archive)
                    {
                        Func<string, string> read = name => new StreamReader(archive.GetEntry(name).Open()).ReadToEnd();
                        Assert.Contains("Support " + probe, read("RdClient.evt.txt"));
                        Assert.Contains("\"Probe\"=String:" + probe, read("registry.txt"));
                        Assert.Equal(probe, read("logs/RdClient_HelpTests.log"));
                    }
                }
            }
            finally
            {
                // The variable, log file and registry key are removed even when an assertion
                // failed.
                Environment.SetEnvironmentVariable("XDG_DESKTOP_DIR", null);
                File.Delete(logFile);
                Registry.LocalMachine.DeleteSubKeyTree(@"SOFTWARE\RdClient\HelpTests", false);
            }
        }
    }
}
