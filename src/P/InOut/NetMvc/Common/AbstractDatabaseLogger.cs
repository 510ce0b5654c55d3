using System;
using BitFactory.Logging;
using System.Web;

namespace P.InOut.NetMvc.Common
{
    /// <summary>
    /// Basic Logger.
    /// </summary>
    public abstract class AbstractDatabaseLogger : Logger
    {
        /// <summary>
        /// Neither field is read by this class. InOutDatabaseLogger takes its connection string
        /// from settings, not from Connection.
        /// </summary>
        private string _application;
        private string _connection;

        /// <summary>
        /// Execute the logging action.
        /// </summary>
        /// <param name="application">The log entry's application.</param>
        /// <param name="category">The log entry's category.</param>
        /// <param name="message">The log entry's message.</param>
        /// <param name="datetime">The log entry's datetime.</param>
        /// <param name="severity">The log entry's severity.</param>
        /// <returns>True or false logging success.</returns>
        public abstract bool Execute(string application, string category, string message, DateTime datetime, LogSeverity severity);
         
        /// <summary>
        /// Gets or sets the application name.
        /// </summary>
        public string Application
        {
            get { return _application; }
            set { _application = value; }
        }

        /// <summary>
        /// Gets or sets the connection string.
        /// </summary>
        public string Connection
        {
            get { return _connection; }
            set { _connection = value; }
        }

        /// <summary>
        /// Creates a new logger.
        /// </summary>
        public AbstractDatabaseLogger()
        {
        }
        
        /// <summary>
        /// Creates a new logger.
        /// </summary>      
        public AbstractDatabaseLogger(string appName, string conn)
        {
            // Both values are stored as given. Null or empty strings are not checked here.
            Application = appName;
            Connection = conn;
        }
    }
}
