using Ralsaren.Domain.Model;
using System.Threading.Tasks;

namespace Ralsaren.Domain.Repository
{
    /// <summary>
    /// Land-registry lookups; the Navarra methods take long grid coordinates while the general ones
    /// take doubles.
    /// </summary>
    public interface ICatastroRepository
    {
        /// <summary>
        /// Get referencia catastral from coord and distance
        /// </summary>
        Task<string> ConsultaRCCOORDistancia(double x, double y);

        /// <summary>
        /// Get referencia catastral info from pc
        /// </summary>
        Task<CatastroInfo> ConsultaDNPRC(string pc);

        Task<CatastroInfo> ConsultaNavarra(long x, long y);
        /// <summary>
        /// The municipality, polygon and parcel numbers identify one plot.
        /// </summary>
        Task<string> ConsultaMunicipioNavarra(long municipio, long poligono, long parcela);
    }
}
