/*
 * Loads storage sites (Pajera records) together with plants, campaigns, provinces and
 * municipalities, enriches each site with derived values, and gives the view a filtered, sorted
 * list. Data flows from the use cases into the stores list and the two lookup dictionaries, then
 * through LoadStore for enrichment, then through FilterStores and SortStores into View.SetStores.
 * The selected plant, status, search text and sort fields are shared state that every filter or
 * sort run reads. SetMainPresenter has to be called before OnCreate, because loading uses
 * mainPresenter to show and hide the loading indicator. NewClicked and ShowStore write the chosen
 * plant, site and campaign into AppSession before navigating to the inspection screen.
 */
using Ralsaren.Domain;
using Ralsaren.Domain.Messages;
using Ralsaren.Domain.Model;
using Ralsaren.Domain.Model.Base;
using Ralsaren.Domain.Model.StoreModel;
using Ralsaren.Domain.UseCase;
using Ralsaren.Domain.Utils;
using Ralsaren.Presentation.Navigation;
using Ralsaren.Presentation.UI.Features.Main;
using Messenger;
using Presentation.UI.Base;
using Splat;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Threading.Tasks;

namespace Ralsaren.Presentation.UI.Features.Stores
{
    public class StoresPresenter : BasePresenter<StoresUI, IStoresNavigator>
    {
        /// <summary>
        /// Makes the read-and-update of mLastClickTime in NewClicked a single step when taps come
        /// from more than one thread.
        /// </summary>
        private readonly object lockObj = new object();

        private GetStoresUseCase getStoresUseCase;
        private GetStoresByIDUseCase getStoresByIDUseCase;
        private GetCampaniasUseCase getCampaniasUseCase;
        private GetPlantasUseCase getPlantasUseCase;
        private GetLocalizationUseCase getLocalizationUseCase;
        private GeneratePDFUseCase generateStorePDFUseCase;
        private GetAdjuntoUseCase getAdjuntoUseCase;
        private IMessenger messenger;
        private MessengerSubscriptionToken searchToken;
        private MessengerSubscriptionToken refreshToken;

        /// <summary>
        /// Starts at NULL so that the first load picks a default plant, unless AppSession already
        /// holds one.
        /// </summary>
        private Domain.Model.Pajera.Plants selectedPlant = Domain.Model.Pajera.Plants.NULL;
        private Domain.Model.Pajera.StatusType selectedStatus = Domain.Model.Pajera.StatusType.All;
        private OrderOption selectedOrderOption = OrderOption.Almacen;
        private OrderType selectedOrderType = OrderType.Descending;
        private string filterSearch = "";
        /// <summary>
        /// Filled by LoadStores and then read by LoadStore, ShowStore, NewClicked and the filter
        /// and header methods.
        /// </summary>
        private IEnumerable<Domain.Model.StoreModel.Planta> plants;
        private List<Domain.Model.Pajera> stores;
        private IEnumerable<Campania> campanias;
        /// <summary>
        /// Deferred LINQ query over stores. FilterStores rebuilds it and SortStores wraps it in an
        /// ordering before it goes to the view.
        /// </summary>
        private IEnumerable<Domain.Model.Pajera> filtered;
        /// <summary>
        /// Keys are the joined location codes. The lookups in LoadStore and ShowStore must build
        /// their keys in the same order.
        /// </summary>
        private Dictionary<string, Provincia> provincias;
        private Dictionary<string, Municipio> municipios;

        private MainPresenter mainPresenter;
        /// <summary>
        /// Set by a NeedRefreshMessage and cleared by OnResume, which then reloads. A refresh is
        /// therefore deferred until the screen is next resumed.
        /// </summary>
        private bool needRefresh = false;
        /// <summary>
        /// Time of the last accepted NewClicked, in DateTime ticks (100 ns units).
        /// </summary>
        private long mLastClickTime;

        public StoresPresenter()
        {
            messenger = Locator.Current.GetService<IMessenger>();
            getStoresUseCase = Locator.Current.GetService<GetStoresUseCase>();
            getStoresByIDUseCase = Locator.Current.GetService<GetStoresByIDUseCase>();
            getPlantasUseCase = Locator.Current.GetService<GetPlantasUseCase>();
            generateStorePDFUseCase = Locator.Current.GetService<GeneratePDFUseCase>();
            getLocalizationUseCase = Locator.Current.GetService<GetLocalizationUseCase>();
            getCampaniasUseCase = Locator.Current.GetService<GetCampaniasUseCase>();
            getAdjuntoUseCase = Locator.Current.GetService<GetAdjuntoUseCase>();
        }

        /// <summary>
        /// Each value maps to one sort key in SortStores.
        /// </summary>
        public enum OrderOption
        {
            Almacen,
            Pajera,
            Municipio,
            Provincia,
            Paquetes,
            TN,
            Revision,
            Prevencion,
            Estado
        }

        public enum OrderType
        {
            Ascending,
            Descending
        }

        public void SetMainPresenter(MainPresenter presenter)
        {
            mainPresenter = presenter;
        }

        /// <summary>
        /// The initial status and order go to the view before loading starts, so the controls match
        /// the fields that the first filter run uses.
        /// </summary>
        public override void OnCreate()
        {
            base.OnCreate();
            View.SetStatus(selectedStatus);
            View.SetOrder(selectedOrderOption, selectedOrderType);
            refreshToken = messenger.Subscribe<Domain.Messages.NeedRefreshMessage>(NeedRefreshChange);
            RunLoadStores();
        }

        /// <summary>
        /// LoadStores contains no await, so it runs to completion inside this call and returns a
        /// finished Task. Any exception it throws is stored in that Task rather than thrown here,
        /// so Exception is checked straight away to hide the loading indicator and report the
        /// failure.
        /// </summary>
        private void RunLoadStores()
        {
            var loadTask = LoadStores();
            if (loadTask.Exception != null)
            {
                mainPresenter.HideLoading();
                View.ShowDialog("No se han podido cargar los almacenes", "msg_ok", null);
            }
        }

        private void NeedRefreshChange(NeedRefreshMessage obj)
        {
            needRefresh = true;
        }

        public override void OnDestroy()
        {
            messenger.Unsubscribe<NeedRefreshMessage>(refreshToken);
            base.OnDestroy();
        }

        /// <summary>
        /// Null becomes an empty string because FilterStores calls Trim on this field. If this is
        /// called before OnCreate, the first filter run uses the text.
        /// </summary>
        public void SetInitSearchText(string initSearchText)
        {
            filterSearch = initSearchText ?? "";
        }

        /// <summary>
        /// The search subscription is taken on every resume and released in OnPause, so search
        /// messages only arrive while the screen is active. The two calls must stay paired.
        /// </summary>
        public override void OnResume()
        {
            base.OnResume();
            if (needRefresh)
            {
                needRefresh = false;
                RunLoadStores();
            }
            searchToken = messenger.Subscribe<SearchTextMessage>(message => SearchTextChange(message));
        }

        public override void OnPause()
        {
            messenger.Unsubscribe<SearchTextMessage>(searchToken);
            base.OnPause();
        }

        /// <summary>
        /// The new text replaces the old filter completely, and the list is filtered and sorted
        /// again from the full store list.
        /// </summary>
        private void SearchTextChange(SearchTextMessage message)
        {
            filterSearch = message.SearchedText;
            FilterStores();
        }

        /// <summary>
        /// Fetches every master list and builds the lookup dictionaries before any store is
        /// enriched, because LoadStore reads plants, provincias and municipios. Per-store failures
        /// are collected and reported in one dialog, and then the plant is chosen. A plant held in
        /// AppSession wins, parsed case-insensitively into the enum. Otherwise, if none is chosen
        /// yet, the first of BRIVIE, MIAJAD and BIOSAN that has both a store and a plant record is
        /// used, with BRIVIE as the fallback. Example: if the stores and plants include MIAJAD but
        /// not BRIVIE, MIAJAD is chosen. If Enum.Parse fails, the returned Task is faulted and
        /// RunLoadStores shows its error dialog.
        /// </summary>
        private async Task LoadStores()
        {
            mainPresenter.ShowLoading();
            plants = getPlantasUseCase.Execute();
            stores = getStoresUseCase.Execute().ToList();
            campanias = getCampaniasUseCase.Execute();
            var responseProvincias = getLocalizationUseCase.ExecuteGetProvincias();
            var responseMunicipios = getLocalizationUseCase.ExecuteGetMunicipios();
            // When two provinces or municipalities have codes that join into the same text, the
            // later one replaces the earlier.
            provincias = new Dictionary<string, Provincia>();
            foreach (var p in responseProvincias)
                provincias[p.PaisCod + p.CCAACod + p.ProvinciaCod] = p;
            municipios = new Dictionary<string, Municipio>();
            foreach (var m in responseMunicipios)
                municipios[m.PaisCod + m.CCAACod + m.ProvinciaCod + m.MunicipioCod] = m;
            View.SetMasterData(plants, provincias, municipios);
            // Collects "plant code," entries for every store whose enrichment throws.
            string errorPajeras = "";
            // A failing store does not stop the loop. It stays in stores with whatever fields were
            // set before the failure.
            foreach (var store in stores)
            {
                errorPajeras = LoadStore(store, errorPajeras);
            }
            mainPresenter.HideLoading();
            if (!string.IsNullOrEmpty(errorPajeras))
                View.ShowDialog("Algunos almacenes no se han podido cargar: " + errorPajeras, "msg_ok", null);
            if (Locator.Current.GetService<AppSession>().SelectedPlant != null)
            {
                selectedPlant = (Domain.Model.Pajera.Plants)Enum.Parse(typeof(Domain.Model.Pajera.Plants), Locator.Current.GetService<AppSession>().SelectedPlant.PlantaCod, true);
            }
            else
            {
                if (selectedPlant == Domain.Model.Pajera.Plants.NULL)
                {
                    if (stores.Where(x => x.Plant == Domain.Model.Pajera.Plants.BRIVIE).Count() > 0 && plants.Where(x => x.PlantaCod.Equals("BRIVIE")).Count() > 0)
                        selectedPlant = Domain.Model.Pajera.Plants.BRIVIE;
                    else if (stores.Where(x => x.Plant == Domain.Model.Pajera.Plants.MIAJAD).Count() > 0 && plants.Where(x => x.PlantaCod.Equals("MIAJAD")).Count() > 0)
                        selectedPlant = Domain.Model.Pajera.Plants.MIAJAD;
                    else if (stores.Where(x => x.Plant == Domain.Model.Pajera.Plants.BIOSAN).Count() > 0 && plants.Where(x => x.PlantaCod.Equals("BIOSAN")).Count() > 0)
                        selectedPlant = Domain.Model.Pajera.Plants.BIOSAN;
                    else
                        selectedPlant = Domain.Model.Pajera.Plants.BRIVIE;
                }
            }
            // The view gets the plant before the header counts and the list, which both depend on
            // it.
            View.SetPlant(selectedPlant);
            UpdateHeaders();
            FilterStores();
        }

        /// <summary>
        /// Adds derived values to one store in place: package count, tonnage, last revision date,
        /// status, plant record, prevention value and place names. Any exception is caught, and the
        /// store's plant and code are appended to errorPajeras, which is returned so the caller can
        /// keep collecting.
        /// </summary>
        private string LoadStore(Domain.Model.Pajera store, string errorPajeras)
        {
            try
            {
                store.load = true;
                int paquetes = 0;
                double tn = 0;
                if (store.TSUBPAJERAS == null)
                    store.TSUBPAJERAS = new List<Subpajera>();
                foreach (Subpajera subpajera in store.TSUBPAJERAS)
                {
                    int paquetesUnd = 0;
                    if (subpajera.SUPJ_NumPacasMan.HasValue)
                        paquetesUnd = subpajera.SUPJ_NumPacasMan.Value;
                    double pesoUnd = 0;
                    if (subpajera.SUPJ_PesoEstimado.HasValue)
                        pesoUnd = subpajera.SUPJ_PesoEstimado.Value;
                    // Tonnage per sub-store is packages times estimated weight, and a missing
                    // value counts as 0. Example: (10 packages, 0.5), (null, 0.8) and (4, 0.25)
                    // give Paquetes 14 and TN 5 + 0 + 1 = 6.
                    double tnUnd = paquetesUnd * pesoUnd;
                    paquetes = paquetes + paquetesUnd;
                    tn = tn + tnUnd;
                }
                store.Paquetes = paquetes;
                store.TN = tn;
                // Revision comes from the last dated inspection in list order, not the latest
                // date. If no inspection has a date, Revision keeps its previous value. A date
                // that does not match DomainConstants.DateFormat throws and is reported through
                // the catch.
                var inspecciones = store.TDIGIINSPECCIONES.Where(x => x.INSP_FechaInspeccion != null);
                if (inspecciones.Count() > 0)
                {
                    DateTime revision = DateTime.ParseExact(inspecciones.Last().INSP_FechaInspeccion, DomainConstants.DateFormat, CultureInfo.InvariantCulture);
                    store.Revision = revision;
                }
                // Missing flags are stored back as "N". Finished takes priority over transferred:
                // "S" in both fields gives Finish, and only the transfer flag "S" gives Active.
                if (store.PAJE_FINALIZADA == null)
                    store.PAJE_FINALIZADA = "N";
                if (store.PAJE_TRASPASADOBILLINGSON == null)
                    store.PAJE_TRASPASADOBILLINGSON = "N";
                if (store.PAJE_FINALIZADA.Equals("S"))
                    store.Status = Domain.Model.Pajera.StatusType.Finish;
                else if (store.PAJE_TRASPASADOBILLINGSON.Equals("S"))
                    store.Status = Domain.Model.Pajera.StatusType.Active;
                else
                    store.Status = Domain.Model.Pajera.StatusType.Pending;
                // The match against the plant enum name uses string.Equals, which is ordinal and
                // case-sensitive. PlantInfo is null when no plant matches.
                store.PlantInfo = plants.FirstOrDefault(x => x.PlantaCod.Equals(store.Plant.ToString()));
                store.CalculePrevention();
                // Names are set to null when the code or the dictionary entry is missing, so a
                // reload does not keep an old name.
                if (store.PAJE_CODMUNICIPIO.HasValue && municipios.ContainsKey(store.PAJE_CODPAIS + store.PAJE_CODCCAA + store.PAJE_CODPROVINCIA + store.PAJE_CODMUNICIPIO))
                    store.MunicipioName = municipios[store.PAJE_CODPAIS + store.PAJE_CODCCAA + store.PAJE_CODPROVINCIA + store.PAJE_CODMUNICIPIO].MunicipioNom;
                else
                    store.MunicipioName = null;
                if (store.PAJE_CODPROVINCIA != null && provincias.ContainsKey(store.PAJE_CODPAIS + store.PAJE_CODCCAA + store.PAJE_CODPROVINCIA))
                    store.ProvinciaName = provincias[store.PAJE_CODPAIS + store.PAJE_CODCCAA + store.PAJE_CODPROVINCIA].ProvinciaNom;
                else
                    store.ProvinciaName = null;
            }
            catch (Exception)
            {
                errorPajeras = errorPajeras + store.Plant.ToString() + " " + store.PAJE_CODPAJERAPLANTA + ",";
            }
            return errorPajeras;
        }

        /// <summary>
        /// Runs the load on a thread-pool thread and returns at once. Failures are still handled by
        /// RunLoadStores.
        /// </summary>
        public void LocalRefresh()
        {
            Task.Run(() => RunLoadStores());
        }

        /// <summary>
        /// The counts cover the selected plant only and ignore the status filter and the search
        /// text.
        /// </summary>
        private void UpdateHeaders()
        {
            View.SetStoresInfo(
                stores.Where(x => x.Plant == selectedPlant && x.Status == Domain.Model.Pajera.StatusType.Active).Count(),
                stores.Where(x => x.Plant == selectedPlant && x.Status == Domain.Model.Pajera.StatusType.Pending).Count(),
                stores.Where(x => x.Plant == selectedPlant && x.Status == Domain.Model.Pajera.StatusType.Finish).Count()
            );
        }

        /// <summary>
        /// Storing the plant in AppSession means the next LoadStores keeps this choice instead of
        /// choosing a default. If no plant record matches, null is stored and the current selection
        /// is kept.
        /// </summary>
        public void PlantSelected(Domain.Model.Pajera.Plants plant)
        {
            selectedPlant = plant;
            Locator.Current.GetService<AppSession>().SelectedPlant = plants.FirstOrDefault(x => x.PlantaCod.Equals(selectedPlant.ToString()));
            UpdateHeaders();
            FilterStores();
        }

        /// <summary>
        /// The header counts do not depend on status, so only the list is rebuilt.
        /// </summary>
        public void StatusSelected(Domain.Model.Pajera.StatusType status)
        {
            selectedStatus = status;
            FilterStores();
        }

        /// <summary>
        /// Clicking the active column flips the direction, and a new column starts ascending.
        /// Example: the initial state is Almacen descending, so clicking Almacen gives ascending,
        /// and then clicking TN gives TN ascending.
        /// </summary>
        public void OrderClicked(OrderOption orderOption)
        {
            if (orderOption == selectedOrderOption)
            {
                if (selectedOrderType == OrderType.Ascending)
                    selectedOrderType = OrderType.Descending;
                else
                    selectedOrderType = OrderType.Ascending;
            }
            else
            {
                selectedOrderOption = orderOption;
                selectedOrderType = OrderType.Ascending;
            }
            View.SetOrder(selectedOrderOption, selectedOrderType);
            // Only a re-sort is needed, because filtered already holds the current filter.
            SortStores();
        }

        /// <summary>
        /// Always starts again from the full stores list: plant first, then status unless All, then
        /// search text. The trimmed text only decides whether a search applies, so "  " means no
        /// search, while a match uses the untrimmed text against the store code or name.
        /// </summary>
        private void FilterStores()
        {

            filtered = stores.Where(x => x.Plant == selectedPlant);
            if (selectedStatus != Domain.Model.Pajera.StatusType.All)
            {
                filtered = filtered.Where(x => x.Status == selectedStatus);
            }
            if (filterSearch.Trim().Length > 0)
                filtered = filtered.Where(x => StringUtils.IgnoreContains(x.PAJE_CODPAJERAPLANTA, filterSearch) || StringUtils.IgnoreContains(x.PAJE_NOMBRE, filterSearch));
            SortStores();
        }

        /// <summary>
        /// OrderBy is stable, and descending is done by reversing the ascending result, so items
        /// with equal keys come out in reverse of their ascending order. With the default string
        /// comparer, null names sort first when ascending and last when descending.
        /// </summary>
        private void SortStores()
        {
            switch (selectedOrderOption)
            {
                case OrderOption.Almacen:
                    filtered = filtered.OrderBy(x => x.PAJE_CODPAJERAPLANTA);
                    break;
                case OrderOption.Pajera:
                    filtered = filtered.OrderBy(x => x.PAJE_NOMBRE);
                    break;
                case OrderOption.Municipio:
                    filtered = filtered.OrderBy(x => x.MunicipioName);
                    break;
                case OrderOption.Provincia:
                    filtered = filtered.OrderBy(x => x.ProvinciaName);
                    break;
                case OrderOption.Paquetes:
                    filtered = filtered.OrderBy(x => x.Paquetes);
                    break;
                case OrderOption.TN:
                    filtered = filtered.OrderBy(x => x.TN);
                    break;
                case OrderOption.Revision:
                    filtered = filtered.OrderBy(x => x.Revision);
                    break;
                case OrderOption.Prevencion:
                    filtered = filtered.OrderBy(x => x.Prevencion);
                    break;
                case OrderOption.Estado:
                    filtered = filtered.OrderBy(x => x.Status);
                    break;
            }
            if (selectedOrderType == OrderType.Descending)
            {
                filtered = filtered.Reverse();
            }
            View.SetStores(filtered);
        }

        /// <summary>
        /// Before building the PDF, each drawing attachment of the last dated inspection gets its
        /// Base64 content, read from a local file when one exists and otherwise fetched by id. Any
        /// existing PDF at the target path is deleted, the PDF is generated, and it is shared if
        /// generation succeeds.
        /// </summary>
        public async Task OpenPdfStore(Domain.Model.Pajera store)
        {
            mainPresenter.ShowLoading();
            Inspeccion inspeccion = store.TDIGIINSPECCIONES.LastOrDefault(x => x.INSP_FechaInspeccion != null);
            if (inspeccion != null)
            {
                if (inspeccion.TDIGIADJUNTOS == null)
                    inspeccion.TDIGIADJUNTOS = new List<Adjunto>();
                var dibujos = inspeccion.TDIGIADJUNTOS.Where(x => x.DgadTipo == (int)AdjuntoInfo.AdjuntoType.Dibujo);
                foreach (var adjunto in dibujos)
                {
                    if (View.FileExist(adjunto))
                    {
                        var base64 = View.ReadFile(adjunto);
                        adjunto.Base64 = base64;
                    }
                    // The server is asked only when no local content was found and an id exists.
                    // An error code above zero leaves Base64 null for that attachment, and the
                    // loop and the PDF generation still go on.
                    if (adjunto.Base64 == null && adjunto.DgadId.HasValue)
                    {
                        TaskGenericResponse<string> response = await getAdjuntoUseCase.Execute(adjunto.DgadId.Value);
                        if (response.ErrorCode > 0)
                        {
                            mainPresenter.HideLoading();
                        }
                        else
                        {
                            adjunto.Base64 = response.Data;
                        }
                    }
                }
            }
            string path = await View.GetPDFPathForStore(store);
            if (View.FileExist(path))
                View.FileDelete(path);
            if (await generateStorePDFUseCase.Execute(path, store))
                View.SharePDF(path);
            else
                View.ShowDialog("store_pdf_error", "msg_ok", null);
            mainPresenter.HideLoading();
        }

        public void OpenMapStore(Domain.Model.Pajera store)
        {
            // The store travels in the message, with this presenter set as the sender.
            messenger.Publish(new OpenMapMessage(this) { SelectedStore = store });
        }

        /// <summary>
        /// Ignores taps within 20,000,000 ticks (2 seconds) of the last accepted one. Example: a
        /// second tap 1.5 s later returns at once. An accepted tap clears the selected site and
        /// sets the campaign to the first one whose ActivasOn is "S", or null if there is none,
        /// before navigating.
        /// </summary>
        public void NewClicked()
        {
            lock (lockObj)
            {
                if (DateTime.Now.Ticks - mLastClickTime < 20000000)
                {
                    return;
                }
                mLastClickTime = DateTime.Now.Ticks;
            }
            Locator.Current.GetService<AppSession>().SelectedPlant = plants.FirstOrDefault(x => x.PlantaCod.Equals(selectedPlant.ToString()));
            Locator.Current.GetService<AppSession>().SelectedPajera = null;
            Locator.Current.GetService<AppSession>().Campania = campanias.FirstOrDefault(x => x.ActivasOn.Equals("S"));
            navigator.GoToInspection();
        }

        /// <summary>
        /// Swaps the passed store in stores for a fresh copy fetched by code and plant, then makes
        /// that copy the session's selected site. The enrichment steps here repeat those in
        /// LoadStore without its try/catch, so any change to the enrichment belongs in both places,
        /// and exceptions here reach the caller. The fresh copy is added at the end, and the view
        /// list is not re-filtered here. A store without a code goes into the session unchanged.
        /// </summary>
        public void ShowStore(Domain.Model.Pajera store)
        {
            stores.Remove(store);
            if (store.PAJE_CODPAJERAPLANTA != null)
            {
                Domain.Model.Pajera st = getStoresByIDUseCase.Execute(store.PAJE_CODPAJERAPLANTA, store.Plant);
                st.load = true;
                int paquetes = 0;
                double tn = 0;
                if (st.TSUBPAJERAS == null)
                    st.TSUBPAJERAS = new List<Subpajera>();
                foreach (Subpajera subpajera in st.TSUBPAJERAS)
                {
                    int paquetesUnd = 0;
                    if (subpajera.SUPJ_NumPacasMan.HasValue)
                        paquetesUnd = subpajera.SUPJ_NumPacasMan.Value;
                    double pesoUnd = 0;
                    if (subpajera.SUPJ_PesoEstimado.HasValue)
                        pesoUnd = subpajera.SUPJ_PesoEstimado.Value;
                    double tnUnd = paquetesUnd * pesoUnd;
                    paquetes = paquetes + paquetesUnd;
                    tn = tn + tnUnd;
                }
                st.Paquetes = paquetes;
                st.TN = tn;
                var inspecciones = st.TDIGIINSPECCIONES.Where(x => x.INSP_FechaInspeccion != null);
                if (inspecciones.Count() > 0)
                {
                    DateTime revision = DateTime.ParseExact(inspecciones.Last().INSP_FechaInspeccion, DomainConstants.DateFormat, CultureInfo.InvariantCulture);
                    st.Revision = revision;
                }
                if (st.PAJE_FINALIZADA == null)
                    st.PAJE_FINALIZADA = "N";
                if (st.PAJE_TRASPASADOBILLINGSON == null)
                    st.PAJE_TRASPASADOBILLINGSON = "N";
                if (st.PAJE_FINALIZADA.Equals("S"))
                    st.Status = Domain.Model.Pajera.StatusType.Finish;
                else if (st.PAJE_TRASPASADOBILLINGSON.Equals("S"))
                    st.Status = Domain.Model.Pajera.StatusType.Active;
                else
                    st.Status = Domain.Model.Pajera.StatusType.Pending;
                st.PlantInfo = plants.FirstOrDefault(x => x.PlantaCod.Equals(st.Plant.ToString()));
                st.CalculePrevention();
                if (st.PAJE_CODMUNICIPIO.HasValue && municipios.ContainsKey(st.PAJE_CODPAIS + st.PAJE_CODCCAA + st.PAJE_CODPROVINCIA + st.PAJE_CODMUNICIPIO))
                    st.MunicipioName = municipios[st.PAJE_CODPAIS + st.PAJE_CODCCAA + st.PAJE_CODPROVINCIA + st.PAJE_CODMUNICIPIO].MunicipioNom;
                else
                    st.MunicipioName = null;
                if (st.PAJE_CODPROVINCIA != null && provincias.ContainsKey(st.PAJE_CODPAIS + st.PAJE_CODCCAA + st.PAJE_CODPROVINCIA))
                    st.ProvinciaName = provincias[st.PAJE_CODPAIS + st.PAJE_CODCCAA + st.PAJE_CODPROVINCIA].ProvinciaNom;
                else
                    st.ProvinciaName = null;
                stores.Add(st);
                Locator.Current.GetService<AppSession>().SelectedPlant = plants.FirstOrDefault(x => x.PlantaCod.Equals(selectedPlant.ToString()));
                Locator.Current.GetService<AppSession>().SelectedPajera = st;
            }
            else
            {
                Locator.Current.GetService<AppSession>().SelectedPlant = plants.FirstOrDefault(x => x.PlantaCod.Equals(selectedPlant.ToString()));
                Locator.Current.GetService<AppSession>().SelectedPajera = store;
            }
            navigator.GoToInspection();
        }
    }
}
