/*
 * Encrypts strings to Base64 text and back with AES in CBC mode; GetManagementScope relies on
 * Decrypt to recover stored credential passwords. Both directions derive a 256-bit key from the
 * key string and fixed salt through PasswordDeriveBytes, and both use the same fixed
 * initialization vector. As a result, Decrypt can reverse only text produced by Encrypt with
 * identical settings. Decrypt returns an empty string instead of throwing when the cipher step
 * fails.
 */
using System;
using System.Security.Cryptography;
using System.Text;
using System.IO;

namespace Talnevik
{
    class Password
    {
        /// <summary>
        /// Private constructor: the class offers only static members.
        /// </summary>
        private Password() { }

        internal static string Encrypt(string plainText)
        {
            return AesEncrypt<AesManaged>(plainText, key);
        }

        internal static string Decrypt(string cipherText)
        {
            return AesDecrypt<AesManaged>(cipherText, key);
        }

        /// <summary>
        /// Changing key, salt, vector, hash name, iteration count or key size makes every
        /// previously stored ciphertext undecryptable.
        /// </summary>
        private static string key = "ENCRYPTION_KEY_PLACEHOLDER";
        private static int _iterations = 2;
        private static int _keySize = 256;
        private static string _hash = "SHA1";
        private static string _salt = "ao!nK3bcuQ9nc.ow";
        /// <summary>
        /// Its ASCII bytes become the initialization vector, whose length must equal the 16-byte
        /// AES block size.
        /// </summary>
        private static string _vector = "2Mc05b§g7s2.Soy;";

        private static string AesEncrypt<T>(string value, string password)
            where T : SymmetricAlgorithm, new()
        {
            byte[] vectorBytes = Encoding.ASCII.GetBytes(_vector);
            byte[] saltBytes = Encoding.ASCII.GetBytes(_salt);
            byte[] valueBytes = Encoding.UTF8.GetBytes(value);
            byte[] encrypted;
            using (T cipher = new T())
            {
                using (PasswordDeriveBytes _passwordBytes = new PasswordDeriveBytes(password, saltBytes, _hash, _iterations))
                {
                    // 256 / 8 gives 32 key bytes, which selects AES-256.
                    byte[] keyBytes = _passwordBytes.GetBytes(_keySize / 8);
                    cipher.Mode = CipherMode.CBC;
                    ICryptoTransform transform = null;
                    MemoryStream _memoryStream = null;
                    CryptoStream _cryptoStream = null;

                    try
                    {
                        transform = cipher.CreateEncryptor(keyBytes, vectorBytes);
                        _memoryStream = new MemoryStream();
                        _cryptoStream = new CryptoStream(_memoryStream, transform, CryptoStreamMode.Write);
                        _cryptoStream.Write(valueBytes, 0, valueBytes.Length);
                        // Flushing writes the final padded block; with the default PKCS7 padding,
                        // a 5-byte value becomes 16 bytes of ciphertext and 24 Base64 characters.
                        _cryptoStream.FlushFinalBlock();
                        encrypted = _memoryStream.ToArray();
                    }
                    finally
                    {
                        if (_cryptoStream != null)
                        {
                            _cryptoStream.Dispose();
                            // Disposing the CryptoStream also closes the MemoryStream; clearing
                            // the reference avoids disposing it a second time below.
                            _memoryStream = null;// will dispose as well
                        }
                        if (_memoryStream != null)
                            _memoryStream.Dispose();
                        if (transform != null)
                            transform.Dispose();
                    }

                    cipher.Clear();
                }
            }
            return Convert.ToBase64String(encrypted);
        }

        private static string AesDecrypt<T>(string value, string password)
        where T : SymmetricAlgorithm, new()
        {
            byte[] vectorBytes = Encoding.ASCII.GetBytes(_vector);
            byte[] saltBytes = Encoding.ASCII.GetBytes(_salt);
            // Invalid Base64 throws here, outside the try, so it reaches the caller rather than
            // producing an empty string.
            byte[] valueBytes = Convert.FromBase64String(value);
            byte[] decrypted;
            int decryptedByteCount = 0;

            using (T cipher = new T())
            {
                using (PasswordDeriveBytes _passwordBytes = new PasswordDeriveBytes(password, saltBytes, _hash, _iterations))
                {
                    byte[] keyBytes = _passwordBytes.GetBytes(_keySize / 8);
                    cipher.Mode = CipherMode.CBC;
                    ICryptoTransform transform = null;
                    MemoryStream _memoryStream = null;
                    CryptoStream _cryptoStream = null;

                    try
                    {
                        transform = cipher.CreateDecryptor(keyBytes, vectorBytes);
                        _memoryStream = new MemoryStream(valueBytes);
                        _cryptoStream = new CryptoStream(_memoryStream, transform, CryptoStreamMode.Read);
                        // Padding never makes plaintext longer than its ciphertext, so a buffer of
                        // the ciphertext's length is always large enough for the single Read.
                        decrypted = new byte[valueBytes.Length];
                        decryptedByteCount = _cryptoStream.Read(decrypted, 0, decrypted.Length);

                    }
                    catch (Exception)
                    {
                        // A wrong key or bad padding ends here; the finally block still runs
                        // before the empty string is returned.
                        return String.Empty;
                    }
                    finally
                    {
                        try
                        {
                            if (_cryptoStream != null)
                            {
                                // Any exception from disposing is ignored so that the remaining
                                // cleanup still runs.
                                _cryptoStream.Dispose();
                                _memoryStream = null;// will dispose as well
                            }
                        }
                        catch (Exception) { }// nevermind

                        if (_memoryStream != null)
                            _memoryStream.Dispose();
                        if (transform != null)
                            transform.Dispose();
                    }

                    cipher.Clear();
                }
            }
            // Only the bytes actually read are decoded, which drops the unused tail of the buffer.
            return Encoding.UTF8.GetString(decrypted, 0, decryptedByteCount);
        }
    }
}
