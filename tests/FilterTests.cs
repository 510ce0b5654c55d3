/*
 * Unit tests of the access filter attributes, run without a web server. FakeContext supplies a
 * GenericPrincipal, a fixed request URL and a FakeResponse that records redirects and status
 * codes, and Run calls OnActionExecuting on that context directly. A filter that lets the user
 * through leaves Result null; otherwise it sets a result, throws or redirects, depending on
 * OnFailure. An empty user name gives an unauthenticated GenericIdentity, which is how these tests
 * stand for anonymous visitors.
 */
using System;
using System.Security.Principal;
using System.Web;
using System.Web.Mvc;
using System.Web.Security;
using StarterKits.Mvc.Filters.FormsAuthentication;
using Xunit;

namespace Tests
{
    /// <summary>The access filters, each letting the right users through and turning the rest away.</summary>
    public class FilterTests
    {
        private class FakeRequest : HttpRequestBase
        {
            /// <summary>
            /// The query string is there so the redirect test can show that ReturnUrl carries only
            /// the path, /Updates/Index.
            /// </summary>
            public override Uri Url { get { return new Uri("http://localhost/Updates/Index?x=1"); } }
        }

        private class FakeResponse : HttpResponseBase
        {
            /// <summary>
            /// Redirect records the target here instead of ending the response.
            /// </summary>
            public string RedirectedTo;
            public override int StatusCode { get; set; }
            public override string StatusDescription { get; set; }
            public override void Redirect(string url, bool endResponse) { RedirectedTo = url; }
        }

        private class FakeContext : HttpContextBase
        {
            private readonly HttpRequestBase request = new FakeRequest();
            /// <summary>
            /// StatusCode starts at 200 so the tests can see a filter change it to 401 or 403.
            /// </summary>
            private readonly FakeResponse response = new FakeResponse { StatusCode = 200 };
            public override IPrincipal User { get; set; }
            public override HttpRequestBase Request { get { return request; } }
            public override HttpResponseBase Response { get { return response; } }
        }

        private static ActionExecutingContext Run(BaseAuthenticationAttribute filter, string user, params string[] roles)
        {
            var context = new ActionExecutingContext { HttpContext = new FakeContext { User = new GenericPrincipal(new GenericIdentity(user), roles) } };
            filter.OnActionExecuting(context);
            return context;
        }

        private static bool Passes(BaseAuthenticationAttribute filter, string user, params string[] roles)
        {
            return Run(filter, user, roles).Result == null;
        }

        [Fact]
        public void EachFilterPassesOnlyTheUsersItAsksFor()
        {
            Assert.True(Passes(new RequiresAuthenticationAttribute(), "ann"));
            Assert.False(Passes(new RequiresAuthenticationAttribute(), ""));

            Assert.True(Passes(new RequiresAnonymousAttribute(), ""));
            Assert.False(Passes(new RequiresAnonymousAttribute(), "ann"));

            var role = new RequiresRoleAttribute { Role = "Administrator" };
            Assert.True(Passes(role, "ann", "Administrator"));
            Assert.False(Passes(role, "ann", "User"));
            // A principal that holds the role but has an empty name is still refused, because the
            // user is not authenticated.
            Assert.False(Passes(role, "", "Administrator"));

            var any = new RequiresAnyRoleAttribute { Roles = "Administrator,Editor" };
            Assert.True(Passes(any, "ann", "Editor"));
            Assert.False(Passes(any, "ann", "User"));
            Assert.False(Passes(any, "", "Editor"));

            var every = new RequiresEveryRoleAttribute { Roles = "Administrator,Editor" };
            Assert.True(Passes(every, "ann", "Editor", "Administrator"));
            Assert.False(Passes(every, "ann", "Editor"));
            Assert.False(Passes(every, "", "Editor", "Administrator"));
        }

        [Fact]
        public void RequiresRoleWithoutARoleIsASetupError()
        {
            // The missing Role is only detected when the filter runs, not when the attribute is
            // built.
            Assert.Throws<InvalidOperationException>(() => Run(new RequiresRoleAttribute(), "ann"));
        }

        [Fact]
        public void HttpStatusFailureAnswers401ToAnonymousAnd403ToTheSignedIn()
        {
            // With OnFailure left unset, a refusal gives an EmptyResult and sets the status code:
            // 401 when nobody is signed in and 403 when a signed-in user lacks the role.
            var anonymous = Run(new RequiresAuthenticationAttribute(), "");
            Assert.IsType<EmptyResult>(anonymous.Result);
            Assert.Equal(401, anonymous.HttpContext.Response.StatusCode);

            var signedIn = Run(new RequiresRoleAttribute { Role = "Administrator" }, "ann");
            Assert.IsType<EmptyResult>(signedIn.Result);
            Assert.Equal(403, signedIn.HttpContext.Response.StatusCode);
        }

        [Fact]
        public void ThrowExceptionFailureThrows()
        {
            var filter = new RequiresAuthenticationAttribute { OnFailure = BaseAuthenticationAttribute.FailureResponse.ThrowException };
            Assert.Throws<UnauthorizedAccessException>(() => Run(filter, ""));
        }

        [Fact]
        public void RedirectToLoginFailureSendsThePathBackToTheLoginPage()
        {
            // FormsAuthentication maps the login URL under the application's virtual path.
            AppDomain.CurrentDomain.SetData(".appVPath", "/");
            var filter = new RequiresAuthenticationAttribute { OnFailure = BaseAuthenticationAttribute.FailureResponse.RedirectToLogin };
            var context = Run(filter, "");
            // The expected ReturnUrl is neither URL-encoded nor followed by the request's query.
            Assert.Equal(FormsAuthentication.LoginUrl + "?ReturnUrl=/Updates/Index", ((FakeResponse)context.HttpContext.Response).RedirectedTo);
        }
    }
}
