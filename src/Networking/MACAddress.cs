using System;
using System.Globalization;
using System.Linq;

namespace RdClient.Networking
{
    /// <summary>
    /// A physical (MAC) address of six bytes; an empty one has none.
    /// </summary>
    [Serializable()]
    class MACAddress
    {
        private byte[] bytes;

        private MACAddress(byte[] bytes)
        {
            this.bytes = bytes;
        }

        /// <summary>
        /// Reads twelve hex digits, with or without '-', ':' or '.' between them; an empty text
        /// gives an empty address. Anything else throws ArgumentException.
        /// </summary>
        internal static MACAddress Parse(string text)
        {
            string digits = new string(text.Where(c => c != '-' && c != ':' && c != '.' && !char.IsWhiteSpace(c)).ToArray());

            if (digits.Length == 0) return new MACAddress(new byte[0]);
            if (digits.Length != 12 || !digits.All(Uri.IsHexDigit))
            {
                throw new ArgumentException(string.Format(CultureInfo.InvariantCulture, "Invalid MAC address: {0}", text));
            }

            byte[] bytes = new byte[6];
            for (int i = 0; i < 6; i++)
            {
                bytes[i] = byte.Parse(digits.Substring(i * 2, 2), NumberStyles.HexNumber, CultureInfo.InvariantCulture);
            }
            return new MACAddress(bytes);
        }

        /// <summary>
        /// Whether the text is a complete MAC address
        /// </summary>
        internal static bool Validate(string text)
        {
            try
            {
                return Parse(text).bytes.Length == 6;
            }
            catch (ArgumentException)
            {
                return false;
            }
        }

        /// <summary>
        /// The addresses for display, separated by commas
        /// </summary>
        internal static string MACAddressList(MACAddress[] addresses)
        {
            return addresses == null ? string.Empty : string.Join(",", addresses.Select(a => a.Display()));
        }

        internal byte[] GetAddressBytes()
        {
            return (byte[])this.bytes.Clone();
        }

        /// <summary>
        /// For example "00-1A-2B-3C-4D-5E"
        /// </summary>
        internal string Display()
        {
            return BitConverter.ToString(this.bytes);
        }

        /// <summary>
        /// The twelve hex digits, for example "001A2B3C4D5E"; empty for an empty address
        /// </summary>
        public override string ToString()
        {
            return this.Display().Replace("-", string.Empty);
        }
    }
}
