/*
 * Carries a 32-bit status, a 64-bit queried value and an updates payload as plain get/set
 * properties, with no checks or conversion.
 */
using System;
using System.Web;

namespace P.InOut.NetMvc.Controllers
{
    public class JsonUpdates
    {
        private Int32 status;
        private Int64 queried;
        private object updates;

        public Int32 Status
        {
            get { return status; }
            set { status = value; }
        }

        public Int64 Queried
        {
            get { return queried; }
            set { queried = value; }
        }

        /// <summary>
        /// Typed as object, so any value or null can be stored here.
        /// </summary>
        public object Updates
        {
            get { return updates; }
            set { updates = value; }
        }

    }
}
