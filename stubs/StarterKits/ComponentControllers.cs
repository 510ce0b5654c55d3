// Stand-in for the membership starter kit (StarterKits.Mvc.Membership), which no registry
// serves: its component controllers.
using System.Web.Mvc;

namespace StarterKits.Mvc.Membership.ComponentControllers
{
    /// <summary>Renders who is signed in for the page header.</summary>
    public class FormsAuthenticationComponentController : ComponentController
    {
        public void LoginStatus()
        {
            var identity = Context.HttpContext.User.Identity;
            RenderView("LoginStatus", new LoginStatusData { IsAuthenticated = identity.IsAuthenticated, UserName = identity.Name });
        }

        public void LoginName()
        {
            RenderView("LoginName", Context.HttpContext.User.Identity.Name);
        }
    }

    /// <summary>
    /// Type-only stand-in: Windows Live is a sign-in service, and the application allows only
    /// forms (cookie) sign-in.
    /// </summary>
    public class WindowsLiveComponentController : ComponentController
    {
        public class SignInViewData
        {
        }
    }
}
