/*
 * Role membership view; Page_Load builds the title from the model's Name, so "Admin" gives "Users
 * In The Admin Role".
 */
using System.Web.Mvc;
using StarterKits.Mvc.Membership.Controllers;

namespace StarterKits.Mvc.Membership.Views.FormsAuthenticationAdministration
{
    public class UsersInRole : ViewPage<MembershipRoleViewData> 
    {
        private void Page_Load()
        {
            Title = "Users In The " + ViewData.Model.Name + " Role";
        }
    }
}
