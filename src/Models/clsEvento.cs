/*
 * Event row as the screens see it: the evento columns plus nombre_usuario, which the tests expect
 * as admin for user 1.
 */
using System;

namespace Caltanix.Models
{
    public class clsEvento
    {
        public int id_evento { get; set; }
        public int id_usuario { get; set; }
        public string nombre_usuario { get; set; }
        public string descripcion { get; set; }
        public string tipo_evento { get; set; }
        public DateTime? fecha_creacion { get; set; }
        public DateTime? fecha_desde { get; set; }
        public DateTime? fecha_fin { get; set; }
        public string estado { get; set; }
    }
}
