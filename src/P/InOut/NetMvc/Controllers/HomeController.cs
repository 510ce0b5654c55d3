/*
 * Sends the home page on to the Updates controller and renders a plain About view.
 */
using System;
using System.Web.Mvc;
using System.Web.Security;
using P.InOut.NetMvc.Models;

namespace P.InOut.NetMvc.Controllers
{
    public class HomeController : Controller
    {
        public ActionResult Index()
        {
            ViewData["Title"] = "Home Page";
            ViewData["Message"] = "Welcome to ASP.NET MVC!";

            // The title and message set above are not shown, because a redirect renders no view.
            return RedirectToAction("Index","Updates");
        }

        public ActionResult About()
        {
            ViewData["Title"] = "About Page";
            return View();
        }
    }
}
