using System;
using System.Web.Mvc;
using System.Web.UI;

namespace P.InOut.NetMvc.Views.Home
{
    /// <summary>
    /// Untyped view; no model is passed.
    /// </summary>
    public class Index : ViewPage 
    {       
    }
}
