// Stand-in for SqlRoleProvider (whose stored procedures MariaDB does not have): roles in the
// aspnet_Roles and aspnet_UsersInRoles tables, with parameters.
using System;
using System.Collections.Specialized;
using System.Linq;
using System.Web.Security;

namespace Stubs.Providers
{
    public class StandInRoleProvider : RoleProvider
    {
        private Db db;

        /// <summary>
        /// Stored but used by no query, unlike SqlRoleProvider, which keeps each application's
        /// roles apart.
        /// </summary>
        public override string ApplicationName { get; set; }

        public override void Initialize(string name, NameValueCollection config)
        {
            base.Initialize(name, config);
            db = new Db(config);
        }

        public override void CreateRole(string roleName)
        {
            db.Execute("INSERT INTO aspnet_Roles (RoleId, RoleName) VALUES (@p0, @p1)", Guid.NewGuid(), roleName);
        }

        public override bool DeleteRole(string roleName, bool throwOnPopulatedRole)
        {
            if (throwOnPopulatedRole && GetUsersInRole(roleName).Length > 0)
                throw new System.Configuration.Provider.ProviderException("Role " + roleName + " has users.");
            db.Execute("DELETE ur FROM aspnet_UsersInRoles ur JOIN aspnet_Roles r ON r.RoleId = ur.RoleId WHERE r.RoleName = @p0", roleName);
            return db.Execute("DELETE FROM aspnet_Roles WHERE RoleName = @p0", roleName) > 0;
        }

        public override bool RoleExists(string roleName)
        {
            return Convert.ToInt32(db.Scalar("SELECT COUNT(*) FROM aspnet_Roles WHERE RoleName = @p0", roleName)) > 0;
        }

        public override string[] GetAllRoles()
        {
            return db.Query("SELECT RoleName FROM aspnet_Roles ORDER BY RoleName", r => r.GetString(0)).ToArray();
        }

        public override void AddUsersToRoles(string[] usernames, string[] roleNames)
        {
            // If the user or role is missing, the SELECT yields no rows, so nothing is added and
            // nothing is thrown, where SqlRoleProvider throws a ProviderException.
            foreach (string user in usernames)
                foreach (string role in roleNames)
                    db.Execute("INSERT INTO aspnet_UsersInRoles (UserId, RoleId) SELECT u.UserId, r.RoleId FROM aspnet_Users u, aspnet_Roles r WHERE u.UserName = @p0 AND r.RoleName = @p1", user, role);
        }

        public override void RemoveUsersFromRoles(string[] usernames, string[] roleNames)
        {
            foreach (string user in usernames)
                foreach (string role in roleNames)
                    db.Execute("DELETE ur FROM aspnet_UsersInRoles ur JOIN aspnet_Users u ON u.UserId = ur.UserId JOIN aspnet_Roles r ON r.RoleId = ur.RoleId WHERE u.UserName = @p0 AND r.RoleName = @p1", user, role);
        }

        public override string[] GetRolesForUser(string username)
        {
            return db.Query("SELECT r.RoleName FROM aspnet_Roles r JOIN aspnet_UsersInRoles ur ON ur.RoleId = r.RoleId JOIN aspnet_Users u ON u.UserId = ur.UserId WHERE u.UserName = @p0 ORDER BY r.RoleName", r => r.GetString(0), username).ToArray();
        }

        public override bool IsUserInRole(string username, string roleName)
        {
            return GetRolesForUser(username).Contains(roleName);
        }

        public override string[] GetUsersInRole(string roleName)
        {
            return db.Query("SELECT u.UserName FROM aspnet_Users u JOIN aspnet_UsersInRoles ur ON ur.UserId = u.UserId JOIN aspnet_Roles r ON r.RoleId = ur.RoleId WHERE r.RoleName = @p0 ORDER BY u.UserName", r => r.GetString(0), roleName).ToArray();
        }

        public override string[] FindUsersInRole(string roleName, string usernameToMatch)
        {
            // Throws, where SqlRoleProvider returns the role's users whose names match.
            throw new NotSupportedException();
        }
    }
}
