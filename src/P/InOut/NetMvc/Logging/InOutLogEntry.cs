using BitFactory.Logging;

namespace P.InOut.NetMvc.Logging
{
    /// <summary>
    /// An InOut LogEntry used by the AppLogManager.
    /// </summary>
    public class InOutLogEntry : LogEntry
    {
        private string _userName;
        public string UserName
        {
            get { return _userName; }
            set { _userName = value; }
        }
    }

}
