using System;
using System.Web;
using P.InOut.NetMvc.Common;
using P.InOut.NetMvc.Models;
using P.InOut.NetMvc.Properties;
using System.Web.Security;
using System.Data.Linq;
using BitFactory.Logging;

namespace P.InOut.NetMvc.Logging
{
    public class InOutDatabaseLogger : AbstractDatabaseLogger
    {
        /// <summary>
        /// DoLog method does the actual logging to the database.
        /// </summary>
        /// <param name="logEntry">Log Entry</param>
        /// <returns>true once the entry has been written</returns>
        protected override bool DoLog(LogEntry logEntry)
        {
            // The cast throws for any entry that is not an InOutLogEntry. Both Execute overloads
            // always pass one.
            InOutLogEntry inOutLogEntry = (InOutLogEntry)logEntry;
            // A new data context is opened per entry and disposed after the insert. The connection
            // comes from Settings.Default.dbConn.
            using (InOutDataContext dataContext = new
                InOutDataContext(Settings.Default.dbConn))
            {
                //Map the InOutLogEntry to a Log entity
                Log log = new Log
                {
                    UserName = inOutLogEntry.UserName,
                    Application = inOutLogEntry.Application,
                    Category = inOutLogEntry.Category.ToString(),
                    Message = inOutLogEntry.Message,
                    DateTimeEntered = inOutLogEntry.Date,
                    Severity = inOutLogEntry.Severity.ToString(),
                    SeverityDescr = inOutLogEntry.SeverityString
                };
                //Submit the log.
                dataContext.Logs.InsertOnSubmit(log);
                // SubmitChanges writes synchronously and database errors propagate. The true below
                // is reached only after a successful insert.
                dataContext.SubmitChanges();
            }
            return true;
        }

        /// <summary>
        /// Execute method calls the DoLog to write the log out to the DB.
        /// </summary>
        /// <param name="application">Application name</param>
        /// <param name="category">Category for logging</param>
        /// <param name="message">Message to be Logged</param>
        /// <param name="datetime">Date and Time of when it was Logged</param>
        /// <param name="severity">Severity of Log</param>
        /// <returns></returns>
        public override bool Execute(string application, string category,
            string message, DateTime datetime, LogSeverity severity)
        {
            // This overload never assigns UserName, so the row gets whatever value the entry holds
            // by default.
            var logEntry = new InOutLogEntry();
            logEntry.Application = application;
            logEntry.Category = category;
            logEntry.Message = message;
            logEntry.Date = datetime;
            logEntry.Severity = severity;

            return DoLog(logEntry);
        }

        /// <summary>
        /// Execute method calls the DoLog to write the log out to the DB, with a UserName.
        /// </summary>
        /// <param name="application">Application name</param>
        /// <param name="category">Category for logging</param>
        /// <param name="message">Message to be Logged</param>
        /// <param name="datetime">Date and Time of when it was Logged</param>
        /// <param name="severity">Severity of Log</param>
        /// <param name="userName">The user, performing the current activity.</param>
        /// <returns></returns>
        public bool Execute(string application, string category, string message, 
            DateTime datetime, LogSeverity severity, string userName)
        {
            // Same mapping as the other overload, plus the acting user's name.
            var logEntry = new InOutLogEntry();
            logEntry.Application = application;
            logEntry.Category = category;
            logEntry.Message = message;
            logEntry.Date = datetime;
            logEntry.Severity = severity;
            logEntry.UserName = userName;

            return DoLog(logEntry);
        }
    }
}
