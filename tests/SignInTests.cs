/*
 * Drives sign-in, sign-out, lockout, password mail, GetUserId and the page header through the
 * running application using Site. Each test makes fresh accounts with Site.NewUser under a random
 * name, so the tests don't depend on one another's data. Results are checked three ways: in the
 * HTTP replies, in the Logs table and in the SMTP server's log.
 */
using System.Text.RegularExpressions;
using Xunit;

namespace Tests
{
    /// <summary>Sign-in, sign-out, forgotten passwords, GetUserId and the page header, through the running application.</summary>
    public class SignInTests
    {
        [Fact]
        public void SignInLogsEachAttemptAndSignOutEndsTheSession()
        {
            string name = Site.NewName("sign");
            // The password contains markup and entity characters, which checks that form encoding
            // passes it through unchanged.
            Site.NewUser(name, "s&#1<b>");
            var site = new Site();

            // A wrong password gets a 200 reply, which redisplays the form instead of redirecting,
            // and the failure is also written to Logs.
            Site.Reply wrong = site.Post("FormsAuthentication/Login", "userName", name, "password", "wrong-password");
            Assert.Equal(200, wrong.Status);
            Assert.Contains("The user name or password is incorrect", wrong.Body);
            Assert.Contains("The user name or password is incorrect", Site.LastLog(name));

            // A correct sign-in answers with a redirect to the returnUrl, which is "/Updates"
            // here.
            Site.Reply right = site.Post("FormsAuthentication/Login", "userName", name, "password", "s&#1<b>", "returnUrl", "/Updates");
            Assert.Equal("/Updates", right.Location);
            Assert.Equal("Success", Site.LastLog(name));
            // Exactly one Success row for this user shows that the failed attempt before it was
            // logged under a different message.
            Assert.Equal(1, Site.Count("SELECT COUNT(*) FROM Logs WHERE UserName = @p0 AND Category = 'Authentication' AND Message = 'Success'", name));
            Assert.Equal(200, site.Open("Updates").Status);

            Assert.Equal(302, site.Open("FormsAuthentication/Logout").Status);
            // After sign-out, the session cookie no longer opens Updates, so the request is sent
            // to the login page.
            Assert.StartsWith("/FormsAuthentication/Login", site.Open("Updates").Location);
        }

        [Fact]
        public void FiveWrongPasswordsLockTheAccountUntilAnAdministratorUnlocksIt()
        {
            string name = Site.NewName("lock");
            var id = Site.NewUser(name);
            // Each attempt uses a new Site, so only the failed count for the account can cause the
            // lock, not a shared session.
            for (int i = 0; i < 5; i++) new Site().Post("FormsAuthentication/Login", "userName", name, "password", "wrong-password");
            // The correct password now gets 200 instead of 302, meaning the login page came back
            // and the locked account was refused.
            Assert.Equal(200, new Site().Post("FormsAuthentication/Login", "userName", name, "password", "secret1").Status);

            Assert.Equal(302, Site.Administrator().Post("Security/UnlockUser/" + id).Status);
            Assert.Contains("Account Was Unlocked", Site.LastLog("administrator"));
            // SignIn asserts a 302, so this proves the unlock restored access with the same
            // password.
            Site.SignIn(name, "secret1");
        }

        [Fact]
        public void ForgottenPasswordIsMailedAndTheNewOneSignsIn()
        {
            string name = Site.NewName("mail");
            Site.NewUser(name);
            string address = name + "@site.example";

            Site.Reply reset = new Site().Post("FormsAuthentication/ResetPassword", "email", address);
            Assert.Contains("Your password has been mailed", reset.Body);
            string mail = Site.MailTo(address);
            // The SMTP server prints each line as a Python bytes literal, escaping quotes and backslashes.
            string password = Regex.Unescape(Regex.Match(mail, "b(['\"])" + name + ", your password is: (.*)\\.\\1").Groups[2].Value);
            Site.SignIn(name, password);

            new Site().Post("FormsAuthentication/RetrievePassword", "email", address);
            // The retrieve request must produce a second mail to the same address, so nth is 2.
            Assert.Contains(name + ", your password is: ", Site.MailTo(address, 2));

            string unknown = Site.NewName("nobody") + "@site.example";
            Assert.Contains("No account has that email address.", new Site().Post("FormsAuthentication/ResetPassword", "email", unknown).Body);
            // Waits only 2 seconds for any mail to the unknown address before accepting that none
            // came.
            Assert.Null(Site.MailTo(unknown, 1, 2));
        }

        [Fact]
        public void GetUserIdAnswersTheSignedInUserAsJson()
        {
            Site.Reply reply = Site.Administrator().Post("FormsAuthentication/GetUserId");
            Assert.Contains("\"UserName\":\"administrator\"", reply.Body);
            // The ProviderUserKey in the JSON must equal the administrator's UserId in
            // aspnet_Users.
            Assert.Contains("\"ProviderUserKey\":\"" + Site.Scalar("SELECT UserId FROM aspnet_Users WHERE UserName = 'administrator'") + "\"", reply.Body);
        }

        [Fact]
        public void HeaderShowsWhoIsSignedIn()
        {
            string about = Site.Administrator().Open("Home/About").Body;
            Assert.Contains("<span class=\"login-name\">administrator</span>", about);
            Assert.Contains("/FormsAuthentication/Logout\">Sign out", about);
            // An anonymous request gets the Sign in link instead of the name.
            Assert.Contains("/FormsAuthentication\">Sign in", new Site().Open("Home/About").Body);
        }
    }
}
