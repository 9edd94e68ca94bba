// Stand-in for CymeNixLib's Log: only the members RdClient calls.
using System.Diagnostics;

namespace CymeNixLib.Windows
{
    /// <summary>
    /// Writes the application's entries to its own event log.
    /// </summary>
    public static class Log
    {
        private static string protocol;
        private static string source;

        /// <summary>
        /// Event log name; with Source set, creates the log and source. Throws when it can't.
        /// </summary>
        public static string Protocol
        {
            get { return protocol; }
            set { protocol = value; Create(); }
        }

        /// <summary>
        /// Event source; with Protocol set, creates the log and source. Throws when it can't.
        /// </summary>
        public static string Source
        {
            get { return source; }
            set { source = value; Create(); }
        }

        /// <summary>
        /// Writes a success audit entry (kept in the log, not shown in the Protocol pad).
        /// </summary>
        public static void AuditInfo(string message)
        {
            Write(message, EventLogEntryType.SuccessAudit);
        }

        public static void Info(string message)
        {
            Write(message, EventLogEntryType.Information);
        }

        public static void Warn(string message)
        {
            Write(message, EventLogEntryType.Warning);
        }

        public static void Error(string message)
        {
            Write(message, EventLogEntryType.Error);
        }

        private static void Create()
        {
            if (protocol != null && source != null && !EventLog.SourceExists(source))
            {
                EventLog.CreateEventSource(source, protocol);
            }
        }

        private static void Write(string message, EventLogEntryType type)
        {
            EventLog.WriteEntry(source, message, type);
        }
    }
}
