/*
 * Synchronous local-store contract. Generic add, update and delete work for any entity type, typed
 * getters read each lookup list, some of them filtered by plant or code, and Pajeras, Providers
 * and TrasiegoInfo get their own write methods. No call returns a Task, so each one runs on the
 * thread that invokes it.
 */
using Ralsaren.Domain.Model;
using Ralsaren.Domain.Model.StoreModel;
using System.Collections.Generic;

namespace Ralsaren.Domain.Repository
{
    public interface ISQLiteRepository
    {
        /// <summary>
        /// The generic writes take the entity type from T; DeleteAll&lt;T&gt; receives no item, so
        /// it can only act on type T as a whole.
        /// </summary>
        void AddItem<T>(T item);
        void AddAll<T>(IEnumerable<T> items);
        void UpdateItem<T>(T item);
        void DeleteItem<T>(T item);
        void DeleteAll<T>();

        /// <summary>
        /// Returns the Sincro entries that are still pending.
        /// </summary>
        IEnumerable<Sincro> GetPendingSincro();

        IEnumerable<TipoPaca> GetTiposPaca();
        IEnumerable<GrupoCultivo> GetGruposCultivo();
        IEnumerable<Propietario> GetPropietarios(string planta);
        IEnumerable<Tercero> GetTerceros();
        IEnumerable<Pais> GetPaises();
        /// <summary>
        /// Single-code lookups such as GetPais still return IEnumerable, so callers must handle
        /// zero matches or several.
        /// </summary>
        IEnumerable<Pais> GetPais(string cod);
        IEnumerable<ComunidadAutonoma> GetComunidadesAutonomas();
        IEnumerable<ComunidadAutonoma> GetComunidadAutonoma(string cod);
        IEnumerable<Provincia> GetProvincias();
        IEnumerable<Provincia> GetProvincia(string cod);
        IEnumerable<Municipio> GetMunicipios();
        IEnumerable<Municipio> GetMunicipio(string codProvincia, int cod);
        IEnumerable<Planta> GetPlantas();
        IEnumerable<Pajera> GetPajeras();
        IEnumerable<TipoBiomasa> GetTiposBiomasa();
        /// <summary>
        /// Overload without the planta argument; the one above narrows owners to one plant.
        /// </summary>
        IEnumerable<Propietario> GetPropietarios();
        IEnumerable<Campania> GetCampanias();
        IEnumerable<Cultivo> GetCultivos();
        IEnumerable<Gruista> GetGruistas();
        IEnumerable<Chofer> GetChofers();
        IEnumerable<Matricula> GetMatriculas();
        IEnumerable<Sitio> GetSitios();
        IEnumerable<ProcedenciaOrigen> GetProcedenciasOrigen();
        IEnumerable<Empacador> GetEmpacadores(string plantaCod);
        IEnumerable<Empresa> GetEmpresas();
        IEnumerable<Vendedor> GetVendedores(string planta);
        IEnumerable<Albaran> GetAlbaran(string plantaCod);
        IEnumerable<Usuario> GetUsuarios();
        IEnumerable<Document> GetDocuments();
        IEnumerable<Provider> GetProviders();

        // Pajeras
        void AddPajera(Pajera pajera);
        /// <summary>
        /// Pajera-specific writes that parallel the generic ones, for callers that work with the
        /// concrete type.
        /// </summary>
        void AddPajeras(IEnumerable<Pajera> pajeras);
        void DeletePajera(Pajera pajera);
        void UpdatePajera(Pajera pajera);
        void DeleteAllPajeras();

        // Providers
        void AddProvider(Provider provider);
        void AddProviders(IEnumerable<Provider> provider);
        void DeleteProvider(Provider provider);
        void UpdateProvider(Provider provider);
        void DeleteAllProviders();

        // Trasiego
        void AddTrasiego(TrasiegoInfo trasiego);
        /// <summary>
        /// TrasiegoInfo has add, read and delete methods but no update, so changing one means
        /// deleting and then adding it.
        /// </summary>
        void AddTrasiegos(IEnumerable<TrasiegoInfo> trasiegos);
        IEnumerable<TrasiegoInfo> GetTrasiegos();
        void DeleteTrasiego(TrasiegoInfo trasiego);
        void DeleteAllTrasiegos();
    }
}
