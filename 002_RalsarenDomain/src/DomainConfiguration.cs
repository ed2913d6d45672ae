/*
 * Registers the domain layer's shared objects with Splat's service locator: one messenger hub,
 * each use case and the AppSession model, each as a lazy singleton. Nothing is built during Init;
 * each factory runs the first time its type is resolved, and every later resolve returns that same
 * instance, so any state a use case keeps in its fields is shared by all callers. The use-case
 * constructors resolve their own repositories and services from the locator, so those must be
 * registered somewhere before a use case is first resolved, though not necessarily before Init
 * runs.
 */
using Ralsaren.Domain.Model;
using Ralsaren.Domain.Repository;
using Ralsaren.Domain.Services;
using Ralsaren.Domain.UseCase;
using Messenger;
using Splat;

namespace Ralsaren.Domain
{
    /// <summary>
    /// Static entry point for the domain's registrations; it holds no state of its own, everything
    /// lives in Locator.CurrentMutable.
    /// </summary>
    public static class DomainConfiguration
    {

        /// <summary>
        /// Must finish before any code calls Locator.Current.GetService for one of these types, or
        /// that call finds no registration. Because every registration is lazy, the order of the
        /// lines below does not matter, even where one use case resolves another in its
        /// constructor.
        /// </summary>
        public static void Init()
        {
            // Registered against the IMessenger interface rather than the concrete hub, so
            // consumers such as DeleteDocumentoUseCase resolve it by interface and all share a
            // single hub.
            Locator.CurrentMutable.RegisterLazySingleton<IMessenger>(() => new MessengerHub());
            Locator.CurrentMutable.RegisterLazySingleton<LoginUseCase>(() => new LoginUseCase());
            Locator.CurrentMutable.RegisterLazySingleton<LogoutUseCase>(() => new LogoutUseCase());
            Locator.CurrentMutable.RegisterLazySingleton<UpdateDataUseCase>(() => new UpdateDataUseCase());
            // DeleteDocumentoUseCase resolves this instance in its constructor and starts it after
            // queuing a deletion, so both work with the same object.
            Locator.CurrentMutable.RegisterLazySingleton<SincroPendingUseCase>(() => new SincroPendingUseCase());
            //Store
            Locator.CurrentMutable.RegisterLazySingleton<GetPendingSincroUseCase>(() => new GetPendingSincroUseCase());
            Locator.CurrentMutable.RegisterLazySingleton<GetStoresUseCase>(() => new GetStoresUseCase());
            Locator.CurrentMutable.RegisterLazySingleton<GetProileUseCase>(() => new GetProileUseCase());
            Locator.CurrentMutable.RegisterLazySingleton<GeneratePDFUseCase>(() => new GeneratePDFUseCase());
            Locator.CurrentMutable.RegisterLazySingleton<GetLastUpdateUseCase>(() => new GetLastUpdateUseCase());

            Locator.CurrentMutable.RegisterLazySingleton<GetTiposPacaUseCase>(() => new GetTiposPacaUseCase());
            Locator.CurrentMutable.RegisterLazySingleton<GetGruposCultivoUseCase>(() => new GetGruposCultivoUseCase());
            Locator.CurrentMutable.RegisterLazySingleton<GetPropietariosUseCase>(() => new GetPropietariosUseCase());
            Locator.CurrentMutable.RegisterLazySingleton<GetLocalizationUseCase>(() => new GetLocalizationUseCase());
            Locator.CurrentMutable.RegisterLazySingleton<GetCampaniasUseCase>(() => new GetCampaniasUseCase());
            Locator.CurrentMutable.RegisterLazySingleton<GetChofersUseCase>(() => new GetChofersUseCase());
            Locator.CurrentMutable.RegisterLazySingleton<GetCultivosUseCase>(() => new GetCultivosUseCase());
            Locator.CurrentMutable.RegisterLazySingleton<GetEmpacadoresUseCase>(() => new GetEmpacadoresUseCase());
            Locator.CurrentMutable.RegisterLazySingleton<GetGruistasUseCase>(() => new GetGruistasUseCase());
            Locator.CurrentMutable.RegisterLazySingleton<GetMatriculasUseCase>(() => new GetMatriculasUseCase());
            Locator.CurrentMutable.RegisterLazySingleton<GetPlantasUseCase>(() => new GetPlantasUseCase());
            Locator.CurrentMutable.RegisterLazySingleton<GetProcedenciasOrigenUseCase>(() => new GetProcedenciasOrigenUseCase());
            Locator.CurrentMutable.RegisterLazySingleton<GetTiposBiomasaUseCase>(() => new GetTiposBiomasaUseCase());

            // This use case and the two Navarra consultation use cases below resolve
            // ICatastroRepository when first built, which therefore has to be registered by then.
            Locator.CurrentMutable.RegisterLazySingleton<ConsultaCatastroInfoUseCase>(() => new ConsultaCatastroInfoUseCase());

            Locator.CurrentMutable.RegisterLazySingleton<GetEmpresasUseCase>(() => new GetEmpresasUseCase());

            Locator.CurrentMutable.RegisterLazySingleton<SaveTrasiegoUseCase>(() => new SaveTrasiegoUseCase());
            Locator.CurrentMutable.RegisterLazySingleton<SavePajeraUseCase>(() => new SavePajeraUseCase());
            Locator.CurrentMutable.RegisterLazySingleton<SaveProviderUseCase>(() => new SaveProviderUseCase());
            Locator.CurrentMutable.RegisterLazySingleton<SaveSincroUseCase>(() => new SaveSincroUseCase());

            Locator.CurrentMutable.RegisterLazySingleton<GetVendedoresUseCase>(() => new GetVendedoresUseCase());

            //Detalle
            Locator.CurrentMutable.RegisterLazySingleton<GetAdjuntoUseCase>(() => new GetAdjuntoUseCase());
            Locator.CurrentMutable.RegisterLazySingleton<GetAlbaranUseCase>(() => new GetAlbaranUseCase());
            Locator.CurrentMutable.RegisterLazySingleton<GetUsuariosUseCase>(() => new GetUsuariosUseCase());
            Locator.CurrentMutable.RegisterLazySingleton<ConsultaNavarraInfoUseCase>(() => new ConsultaNavarraInfoUseCase());
            Locator.CurrentMutable.RegisterLazySingleton<ConsultaNavarraMunicipioUseCase>(() => new ConsultaNavarraMunicipioUseCase());

            //Documents
            Locator.CurrentMutable.RegisterLazySingleton<DeleteDocumentoUseCase>(() => new DeleteDocumentoUseCase());
            Locator.CurrentMutable.RegisterLazySingleton<GetTrasiegosUseCase>(() => new GetTrasiegosUseCase());
            Locator.CurrentMutable.RegisterLazySingleton<GetStoresByIDUseCase>(() => new GetStoresByIDUseCase());
            // Reads documents from local storage; GetDocumentDataUseCase fetches one document
            // through the document repository instead.
            Locator.CurrentMutable.RegisterLazySingleton<GetDocumentsUseCase>(() => new GetDocumentsUseCase());
            Locator.CurrentMutable.RegisterLazySingleton<GetDocumentDataUseCase>(() => new GetDocumentDataUseCase());
            Locator.CurrentMutable.RegisterLazySingleton<GetSitiosUseCase>(() => new GetSitiosUseCase());

            // Providers
            Locator.CurrentMutable.RegisterLazySingleton<GetProvidersUseCase>(() => new GetProvidersUseCase());

            //Model
            Locator.CurrentMutable.RegisterLazySingleton(() => new AppSession());
        }
    }
}
