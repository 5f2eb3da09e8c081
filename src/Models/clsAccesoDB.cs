/*
 * Static data-access layer that maps rows from the Entity Framework context DBEntity (users,
 * people, products, events, menus, user types and document headers and lines) to and from the cls
 * model classes. Each method opens its own context, so no state is shared between calls. Writes
 * return a Boolean and put the exception text into the ref msg. Reads return a list, or null when
 * anything throws. New keys are computed as the current maximum plus one, and a row whose estado
 * is "I" counts as inactive. A person is inserted before the user that references it, and a
 * document header is inserted before its lines.
 */
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Text;
using System.Data.SqlClient;
using System.Web;

namespace Caltanix.Models
{
    public class clsAccesoDB
    {
        /// <summary>
        /// Authenticates by comparing the UTF-8 bytes of contrasenaString with the stored password
        /// bytes, skipping users whose estado is "I". On a match it fills the ref user from the
        /// usuario row and its persona row and returns true. It returns false when nothing matches
        /// or when the outer query throws.
        /// </summary>
        public static Boolean Login(ref clsUsuario user)
        {
            try
            {
                var usua = user.nombre_usuario;
                var contra = Encoding.UTF8.GetBytes(user.contrasenaString);

                var contexto = new DBEntity();

                var consulta = from q in contexto.usuario
                               where (q.nombre_usuario == usua && q.contrasena == contra && q.estado != "I")
                               select q;
                // Count() runs a separate query before First() runs again, so a user must match
                // both times to be read.
                if (consulta.Count() == 0)
                {
                    return false;
                }
                var sel = consulta.First();
                // If no persona row exists, consulta1 is null and the NullReferenceException is
                // swallowed here. Login still succeeds, with the person fields left as the caller
                // supplied them.
                try
                {
                    var consulta1 = (from q in contexto.persona
                                     where q.id_persona == sel.persona
                                     select q).FirstOrDefault();
                    user.clsPersona.apellido = consulta1.apellido;
                    user.clsPersona.direccion = consulta1.direccion;
                    user.clsPersona.email = consulta1.email;
                    user.clsPersona.id_persona = consulta1.id_persona;
                    user.clsPersona.identificacion = consulta1.identificacion;
                    user.clsPersona.imagen = consulta1.imagen;
                    user.clsPersona.nombre = consulta1.nombre;
                    user.clsPersona.nombres_completos = consulta1.nombre + " " + consulta1.apellido;
                    user.clsPersona.telefono = consulta1.telefono;
                }
                catch (Exception ex) { }
                
                user.estado = sel.estado;
                user.persona = Convert.ToInt32(sel.persona);
                user.id_usuario = sel.id_usuario;
                user.tipo_usuario = Convert.ToInt32(sel.tipo_usuario);
                user.contrasena = sel.contrasena;
                // The plain-text input is blanked once the match is done, so the returned object
                // carries only the stored bytes in contrasena.
                user.contrasenaString = "";

                return true;
                
            }
            catch(Exception ex)
            { 
                return false;
            }
        }

        /// <summary>
        /// Looks up the user account by the email of its person through a persona/usuario join. It
        /// uses the first match if several accounts share the email, fills the ref user and returns
        /// true, or returns false when no person with that email has an account.
        /// </summary>
        public static Boolean RecuperarLogin(ref clsUsuario user)
        {
            try
            {
                var mail = user.clsPersona.email;

                var contexto = new DBEntity();

                var consulta = from q in contexto.persona
                               join w in contexto.usuario on q.id_persona equals w.persona
                               where (q.email == mail)
                               select w;
                if (consulta.Count() == 0)
                {
                    return false;
                }
                var sel1 = consulta.First();
                try
                {
                    // persona1 is the navigation property from the usuario row to its persona. If
                    // it is null, the person fields are skipped by the empty catch, but the user
                    // fields below are still filled.
                    var sel = sel1.persona1;

                    user.clsPersona.apellido = sel.apellido;
                    user.clsPersona.direccion = sel.direccion;
                    user.clsPersona.email = sel.email;
                    user.clsPersona.id_persona = sel.id_persona;
                    user.clsPersona.identificacion = sel.identificacion;
                    user.clsPersona.imagen = sel.imagen;
                    user.clsPersona.nombre = sel.nombre;
                    user.clsPersona.nombres_completos = sel.nombre + " " + sel.apellido;
                    user.clsPersona.telefono = sel.telefono;
                }
                catch (Exception ex) { }
                
                user.estado = sel1.estado;
                user.persona = Convert.ToInt32(sel1.persona);
                user.id_usuario = sel1.id_usuario;
                user.nombre_usuario = sel1.nombre_usuario;
                user.tipo_usuario = Convert.ToInt32(sel1.tipo_usuario);
                // The stored password bytes are decoded back into contrasenaString with the same
                // UTF-8 encoding that Login and SolicitudRegistro use to encode them.
                user.contrasenaString = Encoding.UTF8.GetString(sel1.contrasena);
                return true;
            }
            catch (Exception ex)
            {
                return false;
            }
        }

        /// <summary>
        /// Self-registration: inserts the person through IngresoPersona, then a usuario row with
        /// tipo_usuario 3 and estado "A" that points at that person. The password comes from
        /// contrasenaString2, not contrasenaString.
        /// </summary>
        public static Boolean SolicitudRegistro(clsUsuario user, ref string msg)
        {
            try
            {
                // The id stays 1 when the Max() query throws, for example on an empty usuario
                // table. With ids 1..7 stored it becomes 8.
                var id = 1;
                try
                {
                    var con = new DBEntity(); 
                    id = con.usuario.Select(q => q.id_usuario).Max() + 1;
                }
                catch(Exception ex) { }
                
                var val = user.clsPersona;
                // The person must exist first, because the new usuario row stores
                // user.clsPersona.id_persona in persona. If the person insert fails, msg already
                // holds its error and no user row is written.
                if (IngresoPersona(ref val, ref msg))
                {
                    using (var con = new DBEntity())
                    {

                        var ins = new usuario
                        {
                            id_usuario = id,
                            nombre_usuario = user.nombre_usuario,
                            tipo_usuario = 3,
                            estado = "A",
                            persona = user.clsPersona.id_persona,
                            contrasena = Encoding.UTF8.GetBytes(user.contrasenaString2)
                        };

                        con.usuario.Add(ins);
                        con.SaveChanges();
                    }
                }
                else
                {
                    return false;
                }
                return true;
                
            }
            catch (Exception ex)
            {
                msg = ex.Message;
                return false;
            }
        }

        /// <summary>
        /// Inserts a persona row and writes the new id back into cls.id_persona so the caller can
        /// link to it. SolicitudRegistro and IngresoCliente both depend on that id.
        /// </summary>
        public static Boolean IngresoPersona(ref clsPersona cls, ref string msg)
        {
            try
            {
                try
                {
                    var con = new DBEntity();
                    // Max() + 1: with ids 3, 9 and 10 stored, the new id is 11.
                    cls.id_persona = con.persona.Select(q => q.id_persona).Max() + 1;
                }
                catch(Exception ex) {
                    // When Max() throws, for example on an empty table, the id falls back to 0,
                    // not the 1 used by the other insert methods.
                    cls.id_persona = 0;
                }
                using (var con = new DBEntity())
                {
                    var ins = new persona
                    {
                        id_persona = cls.id_persona,
                        identificacion = cls.identificacion,
                        nombre = cls.nombre,
                        apellido = cls.apellido,
                        email = cls.email,
                        telefono = cls.telefono,
                        direccion = cls.direccion                       
                    };

                    con.persona.Add(ins);
                    con.SaveChanges();
                }
                return true;
            }
            catch (Exception ex)
            {
                msg = ex.Message;
                return false;
            }

        }

        /// <summary>
        /// Overwrites the stored person with the given values, found by id_persona. A missing row
        /// makes obj null, and the resulting exception is reported through msg with false.
        /// </summary>
        public static Boolean ModificaPersona(clsPersona cls, ref string msg)
        {
            try
            {

                var contexto = new DBEntity();

                var obj = (from q in contexto.persona
                           where q.id_persona == cls.id_persona
                           select q).FirstOrDefault();

                // The image is replaced only when a new one is supplied, so an edit without an
                // image keeps the stored one.
                if (cls.imagen != null)
                    obj.imagen = cls.imagen;
                obj.nombre = cls.nombre;
                obj.apellido = cls.apellido;
                obj.identificacion = cls.identificacion;
                obj.email = cls.email;
                obj.direccion = cls.direccion;
                obj.telefono = cls.telefono;

                contexto.SaveChanges();

                return true;
            }
            catch (Exception ex)
            {
                msg = ex.Message;
                return false;
            }

        }

        /// <summary>
        /// Changes only the password of the user found by id_usuario, storing the UTF-8 bytes of
        /// contrasenaString. No other column is touched.
        /// </summary>
        public static Boolean ModificaUsuario(clsUsuario cls, ref string msg)
        {
            try
            {

                var contexto = new DBEntity();

                var obj = (from q in contexto.usuario
                           where q.id_usuario == cls.id_usuario
                           select q).FirstOrDefault();

                obj.contrasena = Encoding.UTF8.GetBytes(cls.contrasenaString);

                contexto.SaveChanges();

                return true;
            }
            catch (Exception ex)
            {
                msg = ex.Message;
                return false;
            }

        }

        /// <summary>
        /// Builds value/text pairs from product id and name, and only for products whose estado is
        /// not "I". An empty table gives an empty list, and null means the query failed.
        /// </summary>
        public static List<JScombo> ConsultaProductoCombo()
        {
            try
            {
                var lista = new List<JScombo>();
                var contexto = new DBEntity();
                var con = from q in contexto.producto
                          where q.estado != "I"
                          select q;
                foreach (var c in con)
                {
                    var ins = new JScombo
                    {
                        value = c.id_producto,
                        text = c.nombre
                    };
                    lista.Add(ins);
                }
                return lista;
            }
            catch (Exception ex)
            {

                return null;
            }
        }

        /// <summary>
        /// Unlike ConsultaProductoCombo, this returns every product including inactive ones.
        /// Convert turns null cantidad or precio into 0.
        /// </summary>
        public static List<clsProducto> ConsultaProducto()
        {
            try
            {
                var lista = new List<clsProducto>();
                var contexto = new DBEntity();
                var con = from q in contexto.producto
                          select q;
                foreach (var c in con)
                {
                    var ins = new clsProducto
                    {
                        cantidad = Convert.ToInt32(c.cantidad),
                        estado = c.estado,
                        id_producto = c.id_producto,
                        nombre = c.nombre,
                        precio = Convert.ToDecimal(c.precio),
                        tipo_producto = c.tipo_producto
                    };
                    lista.Add(ins);
                }
                return lista;
            }
            catch (Exception ex)
            {

                return null;
            }
        }

        /// <summary>
        /// Toggles a product between active and inactive instead of deleting it. Estado "I" becomes
        /// "A", and any other value, "A" included, becomes "I". A missing id throws on obj and
        /// returns false with msg.
        /// </summary>
        public static Boolean EliminaActivaProducto(int id, ref string msg)
        {
            try
            {

                var contexto = new DBEntity();

                var obj = (from q in contexto.producto
                           where q.id_producto == id
                           select q).FirstOrDefault();

                obj.estado = obj.estado == "I" ? "A" : "I";

                contexto.SaveChanges();

                return true;
            }
            catch (Exception ex)
            {
                msg = ex.Message;
                return false;
            }

        }

        /// <summary>
        /// Returns at most five events that are not inactive, newest id first, each with the name
        /// of its creator. Because of the inner join, events whose id_usuario has no usuario row
        /// are left out. The user parameter is not read.
        /// </summary>
        public static List<clsEvento> ConsultaEventos(clsUsuario user = null, decimal siguiente = 0)
        {
            try
            {
                var lista = new List<clsEvento>();
                var contexto = new DBEntity();

                var con1 = from q in contexto.evento
                          join w in contexto.usuario on q.id_usuario equals w.id_usuario
                          where (q.estado != "I" && (siguiente == 0 || q.id_evento < siguiente))
                          orderby q.id_evento descending
                          select new { q, w.nombre_usuario };
                foreach (var c in con1.Take(5).ToList())
                {
                    var ins = new clsEvento
                    {
                        nombre_usuario = c.nombre_usuario,
                        descripcion = c.q.descripcion,
                        estado = c.q.estado,
                        fecha_creacion = c.q.fecha_creacion,
                        fecha_desde = c.q.fecha_desde,
                        fecha_fin = c.q.fecha_fin,
                        id_evento = c.q.id_evento,
                        id_usuario = Convert.ToInt32(c.q.id_usuario),
                        tipo_evento = c.q.tipo_evento
                    };
                    lista.Add(ins);
                }

                return lista;
            }
            catch (Exception ex)
            {

                return null;
            }
        }

        /// <summary>
        /// Inserts an event with estado forced to "A" and writes the new id back into cls.id_evento
        /// through the ref parameter. The id falls back to 1 when the Max() query throws.
        /// </summary>
        public static Boolean IngresoEventos(ref clsEvento cls, ref string msg)
        {
            try
            {
                try
                {
                    var con = new DBEntity();
                    cls.id_evento = con.evento.Select(q => q.id_evento).Max() + 1;
                }
                catch (Exception ex)
                {
                    cls.id_evento = 1;
                }
                using (var con = new DBEntity())
                {
                    var ins = new evento
                    {
                        descripcion = cls.descripcion,
                        estado = "A",
                        fecha_creacion = cls.fecha_creacion,
                        fecha_desde = cls.fecha_desde,
                        fecha_fin = cls.fecha_fin,
                        id_evento = cls.id_evento,
                        id_usuario = cls.id_usuario,
                        tipo_evento = cls.tipo_evento
                    };

                    con.evento.Add(ins);
                    con.SaveChanges();
                }
                return true;
            }
            catch (Exception ex)
            {
                msg = ex.Message;
                return false;
            }

        }

        public static clsPersona ConsultaPersona(string identificacion)
        {
            try
            {
                var per = new clsPersona();
                return per;
            }
            catch (Exception ex)
            {

                return null;
            }
        }

        /// <summary>
        /// Builds the menu list for one user type. Every menu that is not inactive is listed, and
        /// menus with a menu_x_tipo_usuario row for that type also carry its tipo_usuario and
        /// visible values. A tipo_usuario of 0 returns null without querying.
        /// </summary>
        public static List<clsMenu> ConsultaMenu(int tipo_usuario = 0)
        {
            try
            {
                if (tipo_usuario == 0) return null;
                var lista = new List<clsMenu>();
                var contexto = new DBEntity();
                var con = from q in contexto.menu
                          where q.estado != "I"
                          select q;
                // con1 is an IQueryable, so the inner foreach runs this query again for every menu
                // row.
                var con1 = from q in contexto.menu_x_tipo_usuario
                           where q.tipo_usuario == tipo_usuario
                          select q;
                // ok records whether the current menu got a type-specific row. Without one, the
                // menu is still added once below with tipo_usuario and visible left unset. ok is
                // reset for the next menu.
                var ok = true;
                foreach(var lp in con)
                {
                    var ins = new clsMenu
                    {
                        nombre = lp.nombre,
                        direccion = lp.direccion,
                        id_menu = lp.id_menu,
                        id_sub_menu = lp.id_sub_menu,
                        estado = lp.estado
                    };
                    foreach (var c in con1)
                    {
                        if (lp.id_menu == c.id_menu)
                        {
                            ins.tipo_usuario = c.tipo_usuario;
                            ins.visible = c.visible;
                            lista.Add(ins);
                            ok = false;
                        }                                               
                    }
                    if(ok)
                        lista.Add(ins);
                    ok = true;
                }
                return lista;
            }
            catch (Exception ex)
            {

                return null;
            }
        }

        /// <summary>
        /// Saves the visibility of one menu for one user type as an update-or-insert keyed by
        /// id_menu and tipo_usuario.
        /// </summary>
        public static Boolean IngresoMenuxTipoUsuario(clsMenuxTipoUsuario cls, ref string msg)
        {
            try
            {
                try
                {
                    var con = new DBEntity();
                    var obj = (from q in con.menu_x_tipo_usuario
                               where (q.id_menu == cls.id_menu && q.tipo_usuario == cls.tipo_usuario)
                               select q).FirstOrDefault();
                    // When no row exists, obj is null, and the NullReferenceException is swallowed
                    // by the empty catch. Control then falls through to the insert below. Any
                    // other failure in this block also leads to an insert attempt.
                    obj.visible = cls.visible;
                    con.SaveChanges();
                    return true;
                }
                catch (Exception ex) { }

                using (var con = new DBEntity())
                {
                    
                    var ins = new menu_x_tipo_usuario
                    {
                        id_menu = cls.id_menu,
                        tipo_usuario = cls.tipo_usuario,
                        visible = cls.visible
                    };

                    con.menu_x_tipo_usuario.Add(ins);
                    con.SaveChanges();
                }
                return true;
            }
            catch (Exception ex)
            {
                msg = ex.Message;
                return false;
            }

        }
        /// <summary>
        /// Lists every user type as id and description, with no estado filter.
        /// </summary>
        public static List<clsTipo_usuario> ConsultaTipoUsuario()
        {
            try
            {
                var lista = new List<clsTipo_usuario>();
                var contexto = new DBEntity();
                var con = from q in contexto.tipo_usuario
                          select q;
                foreach (var c in con)
                {
                    var ins = new clsTipo_usuario
                    {
                        id_tipo_usuario = c.id_tipo_usuario,
                        descripcion = c.descripcion
                    };
                    lista.Add(ins);
                }
                return lista;
            }
            catch (Exception ex)
            {

                return null;
            }
        }

        /// <summary>
        /// An id_producto of 0 creates a new product with estado "A" and a key of Max() + 1, or 1
        /// when Max() throws. Any other id updates that product's quantity, name, price and type,
        /// leaving estado unchanged.
        /// </summary>
        public static Boolean ModificaCreaProducto(clsProducto cls, ref string msg)
        {
            try
            {

                var contexto = new DBEntity();
                if (cls.id_producto == 0)
                {

                    try
                    {
                        var con = new DBEntity();
                        cls.id_producto = con.producto.Select(q => q.id_producto).Max() + 1;
                    }
                    catch (Exception ex)
                    {
                        cls.id_producto = 1;
                    }
                    contexto = new DBEntity();

                    var ins = new producto
                    {
                        id_producto = cls.id_producto,
                        nombre = cls.nombre,
                        cantidad = cls.cantidad,
                        precio = cls.precio,
                        tipo_producto = cls.tipo_producto,
                        estado = "A"
                    };

                    contexto.producto.Add(ins);
                    contexto.SaveChanges();
                }
                else
                {
                    contexto = new DBEntity();

                    var obj = (from q in contexto.producto
                               where q.id_producto == cls.id_producto
                               select q).FirstOrDefault();

                    obj.cantidad = cls.cantidad;
                    // The update path trims nombre and tipo_producto, so a null value throws here
                    // and is reported through msg. The insert path stores the values as given.
                    obj.nombre = cls.nombre.Trim();
                    obj.precio = cls.precio;
                    obj.tipo_producto = cls.tipo_producto.Trim();
                    contexto.SaveChanges();
                }
                

                return true;
            }
            catch (Exception ex)
            {
                msg = ex.Message;
                return false;
            }

        }
    
        /// <summary>
        /// Returns the people matching the filters. With both id 0 and an empty identification it
        /// returns every person.
        /// </summary>
        public static List<clsPersona> ConsultaPersona(int id = 0, string identifiacion = "")
        {
            try
            {
                var lista = new List<clsPersona>();
                var contexto = new DBEntity();
                IQueryable<persona> con = null;

                if(id == 0 && identifiacion == "")
                {
                    con = from q in contexto.persona
                          select q;
                }

                if (id != 0)
                    con = from q in contexto.persona
                              where q.id_persona == id
                              select q;
                // This assignment comes last, so when both id and identification are given, only
                // the identification filter applies.
                if(identifiacion != "")
                    con = from q in contexto.persona
                          where q.identificacion == identifiacion
                          select q;

                foreach (var c in con)
                {
                    var ins = new clsPersona
                    {
                        apellido = c.apellido,
                        direccion = c.direccion,
                        email = c.email,
                        id_persona = c.id_persona,
                        identificacion = c.identificacion,
                        nombre = c.nombre,
                        imagen = c.imagen,
                        nombres_completos = c.nombre + " " + c.apellido,
                        telefono = c.telefono
                    };
                    lista.Add(ins);
                }
                return lista;
            }
            catch (Exception ex)
            {

                return null;
            }
        }

        /// <summary>
        /// Inserts a document header and writes its new id_doc_cab back through the ref, which the
        /// caller needs for the lines passed to IngresoDet. Errors are reported in both msg and
        /// cls.error.
        /// </summary>
        public static Boolean IngresoCab(ref clsDocumento_cab cls, ref string msg)
        {
            try
            {
                try
                {
                    var con = new DBEntity();
                    cls.id_doc_cab = con.documento_cab.Select(q => q.id_doc_cab).Max() + 1;
                }
                catch (Exception ex)
                {
                    cls.id_doc_cab = 1;
                }
                // This check runs before the insert. An existing cod_documento stops the method
                // with a message in cls.error only, leaving msg unchanged. If the check itself
                // throws, the insert goes ahead anyway.
                try
                {
                    var id = cls.cod_documento;
                    var con = new DBEntity();
                    var q1 = from q in con.documento_cab
                             where q.cod_documento == id
                             select q.id_doc_cab;
                    var count = q1.Count();
                    if (count > 0)
                    {
                        cls.error = "Codigo del Documento ya existe";
                        return false;
                    }
                }
                catch(Exception ex) { }

                using (var con = new DBEntity())
                {

                    var ins = new documento_cab
                    {
                        id_doc_cab = cls.id_doc_cab,
                        cod_documento = cls.cod_documento == "" ? "COT" + cls.id_doc_cab : cls.cod_documento,
                        tipo_doc = cls.tipo_doc,
                        fecha = Convert.ToDateTime(cls.fecha),
                        cliente = cls.clsPersona.id_persona,
                        sub_total = cls.sub_total,
                        descuento = cls.descuento,
                        iva = cls.iva,
                        descripcion = cls.descripcion,
                        total = cls.total,
                        fecha_creacion = DateTime.Now,
                        usuario_crea = cls.usuario_crea,
                        estado = "A"
                    };

                    con.documento_cab.Add(ins);
                    con.SaveChanges();
                }
                return true;
            }
            catch (Exception ex)
            {
                msg = ex.Message;
                cls.error = ex.Message;
                return false;
            }

        }

        /// <summary>
        /// Updates the header found by id_doc_cab and stamps fecha_modificacion with the server's
        /// current time. cod_documento, descripcion, estado and the creation fields are not
        /// changed. First() throws when the id is missing, which returns false with msg.
        /// </summary>
        public static Boolean EditaCab(ref clsDocumento_cab cls, ref string msg)
        {
            try
            {
                
                var id = cls.id_doc_cab;
                var contexto = new DBEntity();

                var obj = (from q in contexto.documento_cab
                          where q.id_doc_cab == id
                          select q).First();

                obj.tipo_doc = cls.tipo_doc;
                obj.fecha = Convert.ToDateTime(cls.fecha);
                obj.cliente = cls.clsPersona.id_persona;
                obj.sub_total = cls.sub_total;
                obj.descuento = cls.descuento;
                obj.iva = cls.iva;
                obj.total = cls.total;
                obj.fecha_modificacion = DateTime.Now;
                obj.usuario_modifica = cls.usuario_modifica;

                contexto.SaveChanges();

                return true;
            }
            catch (Exception ex)
            {
                msg = ex.Message;
                return false;
            }

        }

        /// <summary>
        /// Creates or updates a client keyed by identificacion. An existing person gets only email,
        /// phone and address updated, and its id is written back into cls. Otherwise a new person
        /// is inserted through IngresoPersona, which also sets cls.id_persona.
        /// </summary>
        public static Boolean IngresoCliente(ref clsPersona cls, ref string msg)
        {
            try
            {
                try
                {
                    var contexto = new DBEntity();
                    var id = cls.identificacion;
                    var obj = (from q in contexto.persona
                               where q.identificacion == id
                               select q).FirstOrDefault();
                    if (obj != null)
                    {
                        cls.id_persona = obj.id_persona;
                        obj.email = cls.email;
                        obj.telefono = cls.telefono;
                        obj.direccion = cls.direccion;
                        contexto.SaveChanges();
                        return true;
                    }
                }
                catch(Exception ex) { }

                return IngresoPersona(ref cls, ref msg);
            }
            catch (Exception ex)
            {
                msg = ex.Message;
                return false;
            }

        }

        /// <summary>
        /// Inserts one document line. Both id_doc_cab and id_doc_det come from the caller and are
        /// not generated here, so the header must already have been inserted by IngresoCab.
        /// </summary>
        public static Boolean IngresoDet(clsDocumento_det cls, ref string msg)
        {
            try
            {

                using (var con = new DBEntity())
                {

                    var ins = new documento_det
                    {
                        id_doc_cab = cls.id_doc_cab,
                        id_doc_det = cls.id_doc_det,
                        id_producto = cls.id_producto,
                        precio = cls.precio
                    };

                    con.documento_det.Add(ins);
                    con.SaveChanges();
                }
                return true;
            }
            catch (Exception ex)
            {
                msg = ex.Message;
                return false;
            }

        }

        /// <summary>
        /// Looks up headers by id or by code. With neither filter it returns an empty list, and
        /// when both are given the code lookup replaces the id result.
        /// </summary>
        public static List<clsDocumento_cab> ConsultaCabecera(int id = 0, string cod = "")
        {
            try
            {
                var lista = new List<clsDocumento_cab>();
                var contexto = new DBEntity();
                List<documento_cab> con = new List<documento_cab>();

                if (id > 0)
                    con = (from q in contexto.documento_cab
                          where q.id_doc_cab == id
                          select q).ToList();
                if (cod != "")
                    con = (from q in contexto.documento_cab
                           where q.cod_documento == cod
                           select q).ToList();

                foreach (var c in con)
                {
                    var ins = new clsDocumento_cab
                    {
                        clsPersona = { id_persona = Convert.ToInt32(c.cliente) },
                        cod_documento = c.cod_documento,
                        descuento = Convert.ToDecimal(c.descuento),
                        estado = c.estado,
                        descripcion = c.descripcion,
                        fecha = Convert.ToDateTime(c.fecha).ToString("MM/dd/yyyy"),
                        fecha_creacion = Convert.ToDateTime(c.fecha_creacion),
                        fecha_modificacion = Convert.ToDateTime(c.fecha_modificacion),
                        id_doc_cab = c.id_doc_cab,
                        iva = Convert.ToDecimal(c.iva),
                        sub_total = Convert.ToDecimal(c.sub_total),
                        tipo_doc = c.tipo_doc,
                        total = Convert.ToDecimal(c.total),
                        usuario_crea = c.usuario_crea,
                        usuario_modifica = c.usuario_modifica
                    };
                    lista.Add(ins);
                }
                return lista;
            }
            catch (Exception ex)
            {

                return null;
            }
        }

        /// <summary>
        /// Returns every line of the given header, or an empty list if it has none.
        /// Convert.ToDecimal turns a null precio into 0.
        /// </summary>
        public static List<clsDocumento_det> ConsultaDetalle(int cabecera)
        {
            try
            {
                var lista = new List<clsDocumento_det>();
                var contexto = new DBEntity();
                List<documento_det> con = (from q in contexto.documento_det
                        where q.id_doc_cab == cabecera
                        select q).ToList();

                foreach (var c in con)
                {
                    var ins = new clsDocumento_det
                    {
                        id_doc_cab = c.id_doc_cab,
                        id_doc_det = c.id_doc_det,
                        id_producto = c.id_producto,
                        precio = Convert.ToDecimal(c.precio)
                       
                    };
                    lista.Add(ins);
                }
                return lista;
            }
            catch (Exception ex)
            {

                return null;
            }
        }


    }
}
