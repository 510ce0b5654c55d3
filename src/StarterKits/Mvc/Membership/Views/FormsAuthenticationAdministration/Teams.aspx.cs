using System.Collections.Generic;
using System.Web;
using System.Web.UI;

namespace StarterKits.Mvc.Membership.Views.FormsAuthenticationAdministration
{
    public partial class Teams : System.Web.Mvc.ViewPage<List<string>>
    {
    }

}
