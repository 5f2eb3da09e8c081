/*
 * Serves the document screen. GET Index loads product, product-combo JSON and person lists for a
 * blank form, and POST Index reloads a saved header with its detail lines. The string-returning
 * actions answer client calls. Saving takes two steps: GuardarCab stores the client and the header
 * and returns the header id, which GuardarDetalle then needs for each line. Most actions check the
 * session and menu permission first.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.Mvc;
using Caltanix.Models;

namespace Caltanix.Controllers
{
    public class DocController : Controller
    {
        // GET: /Doc/

        public ActionResult Index()
        {
            // A missing session user sends the browser to the login page before the permission
            // check runs.
            if (Session["usuario"] == null)
                return RedirectToAction("Sesion", "Login");
            // Without permission the action returns null, which MVC renders as an empty response.
            if (!TienePermiso())
                return null;

            clsDocumento_cab cls = new clsDocumento_cab();
            // Products whose estado is "I" are left out of the list.
            cls.lstProd = clsAccesoDB.ConsultaProducto().Where(q => q.estado != "I").ToList();
            cls.JScombo = clsConfiguracion.JsonString(clsAccesoDB.ConsultaProductoCombo(), true);
            cls.lstPersona = clsAccesoDB.ConsultaPersona(0, "");

            return View(cls);
        }

        public decimal Precio(int id)
        {
            // First throws when no product has this id, so an unknown id ends the request with an
            // exception.
            return (clsAccesoDB.ConsultaProducto()).Where(q => q.id_producto == id).First().precio;
        }
        public ActionResult Editar(string s)
        {
            clsDocumento_det cls = new clsDocumento_det();
            return View(cls);
        }
        //Sesion iniciada y menu de documentos
        private bool TienePermiso()
        {
            // Needs both a session user and a menu entry whose direccion is exactly "/doc/index";
            // Find yields null when no entry matches.
            return Session["usuario"] != null && ((List<clsMenu>)Session["menu"]).Find(q => q.direccion == "/doc/index") != null;
        }
        public string GuardarCab(int idcabecera, string coddocumento, DateTime fecha, string descripcion,
            string idcliente, string nombre, string email, string telefono, string direccion, decimal subtotal, decimal descuento, decimal iva, decimal total)
        {
            if (!TienePermiso())
                return "Sesion no valida";
            string error = "";
            clsDocumento_cab doc = new clsDocumento_cab();
            clsPersona per = new clsPersona();
            per.identificacion = idcliente;
            per.nombre = nombre;
            per.email = email;
            per.telefono = telefono;
            per.direccion = direccion;
            // The client is saved first so that per.id_persona, filled through ref, can link the
            // header; on failure the error text is returned and no header is written.
            if (!clsAccesoDB.IngresoCliente(ref per, ref error))
                return error;

            doc.clsPersona.id_persona = per.id_persona;
            doc.id_doc_cab = idcabecera;
            doc.tipo_doc = "COT";
            doc.cod_documento = coddocumento;
            doc.descripcion = descripcion;
            // The date is stored as text in the current culture's short date format.
            doc.fecha = fecha.ToShortDateString();
            doc.clsPersona.identificacion = idcliente;
            doc.clsPersona.nombres_completos = nombre;
            doc.sub_total = subtotal;
            doc.descuento = descuento;
            doc.iva = iva;
            doc.total = total;
            // IngresoCab reports problems through doc.error; on success the reply is
            // doc.id_doc_cab as it stands after this call.
            clsAccesoDB.IngresoCab(ref doc, ref error);
            //Si hay error
            if (doc.error != String.Empty)
            {
                return doc.error;
            }
            else
                return doc.id_doc_cab.ToString();
        }
        public string GuardarDetalle(int idCab, int idDet, int prod, decimal precio)
        {
            if (!TienePermiso())
                return "Sesion no valida";
            // Returns "ok" unless IngresoDet writes another message into err.
            string err = "ok";
            clsAccesoDB.IngresoDet(new clsDocumento_det() { id_doc_cab = idCab, id_doc_det = idDet, id_producto = prod, precio = precio }, ref err);
            return err;
        }

        [HttpPost]
        public ActionResult Index(clsDocumento_cab cls)
        {
            if (Session["usuario"] == null)
                return RedirectToAction("Sesion", "Login");
            //ConsultaCabecera y ConsultaDetalle
            int id = cls.id_doc_cab;
            string cod = cls.cod_documento;
            // Only the id and code from the posted form are kept; everything else is reloaded.
            cls = new clsDocumento_cab();
            cls.id_doc_cab = id;
            cls.cod_documento = cod;
            clsPersona per = new clsPersona();
            List<clsPersona> lstPersona = new List<clsPersona>();
            try
            {
                // A nonzero id wins; the code is used only when the id is 0 and the code is not
                // empty, e.g. id 0 with code "A1" searches by code.
                if (cls.id_doc_cab != 0)
                    cls = clsAccesoDB.ConsultaCabecera(cls.id_doc_cab, "").First();
                else if (cls.cod_documento != "")
                    cls = clsAccesoDB.ConsultaCabecera(0, cls.cod_documento).First();

                lstPersona = clsAccesoDB.ConsultaPersona(0, "");
                // First throws if the header's person is not in the list, which lands in the catch
                // below.
                per = lstPersona.Where(q => q.id_persona == cls.clsPersona.id_persona).First();
                cls.lstProd = clsAccesoDB.ConsultaProducto().Where(q => q.estado != "I").ToList();
                cls.JScombo = clsConfiguracion.JsonString(clsAccesoDB.ConsultaProductoCombo(), true);
                cls.lstPersona = lstPersona;
                cls.clsPersona = per;
                cls.JSlstDet = clsConfiguracion.JsonString(clsAccesoDB.ConsultaDetalle(cls.id_doc_cab), false);
            }
            catch (Exception)
            {
                // Any failure, including First finding no header, shows this message and refills
                // the lists so the view still renders.
                cls.error = "Seprodujo un Error o No existe el Documento con Id: " + cls.id_doc_cab;
                lstPersona = clsAccesoDB.ConsultaPersona(0, "");
                cls.lstPersona = lstPersona;
                cls.lstProd = clsAccesoDB.ConsultaProducto().Where(q => q.estado != "I").ToList();
                cls.JScombo = clsConfiguracion.JsonString(clsAccesoDB.ConsultaProductoCombo(), true);
            }
            return View(cls);
        }
        public ActionResult Eliminar(System.Array s)
        {
            clsDocumento_det cls = new clsDocumento_det();
            return View(cls);
        }

        public string ConsultaCliente(string identificacion)
        {
            if (!TienePermiso())
                return "Sesion no valida";
            // Looks up persons by identificacion and returns them as JSON.
            return clsConfiguracion.JsonString(clsAccesoDB.ConsultaPersona(0, identificacion), true);
        }
    }
}
