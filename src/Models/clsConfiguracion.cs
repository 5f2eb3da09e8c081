using Newtonsoft.Json;
using System;

namespace Caltanix.Models
{
    public class clsConfiguracion
    {
        // Serializa a JSON para las vistas; con omitirNulos no escribe las propiedades nulas.
        public static string JsonString(object obj, bool omitirNulos)
        {
            var opciones = new JsonSerializerSettings
            {
                NullValueHandling = omitirNulos ? NullValueHandling.Ignore : NullValueHandling.Include
            };
            return JsonConvert.SerializeObject(obj, opciones);
        }
    }
}
