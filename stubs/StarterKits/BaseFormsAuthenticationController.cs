// Stand-in for the membership starter kit (StarterKits.Mvc.Membership), which no registry
// serves: the forms sign-in controller, doing its work through Membership and FormsAuthentication.
using System.Collections.Generic;
using System.Web.Mvc;
using System.Web.Routing;
using System.Web.Security;

namespace StarterKits.Mvc.Membership.Controllers
{
    using Membership = System.Web.Security.Membership;

    /// <summary>
    /// Forms sign-in actions. Login requires Cookies in AllowedAuthenticationModes and a password
    /// that Membership accepts; it then sets the auth cookie and redirects to the return URL only
    /// when that URL is local. ResetPassword and RetrievePassword find the user by email and pass
    /// the new or stored password to an overridable hook. OpenID always answers 403.
    /// </summary>
    public enum AuthenticationMode
    {
        Cookies
    }

    public abstract class BaseFormsAuthenticationController : Controller
    {
        public AuthenticationMode DefaultAuthenticationMode { get; set; }
        public List<AuthenticationMode> AllowedAuthenticationModes { get; set; }

        public static void RegisterDefaultFormsRoutes(RouteCollection routes, string controllerName, object constraints)
        {
            routes.MapRoute(controllerName + "Forms", controllerName + "/{action}", new { controller = controllerName, action = "Login" }, constraints);
        }

        public static void RegisterDefaultOpenIDRoutes(RouteCollection routes, string controllerName, object constraints)
        {
            routes.MapRoute(controllerName + "OpenID", controllerName + "/OpenID", new { controller = controllerName, action = "OpenID" }, constraints);
        }

        protected virtual void OnAfterFormsAuthenticate(string userName, string password, string rememberMe, string returnUrl) { }
        protected virtual void OnFormsAuthenticateError(string userName, string password, string rememberMe, string returnUrl, string error) { }
        protected virtual void OnAfterResetPassword(string email, string userName, string newPassword) { }
        protected virtual void OnAfterRetrievePassword(string email, string userName, string newPassword) { }

        public ActionResult Login(string userName, string password, string rememberMe, string returnUrl)
        {
            ViewData["ReturnUrl"] = returnUrl;
            if (Request.HttpMethod != "POST") return View("Login");

            string error = null;
            if (!AllowedAuthenticationModes.Contains(AuthenticationMode.Cookies))
                error = "Sign-in with a password is not allowed.";
            else if (!Membership.ValidateUser(userName, password))
                error = "The user name or password is incorrect, or the account is locked or not approved.";
            if (error != null)
            {
                OnFormsAuthenticateError(userName, password, rememberMe, returnUrl, error);
                ViewData["ErrorMessage"] = error;
                return View("Login");
            }

            FormsAuthentication.SetAuthCookie(userName, rememberMe == "true");
            OnAfterFormsAuthenticate(userName, password, rememberMe, returnUrl);
            if (!Url.IsLocalUrl(returnUrl)) return RedirectToAction("Index", "Home");
            return Redirect(returnUrl);
        }

        public ActionResult Logout()
        {
            FormsAuthentication.SignOut();
            return RedirectToAction("Index", "Home");
        }

        /// <summary>OpenID is a sign-in service this application does not allow.</summary>
        public ActionResult OpenID()
        {
            return new HttpStatusCodeResult(403, "OpenID sign-in is not allowed");
        }

        private ActionResult SendPassword(string email, bool retrieve)
        {
            string userName = Membership.GetUserNameByEmail(email);
            if (userName == null)
            {
                ViewData["ErrorMessage"] = "No account has that email address.";
                return View("Login");
            }
            MembershipUser user = Membership.GetUser(userName);
            if (!retrieve)
                OnAfterResetPassword(email, userName, user.ResetPassword());
            else if (Membership.EnablePasswordRetrieval)
                OnAfterRetrievePassword(email, userName, user.GetPassword());
            else
                OnAfterRetrievePassword(email, userName, user.ResetPassword());
            ViewData["Message"] = "Your password has been mailed to " + email + ".";
            return View("Login");
        }

        public ActionResult ResetPassword(string email)
        {
            return SendPassword(email, false);
        }

        public ActionResult RetrievePassword(string email)
        {
            return SendPassword(email, true);
        }
    }
}
