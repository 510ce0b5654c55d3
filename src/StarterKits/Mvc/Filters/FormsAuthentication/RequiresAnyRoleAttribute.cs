/*
 * Lets an action run when the authenticated user is in at least one of the comma-separated Roles.
 */
using System;
using System.Web.Mvc;

namespace StarterKits.Mvc.Filters.FormsAuthentication
{
    public class RequiresAnyRoleAttribute : BaseAuthenticationAttribute
    {
        private String _Roles;

        public String Roles
        {
            get { return _Roles; }
            set { _Roles = value; }
        }

        protected override Boolean IsValid(ActionExecutingContext filterContext)
        {

            // Splits on commas only, without trimming, so "Admin,Editor" yields the names Admin
            // and Editor, each checked exactly as written.
            String[] roles = Roles.Split(',');

            if (roles != null && roles.Length > 0)
            {
                if (!filterContext.HttpContext.User.Identity.IsAuthenticated)
                    return false;

                // Stops at the first role the user holds.
                foreach (var role in roles)
                {
                    if (filterContext.HttpContext.User.IsInRole(role))
                        return true;
                }

                return false;
            }

            throw new InvalidOperationException("No Role Specified");
        }
    }
}
