/*
 * Event data for status reports from any protocol: a message, its MessageLevel and a flag asking
 * for a sound alert. All three are set once in the constructor and exposed only through getters,
 * so one handler cannot change what another handler receives. The two-argument constructor chains
 * to the three-argument one with beep set to false.
 */
using System;

namespace RdClient
{
    /// <summary>
    /// Carries informaton about status updates across all protocols
    /// </summary>
    internal sealed class StatusUpdateArgs : EventArgs
    {
        /// <summary>The status message string.</summary>
        private String message;

        /// <summary>The message level to be included with the status message.</summary>
        private MessageLevel level;

        /// <summary>Whether a sound alert should play with the message.</summary>
        private Boolean beep;

        /// <summary>
        /// Initializes a new instance of the StatusUpdateArgs class.
        /// </summary>
        /// <param name="message">The status message.</param>
        /// <param name="level">The message's level.</param>
        internal StatusUpdateArgs(String message, MessageLevel level) : this(message, level, false)
        {
        }

        /// <summary>
        /// Initializes a new instance of the StatusUpdateArgs class.
        /// </summary>
        /// <param name="message">The status message.</param>
        /// <param name="level">The message's level.</param>
        /// <param name="beep">Whether a sound alert should play with the message.</param>
        internal StatusUpdateArgs(String message, MessageLevel level, Boolean beep)
        {
            // Values are stored as given with no checks, so Message may return null and Level any
            // MessageLevel value the caller passed.
            this.message = message;
            this.level = level;
            this.beep = beep;
        }

        /// <summary>
        /// Gets the status message.
        /// </summary>
        internal String Message
        {
            get
            {
                return this.message;
            }
        }

        /// <summary>
        /// Gets the message level.
        /// </summary>
        internal MessageLevel Level
        {
            get
            {
                return this.level;
            }
        }

        /// <summary>
        /// Gets whether a sound alert should play with the message.
        /// </summary>
        internal Boolean Beep
        {
            get
            {
                return this.beep;
            }
        }
    }
}
