using System;
using System.Globalization;
using System.Windows.Forms;

namespace RdClient
{
    /// <summary>
    /// Settings that apply to the application and aren't tied to
    /// any individual server, but don't necessarily have to be 
    /// allocated anywhere else.
    /// </summary>
    [Serializable()]
    class AppSettings
    {
        /// <summary>
        /// The location of the application window.
        /// </summary>
        internal int Top, Left;

        /// <summary>
        /// The language to use throughout the application.
        /// </summary>
        internal CultureInfo Culture = CultureInfo.CurrentCulture;

        /// <summary>
        /// The state of the window (minimized, maximized etc)
        /// </summary>
        internal FormWindowState WindowState = FormWindowState.Maximized;

        /// <summary>
        /// The width of the application window
        /// </summary>
        internal int Width = 100;

        /// <summary>
        /// The height of the application window
        /// </summary>
        internal int Height = 100;

        /// <summary>
        /// Whether the menu strip is visable or not
        /// </summary>
        internal bool ShowMenuStrip = true;

        /// <summary>
        /// Whether the tool strip is visable or not
        /// </summary>
        internal bool ShowToolStrip = true;

        /// <summary>
        /// Whether the status strip is visable or not
        /// </summary>
        internal bool ShowStatusStrip = true;

        /// <summary>
        /// Whether the right pads are visable or not
        /// </summary>
        internal bool ShowRightPads = true;
    }
}
