// Stand-in for CymeNixLib's Utilities: only the members RdClient calls.
using System;
using System.Security.Principal;

namespace CymeNixLib.Windows
{
    /// <summary>
    /// Process and assembly helpers.
    /// </summary>
    public static class Utilities
    {
        /// <summary>
        /// The assembly version of the type's assembly: Major.Minor when shortForm, else all four parts.
        /// </summary>
        public static string GetVersion(Type type, bool shortForm)
        {
            Version version = type.Assembly.GetName().Version;
            return shortForm ? version.ToString(2) : version.ToString();
        }

        /// <summary>
        /// True when the process runs as administrator (on Unix: as uid 0, which Mono keeps as the token).
        /// </summary>
        public static bool IsProcessElevated()
        {
            using (WindowsIdentity identity = WindowsIdentity.GetCurrent())
            {
                return Environment.OSVersion.Platform == PlatformID.Unix
                    ? identity.Token == IntPtr.Zero
                    : new WindowsPrincipal(identity).IsInRole(WindowsBuiltInRole.Administrator);
            }
        }
    }
}
