using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.Mvc;
using P.InOut.NetMvc.Controllers;

namespace P.InOut.NetMvc.Views.Updates
{
    /// <summary>
    /// Code-behind for the updates page; it is an untyped ViewPage, so view data arrives without a
    /// model type.
    /// </summary>
    public class Index : System.Web.Mvc.ViewPage
    {
        public Index() { }
    }
}
