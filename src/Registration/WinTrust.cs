/*
 * Checks the running assembly's Authenticode signature through the Windows WinVerifyTrust API,
 * then encrypts the signing certificate's subject and compares it with a stored Base64 value,
 * keeping the outcome in a static flag. CheckTrust waits five minutes and then calls
 * VerifyEmbeddedSignature. Only if that call succeeds does it read the signer certificate and pass
 * its subject through Encrypt. The nested marshaling classes lay out the WINTRUST_DATA and
 * WINTRUST_FILE_INFO structures that the native call reads. Every failure path, including any
 * exception, sets the flag to false, and IsTrusted reports it.
 */
using Microsoft.Win32.SafeHandles;
using System;
using System.Runtime.InteropServices;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using System.Reflection;
using System.IO;
using System.Windows.Forms;
using System.Text;
using System.Threading;

namespace RdClient.Registration
{
    internal sealed class WinTrust
    {
        /// <summary>
        /// Starts as true, so IsTrusted reports true until CheckTrust finishes, including during
        /// its five-minute wait.
        /// </summary>
        public static bool istrusted = true;
        /// <summary>
        /// Expected output of Encrypt for the signer's subject, compared as an exact Base64 string.
        /// </summary>
        static string subject = @"xOHtW3FqoowMyuUSTsIsccKrGmzLIwTgYIeLwIqpod2HBxLpaf0xnoAql4Eol2UE5Avx+mBliKegtXaa+l6ReYkTlAh7O+F2BclfG5kvvB7ejj1+w8086MDAIlF82jK2IaQXkJg5MTRZBT3L5JuqC1SCFHtOYRB9sD7fIjb21QQgvOrbx4CsFAjMNs5RMkbaY+Ui7TEdbCr4gMj2hLz10Q==";
        /// <summary>
        /// Hashed with MD5 in Encrypt to form the 16-byte AES key, so changing it changes every
        /// Encrypt result and the stored subject no longer matches.
        /// </summary>
        static string key = "KEY_PLACEHOLDER";
        static byte[] iv = new byte[] { 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00 };

        /// <summary>
        /// Passed as the window handle on the verifying call, while the closing call passes
        /// IntPtr.Zero.
        /// </summary>
        static readonly IntPtr INVALID_HANDLE_VALUE = new IntPtr(-1);
        static readonly Guid DRIVER_ACTION_VERIFY = new Guid("{F750E6C3-38EE-11d1-85E5-00C04FC295EE}");
        static readonly Guid HTTPSPROV_ACTION = new Guid("{573E31F8-AABA-11d0-8CCB-00C04FC295EE}");
        static readonly Guid OFFICESIGN_ACTION_VERIFY = new Guid("{5555C2CD-17FB-11d1-85C4-00C04FC295EE}");
        static readonly Guid WINTRUST_ACTION_GENERIC_CERT_VERIFY = new Guid("{189A3842-3041-11d1-85E1-00C04FC295EE}");
        static readonly Guid WINTRUST_ACTION_GENERIC_CHAIN_VERIFY = new Guid("{fc451c16-ac75-11d1-b4b8-00c04fb66ea0}");
        /// <summary>
        /// The only action GUID CheckTrust passes; it selects the generic Authenticode verification
        /// policy.
        /// </summary>
        static readonly Guid WINTRUST_ACTION_GENERIC_VERIFY_V2 = new Guid("{00AAC56B-CD44-11d0-8CC2-00C04FC295EE}");
        static readonly Guid WINTRUST_ACTION_TRUSTPROVIDER_TEST = new Guid("{573E31F8-DDBA-11d0-8CCB-00C04FC295EE}");


        [Flags]
        enum WinTrustDataProvFlags : uint
        {
            UseIe4TrustFlag = 0x00000001,
            NoIe4ChainFlag = 0x00000002,
            NoPolicyUsageFlag = 0x00000004,
            RevocationCheckNone = 0x00000010,
            RevocationCheckEndCert = 0x00000020,
            RevocationCheckChain = 0x00000040,
            RevocationCheckChainExcludeRoot = 0x00000080,
            SaferFlag = 0x00000100,
            HashOnlyFlag = 0x00000200,
            UseDefaultOsverCheck = 0x00000400,
            LifetimeSigningFlag = 0x00000800,
            CacheOnlyUrlRetrieval = 0x00001000
        }

        enum WinTrustDataRevocationChecks : uint
        {
            None = 0x00000000,
            WholeChain = 0x00000001
        }




        /// <summary>
        /// A Verify call opens state data that a later Close call must release, which is why
        /// VerifyEmbeddedSignature calls WinVerifyTrust twice.
        /// </summary>
        enum WinTrustDataStateAction : uint
        {
            Ignore = 0x00000000,
            Verify = 0x00000001,
            Close = 0x00000002,
            AutoCache = 0x00000003,
            AutoCacheFlush = 0x00000004
        }

        enum WinTrustDataUIChoice : uint
        {
            All = 1,
            None = 2,
            NoBad = 3,
            NoGood = 4
        }
        enum WinTrustDataUIContext : uint
        {
            Execute = 0,
            Install = 1
        }


        /// <summary>
        /// Only Success is tested, so any other returned code, whether listed here or not, counts
        /// as a failure.
        /// </summary>
        enum WinVerifyTrustResult : uint
        {
            Success = 0,
            ProviderUnknown = 0x800b0001,           // Trust provider is not recognized on this system
            ActionUnknown = 0x800b0002,             // Trust provider does not support the specified action
            SubjectFormUnknown = 0x800b0003,        // Trust provider does not support the form specified for the subject
        }



                enum WinTrustDataChoice : uint
        {
            File = 1,
            Catalog = 2,
            Blob = 3,
            Signer = 4,
            Certificate = 5
        }



        /// <summary>
        /// Field order and types mirror the native structure, and StructSize reports the
        /// structure's own marshaled size; reordering or adding fields changes the layout
        /// WinVerifyTrust reads.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
        class WinTrustFileInfo
        {
            uint StructSize = (uint)Marshal.SizeOf(typeof(WinTrustFileInfo));
            IntPtr pszFilePath;
            IntPtr hFile = IntPtr.Zero;
            IntPtr pgKnownSubject = IntPtr.Zero;
            public WinTrustFileInfo(String _filePath)
            {
                // Copies the path into unmanaged memory, and the finalizer frees it.
                pszFilePath = Marshal.StringToCoTaskMemAuto(_filePath);
            }
            ~WinTrustFileInfo()
            {
                Marshal.FreeCoTaskMem(pszFilePath);
            }
        }


        /// <summary>
        /// Declared as a class, so the interop call receives a pointer to the marshaled structure.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
        class WinTrustData
        {
            uint StructSize = (uint)Marshal.SizeOf(typeof(WinTrustData));

            IntPtr PolicyCallbackData = IntPtr.Zero;

            IntPtr SIPClientData = IntPtr.Zero;

            WinTrustDataUIChoice UIChoice = WinTrustDataUIChoice.None;

            /// <summary>
            /// This default is overwritten by the constructor argument.
            /// </summary>
            WinTrustDataRevocationChecks RevocationChecks = WinTrustDataRevocationChecks.WholeChain;

            WinTrustDataChoice UnionChoice = WinTrustDataChoice.File;

            IntPtr FileInfoPtr;

            /// <summary>
            /// Public so VerifyEmbeddedSignature can switch it to Close for the second call.
            /// </summary>
            public WinTrustDataStateAction StateAction = WinTrustDataStateAction.Verify;

            IntPtr StateData = IntPtr.Zero;

            [MarshalAs(UnmanagedType.LPWStr)]
            String URLReference;

            WinTrustDataProvFlags ProvFlags = WinTrustDataProvFlags.SaferFlag;

            WinTrustDataUIContext UIContext = new WinTrustDataUIContext();

            public WinTrustData(String _fileName, WinTrustDataRevocationChecks revocationChecks)
            {
                RevocationChecks = revocationChecks;
                WinTrustFileInfo wtfiData = new WinTrustFileInfo(_fileName);
                // Allocates unmanaged memory sized to the file-info layout. Because UnionChoice is
                // File, this pointer is the union member the native side reads.
                FileInfoPtr = Marshal.AllocCoTaskMem(Marshal.SizeOf(typeof(WinTrustFileInfo)));
                // Copies wtfiData, including its path pointer, into that memory. Passing false
                // means no earlier contents are freed first.
                Marshal.StructureToPtr(wtfiData, FileInfoPtr, false);
            }

            ~WinTrustData()
            {
                Marshal.FreeCoTaskMem(FileInfoPtr);
            }
        }

        [DllImport("wintrust.dll", ExactSpelling = true, SetLastError = false, CharSet = CharSet.Unicode)]
        static extern WinVerifyTrustResult WinVerifyTrust(
            [In] IntPtr hwnd,
            [In, MarshalAs(UnmanagedType.LPStruct)]
            Guid pgActionID,
            [In] WinTrustData pWVTData);


        internal static void CheckTrust()
        {
            try
            {
                // Blocks the calling thread for 300000 ms, five minutes, before any check runs.
                Thread.Sleep(300000);
                Assembly asm = Assembly.GetExecutingAssembly();
                if (asm != null)
                {
                    bool trusted = VerifyEmbeddedSignature(asm.Location, WINTRUST_ACTION_GENERIC_VERIFY_V2);
                    if (trusted)
                    {
                        // Extracts the signer certificate from the file. If that fails, the
                        // exception reaches the catch below.
                        X509Certificate x509crt = X509Certificate.CreateFromSignedFile(asm.Location);
                        var cert = new X509Certificate2(x509crt);
 
                        // Encrypt is deterministic, using a fixed key and ECB mode, so the same
                        // subject always yields the same Base64 string to compare.
                        string certSubject = Encrypt(cert.Subject);
                        istrusted = certSubject == subject;
                    }
                    else
                    {
                        istrusted = false;
                    }


                    
                }
            }
            catch
            {
                // Any exception, whether from the sleep, the file, the certificate or the
                // cryptography, marks the assembly untrusted.
                istrusted = false;
            }
        }
        internal static bool IsTrusted
        {
            get { return istrusted; }
        }

        /// <summary>
        /// Returns true only when the Verify call returns Success, and the result of the Close call
        /// is discarded.
        /// </summary>
        static bool VerifyEmbeddedSignature(string fileName, Guid guidAction)
        {
            bool bRet = false;

            WinTrustData wtd = new WinTrustData(fileName, WinTrustDataRevocationChecks.WholeChain);
            WinVerifyTrustResult lRet = WinVerifyTrustResult.ActionUnknown;

            try
            {
                lRet = WinVerifyTrust(INVALID_HANDLE_VALUE, guidAction, wtd);
                bRet = (lRet == WinVerifyTrustResult.Success);


            }
            finally
            {
                // Runs in finally, so the state opened by the Verify call is released even if that
                // call throws.
                wtd.StateAction = WinTrustDataStateAction.Close;
                lRet = WinVerifyTrust(
                    IntPtr.Zero,
                    guidAction,
                    wtd);
            }

            return bRet;
        }



        /// <summary>
        /// Encrypts the UTF-8 message with AES in ECB mode with PKCS7 padding and returns Base64.
        /// For example, a 20-byte subject pads to 32 bytes and becomes 44 Base64 characters, while
        /// an empty string becomes one padded 16-byte block and 24 characters.
        /// </summary>
        static string Encrypt(string message)
        {
            UTF8Encoding utf8encoder = new UTF8Encoding();

            ICryptoTransform encryptor = null;
            byte[] deCryptedValue;
            Random rn = new Random();
            try
            {

                using (MD5CryptoServiceProvider md5 = new MD5CryptoServiceProvider())
                {
                    using (AesCryptoServiceProvider aes = new AesCryptoServiceProvider())
                    {
                        // MD5 always yields 16 bytes, which sets AES to a 128-bit key.
                        byte[] keyBytes = md5.ComputeHash(utf8encoder.GetBytes(key));
                        aes.Key = keyBytes;
                        // ECB uses no IV, which is why equal subjects give equal outputs.
                        aes.Mode = CipherMode.ECB;
                        aes.Padding = PaddingMode.PKCS7;
                        byte[] utfBytes = utf8encoder.GetBytes(message);
                        encryptor = aes.CreateEncryptor();
                        deCryptedValue = encryptor.TransformFinalBlock(utfBytes, 0, utfBytes.Length);
                    }
                }
            }
            finally
            {
                if (encryptor != null)
                    encryptor.Dispose();
            }
            // deCryptedValue is always assigned here, because any exception in the try leaves the
            // method before this line.
            return Convert.ToBase64String(deCryptedValue);
        }
    }
}
