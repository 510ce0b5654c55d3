// Stand-in for the membership starter kit (StarterKits.Mvc.Membership), which no registry
// serves: the view-data classes that the application derives from or names.
using System.Collections.Generic;
using System.Web.Security;

namespace StarterKits.Mvc.Membership.Controllers
{
    public class MembershipUserAndRolesViewData
    {
        public bool RolesEnabled { get; set; }
        public bool RequiresQuestionAndAnswer { get; set; }
        public MembershipUser User { get; set; }
        public List<string> AllRoles { get; set; }
        public List<string> UsersRoles { get; set; }
    }

    public class MembershipRoleViewData
    {
        public string Name { get; set; }
        public List<MembershipUser> Users { get; set; }
    }
}

namespace StarterKits.Mvc.Membership.ComponentControllers
{
    public class LoginStatusData
    {
        public bool IsAuthenticated { get; set; }
        public string UserName { get; set; }
    }
}
