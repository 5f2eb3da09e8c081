/*
 * View models for a document header and its lines. Besides the form values, the header carries
 * what the page needs: the client, lists of persons and products, JSON text for a product combo
 * and for the lines, and an error message. Unlike the entities, its amounts and creation dates are
 * not nullable.
 */
using System;
using System.Collections.Generic;

namespace Caltanix.Models
{
    public class clsDocumento_cab
    {
        public int id_doc_cab { get; set; }
        public string cod_documento { get; set; }
        public string tipo_doc { get; set; }
        /// <summary>
        /// Date as text; the tests send yyyy-MM-dd values.
        /// </summary>
        public string fecha { get; set; }
        public string descripcion { get; set; }
        public decimal sub_total { get; set; }
        public decimal descuento { get; set; }
        public decimal iva { get; set; }
        public decimal total { get; set; }
        public string estado { get; set; }
        public DateTime fecha_creacion { get; set; }
        public DateTime fecha_modificacion { get; set; }
        public int? usuario_crea { get; set; }
        public int? usuario_modifica { get; set; }
        public clsPersona clsPersona { get; set; }
        public List<clsPersona> lstPersona { get; set; }
        public List<clsProducto> lstProd { get; set; }
        public string JScombo { get; set; }
        public string JSlstDet { get; set; }
        /// <summary>
        /// Starts empty. The tests read "Codigo del Documento ya existe" here after a header code
        /// is reused.
        /// </summary>
        public string error { get; set; }

        public clsDocumento_cab()
        {
            // Created up front so callers can set clsPersona.id_persona directly.
            clsPersona = new clsPersona();
            error = "";
        }
    }

    public class clsDocumento_det
    {
        public int id_doc_cab { get; set; }
        public int id_doc_det { get; set; }
        public int id_producto { get; set; }
        public decimal precio { get; set; }
    }
}
