/*
 * Code-behind for the user details view. On load it sets the page title from the model user's
 * name.
 */
using System.Web;

namespace StarterKits.Mvc.Membership.Views.FormsAuthenticationAdministration
{
    using P.InOut.NetMvc.Models;

    public partial class DisplayUser : System.Web.Mvc.ViewPage<InOutMembershipUserAndRolesViewData>
    {
        void Page_Load() { this.Title = "User Details - " + this.ViewData.Model.User.UserName; }
    }
}
