/*
 * Strongly typed view page whose model is an UpdateData instance.
 */
using System.Web.Mvc;
using P.InOut.NetMvc.Controllers;

namespace P.InOut.NetMvc.Components.UpdateComponent
{
    public class Updates : ViewPage<UpdateData>
    {
    }
}
