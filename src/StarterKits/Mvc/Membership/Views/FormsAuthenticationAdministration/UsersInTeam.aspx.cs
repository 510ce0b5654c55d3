/*
 * Team membership view; Page_Load builds the title "Users In The <Name> Team" from the model's
 * Name.
 */
using System.Web.Mvc;
using P.InOut.NetMvc.Controllers;

namespace StarterKits.Mvc.Membership.Views.FormsAuthenticationAdministration
{
    public class UsersInTeam : ViewPage<MembershipTeamData> 
    {
        private void Page_Load()
        {
            Title = "Users In The " + ViewData.Model.Name + " Team";
        }
    }
}
