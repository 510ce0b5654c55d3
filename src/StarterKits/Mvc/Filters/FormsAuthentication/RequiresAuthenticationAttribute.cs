/*
 * Lets an action run only when the request's user is authenticated; otherwise the base failure
 * response applies.
 */
using System;
using System.Web.Mvc;

namespace StarterKits.Mvc.Filters.FormsAuthentication
{
    public class RequiresAuthenticationAttribute : BaseAuthenticationAttribute
    {
        protected override Boolean IsValid(ActionExecutingContext filterContext)
        {
            return filterContext.HttpContext.User.Identity.IsAuthenticated;
        }
    }
}
