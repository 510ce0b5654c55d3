/*
 * Lets an action run only when the authenticated user belongs to all of the comma-separated Roles.
 */
using System;
using System.Web.Mvc;

namespace StarterKits.Mvc.Filters.FormsAuthentication
{
    public class RequiresEveryRoleAttribute : BaseAuthenticationAttribute
    {
        private String _Roles;

        public String Roles
        {
            get { return _Roles; }
            set { _Roles = value; }
        }

        protected override Boolean IsValid(ActionExecutingContext filterContext)
        {
            // Splits on commas only, without trimming, so "Admin,Editor" requires both Admin and
            // Editor, exactly as written.
            String[] roles = Roles.Split(',');

            if (roles != null && roles.Length > 0)
            {
                if (!filterContext.HttpContext.User.Identity.IsAuthenticated)
                    return false;

                // The first role the user lacks fails the check, and true is returned only after
                // every name passes.
                foreach (var role in roles)
                {
                    if (!filterContext.HttpContext.User.IsInRole(role))
                        return false;
                }

                return true;
            }

            throw new InvalidOperationException("No Role Specified");
        }

    }
}
