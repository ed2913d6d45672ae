/*
 * Turns a point or a cadastral reference into municipality, polígono and parcela numbers, or a
 * point into a reference, or parcel numbers into a municipality name, using GET requests against
 * the two cadastre bases. Each method builds its URL by concatenation, sends it through
 * MakeHttpCall with no Authorization header, and passes the answer to Check. Check turns HasError
 * into ApiException carrying the HTTP status. A successful answer that lacks the nested objects
 * these methods read ends in NullReferenceException instead. An empty Navarra feature list is the
 * exception: it is reported as a 404.
 */
namespace Ralsaren.Data.Repository
{
    using System.Globalization;
    using System.Linq;
    using System.Threading.Tasks;
    using Ralsaren.Data.Model;
    using Ralsaren.Data.Model.Catastro;
    using Ralsaren.Data.Repository.Base;
    using Ralsaren.Domain.Model;
    using Ralsaren.Domain.Model.Base;
    using Ralsaren.Domain.Repository;
    using static Ralsaren.Data.Model.Catastro.CatastroClasses;

    /// <summary>
    /// Parcel lookups at the Catastro service (WGS84 point, 14-character reference) and the Navarra
    /// cadastre (UTM zone 30 point). Neither service takes the session token. A rustic reference is
    /// province(2) municipality(3) sector(1) polígono(3) parcela(5).
    /// </summary>
    public class CatastroRepository : ApiBaseService, ICatastroRepository
    {
        /// <summary>
        /// x and y are written with InvariantCulture so the decimal separator is always a point.
        /// For example, 42.8 stays 42.8 on a Spanish-locale device rather than becoming 42,8.
        /// </summary>
        public async Task<string> ConsultaRCCOORDistancia(double x, double y)
        {
            string url = DataConstants.CatastroBase + DataConstants.CatastroCoordenadasURL + "?SRS=EPSG:4326&Coordenada_X=" + x.ToString(CultureInfo.InvariantCulture) + "&Coordenada_Y=" + y.ToString(CultureInfo.InvariantCulture);
            var response = Check(await this.MakeHttpCall<ConsultaRCCOORDistanciaResponse, string>(url, HttpVerbMethod.Get, null, null).ConfigureAwait(false));
            // The reference is Pc1 followed directly by Pc2 with no separator. A null half adds
            // nothing to the result.
            return response.Coordenadas.Coord.Pc.Pc1 + response.Coordenadas.Coord.Pc.Pc2;
        }

        public async Task<CatastroInfo> ConsultaDNPRC(string pc)
        {
            // pc must have at least 5 characters, because the municipality is cut from it below.
            string url = DataConstants.CatastroBase + DataConstants.CatastroDNPRCURL + "?RC=" + pc;
            var response = Check(await this.MakeHttpCall<ConsultaDnprcResponse, string>(url, HttpVerbMethod.Get, null, null).ConfigureAwait(false));
            // Several matches come as a list; the first one is taken.
            Dt dt = response.Bico?.Bi?.Dt ?? response.Lrcdnp?.Rcdnp?.FirstOrDefault()?.Dt;
            // When neither Bico nor Lrcdnp holds a Dt, dt is null and this line throws
            // NullReferenceException.
            Cpp cpp = dt.Locs.Lors.Lorus.Cpp;
            // Municipio is characters 2 to 4 of the reference as passed in, with leading zeros
            // kept: a reference starting 31089 gives 089. Poligono and Parcela are copied as text
            // from the answer.
            return new CatastroInfo() { Municipio = pc.Substring(2, 3), Poligono = cpp.Cpo, Parcela = cpp.Cpa };
        }

        public async Task<CatastroInfo> ConsultaNavarra(long x, long y)
        {
            // Default long formatting writes plain digits with no group separators, so the values
            // go into the query unchanged.
            string url = DataConstants.NavarraBase + DataConstants.NavarraParcelaURL + "?x=" + x + "&y=" + y;
            var response = Check(await this.MakeHttpCall<ConsultaNavarraResponse, string>(url, HttpVerbMethod.Get, null, null).ConfigureAwait(false));
            Feature feature = response.Features?.FirstOrDefault();
            if (feature == null)
            {
                // An answer with no features is reported like an HTTP not-found, with the error
                // text parcela_not_found.
                throw new ApiException() { Code = 404, Error = "parcela_not_found" };
            }

            // Falls back to the feature Id when the properties carry no national reference.
            string rc = feature.Properties?.NationalCadastralReference ?? feature.Id;
            // The reference is cut by position and int.Parse drops leading zeros. For example, if
            // characters 2 to 4 are 089, 6 to 8 are 001 and 9 to 13 are 00023, the result is 89, 1
            // and 23. Character 5 is skipped. A reference shorter than 14 characters throws
            // ArgumentOutOfRangeException, and non-digit characters throw FormatException.
            return new CatastroInfo()
            {
                Municipio = int.Parse(rc.Substring(2, 3)).ToString(),
                Poligono = int.Parse(rc.Substring(6, 3)).ToString(),
                Parcela = int.Parse(rc.Substring(9, 5)).ToString()
            };
        }

        public async Task<string> ConsultaMunicipioNavarra(long municipio, long poligono, long parcela)
        {
            string url = DataConstants.NavarraBase + DataConstants.NavarraMunicipioURL + "?municipio=" + municipio + "&poligono=" + poligono + "&parcela=" + parcela;
            var response = Check(await this.MakeHttpCall<NavarraMunicipioResponse, string>(url, HttpVerbMethod.Get, null, null).ConfigureAwait(false));
            // Returns null when the answer lacks the name. MUNICIPIOCOD is not read.
            return response.MUNICIPIONOM;
        }

        /// <summary>
        /// Returns the same object so calls can be wrapped inline. The error text is the body's
        /// Message, or the reason phrase when the body had none.
        /// </summary>
        private static T Check<T>(T response) where T : BaseResponse
        {
            if (response.HasError)
            {
                throw new ApiException() { Code = response.status, Error = response.Message };
            }

            return response;
        }
    }
}
