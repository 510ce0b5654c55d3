/*
 * Strongly typed MVC view page whose model is UpdateData; it adds no members.
 */
using System.Web.Mvc;
using P.InOut.NetMvc.Controllers;

namespace P.InOut.NetMvc.Components.UpdateComponent
{
    public class UserUpdates : ViewPage<UpdateData>
    {
    }
}
