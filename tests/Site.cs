/*
 * Acts as a browser against the application at Root and reads the application's MySQL database and
 * the SMTP server's log file. Each Site instance keeps its own cookies, so separate instances
 * behave as separate sessions. Post builds a URL-encoded form, and Send turns any HTTP reply,
 * including error statuses, into a Reply without following redirects. Static helpers sign in,
 * create users in Default Team, run scalar SQL with @p0-style parameters and poll for mail. The
 * assembly attribute turns off parallel test runs.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using MySqlConnector;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Tests
{
    /// <summary>
    /// A browser's view of the running application (make test starts it at 127.0.0.1:8080),
    /// keeping its own cookies, and the application's database and mail.
    /// </summary>
    public class Site
    {
        public const string Root = "http://127.0.0.1:8080/";
        private const string Connection = "Server=127.0.0.1;Database=InOut;User ID=inout;Password=inout";
        /// <summary>
        /// One container for each instance, so cookies set by sign-in are sent on every later
        /// request from the same Site.
        /// </summary>
        private readonly CookieContainer cookies = new CookieContainer();

        public static string RepositoryRoot
        {
            get
            {
                // Walks up from the test binaries' folder until it finds one containing a
                // Makefile, and takes that folder as the repository root.
                var folder = new DirectoryInfo(AppDomain.CurrentDomain.BaseDirectory);
                while (!File.Exists(Path.Combine(folder.FullName, "Makefile"))) folder = folder.Parent;
                return folder.FullName;
            }
        }

        public class Reply
        {
            public int Status;
            /// <summary>
            /// The raw Location header, which is null when the reply has none.
            /// </summary>
            public string Location;
            public string Body;
        }

        public Reply Open(string path)
        {
            return Send(path, null);
        }

        /// <summary>POSTs the form fields (name, value, name, value, ...) to the path.</summary>
        public Reply Post(string path, params string[] form)
        {
            var pairs = new List<string>();
            // Only values are escaped, so Post("x", "a", "p q") sends "a=p%20q"; field names are
            // sent as they are.
            for (int i = 0; i < form.Length; i += 2) pairs.Add(form[i] + "=" + Uri.EscapeDataString(form[i + 1]));
            return Send(path, string.Join("&", pairs));
        }

        private Reply Send(string path, string form)
        {
            var request = (HttpWebRequest)WebRequest.Create(Root + path);
            request.CookieContainer = cookies;
            // Redirects are not followed, so tests can see the 302 status and its Location.
            request.AllowAutoRedirect = false;
            // The timeout is 120000 ms, which is two minutes.
            request.Timeout = 120000;
            if (form != null)
            {
                request.Method = "POST";
                request.ContentType = "application/x-www-form-urlencoded";
                byte[] body = Encoding.UTF8.GetBytes(form);
                using (var stream = request.GetRequestStream()) stream.Write(body, 0, body.Length);
            }
            HttpWebResponse response;
            try { response = (HttpWebResponse)request.GetResponse(); }
            catch (WebException e) when (e.Response != null) { response = (HttpWebResponse)e.Response; }
            using (response)
            using (var reader = new StreamReader(response.GetResponseStream()))
            {
                return new Reply { Status = (int)response.StatusCode, Location = response.Headers["Location"], Body = reader.ReadToEnd() };
            }
        }

        public static Site SignIn(string userName, string password)
        {
            var site = new Site();
            Reply reply = site.Post("FormsAuthentication/Login", "userName", userName, "password", password);
            // Successful sign-in is recognised by its 302 redirect; on failure, the reply body
            // becomes the assertion message.
            Assert.True(reply.Status == 302, "sign-in of " + userName + " failed: " + reply.Body);
            return site;
        }

        public static Site Administrator()
        {
            return SignIn("administrator", "password");
        }

        public static string NewName(string prefix)
        {
            // The prefix is followed by the first 8 hex digits of a new GUID, for example "sign"
            // plus "3f9a0c12".
            return prefix + Guid.NewGuid().ToString("N").Substring(0, 8);
        }

        /// <summary>Creates an account through the administration pages, in Default Team; returns its id.</summary>
        public static Guid NewUser(string userName, string password = "secret1")
        {
            var admin = Administrator();
            Reply created = admin.Post("Security/CreateUser", "userName", userName, "emailAddress", userName + "@site.example", "password", password, "passwordConfirm", password);
            Assert.Equal(302, created.Status);
            // The new id is read from aspnet_Users by name so it can be used in the AddUserToTeam
            // path.
            Guid id = (Guid)Scalar("SELECT UserId FROM aspnet_Users WHERE UserName = @p0", userName);
            Assert.Equal(302, admin.Post("Security/AddUserToTeam/" + id, "teamName", "Default Team").Status);
            return id;
        }

        public static object Scalar(string sql, params object[] args)
        {
            using (var connection = new MySqlConnection(Connection))
            using (var command = new MySqlCommand(sql, connection))
            {
                // Each argument is bound in order as @p0, @p1 and so on, matching the names the
                // SQL strings use.
                for (int i = 0; i < args.Length; i++) command.Parameters.AddWithValue("@p" + i, args[i]);
                connection.Open();
                // ExecuteScalar returns the first column of the first row.
                return command.ExecuteScalar();
            }
        }

        public static long Count(string sql, params object[] args)
        {
            // Convert.ToInt64 accepts whatever numeric type the COUNT comes back as.
            return Convert.ToInt64(Scalar(sql, args));
        }

        /// <summary>The newest Logs message written for the user.</summary>
        public static string LastLog(string userName)
        {
            // The highest Id is taken to be the newest row.
            return (string)Scalar("SELECT Message FROM Logs WHERE UserName = @p0 ORDER BY Id DESC LIMIT 1", userName);
        }

        /// <summary>
        /// The nth mail to the address (from 1) as the SMTP server that make test runs printed it,
        /// waiting for it a while; null when it does not come.
        /// </summary>
        public static string MailTo(string address, int nth = 1, int waitSeconds = 10)
        {
            string log = Path.Combine(RepositoryRoot, ".run", "smtp.log");
            // Polls every 250 ms, waitSeconds*4+1 times; the default of 10 gives 41 reads, about
            // ten seconds.
            for (int i = 0; i <= waitSeconds * 4; i++)
            {
                // Singleline lets a match span lines, and the lazy .*? stops at the nearest END
                // MESSAGE, so each match is one mail; the apostrophe matches the quote after the
                // address.
                var mails = Regex.Matches(File.ReadAllText(log), "To: " + Regex.Escape(address) + "'.*?END MESSAGE", RegexOptions.Singleline);
                // nth counts from 1, so the index is nth - 1.
                if (mails.Count >= nth) return mails[nth - 1].Value;
                Thread.Sleep(250);
            }
            return null;
        }
    }
}
