// Stand-in for CymeNixLib's WinOS: only the members RdClient calls.
using System;

namespace CymeNixLib.Windows
{
    /// <summary>
    /// Facts about the operating system.
    /// </summary>
    public static class WinOS
    {
        /// <summary>
        /// The OS build number.
        /// </summary>
        public static int Build => Environment.OSVersion.Version.Build;

        /// <summary>
        /// The OS platform.
        /// </summary>
        public static PlatformID Type => Environment.OSVersion.Platform;

        /// <summary>
        /// The default browser's program, from its registered open command; where none is registered,
        /// xdg-open on Unix (the desktop's default browser), null elsewhere.
        /// </summary>
        public static string SystemDefaultBrowser
        {
            get
            {
                string progId = Microsoft.Win32.Registry.GetValue(@"HKEY_CURRENT_USER\Software\Microsoft\Windows\Shell\Associations\UrlAssociations\http\UserChoice", "ProgId", null) as string;
                string command = (progId == null ? null : Command(progId)) ?? Command("http");
                if (command == null)
                {
                    return Type == PlatformID.Unix ? "xdg-open" : null;
                }

                command = command.Trim();
                if (command.StartsWith("\""))
                {
                    return command.Substring(1, command.IndexOf('"', 1) - 1);
                }

                int exe = command.IndexOf(".exe", StringComparison.OrdinalIgnoreCase);
                return exe < 0 ? command.Split(' ')[0] : command.Substring(0, exe + 4);
            }
        }

        private static string Command(string progId)
        {
            return Microsoft.Win32.Registry.GetValue(@"HKEY_CLASSES_ROOT\" + progId + @"\shell\open\command", "", null) as string;
        }
    }
}
