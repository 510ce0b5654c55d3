/*
 * Defines an MVC controller whose Index action renders its default view.
 */
using System.Web.Mvc;

namespace ExampleNamespace.Controllers
{
    public class ExampleController : Controller
    {
        public ActionResult Index()
        {
            return View();
        }
    }
}
