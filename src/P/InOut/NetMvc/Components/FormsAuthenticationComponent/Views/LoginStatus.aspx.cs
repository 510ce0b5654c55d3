/*
 * Code-behind page class whose view model is typed as LoginStatusData.
 */
using System.Web.Mvc;
using StarterKits.Mvc.Membership.ComponentControllers;

namespace P.InOut.NetMvc.Components.FormsAuthenticationComponent.Views
{
    public class LoginStatus : ViewPage<LoginStatusData>
    {
    }
}
