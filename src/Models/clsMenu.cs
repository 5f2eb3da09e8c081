/*
 * View models for menus and their permissions. clsMenu joins a menu row with its
 * menu_x_tipo_usuario row by adding tipo_usuario and visible. The other two mirror their tables
 * using non-nullable types.
 */
using System;

namespace Caltanix.Models
{
    public class clsMenu
    {
        public int id_menu { get; set; }
        public int? id_sub_menu { get; set; }
        public string nombre { get; set; }
        public string direccion { get; set; }
        public string estado { get; set; }
        public int tipo_usuario { get; set; }
        public bool visible { get; set; }
    }

    public class clsMenuxTipoUsuario
    {
        public int id_menu { get; set; }
        public int tipo_usuario { get; set; }
        public bool visible { get; set; }
    }

    public class clsTipo_usuario
    {
        public int id_tipo_usuario { get; set; }
        public string descripcion { get; set; }
    }
}
