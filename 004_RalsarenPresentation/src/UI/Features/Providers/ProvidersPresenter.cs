/*
 * Loads providers together with province and municipality master data and resolves each provider's
 * place names. It keeps a search-filtered, sorted view of the providers that it hands to the view
 * after every change. Providers are loaded in OnCreate, and again on the next OnResume after a
 * NeedRefreshMessage. Messenger messages carry search text and refresh requests, and button
 * handlers change the ordering, open map or PDF actions, or navigate to inspection through the
 * shared AppSession.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Globalization;
using Ralsaren.Domain.Utils;
using Presentation.UI.Base;
using Ralsaren.Presentation.Navigation;
using Splat;
using Ralsaren.Domain.Model;
using Ralsaren.Domain;
using Ralsaren.Domain.UseCase;
using Messenger;
using Ralsaren.Domain.Messages;
using Ralsaren.Domain.Model.StoreModel;
using Ralsaren.Presentation.UI.Features.Main;

namespace Ralsaren.Presentation.UI.Features.Providers
{
    /// <summary>
    /// SetMainPresenter must be called before OnCreate, because loading and PDF generation show and
    /// hide the loading indicator through that presenter.
    /// </summary>
    public class ProvidersPresenter : BasePresenter<ProvidersUI, IProvidersNavigator>
    {
        public enum OrderOption
        {
            Almacen,
            Pajera,
            Municipio,
            Provincia,
            Paquetes,
            TN
        }

        public enum OrderType
        {
            Ascending,
            Descending
        }

        private MainPresenter mainPresenter;
        private IMessenger messenger;
        private OrderOption selectedOrderOption;
        private OrderType selectedOrderType;

        private List<Provider> providers;
        private IEnumerable<Provider> filtered;
        private string filterSearch = "";

        private GetProvidersUseCase getProvidersUseCase;
        private GetCampaniasUseCase getCampaniasUseCase;
        private GetLocalizationUseCase getLocalizationUseCase;
        private GeneratePDFUseCase generateProviderPDFUseCase;

        private Dictionary<string, Provincia> provincias;
        private Dictionary<string, Municipio> municipios;
        private IEnumerable<Campania> campanias;

        private MessengerSubscriptionToken refreshToken;
        private MessengerSubscriptionToken searchToken;
        private bool needRefresh = false;

        public ProvidersPresenter() : base()
        {
            this.messenger = Locator.Current.GetService<IMessenger>();
            this.getProvidersUseCase = Locator.Current.GetService<GetProvidersUseCase>();
            this.getCampaniasUseCase = Locator.Current.GetService<GetCampaniasUseCase>();
            this.getLocalizationUseCase = Locator.Current.GetService<GetLocalizationUseCase>();
            this.generateProviderPDFUseCase = Locator.Current.GetService<GeneratePDFUseCase>();
            // The screen starts ordered by Almacen in descending order.
            this.selectedOrderOption = OrderOption.Almacen;
            this.selectedOrderType = OrderType.Descending;
        }

        public override void OnCreate()
        {
            base.OnCreate();
            View.SetOrder(selectedOrderOption, selectedOrderType);
            // A refresh message only sets a flag, so the reload waits until the screen resumes
            // instead of running while it is in the background.
            this.refreshToken = messenger.Subscribe<NeedRefreshMessage>(NeedRefreshChange);
            LoadProviders();
        }

        public override void OnResume()
        {
            base.OnResume();

            if (needRefresh)
            {
                needRefresh = false;
                LoadProviders();
            }

            // This subscription is made on every resume, so search text updates reach the filter
            // while the screen is active.
            searchToken = messenger.Subscribe<SearchTextMessage>(SearchTextChange);
        }

        public void OrderClicked(OrderOption orderOption)
        {
            // Clicking the current column flips its direction, and a new column always starts
            // ascending. For example, Almacen descending followed by an Almacen click gives
            // Almacen ascending, and a later Provincia click gives Provincia ascending.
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
            SortProviders();
        }

        private async Task LoadProviders()
        {
            // Fetches all data before any lookup, because LoadProvider resolves names from the
            // dictionaries built here.
            mainPresenter.ShowLoading();

            this.providers = getProvidersUseCase.Execute().ToList();
            this.campanias = getCampaniasUseCase.Execute();
            var responseProvincias = getLocalizationUseCase.ExecuteGetProvincias();
            var responseMunicipios = getLocalizationUseCase.ExecuteGetMunicipios();

            // The keys join country, region, province and municipality codes with no separator.
            // If two entries produce the same key, the later one replaces the earlier.
            provincias = new Dictionary<string, Provincia>();
            foreach (var p in responseProvincias)
                provincias[p.PaisCod + p.CCAACod + p.ProvinciaCod] = p;

            municipios = new Dictionary<string, Municipio>();
            foreach (var m in responseMunicipios)
                municipios[m.PaisCod + m.CCAACod + m.ProvinciaCod + m.MunicipioCod] = m;

            View.SetMasterData(provincias, municipios);

            // Gathers the PROV_CODPAJERA of every provider whose loading threw, as a
            // comma-terminated list.
            var errorProvider = "";
            foreach (var provider in this.providers)
            {
                errorProvider = LoadProvider(provider, errorProvider);
            }

            mainPresenter.HideLoading();

            // FilterProviders replaces this sequence with the search-filtered one and sorts it
            // again, so the view ends up with the current search and order.
            filtered = this.providers.ToList();
            SortProviders();
            FilterProviders();
        }

        private string LoadProvider(Provider provider, string errorProvider)
        {
            try
            {
                // The flag is set before any step that can throw, so it stays true even for
                // providers listed as errors.
                provider.load = true;
                if (provider.PROV_NUMPACAS != null && provider.PROV_TMALMACENADO != null)
                {
                    // Runs only when both values are present. For example, a PROV_TMALMACENADO of
                    // 120 and a PROV_NUMPACAS of 40 give a PesoMedio of 3.
                    provider.PesoMedio = (double)provider.PROV_TMALMACENADO / (double)provider.PROV_NUMPACAS;
                }

                // ParseExact throws on a null or wrongly formatted string. Fields set before the
                // failing step keep their new values, and the name lookups after it are skipped.
                var date = DateTime.ParseExact(provider.PROV_AUDITFHUTC, DomainConstants.DateFormat, CultureInfo.InvariantCulture);
                provider.Revision = date;

                // The key is built the same way as the municipios dictionary keys. An unknown code
                // leaves the name null, not an error.
                if (provider.PROV_CODMUNICIPIO != null && municipios.ContainsKey(provider.PROV_CODPAIS + provider.PROV_CODCCAA + provider.PROV_CODPROVINCIA + provider.PROV_CODMUNICIPIO))
                    provider.MunicipioName = municipios[provider.PROV_CODPAIS + provider.PROV_CODCCAA + provider.PROV_CODPROVINCIA + provider.PROV_CODMUNICIPIO].MunicipioNom;
                else
                    provider.MunicipioName = null;

                if (provider.PROV_CODPROVINCIA != null && provincias.ContainsKey(provider.PROV_CODPAIS + provider.PROV_CODCCAA + provider.PROV_CODPROVINCIA))
                    provider.ProvinciaName = provincias[provider.PROV_CODPAIS + provider.PROV_CODCCAA + provider.PROV_CODPROVINCIA].ProvinciaNom;
                else
                    provider.ProvinciaName = null;
            }
            catch (Exception)
            {
                // With two failing providers "A1" and "B2", the result is "A1,B2,".
                errorProvider +=  provider.PROV_CODPAJERA + ",";
            }
            return errorProvider;
        }

        public void OpenMapStore(Provider provider)
        {
            messenger.Publish(new OpenMapMessage(this) {SelectedProvider = provider});
        }

        public async Task OpenPdfStore(Provider provider)
        {
            mainPresenter.ShowLoading();

            string path = await View.GetPDFPathForProvider(provider);

            // Any earlier file at the same path is removed before the new PDF is generated there.
            if (View.FileExist(path))
                View.FileDelete(path);

            // A failed generation shows an error dialog, and the loading indicator is hidden in
            // either case.
            if (await generateProviderPDFUseCase.Execute(path, provider))
                View.SharePDF(path);
            else
                View.ShowDialog("store_pdf_error", "msg_ok", null);

            mainPresenter.HideLoading();
        }

        private void SearchTextChange(SearchTextMessage message)
        {
            this.filterSearch = message.SearchedText;
            FilterProviders();
        }

        private void NeedRefreshChange(NeedRefreshMessage obj)
        {
            this.needRefresh = true;
        }

        private void SortProviders()
        {
            // filtered is a deferred LINQ query, and each call adds a new ordering on top of it.
            // Because OrderBy is stable, items with equal keys keep their previous relative order.
            // Null names and null numbers sort first when ascending.
            switch (selectedOrderOption)
            {
                case OrderOption.Almacen:
                    filtered = filtered.OrderBy(x => x.PROV_CODPAJERA);
                    break;
                case OrderOption.Pajera:
                    filtered = filtered.OrderBy(x => x.PROV_NOMBREPAJERA);
                    break;
                case OrderOption.Municipio:
                    filtered = filtered.OrderBy(x => x.MunicipioName);
                    break;
                case OrderOption.Provincia:
                    filtered = filtered.OrderBy(x => x.ProvinciaName);
                    break;
                case OrderOption.Paquetes:
                    filtered = filtered.OrderBy(x => x.PROV_NUMPACAS);
                    break;
                case OrderOption.TN:
                    filtered = filtered.OrderBy(x => x.PROV_TMALMACENADO);
                    break;
            }
            // Descending order is the ascending result reversed, so ties come out in reverse as
            // well.
            if (selectedOrderType == OrderType.Descending)
            {
                filtered = filtered.Reverse();
            }
            View.SetProviders(filtered);
        }

        private void FilterProviders()
        {
            // Starts from the full list each time, so a cleared search restores every item.
            filtered = providers;
            // Whitespace-only search text counts as no search.
            if (filterSearch.Trim().Length > 0)
                filtered = filtered.Where(x => x.PROV_NOMBREPAJERA.IgnoreContains(filterSearch));
            SortProviders();
        }

        public void LocalRefresh()
        {
            // Runs the load on a thread-pool thread and returns at once without waiting for it.
            Task.Run(() => LoadProviders());
        }

        public void SetMainPresenter(MainPresenter presenter)
        {
            this.mainPresenter = presenter;
        }

        public void SetInitSearchText(string initSearchText)
        {
            // Null becomes empty so the Trim in FilterProviders works. The text takes effect at
            // the next filter pass.
            filterSearch = initSearchText == null ? "" : initSearchText;
        }

        public void ShowProvider(Provider provider)
        {
            // Stores the chosen provider in the shared session and then navigates.
            Locator.Current.GetService<AppSession>().SelectedProvider = provider;
            navigator.GoToProvidersInspection();
        }

        private readonly object lockObj = new object();
        private long mLastClickTime;
        public void NewClicked()
        {
            // The lock makes the check and the update of mLastClickTime one step, so only one of
            // two simultaneous clicks gets through.
            lock (lockObj)
            {
                var clickTime =DateTime.Now.Ticks;
                var diffTime = clickTime - mLastClickTime;
                // A tick is 100 nanoseconds, so 20,000,000 ticks is two seconds. A click 1.5
                // seconds after an accepted one is ignored. The first click always passes, because
                // mLastClickTime starts at zero.
                if (diffTime < 20000000L)
                {
                    return;
                }

                mLastClickTime = DateTime.Now.Ticks;
            }

            // Clearing the selected provider starts a new inspection. The campaign is the first
            // one whose ActivasOn equals "S", or null if there is none.
            Locator.Current.GetService<AppSession>().SelectedProvider = null;
            Locator.Current.GetService<AppSession>().Campania = campanias.FirstOrDefault(x => x.ActivasOn.Equals("S"));
            navigator.GoToProvidersInspection();
        }
    }
}
