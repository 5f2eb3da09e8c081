/*
 * Adds the Web API route, so api/{controller}/{id} reaches API controllers, with the id optional.
 */
using System.Web.Http;

namespace Caltanix
{
    public static class WebApiConfig
    {
        public static void Register(HttpConfiguration config)
        {
            // Rutas de API web
            config.Routes.MapHttpRoute(
                name: "DefaultApi",
                routeTemplate: "api/{controller}/{id}",
                defaults: new { id = RouteParameter.Optional }
            );
        }
    }
}
