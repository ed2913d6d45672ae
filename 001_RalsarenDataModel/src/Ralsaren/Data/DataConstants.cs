/*
 * Tells the web repositories where to send requests: base addresses come from environment
 * variables when they are set, and relative resource paths are appended to those bases. Endpoint
 * falls back to its default when its variable is unset or empty. The two cadastre endpoints are
 * read raw, and when they are null the cadastre bases are derived from Endpoint each time they are
 * read. The properties with initialisers are set once, on first use of the class, so later changes
 * to the environment are only seen through the setters.
 */
using System;

namespace Ralsaren.Data
{
    /// <summary>
    /// Web API base addresses and resource paths. The base addresses are settings read from the
    /// environment; their defaults point at the API replacement (stubs/RalsarenApi) on the loopback.
    /// </summary>
    public static class DataConstants
    {
        public static string Endpoint { get; set; } = Setting("RALSAREN_ENDPOINT", "http://127.0.0.1:5080/");

        // Catastro and Navarra cadastre services; by default served by the same replacement.
        public static string CatastroEndpoint { get; set; } = Environment.GetEnvironmentVariable("RALSAREN_CATASTRO_ENDPOINT");
        /// <summary>
        /// Unlike Endpoint, these two are read directly. A variable that holds an empty string is
        /// kept as empty text, and the ?? fallback below does not apply to it.
        /// </summary>
        public static string NavarraEndpoint { get; set; } = Environment.GetEnvironmentVariable("RALSAREN_NAVARRA_ENDPOINT");
        public static string CatastroBase => CatastroEndpoint ?? Endpoint + "catastro/";
        public static string NavarraBase => NavarraEndpoint ?? Endpoint + "navarra/";

        /// <summary>
        /// Being const, this value is copied into calling code at build time.
        /// </summary>
        public const bool SendAnalytics = false;

        /// <summary>
        /// The paths have no leading slash, so they join a base address with a single slash between
        /// them.
        /// </summary>
        public const string TercerosURL = "api/terceros";
        public const string GetProvidersURL = "api/proveedores";
        public const string UserInfoURL = "api/usuarios/me";
        public const string TipoPacaURL = "api/tipospaca";
        public const string GrupoCultivoURL = "api/gruposcultivo";
        public const string PropietariosURL = "api/propietarios";
        public const string VendedoresURL = "api/vendedores";
        public const string PaisesURL = "api/paises";
        public const string ComunidadesAutonomasURL = "api/comunidades";
        public const string ProvinciasURL = "api/provincias";
        public const string MunicipiosURL = "api/municipios";
        public const string PajerasURL = "api/pajeras";
        public const string CampaniaURL = "api/campanias";
        public const string ChoferURL = "api/chofers";
        public const string CultivoURL = "api/cultivos";
        public const string EmpacadorURL = "api/empacadores";
        public const string GruistaURL = "api/gruistas";
        public const string MatriculaURL = "api/matriculas";
        public const string PlantaURL = "api/plantas";
        public const string ProcedenciaOrigenURL = "api/procedencias";
        public const string TipoBiomasaURL = "api/tiposbiomasa";
        public const string EmpresaURL = "api/empresas";
        public const string TrasiegosURL = "api/trasiegos";
        /// <summary>
        /// PajeraURL and PajerasURL hold the same path. So do ProviderURL and GetProvidersURL, and
        /// TrasiegosURL and GetTrasiegosURL.
        /// </summary>
        public const string PajeraURL = "api/pajeras";
        public const string ProviderURL = "api/proveedores";
        public const string AlbaranURL = "api/albaranes";
        public const string UsuarioURL = "api/usuarios";
        public const string GetTrasiegosURL = "api/trasiegos";
        public const string GetTrasladosURL = "api/traslados";
        public const string SitioURL = "api/sitios";

        // Documents: POST upload, GET {id}, DELETE, GET plant list / one plant document by name.
        public const string DocumentURL = "api/documentos";
        /// <summary>
        /// This path ends with a slash because DocumentRepository appends the escaped plant code to
        /// it, and for a single document also a further slash and the escaped name.
        /// </summary>
        public const string PlantDocumentsURL = "api/documentos/planta/";

        // Catastro (relative to CatastroBase) and Navarra cadastre (relative to NavarraBase).
        public const string CatastroCoordenadasURL = "Consulta_RCCOOR_Distancia";
        /// <summary>
        /// These names are appended to CatastroBase, and CatastroRepository adds the query string.
        /// </summary>
        public const string CatastroDNPRCURL = "Consulta_DNPRC";
        public const string NavarraParcelaURL = "parcela";
        public const string NavarraMunicipioURL = "municipio";

        /// <summary>
        /// Returns def both when the variable is unset and when it is empty.
        /// </summary>
        private static string Setting(string name, string def)
        {
            string value = Environment.GetEnvironmentVariable(name);
            return string.IsNullOrEmpty(value) ? def : value;
        }
    }
}
