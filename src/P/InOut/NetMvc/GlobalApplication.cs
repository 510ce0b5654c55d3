/*
 * Starts the web application. It registers routes for the membership administration and forms
 * authentication controllers ahead of the site's own routes, then seeds the database. Seeding runs
 * on every start but only fills what is empty: a default team, the Administrator and User roles,
 * and an administrator account. That account gets a profile and a place in the default team.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.Mvc;
using System.Web.Routing;
using System.Web.Security;
using StarterKits.Mvc.Membership.Controllers;
using P.InOut.NetMvc.Models;

namespace P.InOut.NetMvc
{
    public class GlobalApplication : HttpApplication
    {
        /// <summary>
        /// Routes are tried in the order they are added. The security and authentication routes
        /// therefore come before the general {controller}/{action}/{id} pattern, whose constraint
        /// rejects controller names containing a dot.
        /// </summary>
        public static void RegisterRoutes(RouteCollection routes)
        {
            // Define all MembershipAdministrationController routes.
            BaseFormsAuthenticationAdministrationController.RegisterDefaultRoutes(routes, "Security", "FormsAuthenticationAdministration", null);
            
            // Define all FormsAuthenticationController routes.
            BaseFormsAuthenticationController.RegisterDefaultFormsRoutes(routes, "FormsAuthentication", null);
            BaseFormsAuthenticationController.RegisterDefaultOpenIDRoutes(routes, "FormsAuthentication", null);

            // Our normal site defined routes.
            routes.MapRoute("Default", "{controller}/{action}/{id}", new { controller = "Home", action = "Index", id = "" }, new { controller = "[^\\.]*" });

            // Default.aspx contains a dot, so the earlier Default route rejects it and this route
            // sends it to Home/Index.
            routes.MapRoute("Homepage", "Default.aspx", new { controller = "Home", action = "Index", id = "" });
        }

        public static void RegisterMembership()
        {
            //Initial setup
            using (InOutDataContext db = new InOutDataContext(Properties.Settings.Default.dbConn))
            {
                // The team is created only when the table is empty, so the lookup by description
                // further down finds it on a fresh database.
                if (db.Teams.Count() == 0)
                {
                    var newTeam = new Team()
                    {
                        Description = "Default Team"
                    };
                    db.Teams.InsertOnSubmit(newTeam);
                    db.SubmitChanges();
                }

                List<String> roles = Roles.GetAllRoles().ToList();
                // Both roles are created only when no role exists at all. If any role is already
                // present, neither is added.
                if (roles.Count == 0)
                {
                    Roles.CreateRole("Administrator");
                    Roles.CreateRole("User");
                }

                MembershipUserCollection users = Membership.GetAllUsers();
                // The administrator is created only when there are no users at all. Its password
                // comes from application settings.
                if (users.Count == 0)
                {
                    Membership.CreateUser("administrator", Properties.Settings.Default.administratorPassword, "admin@site.example");
                    Roles.AddUserToRole("administrator", "Administrator");

                    var admin = Membership.GetUser("administrator");

                    var profile = new Profile()
                    {
                        UserId = (Guid)admin.ProviderUserKey,
                        DateTimeLastUpdated = DateTime.Now,
                        InStatus = false,
                        OfficeStatus = false,
                        Status = "I was just created!"
                    };

                    db.Profiles.InsertOnSubmit(profile);

                    // Single throws unless exactly one team has this description.
                    var team = (from t in db.Teams where t.Description == "Default Team" select t).Single();

                    var membership = new MemberTeam()
                    {
                        UserId = (Guid)admin.ProviderUserKey,
                        TeamId = team.Id
                    };
                    db.MemberTeams.InsertOnSubmit(membership);

                    // Saves the profile and the team membership together in one call.
                    db.SubmitChanges();
                }
            }
        }

        protected void Application_Start()
        {
            RegisterRoutes(RouteTable.Routes);
            RegisterMembership();
        }
    }
}
