// Stand-in for CymeNixLib's NativeMethods: only the members RdClient calls.
using System;
using System.Runtime.InteropServices;

namespace CymeNixLib.Windows
{
    /// <summary>
    /// Native system calls.
    /// </summary>
    public static class NativeMethods
    {
        [DllImport("dnsapi.dll", EntryPoint = "DnsFlushResolverCache")]
        private static extern bool FlushResolverCache();

        /// <summary>
        /// Flushes the Windows DNS resolver cache. Other systems keep no resolver cache this process
        /// can flush, so there it flushes nothing.
        /// </summary>
        public static void DnsFlushResolverCache()
        {
            if (Environment.OSVersion.Platform == PlatformID.Win32NT)
            {
                FlushResolverCache();
            }
        }
    }
}
