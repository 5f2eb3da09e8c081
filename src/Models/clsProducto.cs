/*
 * Product view model, plus JScombo, a pair from which the product combo is built: value holds the
 * product id and text its name.
 */
using System;

namespace Caltanix.Models
{
    public class clsProducto
    {
        public int id_producto { get; set; }
        public string nombre { get; set; }
        public int cantidad { get; set; }
        public decimal precio { get; set; }
        public string tipo_producto { get; set; }
        public string estado { get; set; }
    }

    public class JScombo
    {
        public int value { get; set; }
        public string text { get; set; }
    }
}
