using System.Collections.Generic;
using System.Web;

namespace StarterKits.Mvc.Membership.Views.FormsAuthenticationAdministration
{
    public partial class ListUsers : System.Web.Mvc.ViewPage<List<System.Web.Security.MembershipUser>>
    {
    }

}
