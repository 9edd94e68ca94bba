// Stand-in for CymeNixLib's Registry: only the members RdClient calls.
using Microsoft.Win32;

namespace CymeNixLib.Windows
{
    /// <summary>
    /// A registry key.
    /// </summary>
    public sealed class Registry
    {
        private readonly RegistryKey key;

        private Registry(RegistryKey key)
        {
            this.key = key;
        }

        /// <summary>
        /// HKEY_LOCAL_MACHINE.
        /// </summary>
        public static class LocalMachine
        {
            /// <summary>
            /// The default registry view of HKEY_LOCAL_MACHINE.
            /// </summary>
            public static Registry Default => new Registry(Microsoft.Win32.Registry.LocalMachine);
        }

        /// <summary>
        /// Opens a subkey for reading; null when it does not exist.
        /// </summary>
        public Registry OpenSubKey(string name)
        {
            RegistryKey subKey = key.OpenSubKey(name);
            return subKey == null ? null : new Registry(subKey);
        }

        public object GetValue(string name, object defaultValue)
        {
            return key.GetValue(name, defaultValue);
        }

        public void Close()
        {
            key.Close();
        }
    }
}
