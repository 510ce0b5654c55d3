/*
 * Code-behind for the shared master page. It exposes the head and the content placeholders that
 * pages fill: scripts, header and two columns.
 */
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace P.InOut.NetMvc.Views.Shared
{
    public partial class InOut : System.Web.Mvc.ViewMasterPage
    {
        protected System.Web.UI.HtmlControls.HtmlHead Head;
        protected ContentPlaceHolder Scripts;
        protected ContentPlaceHolder Header;
        protected ContentPlaceHolder Col1;
        protected ContentPlaceHolder Col2;
    }

}
