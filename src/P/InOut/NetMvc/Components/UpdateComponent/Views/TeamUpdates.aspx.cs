using System.Web;
using System.Web.Security;
using System.Web.Mvc;
using System.Web.UI;
using P.InOut.NetMvc.Controllers;

namespace P.InOut.NetMvc.Components.UpdateComponent.Views
{
    public partial class TeamUpdates : ViewPage<TeamUpdateData>
    {
    }
}
