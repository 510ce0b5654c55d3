/*
 * Profile view; Page_Load sets the page title to "My Profile - " plus the model user's name.
 */
using System.Web.Mvc;
using P.InOut.NetMvc.Controllers;

namespace StarterKits.Mvc.Membership.Views.FormsAuthenticationAdministration
{
    public class Profile : ViewPage<UserProfileData>
    {
        private void Page_Load()
        {
            Title = "My Profile - " + ViewData.Model.User.UserName;
        }
    }
}
