/*
 * Forms-authentication controller that limits sign-in to cookies and writes each sign-in result to
 * the database log. It also mails the password to the user after a reset or retrieval. It works by
 * overriding hooks of the membership base controller. Logging and mailing run synchronously inside
 * those hooks.
 */
using System;
using System.Web;
using System.Web.Mvc;
using System.Data.Linq;
using StarterKits.Mvc.Membership.Controllers;
using System.Collections.Generic;
using System.Web.Security;
using P.InOut.NetMvc.Logging;
using P.InOut.NetMvc.Models;
using P.InOut.NetMvc.Properties;
using System.Net.Mail;
using BitFactory.Logging;

namespace P.InOut.NetMvc.Controllers
{
    /// <summary>
    /// Turns off ASP.NET request validation for this controller's actions, so posted values
    /// containing markup reach them.
    /// </summary>
    [ValidateInput(false)]
    public class FormsAuthenticationController : BaseFormsAuthenticationController
    {
        /// <summary>
        /// SMTP_SERVER and SMTP_PORT are the host and port of every mail sent by SendMessage.
        /// </summary>
        private const string SMTP_SERVER    = "localhost";    // Change this to your SMTP server
        private const int    SMTP_PORT      = 25;             // Change this to your SMTP port
        private const string DEFAULT_FROM_ADDRESS = "example@domain.com";    // Change this to your default email from address

        /// <summary>
        /// Each controller instance creates its own logger.
        /// </summary>
        private InOutDatabaseLogger logger = new InOutDatabaseLogger();

        public FormsAuthenticationController()
            : base()
        {
            DefaultAuthenticationMode = AuthenticationMode.Cookies;
            // Cookies is the only allowed mode, matching the default.
            AllowedAuthenticationModes = new List<AuthenticationMode>{AuthenticationMode.Cookies};
        }


        public JsonResult GetUserId()
        {
            // With no argument, Membership.GetUser returns the signed-in user, or null when nobody
            // is signed in.
            MembershipUser usr = Membership.GetUser();
            return Json(usr);
        }
        private void LogAction(string message, LogSeverity severity, string userName)
        {
            // Uses the overload that stores the user name. The application and category are fixed.
            logger.Execute("InOut", "Authentication", 
                           message, DateTime.Now, severity, userName);
        }
        protected override void OnAfterFormsAuthenticate(string userName, string password, string rememberMe, string returnUrl)
        {
            LogAction("Success", LogSeverity.Status, userName);
        }

        protected override void OnFormsAuthenticateError(string userName, string password, string rememberMe, string returnUrl, string error)
        {
            // Failures use the same Status severity as successes, so only the message text tells
            // them apart.
            LogAction(error, LogSeverity.Status, userName);
        }

        protected override void OnAfterResetPassword(string email, string userName, string newPassword)
        {
            // The mail body carries the plain-text password.
            SendMessage(email, DEFAULT_FROM_ADDRESS, "Your Password", string.Format("{0}, your password is: {1}.", userName, newPassword));
        }

        protected override void OnAfterRetrievePassword(string email, string userName, string newPassword)
        {
            SendMessage(email, DEFAULT_FROM_ADDRESS, "Your Password", string.Format("{0}, your password is: {1}.", userName, newPassword));
        }

        private void SendMessage(string to, string from, string subject, string body)
        {
            // Both objects are disposed after Send. Any exception from Send propagates out of the
            // hook.
            using (MailMessage msg = new MailMessage(from, to, subject, body))
            using (SmtpClient client = new SmtpClient(SMTP_SERVER, SMTP_PORT))
            {
                client.Send(msg);
            }
        }
    }
}
