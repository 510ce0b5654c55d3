/*
 * Component controller actions that each load one Profile row and render it through the "Status"
 * view. Status finds the row from the signed-in user's membership key, while DetailStatus takes a
 * user id directly. Each call opens its own data context and renders inside the using block, so
 * the context stays open while the view reads the profile.
 */
using System;
using System.Web.Mvc;
using System.Web.Security;
using System.Linq;
using P.InOut.NetMvc.Models;
using P.InOut.NetMvc.Properties;

namespace P.InOut.NetMvc.Controllers
{
    public class ProfileComponentController : ComponentController
    {
        public virtual void Status()
        {
            MembershipUser user = Membership.GetUser(this.Context.HttpContext.User.Identity.Name);
            using (InOutDataContext db = new InOutDataContext(Settings.Default.dbConn))
            {
                // Single throws when no profile, or more than one, matches the key.
                Profile oProf = db.Profiles.Single(p => p.UserId == (Guid)user.ProviderUserKey);
                ProfileStatusData pData = new ProfileStatusData() {Profile = oProf};
                RenderView("Status", pData);
            }
        }

        public virtual void DetailStatus(Guid id)
        {
            using (InOutDataContext db = new InOutDataContext(Settings.Default.dbConn))
            {
                Profile oProf = db.Profiles.Single(p => p.UserId == id);
                ProfileStatusData pData = new ProfileStatusData() {Profile = oProf};
                RenderView("Status", pData);
            }
        }
    }
}
