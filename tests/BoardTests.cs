using System;
using Xunit;

namespace Tests
{
    /// <summary>J5 to J11: the board, as two members of Default Team.</summary>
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

        private static int LastUpdateId(Guid userId)
        {
            return Convert.ToInt32(Site.Scalar("SELECT MAX(Id) FROM Updates WHERE UserId = @p0", userId));
        }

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
            Assert.Contains("\"Status\":200", me.Open("Updates/Get").Body);
            Assert.Contains("\"Status\":200", me.Open("Updates/GetProfiles", "lastStatus", "0").Body);
            Assert.Equal(200, me.Open("Scripts/board.js").Status);
        }

        [Fact]
        public void PostedUpdateIsSeenByTeammatesThroughGetAndItsActivities()
        {
            long before = DateTime.Now.Ticks;
            Assert.Equal("/Updates", me.Open("Updates/InsertUpdate", "UpdateText", "hello from " + name).Location);
            int update = LastUpdateId(id);
            Assert.Equal("Insert", Activities(update));

            var teammate = Site.Administrator();
            Assert.Contains("\"UpdateText\":\"hello from " + name + "\"", teammate.Open("Updates/Get").Body);
            Assert.Contains("\"Id\":" + update + ",\"Activity\":\"Insert\"", teammate.Open("Updates/Get", "lastPartial", before.ToString()).Body);
            Assert.DoesNotContain("\"Id\":" + update + ",", teammate.Open("Updates/Get", "lastPartial", DateTime.Now.Ticks.ToString()).Body);
        }

        [Fact]
        public void OnlyTheAuthorEditsOrDeletesAnUpdate()
        {
            me.Open("Updates/InsertUpdate", "UpdateText", "first words");
            int update = LastUpdateId(id);
            var other = Site.Administrator();

            Assert.Equal(302, other.Open("Updates/SaveEdit/" + update, "UpdateText", "not yours").Status);
            Assert.Equal(302, other.Open("Updates/DeleteUpdate/" + update, "x", "").Status);
            Assert.Equal("first words", Site.Scalar("SELECT UpdateText FROM Updates WHERE Id = @p0", update));
            Assert.Equal(1, Site.Count("SELECT COUNT(*) FROM Updates WHERE Id = @p0 AND Active = 1", update));

            me.Open("Updates/SaveEdit/" + update, "UpdateText", "second words");
            Assert.Equal("second words", Site.Scalar("SELECT UpdateText FROM Updates WHERE Id = @p0", update));
            Assert.Equal("Insert,Update", Activities(update));

            me.Open("Updates/DeleteUpdate/" + update, "x", "");
            Assert.Equal(0, Site.Count("SELECT COUNT(*) FROM Updates WHERE Id = @p0 AND Active = 1", update));
            Assert.Equal("Insert,Update,Delete", Activities(update));
            Assert.DoesNotContain("second words", me.Open("Updates/Get").Body);
        }

        [Fact]
        public void StatusTextAndInOutOfficeRemoteReachTheTeamThroughGetProfiles()
        {
            long before = DateTime.Now.Ticks;
            me.Open("Updates/UpdateStatus", "StatusText", "at lunch");
            string profiles = me.Open("Updates/GetProfiles", "lastStatus", before.ToString()).Body;
            Assert.Contains("\"UserName\":\"" + name + "\",\"Status\":\"at lunch\",\"InStatus\":false,\"OfficeStatus\":false", profiles);

            me.Open("Updates/UpdateInOutStatus", "InStatus", "In", "OfficeStatus", "Office");
            Assert.Equal(1, Site.Count("SELECT COUNT(*) FROM Profiles WHERE UserId = @p0 AND InStatus = 1 AND OfficeStatus = 1", id));

            me.Open("Updates/UpdateInOutStatus", "InStatus", "Out");
            Assert.Equal(1, Site.Count("SELECT COUNT(*) FROM Profiles WHERE UserId = @p0 AND InStatus = 0 AND OfficeStatus = 1", id));

            me.Open("Updates/UpdateInOutStatus", "InStatus", "In", "OfficeStatus", "Remote");
            Assert.Contains("\"InStatus\":true,\"OfficeStatus\":false", me.Open("Updates/GetProfiles", "lastStatus", before.ToString()).Body);
        }

        [Fact]
        public void UserDetailShowsATeammatesStatusAndUpdates()
        {
            me.Open("Updates/InsertUpdate", "UpdateText", "visit example.com");
            me.Open("Updates/UpdateStatus", "StatusText", "on call");
            Site.Reply detail = Site.Administrator().Open("Updates/UserDetail/" + id);
            Assert.Equal(200, detail.Status);
            Assert.Contains("<strong>" + name + "</strong>", detail.Body);
            Assert.Contains("on call", detail.Body);
            Assert.Contains("visit <a href=\"http://example.com\"", detail.Body);
        }
    }
}
