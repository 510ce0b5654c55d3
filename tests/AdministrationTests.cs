/*
 * End-to-end tests of the Security administration pages, driven through Site with Open and Post.
 * Each test works as administrator on users, teams and roles whose names come from Site.NewName.
 * It then checks the outcome directly in the database tables and in the latest Logs row recorded
 * for a user, because a reply's status or redirect alone does not show what was stored. Several
 * tests rely on accounts from Site.NewUser signing in with the password secret1.
 */
using System;
using System.Text.RegularExpressions;
using Xunit;

namespace Tests
{
    /// <summary>The administration pages, signed in as administrator, and their Logs rows.</summary>
    public class AdministrationTests
    {
        /// <summary>
        /// xUnit builds a new class instance for every fact, so each test gets its own
        /// administrator session.
        /// </summary>
        private readonly Site admin = Site.Administrator();

        [Fact]
        public void AdministrationIsForAdministratorsOnly()
        {
            // The administrator sees the link to /Security/Users; this is the baseline against
            // which the plain user's 403 below is compared.
            Assert.Contains("/Security/Users", admin.Open("Security").Body);
            string name = Site.NewName("plain");
            Site.NewUser(name);
            var user = Site.SignIn(name, "secret1");
            Assert.Equal(403, user.Open("Security").Status);

            Guid other = Site.NewUser(Site.NewName("other"));
            // A 403 alone does not prove the delete was skipped, so the other user's single
            // Profiles row is counted afterwards.
            Assert.Equal(403, user.Post("Security/DeleteUser/" + other).Status);
            Assert.Equal(1, Site.Count("SELECT COUNT(*) FROM Profiles WHERE UserId = @p0", other));
            string team = Site.NewName("team");
            // In the same way, the team that was refused must not appear in Teams.
            Assert.Equal(403, user.Post("Security/CreateTeam", "teamName", team).Status);
            Assert.Equal(0, Site.Count("SELECT COUNT(*) FROM Teams WHERE Description = @p0", team));
        }

        [Fact]
        public void CreatedUserGetsProfileFirstUpdateAndRoleAndDeletingRemovesAll()
        {
            string name = Site.NewName("new");
            Guid id = Site.NewUser(name);
            // Creating the account logs several rows under administrator, and the Default Team
            // join must be the latest of them; the earlier Created row is found by counting
            // instead, within the Administration category.
            Assert.Equal("User: " + name + " Added To Team: Default Team", Site.LastLog("administrator"));
            Assert.Equal(1, Site.Count("SELECT COUNT(*) FROM Logs WHERE Message = @p0 AND Category = 'Administration'", "User: " + name + " Created"));
            Assert.Equal("I'm New", Site.Scalar("SELECT Status FROM Profiles WHERE UserId = @p0", id));
            Assert.Contains("\"UserName\":\"" + name + "\",\"UpdateText\":\"Someone just created my account!\"", admin.Post("Updates/Get").Body);
            // The User role is checked through the membership tables, by joining
            // aspnet_UsersInRoles to aspnet_Roles on RoleId.
            Assert.Equal(1, Site.Count("SELECT COUNT(*) FROM aspnet_UsersInRoles ur JOIN aspnet_Roles r ON r.RoleId = ur.RoleId WHERE ur.UserId = @p0 AND r.RoleName = 'User'", id));

            string details = admin.Open("Security/UserDetails/" + id).Body;
            // In the details page, the apostrophe in the status is HTML-encoded as &#39; inside
            // the value attribute.
            Assert.Contains("value=\"I&#39;m New\"", details);
            Assert.Contains("<li>Default Team", details);
            Assert.Contains("<li>User", details);
            Assert.Contains(name, admin.Open("Security/Users").Body);

            // Creating the same name again fails with the MembershipCreateStatus name
            // DuplicateUserName, which the base controller shows on the page and which is logged
            // as an error.
            Site.Reply duplicate = admin.Post("Security/CreateUser", "userName", name, "emailAddress", "x@site.example", "password", "secret1", "passwordConfirm", "secret1");
            Assert.Contains("DuplicateUserName", duplicate.Body);
            Assert.Equal("There was an Error: DuplicateUserName creating User: " + name, Site.LastLog("administrator"));
            // A different name is used so that the failure can only come from the mismatch; the
            // base controller checks the two passwords before it calls Membership.CreateUser.
            Assert.Contains("The passwords do not match.", admin.Post("Security/CreateUser", "userName", name + "x", "password", "secret1", "passwordConfirm", "secret2").Body);

            Assert.Equal("/Security/Users", admin.Post("Security/DeleteUser/" + id).Location);
            // Deleting must clear the user from all five tables keyed by UserId, not just from the
            // membership tables.
            foreach (string table in new[] { "aspnet_Users", "aspnet_Membership", "Profiles", "MemberTeams", "Updates" })
                Assert.Equal(0, Site.Count("SELECT COUNT(*) FROM " + table + " WHERE UserId = @p0", id));
        }

        [Fact]
        public void AdministratorEditsAProfileAndAUserEditsTheirOwn()
        {
            string name = Site.NewName("prof");
            Guid id = Site.NewUser(name);
            // The administrator addresses the profile by UserName, not by id, and posts every
            // field; InStatus "true" is stored as 1.
            admin.Post("Security/UpdateUserProfile", "UserName", name, "Status", "set by admin", "InStatus", "true", "OfficeStatus", "false", "OfficePhone", "100", "RemotePhone", "200");
            Assert.Equal(1, Site.Count("SELECT COUNT(*) FROM Profiles WHERE UserId = @p0 AND Status = 'set by admin' AND InStatus = 1 AND OfficePhone = '100'", id));
            Assert.Equal("User: administrator Updated User " + name + "'s Profile", Site.LastLog("administrator"));

            var user = Site.SignIn(name, "secret1");
            Assert.Contains("value=\"set by admin\"", user.Open("Security/Profile").Body);
            // Only Status and RemotePhone are posted here, and the action redirects to Profile
            // with updated=true.
            Assert.Equal("/Security/Profile?updated=true", user.Post("Security/UpdateMyProfile", "Status", "my own", "RemotePhone", "300").Location);
            Assert.Contains("Updated", user.Open("Security/Profile?updated=true").Body);
            // OfficePhone is still 100, so fields left out of the post keep their earlier values.
            Assert.Equal(1, Site.Count("SELECT COUNT(*) FROM Profiles WHERE UserId = @p0 AND Status = 'my own' AND RemotePhone = '300' AND OfficePhone = '100'", id));
            // The log row is recorded under the user's own name, not under administrator.
            Assert.Equal("User: " + name + " Updated Their Profile", Site.LastLog(name));
        }

        [Fact]
        public void TeamsAreCreatedFilledEmptiedAndDeleted()
        {
            string team = Site.NewName("team");
            string name = Site.NewName("member");
            Guid id = Site.NewUser(name);

            admin.Post("Security/CreateTeam", "teamName", team);
            Assert.Contains(team, admin.Open("Security/Teams").Body);
            // The user id goes in the path and the team name in the form.
            admin.Post("Security/AddUserToTeam/" + id, "teamName", team);
            Assert.Equal("User: " + name + " Added To Team: " + team, Site.LastLog("administrator"));
            // Team membership is read from the page as a link whose text is the user name.
            Assert.Contains(">" + name + "</a>", admin.Open("Security/Team?teamName=" + team).Body);

            admin.Post("Security/RemoveUserFromTeam/" + id, "teamName", team);
            Assert.DoesNotContain(">" + name + "</a>", admin.Open("Security/Team?teamName=" + team).Body);

            // The user is added back before DeleteTeam, so the delete is checked on a team that
            // still has a member.
            admin.Post("Security/AddUserToTeam/" + id, "teamName", team);
            admin.Post("Security/DeleteTeam", "teamName", team);
            Assert.Equal(0, Site.Count("SELECT COUNT(*) FROM Teams WHERE Description = @p0", team));
            Assert.Equal("User: administrator Deleted Team: " + team, Site.LastLog("administrator"));
        }

        [Fact]
        public void RolesAreCreatedFilledEmptiedAndDeleted()
        {
            string role = Site.NewName("role");
            string name = Site.NewName("player");
            Guid id = Site.NewUser(name);

            admin.Post("Security/CreateRole", "role", role);
            Assert.Contains(role, admin.Open("Security/Roles").Body);
            admin.Post("Security/AddUserToRole/" + id, "role", role);
            // The wording differs from the team log: "Added to Role" uses a lower-case "to", while
            // the team row says "Added To Team".
            Assert.Equal("User: " + name + " Added to Role: " + role, Site.LastLog("administrator"));
            Assert.Contains(">" + name + "</a>", admin.Open("Security/Role/" + role).Body);

            admin.Post("Security/RemoveUserFromRole/" + id, "role", role);
            Assert.DoesNotContain(">" + name + "</a>", admin.Open("Security/Role/" + role).Body);

            // The role name is passed as the id. The base controller deletes it through
            // Roles.DeleteRole with throwOnPopulatedRole set to false.
            admin.Post("Security/DeleteRole/" + role);
            Assert.DoesNotContain(role, admin.Open("Security/Roles").Body);
            Assert.Equal("Role ID: " + role + " Deleted", Site.LastLog("administrator"));
        }

        [Fact]
        public void AccountsArePasswordResetChangedAndUpdated()
        {
            string name = Site.NewName("acct");
            Guid id = Site.NewUser(name);

            string page = admin.Post("Security/ResetPassword/" + id).Body;
            // The generated password is taken from the element with class "password" and
            // HTML-decoded before each use, because the page encodes characters such as & or <.
            string password = Regex.Match(page, "class=\"password\">([^<]*)<").Groups[1].Value;
            Assert.Equal("User: " + name + "'s Password Was Reset", Site.LastLog("administrator"));
            var user = Site.SignIn(name, System.Net.WebUtility.HtmlDecode(password));

            // ChangePassword puts its message in TempData and redirects to Profile, so each
            // failure message is read from the Profile page that follows.
            user.Post("Security/ChangePassword", "currentPassword", "wrong", "newPassword", "secret9", "newPasswordConfirm", "secret9");
            Assert.Contains("The current password is wrong", user.Open("Security/Profile").Body);
            user.Post("Security/ChangePassword", "currentPassword", System.Net.WebUtility.HtmlDecode(password), "newPassword", "secret9", "newPasswordConfirm", "other");
            Assert.Contains("The new passwords do not match.", user.Open("Security/Profile").Body);
            // Only this third attempt, with the right current password and matching new ones,
            // changes the password and writes the log row.
            user.Post("Security/ChangePassword", "currentPassword", System.Net.WebUtility.HtmlDecode(password), "newPassword", "secret9", "newPasswordConfirm", "secret9");
            Assert.Equal("User: " + name + "'s Password Has Changed", Site.LastLog(name));
            Site.SignIn(name, "secret9");

            admin.Post("Security/UpdateUser/" + id, "email", "changed@site.example", "isApproved", "false");
            Assert.Equal(1, Site.Count("SELECT COUNT(*) FROM aspnet_Membership WHERE UserId = @p0 AND Email = 'changed@site.example' AND IsApproved = 0", id));
            Assert.Equal("User: " + name + " Was Updated", Site.LastLog("administrator"));
            // An unapproved account fails Membership.ValidateUser, so Login re-renders its view
            // with 200 rather than redirecting, which is what a successful sign-in does.
            Assert.Equal(200, new Site().Post("FormsAuthentication/Login", "userName", name, "password", "secret9").Status);
        }
    }
}
