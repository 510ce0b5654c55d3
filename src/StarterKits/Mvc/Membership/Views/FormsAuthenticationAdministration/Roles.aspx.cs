/*
 * View page whose model is a list of strings, with no code.
 */
using System;
using System.Collections.Generic;
using System.Web.Mvc;

namespace StarterKits.Mvc.Membership.Views.FormsAuthenticationAdministration
{
    public class Roles : ViewPage<List<String>>
    {
    }
}
