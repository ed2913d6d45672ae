/*
 * Async contract that fetches reference data and records and sends new ones. Each lookup list
 * comes back through its own method with no filter argument. GetTrasiegos and GetTraslados instead
 * take the lookup lists as arguments, so callers must load those lists before they can ask for
 * either.
 */
using Ralsaren.Domain.Model;
using Ralsaren.Domain.Model.StoreModel;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Ralsaren.Domain.Repository
{
    public interface IStoresRepository
    {
        /// <summary>
        /// Takes no arguments, so the profile returned depends only on the implementation's own
        /// state.
        /// </summary>
        Task<Profile> GetUserInfo();

        Task<IEnumerable<Campania>> GetCampanias();
        Task<IEnumerable<Chofer>> GetChofers();
        Task<IEnumerable<ComunidadAutonoma>> GetComunidadesAutonomas();
        Task<IEnumerable<Cultivo>> GetCultivos();
        Task<IEnumerable<Empacador>> GetEmpacadores();
        Task<IEnumerable<Gruista>> GetGruistas();
        Task<IEnumerable<GrupoCultivo>> GetGruposCultivo();
        Task<IEnumerable<Matricula>> GetMatriculas();
        Task<IEnumerable<Municipio>> GetMunicipios();
        Task<IEnumerable<Pais>> GetPaises();
        Task<IEnumerable<Planta>> GetPlantas();
        Task<IEnumerable<ProcedenciaOrigen>> GetProcedenciasOrigen();
        Task<IEnumerable<Propietario>> GetPropietarios();
        Task<IEnumerable<Vendedor>> GetVendedores();
        Task<IEnumerable<Provincia>> GetProvincias();
        Task<IEnumerable<TipoBiomasa>> GetTiposBiomasa();
        Task<IEnumerable<TipoPaca>> GetTiposPaca();
        Task<IEnumerable<Pajera>> GetPajeras();
        Task<IEnumerable<Empresa>> GetEmpresas();
        /// <summary>
        /// SendTrasiego returns nothing, while SendPajera and SendProvider return an object, so
        /// only those two can hand back values set during the send.
        /// </summary>
        Task SendTrasiego(TrasiegoInfo info);
        Task<Pajera> SendPajera(Pajera info);
        Task<Provider> SendProvider(Provider info);
        Task<IEnumerable<Albaran>> GetAlbaran();
        Task<IEnumerable<Usuario>> GetUsuario();
        Task<IEnumerable<TrasiegoInfo>> GetTrasiegos(IEnumerable<Planta> plants, IEnumerable<Empresa> empresas, IEnumerable<Chofer> chofers, IEnumerable<Matricula> matriculas, IEnumerable<TipoBiomasa> biomasas, IEnumerable<TipoPaca> pacas, IEnumerable<Gruista> gruistas, IEnumerable<ProcedenciaOrigen> procedencias, IEnumerable<Sitio> sitios);
        /// <summary>
        /// Takes the same lists as GetTrasiegos except sitios, and traslados also come back as
        /// TrasiegoInfo.
        /// </summary>
        Task<IEnumerable<TrasiegoInfo>> GetTraslados(IEnumerable<Planta> plants, IEnumerable<Empresa> empresas, IEnumerable<Chofer> chofers, IEnumerable<Matricula> matriculas, IEnumerable<TipoBiomasa> biomasas, IEnumerable<TipoPaca> pacas, IEnumerable<Gruista> gruistas, IEnumerable<ProcedenciaOrigen> procedencias);
        Task<IEnumerable<Sitio>> GetSitios();
        Task<IEnumerable<Provider>> GetProviders();
        Task<IEnumerable<Tercero>> GetTerceros();
    }
}
