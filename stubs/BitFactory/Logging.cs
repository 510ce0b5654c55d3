// Stand-in for the BitFactory.Logging library, which no package registry serves: only the
// members that the application's Logging and Common folders call.
using System;

namespace BitFactory.Logging
{
    public enum LogSeverity
    {
        Debug,
        Info,
        Status,
        Warning,
        Error,
        Critical
    }

    /// <summary>One message to log, with where it came from and how severe it is.</summary>
    public class LogEntry
    {
        public string Application { get; set; }
        public object Category { get; set; }
        public string Message { get; set; }
        public DateTime Date { get; set; }
        public LogSeverity Severity { get; set; }

        public string SeverityString
        {
            get { return Severity.ToString().ToUpperInvariant(); }
        }
    }

    /// <summary>Writes log entries; a subclass decides where in DoLog.</summary>
    public abstract class Logger
    {
        protected abstract bool DoLog(LogEntry logEntry);
    }
}
