/*
 * Runs a screen for recording a trasiego. It loads master data through use cases, narrows the
 * per-plant lists to the selected plant and passes them to the view together with the current mode
 * and tipo. OnCreate sets defaults and runs LoadStores, which picks a plant and, when the session
 * holds a trasiego, switches the screen to show that record. Plant, mode and tipo choices from the
 * view update the shared fields and refresh the view. The save/print button is debounced and then
 * either prints and saves a new trasiego or reprints the session's one, each on a background task
 * that reports back through view dialogs.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Ralsaren.Domain.Model;
using static Ralsaren.Domain.Model.Pajera;
using Ralsaren.Domain.Model.StoreModel;
using Ralsaren.Domain.Services;
using Ralsaren.Domain.UseCase;
using Ralsaren.Presentation.Navigation;
using Presentation.UI.Base;
using Splat;

namespace Ralsaren.Presentation.UI.Features.Trasiegos
{
    public class TrasiegosPresenter : BasePresenter<TrasiegosUI, ITrasiegosNavigator>
    {
        /// <summary>
        /// Set from TrasiegoInfo.TipoTrasiego when a stored trasiego is opened. Changing it through
        /// ModeSelected always resets the tipo to PROVEEDOR.
        /// </summary>
        public enum TrasiegosMode
        {
            DESCARGA,
            CAMBIAR,
            RECOLOCAR,
            COMPLETAR
        }

        /// <summary>
        /// For a stored DESCARGA or CAMBIAR trasiego, MERCANCIA is chosen when Origen is set and
        /// PROVEEDOR when it is null.
        /// </summary>
        public enum TrasiegosTipo
        {
            PROVEEDOR,
            MERCANCIA
        }
        private GetStoresUseCase getStoresUseCase;
        private GetPlantasUseCase getPlantasUseCase;
        private GetEmpresasUseCase getEmpresasUseCase;
        private GetAlbaranUseCase getAlbaranUseCase;
        private GetChofersUseCase getChofersUseCase;
        private GetMatriculasUseCase getMatriculasUseCase;
        private GetTiposBiomasaUseCase getTiposBiomasaUseCase;
        private GetTiposPacaUseCase getTiposPacaUseCase;
        private GetGruistasUseCase getGruistasUseCase;
        private GetProcedenciasOrigenUseCase getProcedenciasOrigenUseCase;
        private SaveTrasiegoUseCase saveTrasiegoUseCase;
        private GetSitiosUseCase getSitiosUseCase;

        /// <summary>
        /// Key for all per-plant filtering, compared as its enum name with each entry's PlantaCod.
        /// </summary>
        private Plants selectedPlant;
        private TrasiegosMode selectedMode;

        /// <summary>
        /// Full, unfiltered lists loaded once, so PlantSelected can filter them again without
        /// calling the use cases.
        /// </summary>
        private IEnumerable<Planta> plants;
        private IEnumerable<Pajera> stores;
        private List<Empresa> empresas;
        private List<Chofer> chofers;
        private List<Matricula> matriculas;
        private List<Sitio> sitios;
        private List<TipoBiomasa> tipoBiomasas;
        private List<TipoPaca> tiposPaca;
        private List<Gruista> gruistas;
        private List<ProcedenciaOrigen> origenes;
        private List<TipoDescarga> tiposDescarga;

        private TrasiegosTipo selectedTipo;

        /// <summary>
        /// Taken from the session in LoadStores. When it is not null, the save/print button
        /// reprints this record instead of saving a new one.
        /// </summary>
        private TrasiegoInfo selectedTrasiego;

        /// <summary>
        /// Tick count of the last accepted save/print click. It is read and written only under
        /// lockObj.
        /// </summary>
        private long mLastClickTime = 0;
        private readonly object lockObj = new object();

        public TrasiegosPresenter()
        {
            getStoresUseCase = Locator.Current.GetService<GetStoresUseCase>();
            getPlantasUseCase = Locator.Current.GetService<GetPlantasUseCase>();
            getEmpresasUseCase = Locator.Current.GetService<GetEmpresasUseCase>();
            getChofersUseCase = Locator.Current.GetService<GetChofersUseCase>();
            getAlbaranUseCase = Locator.Current.GetService<GetAlbaranUseCase>();
            getMatriculasUseCase = Locator.Current.GetService<GetMatriculasUseCase>();
            getSitiosUseCase = Locator.Current.GetService<GetSitiosUseCase>();
            getTiposBiomasaUseCase = Locator.Current.GetService<GetTiposBiomasaUseCase>();
            getTiposPacaUseCase = Locator.Current.GetService<GetTiposPacaUseCase>();
            getGruistasUseCase = Locator.Current.GetService<GetGruistasUseCase>();
            getProcedenciasOrigenUseCase = Locator.Current.GetService<GetProcedenciasOrigenUseCase>();
            saveTrasiegoUseCase = Locator.Current.GetService<SaveTrasiegoUseCase>();
            // A fixed list, not loaded from a use case, whose first entry has a blank name.
            tiposDescarga = new List<TipoDescarga>{
                    new TipoDescarga(){
                        Nombre = " "
                    },
                    new TipoDescarga(){
                        Nombre = "Planta",
                        IsNave = false
                    },
                    new TipoDescarga(){
                        Nombre = "Nave",
                        IsNave = true
                    }
            };
        }

        public override void OnCreate()
        {
            base.OnCreate();
            // These defaults stay in force unless LoadStores finds a stored trasiego with a known
            // TipoTrasiego.
            selectedMode = TrasiegosMode.DESCARGA;
            selectedTipo = TrasiegosTipo.PROVEEDOR;
            View.SetMode(selectedMode);
            // LoadStores contains no await, so it runs to its end synchronously before OnCreate
            // returns.
            LoadStores();
        }

        public void BackClicked()
        {
            navigator.Close();
        }

        private async Task LoadStores()
        {
            View.ShowLoading();
            plants = getPlantasUseCase.Execute();
            stores = getStoresUseCase.Execute();
            empresas = getEmpresasUseCase.Execute().ToList();
            chofers = getChofersUseCase.Execute().ToList();
            matriculas = getMatriculasUseCase.Execute().ToList();
            // A blank entry is placed first in each list that has one inserted. In the lists
            // filtered later, the blank is added after filtering so the filter cannot remove it.
            matriculas.Insert(0, new Matricula() { MatriculaCod = "" });
            sitios = getSitiosUseCase.Execute().ToList();
            sitios.Insert(0, new Sitio() { Nombre = "" });
            tipoBiomasas = getTiposBiomasaUseCase.Execute().ToList();
            tipoBiomasas.Insert(0, new TipoBiomasa() { TipoBiomasaCod = -1, TipoBiomasaNombre = " " });
            tiposPaca = getTiposPacaUseCase.Execute().ToList();
            tiposPaca.Insert(0, new TipoPaca() { TipoPacaCod = null, TipoPacaNombre = -1 });
            gruistas = getGruistasUseCase.Execute().ToList();
            gruistas.Insert(0, new Gruista() { GruistaCod = -1, GruistaNombre = " " });
            origenes = getProcedenciasOrigenUseCase.Execute().ToList();
            View.HideLoading();
            // A plant stored in the session, for example by PlantSelected, takes precedence over
            // the fallback order below.
            if (Locator.Current.GetService<AppSession>().SelectedPlant != null)
            {
                // The parse ignores case, so a PlantaCod such as "brivie" gives BRIVIE. A code
                // that names no Plants member makes Enum.Parse throw.
                selectedPlant = (Plants)Enum.Parse(typeof(Plants), Locator.Current.GetService<AppSession>().SelectedPlant.PlantaCod, true);
            }
            else
            {
                // Fallback order is BRIVIE, then MIAJAD, then BIOSAN. A plant qualifies only if it
                // has at least one store and a matching Planta. If none qualifies, selectedPlant
                // keeps its current value.
                if (this.stores.Where(x => x.Plant == Pajera.Plants.BRIVIE).Count() > 0 && this.plants.Where(x => x.PlantaCod.Equals(Pajera.Plants.BRIVIE.ToString())).Count() > 0)
                    selectedPlant = Plants.BRIVIE;
                else if (this.stores.Where(x => x.Plant == Pajera.Plants.MIAJAD).Count() > 0 && this.plants.Where(x => x.PlantaCod.Equals(Pajera.Plants.MIAJAD.ToString())).Count() > 0)
                    selectedPlant = Plants.MIAJAD;
                else if (this.stores.Where(x => x.Plant == Pajera.Plants.BIOSAN).Count() > 0 && this.plants.Where(x => x.PlantaCod.Equals(Pajera.Plants.BIOSAN.ToString())).Count() > 0)
                    selectedPlant = Plants.BIOSAN;
                    
            }

            View.SetPlant(selectedPlant);
            // Entries with a null PlantaCod are dropped. The match is case-sensitive, unlike the
            // parse above.
            var filterEmpresas = empresas.Where(x => x.PlantaCod != null && x.PlantaCod.Equals(selectedPlant.ToString()))
                .ToList();
            filterEmpresas.Insert(0,new Empresa() { EmpresaCod = null, EmpresaNombre = " " });
            var filterOrigenes = origenes.Where(x => x.PlantaCod != null && x.PlantaCod.Equals(selectedPlant.ToString()))
                .ToList();
            filterOrigenes.Insert(0, new ProcedenciaOrigen() { CodPajeraPlanta = "", NombrePajera = "", Codigo = null});
            
            var filterChofers = chofers.Where(x => x.PlantaCod != null && x.PlantaCod.Equals(selectedPlant.ToString()))
                .ToList();
            filterChofers.Insert(0, new Chofer() { ChoferCod = -1, ChoferNom = " "});
            var filterSitios = sitios.Where(x => x.PlantaCod != null && x.PlantaCod.Equals(selectedPlant.ToString()))
                .ToList();
            filterSitios.Insert(0, new Sitio() { Codigo = -1, Nombre = " " });
            View.SetMasterData(plants, filterEmpresas, matriculas, filterChofers, tipoBiomasas, tiposPaca,
                gruistas, filterOrigenes, filterSitios, tiposDescarga);
            // A trasiego in the session means the screen opens that record rather than a blank
            // form.
            selectedTrasiego = Locator.Current.GetService<AppSession>().SelectedTrasiego;
            if (selectedTrasiego != null)
            {
                // A TipoTrasiego that matches no case leaves the mode and tipo set in OnCreate
                // unchanged.
                switch (selectedTrasiego.TipoTrasiego)
                {
                    case TrasiegoInfo.TIPO_TRASIEGO_DESCARGAR:
                        selectedMode = TrasiegosMode.DESCARGA;
                        if (selectedTrasiego.Origen == null)
                            selectedTipo = TrasiegosTipo.PROVEEDOR;
                        else
                            selectedTipo = TrasiegosTipo.MERCANCIA;
                        break;
                    case TrasiegoInfo.TIPO_TRASIEGO_CAMBIAR:
                        selectedMode = TrasiegosMode.CAMBIAR;
                        if (selectedTrasiego.Origen == null)
                            selectedTipo = TrasiegosTipo.PROVEEDOR;
                        else
                            selectedTipo = TrasiegosTipo.MERCANCIA;
                        break;
                    case TrasiegoInfo.TIPO_TRASIEGO_RECOLOCAR:
                        selectedMode = TrasiegosMode.RECOLOCAR;
                        // RECOLOCAR and COMPLETAR each get a fixed tipo and ignore Origen.
                        selectedTipo = TrasiegosTipo.PROVEEDOR;
                        break;
                    case TrasiegoInfo.TIPO_TRASIEGO_COMPLETAR:
                        selectedMode = TrasiegosMode.COMPLETAR;
                        selectedTipo = TrasiegosTipo.MERCANCIA;
                        break;
                }
                View.ShowModeAndType(selectedMode, selectedTipo);
                View.ShowTrasiego(selectedTrasiego);
            }
            else
                View.ShowModeAndType(selectedMode, selectedTipo);
        }

        public void PlantSelected(Plants plant)
        {
            selectedPlant = plant;
            // Stores the chosen Planta in the session so the next LoadStores starts from it. This
            // is null when no Planta code matches.
            Locator.Current.GetService<AppSession>().SelectedPlant = plants.FirstOrDefault(x => x.PlantaCod.Equals(selectedPlant.ToString()));
            // Rebuilds the same filtered lists as LoadStores for the new plant. Lists that are not
            // per plant are passed through unchanged.
            var empresasPlanta = empresas.Where(x => x.PlantaCod != null && x.PlantaCod.Equals(selectedPlant.ToString()))
                .ToList();
            empresasPlanta.Insert(0, new Empresa() { EmpresaCod = null, EmpresaNombre = " " });
            var origenesPlanta = origenes.Where(x => x.PlantaCod != null && x.PlantaCod.Equals(selectedPlant.ToString()))
                .ToList();
            origenesPlanta.Insert(0, new ProcedenciaOrigen() { CodPajeraPlanta = "", NombrePajera = "", Codigo = null });
            var chofersPlanta = chofers.Where(x => x.PlantaCod != null && x.PlantaCod.Equals(selectedPlant.ToString()))
                .ToList();
            chofersPlanta.Insert(0, new Chofer() { ChoferCod = -1, ChoferNom = " "});
            var sitios = this.sitios.Where(x => x.PlantaCod != null && x.PlantaCod.Equals(selectedPlant.ToString()))
                .ToList();
            sitios.Insert(0, new Sitio() { Codigo = -1, Nombre = " " });
            View.SetMasterData(plants, empresasPlanta, matriculas, chofersPlanta, tipoBiomasas, tiposPaca,
                gruistas, origenesPlanta, sitios, tiposDescarga);
            // The form is cleared, but the current mode and tipo are kept and shown again.
            View.Clear();
            View.ShowModeAndType(selectedMode, selectedTipo);
        }

        public void ModeSelected(TrasiegosMode mode)
        {
            selectedMode = mode;
            // Each mode change starts again from PROVEEDOR, whatever tipo was chosen before.
            selectedTipo = TrasiegosTipo.PROVEEDOR;
            View.ShowModeAndType(selectedMode, selectedTipo);
        }

        public void TipoSelected(TrasiegosTipo tipo)
        {
            selectedTipo = tipo;
            View.ShowModeAndType(selectedMode, selectedTipo);
        }

        public void SavePrintClicked()
        {
            View.ShowLoading();
            lock (lockObj)
            {
                // A tick is 100 ns, so 20,000,000 ticks is 2 seconds. A click within 2 s of the
                // last accepted one returns without doing anything. The lock makes the check and
                // the update one atomic step across threads.
                if (DateTime.Now.Ticks - mLastClickTime < 20000000)
                {
                    return;
                }
                mLastClickTime = DateTime.Now.Ticks;
            }
            // With no stored trasiego a new one is built, printed and saved. Otherwise the stored
            // one is only printed again.
            if (selectedTrasiego == null)
                SaveTrasiego();
            else
                PrintTrasiego();
        }


        private void SaveTrasiego()
        {
            // The work runs off the calling thread. Its results reach the user only through View
            // calls.
            Task.Run(async () =>
            {
                var info = new TrasiegoInfo();
                info.Date = DateTime.UtcNow;
                info.Plant = selectedPlant;
                // FirstOrDefault gives null when no Planta has the selected code, and the next
                // line reads its PlantaCod.
                info.Planta = plants.FirstOrDefault(x => x.PlantaCod.Equals(selectedPlant.ToString()));
                // A new albaran is fetched on every call, including each retry started from the
                // error dialog.
                var albaran = getAlbaranUseCase.Execute(info.Planta.PlantaCod);
                info.Albaran = albaran;
                // CheckAndFill returns a message key when the form is invalid, or null after it
                // has filled info.
                var error = View.CheckAndFill(info);
                

                if (error != null)
                {
                    View.ShowDialog(error, "msg_ok");
                    View.HideLoading();
                    return;
                }
                // The errors counter limits retries to one. A first failure waits 500 ms and tries
                // again, so two failures in a row leave print_error true.
                int errors = 0;
                var print_error = false;
                var printService = Locator.Current.GetService<IPrintService>();
                var list = await printService.GetDeviceList();
                if (list.Count() > 0)
                {
                    print_error = await Print(info, printService, list);
                    if (print_error && errors == 0)
                    {
                        errors++;
                        await Task.Delay(500);
                        print_error = await Print(info, printService, list);
                    }
                }
                else
                {
                    // With no printer device found, this counts as a print failure without any
                    // attempt.
                    print_error = true;
                }
                // An extra copy is offered only after the first print succeeded. A failed copy
                // is only reported: the ticket was printed, so the trasiego is still saved.
                if (!print_error)
                {
                    var copy = await AskCopy();
                    if(copy && await Print(info, printService, list))
                        View.ShowDialog("print_only_error", "msg_ok");
                }
                if (print_error)
                {
                    // The user picks one of three choices. Continue saves the trasiego without a
                    // ticket and clears the form. Retry starts over. Cancel only hides the loading
                    // indicator and saves nothing.
                    View.ShowDialog("print_error", "msg_continue", () =>
                    {
                        saveTrasiegoUseCase.Execute(info);
                        View.HideLoading();
                        View.ShowDialog("trasiegos_finish_ok_no_print", "msg_ok");
                        View.Clear();
                    }, "msg_retry", () =>
                    {
                        View.HideLoading();
                        // A retry runs the whole save again: a new TrasiegoInfo, a new albaran and
                        // a new CheckAndFill.
                        SaveTrasiego();
                    }, "msg_cancel", () => View.HideLoading());
                    return;
                }
                // Reached only when the ticket was printed.
                saveTrasiegoUseCase.Execute(info);
                View.HideLoading();
                View.ShowDialog("trasiegos_finish_ok", "msg_ok");
                View.Clear();
            }).ContinueWith(t =>
            {
                // An exception in the steps above would otherwise leave the loading indicator up.
                View.HideLoading();
                View.ShowDialog("generic_error", "msg_ok");
            }, TaskContinuationOptions.OnlyOnFaulted);
        }

        /// <summary>
        /// Turns the two-button dialog into an awaitable answer. Continue completes the task with
        /// false and copy completes it with true. The caller waits until one of them is pressed.
        /// </summary>
        private async Task<bool> AskCopy()
        {

            var _taskCompletion = new TaskCompletionSource<bool>();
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
        /// Returns true on failure and false on success. It always connects to the first device in
        /// list, waits 500 ms, then prints. Any exception from the connect or print step becomes a
        /// true result.
        /// </summary>
        static async Task<bool> Print(string path, IPrintService printService, IEnumerable<string> list)
        {
            try
            {
                await printService.SetConnection(list.ElementAt(0));
                await Task.Delay(500);
                await printService.Print(path);
            }
            catch (Exception ex)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// The same as the overload above but prints a TrasiegoInfo, with the same inverted result:
        /// true means the print failed.
        /// </summary>
        static async Task<bool> Print(TrasiegoInfo info, IPrintService printService, IEnumerable<string> list)
        {
            try
            {
                await printService.SetConnection(list.ElementAt(0));
                await Task.Delay(500);
                await printService.Print(info);
            }
            catch (Exception ex)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Reprints the stored trasiego with the same single retry and optional copy as
        /// SaveTrasiego, but never saves anything.
        /// </summary>
        private void PrintTrasiego()
        {
            Task.Run(async () =>
            {
                var errors = 0;
                var print_error = false;
                var printService = Locator.Current.GetService<IPrintService>();
                var list = await printService.GetDeviceList();
                if (list.Count() > 0)
                {
                    print_error = await Print(selectedTrasiego, printService, list);
                    if (print_error && errors == 0)
                    {
                        errors++;
                        await Task.Delay(500);
                        print_error = await Print(selectedTrasiego, printService, list);
                    }
                }
                else
                {
                    print_error = true;
                }

                if (!print_error)
                {
                    var copy = await AskCopy();
                    if (copy)
                        print_error = await Print(selectedTrasiego, printService, list);
                }

                if (print_error)
                {
                    View.ShowDialog("print_only_error", "msg_ok");
                }
                // Reached after every print outcome, so the loading indicator from
                // SavePrintClicked is hidden whether printing worked or not.
                View.HideLoading();
            });
        }
    }
}
