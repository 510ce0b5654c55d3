// Stand-in for the membership starter kit (StarterKits.Mvc.Membership), which no registry
// serves: the administration controller, doing its work through Membership and Roles.
using System;
using System.Linq;
using System.Web.Mvc;
using System.Web.Routing;
using System.Web.Security;
using StarterKits.Mvc.Filters.FormsAuthentication;

namespace StarterKits.Mvc.Membership.Controllers
{
    using Membership = System.Web.Security.Membership;

    /// <summary>
    /// Administration actions for users and roles, done through the static ASP.NET Membership and
    /// Roles classes. Every action except ChangePassword requires the Administrator role, and
    /// ChangePassword requires only a signed-in user. Each action does its work, then calls the
    /// matching virtual OnAfter hook (or OnCreateUserError on a failed create) so a subclass can
    /// add its own work. It then redirects to UserDetails through RedirectToUserPage, to the Roles
    /// list, or to a view. CreateUser shows the MembershipCreateStatus name, such as
    /// DuplicateUserName, as its error text.
    /// </summary>
    public abstract class BaseFormsAuthenticationAdministrationController : Controller
    {
        public static void RegisterDefaultRoutes(RouteCollection routes, string urlPrefix, string controllerName, object constraints)
        {
            routes.MapRoute(controllerName, urlPrefix + "/{action}/{id}", new { controller = controllerName, action = "Index", id = "" }, constraints);
        }

        [RequiresRole(Role = "Administrator")]
        public abstract ActionResult UserDetails(Guid id);

        protected ActionResult RedirectToUserPage(MembershipUser user)
        {
            return RedirectToAction("UserDetails", new { id = user.ProviderUserKey });
        }

        [NonAction] public virtual void OnAfterAddUserToRole(string userName, string roleName) { }
        [NonAction] public virtual void OnAfterCreateRole(string role) { }
        [NonAction] public virtual void OnAfterCreateUser(string userName, string emailAddress, string password, string passwordConfirm, string passwordQuestion, string passwordAnswer) { }
        [NonAction] public virtual void OnAfterDeleteRole(string id) { }
        [NonAction] public virtual void OnAfterPasswordChange(string userName, string currentPassword, string newPassword, string newPasswordConfirm) { }
        [NonAction] public virtual void OnAfterRemoveUserFromRole(string userName, string roleName) { }
        [NonAction] public virtual void OnAfterResetPassword(string email, string userName, string newPassword) { }
        [NonAction] public virtual void OnAfterUnlockUser(string id) { }
        [NonAction] public virtual void OnAfterUpdateUser(string userName) { }
        [NonAction] public virtual void OnCreateUserError(string userName, string emailAddress, string password, string passwordConfirm, string passwordQuestion, string passwordAnswer, string error) { }

        [RequiresRole(Role = "Administrator")]
        public ActionResult Users()
        {
            return View("ListUsers", Membership.GetAllUsers().Cast<MembershipUser>().ToList());
        }

        [RequiresRole(Role = "Administrator")]
        public ActionResult CreateUser(string userName, string emailAddress, string password, string passwordConfirm, string passwordQuestion, string passwordAnswer)
        {
            if (Request.HttpMethod != "POST") return View("CreateUser");

            MembershipCreateStatus status = MembershipCreateStatus.InvalidPassword;
            MembershipUser user = password == passwordConfirm
                ? Membership.CreateUser(userName, password, emailAddress, passwordQuestion, passwordAnswer, true, out status)
                : null;
            if (user == null)
            {
                string error = password == passwordConfirm ? status.ToString() : "The passwords do not match.";
                OnCreateUserError(userName, emailAddress, password, passwordConfirm, passwordQuestion, passwordAnswer, error);
                ViewData["ErrorMessage"] = error;
                return View("CreateUser");
            }
            OnAfterCreateUser(userName, emailAddress, password, passwordConfirm, passwordQuestion, passwordAnswer);
            return RedirectToUserPage(user);
        }

        // Named ListRoles so that Roles stays the System.Web.Security class in subclasses.
        [RequiresRole(Role = "Administrator"), ActionName("Roles")]
        public ActionResult ListRoles()
        {
            return View("Roles", System.Web.Security.Roles.GetAllRoles().ToList());
        }

        [RequiresRole(Role = "Administrator")]
        public ActionResult CreateRole(string role)
        {
            System.Web.Security.Roles.CreateRole(role);
            OnAfterCreateRole(role);
            return RedirectToAction("Roles");
        }

        [RequiresRole(Role = "Administrator")]
        public ActionResult DeleteRole(string id)
        {
            System.Web.Security.Roles.DeleteRole(id, false);
            OnAfterDeleteRole(id);
            return RedirectToAction("Roles");
        }

        [RequiresRole(Role = "Administrator")]
        public ActionResult Role(string id)
        {
            var users = System.Web.Security.Roles.GetUsersInRole(id).Select(name => Membership.GetUser(name)).ToList();
            return View("UsersInRole", new MembershipRoleViewData { Name = id, Users = users });
        }

        [RequiresRole(Role = "Administrator")]
        public ActionResult AddUserToRole(Guid id, string role)
        {
            MembershipUser user = Membership.GetUser(id);
            System.Web.Security.Roles.AddUserToRole(user.UserName, role);
            OnAfterAddUserToRole(user.UserName, role);
            return RedirectToUserPage(user);
        }

        [RequiresRole(Role = "Administrator")]
        public ActionResult RemoveUserFromRole(Guid id, string role)
        {
            MembershipUser user = Membership.GetUser(id);
            System.Web.Security.Roles.RemoveUserFromRole(user.UserName, role);
            OnAfterRemoveUserFromRole(user.UserName, role);
            return RedirectToUserPage(user);
        }

        [RequiresRole(Role = "Administrator")]
        public ActionResult ResetPassword(Guid id)
        {
            MembershipUser user = Membership.GetUser(id);
            string newPassword = user.ResetPassword();
            OnAfterResetPassword(user.Email, user.UserName, newPassword);
            return View("ResetPassword", (object)newPassword);
        }

        /// <summary>Changes the signed-in user's own password, then shows their Profile page.</summary>
        [RequiresAuthentication]
        public ActionResult ChangePassword(string currentPassword, string newPassword, string newPasswordConfirm)
        {
            MembershipUser user = Membership.GetUser();
            if (newPassword != newPasswordConfirm)
                TempData["ErrorMessage"] = "The new passwords do not match.";
            else if (!user.ChangePassword(currentPassword, newPassword))
                TempData["ErrorMessage"] = "The current password is wrong, or the new one is too short.";
            else
            {
                OnAfterPasswordChange(user.UserName, currentPassword, newPassword, newPasswordConfirm);
                TempData["SuccessMessage"] = "Password changed";
            }
            return RedirectToAction("Profile");
        }

        [RequiresRole(Role = "Administrator")]
        public ActionResult UnlockUser(Guid id)
        {
            MembershipUser user = Membership.GetUser(id);
            user.UnlockUser();
            OnAfterUnlockUser(id.ToString());
            return RedirectToUserPage(user);
        }

        [RequiresRole(Role = "Administrator")]
        public ActionResult UpdateUser(Guid id, string email, bool isApproved)
        {
            MembershipUser user = Membership.GetUser(id);
            user.Email = email;
            user.IsApproved = isApproved;
            Membership.UpdateUser(user);
            OnAfterUpdateUser(user.UserName);
            return RedirectToUserPage(user);
        }
    }
}
