/*
 * Plain data holders: one pairs a team name with a list of membership users, the other pairs one
 * membership user with a Profile row. Neither has logic or checks, so every property may be null
 * until a caller sets it.
 */
using System.Collections.Generic;
using System.Web;
using System.Web.Mvc;
using System.Web.Security;
using P.InOut.NetMvc.Models;
using StarterKits.Mvc.Filters.FormsAuthentication;

namespace P.InOut.NetMvc.Controllers
{
    /// <summary>
    /// Users is not created by the class; a caller must assign a list before adding to it.
    /// </summary>
    public class MembershipTeamData
    {
        private string _name;
        private List<MembershipUser> _users;

        public string Name { get => _name; set => _name = value; }
        public List<MembershipUser> Users { get => _users; set => _users = value; }
    }

    public class UserProfileData
    {
        private MembershipUser _user;
        private Profile _profile;

        public MembershipUser User { get => _user; set => _user = value; }
        public Profile Profile { get => _profile; set => _profile = value; }
    }
}
