namespace RdClient
{
    /// <summary>
    /// Shared constants
    /// </summary>
    internal static class Util
    {
        internal static class String
        {
            internal const string EmptyString = "";
        }
    }
}
