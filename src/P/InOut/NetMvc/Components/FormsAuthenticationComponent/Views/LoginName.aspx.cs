using System.Web;
using System.Web.Security;
using System.Web.Mvc;
using System.Web.UI;

namespace P.InOut.NetMvc.Components.FormsAuthenticationComponent.Views
{
    public partial class LoginName : ViewPage<string>
    {
    }
}
