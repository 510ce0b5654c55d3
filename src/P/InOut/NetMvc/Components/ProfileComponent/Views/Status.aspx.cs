/*
 * Code-behind for a status view whose model is ProfileStatusData.
 */
using System.Web.Mvc;
using P.InOut.NetMvc.Controllers;

namespace P.InOut.NetMvc.Components.ProfileComponent.Views
{
    public class Status : ViewPage<ProfileStatusData>
    {
    }
}
