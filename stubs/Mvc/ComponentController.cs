// Stand-in for the component controller of the ASP.NET MVC previews, which MVC 3 no longer has:
// a view calls an action on it, and the action renders a component view into RenderedHtml.
using System.Collections.Specialized;
using System.ComponentModel;
using System.IO;

namespace System.Web.Mvc
{
    public abstract class ComponentController : ControllerBase
    {
        /// <summary>The context of the view that hosts the component.</summary>
        public ControllerContext Context { get; set; }

        public string RenderedHtml { get; private set; }

        /// <summary>Renders ~/Components/{name without "Controller"}/Views/{viewName}.aspx.</summary>
        protected void RenderView(string viewName, object viewData)
        {
            string name = GetType().Name;
            name = name.Substring(0, name.Length - "Controller".Length);
            var controllerContext = new ControllerContext(Context.HttpContext, Context.RouteData, this);
            var view = new WebFormView(controllerContext, "~/Components/" + name + "/Views/" + viewName + ".aspx");
            using (var writer = new StringWriter())
            {
                var viewContext = new ViewContext(controllerContext, view, new ViewDataDictionary(viewData), new TempDataDictionary(), writer);
                view.Render(viewContext, writer);
                RenderedHtml = writer.ToString();
            }
        }

        protected override void ExecuteCore()
        {
        }
    }

    public static class UpdateFromExtensions
    {
        /// <summary>Copies each value whose key names a writable property of the object onto it.</summary>
        public static void UpdateFrom(this object target, NameValueCollection values)
        {
            foreach (PropertyDescriptor property in TypeDescriptor.GetProperties(target))
            {
                string value = values[property.Name];
                if (value != null && !property.IsReadOnly)
                {
                    property.SetValue(target, property.Converter.ConvertFromInvariantString(value));
                }
            }
        }
    }
}
