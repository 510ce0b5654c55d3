/*
 * Code-behind for a master page, declaring its head element and three content placeholders as
 * protected fields.
 */
using System.Web.Mvc;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;

namespace P.InOut.NetMvc.Views.Shared
{
    public class OneCol : ViewMasterPage
    {
        protected HtmlHead head;
        protected ContentPlaceHolder Scripts;
        protected ContentPlaceHolder Header;
        protected ContentPlaceHolder Col1;
    }
}
