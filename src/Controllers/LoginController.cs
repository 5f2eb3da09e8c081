/*
 * Serves the login form and handles its post. When the data layer accepts the credentials, the
 * user and that user type's menu go into the session, where the home page reads them. Otherwise
 * the form is shown again with an error.
 */
using System;
using System.Web.Mvc;
using Caltanix.Models;

namespace Caltanix.Controllers
{
    public class LoginController : Controller
    {
        // GET: /Login/Sesion

        public ActionResult Sesion()
        {
            return View(new clsUsuario());
        }

        [HttpPost]
        public ActionResult Sesion(clsUsuario user)
        {
            // Login receives the user by ref, so on success the object stored next already carries
            // fields it filled in, such as tipo_usuario.
            if (clsAccesoDB.Login(ref user))
            {
                Session["usuario"] = user;
                Session["menu"] = clsAccesoDB.ConsultaMenu(user.tipo_usuario);
                return RedirectToAction("Index", "Home");
            }
            ViewBag.error = "Usuario o contraseña incorrectos";
            return View(user);
        }
    }
}
