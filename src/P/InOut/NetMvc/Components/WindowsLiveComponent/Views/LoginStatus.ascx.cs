using System.Web;
using System.Web.Security;
using System.Web.Mvc;
using System.Web.UI;
using StarterKits.Mvc.Membership.ComponentControllers;

namespace P.InOut.NetMvc.Components.WindowsLiveComponent.Views
{
    public partial class LoginStatus : ViewUserControl<WindowsLiveComponentController.SignInViewData>
    {
    }
}
