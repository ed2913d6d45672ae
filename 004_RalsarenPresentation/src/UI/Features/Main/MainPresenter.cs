/*
 * Drives the main screen: it loads the profile, plants, location master data and owners, runs a
 * data update, then shows the stores count and the role-based layout. Map requests arrive as
 * messenger messages and trigger ShowMap or ShowMapProvider, which enrich each store or provider
 * with totals, dates and names looked up in the dictionaries LoadInfo built. Subscriptions are
 * paired with the lifecycle: the map subscription lives from OnCreate to OnDestroy, and the
 * pending-sync subscription from OnResume to OnPause. Refresh and sync share a two-second click
 * throttle, and export, delete and refresh all end in LoadInfo with different flags.
 */
using System;
using System.Linq;
using Domain.Services;
using Presentation.UI.Base;
using Ralsaren.Domain.Messages;
using System.Collections.Generic;
using Ralsaren.Domain.Model.Base;
using Messenger;
using Ralsaren.Domain.Model;
using Ralsaren.Domain.UseCase;
using Ralsaren.Presentation.Navigation;
using System.Globalization;
using static Ralsaren.Domain.Model.Pajera;
using Ralsaren.Domain.Model.StoreModel;
using System.Threading.Tasks;
using Newtonsoft.Json;
using static Ralsaren.Domain.DomainConstants;
using Splat;

namespace Ralsaren.Presentation.UI.Features.Main
{
    public class MainPresenter : BasePresenter<MainUI, IMainNavigator>
    {
        /// <summary>
        /// MainMode picks which list the view shows; Rol is derived from the profile's numeric ROL
        /// in LoadInfo.
        /// </summary>
        public enum MainMode { Stores, Trasiegos, Providers }
        public enum Rol { Stores, Trasiegos, All }

        private IMessenger messenger;
        private GetPlantasUseCase getPlantasUseCase;
        /// <summary>
        /// Kept so OnDestroy can remove the OpenMapMessage subscription.
        /// </summary>
        private MessengerSubscriptionToken mapToken;

        private LogoutUseCase logoutUseCase;
        private UpdateDataUseCase updateDataUseCase;
        private GetPendingSincroUseCase getPendingSincroUseCase;
        private SincroPendingUseCase sincroPendingUseCase;
        private GetLastUpdateUseCase getLastUpdateUseCase;
        private GetPropietariosUseCase getPropietariosUseCase;
        private GetStoresUseCase getStoresUseCase;
        private GetProvidersUseCase getProvidersUseCase;
        private GetLocalizationUseCase getLocalizationUseCase;
        private SaveSincroUseCase saveSincroUseCase;

        private MainMode mode;
        private Rol rol;
        /// <summary>
        /// Lookup tables filled by LoadInfo and read by the map methods; their keys are
        /// concatenated location codes.
        /// </summary>
        private Dictionary<string, Provincia> provincias;
        private Dictionary<string, Municipio> municipios;
        private IEnumerable<Planta> plants;
        private List<Pajera> stores;
        private List<Provider> providers;
        private StatusType selectedStatus;
        private Dictionary<string, Propietario> propietarios;
        /// <summary>
        /// Set in every OnResume and released in OnPause, so the pending-sync handler only runs
        /// while the screen is resumed.
        /// </summary>
        private MessengerSubscriptionToken pendingToken;
        private string searchText;
        /// <summary>
        /// Guards mLastClickTime, which RefreshClicked and SincroClicked both read and write.
        /// </summary>
        private readonly object lockObj = new object();
        private long mLastClickTime = 0;

        public MainPresenter()
        {
            mode = MainMode.Stores;
            messenger = Locator.Current.GetService<IMessenger>();
            getPlantasUseCase = Locator.Current.GetService<GetPlantasUseCase>();
            logoutUseCase = Locator.Current.GetService<LogoutUseCase>();
            updateDataUseCase = Locator.Current.GetService<UpdateDataUseCase>();
            getPendingSincroUseCase = Locator.Current.GetService<GetPendingSincroUseCase>();
            sincroPendingUseCase = Locator.Current.GetService<SincroPendingUseCase>();
            getLastUpdateUseCase = Locator.Current.GetService<GetLastUpdateUseCase>();
            getStoresUseCase = Locator.Current.GetService<GetStoresUseCase>();
            getProvidersUseCase = Locator.Current.GetService<GetProvidersUseCase>();
            getLocalizationUseCase = Locator.Current.GetService<GetLocalizationUseCase>();
            getPropietariosUseCase = Locator.Current.GetService<GetPropietariosUseCase>();
            saveSincroUseCase = Locator.Current.GetService<SaveSincroUseCase>();
        }

        public override void OnCreate()
        {
            base.OnCreate();
            mapToken = messenger.Subscribe<OpenMapMessage>(OpenMapClicked);
            LoadInfo();
        }

        public override void OnDestroy()
        {
            messenger.Unsubscribe<OpenMapMessage>(mapToken);
            base.OnDestroy();
        }

        public override void OnResume()
        {
            base.OnResume();
            pendingToken = messenger.Subscribe<SincroPendingChangeMessage>(SincroPendingChange);
            // The handler ignores its argument, so calling it with null shows the current pending
            // count immediately on resume.
            SincroPendingChange(null);
        }

        public void EditSearchFocused()
        {
            // The search panel is opened only in Trasiegos mode.
            if (mode == MainMode.Trasiegos)
                View.ShowSearch(true);
        }

        public override void OnPause()
        {
            messenger.Unsubscribe<SincroPendingChangeMessage>(pendingToken);
            base.OnPause();
        }

        void SincroPendingChange(SincroPendingChangeMessage obj)
        {
            var pending = getPendingSincroUseCase.Execute().Count();
            View.SetPendingSincro(pending);
        }

        public void SearchTrasiegosChange()
        {
            var textSearch = View.GetSearchText();
            DateTime? startDate = View.GetStartDate();
            DateTime? endDate = View.GetEndDate();

            // Publishes the search text together with the optional date range, where either date
            // may be null.
            messenger.Publish(new SearchTrasiegoMessage(this) { SearchedText = textSearch , StartDate = startDate , EndDate = endDate});
        }

        private async Task LoadInfo(bool force = false, bool erase = false)
        {
            await Task.Delay(100);
            View.ShowUpdateLoading();

            // UserInfo is the profile that LoginPresenter stored in the AppSession before
            // navigating here.
            var userInfo = Locator.Current.GetService<Domain.Model.AppSession>().UserInfo;

            View.SetProfile(userInfo);

            // Cached for ShowMap, which matches each store to its plant.
            plants = getPlantasUseCase.Execute();

            IEnumerable<Provincia> responseProvincias = getLocalizationUseCase.ExecuteGetProvincias();
            IEnumerable<Municipio> responseMunicipios = getLocalizationUseCase.ExecuteGetMunicipios();

            provincias = new Dictionary<string, Provincia>();
            // Key is country + region + province codes joined as strings, e.g. "34"+"01"+"04"
            // gives "340104"; for a duplicate key the later entry replaces the earlier.
            foreach (var p in responseProvincias)
                provincias[p.PaisCod + p.CCAACod + p.ProvinciaCod] = p;

            municipios = new Dictionary<string, Municipio>();
            foreach (var m in responseMunicipios)
                municipios[m.PaisCod + m.CCAACod + m.ProvinciaCod + m.MunicipioCod.ToString()] = m;

            View.SetMasterData(provincias, municipios);

            IEnumerable<Propietario> responsePropietarios = getPropietariosUseCase.Execute();

            propietarios = new Dictionary<string, Propietario>();
            foreach (var p in responsePropietarios)
            {
                // Keyed by NIFTercero; a duplicate NIF keeps the last owner read.
                propietarios[p.NIFTercero] = p;
            }

            await Task.Delay(100);
            // RefreshClicked passes force true, and UpdateClean passes both force and erase true.
            TaskGenericResponse response = await updateDataUseCase.Execute(force, erase);

            View.HideUpdateLoading();

            // On error a dialog is shown, but the method still goes on to show the last update
            // time, the stores and the role.
            if (response.ErrorCode > 0)
            {
                View.ShowDialog(response.Message, "msg_ok", null);
            }
            View.SetLastUpdate(getLastUpdateUseCase.Execute());

            // Stores are stored as a list so StatusSelected can filter them later.
            stores = getStoresUseCase.Execute().ToList();
            View.SetStoresCount(stores.Count());

            // ROL 1, 2 and 3 map to Stores, Trasiegos and All; any other value keeps the previous
            // rol, which starts as Rol.Stores because that is the enum default.
            switch (userInfo.ROL)
            {
                case 1:
                    rol = Rol.Stores;
                    break;
                case 2:
                    rol = Rol.Trasiegos;
                    break;
                case 3:
                    rol = Rol.All;
                    break;
            }

            View.SetRol(rol, mode);
        }

        //Documents List
        public void ListDocClicked()
        {
            navigator.ShowDocuments();
        }

        public void SetMode(MainMode mainMode, bool force = false)
        {
            // Selecting the current mode again does nothing unless force is set.
            if (mode != mainMode || force)
            {
                mode = mainMode;
                switch (mode)
                {
                    case MainMode.Stores:
                        // The remembered search text is passed so the stores list reopens with the
                        // same filter.
                        View.ShowStores(searchText);
                        View.ShowSearch(false);
                        break;
                    case MainMode.Trasiegos:
                        View.ShowTrasiegos();
                        break;
                    case MainMode.Providers:
                        View.ShowProviders();
                        View.ShowSearch(false);
                        break;
                }
                View.SetSearchHint(mode);
            }
        }

        public void RefreshClicked()
        {
            lock (lockObj)
            {
                // Ticks are 100 ns, so 20,000,000 ticks is two seconds; for example, a refresh at
                // time t followed by a sync at t+1.5 s makes the sync return without doing
                // anything.
                if (DateTime.Now.Ticks - mLastClickTime < 20000000)
                {
                    return;
                }
                mLastClickTime = DateTime.Now.Ticks;
            }
            // Refreshes with force set and erase left false.
            LoadInfo(true);
        }

        public async Task SincroClicked()
        {
            lock (lockObj)
            {
                if (DateTime.Now.Ticks - mLastClickTime < 20000000)
                {
                    return;
                }
                mLastClickTime = DateTime.Now.Ticks;
            }
            View.ShowSicroLoading();

            // Both flags are passed as false.
            TaskGenericResponse response = await sincroPendingUseCase.Execute(false, false);

            View.HideSincroLoading();

            if (response.ErrorCode > 0)
            {
                View.ShowDialog(response.Message, "OK", null);
            }
        }

        public void LogoutClicked()
        {
            // Logout and navigation to login run only inside the dialog callback.
            View.ShowDialog("¿Seguro que desea desconectar?", "No", "Sí", () =>
            {
                logoutUseCase.Execute();
                navigator.GoToLogin();
            });
        }

        /// <summary>
        /// Shares all pending sync records as a timestamped JSON file, e.g.
        /// "20240105_143000_RalsarenDPTSincro.json", then reloads with erase set.
        /// </summary>
        public void ExportAndDelete_Clicked()
        {
            try
            {
                var fileName = "RalsarenDPTSincro.json";
                var sincroResponse = getPendingSincroUseCase.Execute();
                var count = sincroResponse.Count();
                // With no pending records, no file is shared and no reload happens.
                if (count > 0)
                {
                    var jsonSincro = JsonConvert.SerializeObject(sincroResponse);
                    View.ShareFile(jsonSincro, DateTime.Now.ToString("yyyyMMdd_HHmmss") + "_" + fileName);
                    UpdateClean();
                }
                else
                {
                    View.ShowDialog("No tienes registros pendientes a exportar", "msg_ok", null);
                }
            }
            catch (Exception exc)
            {
                Console.WriteLine("Error Export Filte " + exc.Message);
                View.ShowDialog(exc.Message, "msg_ok", null);
            }

            // The popup is hidden on every path, including after an exception.
            View.HidePopUpExportDeleteFile();
        }

        public void SavePendings(string jsonSincro)
        {
            try
            {
                // Expects a JSON array of Sincro records; malformed JSON lands in the catch block
                // and is shown in a dialog.
                var sincros = JsonConvert.DeserializeObject<IEnumerable<Domain.Model.Sincro>>(jsonSincro).ToList();
                if(sincros != null) saveSincroUseCase.Execute(sincros);
            }
            catch (Exception exc)
            {
                Console.WriteLine("Error Export Filte " + exc.Message);
                View.ShowDialog(exc.Message, "msg_ok", null);
            }
        }

        public void PopupCancel_Clicked()
        {
            View.HidePopUpExportDeleteFile();
        }

        public void PopupDelete_Clicked()
        {
            // Reloads with erase set, without exporting first.
            UpdateClean();
            View.HidePopUpExportDeleteFile();
        }

        public void SearchChange(string text)
        {
            // Remembered so SetMode can pass it back when Stores mode is shown again.
            searchText = text;
            messenger.Publish(new SearchTextMessage(this) { SearchedText = text });
        }

        void OpenMapClicked(OpenMapMessage message)
        {
            // When both a store and a provider are set, the store is used.
            if (message.SelectedStore != null)
            {
                Pajera p = message.SelectedStore;
                ShowMap(p);
            }
            else if (message.SelectedProvider != null)
            {
                Provider p = message.SelectedProvider;
                ShowMapProvider(p);
            }
        }

        private async Task ShowMapProvider(Provider selectedProvider)
        {
            View.ShowLoading();
            await Task.Delay(100);

            // Providers are fetched again each time a provider map opens.
            providers = getProvidersUseCase.Execute().ToList();

            foreach (var provider in providers)
            {
                provider.load = true;
                // A null date leaves Revision unchanged; a string that does not match DateFormat
                // sets it to null.
                if (provider.PROV_AUDITFHUTC != null)
                {
                    try
                    {
                        var lastReview = DateTime.ParseExact(provider.PROV_AUDITFHUTC, DateFormat, CultureInfo.InvariantCulture);
                        provider.Revision = lastReview;
                    }
                    catch
                    {
                        provider.Revision = null;
                    }
                }
                // Uses the same code concatenation as the municipios keys, so a missing code or an
                // unknown combination clears MunicipioName.
                if (provider.PROV_CODMUNICIPIO != null && municipios.ContainsKey(provider.PROV_CODPAIS + provider.PROV_CODCCAA + provider.PROV_CODPROVINCIA + provider.PROV_CODMUNICIPIO.ToString()))
                {
                    provider.MunicipioName = municipios[provider.PROV_CODPAIS + provider.PROV_CODCCAA + provider.PROV_CODPROVINCIA + provider.PROV_CODMUNICIPIO.ToString()].MunicipioNom;
                }
                else
                {
                    provider.MunicipioName = null;
                }
                if (provider.PROV_CODPROVINCIA != null && provincias.ContainsKey(provider.PROV_CODPAIS + provider.PROV_CODCCAA + provider.PROV_CODPROVINCIA))
                {
                    provider.ProvinciaName = provincias[provider.PROV_CODPAIS + provider.PROV_CODCCAA + provider.PROV_CODPROVINCIA].ProvinciaNom;
                }
                else
                {
                    provider.ProvinciaName = null;
                }
            }

            View.OpenMapProvider(selectedProvider, providers, mode);
            View.HideLoading();
        }
        private async Task ShowMap(Pajera selectedStore)
        {
            View.ShowLoading();
            await Task.Delay(100);

            stores = getStoresUseCase.Execute().ToList();

            // Every time the store map opens, the status filter goes back to All.
            selectedStatus = StatusType.All;
            View.SetStatus(selectedStatus);

            foreach (var s in stores)
            {
                s.load = true;
                var paquetes = 0;
                var tn = 0.0;
                // A null sublist is replaced with an empty one, so the totals come out as 0.
                if (s.TSUBPAJERAS == null) s.TSUBPAJERAS = new List<Subpajera>();
                foreach (var p in s.TSUBPAJERAS)
                {
                    int paq = 0;
                    if (p.SUPJ_NumPacasMan != null) paq = (int)p.SUPJ_NumPacasMan;
                    double peso = 0.0;
                    if (p.SUPJ_PesoEstimado != null) peso = (double)p.SUPJ_PesoEstimado;
                    // Each sublist adds packs × estimated weight to TN; for example, 10 packs at
                    // 0.35 add 3.5, and a null count or weight counts as 0.
                    double paqtn = paq * peso;
                    paquetes += paq;
                    tn += paqtn;
                }
                s.Paquetes = paquetes;
                s.TN = tn;


                var historicos = s.TDIGIINSPECCIONES.Where(x => x.INSP_FechaInspeccion != null);
                if (historicos.Count() > 0)
                {
                    // Takes the last dated inspection in list order; as in the provider path, a date
                    // that does not match DateFormat leaves Revision null.
                    try
                    {
                        var lastReview = DateTime.ParseExact(historicos.Last().INSP_FechaInspeccion, DateFormat, CultureInfo.InvariantCulture);
                        s.Revision = lastReview;
                    }
                    catch
                    {
                        s.Revision = null;
                    }
                }

                // Must run before any later status filtering, because StatusSelected compares
                // against Status.
                CalculateStatus(s);

                // Matches PlantaCod against Plant as a string; with no match, PlantInfo is null.
                s.PlantInfo = plants.FirstOrDefault(x => x.PlantaCod.Equals(s.Plant.ToString()));

                s.CalculePrevention();

                if (s.PAJE_CODMUNICIPIO != null && municipios.ContainsKey(s.PAJE_CODPAIS + s.PAJE_CODCCAA + s.PAJE_CODPROVINCIA + s.PAJE_CODMUNICIPIO.ToString()))
                    s.MunicipioName = municipios[s.PAJE_CODPAIS + s.PAJE_CODCCAA + s.PAJE_CODPROVINCIA + s.PAJE_CODMUNICIPIO.ToString()].MunicipioNom;
                else
                    s.MunicipioName = null;

                if (s.PAJE_CODPROVINCIA != null && provincias.ContainsKey(s.PAJE_CODPAIS + s.PAJE_CODCCAA + s.PAJE_CODPROVINCIA))
                    s.ProvinciaName = provincias[s.PAJE_CODPAIS + s.PAJE_CODCCAA + s.PAJE_CODPROVINCIA].ProvinciaNom;
                else
                    s.ProvinciaName = null;

                // PropietarioName is set only when the NIF is found; otherwise it keeps whatever
                // value it had.
                if (s.PAJE_NIFTERCERO != null)
                {
                    Propietario propietario = propietarios.ContainsKey(s.PAJE_NIFTERCERO) ? propietarios[s.PAJE_NIFTERCERO] : null;
                    if (propietario != null)
                        s.PropietarioName = propietario.NombreTercero;
                }
            }

            View.OpenMap(selectedStore, stores, mode);
            View.HideLoading();
        }

        void CalculateStatus(Pajera s)
        {
            // Null flags are written back to the store as "N". PAJE_FINALIZADA "S" wins, so a
            // store with both flags "S" is Finish, and one with neither is Pending.
            if (s.PAJE_FINALIZADA == null) s.PAJE_FINALIZADA = "N";
            if (s.PAJE_TRASPASADOBILLINGSON == null) s.PAJE_TRASPASADOBILLINGSON = "N";
            if (s.PAJE_FINALIZADA.Equals("S"))
                s.Status = StatusType.Finish;
            else if (s.PAJE_TRASPASADOBILLINGSON.Equals("S")) s.Status = StatusType.Active;
            else s.Status = StatusType.Pending;
        }

        internal void HidePrintLoading()
        {
            View.HidePrintLoading();
        }

        internal void ShowPrintLoading()
        {
            View.ShowPrintLoading();
        }

        public void StatusSelected(StatusType status)
        {
            selectedStatus = status;
            // With All selected, the view receives the stored list itself rather than a filtered
            // copy.
            List<Pajera> filtered = stores;
            if (selectedStatus != Pajera.StatusType.All)
            {
                filtered = stores.Where(x => x.Status == selectedStatus).ToList();
            }
            View.SetFilteredStores(filtered);
        }

        public void CloseMapClicked()
        {
            View.CloseMap();
        }

        internal void HideLoading()
        {
            View.HideLoading();
        }

        internal void ShowLoading()
        {
            View.ShowLoading();
        }

        /// <summary>
        /// Reloads with both force and erase set; used after an export and by the delete popup.
        /// </summary>
        public void UpdateClean()
        {
            LoadInfo(true, true);
        }
    }
}
