using Caltanix.Models;
using System;
using System.Linq;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Caltanix.Tests
{
    // Pruebas de la capa de datos contra la base PostgreSQL que prepara run.sh.
    public class AccesoDBTests
    {
        /// <summary>
        /// Ten hex characters from a new Guid, used wherever a value must be unique: user names,
        /// identifications, codes and product names.
        /// </summary>
        internal static string Nuevo()
        {
            return Guid.NewGuid().ToString("N").Substring(0, 10);
        }

        /// <summary>
        /// Registers a new user and person through SolicitudRegistro, which takes the password in
        /// contrasenaString2. It returns a separate object holding only the name and the password
        /// in contrasenaString, the field Login reads.
        /// </summary>
        static clsUsuario Registrar(string clave)
        {
            var nombre = Nuevo();
            var user = new clsUsuario { nombre_usuario = nombre, contrasenaString2 = clave };
            user.clsPersona.identificacion = nombre;
            user.clsPersona.nombre = "Ana";
            user.clsPersona.apellido = "Paz";
            user.clsPersona.email = nombre + "@correo.ec";
            string msg = "";
            Assert.True(clsAccesoDB.SolicitudRegistro(user, ref msg), msg);
            return new clsUsuario { nombre_usuario = nombre, contrasenaString = clave };
        }

        [Fact]
        public void IngresoConUsuarioYMenu()
        {
            var user = new clsUsuario { nombre_usuario = "admin", contrasenaString = "admin" };
            Assert.True(clsAccesoDB.Login(ref user));
            // Login fills in the user type and the person's full name on the object passed by ref.
            Assert.Equal("Admin Caltanix", user.clsPersona.nombres_completos);
            Assert.Equal(1, user.tipo_usuario);

            var malo = new clsUsuario { nombre_usuario = "admin", contrasenaString = "otra" };
            Assert.False(clsAccesoDB.Login(ref malo));

            Assert.Contains(clsAccesoDB.ConsultaMenu(user.tipo_usuario), q => q.direccion == "/doc/index");
            // For a user type with no menus, ConsultaMenu returns null, not an empty list.
            Assert.Null(clsAccesoDB.ConsultaMenu(0));
        }

        [Fact]
        public void RegistroYLuegoIngreso()
        {
            var user = Registrar("clave1");
            Assert.True(clsAccesoDB.Login(ref user));
            // A self-registered user gets user type 3.
            Assert.Equal(3, user.tipo_usuario);
            Assert.Equal("Ana Paz", user.clsPersona.nombres_completos);
        }

        [Fact]
        public void RecuperaClavePorCorreo()
        {
            var user = new clsUsuario();
            user.clsPersona.email = "admin@caltanix.local";
            // RecuperarLogin looks the user up by clsPersona.email and fills in the name, the
            // password as text and the full name.
            Assert.True(clsAccesoDB.RecuperarLogin(ref user));
            Assert.Equal("admin", user.nombre_usuario);
            Assert.Equal("admin", user.contrasenaString);
            Assert.Equal("Admin Caltanix", user.clsPersona.nombres_completos);

            var nadie = new clsUsuario();
            nadie.clsPersona.email = Nuevo();
            // An unknown email returns false.
            Assert.False(clsAccesoDB.RecuperarLogin(ref nadie));
        }

        [Fact]
        public void ModificaPerfilYClave()
        {
            var user = Registrar("vieja");
            var nombre = user.nombre_usuario;
            Assert.True(clsAccesoDB.Login(ref user));
            string msg = "";
            var per = user.clsPersona;
            per.nombre = "Eva";
            per.telefono = "0991";
            Assert.True(clsAccesoDB.ModificaPersona(per, ref msg), msg);
            // Called with an id and an empty identification, it finds the person by id. Later
            // tests pass 0 and an identification instead.
            var leida = clsAccesoDB.ConsultaPersona(per.id_persona, "").Single();
            Assert.Equal("Eva Paz", leida.nombres_completos);
            Assert.Equal("0991", leida.telefono);

            user.contrasenaString = "nueva";
            // ModificaUsuario takes the new password from contrasenaString; after this, only the
            // new password logs in.
            Assert.True(clsAccesoDB.ModificaUsuario(user, ref msg), msg);
            var vieja = new clsUsuario { nombre_usuario = nombre, contrasenaString = "vieja" };
            Assert.False(clsAccesoDB.Login(ref vieja));
            var nueva = new clsUsuario { nombre_usuario = nombre, contrasenaString = "nueva" };
            Assert.True(clsAccesoDB.Login(ref nueva));
        }

        [Fact]
        public void ProductosCreaEditaYDesactiva()
        {
            string msg = "";
            var prod = new clsProducto { nombre = Nuevo(), cantidad = 4, precio = 2.5m, tipo_producto = "B" };
            Assert.True(clsAccesoDB.ModificaCreaProducto(prod, ref msg), msg);
            // With id 0 the product is created and its new id is written back into the object, so
            // the next call on the same object updates it.
            Assert.NotEqual(0, prod.id_producto);

            prod.nombre = prod.nombre + "x ";
            prod.precio = 7.25m;
            Assert.True(clsAccesoDB.ModificaCreaProducto(prod, ref msg), msg);
            var leido = clsAccesoDB.ConsultaProducto().Single(q => q.id_producto == prod.id_producto);
            // The stored name is trimmed: the trailing space added above is gone.
            Assert.Equal(prod.nombre.Trim(), leido.nombre);
            Assert.Equal(7.25m, leido.precio);
            // An edited product stays active, estado A.
            Assert.Equal("A", leido.estado);

            Assert.True(clsAccesoDB.EliminaActivaProducto(prod.id_producto, ref msg), msg);
            Assert.Equal("I", clsAccesoDB.ConsultaProducto().Single(q => q.id_producto == prod.id_producto).estado);
            Assert.DoesNotContain(clsAccesoDB.ConsultaProductoCombo(), q => q.value == prod.id_producto);
            Assert.True(clsAccesoDB.EliminaActivaProducto(prod.id_producto, ref msg), msg);
            Assert.Contains(clsAccesoDB.ConsultaProductoCombo(), q => q.value == prod.id_producto && q.text == leido.nombre);
        }

        [Fact]
        public void EventosDeCincoEnCinco()
        {
            string msg = "";
            // Six events are inserted so that one more than a page exists.
            for (int i = 0; i < 6; i++)
            {
                var ev = new clsEvento { id_usuario = 1, descripcion = "evento " + i, tipo_evento = "N", fecha_creacion = DateTime.Now };
                Assert.True(clsAccesoDB.IngresoEventos(ref ev, ref msg), msg);
            }
            var lista = clsAccesoDB.ConsultaEventos();
            // ConsultaEventos returns five rows, newest id first, so the last insert, evento 5,
            // heads the list.
            Assert.Equal(5, lista.Count);
            Assert.Equal("evento 5", lista[0].descripcion);
            Assert.Equal("admin", lista[0].nombre_usuario);
            Assert.Equal(lista.Select(q => q.id_evento).OrderByDescending(q => q), lista.Select(q => q.id_evento));

            // Passing the last id shown gives the next page just below it. If the fifth row has id
            // 40, the next page starts at 39.
            var siguientes = clsAccesoDB.ConsultaEventos(null, lista[4].id_evento);
            Assert.Equal(lista[4].id_evento - 1, siguientes[0].id_evento);
        }

        [Fact]
        public void MenuPorTipoDeUsuario()
        {
            string msg = "";
            // A random user type from 100 to 99999 that almost surely has no rows, so the first
            // call creates the pair.
            int tipo = new Random().Next(100, 100000);
            Assert.True(clsAccesoDB.IngresoMenuxTipoUsuario(new clsMenuxTipoUsuario { id_menu = 1, tipo_usuario = tipo, visible = true }, ref msg), msg);
            var menu = clsAccesoDB.ConsultaMenu(tipo).Single(q => q.id_menu == 1);
            Assert.Equal(tipo, menu.tipo_usuario);
            Assert.True(menu.visible);

            // Sending the same pair again updates visible instead of failing on the composite key.
            Assert.True(clsAccesoDB.IngresoMenuxTipoUsuario(new clsMenuxTipoUsuario { id_menu = 1, tipo_usuario = tipo, visible = false }, ref msg), msg);
            Assert.False(clsAccesoDB.ConsultaMenu(tipo).Single(q => q.id_menu == 1).visible);

            Assert.Contains(clsAccesoDB.ConsultaTipoUsuario(), q => q.id_tipo_usuario == 3);
        }

        [Fact]
        public void DocumentoConClienteCabeceraYDetalle()
        {
            string msg = "";
            var per = new clsPersona { identificacion = Nuevo(), nombre = "Luis", email = "a@b.ec" };
            // The first call creates the client and writes its id back into per.
            Assert.True(clsAccesoDB.IngresoCliente(ref per, ref msg), msg);
            var otra = new clsPersona { identificacion = per.identificacion, email = "c@d.ec" };
            // With an identification that already exists, IngresoCliente reuses that person's id
            // and updates the fields given, here the email.
            Assert.True(clsAccesoDB.IngresoCliente(ref otra, ref msg), msg);
            Assert.Equal(per.id_persona, otra.id_persona);
            Assert.Equal("c@d.ec", clsAccesoDB.ConsultaPersona(0, per.identificacion).Single().email);
            Assert.Equal(per.identificacion, clsAccesoDB.ConsultaPersona(per.id_persona, "").Single().identificacion);

            // The header takes the client from clsPersona.id_persona and the date as yyyy-MM-dd
            // text.
            var doc = new clsDocumento_cab { cod_documento = Nuevo(), tipo_doc = "COT", fecha = "2026-12-13", descripcion = "prueba", sub_total = 10, total = 10 };
            doc.clsPersona.id_persona = per.id_persona;
            Assert.True(clsAccesoDB.IngresoCab(ref doc, ref msg), msg);
            var repetido = new clsDocumento_cab { cod_documento = doc.cod_documento, fecha = "2026-12-13" };
            // A repeated cod_documento is refused, and the reason is left in the object's error
            // field.
            Assert.False(clsAccesoDB.IngresoCab(ref repetido, ref msg));
            Assert.Equal("Codigo del Documento ya existe", repetido.error);

            doc.iva = 1.2m;
            doc.total = 11.2m;
            Assert.True(clsAccesoDB.EditaCab(ref doc, ref msg), msg);
            // The caller numbers the lines within the header.
            Assert.True(clsAccesoDB.IngresoDet(new clsDocumento_det { id_doc_cab = doc.id_doc_cab, id_doc_det = 1, id_producto = 1, precio = 4 }, ref msg), msg);
            Assert.True(clsAccesoDB.IngresoDet(new clsDocumento_det { id_doc_cab = doc.id_doc_cab, id_doc_det = 2, id_producto = 2, precio = 6 }, ref msg), msg);

            var leido = clsAccesoDB.ConsultaCabecera(doc.id_doc_cab, "").Single();
            Assert.Equal(doc.cod_documento, leido.cod_documento);
            Assert.Equal(11.2m, leido.total);
            Assert.Equal("prueba", leido.descripcion);
            Assert.Equal(per.id_persona, leido.clsPersona.id_persona);
            Assert.Equal(doc.id_doc_cab, clsAccesoDB.ConsultaCabecera(0, doc.cod_documento).Single().id_doc_cab);
            // Lines are sorted by number before comparing prices, since the query order is not
            // relied on.
            Assert.Equal(new decimal[] { 4, 6 }, clsAccesoDB.ConsultaDetalle(doc.id_doc_cab).OrderBy(q => q.id_doc_det).Select(q => q.precio));
        }
    }
}
