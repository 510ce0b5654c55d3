/*
 * View page whose model is a single string value, nothing else.
 */
using System;
using System.Web.Mvc;

namespace StarterKits.Mvc.Membership.Views.FormsAuthenticationAdministration
{
    public class ResetPassword : ViewPage<String>
    {
    }
}
