/*
 * Answers any request for this page with a redirect to the Home route.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace P.InOut.NetMvc
{
    public partial class _Default : Page
    {
        public void Page_Load(object sender, EventArgs e)
        {
            //Use routing as specified
            Response.Redirect("~/Home");
        }
    }
}
