using System.Web;
using System.Web.Http;
using System.Web.Mvc;
using System.Web.Routing;

namespace Caltanix
{
    public class MvcApplication : HttpApplication
    {
        protected void Application_Start()
        {
            GlobalConfiguration.Configure(WebApiConfig.Register);
            GlobalFilters.Filters.Add(new NombreVistaFilter());
            RouteConfig.RegisterRoutes(RouteTable.Routes);
        }
    }

    // En Linux las rutas de archivo distinguen mayusculas: la vista se busca con los nombres reales
    // del controlador y la accion, no con los de la URL (el menu enlaza "/doc/index").
    public class NombreVistaFilter : ActionFilterAttribute
    {
        public override void OnActionExecuting(ActionExecutingContext filterContext)
        {
            filterContext.RouteData.Values["controller"] = filterContext.ActionDescriptor.ControllerDescriptor.ControllerName;
            filterContext.RouteData.Values["action"] = ((ReflectedActionDescriptor)filterContext.ActionDescriptor).MethodInfo.Name;
        }
    }
}
