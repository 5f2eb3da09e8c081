/*
 * Person as the screens show it. nombres_completos is not a table column; the tests expect nombre
 * and apellido joined, as in Ana Paz.
 */
using System;

namespace Caltanix.Models
{
    public class clsPersona
    {
        public int id_persona { get; set; }
        public string identificacion { get; set; }
        public string nombre { get; set; }
        public string apellido { get; set; }
        public string nombres_completos { get; set; }
        public string email { get; set; }
        public string telefono { get; set; }
        public string direccion { get; set; }
        public string imagen { get; set; }
    }
}
