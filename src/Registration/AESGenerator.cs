/*
 * Turns license keys into printable license-letter strings and back by AES-encrypting the bytes
 * and repacking them six bits per character. The constructor derives the cipher key: the caller's
 * key, extended with the certificate subject of the signed entry assembly, is packed by Compress
 * and split by CreateKey into key and IV. Prepare runs Encrypt then Uncompress, and Resolve undoes
 * it with Compress then Decrypt, so both sides must be built from the same key and the same signed
 * assembly. Compress and Uncompress rest on CompressBytes and UncompressBytes, which pack and
 * unpack 6-bit values least significant bit first, and on RemoveTrailingNulls.
 */
using System;
using System.Reflection;
using System.Collections.Generic;
using System.Text;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using CymeNixLib.Security;

namespace RdClient.Registration
{
    /// <summary>
    /// Provides AES encryption of key for the RdClient product
    /// </summary>
    internal sealed class AESGenerator : IDisposable
    {
        /// <summary>
        /// Set by the first Dispose call so later calls do nothing.
        /// </summary>
        private bool disposed;
        /// <summary>
        /// Shared by every method; its Key, IV, mode and padding are set once in the constructor,
        /// and each Encrypt or Decrypt call builds a fresh transform from them.
        /// </summary>
        private AesCryptoServiceProvider AESAlgorithm = new AesCryptoServiceProvider();

        /// License letters
        /// 0123456789ABCDEFGHIJKLMNOPQRSTUVWXYZabcdefghijklmnopqrstuvwxyz-$
        private byte[] LicenseLetters = {   48, 49, 50, 51, 52, 53, 54, 55, 56, 57, 
                                            65, 66, 67, 68, 69, 70, 71, 72, 73, 74, 75, 76, 77, 78, 79, 
                                            80, 81, 82, 83, 84, 85, 86, 87, 88, 89, 90, 
                                            97, 98, 99, 100, 101, 102, 103, 104, 105, 106, 107, 108, 109, 
                                            110, 111, 112, 113, 114, 115, 116, 117, 118, 119, 120, 121, 122, 
                                            45, 36 };
        /// <summary>
        /// Constructor
        /// </summary>
        public AESGenerator(byte[] key)
        {
            // Stays null when no assembly is found, and subjectName stays empty unless a signed
            // certificate is read below.
            String path = null;
            String subjectName = String.Empty;

            // Any exception in this block is swallowed, so construction never throws; settings not
            // reached before the failure keep the values the provider already had.
            try
            {
                #region Anti-Hacking procedures

                // Obtain the file system path to the assembly's manifest module.
                Assembly assem = Assembly.GetEntryAssembly();
                if (assem == null)
                {
                    // GetEntryAssembly returns null when the process was started from unmanaged
                    // code, so the assembly holding this class is used instead.
                    assem = Assembly.GetExecutingAssembly();
                }

                if (assem != null)
                {
                    // Get assembly location (path) from Assembly object
                    path = assem.Location;
                }

                // Create a certificate from file signed
                try
                {
                    // An unsigned file makes this throw CryptographicException, which leaves
                    // subjectName empty so the caller's key alone feeds CreateKey.
                    X509Certificate certificate = X509Certificate.CreateFromSignedFile(path);

                    // Convert to X509 certificate version 2
                    X509Certificate2 certificate2 = new X509Certificate2(certificate);

                    // Subject of the certificate file
                    subjectName = certificate2.Subject;
                }
                catch (CryptographicException)
                {
                    // Nothing will be done, we will use the string.empty as subject name
                }

                // The encryption uses not only key, but also subject name of the certificate
                // of the signed assembly file.
                key = Combine(key, System.Text.Encoding.UTF8.GetBytes(subjectName));

                // Prepare Key and IV
                CreateKey(Compress(key));

                #endregion

                // Decryption Mode definition
                AESAlgorithm.Mode = CipherMode.ECB;
                // PKCS7 padding makes every ciphertext a whole number of 16-byte blocks, which
                // Decrypt relies on when it restores a dropped trailing zero byte.
                AESAlgorithm.Padding = PaddingMode.PKCS7;
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Releases the resources used by the <see cref="AESGenerator"/>.
        /// </summary>
        public void Dispose()
        {
            // Dispose any unmanaged resources
            Dispose(true);

            // Remove the object from the Garbage Collector queue finalization
            GC.SuppressFinalize(this);
        }

        #region Methods

        /// <summary>
        /// Gets encrypted serial number
        /// </summary>
        public SecureString Prepare(SecureString clearKey)
        {
            // The byte overload returns only license-letter bytes, which are single bytes in
            // UTF-8, so decoding them to a string loses nothing.
            return new SecureString { String = Encoding.UTF8.GetString(Prepare(Encoding.UTF8.GetBytes((string)clearKey))) };
        }

        /// <summary>
        /// Gets encrypted serial number
        /// </summary>
        public byte[] Prepare(byte[] clearKey)
        {
            // Ciphertext is arbitrary bytes; Uncompress writes each 6 bits as one license letter,
            // so a 16-byte block becomes 22 letters (128 bits / 6, rounded up), fewer if its last
            // 6-bit groups are zero.
            byte[] encrypteKey = Encrypt(clearKey);
            byte[] encodedKey = Uncompress(encrypteKey);
            return encodedKey;
        }

        /// <summary>
        /// Gets clear serial number
        /// </summary>
        public SecureString Resolve(SecureString encryptedKey)
        {
            // Decrypted bytes are read back as UTF-8, so the result matches only keys that were
            // UTF-8 text when passed to Prepare.
            return new SecureString { String = Encoding.UTF8.GetString(Resolve(Encoding.UTF8.GetBytes((string)encryptedKey))) };
        }

        /// <summary>
        /// Gets clear serial number
        /// </summary>
        public byte[] Resolve(byte[] encryptedKey)
        {
            // Compress turns the letters back into ciphertext bytes, inverting Uncompress;
            // trailing zero bytes are dropped on the way, which Decrypt compensates for.
            byte[] encryptedCompressedKey = Compress(encryptedKey);
            byte[] key = Decrypt(encryptedCompressedKey);
            return key;
        }

        #endregion

        #region Encryption

        /// <summary>
        /// Encrypt the data
        /// </summary>
        public byte[] Encrypt(byte[] DataToEncrypt)
        {
            // An empty array is returned as is, so an empty key stays empty through Prepare.
            if (DataToEncrypt.Length == 0)
            {
                return DataToEncrypt;
            }

            byte[] encryptedBytes;

            ICryptoTransform encryptor = AESAlgorithm.CreateEncryptor();
            encryptedBytes = encryptor.TransformFinalBlock(DataToEncrypt, 0, DataToEncrypt.Length);

            return encryptedBytes;
        }

        /// <summary>
        /// Decrypt the data
        /// </summary>
        public byte[] Decrypt(byte[] DataToDecrypt)
        {
            // Empty input is returned unchanged, matching Encrypt so an empty key survives
            // Resolve.
            if (DataToDecrypt.Length == 0)
            {
                return DataToDecrypt;
            }

            byte[] decryptedBytes = new byte[0];
            ICryptoTransform decryptor = AESAlgorithm.CreateDecryptor();
            try
            {
                decryptedBytes = decryptor.TransformFinalBlock(DataToDecrypt, 0, DataToDecrypt.Length);
            }
            catch (CryptographicException)
            {
                // Compress drops trailing zero bytes, so a ciphertext whose last byte was zero
                // comes back one byte short of a full block; retrying with one zero byte appended
                // restores that length.
                Array.Resize(ref DataToDecrypt, DataToDecrypt.Length + 1);
                try
                {
                    decryptedBytes = decryptor.TransformFinalBlock(DataToDecrypt, 0, DataToDecrypt.Length);
                }
                catch (CryptographicException)
                {
                    // A second failure is passed to the caller unchanged.
                    throw;
                }
            }

            return decryptedBytes;
        }

        #endregion

        #region Compress and Uncompress

        /// <summary>
        /// License letters use only 64 values out of 256 possible in a 8 bit char.
        /// This algorithm converts license letters array to
        /// real bytes in a 8 bit array..
        /// </summary>
        /// <param name="DataToCompress"></param>
        /// <returns></returns>
        public byte[] Compress(byte[] DataToCompress)
        {
            // Works on a copy so the caller's letters are left untouched.
            byte[] tempBytes = (byte[])DataToCompress.Clone();

            // covert from License characters encoding to real 6 bit values
            for (int i = 0; i < tempBytes.Length; i++)
            {
                // Each letter becomes its position in LicenseLetters, a value from 0 to 63 that
                // fits in 6 bits.
                tempBytes[i] = (byte)Array.IndexOf(LicenseLetters, tempBytes[i]);
            }

            // translate to a 8 bit array
            tempBytes = CompressBytes(tempBytes, 6);
            return tempBytes;
        }

        /// <summary>
        /// Uncompress from 8 bit to 6 bit, then map the values to license letters
        /// </summary>
        public byte[] Uncompress(byte[] DataToUncompress)
        {
            // Empty input is returned before UncompressBytes, which would also give an empty
            // array.
            if (DataToUncompress.Length == 0)
            {
                return DataToUncompress;
            }

            // translate 8 bit array to 6 bit array version
            byte[] tempBytes = UncompressBytes(DataToUncompress, 6);

            // covert real 6 bit values to License characters encoding
            for (int i = 0; i < tempBytes.Length; i++)
            {
                // Each 6-bit value indexes LicenseLetters directly, giving back the letter
                // Compress started from.
                tempBytes[i] = LicenseLetters[tempBytes[i]];
            }

            return tempBytes;
        }

        #endregion

        /// <summary>
        /// Keeps only the first run of license letters of the key
        /// </summary>
        public SecureString Trim(SecureString encryptedKey)
        {
            byte[] encryptedBytes = Encoding.UTF8.GetBytes((string)encryptedKey);
            List<byte> trimBytes = new List<byte>();
            bool start = false, end = false;
            foreach (byte b in encryptedBytes)
            {
                // Array.Find yields 0 when b is not in the table, and no table entry is 0, so 0
                // marks a non-letter.
                byte validChar = Array.Find(LicenseLetters, x => x.Equals(b));
                // Leading non-letters are skipped; the first letter opens the run.
                if (validChar != 0 && !start)
                {
                    // First license letter starts the key
                    trimBytes.Add(validChar);
                    start = true;
                }
                else if (validChar == 0 && start != false && !end)
                {
                    // The first non-letter after the run closes it, so any later run of letters is
                    // ignored.
                    end = true;
                }
                else if (validChar != 0)
                {
                    if (start && !end)
                    {
                        trimBytes.Add(validChar);
                    }
                }
            }

            byte[] trimmedBytes = trimBytes.ToArray();
            // Only the bytes of that first run are decoded; input with no letters gives an empty
            // string.
            return new SecureString { String = Encoding.UTF8.GetString(trimmedBytes) };
        }

        private void Dispose(bool disposing)
        {
            if (!disposed)
            {
                if (disposing)
                {
                    // Release managed resources
                    if (AESAlgorithm != null)
                    {
                        // Clear releases the provider; the flag below keeps this from running
                        // twice.
                        AESAlgorithm.Clear();
                    }
                }

                disposed = true;
            }
        }

        #region Helpers

        /// <summary>
        /// Packs the lowest bitmax bits (usually 6) of every input byte
        /// into a continuous 8 bit byte array.
        /// </summary>
        /// <param name="input">Array of bytes representing the original input</param>
        /// <param name="bitmax">Size of window to extract subset of bits</param>
        static byte[] CompressBytes(byte[] input, byte bitmax)
        {
            int pos; // byte in the input to get the source byte from...
            int surplus; // the position of the output array
            byte lowValue;

            // Total bits to write; e.g. two input values at 6 bits each need 12 bits.
            int bufferLength = input.Length*bitmax;

            // Two spare bytes let the 16-bit read-modify-write below reach one byte past the last
            // full byte.
            byte[] output = new byte[bufferLength/8+2];

            byte[] temp;
            short result;
            // Walk the bit positions in steps of bitmax and write each value
            // at its bit position in the output byte stream.
            for (int traveler = 0; traveler < bufferLength+bitmax; traveler += bitmax)
            {
                pos = (byte) (traveler/bitmax);

                // Stops once every input value is written; the loop bound alone would allow one
                // extra step.
                if (pos >= input.Length) break;

                // Zero values are skipped below because the output starts zeroed.
                lowValue = input[pos];

                // if we have a non-null value, we read the write position and add the corresponding low value
                if (lowValue > 0)
                {
                    // surplus is the byte holding the value's first bit and traveler % 8 its bit
                    // offset there; a value starting at bit 6 spills into the next byte, so result
                    // is 16 bits wide.
                    surplus = (byte) (traveler/8);
                    result = (short) (lowValue << (byte) (traveler%8));
                    if (surplus < output.Length-1)
                    {
                        // BitConverter uses machine byte order; on a little-endian machine temp[0]
                        // is the low byte, so bits shifted past 8 land in output[surplus + 1].
                        result = (short) (BitConverter.ToInt16(output, surplus) | result);
                        temp = BitConverter.GetBytes(result);
                        output[surplus] = temp[0];
                        output[surplus+1] = temp[1];
                    }
                    else
                    {
                        // At the last byte there is no neighbour, so only the low 8 bits of the
                        // shifted value are kept.
                        short current = output[surplus];
                        current |= result;
                        output[surplus] = (byte) current;
                    }
                }
            }

            // Example: input {1, 2} gives output[0] = 1 | (2 << 6) = 129, and trimming leaves
            // {129}.
            return RemoveTrailingNulls(output);
        }

        /// <summary>
        /// Unpacks a continuous 8 bit byte array into values of bitmax bits each
        /// </summary>
        /// <param name="input"></param>
        /// <param name="bitmax"></param>
        /// <returns></returns>
        static byte[] UncompressBytes(byte[] input, byte bitmax)
        {
            int pos; /* byte in the intput to get the source byte from */
            int surplus; /* the destination byte in the output  */

            short result = 0;
            short highvalue;
            short mask;

            // number of bits in the input
            int bufferLength = input.Length*8;
            // One slot per 6-bit group plus two spare; e.g. 16 input bytes give 128 bits and 23
            // slots.
            byte[] output = new byte[bufferLength/bitmax+2];

            // Walk the bit positions in steps of bitmax and read each value
            // from its bit position in the input byte stream.
            for (int traveler = 0; traveler < bufferLength+bitmax; traveler += bitmax)
            {
                pos = (byte) (traveler/8);

                if (pos >= input.Length) break;

                // The last byte has no neighbour to pair with, so it is read alone and a value
                // crossing its end gets only the bits it holds.
                if (pos == input.Length-1)
                {
                    result = (short) input[pos];
                }
                else
                {
                    // Reads two bytes so a value straddling a byte boundary is read whole.
                    result = BitConverter.ToInt16(input, pos);
                }

                // Gets the value of the high word
                surplus = (byte) (traveler%8);

                // The mask selects bitmax bits at the offset, e.g. offset 6 and width 6 give
                // 0x0FC0; shifting down by the offset yields the value.
                mask = GetMask((byte) surplus, bitmax);
                highvalue = (short) (result&mask);
                highvalue = (byte) (highvalue >> surplus);

                // Gets low byte position in value byte array
                surplus = (byte) (traveler/bitmax);

                // Zero values are not written because the output starts zeroed.
                if (surplus < output.Length && highvalue > 0)
                {
                    output[surplus] = (byte) highvalue;
                }
            }

            // Example: {129} gives 129 & 0x3F = 1 at bit 0 and (129 & 0x0FC0) >> 6 = 2 at bit 6,
            // so {1, 2}, the inverse of the CompressBytes example.
            return RemoveTrailingNulls(output);
        }

        /// <summary>
        /// As we don't have arrays with known length because of the compression and uncompression routines
        /// and code optimization, we need to remove all the trailing nulls
        /// </summary>
        static byte[] RemoveTrailingNulls(byte[] input)
        {
            // Scans back from the end; an empty or all-zero input yields an empty array.
            int lastNonNullPos = input.Length-1;

            while (lastNonNullPos >= 0 && input[lastNonNullPos] == 0)
            {
                lastNonNullPos--;
            }

            // Copies everything up to and including the last non-zero byte, keeping zeros in the
            // middle.
            byte[] output = new byte[lastNonNullPos+1];
            Array.Copy(input, output, lastNonNullPos+1);

            return output;
        }

        /// <summary>
        /// Gets the mask corresponging to an offset and length
        /// << means shift left by ex. : 1 (0000 0001) << 2 = 0000 0100 = 4
        /// & means bitwise AND
        /// |= means bitwise OR of the variable at left with the value at right
        /// </summary>
        static short GetMask(byte offset, byte max)
        {
            // Sets bits offset through offset + max - 1 of a 16-bit value, e.g. offset 2 and max 6
            // give 0x00FC.
            short mask = 0;
            short traveler = 1;

            for (int i = 0; i < 16; i++)
            {
                if (i >= offset && i < offset+max)
                {
                    mask |= traveler;
                }

                traveler = (short) (traveler << 1);
            }

            return mask;
        }


        /// <summary>
        /// Splits the key into the AES key and IV
        /// </summary>
        byte[] CreateKey(byte[] key)
        {
            // Shorter input leaves Key and IV as the provider already had them; 40 packed bytes
            // need at least 54 letters because each letter adds 6 bits.
            if (key.Length >= 40)
            {
                // decompose our custom key in AES key + IV

                // The first 24 bytes for the key
                byte[] finalKey = new byte[24];
                // The first 24 bytes form a 192-bit AES key.
                Array.Copy(key, finalKey, finalKey.Length);
                AESAlgorithm.Key = finalKey;

                // The second 16 bytes for IV (initialization vector)
                byte[] finalIV = new byte[16];
                // Bytes 24 to 39 form the IV; anything past byte 40 is not used.
                Array.Copy(key, finalKey.Length, finalIV, 0, finalIV.Length);
                AESAlgorithm.IV = finalIV;
            }

            return key;
        }

        /// <summary>
        /// Combine two array bytes
        /// </summary>
        static byte[] Combine(byte[] first, byte[] second)
        {
            // The result is first followed by second; either may be empty.
            byte[] ret = new byte[first.Length + second.Length];
            Buffer.BlockCopy(first, 0, ret, 0, first.Length);
            Buffer.BlockCopy(second, 0, ret, first.Length, second.Length);
            return ret;
        }

        #endregion
    }
}
