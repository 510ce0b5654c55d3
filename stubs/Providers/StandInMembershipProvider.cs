// Stand-in for SqlMembershipProvider (whose stored procedures MariaDB does not have): accounts
// in the aspnet_Users and aspnet_Membership tables, with parameters and salted password hashes.
using System;
using System.Collections.Specialized;
using System.Security.Cryptography;
using System.Text;
using System.Web.Security;
using MySqlConnector;

namespace Stubs.Providers
{
    public class StandInMembershipProvider : MembershipProvider
    {
        private const string SelectUser = "SELECT u.UserName, u.UserId, m.Email, m.Comment, m.IsApproved, m.IsLockedOut, m.CreateDate, m.LastLoginDate, u.LastActivityDate, m.LastPasswordChangedDate, m.LastLockoutDate FROM aspnet_Users u JOIN aspnet_Membership m ON m.UserId = u.UserId ";
        private Db db;
        private bool enablePasswordRetrieval;
        private int maxInvalidPasswordAttempts;
        private int minRequiredPasswordLength;

        public override void Initialize(string name, NameValueCollection config)
        {
            base.Initialize(name, config);
            db = new Db(config);
            enablePasswordRetrieval = config["enablePasswordRetrieval"] == "true";
            // Defaults to 5 when unset, as SqlMembershipProvider does. The minimum length below
            // defaults to 6, where SqlMembershipProvider defaults to 7.
            maxInvalidPasswordAttempts = int.Parse(config["maxInvalidPasswordAttempts"] ?? "5");
            minRequiredPasswordLength = int.Parse(config["minRequiredPasswordLength"] ?? "6");
        }

        /// <summary>
        /// Stored but used by no query here, unlike SqlMembershipProvider, which keeps each
        /// application's users apart.
        /// </summary>
        public override string ApplicationName { get; set; }
        public override bool EnablePasswordReset { get { return true; } }
        public override bool EnablePasswordRetrieval { get { return enablePasswordRetrieval; } }
        public override int MaxInvalidPasswordAttempts { get { return maxInvalidPasswordAttempts; } }
        /// <summary>
        /// Fixed at 0 whatever the configuration says, where SqlMembershipProvider reads
        /// minRequiredNonalphanumericCharacters and defaults it to 1.
        /// </summary>
        public override int MinRequiredNonAlphanumericCharacters { get { return 0; } }
        public override int MinRequiredPasswordLength { get { return minRequiredPasswordLength; } }
        /// <summary>
        /// Fixed at 10, and ValidateUser counts failures with no time window. SqlMembershipProvider
        /// reads passwordAttemptWindow and locks a user out only after that many failures within
        /// it.
        /// </summary>
        public override int PasswordAttemptWindow { get { return 10; } }
        // With retrieval enabled the password is stored as it is, else as a salted hash.
        public override MembershipPasswordFormat PasswordFormat { get { return enablePasswordRetrieval ? MembershipPasswordFormat.Clear : MembershipPasswordFormat.Hashed; } }
        public override string PasswordStrengthRegularExpression { get { return string.Empty; } }
        /// <summary>
        /// This and RequiresUniqueEmail are fixed at false whatever the configuration says, where
        /// SqlMembershipProvider defaults both to true.
        /// </summary>
        public override bool RequiresQuestionAndAnswer { get { return false; } }
        public override bool RequiresUniqueEmail { get { return false; } }

        private string Encode(string password, string salt)
        {
            if (enablePasswordRetrieval) return password;
            using (var sha = SHA256.Create())
            {
                return Convert.ToBase64String(sha.ComputeHash(Encoding.UTF8.GetBytes(salt + password)));
            }
        }

        private static string NewSalt()
        {
            var bytes = new byte[16];
            using (var random = RandomNumberGenerator.Create()) random.GetBytes(bytes);
            return Convert.ToBase64String(bytes);
        }

        private static DateTime Date(MySqlDataReader r, int i)
        {
            return r.IsDBNull(i) ? DateTime.MinValue : r.GetDateTime(i);
        }

        private MembershipUser ToUser(MySqlDataReader r)
        {
            return new MembershipUser(Name, r.GetString(0), r.GetGuid(1), r.IsDBNull(2) ? null : r.GetString(2), null,
                r.IsDBNull(3) ? null : r.GetString(3), r.GetBoolean(4), r.GetBoolean(5), Date(r, 6), Date(r, 7), Date(r, 8), Date(r, 9), Date(r, 10));
        }

        private MembershipUser FindUser(string where, object value)
        {
            var users = db.Query(SelectUser + where, ToUser, value);
            return users.Count == 0 ? null : users[0];
        }

        public override MembershipUser CreateUser(string username, string password, string email, string passwordQuestion, string passwordAnswer, bool isApproved, object providerUserKey, out MembershipCreateStatus status)
        {
            if (string.IsNullOrEmpty(username)) { status = MembershipCreateStatus.InvalidUserName; return null; }
            if (password == null || password.Length < minRequiredPasswordLength) { status = MembershipCreateStatus.InvalidPassword; return null; }
            if (GetUser(username, false) != null) { status = MembershipCreateStatus.DuplicateUserName; return null; }
            Guid id = providerUserKey == null ? Guid.NewGuid() : (Guid)providerUserKey;
            string salt = NewSalt();
            DateTime now = DateTime.Now;
            db.Execute("INSERT INTO aspnet_Users (UserId, UserName, LastActivityDate) VALUES (@p0, @p1, @p2)", id, username, now);
            db.Execute("INSERT INTO aspnet_Membership (UserId, Password, PasswordSalt, Email, IsApproved, IsLockedOut, CreateDate, LastPasswordChangedDate, FailedPasswordAttemptCount) VALUES (@p0, @p1, @p2, @p3, @p4, 0, @p5, @p5, 0)",
                id, Encode(password, salt), salt, email, isApproved, now);
            status = MembershipCreateStatus.Success;
            return GetUser(id, false);
        }

        public override MembershipUser GetUser(string username, bool userIsOnline)
        {
            return FindUser("WHERE u.UserName = @p0", username);
        }

        public override MembershipUser GetUser(object providerUserKey, bool userIsOnline)
        {
            return FindUser("WHERE u.UserId = @p0", providerUserKey);
        }

        public override string GetUserNameByEmail(string email)
        {
            MembershipUser user = FindUser("WHERE m.Email = @p0", email);
            return user == null ? null : user.UserName;
        }

        public override MembershipUserCollection GetAllUsers(int pageIndex, int pageSize, out int totalRecords)
        {
            var users = new MembershipUserCollection();
            foreach (var user in db.Query(SelectUser + "ORDER BY u.UserName LIMIT @p0, @p1", ToUser, pageIndex * pageSize, pageSize))
                users.Add(user);
            totalRecords = Convert.ToInt32(db.Scalar("SELECT COUNT(*) FROM aspnet_Users"));
            return users;
        }

        public override bool DeleteUser(string username, bool deleteAllRelatedData)
        {
            MembershipUser user = GetUser(username, false);
            if (user == null) return false;
            db.Execute("DELETE FROM aspnet_UsersInRoles WHERE UserId = @p0", user.ProviderUserKey);
            db.Execute("DELETE FROM aspnet_Membership WHERE UserId = @p0", user.ProviderUserKey);
            return db.Execute("DELETE FROM aspnet_Users WHERE UserId = @p0", user.ProviderUserKey) > 0;
        }

        private bool CheckPassword(string username, string password)
        {
            var stored = db.Query("SELECT m.Password, m.PasswordSalt FROM aspnet_Membership m JOIN aspnet_Users u ON u.UserId = m.UserId WHERE u.UserName = @p0",
                r => new[] { r.GetString(0), r.GetString(1) }, username);
            return stored.Count == 1 && stored[0][0] == Encode(password, stored[0][1]);
        }

        public override bool ValidateUser(string username, string password)
        {
            MembershipUser user = GetUser(username, false);
            if (user == null || !user.IsApproved || user.IsLockedOut) return false;
            if (CheckPassword(username, password))
            {
                db.Execute("UPDATE aspnet_Membership SET FailedPasswordAttemptCount = 0, LastLoginDate = @p1 WHERE UserId = @p0", user.ProviderUserKey, DateTime.Now);
                db.Execute("UPDATE aspnet_Users SET LastActivityDate = @p1 WHERE UserId = @p0", user.ProviderUserKey, DateTime.Now);
                return true;
            }
            db.Execute("UPDATE aspnet_Membership SET FailedPasswordAttemptCount = FailedPasswordAttemptCount + 1 WHERE UserId = @p0", user.ProviderUserKey);
            db.Execute("UPDATE aspnet_Membership SET IsLockedOut = 1, LastLockoutDate = @p1 WHERE UserId = @p0 AND FailedPasswordAttemptCount >= @p2", user.ProviderUserKey, DateTime.Now, maxInvalidPasswordAttempts);
            return false;
        }

        private void SetPassword(string username, string newPassword)
        {
            string salt = NewSalt();
            db.Execute("UPDATE aspnet_Membership m JOIN aspnet_Users u ON u.UserId = m.UserId SET m.Password = @p1, m.PasswordSalt = @p2, m.LastPasswordChangedDate = @p3 WHERE u.UserName = @p0",
                username, Encode(newPassword, salt), salt, DateTime.Now);
        }

        public override bool ChangePassword(string username, string oldPassword, string newPassword)
        {
            if (!CheckPassword(username, oldPassword) || newPassword == null || newPassword.Length < minRequiredPasswordLength) return false;
            SetPassword(username, newPassword);
            return true;
        }

        public override string ResetPassword(string username, string answer)
        {
            // The answer is ignored, where SqlMembershipProvider checks it when question and
            // answer are required; GetPassword ignores it too.
            string newPassword = Membership.GeneratePassword(Math.Max(minRequiredPasswordLength, 8), 0);
            SetPassword(username, newPassword);
            return newPassword;
        }

        public override string GetPassword(string username, string answer)
        {
            if (!enablePasswordRetrieval) throw new NotSupportedException("Password retrieval is not enabled.");
            return db.Query("SELECT m.Password FROM aspnet_Membership m JOIN aspnet_Users u ON u.UserId = m.UserId WHERE u.UserName = @p0", r => r.GetString(0), username)[0];
        }

        public override bool UnlockUser(string userName)
        {
            return db.Execute("UPDATE aspnet_Membership m JOIN aspnet_Users u ON u.UserId = m.UserId SET m.IsLockedOut = 0, m.FailedPasswordAttemptCount = 0 WHERE u.UserName = @p0", userName) > 0;
        }

        public override void UpdateUser(MembershipUser user)
        {
            db.Execute("UPDATE aspnet_Membership SET Email = @p1, Comment = @p2, IsApproved = @p3 WHERE UserId = @p0", user.ProviderUserKey, user.Email, user.Comment, user.IsApproved);
        }

        public override bool ChangePasswordQuestionAndAnswer(string username, string password, string newPasswordQuestion, string newPasswordAnswer) { throw new NotSupportedException(); }
        /// <summary>
        /// These throw NotSupportedException, where SqlMembershipProvider carries them out.
        /// </summary>
        public override MembershipUserCollection FindUsersByEmail(string emailToMatch, int pageIndex, int pageSize, out int totalRecords) { throw new NotSupportedException(); }
        public override MembershipUserCollection FindUsersByName(string usernameToMatch, int pageIndex, int pageSize, out int totalRecords) { throw new NotSupportedException(); }
        public override int GetNumberOfUsersOnline() { throw new NotSupportedException(); }
    }
}
