/*
 * Presenter for the list of trasiegos: it loads them and the plant master data from use cases,
 * picks a plant, and narrows the list to what the view shows. The view drives it through plant,
 * type and order selections, and the messenger drives it through search and refresh messages.
 * `trasiegos` holds everything loaded, and `filtered` is the lazily built query from
 * `FilterTrasiegos` and `SortTrasiegos` that is handed to the view. It also prints chosen
 * trasiegos one by one, using dialogs to offer a copy, and it passes the selected plant and
 * trasiego to the next screen through `AppSession`.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Ralsaren.Domain.Model;
using static Ralsaren.Domain.Model.Pajera;
using Ralsaren.Domain.Model.StoreModel;
using Ralsaren.Domain.Services;
using Ralsaren.Domain.Messages;
using Ralsaren.Domain.UseCase;
using Ralsaren.Domain.Utils;
using Ralsaren.Presentation.Navigation;
using Ralsaren.Presentation.UI.Features.Main;
using Messenger;
using Presentation.UI.Base;
using Splat;

namespace Ralsaren.Presentation.UI.Features.TrasiegosList
{
    public class TrasiegosListPresenter : BasePresenter<TrasiegosListUI, ITrasiegosListNavigator>
    {
        public enum OrderOption
        {
            IdTicket,
            Creacion,
            Empresa,
            TipoBiomasa,
            Pacas,
            TipoPaquete,
            Destino                
        }

        #region Private properties

        /// <summary>
        /// Order enum
        /// </summary>
        public enum OrderType
        {
            Ascending,
            Descending
        }

        /// <summary>
        /// Both use cases are resolved once in the constructor, and both are run again on every
        /// load.
        /// </summary>
        private GetTrasiegosUseCase getTrasiegosUseCase;

        private GetPlantasUseCase getPlantasUseCase;

        /// <summary>
        /// Guards `mLastClickTime`, so the debounce check and its update in `NewClicked` happen as
        /// one step.
        /// </summary>
        private readonly object lockObj = new object();

        private IMessenger messenger;

        private MessengerSubscriptionToken searchToken;
        private MessengerSubscriptionToken refreshToken;

        private Plants selectedPlant;
        private int selectedTipoTrasiego;
        private OrderOption selectedOrderOption;
        private OrderType selectedOrderType;

        private string filterSearch = "";

        private DateTime? filterStart;
        private DateTime? filterEnd;

        private IEnumerable<Planta> plants;

        /// <summary>
        /// Full result of the last load; every filter restarts from this list.
        /// </summary>
        private List<TrasiegoInfo> trasiegos;
        /// <summary>
        /// Deferred LINQ query over `trasiegos`, rebuilt by each filter or sort. It reads the
        /// selection fields when enumerated, not when built.
        /// </summary>
        private IEnumerable<TrasiegoInfo> filtered;

        private MainPresenter mainPresenter;

        /// <summary>
        /// Set by a refresh message and consumed in `OnResume`, so reloads happen only when the
        /// screen comes back.
        /// </summary>
        private bool needRefresh;

        /// <summary>
        /// Time of the last accepted "new" click, in `DateTime` ticks.
        /// </summary>
        private long mLastClickTime;

        #endregion

        #region BasePresenter Methods

        /// <summary>
        /// Defaults: no plant chosen yet, all trasiego types, and newest ticket number first
        /// (IdTicket, descending).
        /// </summary>
        public TrasiegosListPresenter()
        {
            messenger = Locator.Current.GetService<IMessenger>();
            getTrasiegosUseCase = Locator.Current.GetService<GetTrasiegosUseCase>();
            getPlantasUseCase = Locator.Current.GetService<GetPlantasUseCase>();
            selectedPlant = Plants.NULL;
            selectedTipoTrasiego = TrasiegoInfo.TIPO_TRASIEGO_ALL;
            selectedOrderOption = OrderOption.IdTicket;
            selectedOrderType = OrderType.Descending;
        }

        /// <summary>
        /// Must be called before `OnCreate`, because loading and printing call into the main
        /// presenter.
        /// </summary>
        public void SetMainPresenter(MainPresenter presenter)
        {
            mainPresenter = presenter;
        }

        public override void OnCreate()
        {
            base.OnCreate();

            View.SetTipoTrasiego(selectedTipoTrasiego);
            View.SetOrder(selectedOrderOption, selectedOrderType);

            refreshToken =
                messenger.Subscribe<NeedRefreshMessage>(NeedRefreshChange);

            // The load runs on the thread pool and is not awaited, so `OnCreate` returns before
            // any data has arrived.
            Task.Run(async () => { await LoadTrasiegos(); }).ConfigureAwait(false);
        }

        private void NeedRefreshChange(NeedRefreshMessage obj)
        {
            needRefresh = true;
        }

        public override void OnDestroy()
        {
            messenger.Unsubscribe(refreshToken);

            base.OnDestroy();
        }

        /// <summary>
        /// Null becomes empty so the `Trim()` in `FilterTrasiegos` has a string to work on. The
        /// value only takes effect on the next filter pass.
        /// </summary>
        public void SetInitSearchText(string initSearchText)
        {
            filterSearch = initSearchText ?? "";
        }

        public override void OnResume()
        {
            base.OnResume();

            if (needRefresh)
            {
                needRefresh = false;
                // `LoadTrasiegos` has no await inside, so this call runs the whole load
                // synchronously on the caller's thread.
                LoadTrasiegos();
            }

            // The search subscription exists only while the screen is resumed, and `OnPause`
            // removes it.
            searchToken =
                messenger.Subscribe<SearchTrasiegoMessage>(SearchTextChange);
        }

        public override void OnPause()
        {
            messenger.Unsubscribe(searchToken);

            base.OnPause();
        }

        #endregion

        #region Public methods

        /// <summary>
        /// Replaces all three search filters at once; a message without dates clears any earlier
        /// date range.
        /// </summary>
        private void SearchTextChange(SearchTrasiegoMessage message)
        {
            filterSearch = message.SearchedText;
            filterStart = message.StartDate;
            filterEnd = message.EndDate;
            FilterTrasiegos();
        }

        private async Task LoadTrasiegos()
        {
            mainPresenter.ShowLoading();

            // Both use cases run synchronously here, so the loading indicator stays up until both
            // return.
            plants = getPlantasUseCase.Execute();
            trasiegos = getTrasiegosUseCase.Execute().ToList();

            View.SetMasterData(plants);

            mainPresenter.HideLoading();

            // Select last plant
            if (Locator.Current.GetService<AppSession>().SelectedPlant != null)
            {
                // The session plant code is parsed case-insensitively into the `Plants` enum, and
                // `Enum.Parse` throws if the code names no member.
                selectedPlant = (Plants)Enum.Parse(typeof(Plants), Locator.Current.GetService<AppSession>().SelectedPlant.PlantaCod, true);
            }
            else
            {
                // Select first plant with albaranes
                if (selectedPlant == Plants.NULL)
                {
                    // The first of BRIVIE, MIAJAD and BIOSAN that has loaded trasiegos and a
                    // master-data entry wins. This only happens when no plant is already selected,
                    // so a reload keeps the earlier choice.
                    if (trasiegos.Where(x => x.Plant == Plants.BRIVIE).Count() > 0 && plants.Where(x => x.PlantaCod.Equals("BRIVIE")).Count() > 0) selectedPlant = Plants.BRIVIE;
                    else if (trasiegos.Where(x => x.Plant == Plants.MIAJAD).Count() > 0 && plants.Where(x => x.PlantaCod.Equals("MIAJAD")).Count() > 0) selectedPlant = Plants.MIAJAD;
                    else if (trasiegos.Where(x => x.Plant == Plants.BIOSAN).Count() > 0 && plants.Where(x => x.PlantaCod.Equals("BIOSAN")).Count() > 0) selectedPlant = Plants.BIOSAN;
                    else selectedPlant = Plants.BRIVIE; // active always for new albaranes
                }
            }

            View.SetPlant(selectedPlant);

            UpdateHeaders();
            FilterTrasiegos();
        }

        public void LocalRefresh()
        {
            Task.Run(async () => { await LoadTrasiegos(); });
        }

        private void UpdateHeaders()
        {
            // Counts per type are taken over the whole loaded list for the plant, ignoring the
            // type, text and date filters.
            View.SetTrasiegosInfo(
                trasiegos.Where(x => x.Plant.Equals(selectedPlant) && x.TipoTrasiego == TrasiegoInfo.TIPO_TRASIEGO_DESCARGAR).Count(),
                trasiegos.Where(x => x.Plant.Equals(selectedPlant) && x.TipoTrasiego == TrasiegoInfo.TIPO_TRASIEGO_CAMBIAR).Count(),
                trasiegos.Where(x => x.Plant.Equals(selectedPlant) && x.TipoTrasiego == TrasiegoInfo.TIPO_TRASIEGO_RECOLOCAR).Count(),
                trasiegos.Where(x => x.Plant.Equals(selectedPlant) && x.TipoTrasiego == TrasiegoInfo.TIPO_TRASIEGO_COMPLETAR).Count()
            );
        }

        public void PlantSelected(Plants plant)
        {
            // The session receives the matching `Planta`, or null when the master data has no
            // entry whose code equals the enum name.
            selectedPlant = plant;
            // Set actual plant
            Locator.Current.GetService<AppSession>().SelectedPlant = plants.FirstOrDefault(x => x.PlantaCod.Equals(selectedPlant.ToString()));
            UpdateHeaders();
            FilterTrasiegos();
        }

        public void TipoTrasiegoSelected(int tipoTrasiego)
        {
            selectedTipoTrasiego = tipoTrasiego;
            FilterTrasiegos();
        }

        public void OrderClicked(OrderOption orderOption)
        {
            // Clicking the active column flips its direction, and clicking another column starts
            // it ascending. Example: the default IdTicket/Descending becomes IdTicket/Ascending,
            // and a later Empresa click gives Empresa/Ascending.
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
            SortTrasiegos();
        }

        private void FilterTrasiegos()
        {
            filtered = trasiegos.Where(x => x.Plant == selectedPlant);

			// A type of 0 means no type filter.
			if (selectedTipoTrasiego != 0)
			{
				filtered = filtered.Where(x => x.TipoTrasiego == selectedTipoTrasiego);
			}

			// Whitespace-only text counts as no search; otherwise the albaran number, as text, is
			// matched with `StringUtils.IgnoreContains`.
			if (filterSearch.Trim().Length > 0)
				filtered = filtered.Where(
					x => StringUtils.IgnoreContains(x.Albaran.NUMALBARAN.ToString(), filterSearch) 
                );

            // The start bound is exclusive.
            if (filterStart.HasValue) filtered = filtered.Where(x => x.Date.Ticks > filterStart.Value.Ticks);
            // 864000000000 ticks is 24 hours (10^7 ticks per second × 86400). With an end date at
            // midnight, the whole of that day is included, up to but not including the next
            // midnight.
            if (filterEnd.HasValue) filtered = filtered.Where(x => x.Date.Ticks < filterEnd.Value.Ticks + 864000000000L);

            SortTrasiegos();
        }

        public void PrintTrasiegos(IEnumerable<TrasiegoInfo> list)
        {
			mainPresenter.ShowPrintLoading();
            // Runs off the caller's thread. It stops at the first failed print, so later items are
            // skipped, and the print loading indicator is hidden when the loop ends or breaks.
            Task.Run(async () =>
            {
                foreach (var t in list)
                {
                    bool ok = await PrintTrasiego(t);
                    if (!ok) {
                        break;
                    }

                    bool copy = await AskCopy();
                    if (copy) {
                        ok = await PrintTrasiego(t, true);
                        if (!ok) {
                            break;
                        }
                        // The confirmation dialog is shown only after a copy has been printed.
                        await TicketPrinted();
                    }
                }

				mainPresenter.HidePrintLoading();
            });
        }

        /// <summary>
        /// Tries one retry after 500 ms. `errors` limits that to a single retry, and an empty
        /// device list counts as a failure without trying. Returns true on success, the opposite of
        /// `Print`.
        /// </summary>
        private async Task<bool> PrintTrasiego(TrasiegoInfo trasiego, bool copy = false)
        {
			int errors = 0;
			bool print_error = false;
			if(!copy)
				messenger.Publish(new UpdateTextMessage(this) { Text = "Imprimiendo albaran " + trasiego.Albaran.NUMALBARAN });
			else
				messenger.Publish(new UpdateTextMessage(this) { Text = "Imprimiendo copia albaran " + trasiego.Albaran.NUMALBARAN });

			var printService = Locator.Current.GetService<IPrintService>();
			var list = await printService.GetDeviceList();
			if (list.Count() > 0)
			{
				print_error = await Print(trasiego, printService, list);
				if (print_error && errors == 0) {
					errors++;
					await Task.Delay(500);
					print_error = await Print(trasiego, printService, list);
                }
			}
			else {
				print_error = true;
			}

			if (print_error)
			{
				messenger.Publish(new UpdateTextMessage(this) { Text = "Error imprimiendo" });
				View.ShowDialog("print_only_error", "msg_ok");
                // Holds the failure path for a second after showing the dialog.
                await Task.Delay(1000);
				return false;
			}else {
				messenger.Publish(new UpdateTextMessage(this) { Text = "Impresión correcta" });
				return true;
			}
        }

		/// <summary>
		/// Uses only the first device in the list. Returns true when any exception is caught, so
		/// true means failure here.
		/// </summary>
		private static async Task<bool> Print(TrasiegoInfo info, IPrintService printService, IEnumerable<string> list)
		{
			try
			{
				await printService.SetConnection(list.ElementAt(0));
				// Gives the connection 500 ms before the print call is made.
				await Task.Delay(500);
				await printService.Print(info);
			}
			catch (Exception)
			{
				return true;
			}
			return false;
		}

        private async Task<bool> AskCopy()
        {
            // The task completes only when the user taps one of the dialog buttons, which suspends
            // the print loop until then: "continue" gives false and "copy" gives true.
            TaskCompletionSource<bool> _taskCompletion = new TaskCompletionSource<bool>();

            View.ShowDialog("print_copy", "msg_continue", () =>
            {
                _taskCompletion.SetResult(false);

            }, "msg_copy", () =>
            {
                _taskCompletion.SetResult(true);
            });

            return await _taskCompletion.Task;
        }

        /// <summary>
        /// Waits for the user to acknowledge; the result is always true.
        /// </summary>
        private async Task<bool> TicketPrinted()
        {
            TaskCompletionSource<bool> _taskCompletion = new TaskCompletionSource<bool>();

            View.ShowDialog("print_ok", "msg_continue", () =>
            {
                _taskCompletion.SetResult(true);
            });

            return await _taskCompletion.Task;
        }

        private void SortTrasiegos()
        {          
            // An unknown option leaves the filtered order unchanged.
            switch (selectedOrderOption)
            {
                case OrderOption.IdTicket:
                    filtered = filtered.OrderBy(x => x.Albaran.NUMALBARAN);
                    break;
                case OrderOption.Creacion:
                    filtered = filtered.OrderBy(x => x.Date);
                    break;
                case OrderOption.Empresa:
                    filtered = filtered.OrderBy(x => x.Empresa.EmpresaNombre);
                    break;
                case OrderOption.TipoBiomasa:
                    filtered = filtered.OrderBy(x => x.TipoBiomasa.TipoBiomasaNombre);
                    break;
                case OrderOption.Pacas:
                    filtered = filtered.OrderBy(x => x.NumPacas);
                    break;
                case OrderOption.TipoPaquete:
                    filtered = filtered.OrderBy(x => x.TipoPaca.TipoPacaNombre);
                    break;
                case OrderOption.Destino:
                    filtered = filtered.OrderBy(x => x.Destino.NombrePajera);
                    break;
            }

            if (selectedOrderType == OrderType.Descending)
            {
                // Descending is the ascending sort reversed, so items with equal keys also come
                // out in reverse order.
                filtered =  filtered.Reverse();
            }

            View.SetTrasiegos(filtered);
        }

        public void NewClicked()
        {
            lock (lockObj)
            {
                // 20,000,000 ticks is 2 seconds; clicks that come sooner after the last accepted
                // one are ignored.
                if (DateTime.Now.Ticks - mLastClickTime < 20000000)
                {
                    return;
                }

                mLastClickTime = DateTime.Now.Ticks;
            }
           
            // Set actual plant
            Locator.Current.GetService<AppSession>().SelectedPlant = plants.FirstOrDefault(x => x.PlantaCod.Equals(selectedPlant.ToString()));
            // A null trasiego tells the next screen to start a new one, whereas `ShowTrasiego`
            // passes an existing one.
            Locator.Current.GetService<AppSession>().SelectedTrasiego = null;

            navigator.GoToTrasiego();
        }

        public void ShowTrasiego(TrasiegoInfo trasiego)
        {
            // Set actual plant
            Locator.Current.GetService<AppSession>().SelectedPlant = plants.FirstOrDefault(x => x.PlantaCod.Equals(selectedPlant.ToString()));
            Locator.Current.GetService<AppSession>().SelectedTrasiego = trasiego;

            navigator.GoToTrasiego();
        }

        #endregion

    }
}
