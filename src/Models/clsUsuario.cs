/*
 * User view model for login and registration. Login reads contrasenaString and registration reads
 * contrasenaString2. The constructor creates clsPersona so forms can bind its fields.
 */
using System;

namespace Caltanix.Models
{
    public class clsUsuario
    {
        public int id_usuario { get; set; }
        public string nombre_usuario { get; set; }
        public byte[] contrasena { get; set; }
        public string contrasenaString { get; set; }
        public string contrasenaString2 { get; set; }
        public int tipo_usuario { get; set; }
        public int persona { get; set; }
        public string estado { get; set; }
        public clsPersona clsPersona { get; set; }

        public clsUsuario()
        {
            clsPersona = new clsPersona();
        }
    }
}
