/*
 * Lets an action run only when the authenticated user is in the single named Role.
 */
using System;
using System.Web.Mvc;

namespace StarterKits.Mvc.Filters.FormsAuthentication
{
    public class RequiresRoleAttribute : BaseAuthenticationAttribute
    {
        private String _Role;

        public String Role
        {
            get { return _Role; }
            set { _Role = value; }
        }

        protected override Boolean IsValid(ActionExecutingContext filterContext)
        {
            // A null or empty Role is treated as a configuration error and throws instead of
            // denying the request.
            if (!String.IsNullOrEmpty(Role))
            {
                // Anonymous users are refused before the role lookup.
                if (!filterContext.HttpContext.User.Identity.IsAuthenticated)
                    return false;

                if (!filterContext.HttpContext.User.IsInRole(Role))
                    return false;

                return true;
            }

            throw new InvalidOperationException("No Role Specified");
        }
    }
}
