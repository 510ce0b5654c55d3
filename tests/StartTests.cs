/*
 * Checks the redirects from the site's root and what the first request seeds in the database, then
 * checks that the About page answers. Each Count is expected to be exactly 1, which also shows
 * that seeding doesn't add duplicates.
 */
using Xunit;

namespace Tests
{
    /// <summary>Start and the About page, through the running application.</summary>
    public class StartTests
    {
        [Fact]
        public void TheFirstRequestSeedsTheTeamRolesAndAdministratorAndTheHomePageLeadsToTheBoard()
        {
            var site = new Site();
            // Both the empty path and Default.aspx go to /Home, and Home goes on to /Updates.
            Assert.Equal("/Home", site.Open("").Location);
            Assert.Equal("/Home", site.Open("Default.aspx").Location);
            Assert.Equal("/Updates", site.Open("Home").Location);
            // An anonymous visitor is sent to the login page, carrying the page it wanted in
            // ReturnUrl.
            Assert.StartsWith("/FormsAuthentication/Login?ReturnUrl=", site.Open("Updates").Location);

            Assert.Equal(1, Site.Count("SELECT COUNT(*) FROM Teams WHERE Description = 'Default Team'"));
            Assert.Equal(1, Site.Count("SELECT COUNT(*) FROM aspnet_Roles WHERE RoleName = 'Administrator'"));
            Assert.Equal(1, Site.Count("SELECT COUNT(*) FROM aspnet_Roles WHERE RoleName = 'User'"));
            // The joins count the administrator only if the account has the Administrator role,
            // membership in Default Team and a profile row, all together.
            Assert.Equal(1, Site.Count(
                "SELECT COUNT(*) FROM aspnet_Users u JOIN aspnet_UsersInRoles ur ON ur.UserId = u.UserId JOIN aspnet_Roles r ON r.RoleId = ur.RoleId " +
                "JOIN MemberTeams mt ON mt.UserId = u.UserId JOIN Teams t ON t.Id = mt.TeamId JOIN Profiles p ON p.UserId = u.UserId " +
                "WHERE u.UserName = 'administrator' AND r.RoleName = 'Administrator' AND t.Description = 'Default Team'"));
            Assert.Equal(1, Site.Count("SELECT COUNT(*) FROM aspnet_Users WHERE UserName = 'administrator'"));
        }

        [Fact]
        public void AboutPageAnswers()
        {
            Site.Reply about = new Site().Open("Home/About");
            Assert.Equal(200, about.Status);
            Assert.Contains("<h2>About</h2>", about.Body);
        }
    }
}
