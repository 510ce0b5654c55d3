/*
 * Declares two plain data holders: UpdatesViewData carries one Profile, and JsonStatus carries a
 * status code, a 64-bit Queried value and a Profiles object of any shape.
 */
using System;
using System.Data.Linq;
using System.Web;
using System.Web.Mvc;
using P.InOut.NetMvc.Models;
using System.Net.Mail;
using BitFactory.Logging;
using StarterKits.Mvc.Filters.FormsAuthentication;

namespace P.InOut.NetMvc.Controllers
{
    public class UpdatesViewData
    {
        public Profile profile { get; set; }
    }

    public class JsonStatus
    {
        public int Status { get; set; }
        public Int64 Queried { get; set; }
        public object Profiles { get; set; }
    }
}
