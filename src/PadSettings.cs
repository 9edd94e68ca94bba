/*
 * Holds one docking pad's width, auto-hide flag and hidden width. Setup keeps three of these,
 * fills them from the XML config, and serializes them whole into the binary config.
 */
using System;

namespace RdClient
{
    [Serializable()]
    class PadSettings
    {
        /// <summary>
        /// The width of the pad
        /// </summary>
        internal double Width;

        /// <summary>
        /// Whether to auto-hide the pad or not
        /// </summary>
        internal bool AutoHide;

        /// <summary>
        /// The width of the pad when it is hidden
        /// </summary>
        internal double HideWidth;

        internal PadSettings(double width, bool autohide, double hidewidth)
        {
            Width = width;
            AutoHide = autohide;
            HideWidth = hidewidth;
        }
    }
}
