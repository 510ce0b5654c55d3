/*
 * Builds the activity feeds for the site: recent updates from people who share a team with the
 * signed-in member, the latest few updates for each teammate, and the full history of one user.
 * The first two actions look up the current member through Membership by the request's identity
 * name. Each action opens its own data context with the configured connection string and turns its
 * queries into lists. It then renders a named view with an UpdateData or TeamUpdateData holder
 * while the context is still open.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Web;
using System.Web.Mvc;
using P.InOut.NetMvc.Models;
using System.Web.Security;
using P.InOut.NetMvc.Common;

namespace P.InOut.NetMvc.Controllers
{
    public class UpdateComponentController : ComponentController
    {
        public void Updates()
        {
            var user = Membership.GetUser(Context.HttpContext.User.Identity.Name);
            using (InOutDataContext db = new InOutDataContext(Properties.Settings.Default.dbConn))
            {
                // Lists the current member's teams; the next query keeps only updates whose author
                // belongs to any of them.
                var memberOf = (from t in db.MemberTeams
                                where t.UserId == (Guid)user.ProviderUserKey
                                select t.Team).ToList();
                // Sorts newest first and keeps only active updates, at most 35. The member's own
                // updates qualify too, since the member belongs to their own teams.
                var latest = (from u in db.Updates
                                      .OrderByDescending(u => u.DateTimeEntered)
                              where u.Aspnet_Membership.MemberTeams.Any(m => memberOf.Contains(m.Team)) && u.Active == true
                              select u).Take(35).ToList();

                UpdateData data = new UpdateData()
                {
                    Updates = latest
                };

                RenderView("Updates", data);
            }
        }

        public void TeamUpdates()
        {
            var user = Membership.GetUser(Context.HttpContext.User.Identity.Name);
            using (InOutDataContext db = new InOutDataContext(Properties.Settings.Default.dbConn))
            {
                var memberOf = (from t in db.MemberTeams
                                where t.UserId == (Guid)user.ProviderUserKey
                                select t.Team).ToList();

                // Finds teammates through team rows that share a team and belong to someone else.
                // The current member is left out here and added separately, and someone sharing
                // two teams still appears once.
                var members = (from t in db.Aspnet_Memberships
                              where t.MemberTeams.Any(m => memberOf.Contains(m.Team) && m.UserId != (Guid)user.ProviderUserKey)
                              select t).ToList();
                
                var memberUpdates = new List<MemberUpdates>();

                // The current member is always the first entry, with their three newest active
                // updates. User is null if no membership row matches.
                memberUpdates.Add(new MemberUpdates()
                {
                    User = db.Aspnet_Memberships.Where(m=>m.UserId == (Guid)user.ProviderUserKey).SingleOrDefault(),
                    Updates = db.Updates
                                        .OrderByDescending(u => u.DateTimeEntered)
                                        .Where(u => u.UserId == (Guid)user.ProviderUserKey && u.Active == true)
                                        .Take(3).ToList()
                });

                // Runs one more update query per teammate, so the number of database calls grows
                // with team size.
                foreach (Aspnet_Membership member in members)
                {
                    memberUpdates.Add(new MemberUpdates()
                    {
                        User = member,
                        Updates = db.Updates
                                        .OrderByDescending(u => u.DateTimeEntered)
                                        .Where(u => u.UserId == member.UserId && u.Active == true)
                                        .Take(3).ToList()
                    });
                }

                TeamUpdateData data = new TeamUpdateData()
                {
                    MemberUpdates = memberUpdates
                };

                RenderView("TeamUpdates", data);
            }
        }
        public void UserUpdates(Guid id)
        {
            using (InOutDataContext db = new InOutDataContext(Properties.Settings.Default.dbConn))
            {
                // Returns every active update for the given id, newest first, with no limit and no
                // team check.
                var latest = (from u in db.Updates
                                      .OrderByDescending(u => u.DateTimeEntered)
                                      .Where(u => u.UserId == id && u.Active == true)
                              select u).ToList();

                UpdateData data = new UpdateData()
                {
                   Updates = latest
                };

                RenderView("UserUpdates", data);
            }
        }
    }

    /// <summary>
    /// View model for the Updates and UserUpdates views.
    /// </summary>
    public class UpdateData
    {
        private List<Update> updates;

        public List<Update> Updates
        {
            get { return updates; }
            set { updates = value; }
        }
    }

    /// <summary>
    /// View model for TeamUpdates: one entry per person, with the current member first.
    /// </summary>
    public class TeamUpdateData
    {
        private List<MemberUpdates> memberUpdates;

        public List<MemberUpdates> MemberUpdates
        {
            get { return memberUpdates; }
            set { memberUpdates = value; }
        }
    }

}
