// Stand-in for CymeNixLib's SecureString: only the members RdClient calls.
namespace CymeNixLib.Security
{
    /// <summary>
    /// Holds a key string.
    /// </summary>
    public sealed class SecureString
    {
        public SecureString()
        {
        }

        public SecureString(string value)
        {
            String = value;
        }

        /// <summary>
        /// The held string.
        /// </summary>
        public string String { get; set; }

        public static explicit operator string(SecureString value)
        {
            return value?.String;
        }
    }
}
