/*
 * Provides the shared check-then-fail flow for action filters: before an action runs,
 * OnActionExecuting asks the subclass's IsValid and, on false, calls HandleFailure, which responds
 * according to OnFailure. A failure can throw, set a 401 or 403 status with an empty result, or
 * redirect to the forms login page with the current path as ReturnUrl.
 */
using System;
using System.Web.Mvc;
using System.Web.Security;

namespace StarterKits.Mvc.Filters.FormsAuthentication
{
    public abstract class BaseAuthenticationAttribute : ActionFilterAttribute
    {
        public enum FailureResponse
        {
            HttpStatus,
            ThrowException,
            RedirectToLogin
        }

        /// <summary>
        /// Used when no value is set; attribute usage can set it as a named argument.
        /// </summary>
        private FailureResponse _OnFailure = FailureResponse.HttpStatus;
        
        public FailureResponse OnFailure
        {
            get { return _OnFailure; }
            set { _OnFailure = value; }
        }

        protected abstract Boolean IsValid(ActionExecutingContext filterContext);

        protected void HandleFailure(ActionExecutingContext filterContext)
        {
            if (OnFailure == FailureResponse.ThrowException)
            {
                throw new UnauthorizedAccessException();
            }

            if (OnFailure == FailureResponse.HttpStatus)
            {
                // A signed-in user without the needed rights gets 403, while an anonymous request
                // gets 401.
                if (filterContext.HttpContext.User.Identity.IsAuthenticated)
                {
                    filterContext.HttpContext.Response.StatusCode = 403;//forbidden
                    filterContext.HttpContext.Response.StatusDescription = "Forbidden";
                }
                else
                {
                    filterContext.HttpContext.Response.StatusCode = 401;//unauthorized
                    filterContext.HttpContext.Response.StatusDescription = "Unauthorized";
                }
                // An empty result stops the action from running, so the response carries only
                // the status code.
                filterContext.Result = new EmptyResult();
            }
            else
            {
                // Defaults to FailureResponse.RedirectToLogin

                var returnUrl = filterContext.HttpContext.Request.Url.AbsolutePath;

                // Only the path is kept, without the query string, so for /orders/5 the target is
                // LoginUrl?ReturnUrl=/orders/5.
                var returnUrlParam = String.Format("?ReturnUrl={0}", returnUrl);

                var URL = System.Web.Security.FormsAuthentication.LoginUrl + returnUrlParam;

                // Passing true ends the response here, so the action never runs.
                filterContext.HttpContext.Response.Redirect(URL,true);
            }
        }

        public override void OnActionExecuting(ActionExecutingContext filterContext)
        {
            if (!IsValid(filterContext))
                HandleFailure(filterContext);
        }
    }
}
