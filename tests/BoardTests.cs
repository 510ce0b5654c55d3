/*
 * Tests of the Updates board, run as a newly created user who is signed in by the constructor
 * before every test. The administrator stands in as a teammate. LastUpdateId and Activities read
 * the Updates and UpdateActivities tables directly, so each action is checked by the rows it
 * leaves behind. Tests that take DateTime.Now.Ticks before acting pass that value as lastPartial
 * or lastStatus to ask Get and GetProfiles for changes since that moment.
 */
using System;
using Xunit;

namespace Tests
{
    /// <summary>The board, as two members of Default Team.</summary>
    public class BoardTests
    {
        private readonly string name = Site.NewName("board");
        private readonly Guid id;
        private readonly Site me;

        public BoardTests()
        {
            id = Site.NewUser(name);
            me = Site.SignIn(name, "secret1");
        }

        /// <summary>
        /// MAX(Id) picks the newest update this user has written.
        /// </summary>
        private static int LastUpdateId(Guid userId)
        {
            return Convert.ToInt32(Site.Scalar("SELECT MAX(Id) FROM Updates WHERE UserId = @p0", userId));
        }

        /// <summary>
        /// Returns the activities for one update as one comma-separated string in Id order, for
        /// example "Insert,Update,Delete" after an insert, an edit and a delete.
        /// </summary>
        private static string Activities(int updateId)
        {
            return (string)Site.Scalar("SELECT GROUP_CONCAT(Activity ORDER BY Id) FROM UpdateActivities WHERE UpdateId = @p0", updateId);
        }

        [Fact]
        public void BoardPageRendersItsComponentsAndItsScriptsCallsAnswer()
        {
            Site.Reply board = me.Open("Updates");
            Assert.Equal(200, board.Status);
            Assert.Contains("<strong>" + name + "</strong>", board.Body);
            Assert.Contains("<h3>My team</h3>", board.Body);
            Assert.Contains("<h3>Latest updates</h3>", board.Body);
            Assert.Contains("Scripts/board.js", board.Body);
            Assert.Contains("\"Status\":200", me.Post("Updates/Get").Body);
            Assert.Contains("\"UserName\":\"" + name + "\",\"Status\":\"I&#39;m New\"", me.Post("Updates/GetProfiles", "lastStatus", "-1").Body);
            Assert.Equal(200, me.Open("Scripts/board.js").Status);
        }

        [Fact]
        public void PostedUpdateIsSeenByTeammatesThroughGetAndItsActivities()
        {
            long before = DateTime.Now.Ticks;
            // The text contains HTML tags, which the teammate's Get answer must return encoded.
            Assert.Equal("/Updates", me.Post("Updates/InsertUpdate", "UpdateText", "hello <b>from</b> " + name).Location);
            int update = LastUpdateId(id);
            Assert.Equal("Insert", Activities(update));

            var teammate = Site.Administrator();
            Assert.Contains("\"UpdateText\":\"hello &lt;b&gt;from&lt;/b&gt; " + name + "\"", teammate.Post("Updates/Get").Body);
            // A lastPartial taken before the post includes the update's Insert activity; one taken
            // afterwards, on the next line, leaves it out.
            Assert.Contains("\"Id\":" + update + ",\"Activity\":\"Insert\"", teammate.Post("Updates/Get", "lastPartial", before.ToString()).Body);
            Assert.DoesNotContain("\"Id\":" + update + ",", teammate.Post("Updates/Get", "lastPartial", DateTime.Now.Ticks.ToString()).Body);
        }

        [Fact]
        public void OnlyTheAuthorEditsOrDeletesAnUpdate()
        {
            me.Post("Updates/InsertUpdate", "UpdateText", "first words");
            int update = LastUpdateId(id);
            var other = Site.Administrator();

            // A non-author gets a 302 either way, so the row's text and Active flag are checked to
            // prove nothing changed.
            Assert.Equal(302, other.Post("Updates/SaveEdit/" + update, "UpdateText", "not yours").Status);
            Assert.Equal(302, other.Post("Updates/DeleteUpdate/" + update).Status);
            Assert.Equal("first words", Site.Scalar("SELECT UpdateText FROM Updates WHERE Id = @p0", update));
            Assert.Equal(1, Site.Count("SELECT COUNT(*) FROM Updates WHERE Id = @p0 AND Active = 1", update));

            me.Post("Updates/SaveEdit/" + update, "UpdateText", "second words");
            Assert.Equal("second words", Site.Scalar("SELECT UpdateText FROM Updates WHERE Id = @p0", update));
            // Each edit appends an activity, and so does the delete below; the delete is checked
            // through Active = 1 no longer matching.
            Assert.Equal("Insert,Update", Activities(update));

            me.Post("Updates/DeleteUpdate/" + update);
            Assert.Equal(0, Site.Count("SELECT COUNT(*) FROM Updates WHERE Id = @p0 AND Active = 1", update));
            Assert.Equal("Insert,Update,Delete", Activities(update));
            Assert.DoesNotContain("second words", me.Post("Updates/Get").Body);
        }

        [Fact]
        public void StatusTextAndInOutOfficeRemoteReachTheTeamThroughGetProfiles()
        {
            long before = DateTime.Now.Ticks;
            me.Post("Updates/UpdateStatus", "StatusText", "at <i>lunch</i>");
            string profiles = me.Post("Updates/GetProfiles", "lastStatus", before.ToString()).Body;
            // The status text comes back encoded, and a fresh profile reports InStatus and
            // OfficeStatus as false.
            Assert.Contains("\"UserName\":\"" + name + "\",\"Status\":\"at &lt;i&gt;lunch&lt;/i&gt;\",\"InStatus\":false,\"OfficeStatus\":false", profiles);

            me.Post("Updates/UpdateInOutStatus", "InStatus", "In", "OfficeStatus", "Office");
            Assert.Equal(1, Site.Count("SELECT COUNT(*) FROM Profiles WHERE UserId = @p0 AND InStatus = 1 AND OfficeStatus = 1", id));

            // Only InStatus is posted, so OfficeStatus keeps the 1 set by the previous post.
            me.Post("Updates/UpdateInOutStatus", "InStatus", "Out");
            Assert.Equal(1, Site.Count("SELECT COUNT(*) FROM Profiles WHERE UserId = @p0 AND InStatus = 0 AND OfficeStatus = 1", id));

            // Remote stores OfficeStatus as false, just as Out stores InStatus as 0.
            me.Post("Updates/UpdateInOutStatus", "InStatus", "In", "OfficeStatus", "Remote");
            Assert.Contains("\"InStatus\":true,\"OfficeStatus\":false", me.Post("Updates/GetProfiles", "lastStatus", before.ToString()).Body);
        }

        [Fact]
        public void UserDetailShowsATeammatesStatusAndUpdates()
        {
            me.Post("Updates/InsertUpdate", "UpdateText", "visit example.com");
            me.Post("Updates/UpdateStatus", "StatusText", "on call");
            Site.Reply detail = Site.Administrator().Open("Updates/UserDetail/" + id);
            Assert.Equal(200, detail.Status);
            Assert.Contains("<strong>" + name + "</strong>", detail.Body);
            Assert.Contains("on call", detail.Body);
            // A bare domain in the update text is rendered as an http link on the detail page.
            Assert.Contains("visit <a href=\"http://example.com\"", detail.Body);
        }
    }
}
