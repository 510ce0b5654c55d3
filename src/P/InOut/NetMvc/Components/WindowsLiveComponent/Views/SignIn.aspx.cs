/*
 * Sign-in view page typed to the controller's nested SignInViewData model class.
 */
using System.Web.Mvc;
using StarterKits.Mvc.Membership.ComponentControllers;

namespace P.InOut.NetMvc.Components.WindowsLiveComponent.Views
{
    public class SignIn : ViewPage<WindowsLiveComponentController.SignInViewData>
    {
    }
}
