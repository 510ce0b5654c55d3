/*
 * An MVC controller for administering users, roles and teams, and for letting a signed-in user
 * edit their own profile, built on a base membership administration controller. Each action opens
 * its own InOutDataContext on the configured connection string, reads or writes the Profiles,
 * Updates, Teams and MemberTeams tables through LINQ to SQL, and uses the ASP.NET Membership and
 * Roles providers for the accounts themselves. Most changing actions call an OnBefore hook,
 * submit, then an OnAfter hook that writes an audit entry through the shared logger field. The
 * overridden base hooks log role, user and password events the same way, and OnAfterCreateUser
 * also seeds the new user's profile, first update and role.
 */
using System;
using System.Net.Mail;
using System.Web.Mvc;
using System.Web.Security;
using StarterKits.Mvc.Filters.FormsAuthentication;
using StarterKits.Mvc.Membership.Controllers;
using System.Web;
using P.InOut.NetMvc.Models;
using BitFactory.Logging;
using System.Linq;
using System.Collections.Generic;

using System.Data.Linq;
using P.InOut.NetMvc.Properties;
using P.InOut.NetMvc.Logging;

namespace P.InOut.NetMvc.Controllers
{
    /// <summary>
    /// ASP.NET request validation is switched off for every action here, so posted values such as
    /// profile fields containing markup reach the actions instead of being rejected by the
    /// framework.
    /// </summary>
    [ValidateInput(false)]
    public class FormsAuthenticationAdministrationController : BaseFormsAuthenticationAdministrationController
    {

        /// <summary>
        /// Only tells the view whether the Roles provider is enabled; no data is loaded.
        /// </summary>
        [RequiresRole(Role = "Administrator")]
        public ActionResult Index()
        {
            ViewData["RolesEnabled"] = Roles.Enabled;
            return View();
        }

        /// <summary>
        /// Builds the DisplayUser view model from the membership account plus its Profile row,
        /// every team, the teams linked to the user through MemberTeams, and all roles and the
        /// user's roles, both sorted alphabetically. ProviderUserKey is cast to Guid, so the
        /// provider's keys must be Guids, and Single throws unless the user has exactly one
        /// profile.
        /// </summary>
        public override ActionResult UserDetails(Guid id)
        {
            using (InOutDataContext dc = new InOutDataContext(Settings.Default.dbConn))
            {
                MembershipUser user = Membership.GetUser(id);
                InOutMembershipUserAndRolesViewData userAndRolesData = new InOutMembershipUserAndRolesViewData()
                                                                      {
                                                                          Profile = dc.Profiles.Single(p => p.UserId == (Guid)user.ProviderUserKey),
                                                                          AllTeams = dc.Teams.ToList(),
                                                                          UsersTeams = dc.MemberTeams.Where(m => m.UserId == (Guid)user.ProviderUserKey).Select(m => m.Team).ToList(),
                                                                          RolesEnabled = Roles.Enabled,
                                                                          RequiresQuestionAndAnswer = Membership.RequiresQuestionAndAnswer,
                                                                          User = user,
                                                                          AllRoles = Roles.GetAllRoles().OrderBy(x => x).ToList(),
                                                                          UsersRoles = Roles.GetRolesForUser(user.UserName).OrderBy(x => x).ToList()
                                                                      };
                return View("DisplayUser", userAndRolesData);
            }
        }

        /// <summary>
        /// Removes the user's application rows before the membership account. The team links,
        /// updates and profile are deleted in one SubmitChanges, and Membership.DeleteUser runs
        /// only after that succeeds. If the user has no profile, Single throws before anything is
        /// deleted.
        /// </summary>
        [RequiresRole(Role = "Administrator")]
        public ActionResult DeleteUser(Guid id)
        {
            using (InOutDataContext dc = new InOutDataContext(Settings.Default.dbConn))
            {

                // Lists are materialised so DeleteAllOnSubmit receives concrete tracked entities.
                List<MemberTeam> memberTeams = dc.MemberTeams.Where(mt => mt.UserId == id).ToList();
                List<Update> updates = dc.Updates.Where(u => u.UserId == id).ToList();
                var profile = dc.Profiles.Single(p => p.UserId == id);

                dc.MemberTeams.DeleteAllOnSubmit(memberTeams);
                dc.Updates.DeleteAllOnSubmit(updates);
                dc.Profiles.DeleteOnSubmit(profile);
                dc.SubmitChanges();
                // The account is looked up by id here because DeleteUser takes a user name, not a
                // key.
                var user = Membership.GetUser(id);
                Membership.DeleteUser(user.UserName);

                return RedirectToAction("Users", "FormsAuthenticationAdministration");
            }
        }

        /// <summary>
        /// Shows the current user's own profile; the "updated=true" query value, set by the
        /// UpdateMyProfile redirect, adds a success message.
        /// </summary>
        [RequiresAuthentication]
        public virtual ActionResult Profile()
        {
            if (Request.Params["updated"] == "true"){ ViewData["SuccessMessage"] = "Updated"; }
            using (InOutDataContext dc = new InOutDataContext(Settings.Default.dbConn))
            {
                // Without arguments GetUser returns the signed-in user, so a user can only reach
                // their own profile here.
                MembershipUser user = Membership.GetUser();
                UserProfileData data = new UserProfileData()
                                       {
                                           User = user,
                                           Profile = dc.Profiles.Single(p => p.UserId == (Guid)user.ProviderUserKey)
                                       };
                return View("Profile", data);
            }
        }

        /// <summary>
        /// Empty extension point called before the current user's profile is changed; subclasses
        /// may override it.
        /// </summary>
        [NonAction]
        public virtual void OnBeforeUpdateMyProfile(string userName)
        {
        }

        /// <summary>
        /// Runs only after the profile change has been saved, so a failed save leaves no audit
        /// entry.
        /// </summary>
        [NonAction]
        public virtual void OnAfterUpdateMyProfile(string userName)
        {
            string message = string.Format("User: {0} Updated Their Profile", userName);
            LogAction(message, LogSeverity.Info, User.Identity.Name);
        }


        /// <summary>
        /// Post-redirect-get flow: the whole posted form is handed to Profile.UpdateFrom, the
        /// change is saved, and the browser is sent back to Profile with updated=true. The before
        /// hook runs before the profile is read; the after hook and its log entry are skipped if
        /// any step throws.
        /// </summary>
        [RequiresAuthentication]
        public virtual ActionResult UpdateMyProfile()
        {
            using (InOutDataContext dc = new InOutDataContext(Settings.Default.dbConn))
            {
                // get User
                MembershipUser user = Membership.GetUser();
                string userName = user.UserName;
                OnBeforeUpdateMyProfile(userName);

                // get UserProfile
                Profile profile = dc.Profiles.Single(p => p.UserId == (Guid)user.ProviderUserKey);
                profile.UpdateFrom(Request.Form);
                dc.SubmitChanges();
                OnAfterUpdateMyProfile(userName);
                return RedirectToAction("Profile", new { updated = "true" });
            }
        }

        /// <summary>
        /// Empty extension point called before an administrator changes another user's profile.
        /// </summary>
        [NonAction]
        public virtual void OnBeforeUpdateProfile(string adminName, string userName)
        {
        }

        [NonAction]
        public virtual void OnAfterUpdateProfile(string adminName, string userName)
        {
            string message = string.Format("User: {0} Updated User {1}'s Profile", adminName, userName);
            LogAction(message, LogSeverity.Info, User.Identity.Name);
        }


        /// <summary>
        /// The target user is taken from the posted UserName field, while the acting administrator
        /// is the signed-in user. An unknown name fails at the profile lookup, before UpdateFrom
        /// changes anything.
        /// </summary>
        [RequiresRole(Role = "Administrator")]
        public virtual ActionResult UpdateUserProfile()
        {
            MembershipUser adminUser = Membership.GetUser();
            using (InOutDataContext dc = new InOutDataContext(Settings.Default.dbConn))
            {
                // get User
                string userName = Request.Form["UserName"];
                OnBeforeUpdateProfile(adminUser.UserName, userName);
                MembershipUser user = Membership.GetUser(userName);
                Profile profile = dc.Profiles.Single(p => p.UserId == (Guid)user.ProviderUserKey);
                profile.UpdateFrom(Request.Form);
                dc.SubmitChanges();
                OnAfterUpdateProfile(adminUser.UserName, userName);
                // Returns to the edited user's detail page through the base controller's helper.
                return RedirectToUserPage(user);
            }
        }
        #region Teams & Memberships


        [NonAction]
        public virtual void OnBeforeDeleteTeam(string userName, string teamName)
        {
        }

        [NonAction]
        public virtual void OnAfterDeleteTeam(string userName, string teamName)
        {
            string message = string.Format("User: {0} Deleted Team: {1}", userName, teamName);
            LogAction(message, LogSeverity.Info, User.Identity.Name);
        }


        /// <summary>
        /// Teams are matched by their Description text. Link rows are deleted and submitted first,
        /// then the team in a second SubmitChanges, so the team row is only removed once no
        /// MemberTeam row refers to it. If the second step fails, the links stay deleted.
        /// </summary>
        [RequiresRole(Role = "Administrator")]
        public virtual ActionResult DeleteTeam(string teamName)
        {
            MembershipUser user = Membership.GetUser();
            using (InOutDataContext dc = new InOutDataContext(Settings.Default.dbConn))
            {

                // Collected before the hook so the hook runs only once the team name has been
                // resolved into its links.
                var memberTeam = dc.MemberTeams.Where(mt => mt.Team.Description == teamName).ToArray();
                OnBeforeDeleteTeam(user.UserName, teamName);
                dc.MemberTeams.DeleteAllOnSubmit(memberTeam);
                dc.SubmitChanges();
                // Single throws if no team, or more than one, has this description.
                var team = dc.Teams.Single(t => t.Description == teamName);
                dc.Teams.DeleteOnSubmit(team);
                dc.SubmitChanges();
                OnAfterDeleteTeam(user.UserName, teamName);
                return RedirectToAction("Teams", "Security");
            }
        }

        [NonAction]
        public virtual void OnBeforeCreateTeam(string userName, string teamName)
        {
        }

        [NonAction]
        public virtual void OnAfterCreateTeam(string userName, string teamName)
        {
            string message = string.Format("User: {0} Created Team: {1}", userName, teamName);
            LogAction(message, LogSeverity.Info, User.Identity.Name);
        }


        /// <summary>
        /// Creates a team only when no team already has the same description. For example, posting
        /// "Sales" when "Sales" exists gives Count 1, so no row is inserted, no hooks run and
        /// nothing is logged; the redirect happens either way.
        /// </summary>
        [RequiresRole(Role = "Administrator")]
        public virtual ActionResult CreateTeam(string teamName)
        {
            MembershipUser user = Membership.GetUser();
            using (InOutDataContext dc = new InOutDataContext(Settings.Default.dbConn))
            {
                if (dc.Teams.Where(t => t.Description == teamName).Count()==0)
                {
                    OnBeforeCreateTeam(user.UserName, teamName);
                    var team = new Team { Description = teamName };
                    dc.Teams.InsertOnSubmit(team);
                    dc.SubmitChanges();
                    OnAfterCreateTeam(user.UserName, teamName);
                }
                return RedirectToAction("Teams", "Security");
            }
        }

        [RequiresRole(Role = "Administrator")]
        public virtual ActionResult Teams()
        {
            using (InOutDataContext dc = new InOutDataContext(Settings.Default.dbConn))
            {
                // Descriptions are fetched from the database and sorted in memory before being
                // passed to the view.
                string[] teamArray = dc.Teams.Select(t => t.Description).ToArray();
                return View(teamArray.OrderBy(x => x).ToList());
            }
        }

        /// <summary>
        /// Lists a team's members ordered by user name; an unknown team name yields an empty list
        /// rather than an error.
        /// </summary>
        [RequiresRole(Role = "Administrator")]
        public virtual ActionResult Team(string teamName)
        {
            using (InOutDataContext dc = new InOutDataContext(Settings.Default.dbConn))
            {
                var t = new MembershipTeamData();
                t.Name = teamName;
                // Ordering is done in the query, and the loop below appends in that order, so the
                // view keeps the alphabetical order.
                var members = dc.MemberTeams.Where(m => m.Team.Description == teamName)
                    .OrderBy(m => m.Aspnet_Membership.Aspnet_User.UserName).Select(m => m.Aspnet_Membership).ToList();
                t.Users = new List<MembershipUser>();
                foreach (var membership in members)
                {
                    // One Membership.GetUser call per member converts each membership row into a
                    // MembershipUser for the view.
                    var member = Membership.GetUser(membership.UserId);
                    t.Users.Add(member);
                }
                return View("UsersInTeam", t);
            }
        }


        [NonAction]
        public virtual void OnBeforeAddUserToTeam(string userName, string teamName)
        {
        }

        [NonAction]
        public virtual void OnAfterAddUserToTeam(string userName, string teamName)
        {
            string message = string.Format("User: {0} Added To Team: {1}", userName, teamName);
            LogAction(message, LogSeverity.Info, User.Identity.Name);
        }


        /// <summary>
        /// Single throws if the team name matches no team or several, and GetUser resolves the id
        /// to a name for the hooks and redirect. The new link row stores the looked-up team's Id.
        /// </summary>
        [RequiresRole(Role = "Administrator")]
        public virtual ActionResult AddUserToTeam(Guid id, string teamName)
        {
            using (InOutDataContext dc = new InOutDataContext(Settings.Default.dbConn))
            {
                Team t = dc.Teams.Single(t2 => t2.Description == teamName);
                MembershipUser user = Membership.GetUser(id);
                var memberTeam = new MemberTeam { UserId = id, TeamId = t.Id };
                OnBeforeAddUserToTeam(user.UserName, teamName);
                dc.MemberTeams.InsertOnSubmit(memberTeam);
                dc.SubmitChanges();
                OnAfterAddUserToTeam(user.UserName, teamName);
                return RedirectToUserPage(user);
            }
        }


        [NonAction]
        public virtual void OnBeforeRemoveUserFromTeam(string userName, string teamName)
        {
        }

        [NonAction]
        public virtual void OnAfterRemoveUserFromTeam(string userName, string teamName)
        {
            string message = string.Format("User: {0} Removed From Team: {1}", userName, teamName);
            LogAction(message, LogSeverity.Info, User.Identity.Name);
        }


        /// <summary>
        /// Single requires exactly one link between this user and this team name; zero or several
        /// make it throw before anything is deleted.
        /// </summary>
        [RequiresRole(Role = "Administrator")]
        public virtual ActionResult RemoveUserFromTeam(Guid id, string teamName)
        {
            using (InOutDataContext dc = new InOutDataContext(Settings.Default.dbConn))
            {

                MembershipUser user = Membership.GetUser(id);
                var memberTeam = dc.MemberTeams.Single(m => m.UserId == id && m.Team.Description == teamName);
                OnBeforeRemoveUserFromTeam(user.UserName, teamName);
                dc.MemberTeams.DeleteOnSubmit(memberTeam);
                dc.SubmitChanges();
                OnAfterRemoveUserFromTeam(user.UserName, teamName);
                return RedirectToUserPage(user);
            }
        }

        #endregion

        /// <summary>
        /// Every audit entry is passed to the database logger under the fixed application "InOut"
        /// and category "Administration", stamped with local time and the acting user's name.
        /// </summary>
        private void LogAction(string message, LogSeverity severity, string userName)
        {
            logger.Execute("InOut", "Administration", message, DateTime.Now, severity, userName);
        }

        /// <summary>
        /// One logger instance per controller instance, shared by every LogAction call.
        /// </summary>
        InOutDatabaseLogger logger = new InOutDatabaseLogger();

        #region Actions
        /// <summary>
        /// This and the following overrides of base controller hooks only record an audit entry
        /// with the signed-in user as actor.
        /// </summary>
        public override void OnAfterAddUserToRole(string userName, string roleName)
        {
            string message = string.Format("User: {0} Added to Role: {1}", userName, roleName);
            LogAction(message, LogSeverity.Info, User.Identity.Name);
        }

        public override void OnAfterCreateRole(string role)
        {
            string message = string.Format("Role: {0} Added", role);
            LogAction(message, LogSeverity.Info, User.Identity.Name);
        }

        /// <summary>
        /// Logs the creation, then seeds application data for the new account: a profile with both
        /// status flags false and a starter status text, plus an active first update. If GetUser
        /// returns null, nothing is seeded. On any failure the error is logged through
        /// OnCreateUserError and the exception is rethrown unchanged.
        /// </summary>
        public override void OnAfterCreateUser(string userName, string emailAddress, string password, string passwordConfirm, string passwordQuestion, string passwordAnswer)
        {
            string message = string.Format("User: {0} Created", userName);
            LogAction(message, LogSeverity.Info, User.Identity.Name);
            try
            {
                MembershipUser user = Membership.GetUser(userName);
                if (user != null)
                {
                    using (InOutDataContext dc = new InOutDataContext(Settings.Default.dbConn))
                    {
                        Profile profile = new Profile
                                              {
                                                  DateTimeLastUpdated = DateTime.Now,
                                                  UserId = (Guid)user.ProviderUserKey,
                                                  InStatus = false,
                                                  OfficeStatus = false,
                                                  Status = "I'm New"
                                              };
                        dc.Profiles.InsertOnSubmit(profile);
                        Update u = new Update
                          {
                              DateTimeEntered = DateTime.Now,
                              UserId = (Guid)user.ProviderUserKey,
                              UpdateText = "Someone just created my account!",
                              Active = true
                          };
                        dc.Updates.InsertOnSubmit(u);
                        // Profile and update are inserted together in one submit, and the role is
                        // added only after they are saved.
                        dc.SubmitChanges();
                        // Every new account is put in the "User" role; that role has to exist for
                        // this call to succeed.
                        Roles.AddUserToRole(user.UserName, "User");
                    }
                }
            }
            catch (Exception ex)
            {
                OnCreateUserError(userName, emailAddress, password, passwordConfirm, passwordQuestion, passwordAnswer, ex.Message);
                // A bare throw keeps the original exception and stack trace for the caller.
                throw;
            }
        }

        /// <summary>
        /// The base passes the role's id string, which is logged as given.
        /// </summary>
        public override void OnAfterDeleteRole(string id)
        {
            string message = string.Format("Role ID: {0} Deleted", id);
            LogAction(message, LogSeverity.Info, User.Identity.Name);
        }

        public override void OnAfterPasswordChange(string userName, string currentPassword, string newPassword, string newPasswordConfirm)
        {
            string message = string.Format("User: {0}'s Password Has Changed", userName);
            LogAction(message, LogSeverity.Info, User.Identity.Name);
        }

        public override void OnAfterRemoveUserFromRole(string userName, string roleName)
        {
            string message = string.Format("User: {0} Was Removed From Role: {1}", userName, roleName);
            LogAction(message, LogSeverity.Info, User.Identity.Name);
        }

        /// <summary>
        /// The new password is not written into the log message; only the user name is.
        /// </summary>
        public override void OnAfterResetPassword(string email, string userName, string newPassword)
        {
            string message = string.Format("User: {0}'s Password Was Reset", userName);
            LogAction(message, LogSeverity.Info, User.Identity.Name);
        }

        /// <summary>
        /// Logged by id because that is the only value the base hook supplies.
        /// </summary>
        public override void OnAfterUnlockUser(string id)
        {
            string message = string.Format("User ID: {0}'s Account Was Unlocked", id);
            LogAction(message, LogSeverity.Info, User.Identity.Name);
        }

        public override void OnAfterUpdateUser(string userName)
        {
            string message = string.Format("User: {0} Was Updated", userName);
            LogAction(message, LogSeverity.Info, User.Identity.Name);
        }

        /// <summary>
        /// Only the error text and user name go into the message; the password and answer arguments
        /// are not logged. The entry uses Error severity, unlike the Info entries above.
        /// </summary>
        public override void OnCreateUserError(string userName, string emailAddress, string password, string passwordConfirm, string passwordQuestion, string passwordAnswer, string error)
        {
            string message = string.Format("There was an Error: {0} creating User: {1}", error, userName);
            LogAction(message, LogSeverity.Error, User.Identity.Name);
        }

        #endregion
    }
}
