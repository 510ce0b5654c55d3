/*
 * Serves a team-scoped feed of short text updates and each team member's in/out status, plus the
 * form posts that change them. Get and GetProfiles first collect the teams the signed-in user
 * belongs to and then every user in those teams, and they return only rows from those users. Each
 * JSON reply carries Queried, the server's current ticks, which the client sends back as
 * lastPartial or lastStatus so that the next poll returns only what changed since then. The write
 * actions feed those polls by stamping Profile.TicksLastUpdated or by adding an UpdateActivity row
 * with tick-valued DateTimeActivity. Each write action calls a virtual OnBefore/OnAfter hook pair
 * that subclasses can override, then redirects to Index.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.Mvc;
using StarterKits.Mvc.Filters.FormsAuthentication;
using StarterKits.Mvc.Membership;
using P.InOut.NetMvc.Models;
using P.InOut.NetMvc.Properties;
using System.Web.Security;
using BitFactory.Logging;
using System.Security.Cryptography;
using System.ServiceModel.Syndication;
using System.Web.SessionState;
using System.Net.Mail;

namespace P.InOut.NetMvc.Controllers
{
    /// <summary>
    /// Request validation is off, so posted update and status text containing markup is stored as
    /// sent; Get and GetProfiles HTML-encode user names and text when they read them back.
    /// </summary>
    [ValidateInput(false)]
    public class UpdatesController : Controller
    {
        public UpdatesController()
        {
            // Each request starts with ErrorMessage present and empty; no action here sets another
            // value.
            ViewData["ErrorMessage"] = string.Empty;
        }

        [RequiresAuthenticationAttribute]
        public ActionResult Index()
        {
            return View("Index");
        }

        [RequiresAuthenticationAttribute]
        public JsonResult Get()
        {
            // ProviderUserKey is cast to Guid here and below, so the membership provider's user
            // keys must be Guids.
            MembershipUser user = Membership.GetUser(User.Identity.Name);
            InOutDataContext db = new InOutDataContext(Settings.Default.dbConn);

            // whose updates do we want to see?
            List<Team> memberOf = db.MemberTeams.Where(t => t.UserId == (Guid)user.ProviderUserKey).Select(t => t.Team).ToList();
            // Because memberOf is a materialized list, LINQ to SQL turns Contains into an IN list.
            // The result includes the caller, who is a member of their own teams. A user who
            // shares several teams appears more than once, which does not change the Contains
            // filters below.
            List<Guid> teamMembers = db.MemberTeams.Where(t => memberOf.Contains(t.Team)).Select(t => t.UserId).ToList();

            // With no lastPartial the client gets the full feed of active updates; with it, only
            // the activity recorded since that tick count.
            string rq = Request.Params["lastPartial"];
            if (rq == null)
            {
                // The query stays deferred and is enumerated when the JsonResult is serialized, so
                // the data context must still be usable at that point.
                var query = db.Updates.Where(u => teamMembers.Contains(u.UserId) && u.Active == true).OrderBy(u => u.DateTimeEntered).Select(u => new {u.Id, u.DateTimeEntered, u.UserId, UserName = HttpUtility.HtmlEncode(u.Aspnet_Membership.Aspnet_User.UserName), UpdateText = HttpUtility.HtmlEncode(u.UpdateText)});
                // Queried becomes the client's next lastPartial. For example, if it is 1000, the
                // next poll returns activities whose DateTimeActivity is greater than 1000.
                JsonUpdates lu = new JsonUpdates() { Status =  200, Queried = DateTime.Now.Ticks, Updates = query };
                return this.Json(lu);
            }
            else
            {
                // long.Parse throws on a non-numeric value.
                long lastRequest = long.Parse(rq);

                // Rows are activities rather than updates, so one update appears once per Insert,
                // Update or Delete since lastRequest. Active is not filtered, which lets the
                // client see deletions. The filter uses the UserId of the activity row, and
                // ordering is by the update's entry time, not by when the activity happened.
                var query = db.UpdateActivities.OrderBy(u => u.Update.DateTimeEntered).Where(u => (teamMembers.Contains(u.UserId) && u.DateTimeActivity > lastRequest)).Select(u => new { u.Update.Id, u.Activity, u.Update.DateTimeEntered, u.UserId, UserName = HttpUtility.HtmlEncode(u.Aspnet_Membership.Aspnet_User.UserName), UpdateText = HttpUtility.HtmlEncode(u.Update.UpdateText)});

                JsonUpdates lu = new JsonUpdates() { Status = 200, Queried = DateTime.Now.Ticks, Updates = query };
                return this.Json(lu);
            }
        }

        [RequiresAuthenticationAttribute]
        public JsonResult GetProfiles()
        {
            string lastString = Request.Params["lastStatus"];
            // lastStatus is required: a missing value makes long.Parse throw. Sending 0 returns
            // every team profile, since tick values taken from DateTime.Now are positive.
            long lastRequest = long.Parse(lastString);

            MembershipUser user = Membership.GetUser(User.Identity.Name);

            // whose profiles do we want to see?
            InOutDataContext db = new InOutDataContext(Settings.Default.dbConn);

            List<Team> memberOf = db.MemberTeams.Where(t => t.UserId == (Guid)user.ProviderUserKey).Select(t => t.Team).ToList();
            List<Guid> teamMembers = db.MemberTeams.Where(t => memberOf.Contains(t.Team)).Select(t => t.UserId).ToList();
            var query = db.Profiles.Where(p => teamMembers.Contains(p.UserId) && p.TicksLastUpdated > lastRequest).Select(p => new { p.UserId, p.DateTimeLastUpdated, UserName = HttpUtility.HtmlEncode(p.Aspnet_Membership.Aspnet_User.UserName), Status = HttpUtility.HtmlEncode(p.Status), p.InStatus, p.OfficeStatus, p.OfficePhone, p.RemotePhone});

            JsonStatus lu = new JsonStatus() { Status = 200, Queried = DateTime.Now.Ticks, Profiles = query };
            return this.Json(lu);
        }

        [RequiresAuthenticationAttribute]
        public ActionResult UserDetail(Guid id)
        {
            InOutDataContext db = new InOutDataContext(Settings.Default.dbConn);
           
            try
            {
                // Single throws if the id has no profile or has more than one.
                var profile = db.Profiles.Single(p => p.UserId == id);
                ViewData["UserId"] = profile.UserId;

                return View("UserDetail");
            }
            finally
            {
                // The view renders after this action returns, so ViewData carries only the Guid
                // and no entity tied to the disposed context.
                db.Dispose();

            }
        }
        

        [NonActionAttribute]
        public virtual void OnBeforeUpdateInOutStatus() { }

        [NonActionAttribute]
        public virtual void OnAfterUpdateInOutStatus() { }

        [RequiresAuthenticationAttribute]
        public virtual ActionResult UpdateInOutStatus()
        {
            using (InOutDataContext db = new InOutDataContext(Settings.Default.dbConn))
            {
                // get the profile
                MembershipUser user = Membership.GetUser();
                Profile profile = db.Profiles.Single(p => p.UserId == (Guid)user.ProviderUserKey);

                OnBeforeUpdateInOutStatus();

                // check the status - in or out
                string inOut = Request.Form["InStatus"];
                bool boolIn = false;

                // Any value other than exactly "In", including a missing field, means out.
                if (inOut == "In")
                    boolIn = true;

                // if no office / not-office, it means we were setting in my out,
                // and need to exit now
                if (!Request.Form.AllKeys.Contains("OfficeStatus"))
                {
                    // The profile is written only when the in/out value actually changes, so an
                    // unchanged post leaves TicksLastUpdated alone and pollers see nothing new.
                    if (boolIn != profile.InStatus)
                    {
                        profile.InStatus = boolIn;
                        profile.DateTimeLastUpdated = DateTime.Now;
                        profile.TicksLastUpdated = DateTime.Now.Ticks;
                        db.SubmitChanges();
                    }
                }
                else
                {
                    string officeStatus = Request.Form["OfficeStatus"];
                    bool boolOffice = false;

                    // As with InStatus, anything but exactly "Office" is stored as false.
                    if (officeStatus == "Office")
                        boolOffice = true;

                    // Unlike the in-only branch, this branch always writes and bumps the ticks,
                    // even when both values are unchanged.
                    profile.InStatus = boolIn;
                    profile.OfficeStatus = boolOffice;
                    profile.DateTimeLastUpdated = DateTime.Now;
                    profile.TicksLastUpdated = DateTime.Now.Ticks;

                    db.SubmitChanges();
                }

                OnAfterUpdateInOutStatus();

                return RedirectToAction("Index", "Updates");
            }
        }

        [NonActionAttribute]
        public virtual void OnBeforeUpdateStatus() { }

        [NonActionAttribute]
        public virtual void OnAfterUpdateStatus() { }

        [RequiresAuthenticationAttribute]
        public virtual ActionResult UpdateStatus()
        {
            using (InOutDataContext db = new InOutDataContext(Settings.Default.dbConn))
            {
                // get the profile
                MembershipUser user = Membership.GetUser();
                Profile profile = db.Profiles.Single(p => p.UserId == (Guid)user.ProviderUserKey);

                OnBeforeUpdateStatus(); 

                // A missing StatusText field yields null, which is stored as the status.
                string statusText = Request.Form["StatusText"];

                profile.Status = statusText;
                profile.DateTimeLastUpdated = DateTime.Now;
                profile.TicksLastUpdated = DateTime.Now.Ticks;
                db.SubmitChanges();

                OnAfterUpdateStatus();

                return RedirectToAction("Index", "Updates");
            }
        }

        [NonActionAttribute]
        public virtual void OnBeforeInsertUpdate() { }

        [NonActionAttribute]
        public virtual void OnAfterInsertUpdate() { }

        [RequiresAuthenticationAttribute]
        public virtual ActionResult InsertUpdate()
        {
            using (InOutDataContext db = new InOutDataContext(Settings.Default.dbConn))
            {
                MembershipUser user = Membership.GetUser();
                
                OnBeforeInsertUpdate();

                Update update = new Update()
                {
                    Active = true,
                    UserId = (Guid)user.ProviderUserKey,
                    DateTimeEntered = DateTime.Now,
                    UpdateText = Request.Form["UpdateText"]
                };
                db.Updates.InsertOnSubmit(update);
                // This first SubmitChanges runs before the activity is built so that update.Id
                // holds the key assigned on insert.
                db.SubmitChanges();

                // The activity time is in ticks, which is the unit Get compares against
                // lastPartial.
                UpdateActivity ua = new UpdateActivity()
                {
                    Activity = "Insert",
                    DateTimeActivity = DateTime.Now.Ticks,
                    UpdateId = update.Id,
                    UserId = (Guid)user.ProviderUserKey
                };

                db.UpdateActivities.InsertOnSubmit(ua);
                db.SubmitChanges();

                OnAfterInsertUpdate();

                return RedirectToAction("Index", "Updates");
            }
        }

        [NonActionAttribute]
        public virtual void OnBeforeSaveEdit(int id) { }

        [NonActionAttribute]
        public virtual void OnAfterSaveEdit(int id) { }

        [RequiresAuthenticationAttribute]
        public virtual ActionResult SaveEdit(int id)
        {
            using (InOutDataContext db = new InOutDataContext(Settings.Default.dbConn))
            {
                // Single throws when no update has this id.
                Update update = db.Updates.Single(u => u.Id == id);
                MembershipUser user = Membership.GetUser();

                // Only the author may edit; anyone else is redirected with nothing changed. The
                // text is assigned before OnBeforeSaveEdit, so that hook sees the entity with the
                // new text.
                if ((Guid)user.ProviderUserKey == update.UserId)
                {
                    update.UpdateText = Request.Form["UpdateText"];

                    OnBeforeSaveEdit(id);
                    UpdateActivity ua = new UpdateActivity()
                    {
                        Activity = "Update",
                        DateTimeActivity = DateTime.Now.Ticks,
                        UpdateId = update.Id,
                        UserId = (Guid)user.ProviderUserKey
                    };
                    db.UpdateActivities.InsertOnSubmit(ua);
                    // One SubmitChanges saves both the edited text and the new activity row.
                    db.SubmitChanges();
                    OnAfterSaveEdit(id);
                }

                return RedirectToAction("Index", "Updates");
            }
        }

        [NonActionAttribute]
        public virtual void OnBeforeDeleteUpdate() { }

        [NonActionAttribute]
        public virtual void OnAfterDeleteUpdate() { }

        [RequiresAuthenticationAttribute]
        public virtual ActionResult DeleteUpdate(int id)
        {
            using (InOutDataContext db = new InOutDataContext(Settings.Default.dbConn))
            {
                // Single throws when no update has this id.
                Update update = db.Updates.Single(u => u.Id == id);
                MembershipUser user = Membership.GetUser();

                if ((Guid)user.ProviderUserKey == update.UserId)
                {
                    OnBeforeDeleteUpdate();
                    // Deletion is soft: Active = false removes the update from the full feed,
                    // while the "Delete" activity tells incremental pollers to drop it.
                    update.Active = false;
                    UpdateActivity ua = new UpdateActivity()
                    {
                        Activity = "Delete",
                        DateTimeActivity = DateTime.Now.Ticks,
                        UpdateId = update.Id,
                        UserId = (Guid)user.ProviderUserKey
                    };
                    db.UpdateActivities.InsertOnSubmit(ua);
                    db.SubmitChanges();
                    OnAfterDeleteUpdate();
                }

                return RedirectToAction("Index", "Updates");
            }
        }
    }
}
