using System.Collections.Generic;
using System.Net.Http.Headers;

namespace Ralsaren.Data.Model
{
    /// <summary>
    /// Información general de las peticiones/respuestas
    /// </summary>
    public class BaseResponse
    {
        /// <summary>
        /// Contiene las cabeceras de la ultima peticion
        /// </summary>
        public HttpHeaders HttpResponseHeaders { get; set; }

        /// <summary>
        /// Contiene el código de error devuelto
        /// </summary>
        public int status { get; set; }

        /// <summary>
        /// Indica si el resultado ha sido correcto o no
        /// </summary>
        public bool HasError { get; set; } = false;
        /// <summary>
        /// Indica si la respuesta a la petición ha sido correcta
        /// </summary>
        public bool Success { get; set; }

        /// <summary>
        /// Detalle del error
        /// </summary>
        public string Message { get; set; }

        /// <summary>
        /// Contiene los posibles errores al hacer la petición
        /// </summary>
        public IEnumerable<string> Errors { get; set; }


    }
}
