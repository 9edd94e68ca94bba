/*
 * Startup entry point: it sets up event logging and parses command options, and any nonzero option
 * result exits the process. Otherwise it logs an environment audit, starts domain loading on a
 * background thread and shows a splash screen. It then stops with an error box if a reboot is
 * pending or mstsc.exe is older than 6.1.7600, and if not, it runs MainForm with the same splash.
 * The helpers report which argument names an existing file and whether a name refers to this
 * computer.
 */
using System;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Net.NetworkInformation;
using System.Security.AccessControl;
using System.Threading;
using System.Windows.Forms;
using RdClient.Properties;
using RdClient.Registration;
using CymeNixLib.Security;
using CymeNixLib.Windows;

namespace RdClient
{
    static class Program
    {
        private static Splash splash     = null;

        [STAThread]
        static void Main(string[] args)
        {
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);

            // If logging cannot be set up, an error box is shown and Main returns before any
            // option is parsed.
            try
            {
                Log.Protocol = Strings.ProductName;
                Log.Source   = Strings.ProductName;
            }
            catch
            {
        	    MessageBox.Show(string.Format(CultureInfo.CurrentUICulture, Strings.EventLogNotCreated, Strings.ProductName), 
                                Strings.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }

            IsNoSplash = false;
            int exitCode = CommandOptions(args);

            // Any nonzero result ends the process with that code before any UI is built; a
            // successful -SAVEKEY gives -1, so saving a key never opens the main window.
            if (exitCode != 0)
            {
                System.Environment.Exit(exitCode);
            }
            else
            {
                string environment = string.Format(Strings.DebugEnvironment, 
                                                   WinOS.Build, WinOS.Type, 
                                                   RegManager.Instance.Days,
                                                   Thread.CurrentThread.CurrentCulture,
                                                   Thread.CurrentThread.CurrentUICulture,
                                                   CultureInfo.CurrentCulture,
                                                   CultureInfo.CurrentUICulture,
                                                   Utilities.GetVersion(typeof(Program), false),
                                                   MACAddress.FromGatewayNetworkAdapter);
                Log.AuditInfo(environment);

                // Domain loading runs on a background STA thread alongside the splash and the
                // checks below, and it does not keep the process alive once the main form closes.
                Thread thread = new Thread(Setup.LoadDomains);
                thread.SetApartmentState(ApartmentState.STA);
                thread.IsBackground = true;
                thread.Start();

                try
                {
                    // The splash is built even when hidden, because the steps below set its Bar
                    // text and MainForm receives it.
                    splash = new Splash(false);
                    if(!IsNoSplash) splash.Show();
                }
                catch(FileNotFoundException ex)
                {
                    MessageBox.Show(ex.Message, Strings.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return;
                }
                
                splash.Bar = Strings.SplashCheckPendingReboot;
                CymeNixLib.Windows.Registry key = null;

                try
                {
                    // Any value named PendingReboot under RunOnce stops startup, and errors while
                    // reading are swallowed so startup continues; finally closes the key even on
                    // the early return.
                    key = CymeNixLib.Windows.Registry.LocalMachine.Default.OpenSubKey(@"SOFTWARE\Microsoft\Windows\CurrentVersion\RunOnce");
                    object value = key.GetValue("PendingReboot", null);
                    if(value != null)
                    {
                        MessageBox.Show(string.Format(CultureInfo.InvariantCulture, Strings.ConditionRebootPending, Strings.ProductName), 
                                        Strings.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Error);
                        return;
                    }
                }
                catch {}
                finally
                {
                    if(key != null) key.Close();
                }

                splash.Bar = Strings.SplashCheckRDP70Available;
                if(!IsRDP7Available())
                {
                    MessageBox.Show(string.Format(CultureInfo.InvariantCulture, Strings.ConditionRDP7, Strings.ProductName), 
                                    Strings.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return;
                }

                Application.Run(new MainForm(args, splash));
            }
        }

        /// <summary>
        /// Accepts the system mstsc.exe at version 6.1.7600 or later, judged on major, minor and
        /// build only: 6.1.7600 and 10.0.x pass, while 6.1.7599, 6.0.6002 and a missing file fail.
        /// </summary>
        internal static bool IsRDP7Available()
        {
            string mstscPath = Path.Combine(Environment.SystemDirectory, "mstsc.exe");
            if (!File.Exists(mstscPath)) return false;

            FileVersionInfo version = FileVersionInfo.GetVersionInfo(mstscPath);
	        if (version.FileMajorPart < 6 || (version.FileMajorPart == 6 && version.FileMinorPart < 1) ||
                (version.FileMajorPart == 6 && version.FileMinorPart == 1 && version.FileBuildPart < 7600))
            return false;
            
            return true;
        }

        internal static bool IsNoSplash
        {
            get;
            private set;
        }

        /// <summary>
        /// Returns the first argument that names an existing file, or an empty string when none
        /// does.
        /// </summary>
        internal static string GetConfigFile(string[] args)
        {
            string configFile = string.Empty;

            foreach(string arg in args)
            {
                if(File.Exists(arg))
                {
                    configFile = arg;
                    break;
                }
            }

            return configFile;
        }

        /// <summary>
        /// Both names are computed once, when the class is first used: pc1 in domain example.org
        /// gives PC1 and PC1.EXAMPLE.ORG, and an empty domain leaves a trailing dot.
        /// </summary>
        private static string computerName     = SystemInformation.ComputerName.ToUpper(CultureInfo.InvariantCulture);
        private static string computerFullname = computerName + "." + IPGlobalProperties.GetIPGlobalProperties().DomainName.ToUpper(CultureInfo.InvariantCulture);

        /// <summary>
        /// Matching ignores case through invariant upper-casing and accepts either the short or the
        /// full name.
        /// </summary>
        internal static bool IsLocalComputer(string name)
        {
            string value = name.ToUpper(CultureInfo.InvariantCulture);

            return (value == computerName || value == computerFullname);
        }
    
        /// <summary>
        /// Scans every argument case-insensitively and ignores unrecognized ones such as a file
        /// path; a later -SAVEKEY overwrites the result of an earlier one.
        /// </summary>
        private static int CommandOptions(string[] args)
        {
            int result = 0;

            for(int index = 0; index < args.Length; index++)
            {
		        switch(args[index].ToUpperInvariant())
                {
	                case "-SAVEKEY":
                        try
                        {
                            // Saving needs an elevated process; otherwise an error box is shown
                            // and the result is -2.
                            if(Utilities.IsProcessElevated())
                            {
                                SecureString prev = null;
                                RegManager.Instance.SaveSingleKey(prev);

                                // The argument after -SAVEKEY becomes the key; if -SAVEKEY comes
                                // last, the index throws and the empty catch leaves prev null.
                                try
                                {
                                    prev = new SecureString(args[index + 1]);
                                }
                                catch{}

                                RegManager.Instance.SaveSingleKey(prev);

                                result = -1;
                            }
                            else
                            {
                                MessageBox.Show(string.Format(Strings.StartedNotElevated), Application.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Error);
                                result = -2;
                            }
                        }
                        catch(RegException ex)
                        {
                            // A registration failure's code becomes the result, and with it the
                            // exit code.
                            result = ex.ErrorCode;
                        }
                        break;

	                case "-NOSPLASH":
		                IsNoSplash = true;
		                break;
	            }
            }
	
	        return result;
        }
    }
}
