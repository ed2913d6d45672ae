/*
 * Reads place lists (countries, regions, provinces, municipalities) and third parties from the
 * local database, and turns place codes into display names. Each name lookup takes the first row
 * the repository returns for the code.
 */
using System.Collections.Generic;
using System.Linq;
using Ralsaren.Domain.Model.StoreModel;
using Ralsaren.Domain.Repository;
using Splat;

namespace Ralsaren.Domain.UseCase
{
    /// <summary>
    /// Place lists and place names from the local database; an unknown code gives the name "-".
    /// </summary>
    public class GetLocalizationUseCase
    {
        ISQLiteRepository sqliteRepository;

        public GetLocalizationUseCase()
        {
            sqliteRepository = Locator.Current.GetService<ISQLiteRepository>();
        }

        public IEnumerable<Pais> ExecuteGetPaises()
        {
            return sqliteRepository.GetPaises();
        }

        public IEnumerable<ComunidadAutonoma> ExecuteGetComunidadesAutonomas()
        {
            return sqliteRepository.GetComunidadesAutonomas();
        }

        public IEnumerable<Provincia> ExecuteGetProvincias()
        {
            return sqliteRepository.GetProvincias();
        }

        public IEnumerable<Municipio> ExecuteGetMunicipios()
        {
            return sqliteRepository.GetMunicipios();
        }

        public IEnumerable<Tercero> ExecuteGetTerceros()
        {
            return sqliteRepository.GetTerceros();
        }

        /// <summary>
        /// The name is "-" both when no row matches and when the first matching row has a null
        /// PaisNom, because the null-conditional and ?? cover both cases.
        /// </summary>
        public string ExecuteGetPaisName(string cod)
        {
            return sqliteRepository.GetPais(cod).FirstOrDefault()?.PaisNom ?? "-";
        }

        public string ExecuteGetComunidadAutonomaName(string cod)
        {
            return sqliteRepository.GetComunidadAutonoma(cod).FirstOrDefault()?.CCAANom ?? "-";
        }

        public string ExecuteGetProvinciaName(string cod)
        {
            return sqliteRepository.GetProvincia(cod).FirstOrDefault()?.ProvinciaNom ?? "-";
        }

        /// <summary>
        /// A municipality is looked up by the province code and its own number together; a missing
        /// row or a null MunicipioNom gives "-".
        /// </summary>
        public string ExecuteGeMunicipioName(string codProvincia, int cod)
        {
            return sqliteRepository.GetMunicipio(codProvincia, cod).FirstOrDefault()?.MunicipioNom ?? "-";
        }
    }
}
