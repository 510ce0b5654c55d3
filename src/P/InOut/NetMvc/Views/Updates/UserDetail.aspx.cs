/*
 * View helpers that run a component controller action and return its rendered HTML as a string.
 * Each helper makes a new controller, gives it this view's context, compiles and invokes the
 * passed expression against it, then returns RenderedHtml.
 */
using System;
using System.Web.Mvc;
using System.Web.UI;

using P.InOut.NetMvc.Controllers;
using System.Linq.Expressions;

namespace P.InOut.NetMvc.Views.Updates
{
    public class UserDetail : ViewPage
    {
        public string RenderUpdateComponent(Expression<Action<UpdateComponentController>> action)
        {
            UpdateComponentController controller = new UpdateComponentController();
            // The context must be set before invoking, because component actions read the request
            // through it.
            controller.Context = ViewContext;

            Action<UpdateComponentController> compiledAction = action.Compile();
            compiledAction.Invoke(controller);

            return controller.RenderedHtml;
        }

        public string RenderProfileComponent(Expression<Action<ProfileComponentController>> action)
        {
            ProfileComponentController controller = new ProfileComponentController();
            controller.Context = ViewContext;

            Action<ProfileComponentController> compiledAction = action.Compile();
            compiledAction.Invoke(controller);

            return controller.RenderedHtml;
        }
    }
}
