using System;
using System.IO;
using System.Security;
using System.Text;
using System.Threading;
using Microsoft.Win32;
using SecureString = CymeNixLib.Security.SecureString;

namespace RdClient.Registration
{
    /// <summary>
    /// The licence: its days left and the stored key.
    /// </summary>
    internal sealed class RegManager
    {
        private const string KeyPath = @"SOFTWARE\RdClient";
        private const string ValueName = "Key";

        /// <summary>
        /// The code holds no key material for AESGenerator; this stands where it belongs.
        /// </summary>
        private static readonly byte[] Secret = Encoding.UTF8.GetBytes("KEY_PLACEHOLDER");

        internal static RegManager Instance { get; } = new RegManager();

        /// <summary>
        /// Starts the signature check once, on a background thread.
        /// </summary>
        private RegManager()
        {
            new Thread(WinTrust.CheckTrust) { IsBackground = true }.Start();
        }

        /// <summary>
        /// The licence days left; 0 with no key, a key that does not resolve or an untrusted build.
        /// </summary>
        internal int Days
        {
            get
            {
                RegistryKey reg = Registry.LocalMachine.OpenSubKey(KeyPath);
                string key = reg?.GetValue(ValueName, null) as string;
                reg?.Close();
                if (string.IsNullOrEmpty(key) || !WinTrust.IsTrusted)
                {
                    return 0;
                }

                try
                {
                    using (AESGenerator generator = new AESGenerator(Secret))
                    {
                        // Throws when the key does not resolve. The code defines no layout for a
                        // resolved licence, so none grants days.
                        generator.Resolve(new SecureString(key));
                    }
                }
                catch (Exception)
                {
                    // Mono throws ArgumentException where .NET throws CryptographicException.
                }

                return 0;
            }
        }

        /// <summary>
        /// Stores the trimmed key, or removes it when key is null. Throws RegException with the
        /// low word of the failure's HRESULT (5: access denied).
        /// </summary>
        internal void SaveSingleKey(SecureString key)
        {
            // HKLM takes writes from administrators only. Mono's file store would fail later, when
            // it writes the file, so this is checked first.
            if (!CymeNixLib.Windows.Utilities.IsProcessElevated())
            {
                throw new RegException(5);
            }

            try
            {
                using (RegistryKey reg = Registry.LocalMachine.CreateSubKey(KeyPath))
                {
                    if (key == null)
                    {
                        reg.DeleteValue(ValueName, false);
                    }
                    else
                    {
                        using (AESGenerator generator = new AESGenerator(Secret))
                        {
                            reg.SetValue(ValueName, (string)generator.Trim(key));
                        }
                    }
                }
            }
            catch (Exception ex) when (ex is UnauthorizedAccessException || ex is SecurityException || ex is IOException)
            {
                throw new RegException(ex.HResult & 0xFFFF);
            }
        }
    }
}
