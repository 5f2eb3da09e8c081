/*
 * Shows the home page with the menu list saved in the session at login, or redirects to the login
 * form when the session holds no user.
 */
using System;
using System.Collections.Generic;
using System.Web.Mvc;
using Caltanix.Models;

namespace Caltanix.Controllers
{
    public class HomeController : Controller
    {
        // GET: /Home/

        public ActionResult Index()
        {
            if (Session["usuario"] == null)
                return RedirectToAction("Sesion", "Login");
            return View((List<clsMenu>)Session["menu"]);
        }
    }
}
