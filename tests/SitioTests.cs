using Caltanix.Models;
using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Http;
using System.Threading.Tasks;
using Xunit;

namespace Caltanix.Tests
{
    // Pruebas de las pantallas contra el sitio que run.sh levanta en 127.0.0.1:8080.
    public class SitioTests
    {
        static HttpClient Cliente()
        {
            var handler = new HttpClientHandler { CookieContainer = new CookieContainer() };
            return new HttpClient(handler) { BaseAddress = new Uri("http://127.0.0.1:8080/") };
        }

        /// <summary>
        /// Posts the login form as admin. HttpClient follows the redirect, so the response is the
        /// page finally reached.
        /// </summary>
        static Task<HttpResponseMessage> Ingresar(HttpClient cliente, string clave)
        {
            return cliente.PostAsync("Login/Sesion", new FormUrlEncodedContent(new Dictionary<string, string>
                { { "nombre_usuario", "admin" }, { "contrasenaString", clave } }));
        }

        /// <summary>
        /// Returns a client whose cookies hold a signed-in admin session.
        /// </summary>
        static async Task<HttpClient> ConSesion()
        {
            var cliente = Cliente();
            await Ingresar(cliente, "admin");
            return cliente;
        }

        /// <summary>
        /// Posts the fields as a form and returns the raw response body.
        /// </summary>
        static async Task<string> Enviar(HttpClient cliente, string url, Dictionary<string, string> datos)
        {
            var r = await cliente.PostAsync(url, new FormUrlEncodedContent(datos));
            return await r.Content.ReadAsStringAsync();
        }

        [Fact]
        public async Task IngresoMuestraElMenu()
        {
            var cliente = Cliente();
            var mala = await (await Ingresar(cliente, "mala")).Content.ReadAsStringAsync();
            Assert.Contains("incorrectos", mala);
            Assert.Contains("name=\"contrasenaString\"", mala);

            var r = await Ingresar(cliente, "admin");
            // A good login ends at the root path, and the home page shows the /doc/index link from
            // the menu.
            Assert.Equal("/", r.RequestMessage.RequestUri.AbsolutePath);
            Assert.Contains("href=\"/doc/index\"", await r.Content.ReadAsStringAsync());
        }

        [Fact]
        public async Task CotizacionPideSesionYListaProductosActivos()
        {
            var r = await Cliente().GetAsync("doc/index");
            // Without a session, doc/index redirects to the login page.
            Assert.Equal("/Login/Sesion", r.RequestMessage.RequestUri.AbsolutePath);

            string msg = "";
            var activo = new clsProducto { nombre = AccesoDBTests.Nuevo(), precio = 1 };
            var inactivo = new clsProducto { nombre = AccesoDBTests.Nuevo(), precio = 1 };
            clsAccesoDB.ModificaCreaProducto(activo, ref msg);
            clsAccesoDB.ModificaCreaProducto(inactivo, ref msg);
            clsAccesoDB.EliminaActivaProducto(inactivo.id_producto, ref msg);
            var pagina = await (await ConSesion()).GetStringAsync("doc/index");
            Assert.Contains(activo.nombre, pagina);
            // The quotation page lists only active products; the second product was toggled off
            // above.
            Assert.DoesNotContain(inactivo.nombre, pagina);
        }

        [Fact]
        public async Task GuardaYAbreDocumento()
        {
            var cliente = await ConSesion();
            // Form fields of the save action. idcabecera 0 asks for a new header, and idcliente is
            // a new identification, so a client is created too.
            var cab = new Dictionary<string, string>
            {
                { "idcabecera", "0" }, { "coddocumento", AccesoDBTests.Nuevo() }, { "fecha", "2026-12-13" }, { "descripcion", "Obra norte" },
                { "idcliente", AccesoDBTests.Nuevo() }, { "nombre", "Rosa" }, { "email", "rosa@x.ec" }, { "telefono", "099" }, { "direccion", "Quito" },
                { "subtotal", "8.5" }, { "descuento", "0" }, { "iva", "1.02" }, { "total", "9.52" }
            };
            // Without a session, the action replies with fixed text instead of redirecting.
            Assert.Equal("Sesion no valida", await Enviar(Cliente(), "Doc/GuardarCab", cab));
            var id = await Enviar(cliente, "Doc/GuardarCab", cab);
            // On success the reply is the new header id as digits.
            Assert.Matches("^[0-9]+$", id);
            Assert.Equal("ok", await Enviar(cliente, "Doc/GuardarDetalle", new Dictionary<string, string>
                { { "idCab", id }, { "idDet", "1" }, { "prod", "1" }, { "precio", "8.5" } }));
            Assert.Equal("Sesion no valida", await Enviar(Cliente(), "Doc/GuardarDetalle", new Dictionary<string, string>
                { { "idCab", id }, { "idDet", "2" }, { "prod", "1" }, { "precio", "0" } }));

            var pagina = await Enviar(cliente, "Doc/Index", new Dictionary<string, string> { { "id_doc_cab", id } });
            Assert.Contains("Obra norte", pagina);
            Assert.Contains(cab["coddocumento"], pagina);
            Assert.Contains("rosa@x.ec", pagina);
            // Line prices come back inside JSON with two decimals: 8.5 is shown as 8.50.
            Assert.Contains("\"id_producto\":1,\"precio\":8.50", pagina);

            Assert.Equal("Codigo del Documento ya existe", await Enviar(cliente, "Doc/GuardarCab", cab));
            cab["coddocumento"] = AccesoDBTests.Nuevo();
            cab["descripcion"] = new string('d', 250);
            // A 250-character description is refused, so the reply is not an id.
            Assert.DoesNotMatch("^[0-9]+$", await Enviar(cliente, "Doc/GuardarCab", cab));
            cab["descripcion"] = "Obra sur";
            cab["idcliente"] = AccesoDBTests.Nuevo();
            cab["nombre"] = new string('n', 150);
            // A 150-character client name is refused in the same way.
            Assert.DoesNotMatch("^[0-9]+$", await Enviar(cliente, "Doc/GuardarCab", cab));
            pagina = await Enviar(cliente, "Doc/Index", new Dictionary<string, string> { { "id_doc_cab", "999999" } });
            // Opening an unknown id shows a message naming it.
            Assert.Contains("No existe el Documento con Id: 999999", pagina);
        }

        [Fact]
        public async Task PrecioYCliente()
        {
            string msg = "";
            var prod = new clsProducto { nombre = AccesoDBTests.Nuevo(), precio = 3.75m };
            clsAccesoDB.ModificaCreaProducto(prod, ref msg);
            var per = new clsPersona { identificacion = AccesoDBTests.Nuevo(), nombre = "Juan", email = "juan@x.ec" };
            clsAccesoDB.IngresoCliente(ref per, ref msg);

            var cliente = Cliente();
            // Precio needs no session and replies with the price as plain text.
            Assert.Equal("3.75", await cliente.GetStringAsync("Doc/Precio/" + prod.id_producto));
            var url = "Doc/ConsultaCliente?identificacion=" + per.identificacion;
            // Without a session, ConsultaCliente does not return the person's data; with a
            // session, the person comes back as JSON.
            Assert.DoesNotContain("juan@x.ec", await cliente.GetStringAsync(url));
            var json = await (await ConSesion()).GetStringAsync(url);
            Assert.Contains("\"email\":\"juan@x.ec\"", json);
        }

        [Fact]
        public async Task EditarYEliminarSeMuestran()
        {
            var cliente = Cliente();
            // Editar and Eliminar render without a session and include the line field id_doc_det.
            Assert.Contains("id_doc_det", await cliente.GetStringAsync("Doc/Editar"));
            Assert.Contains("id_doc_det", await cliente.GetStringAsync("Doc/Eliminar?s=1"));
        }
    }
}
