/*
 * Adds a profile and two team lists to the base membership view data, so a single view can show
 * them together.
 */
using System.Collections.Generic;
using StarterKits.Mvc.Membership.Controllers;

namespace P.InOut.NetMvc.Models
{
    public class InOutMembershipUserAndRolesViewData : MembershipUserAndRolesViewData
    {
        public Profile Profile { get; set; }
        public List<Team> AllTeams { get; set; }
        public List<Team> UsersTeams { get; set; }
    }
}
