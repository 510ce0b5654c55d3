/*
 * Empty code-behind for the administration index view, with untyped model.
 */
using System;
using System.Web.Mvc;

namespace StarterKits.Mvc.Membership.Views.FormsAuthenticationAdministration
{
   public class Index : ViewPage
   {


   }
}
