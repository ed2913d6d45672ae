/*
 * Refreshes local SQLite tables with lists downloaded through the stores repository. It first runs
 * the pending-sync use case and stops on its error. Then, when forced or when no successful
 * refresh has run today, it fetches each list, clears that table and inserts the new rows,
 * publishing progress text before and after each step. The session user's ROL decides whether
 * trasiegos and traslados, pajeras with their provider data, or both are downloaded. The time of a
 * completed run is stored in settings, and any exception becomes an error response instead of
 * propagating.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Domain.Services;
using Messenger;
using Microsoft.AppCenter.Crashes;
using Splat;
using Ralsaren.Domain.Repository;
using Ralsaren.Domain.Messages;
using Ralsaren.Domain.Model;
using Ralsaren.Domain.Model.Base;
using Ralsaren.Domain.Model.StoreModel;

namespace Ralsaren.Domain.UseCase
{
    /// <summary>
    /// Every dependency is resolved through Splat's Locator, so they must be registered before an
    /// instance is constructed.
    /// </summary>
    public class UpdateDataUseCase
    {
        /// <summary>
        /// Source of every downloaded list; each fetch is awaited before its table is touched.
        /// </summary>
        IStoresRepository storesRepository;
        IDocumentRepository documentsRepository;
        ISQLiteRepository sqliteRepository;
        ISettingsService settingsService;
        /// <summary>
        /// Run at the start of each Execute, whether or not the download later runs.
        /// </summary>
        SincroPendingUseCase sincroPendingUseCase;
        /// <summary>
        /// Receives the UpdateTextMessage progress texts, one before and one after each download
        /// step.
        /// </summary>
        IMessenger messenger;

        public UpdateDataUseCase()
        {
            storesRepository = Locator.Current.GetService<IStoresRepository>();
            documentsRepository = Locator.Current.GetService<IDocumentRepository>();
            sqliteRepository = Locator.Current.GetService<ISQLiteRepository>();
            settingsService = Locator.Current.GetService<ISettingsService>();
            sincroPendingUseCase = Locator.Current.GetService<SincroPendingUseCase>();
            messenger = Locator.Current.GetService<IMessenger>();
        }

        /// <summary>
        /// force skips the once-per-day check; erase is only passed through to the pending-sync use
        /// case.
        /// </summary>
        public async Task<TaskGenericResponse> Execute(bool force = false, bool erase = false)
        {
            // Compared as a yyyyMMdd string, so two local times on the same calendar day are equal
            // whatever their hours.
            var today = DateTime.Now.ToString("yyyyMMdd");
            // Stored as DateTime ticks; -1 is returned when the key was never written.
            var lastUpdateTicks = settingsService.GetValueOrDefault<long>("lastUpdate", -1);
            // Any value not above zero yields null, which later forces a download, just like a
            // different day would.
            string lastUpdate = lastUpdateTicks > 0 ? new DateTime(lastUpdateTicks).ToString("yyyyMMdd") : null;
            // Runs before any table is cleared, and the early return below means a failed sync
            // leaves every local table untouched.
            TaskGenericResponse ok = await sincroPendingUseCase.Execute(true, erase);

            // The profile is read before the error check but only used for the ROL branch further
            // down.
            AppSession appSession = Locator.Current.GetService<AppSession>();
            Profile userInfo = appSession.UserInfo;

            // An ErrorCode above zero counts as a failure; zero or below continues.
            if (ok.ErrorCode > 0)
            {
                return ok;
            }

            try
            {
                // Example: a run stored earlier today formats to the same string as today, so
                // nothing is downloaded and a fresh response is returned. An unset value or an
                // older day triggers the full refresh.
                if (force || lastUpdate == null || !lastUpdate.Equals(today))
                {
                    // CAMPAÑAS
                    messenger.Publish(new UpdateTextMessage(this) { Text = "Descargando campañas..." });
                    // Each list is awaited before its DeleteAll, so an exception from the fetch
                    // leaves that table with its previous rows. Tables already replaced earlier in
                    // this pass keep their new rows, and lastUpdate is not written, so the next
                    // call downloads everything again.
                    var campanias = await storesRepository.GetCampanias();
                    // OrderBy is deferred, so the sort runs on each enumeration, here in AddAll
                    // and again in Count.
                    campanias = campanias.OrderBy(x => x.FechaDesde);
                    // Clearing and then adding replaces the table's contents rather than merging,
                    // so rows absent from the new download disappear.
                    sqliteRepository.DeleteAll<Campania>();
                    sqliteRepository.AddAll<Campania>(campanias);
                    // Count is that of the downloaded sequence, not a count read back from the
                    // database.
                    messenger.Publish(new UpdateTextMessage(this) { Text = campanias.Count().ToString() + " campañas descargadas" });

                    // CHOFERES
                    messenger.Publish(new UpdateTextMessage(this) { Text = "Descargando chofers..." });
                    var chofers = await storesRepository.GetChofers();
                    chofers = chofers.OrderBy(x => x.ChoferNom);
                    sqliteRepository.DeleteAll<Chofer>();
                    sqliteRepository.AddAll<Chofer>(chofers);
                    messenger.Publish(new UpdateTextMessage(this) { Text = chofers.Count().ToString() + " chofers descargados" });

                    // EMPACADORES
                    messenger.Publish(new UpdateTextMessage(this) { Text = "Descargando empacadores..." });
                    var empacadores = await storesRepository.GetEmpacadores();
                    empacadores = empacadores.OrderBy(x => x.NombreTercero);
                    sqliteRepository.DeleteAll<Empacador>();
                    sqliteRepository.AddAll<Empacador>(empacadores);
                    messenger.Publish(new UpdateTextMessage(this) { Text = empacadores.Count().ToString() + " empacadores descargados" });

                    // CULTIVOS
                    messenger.Publish(new UpdateTextMessage(this) { Text = "Descargando cultivos..." });
                    var cultivos = await storesRepository.GetCultivos();
                    cultivos = cultivos.OrderBy(x => x.Orden);
                    sqliteRepository.DeleteAll<Cultivo>();
                    sqliteRepository.AddAll<Cultivo>(cultivos);
                    messenger.Publish(new UpdateTextMessage(this) { Text = cultivos.Count().ToString() + " cultivos descargados" });

                    // GRUISTAS
                    messenger.Publish(new UpdateTextMessage(this) { Text = "Descargando gruistas..." });
                    var gruistas = await storesRepository.GetGruistas();
                    gruistas = gruistas.OrderBy(x => x.GruistaNombre);
                    sqliteRepository.DeleteAll<Gruista>();
                    sqliteRepository.AddAll<Gruista>(gruistas);
                    messenger.Publish(new UpdateTextMessage(this) { Text = gruistas.Count().ToString() + " gruistas descargados" });

                    // MATRICULAS
                    messenger.Publish(new UpdateTextMessage(this) { Text = "Descargando matriculas..." });
                    var matriculas = await storesRepository.GetMatriculas();
                    matriculas = matriculas.OrderBy(x => x.MatriculaCod);
                    sqliteRepository.DeleteAll<Matricula>();
                    sqliteRepository.AddAll<Matricula>(matriculas);
                    messenger.Publish(new UpdateTextMessage(this) { Text = matriculas.Count().ToString() + " matriculas descargadas" });

                    // SITIOS
                    messenger.Publish(new UpdateTextMessage(this) { Text = "Descargando sitios..." });
                    // sitios is later passed to GetTrasiegos but not to GetTraslados.
                    var sitios = await storesRepository.GetSitios();
                    sitios = sitios.OrderBy(x => x.Nombre);
                    sqliteRepository.DeleteAll<Sitio>();
                    sqliteRepository.AddAll<Sitio>(sitios);
                    messenger.Publish(new UpdateTextMessage(this) { Text = sitios.Count().ToString() + " sitios descargadas" });

                    // PLANTAS
                    messenger.Publish(new UpdateTextMessage(this) { Text = "Descargando plantas..." });
                    var plantas = await storesRepository.GetPlantas();
                    plantas = plantas.OrderBy(x => x.PlantaNom);
                    sqliteRepository.DeleteAll<Planta>();
                    sqliteRepository.AddAll<Planta>(plantas);
                    messenger.Publish(new UpdateTextMessage(this) { Text = plantas.Count().ToString() + " plantas descargadas" });

                    // ORIGENES TRASIEGOS
                    messenger.Publish(new UpdateTextMessage(this) { Text = "Descargando origenes trasiegos..." });
                    var procedenciasOrigen = await storesRepository.GetProcedenciasOrigen();
                    procedenciasOrigen = procedenciasOrigen.OrderBy(x => x.Campania);
                    sqliteRepository.DeleteAll<ProcedenciaOrigen>();
                    sqliteRepository.AddAll<ProcedenciaOrigen>(procedenciasOrigen);
                    messenger.Publish(new UpdateTextMessage(this) { Text = procedenciasOrigen.Count().ToString() + " origenes trasiegos descargados" });

                    // TIPOS BIOMASA
                    messenger.Publish(new UpdateTextMessage(this) { Text = "Descargando tipos biomasa..." });
                    var tiposBiomasa = await storesRepository.GetTiposBiomasa();
                    tiposBiomasa = tiposBiomasa.OrderBy(x => x.TipoBiomasaNombre);
                    sqliteRepository.DeleteAll<TipoBiomasa>();
                    sqliteRepository.AddAll<TipoBiomasa>(tiposBiomasa);
                    messenger.Publish(new UpdateTextMessage(this) { Text = tiposBiomasa.Count().ToString() + " tipos biomasa descargados" });

                    // TIPOS PACA
                    messenger.Publish(new UpdateTextMessage(this) { Text = "Descargando tipos paca..." });
                    var tiposPaca = await storesRepository.GetTiposPaca();
                    tiposPaca = tiposPaca.OrderBy(x => x.Orden);
                    sqliteRepository.DeleteAll<TipoPaca>();
                    sqliteRepository.AddAll<TipoPaca>(tiposPaca);
                    messenger.Publish(new UpdateTextMessage(this) { Text = tiposPaca.Count().ToString() + " tipos paca descargados" });

                    // GRUPOS CULTIVO
                    messenger.Publish(new UpdateTextMessage(this) { Text = "Descargando grupos cultivo..." });
                    var gruposCultivo = await storesRepository.GetGruposCultivo();
                    gruposCultivo = gruposCultivo.OrderBy(x => x.GrupoCultivoNom);
                    sqliteRepository.DeleteAll<GrupoCultivo>();
                    sqliteRepository.AddAll<GrupoCultivo>(gruposCultivo);
                    messenger.Publish(new UpdateTextMessage(this) { Text = gruposCultivo.Count().ToString() + " grupos cultivo descargados" });

                    // PROPIETARIOS
                    messenger.Publish(new UpdateTextMessage(this) { Text = "Descargando propietarios..." });
                    var propietarios = await storesRepository.GetPropietarios();
                    propietarios = propietarios.OrderBy(x => x.NombreTercero);
                    sqliteRepository.DeleteAll<Propietario>();
                    sqliteRepository.AddAll<Propietario>(propietarios);
                    messenger.Publish(new UpdateTextMessage(this) { Text = propietarios.Count().ToString() + " propietarios descargados" });

                    // PAISES
                    messenger.Publish(new UpdateTextMessage(this) { Text = "Descargando paises..." });
                    var paises = await storesRepository.GetPaises();
                    // Unlike most lists, paises is stored in the order the repository returns it.
                    sqliteRepository.DeleteAll<Pais>();
                    sqliteRepository.AddAll<Pais>(paises);
                    messenger.Publish(new UpdateTextMessage(this) { Text = paises.Count().ToString() + " paises descargados" });

                    // CCAA
                    messenger.Publish(new UpdateTextMessage(this) { Text = "Descargando comunidades..." });
                    var comunidades = await storesRepository.GetComunidadesAutonomas();
                    comunidades = comunidades.OrderBy(x => x.CCAANom);
                    sqliteRepository.DeleteAll<ComunidadAutonoma>();
                    sqliteRepository.AddAll<ComunidadAutonoma>(comunidades);
                    messenger.Publish(new UpdateTextMessage(this) { Text = comunidades.Count().ToString() + " comunidades descargadas" });

                    // PROVINCIAS
                    messenger.Publish(new UpdateTextMessage(this) { Text = "Descargando provincias..." });
                    var provincias = await storesRepository.GetProvincias();
                    provincias = provincias.OrderBy(x => x.ProvinciaNom);
                    sqliteRepository.DeleteAll<Provincia>();
                    sqliteRepository.AddAll<Provincia>(provincias);
                    messenger.Publish(new UpdateTextMessage(this) { Text = provincias.Count().ToString() + " provincias descargadas" });

                    // MUNICIPIOS
                    messenger.Publish(new UpdateTextMessage(this) { Text = "Descargando municipios..." });
                    var municipios = await storesRepository.GetMunicipios();
                    municipios = municipios.OrderBy(x => x.MunicipioNom);
                    sqliteRepository.DeleteAll<Municipio>();
                    sqliteRepository.AddAll<Municipio>(municipios);
                    messenger.Publish(new UpdateTextMessage(this) { Text = municipios.Count().ToString() + " municipios descargados" });

                    // EMPRESAS
                    messenger.Publish(new UpdateTextMessage(this) { Text = "Descargando empresas..." });
                    var empresas = await storesRepository.GetEmpresas();
                    empresas = empresas.OrderBy(x => x.EmpresaNombre);
                    sqliteRepository.DeleteAll<Empresa>();
                    sqliteRepository.AddAll<Empresa>(empresas);
                    messenger.Publish(new UpdateTextMessage(this) { Text = empresas.Count().ToString() + " empresas descargadas" });

                    // VENDEDORES
                    messenger.Publish(new UpdateTextMessage(this) { Text = "Descargando vendedores..." });
                    var vendedores = await storesRepository.GetVendedores();
                    vendedores = vendedores.OrderBy(x => x.NombreTercero);
                    sqliteRepository.DeleteAll<Vendedor>();
                    sqliteRepository.AddAll<Vendedor>(vendedores);
                    messenger.Publish(new UpdateTextMessage(this) { Text = vendedores.Count().ToString() + " vendedores descargados" });

                    // ALBARANES
                    messenger.Publish(new UpdateTextMessage(this) { Text = "Descargando ids albaran..." });
                    // albaranes and usuarios are also stored without sorting.
                    var albaranes = await storesRepository.GetAlbaran();
                    sqliteRepository.DeleteAll<Albaran>();
                    sqliteRepository.AddAll<Albaran>(albaranes);
                    messenger.Publish(new UpdateTextMessage(this) { Text = albaranes.Count().ToString() + " ids albaran descargados" });

                    // USUARIOS
                    messenger.Publish(new UpdateTextMessage(this) { Text = "Descargando usuarios..." });
                    var usuarios = await storesRepository.GetUsuario();
                    sqliteRepository.DeleteAll<Usuario>();
                    sqliteRepository.AddAll<Usuario>(usuarios);
                    messenger.Publish(new UpdateTextMessage(this) { Text = usuarios.Count().ToString() + " usuarios descargados" });

                    // ROL 1 keeps only pajeras data and clears trasiegos; ROL 2 keeps only
                    // trasiegos and clears pajeras; any other value downloads both.
                    if (userInfo.ROL == 1)
                    {
                        // Trasiegos are cleared without being downloaded, so after this branch
                        // their table stays empty.
                        sqliteRepository.DeleteAllTrasiegos();
                        // PAJERAS
                        await GetPajeras();
                    }
                    else if (userInfo.ROL == 2)
                    {
                        // Pajeras are cleared, and GetPajeras is not called in this branch, so
                        // providers and terceros keep whatever rows they already had.
                        sqliteRepository.DeleteAllPajeras();
                        // TRASIEGOS Y TRASLADOS A PACAS
                        messenger.Publish(new UpdateTextMessage(this) { Text = "Descargando trasiegos..." });
                        // The lookup lists downloaded above are passed in, so these calls must
                        // stay after every list they receive.
                        var trasiegosAdmin = await storesRepository.GetTrasiegos(plantas, empresas, chofers, matriculas, tiposBiomasa, tiposPaca, gruistas, procedenciasOrigen, sitios);
                        // Traslados are fetched before the existing trasiegos are deleted, so a
                        // failure here keeps the old rows.
                        var trasladosAdmin = await storesRepository.GetTraslados(plantas, empresas, chofers, matriculas, tiposBiomasa, tiposPaca, gruistas, procedenciasOrigen);
                        sqliteRepository.DeleteAllTrasiegos();
                        // Both downloads go into one list and one AddTrasiegos call, trasiegos
                        // first and then traslados. Example: 10 trasiegos and 4 traslados report
                        // "14 trasiegos descargados".
                        List<TrasiegoInfo> allTrasiegosAdmin = new List<TrasiegoInfo>();
                        allTrasiegosAdmin.AddRange(trasiegosAdmin);
                        allTrasiegosAdmin.AddRange(trasladosAdmin);
                        sqliteRepository.AddTrasiegos(allTrasiegosAdmin);
                        messenger.Publish(new UpdateTextMessage(this) { Text = allTrasiegosAdmin.Count().ToString() + " trasiegos descargados" });
                    }
                    else
                    {
                        // TRASIEGOS A PACAS Y SILOS
                        messenger.Publish(new UpdateTextMessage(this) { Text = "Descargando trasiegos..." });
                        // Same as the ROL 2 branch, but followed by GetPajeras.
                        var trasiegos = await storesRepository.GetTrasiegos(plantas, empresas, chofers, matriculas, tiposBiomasa, tiposPaca, gruistas, procedenciasOrigen, sitios);
                        var traslados = await storesRepository.GetTraslados(plantas, empresas, chofers, matriculas, tiposBiomasa, tiposPaca, gruistas, procedenciasOrigen);
                        sqliteRepository.DeleteAllTrasiegos();
                        List<TrasiegoInfo> allTrasiegos = new List<TrasiegoInfo>();
                        allTrasiegos.AddRange(trasiegos);
                        allTrasiegos.AddRange(traslados);
                        sqliteRepository.AddTrasiegos(allTrasiegos);
                        messenger.Publish(new UpdateTextMessage(this) { Text = allTrasiegos.Count().ToString() + " trasiegos descargados" });
                        // PAJERAS
                        await GetPajeras();
                    }
                    
                    messenger.Publish(new UpdateTextMessage(this) { Text = "Descargando nombre documentos..." });
                    // Document names are gathered for all plantas before the table is cleared, so
                    // a failed request for any planta leaves the old documents in place.
                    List<Document> allDocs = new List<Document>();
                    // plantas is the deferred sorted sequence, so requests go one at a time in
                    // PlantaNom order, and allDocs keeps that grouping.
                    foreach (Planta p in plantas)
                    {
                        var docs = await documentsRepository.GetListDocuments(p.PlantaCod);
                        allDocs.AddRange(docs);
                    }
                    // Documents are replaced as a whole; a planta with no documents adds nothing.
                    sqliteRepository.DeleteAll<Document>();
                    sqliteRepository.AddAll<Document>(allDocs);
                    messenger.Publish(new UpdateTextMessage(this) { Text = allDocs.Count().ToString() + " documentos descargados" });

                    // Written only after every step above succeeded; this is what the same-day
                    // check at the top compares against.
                    settingsService.AddOrUpdateValue<long>("lastUpdate", DateTime.Now.Ticks);
                }
                // Returned both after a full refresh and when the refresh was skipped for today.
                return new TaskGenericResponse();
            }
            catch (Exception e)
            {
                // Every caught exception is reported to App Center before being converted into a
                // response.
                Crashes.TrackError(e);
                ApiException errorException = e as ApiException;
                if (errorException != null)
                {
                    // The exception's own Error property is overwritten with "generic_error" when
                    // it is null, so the response always carries a message.
                    if (errorException.Error == null) errorException.Error = "generic_error";
                    return new TaskGenericResponse() { ErrorCode = errorException.Code, Message = errorException.Error };
                }
                // Any other exception gets error code 600 and its own message, with
                // "generic_error" used when the message is null.
                return new TaskGenericResponse() { ErrorCode = 600, Message = e.Message == null ? "generic_error" : e.Message };
            }    
        }

        /// <summary>
        /// Besides pajeras, this also replaces proveedores and terceros, in that order. A failure
        /// in any fetch is caught by Execute's handler, leaving the later tables unchanged.
        /// </summary>
        private async Task GetPajeras()
        {
            messenger.Publish(new UpdateTextMessage(this) { Text = "Descargando pajeras..." });
            var pajeras = await storesRepository.GetPajeras();
            // Pajeras, providers and terceros are each downloaded before their own table is
            // cleared, so a failed fetch keeps that table's old rows.
            sqliteRepository.DeleteAllPajeras();
            sqliteRepository.AddPajeras(pajeras);
            messenger.Publish(new UpdateTextMessage(this) { Text = pajeras.Count().ToString() + " pajeras descargadas" });

            // PROVEEDORES
            messenger.Publish(new UpdateTextMessage(this) { Text = "Descargando proveedores..." });
            var providers = await storesRepository.GetProviders();
            // Providers are replaced through dedicated repository methods rather than the generic
            // DeleteAll and AddAll.
            sqliteRepository.DeleteAllProviders();
            sqliteRepository.AddProviders(providers);
            messenger.Publish(new UpdateTextMessage(this) { Text = providers.Count().ToString() + " proveedores descargados" });

            // DATOS PROVEEDORES
            messenger.Publish(new UpdateTextMessage(this) { Text = "Descargando datos de proveedores..." });
            // terceros are fetched and stored unsorted, as the repository returns them.
            var terceros = await storesRepository.GetTerceros();
            sqliteRepository.DeleteAll<Tercero>();
            sqliteRepository.AddAll<Tercero>(terceros);
            messenger.Publish(new UpdateTextMessage(this) { Text = terceros.Count().ToString() + " datos de proveedores descargados" });
        }
    }
}
