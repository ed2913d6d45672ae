/*
 * Fetches reference lists and transfer records from a session-based HTTP API, and posts new
 * transfers, pajeras and providers back to it. Every method builds its URL by appending a path
 * constant to DataConstants.Endpoint and calls the inherited MakeSessionHttpCall. When the
 * response reports an error it throws ApiException; otherwise it converts the response DTOs into
 * domain models through StoresMapper. The class declares no fields, so any state between calls
 * lives in ApiBaseService. GetTrasiegos and GetTraslados need the lookup lists that the simpler
 * getters return, so callers load those lists first and pass them in.
 */
namespace Ralsaren.Data.Repository
{
    using System.Collections.Generic;
    using System.Net.Http;
    using System.Threading.Tasks;
    using Ralsaren.Data.Model;
    using Ralsaren.Data.Model.Mapper;
    using Ralsaren.Data.Model.Store;
    using Ralsaren.Data.Model.Trasiegos;
    using Ralsaren.Data.Repository.Base;
    using Ralsaren.Domain.Model;
    using Ralsaren.Domain.Model.Base;
    using Ralsaren.Domain.Model.StoreModel;
    using Ralsaren.Domain.Repository;

    using Newtonsoft.Json;

    /// <summary>
    /// Every request goes through the base class's MakeSessionHttpCall. This class adds only URL
    /// building, the error check, the mapping in both directions and the shaping of the trasiego
    /// request.
    /// </summary>
    public class StoresRepository : ApiBaseService, IStoresRepository
    {
        /// <summary>
        /// Sets the pattern that every getter here follows: a GET with no body, an error check,
        /// then mapping. The second type argument, string, only fills the request-body type slot
        /// because null is sent as the body. Keep the three steps in this order in any new
        /// endpoint, so the mapper never sees a failed response.
        /// </summary>
        public async Task<IEnumerable<Tercero>> GetTerceros()
        {
            string url = DataConstants.Endpoint + DataConstants.TercerosURL;

            // ConfigureAwait(false) lets the rest of the method resume on any thread. Nothing
            // after the await here depends on the caller's synchronization context, and that must
            // stay true if such code is added.
            TercerosResponse response = await this.MakeSessionHttpCall<TercerosResponse, string>(url, HttpVerbMethod.Get, null).ConfigureAwait(false);

            // The check runs before mapping, so a failed call never reaches StoresMapper. Callers
            // get an ApiException instead of an empty or partly mapped list.
            if (response.HasError)
            {
                // Code comes from the response's status and Error from its Message. Every method
                // in this class throws this same shape, so callers can only tell failures apart by
                // these two values.
                throw new ApiException() { Code = response.status, Error = response.Message };
            }

            // response.Data goes to the mapper without a null check here, and the resulting
            // sequence is returned as the mapper produced it.
            IEnumerable<Tercero> data = StoresMapper.MapTercerosList(response.Data);

            return data;
        }

        /// <summary>
        /// Reads from GetProvidersURL, while SendProvider posts to the separate ProviderURL
        /// constant, so the two paths must not be swapped.
        /// </summary>
        public async Task<IEnumerable<Provider>> GetProviders()
        {
            string url = DataConstants.Endpoint + DataConstants.GetProvidersURL;

            ProviderResponse response = await this.MakeSessionHttpCall<ProviderResponse, string>(url, HttpVerbMethod.Get, null).ConfigureAwait(false);

            if (response.HasError)
            {
                throw new ApiException() { Code = response.status, Error = response.Message };
            }

            IEnumerable<Provider> data = StoresMapper.MapProviderList(response.Data);

            return data;
        }

        /// <summary>
        /// Unlike the list getters, this maps response.Data into a single Profile through
        /// MapProfile and returns that one object.
        /// </summary>
        public async Task<Profile> GetUserInfo()
        {
            string url = DataConstants.Endpoint + DataConstants.UserInfoURL;

            UserInfoResponse response = await this.MakeSessionHttpCall<UserInfoResponse, string>(url, HttpVerbMethod.Get, null).ConfigureAwait(false);

            if (response.HasError)
            {
                throw new ApiException() { Code = response.status, Error = response.Message };
            }

            Profile data = StoresMapper.MapProfile(response.Data);

            return data;
        }

        /// <summary>
        /// TipoPacaCod values from these items are what SendTrasiego writes into the TIPOPACA
        /// fields. The list is also the pacas argument that GetTrasiegos and GetTraslados expect.
        /// </summary>
        public async Task<IEnumerable<TipoPaca>> GetTiposPaca()
        {
            string url = DataConstants.Endpoint + DataConstants.TipoPacaURL;

            TiposPacaResponse response = await this.MakeSessionHttpCall<TiposPacaResponse, string>(url, HttpVerbMethod.Get, null).ConfigureAwait(false);

            if (response.HasError)
            {
                throw new ApiException() { Code = response.status, Error = response.Message };
            }

            IEnumerable<TipoPaca> data = StoresMapper.MapTipoPacaList(response.Data);

            return data;
        }

        public async Task<IEnumerable<GrupoCultivo>> GetGruposCultivo()
        {
            string url = DataConstants.Endpoint + DataConstants.GrupoCultivoURL;

            GrupoCultivoResponse response = await this.MakeSessionHttpCall<GrupoCultivoResponse, string>(url, HttpVerbMethod.Get, null).ConfigureAwait(false);

            if (response.HasError)
            {
                throw new ApiException() { Code = response.status, Error = response.Message };
            }

            IEnumerable<GrupoCultivo> data = StoresMapper.MapGrupoCultivoList(response.Data);

            return data;
        }

        /// <summary>
        /// Same GET, error check and mapping as GetTerceros, using PropietariosURL and
        /// MapPropietarioList.
        /// </summary>
        public async Task<IEnumerable<Propietario>> GetPropietarios()
        {
            string url = DataConstants.Endpoint + DataConstants.PropietariosURL;

            PropietariosResponse response = await this.MakeSessionHttpCall<PropietariosResponse, string>(url, HttpVerbMethod.Get, null).ConfigureAwait(false);

            if (response.HasError)
            {
                throw new ApiException() { Code = response.status, Error = response.Message };
            }

            IEnumerable<Propietario> data = StoresMapper.MapPropietarioList(response.Data);

            return data;
        }

        /// <summary>
        /// Same pattern, using VendedoresURL and MapVendedorList.
        /// </summary>
        public async Task<IEnumerable<Vendedor>> GetVendedores()
        {
            string url = DataConstants.Endpoint + DataConstants.VendedoresURL;

            VendedoresResponse response = await this.MakeSessionHttpCall<VendedoresResponse, string>(url, HttpVerbMethod.Get, null).ConfigureAwait(false);

            if (response.HasError)
            {
                throw new ApiException() { Code = response.status, Error = response.Message };
            }

            IEnumerable<Vendedor> data = StoresMapper.MapVendedorList(response.Data);

            return data;
        }

        /// <summary>
        /// Paises, comunidades autonomas, provincias and municipios are each fetched by a separate
        /// call. No filtering by a parent location happens here; each returns whatever its endpoint
        /// sends.
        /// </summary>
        public async Task<IEnumerable<Pais>> GetPaises()
        {
            string url = DataConstants.Endpoint + DataConstants.PaisesURL;

            PaisResponse response = await this.MakeSessionHttpCall<PaisResponse, string>(url, HttpVerbMethod.Get, null).ConfigureAwait(false);

            if (response.HasError)
            {
                throw new ApiException() { Code = response.status, Error = response.Message };
            }

            IEnumerable<Pais> data = StoresMapper.MapPaisList(response.Data);

            return data;
        }

        public async Task<IEnumerable<ComunidadAutonoma>> GetComunidadesAutonomas()
        {
            string url = DataConstants.Endpoint + DataConstants.ComunidadesAutonomasURL;

            ComunidadAutonomaResponse response = await this.MakeSessionHttpCall<ComunidadAutonomaResponse, string>(url, HttpVerbMethod.Get, null).ConfigureAwait(false);

            if (response.HasError)
            {
                throw new ApiException() { Code = response.status, Error = response.Message };
            }

            IEnumerable<ComunidadAutonoma> data = StoresMapper.MapComunidadAutonomaList(response.Data);

            return data;
        }

        public async Task<IEnumerable<Provincia>> GetProvincias()
        {
            string url = DataConstants.Endpoint + DataConstants.ProvinciasURL;

            ProvinciasResponse response = await this.MakeSessionHttpCall<ProvinciasResponse, string>(url, HttpVerbMethod.Get, null).ConfigureAwait(false);

            if (response.HasError)
            {
                throw new ApiException() { Code = response.status, Error = response.Message };
            }

            IEnumerable<Provincia> data = StoresMapper.MapProvinciaList(response.Data);

            return data;
        }

        public async Task<IEnumerable<Municipio>> GetMunicipios()
        {
            string url = DataConstants.Endpoint + DataConstants.MunicipiosURL;

            MunicipioResponse response = await this.MakeSessionHttpCall<MunicipioResponse, string>(url, HttpVerbMethod.Get, null).ConfigureAwait(false);

            if (response.HasError)
            {
                throw new ApiException() { Code = response.status, Error = response.Message };
            }

            IEnumerable<Municipio> data = StoresMapper.MapMunicipioList(response.Data);

            return data;
        }

        /// <summary>
        /// Reads PajerasURL (plural), whereas SendPajera posts to PajeraURL. Check which constant
        /// an edit needs.
        /// </summary>
        public async Task<IEnumerable<Pajera>> GetPajeras()
        {
            string url = DataConstants.Endpoint + DataConstants.PajerasURL;

            PajeraResponse response = await this.MakeSessionHttpCall<PajeraResponse, string>(url, HttpVerbMethod.Get, null).ConfigureAwait(false);

            if (response.HasError)
            {
                throw new ApiException() { Code = response.status, Error = response.Message };
            }

            IEnumerable<Pajera> data = StoresMapper.MapPajeraList(response.Data);

            return data;
        }

        /// <summary>
        /// Same pattern, using CampaniaURL and MapCampaniaList.
        /// </summary>
        public async Task<IEnumerable<Campania>> GetCampanias()
        {
            string url = DataConstants.Endpoint + DataConstants.CampaniaURL;

            CampaniaResponse response = await this.MakeSessionHttpCall<CampaniaResponse, string>(url, HttpVerbMethod.Get, null).ConfigureAwait(false);

            if (response.HasError)
            {
                throw new ApiException() { Code = response.status, Error = response.Message };
            }

            IEnumerable<Campania> data = StoresMapper.MapCampaniaList(response.Data);

            return data;
        }

        /// <summary>
        /// Chofer codes become the conductor in every MERCANCIA request and in the RECOLOCAR
        /// PROVEEDOR request. In GetTrasiegos and GetTraslados this list is the chofers argument.
        /// </summary>
        public async Task<IEnumerable<Chofer>> GetChofers()
        {
            string url = DataConstants.Endpoint + DataConstants.ChoferURL;

            ChoferResponse response = await this.MakeSessionHttpCall<ChoferResponse, string>(url, HttpVerbMethod.Get, null).ConfigureAwait(false);

            if (response.HasError)
            {
                throw new ApiException() { Code = response.status, Error = response.Message };
            }

            IEnumerable<Chofer> data = StoresMapper.MapChoferList(response.Data);

            return data;
        }

        /// <summary>
        /// Same pattern, using CultivoURL and MapCultivoList.
        /// </summary>
        public async Task<IEnumerable<Cultivo>> GetCultivos()
        {
            string url = DataConstants.Endpoint + DataConstants.CultivoURL;

            CultivoResponse response = await this.MakeSessionHttpCall<CultivoResponse, string>(url, HttpVerbMethod.Get, null).ConfigureAwait(false);

            if (response.HasError)
            {
                throw new ApiException() { Code = response.status, Error = response.Message };
            }

            IEnumerable<Cultivo> data = StoresMapper.MapCultivoList(response.Data);

            return data;
        }

        /// <summary>
        /// Same pattern, using EmpacadorURL and MapEmpacadorList.
        /// </summary>
        public async Task<IEnumerable<Empacador>> GetEmpacadores()
        {
            string url = DataConstants.Endpoint + DataConstants.EmpacadorURL;

            EmpacadorResponse response = await this.MakeSessionHttpCall<EmpacadorResponse, string>(url, HttpVerbMethod.Get, null).ConfigureAwait(false);

            if (response.HasError)
            {
                throw new ApiException() { Code = response.status, Error = response.Message };
            }

            IEnumerable<Empacador> data = StoresMapper.MapEmpacadorList(response.Data);

            return data;
        }

        /// <summary>
        /// Gruista codes are sent as BITR_CONDUCTOR when DESCARGAR or CAMBIAR uses the PROVEEDOR
        /// shape, and as TRAS_MAQUINISTA in every MERCANCIA shape.
        /// </summary>
        public async Task<IEnumerable<Gruista>> GetGruistas()
        {
            string url = DataConstants.Endpoint + DataConstants.GruistaURL;

            GruistaResponse response = await this.MakeSessionHttpCall<GruistaResponse, string>(url, HttpVerbMethod.Get, null).ConfigureAwait(false);

            if (response.HasError)
            {
                throw new ApiException() { Code = response.status, Error = response.Message };
            }

            IEnumerable<Gruista> data = StoresMapper.MapGruistaList(response.Data);

            return data;
        }

        /// <summary>
        /// MatriculaCod values from this list fill BITR_MATRICULA or TRAS_MATRICULA in
        /// SendTrasiego, and the list is the matriculas argument of the two transfer getters.
        /// </summary>
        public async Task<IEnumerable<Matricula>> GetMatriculas()
        {
            string url = DataConstants.Endpoint + DataConstants.MatriculaURL;

            MatriculaResponse response = await this.MakeSessionHttpCall<MatriculaResponse, string>(url, HttpVerbMethod.Get, null).ConfigureAwait(false);

            if (response.HasError)
            {
                throw new ApiException() { Code = response.status, Error = response.Message };
            }

            IEnumerable<Matricula> data = StoresMapper.MapMatriculaList(response.Data);

            return data;
        }

        /// <summary>
        /// PlantaCod is sent as PLANTACOD on every trasiego request, whatever its type.
        /// </summary>
        public async Task<IEnumerable<Planta>> GetPlantas()
        {
            string url = DataConstants.Endpoint + DataConstants.PlantaURL;

            PlantaResponse response = await this.MakeSessionHttpCall<PlantaResponse, string>(url, HttpVerbMethod.Get, null).ConfigureAwait(false);

            if (response.HasError)
            {
                throw new ApiException() { Code = response.status, Error = response.Message };
            }

            IEnumerable<Planta> data = StoresMapper.MapPlantaList(response.Data);

            return data;
        }

        /// <summary>
        /// This list is the procedencias argument of GetTrasiegos and GetTraslados.
        /// </summary>
        public async Task<IEnumerable<ProcedenciaOrigen>> GetProcedenciasOrigen()
        {
            string url = DataConstants.Endpoint + DataConstants.ProcedenciaOrigenURL;

            ProcedenciaOrigenResponse response = await this.MakeSessionHttpCall<ProcedenciaOrigenResponse, string>(url, HttpVerbMethod.Get, null).ConfigureAwait(false);

            if (response.HasError)
            {
                throw new ApiException() { Code = response.status, Error = response.Message };
            }

            IEnumerable<ProcedenciaOrigen> data = StoresMapper.MapProcedenciaOrigenList(response.Data);

            return data;
        }

        /// <summary>
        /// The mapper called here is MapTiposBiomasaList, plural unlike the other list mappers.
        /// TipoBiomasaCod values fill the TIPOBIOMASA fields in SendTrasiego.
        /// </summary>
        public async Task<IEnumerable<TipoBiomasa>> GetTiposBiomasa()
        {
            string url = DataConstants.Endpoint + DataConstants.TipoBiomasaURL;

            TipoBiomasaResponse response = await this.MakeSessionHttpCall<TipoBiomasaResponse, string>(url, HttpVerbMethod.Get, null).ConfigureAwait(false);

            if (response.HasError)
            {
                throw new ApiException() { Code = response.status, Error = response.Message };
            }

            IEnumerable<TipoBiomasa> data = StoresMapper.MapTiposBiomasaList(response.Data);

            return data;
        }

        /// <summary>
        /// EmpresaCod values fill BITR_TRANSPORTISTA or TRAS_TRANSPORTISTA in every request shape
        /// SendTrasiego builds.
        /// </summary>
        public async Task<IEnumerable<Empresa>> GetEmpresas()
        {
            string url = DataConstants.Endpoint + DataConstants.EmpresaURL;

            EmpresaResponse response = await this.MakeSessionHttpCall<EmpresaResponse, string>(url, HttpVerbMethod.Get, null).ConfigureAwait(false);

            if (response.HasError)
            {
                throw new ApiException() { Code = response.status, Error = response.Message };
            }

            IEnumerable<Empresa> data = StoresMapper.MapEmpresaList(response.Data);

            return data;
        }

        /// <summary>
        /// Builds one CreateTrasiegoRequest and posts it. The request shape depends on TipoTrasiego
        /// and, for DESCARGAR and CAMBIAR, on whether Origen is set. The request always has
        /// PLANTACOD, TIPOTRASIEGO and NUMALBARAN, plus at most one of PROVEEDOR (BITR_ fields) or
        /// MERCANCIA (TRAS_ fields). Nothing is returned, so success is only the absence of an
        /// exception.
        /// </summary>
        public async Task SendTrasiego(TrasiegoInfo info)
        {
            string url = DataConstants.Endpoint + DataConstants.TrasiegosURL;

            // Planta and Albaran are dereferenced without checks. Both must be set, or the method
            // fails before any request is sent.
            var request = new CreateTrasiegoRequest();
            request.PLANTACOD = info.Planta.PlantaCod;
            request.TIPOTRASIEGO = info.TipoTrasiego;
            request.NUMALBARAN = info.Albaran.NUMALBARAN;
            // A TipoTrasiego that matches none of the four constants passes through the switch
            // untouched. The request is then posted with only the three common fields set.
            switch (info.TipoTrasiego)
            {
                case TrasiegoInfo.TIPO_TRASIEGO_DESCARGAR:
                    // Without an Origen there is no pajera code for TRAS_PAJERAORIGEN, so the
                    // PROVEEDOR shape is used instead, with the Gruista sent as conductor.
                    if (info.Origen == null)
                    {
                        // OrigenDescarga and Matricula may be null here; the ?. operator sends
                        // null for them. Gruista, TipoBiomasa, TipoPaca, Destino and Empresa are
                        // read directly and must be set. TipoDescarga.Value is read directly, so
                        // it must hold a value: true is sent as "N" and false as "P". This shape
                        // sends no BITR_PESOTM.
                        request.PROVEEDOR = new ProveedorData()
                        {
                            BITR_CONDUCTOR = info.Gruista.GruistaCod,
                            BITR_NUMPACAS = info.NumPacas,
                            BITR_TIPOBIOMASA = info.TipoBiomasa.TipoBiomasaCod,
                            BITR_TIPOPACA = info.TipoPaca.TipoPacaCod,
                            BITR_PAJERADESTINO = info.Destino.Codigo,
                            BITR_TRANSPORTISTA = info.Empresa.EmpresaCod,
                            BITR_FHUTC = info.Date.ToString("yyyy-MM-dd'T'HH:mm:ss"),
                            BITR_PROCEDENCIA = info.OrigenDescarga?.Codigo,
                            BITR_PESOKGDESCARGADO = info.KilosDescargados,
                            BITR_HUMEDAD = info.Humedad,
                            BITR_TIPODESCARGA = info.TipoDescarga.Value ? "N" : "P",
                            BITR_MATRICULA = info.Matricula?.MatriculaCod
                        };
                    }
                    else
                    {
                        // Chofer, Gruista, Matricula and Origen are read without null checks here,
                        // so all of them must be set. The date is formatted with a fixed pattern:
                        // year-month-day, a literal T, 24-hour time to the second, with no
                        // fraction and no zone suffix. No time zone conversion of info.Date
                        // happens in this method.
                        request.MERCANCIA = new MercanciaData()
                        {
                            TRAS_CONDUCTOR = info.Chofer.ChoferCod,
                            TRAS_NUMPACAS = info.NumPacas,
                            TRAS_TIPOBIOMASA = info.TipoBiomasa.TipoBiomasaCod,
                            TRAS_TIPOPACA = info.TipoPaca.TipoPacaCod,
                            TRAS_PAJERADESTINO = info.Destino.Codigo,
                            TRAS_TRANSPORTISTA = info.Empresa.EmpresaCod,
                            TRAS_MAQUINISTA = info.Gruista.GruistaCod,
                            TRAS_MATRICULA = info.Matricula.MatriculaCod,
                            TRAS_PAJERAORIGEN = info.Origen.Codigo,
                            TRAS_FHUTC = info.Date.ToString("yyyy-MM-dd'T'HH:mm:ss"),
                            TRAS_HUMEDAD = info.Humedad,
                            TRAS_PESOKGDESCARGADO = info.KilosDescargados,
                            TRAS_PESOTMDESCARGAR = this.CalcularPesoTm(info.PesoTm)
                        };
                    }

                    break;

                // Splits on Origen the same way as DESCARGAR. The PROVEEDOR shape differs, though:
                // it sends PesoTm unchanged as BITR_PESOTM and sends no BITR_TIPODESCARGA, so
                // TipoDescarga is not read in this case.
                case TrasiegoInfo.TIPO_TRASIEGO_CAMBIAR:
                    if (info.Origen == null)
                    {
                        request.PROVEEDOR = new ProveedorData()
                        {
                            BITR_CONDUCTOR = info.Gruista.GruistaCod,
                            BITR_NUMPACAS = info.NumPacas,
                            BITR_TIPOBIOMASA = info.TipoBiomasa.TipoBiomasaCod,
                            BITR_TIPOPACA = info.TipoPaca.TipoPacaCod,
                            BITR_PAJERADESTINO = info.Destino.Codigo,
                            BITR_TRANSPORTISTA = info.Empresa.EmpresaCod,
                            BITR_FHUTC = info.Date.ToString("yyyy-MM-dd'T'HH:mm:ss"),
                            BITR_PROCEDENCIA = info.OrigenDescarga?.Codigo,
                            BITR_PESOTM = info.PesoTm,
                            BITR_PESOKGDESCARGADO = info.KilosDescargados,
                            BITR_HUMEDAD = info.Humedad,
                            BITR_MATRICULA = info.Matricula?.MatriculaCod
                        };
                    }
                    else
                    {
                        // The three MERCANCIA blocks in this switch set the same fields from the
                        // same sources. They stay consistent only if they are edited together.
                        request.MERCANCIA = new MercanciaData()
                        {
                            TRAS_CONDUCTOR = info.Chofer.ChoferCod,
                            TRAS_NUMPACAS = info.NumPacas,
                            TRAS_TIPOBIOMASA = info.TipoBiomasa.TipoBiomasaCod,
                            TRAS_TIPOPACA = info.TipoPaca.TipoPacaCod,
                            TRAS_PAJERADESTINO = info.Destino.Codigo,
                            TRAS_TRANSPORTISTA = info.Empresa.EmpresaCod,
                            TRAS_MAQUINISTA = info.Gruista.GruistaCod,
                            TRAS_MATRICULA = info.Matricula.MatriculaCod,
                            TRAS_PAJERAORIGEN = info.Origen.Codigo,
                            TRAS_FHUTC = info.Date.ToString("yyyy-MM-dd'T'HH:mm:ss"),
                            TRAS_HUMEDAD = info.Humedad,
                            TRAS_PESOKGDESCARGADO = info.KilosDescargados,
                            TRAS_PESOTMDESCARGAR = this.CalcularPesoTm(info.PesoTm)
                        };
                    }

                    break;

                // RECOLOCAR always uses PROVEEDOR, whether or not Origen is set. The conductor
                // comes from Chofer through ?., so a missing Chofer sends null, and no Gruista is
                // read. PesoTm is sent unconverted.
                case TrasiegoInfo.TIPO_TRASIEGO_RECOLOCAR:
                    request.PROVEEDOR = new ProveedorData()
                    {
                        BITR_CONDUCTOR = info.Chofer?.ChoferCod,
                        BITR_NUMPACAS = info.NumPacas,
                        BITR_TIPOBIOMASA = info.TipoBiomasa.TipoBiomasaCod,
                        BITR_TIPOPACA = info.TipoPaca.TipoPacaCod,
                        BITR_PAJERADESTINO = info.Destino.Codigo,
                        BITR_TRANSPORTISTA = info.Empresa.EmpresaCod,
                        BITR_FHUTC = info.Date.ToString("yyyy-MM-dd'T'HH:mm:ss"),
                        BITR_PROCEDENCIA = info.OrigenDescarga?.Codigo,
                        BITR_PESOTM = info.PesoTm,
                        BITR_PESOKGDESCARGADO = info.KilosDescargados,
                        BITR_HUMEDAD = info.Humedad,
                        BITR_MATRICULA = info.Matricula?.MatriculaCod
                    };
                    break;

                // COMPLETAR always uses MERCANCIA, without the Origen check the first two cases
                // make. Origen, Chofer, Gruista and Matricula must therefore all be set.
                case TrasiegoInfo.TIPO_TRASIEGO_COMPLETAR:
                    request.MERCANCIA = new MercanciaData()
                    {
                        TRAS_CONDUCTOR = info.Chofer.ChoferCod,
                        TRAS_NUMPACAS = info.NumPacas,
                        TRAS_TIPOBIOMASA = info.TipoBiomasa.TipoBiomasaCod,
                        TRAS_TIPOPACA = info.TipoPaca.TipoPacaCod,
                        TRAS_PAJERADESTINO = info.Destino.Codigo,
                        TRAS_TRANSPORTISTA = info.Empresa.EmpresaCod,
                        TRAS_MAQUINISTA = info.Gruista.GruistaCod,
                        TRAS_MATRICULA = info.Matricula.MatriculaCod,
                        TRAS_PAJERAORIGEN = info.Origen.Codigo,
                        TRAS_FHUTC = info.Date.ToString("yyyy-MM-dd'T'HH:mm:ss"),
                        TRAS_HUMEDAD = info.Humedad,
                        TRAS_PESOKGDESCARGADO = info.KilosDescargados,
                        TRAS_PESOTMDESCARGAR = this.CalcularPesoTm(info.PesoTm)
                    };
                    break;
            }

            // Posts the request with the CreateTrasiegoRequest body type. The BaseResponse is used
            // only for the error check that follows.
            BaseResponse response = await this.MakeSessionHttpCall<BaseResponse, CreateTrasiegoRequest>(url, HttpVerbMethod.Post, request).ConfigureAwait(false);

            if (response.HasError)
            {
                throw new ApiException() { Code = response.status, Error = response.Message };
            }
        }

        /// <summary>
        /// Maps the domain Pajera to its wire form, wraps it as SendPajeraRequest.Pajera and posts
        /// it. The result is mapped from response.Data, not copied from the argument, so any values
        /// the server returns appear only in the returned object.
        /// </summary>
        public async Task<Pajera> SendPajera(Pajera info)
        {
            string url = DataConstants.Endpoint + DataConstants.PajeraURL;

            var request = new SendPajeraRequest();
            request.Pajera = StoresMapper.MapPajeraData(info);

            SendPajerasResponse response = await this.MakeSessionHttpCall<SendPajerasResponse, SendPajeraRequest>(url, HttpVerbMethod.Post, request).ConfigureAwait(false);

            if (response.HasError)
            {
                throw new ApiException() { Code = response.status, Error = response.Message };
            }

            Pajera data = StoresMapper.MapPajera(response.Data);

            return data;
        }

        /// <summary>
        /// Same round trip as SendPajera for providers. The DTO goes in the PajeraProveedor
        /// property and is posted to ProviderURL.
        /// </summary>
        public async Task<Provider> SendProvider(Provider info)
        {
            string url = DataConstants.Endpoint + DataConstants.ProviderURL;

            var request = new SendProviderRequest();
            request.PajeraProveedor = StoresMapper.MapProviderData(info);

            SendProvidersResponse response = await this.MakeSessionHttpCall<SendProvidersResponse, SendProviderRequest>(url, HttpVerbMethod.Post, request).ConfigureAwait(false);

            if (response.HasError)
            {
                throw new ApiException() { Code = response.status, Error = response.Message };
            }

            Provider data = StoresMapper.MapProvider(response.Data);

            return data;
        }

        /// <summary>
        /// Despite the singular name, this returns a list, mapped by MapAlbaranList from
        /// AlbaranURL.
        /// </summary>
        public async Task<IEnumerable<Albaran>> GetAlbaran()
        {
            string url = DataConstants.Endpoint + DataConstants.AlbaranURL;

            AlbaranResponse response = await this.MakeSessionHttpCall<AlbaranResponse, string>(url, HttpVerbMethod.Get, null).ConfigureAwait(false);

            if (response.HasError)
            {
                throw new ApiException() { Code = response.status, Error = response.Message };
            }

            IEnumerable<Albaran> data = StoresMapper.MapAlbaranList(response.Data);

            return data;
        }

        /// <summary>
        /// Also returns a list despite the singular name, mapped by MapUsuarioList from UsuarioURL.
        /// </summary>
        public async Task<IEnumerable<Usuario>> GetUsuario()
        {
            string url = DataConstants.Endpoint + DataConstants.UsuarioURL;

            UsuarioResponse response = await this.MakeSessionHttpCall<UsuarioResponse, string>(url, HttpVerbMethod.Get, null).ConfigureAwait(false);

            if (response.HasError)
            {
                throw new ApiException() { Code = response.status, Error = response.Message };
            }

            IEnumerable<Usuario> data = StoresMapper.MapUsuarioList(response.Data);

            return data;
        }

        /// <summary>
        /// Fetches raw transfer records, then lets the mapper resolve their codes against the
        /// lookup lists passed in. This method fetches none of those lists itself; they reach the
        /// mapper exactly as received.
        /// </summary>
        public async Task<IEnumerable<TrasiegoInfo>> GetTrasiegos(
                                                    IEnumerable<Planta> plants,
                                                    IEnumerable<Empresa> empresas,
                                                    IEnumerable<Chofer> chofers,
                                                    IEnumerable<Matricula> matriculas,
                                                    IEnumerable<TipoBiomasa> biomasas,
                                                    IEnumerable<TipoPaca> pacas,
                                                    IEnumerable<Gruista> gruistas,
                                                    IEnumerable<ProcedenciaOrigen> procedencias,
                                                    IEnumerable<Sitio> sitios)
        {
            string url = DataConstants.Endpoint + DataConstants.GetTrasiegosURL;

            TrasiegosResponse response = await this.MakeSessionHttpCall<TrasiegosResponse, string>(url, HttpVerbMethod.Get, null).ConfigureAwait(false);

            if (response.HasError)
            {
                throw new ApiException() { Code = response.status, Error = response.Message };
            }

            // The argument order must match MapTrasiegoList's parameters. Only this method passes
            // a sitios list; GetTraslados takes none.
            IEnumerable<TrasiegoInfo> data = StoresMapper.MapTrasiegoList(response.Data, plants, empresas, chofers, matriculas, biomasas, pacas, gruistas, procedencias, sitios);

            return data;
        }

        /// <summary>
        /// Reads GetTrasladosURL and maps through MapTrasladoList, but returns the same
        /// TrasiegoInfo type as GetTrasiegos. It takes the same lookup lists, except sitios.
        /// </summary>
        public async Task<IEnumerable<TrasiegoInfo>> GetTraslados(
                                                    IEnumerable<Planta> plants,
                                                    IEnumerable<Empresa> empresas,
                                                    IEnumerable<Chofer> chofers,
                                                    IEnumerable<Matricula> matriculas,
                                                    IEnumerable<TipoBiomasa> biomasas,
                                                    IEnumerable<TipoPaca> pacas,
                                                    IEnumerable<Gruista> gruistas,
                                                    IEnumerable<ProcedenciaOrigen> procedencias)
        {
            string url = DataConstants.Endpoint + DataConstants.GetTrasladosURL;

            TrasladosResponse response = await this.MakeSessionHttpCall<TrasladosResponse, string>(url, HttpVerbMethod.Get, null).ConfigureAwait(false);

            if (response.HasError)
            {
                throw new ApiException() { Code = response.status, Error = response.Message };
            }

            IEnumerable<TrasiegoInfo> data = StoresMapper.MapTrasladoList(
                                                        response.Data,
                                                        plants,
                                                        empresas,
                                                        chofers,
                                                        matriculas,
                                                        biomasas,
                                                        pacas,
                                                        gruistas,
                                                        procedencias);

            return data;
        }

        /// <summary>
        /// The list returned here is the sitios argument that GetTrasiegos expects.
        /// </summary>
        public async Task<IEnumerable<Sitio>> GetSitios()
        {
            string url = DataConstants.Endpoint + DataConstants.SitioURL;

            SitioResponse response = await this.MakeSessionHttpCall<SitioResponse, string>(url, HttpVerbMethod.Get, null).ConfigureAwait(false);

            if (response.HasError)
            {
                throw new ApiException() { Code = response.status, Error = response.Message };
            }

            IEnumerable<Sitio> data = StoresMapper.MapSitioList(response.Data);

            return data;
        }

        /// <summary>
        /// Converts the value passed in as info.PesoTm by dividing it by 1000 and rounding to six
        /// decimal places. For example, 1234.5678 becomes 1.2345678, which is sent as 1.234568, and
        /// 2500 is sent as 2.5.
        /// </summary>
        private double? CalcularPesoTm(double? pesoKg)
        {
            // A null input makes the lifted division return null instead of throwing, and the
            // result stays null.
            double? result = pesoKg / 1000;

            if (result != null)
            {
                // Math.Round takes a non-nullable double, hence the null check and .Value. At an
                // exact midpoint it rounds to even by default.
                result = System.Math.Round(result.Value, 6);
            }

            return result;
        }
    }
}
