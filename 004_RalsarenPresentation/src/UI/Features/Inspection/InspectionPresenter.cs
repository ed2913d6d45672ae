/*
 * Drives the inspection screen for one Pajera record. It takes or creates that record from
 * AppSession, fills the view's pick lists and sections, gathers attachments and authorizations,
 * and saves everything through SavePajeraUseCase. OnCreate sets up state and use cases, and
 * OnResume starts a one-time background load. User actions then change the shared pajera, adjuntos
 * and autorizaciones fields, and SaveClicked folds them back into domain entities. The inspection
 * whose INSP_FechaInspeccion is null counts as the open one, and OpenInspectionCLicked closes it
 * by stamping a date. Coordinate actions convert between UTM and degrees and query the Catastro or
 * Navarra services.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Threading.Tasks;
using Ralsaren.Domain;
using Ralsaren.Domain.Model;
using Ralsaren.Domain.Model.Base;
using Ralsaren.Domain.Model.StoreModel;
using Ralsaren.Domain.UseCase;
using Ralsaren.Presentation.Navigation;
using CoordinateSharp;
using Newtonsoft.Json;
using Presentation.UI.Base;
using Splat;

namespace Ralsaren.Presentation.UI.Features.Inspection
{
    /// <summary>
    /// View and navigator come from BasePresenter. Every screen action below reads or changes the
    /// single pajera instance held in this presenter.
    /// </summary>
    public class InspectionPresenter : BasePresenter<InspectionUI, IInspectionNavigator>
    {

        /// <summary>
        /// Plant chosen in AppSession. Its PlantaCod scopes the Propietario, Vendedor and Empacador
        /// lookups, and SaveClicked parses it into Pajera.Plant.
        /// </summary>
        private Planta selectedPlant;

        /// <summary>
        /// Use cases are resolved from the Splat locator in OnCreate and stay null until OnCreate
        /// has run.
        /// </summary>
        private GetTiposPacaUseCase getTiposPacaUseCase;
        private GetGruposCultivoUseCase getGruposCultivoUseCase;
        private GetCultivosUseCase getCultivosUseCase;
        private GetPropietariosUseCase getPropietariosUseCase;
        private GetEmpacadoresUseCase getEmpacadoresUseCase;
        private GetVendedoresUseCase getVendedoresUseCase;
        private GetLocalizationUseCase getLocalizationUseCase;
        private GetAdjuntoUseCase getAdjuntoUseCase;
        private GetUsuariosUseCase getUsuariosUseCase;
        private ConsultaCatastroInfoUseCase consultaCatastroInfoUseCase;
        private ConsultaNavarraInfoUseCase consultaNavarraInfoUseCase;
        private ConsultaNavarraMunicipioUseCase consultaNavarraMunicipioUseCase;
        private SavePajeraUseCase savePajeraUseCase;

        /// <summary>
        /// Attachments of the open inspection, wrapped as AdjuntoInfo for the view. LoadMasterData
        /// fills this list, OpenInspectionCLicked replaces it with an empty one, and
        /// UpdateFillAdjuntos turns it back into Adjunto entities.
        /// </summary>
        private List<AdjuntoInfo> adjuntos;
        /// <summary>
        /// Attachments held on the Pajera itself (TDIGIADJUNTOS), such as authorizations and data
        /// sheets. Unlike adjuntos, entries are deleted by removing them from the list.
        /// </summary>
        private List<AdjuntoInfo> autorizaciones;
        
        /// <summary>
        /// The record being edited. It is either the AppSession selection or a new Pajera built in
        /// OnCreate, and SaveClicked passes it to SavePajeraUseCase.
        /// </summary>
        private Pajera pajera;

        private IEnumerable<Usuario> usuarios;



        /// <summary>
        /// Set by each capture click. AddFile and AddDibujoAdjunto read it when the capture result
        /// arrives, to choose between the historic dialog and the current adjuntos list.
        /// </summary>
        private bool fromHistoric = false;
        /// <summary>
        /// Holds the inspection last passed to ShowHistorico.
        /// </summary>
        private Inspeccion inspeccionHistoric;

        /// <summary>
        /// Resolves the record and the plant from AppSession and resolves every use case, so all of
        /// these must exist in the locator before the screen starts.
        /// </summary>
        public override void OnCreate()
        {
            base.OnCreate();

            pajera = Locator.Current.GetService<AppSession>().SelectedPajera;
            selectedPlant = Locator.Current.GetService<AppSession>().SelectedPlant;
            
            // A null SelectedPajera means a new record, so a fresh Pajera is built with defaults
            // and marked IsNew.
            if (pajera == null)
            {
                pajera = new Pajera();
                // The campaign code from AppSession becomes the creation year of the new record.
                pajera.PAJE_ANIOCREACION = Locator.Current.GetService<AppSession>().Campania.CampaniaCod;
                // Until the record is persisted, its clock ticks at creation give it a temporary
                // identifier.
                pajera.TempId = DateTime.Now.Ticks;

                pajera.PAJE_FINALIZADA = "N";
                pajera.PAJE_TRASPASADOBILLINGSON = "N";
                pajera.IsNew = true;
            }
            else
            {
                pajera.IsNew = false;
            }

            // Both collections are guaranteed non-null here, so the LINQ calls in LoadMasterData
            // and SaveClicked can run on them without null checks.
            if (pajera.TSUBPAJERAS == null)
                pajera.TSUBPAJERAS = new List<Subpajera>();

            if (pajera.TDIGIINSPECCIONES == null)
                pajera.TDIGIINSPECCIONES = new List<Inspeccion>();

            getTiposPacaUseCase = Locator.Current.GetService<GetTiposPacaUseCase>();
            getGruposCultivoUseCase = Locator.Current.GetService<GetGruposCultivoUseCase>();
            getCultivosUseCase = Locator.Current.GetService<GetCultivosUseCase>();
            getPropietariosUseCase = Locator.Current.GetService<GetPropietariosUseCase>();
            getVendedoresUseCase = Locator.Current.GetService<GetVendedoresUseCase>();
            getEmpacadoresUseCase = Locator.Current.GetService<GetEmpacadoresUseCase>();
            getLocalizationUseCase = Locator.Current.GetService<GetLocalizationUseCase>();
            savePajeraUseCase = Locator.Current.GetService<SavePajeraUseCase>();
            getUsuariosUseCase = Locator.Current.GetService<GetUsuariosUseCase>();
            getAdjuntoUseCase = Locator.Current.GetService<GetAdjuntoUseCase>();
            consultaCatastroInfoUseCase = Locator.Current.GetService<ConsultaCatastroInfoUseCase>();
            consultaNavarraInfoUseCase = Locator.Current.GetService<ConsultaNavarraInfoUseCase>();
            consultaNavarraMunicipioUseCase = Locator.Current.GetService<ConsultaNavarraMunicipioUseCase>();
        }

        /// <summary>
        /// OnResume may run more than once, and this flag makes LoadMasterData run only on the
        /// first call.
        /// </summary>
        bool inicialized = false;
        public override void OnResume()
        {
            base.OnResume();
            if (!inicialized)
            {
                inicialized = true;
                LoadMasterData();
            }
        }

        /// <summary>
        /// Loads every master list, hands them to the view, and then loads each section from
        /// pajera. It also converts stored Adjunto entities into AdjuntoInfo wrappers for the open
        /// inspection and for the Pajera-level list. All of this, including the View calls, runs
        /// inside Task.Run on a thread-pool thread.
        /// </summary>
        private void LoadMasterData()
        {
            View.ShowLoading();
            Task.Run(async () =>
            {
                await Task.Delay(25);
                var tiposPaca = getTiposPacaUseCase.Execute().ToList();
                // Each list gets a placeholder at index 0 whose code is null, so the pickers offer
                // an empty choice. TipoPaca uses -1 as the placeholder name because TipoPacaNombre
                // takes a number.
                tiposPaca.Insert(0, new TipoPaca() { TipoPacaCod = null, TipoPacaNombre = -1 });
                var gruposCultivo = getGruposCultivoUseCase.Execute().ToList();
                gruposCultivo.Insert(0, new GrupoCultivo() { GrupoCultivoCod = null, GrupoCultivoNom = " " });
                var cultivos = getCultivosUseCase.Execute().ToList();
                cultivos.Insert(0, new Cultivo() { CultivoCod = null, CultivoNom = " " });
                // These three lists are filtered by the selected plant's PlantaCod, so
                // selectedPlant must be set by this point.
                var propietarios = getPropietariosUseCase.Execute(selectedPlant.PlantaCod).ToList();
                propietarios.Insert(0, new Propietario() { NIFTercero = null, NombreTercero = "" });
                var vendedores = getVendedoresUseCase.Execute(selectedPlant.PlantaCod).ToList();
                vendedores.Insert(0, new Vendedor() { NIFTercero = null, NombreTercero = " " });
                var empacadores = getEmpacadoresUseCase.Execute(selectedPlant.PlantaCod).ToList();
                empacadores.Insert(0, new Empacador() { NifTercero = null, NombreTercero = "" });
                var paises = getLocalizationUseCase.ExecuteGetPaises().ToList();
                paises.Insert(0, new Pais() { PaisCod = null, PaisNom = "" });
                var comunidades = getLocalizationUseCase.ExecuteGetComunidadesAutonomas().ToList();
                comunidades.Insert(0, new ComunidadAutonoma() { CCAACod = null, CCAANom = "" });
                var provincias = getLocalizationUseCase.ExecuteGetProvincias().ToList();
                provincias.Insert(0, new Provincia() { ProvinciaCod = null, ProvinciaNom = "" });

                var municipios = getLocalizationUseCase.ExecuteGetMunicipios().ToList();
                municipios.Insert(0, new Municipio { MunicipioCod = null, MunicipioNom = "" });

                usuarios = getUsuariosUseCase.Execute();
                // The master lists reach the view before the Load calls below fill the sections
                // from pajera.
                View.SetMasterData(tiposPaca, cultivos, gruposCultivo, propietarios, vendedores, empacadores, paises, comunidades, provincias, municipios, usuarios);

                await Task.Delay(100);

                View.HideLoading();
                View.LoadBasicos(pajera, selectedPlant);
                View.LoadEspecificos(pajera);
                View.LoadQuality(pajera);
                View.LoadSubpajeras(pajera);
                View.LoadInspecciones(pajera);

                adjuntos = new List<AdjuntoInfo>();
                // The open inspection is the first one with no inspection date. Only its
                // attachments are loaded into adjuntos.
                Inspeccion inspeccion = pajera.TDIGIINSPECCIONES.FirstOrDefault(x => x.INSP_FechaInspeccion == null);
                if (inspeccion != null)
                {
                    if (inspeccion.TDIGIADJUNTOS == null)
                        inspeccion.TDIGIADJUNTOS = new List<Adjunto>();
                    foreach (Adjunto adj in inspeccion.TDIGIADJUNTOS)
                    {
                        AdjuntoInfo info = new AdjuntoInfo();
                        info.Adjunto = adj;
                        // DgadTipo.Value throws if the type is null, and ParseExact throws a
                        // FormatException when the creation date does not match
                        // DomainConstants.DateFormat. Both checks apply to every attachment in the
                        // loop.
                        info.Type = (AdjuntoInfo.AdjuntoType)adj.DgadTipo.Value;
                        info.Base64 = adj.Base64;
                        info.Date = DateTime.ParseExact(adj.DgadFechaCreacion, DomainConstants.DateFormat, CultureInfo.InvariantCulture);
                        switch (info.Type)
                        {
                            case AdjuntoInfo.AdjuntoType.Foto:
                                info.Extension = "jpg";
                                break;
                            case AdjuntoInfo.AdjuntoType.Video:
                                info.Extension = "mp4";
                                break;
                            case AdjuntoInfo.AdjuntoType.Audio:
                                info.Extension = "wav";
                                break;
                            case AdjuntoInfo.AdjuntoType.Doc:
                                // A Doc whose mimetype is neither pdf nor msword keeps Extension
                                // null. Its Name then stays the full stored name.
                                switch (adj.DgadMimetype)
                                {
                                    case "application/pdf":
                                        info.Extension = "pdf";
                                        break;
                                    case "application/msword":
                                        info.Extension = "doc";
                                        break;
                                }
                                break;
                            case AdjuntoInfo.AdjuntoType.Dibujo:
                                info.Extension = "jpg";
                                info.Text = adj.DgadTexto;
                                // For a drawing, the calculator rows are stored as JSON in
                                // DgadCalculadora and restored here alongside its text.
                                info.Calc = JsonConvert.DeserializeObject<IEnumerable<AdjuntoInfo.CalcRow>>(adj.DgadCalculadora);
                                break;
                        }
                        // This strips the extension so the view shows a bare name, and
                        // UpdateFillAdjuntos appends it again on save. For example, "plano.pdf"
                        // with Extension "pdf" becomes "plano". Replace removes every occurrence
                        // of ".pdf", not only the trailing one.
                        info.Name = info.Extension == null ? adj.DgadNombre : adj.DgadNombre.Replace("."+info.Extension, "");
                        adjuntos.Add(info);
                    }
                    // The view gets the list only when an open inspection exists. Otherwise
                    // adjuntos stays empty.
                    View.SetAdjuntos(adjuntos);
                }


                // Same conversion as above, applied to the Pajera-level attachments. Unlike the
                // inspection list, the result is always shown.
                autorizaciones = new List<AdjuntoInfo>();
                if (pajera.TDIGIADJUNTOS == null)
                    pajera.TDIGIADJUNTOS = new List<Adjunto>();
                foreach (Adjunto adj in pajera.TDIGIADJUNTOS)
                {
                    AdjuntoInfo info = new AdjuntoInfo();
                    info.Adjunto = adj;
                    info.Type = (AdjuntoInfo.AdjuntoType)adj.DgadTipo.Value;
                    info.Base64 = adj.Base64;
                    info.Date = DateTime.ParseExact(adj.DgadFechaCreacion, DomainConstants.DateFormat, CultureInfo.InvariantCulture);
                    switch (info.Type)
                    {
                        case AdjuntoInfo.AdjuntoType.Foto:
                            info.Extension = "jpg";
                            break;
                        case AdjuntoInfo.AdjuntoType.Video:
                            info.Extension = "mp4";
                            break;
                        case AdjuntoInfo.AdjuntoType.Audio:
                            info.Extension = "wav";
                            break;
                        case AdjuntoInfo.AdjuntoType.Doc:
                            switch (adj.DgadMimetype)
                            {
                                case "application/pdf":
                                    info.Extension = "pdf";
                                    break;
                                case "application/msword":
                                    info.Extension = "doc";
                                    break;
                            }
                            break;
                        // An authorization gets an extension only when it is a PDF. Any other
                        // mimetype leaves Extension null.
                        case AdjuntoInfo.AdjuntoType.Autorizacion:
                            switch (adj.DgadMimetype)
                            {
                                case "application/pdf":
                                    info.Extension = "pdf";
                                    break;
                            }
                            break;
                        // The data sheet each save appends (CreateAttachedDataSheet) is a PDF;
                        // without its extension the name lost its dot on every load and save.
                        case AdjuntoInfo.AdjuntoType.Ficha:
                            info.Extension = "pdf";
                            break;
                        case AdjuntoInfo.AdjuntoType.Dibujo:
                            info.Extension = "jpg";
                            info.Text = adj.DgadTexto;
                            info.Calc =
                                JsonConvert.DeserializeObject<IEnumerable<AdjuntoInfo.CalcRow>>(adj.DgadCalculadora);
                            break;
                    }
                    info.Name = info.Extension == null ? adj.DgadNombre : adj.DgadNombre.Replace("." + info.Extension, "");
                    autorizaciones.Add(info);
                }
                View.ShowAutorizaciones(autorizaciones);
            });
        }

        /// <summary>
        /// Passes the new Propietario to the view so it can update the subpajeras.
        /// </summary>
        public void PropietarioChange(Propietario propietario)
        {
            View.UpdateSubpajerasPropietario(propietario);
        }

        /// <summary>
        /// Asks whether to leave. The exit choice closes the screen after a 50 ms delay without
        /// saving, and the save choice runs SaveClicked, which closes the screen only when
        /// validation passes.
        /// </summary>
        public void BackClicked()
        {
            View.ShowDialog("inspection_exit_ask", "inspection_exit", async () =>
            {
                await Task.Delay(50);
                navigator.Close();
            }, "save", () => SaveClicked());
        }

        /// <summary>
        /// Shared by SaveClicked and OpenInspectionCLicked. A tap on either action blocks taps on
        /// both for two seconds.
        /// </summary>
        readonly object lockObj = new object();
        private long mLastClickTime;

        /// <summary>
        /// Validates and fills pajera section by section and stops at the first failing section,
        /// showing its message. When all sections pass, it rebuilds the inspection and attachment
        /// collections, appends a data sheet, saves, and closes the screen.
        /// </summary>
        public void SaveClicked()
        {
            lock (lockObj)
            {
                // A tick is 100 ns, so 20,000,000 ticks is 2 seconds. For example, a second tap
                // 1.5 s after the first returns here without doing anything.
                if (DateTime.Now.Ticks - mLastClickTime < 20000000)
                {
                    return;
                }
                mLastClickTime = DateTime.Now.Ticks;
            }

            pajera.PAJE_PLANTA = selectedPlant.PlantaCod;
            pajera.PlantInfo = selectedPlant;

            // Revision takes the date of the last dated inspection in list order, which is not
            // necessarily the latest date.
            IEnumerable<Inspeccion> inspeccionesSave = pajera.TDIGIINSPECCIONES.Where(x => x.INSP_FechaInspeccion != null);
            if (inspeccionesSave.Count() > 0)
            {
                DateTime last = DateTime.ParseExact(inspeccionesSave.Last().INSP_FechaInspeccion, DomainConstants.DateFormat, CultureInfo.InvariantCulture);
                pajera.Revision = last;
            }

            string msg;

            // The parse ignores case, and Enum.Parse throws when PlantaCod matches no
            // Pajera.Plants member.
            pajera.Plant = (Pajera.Plants)Enum.Parse(typeof(Pajera.Plants), selectedPlant.PlantaCod, true);

            // Each CheckAndFill call copies form values into pajera and returns an error message,
            // or null when the section is valid.
            if ((msg = View.CheckAndFillBasicos(pajera)) != null)
            {
                View.ShowDialog(msg, "msg_ok", null);
            }
            else if ((msg = View.CheckAndFillEspecificos(pajera)) != null)
            {
                View.ShowDialog(msg, "msg_ok", null);
            }
            else
            {
                // The quality section is filled but its result is not checked, so it never blocks
                // the save.
                View.CheckAndFillQuality(pajera);
                if ((msg = View.CheckAndFillSubpajeras(pajera)) != null)
                {
                    View.ShowDialog(msg, "msg_ok", null);
                }
                else if ((msg = View.CheckAndFillInspecciones(pajera)) != null)
                {
                    View.ShowDialog(msg, "msg_ok", null);
                }
                else
                {
                    Inspeccion inspeccion = pajera.TDIGIINSPECCIONES.FirstOrDefault(x => x.INSP_FechaInspeccion == null);
                    // Passing false here fills the open inspection without the check that
                    // OpenInspectionCLicked runs with true, and the returned message is ignored.
                    View.FillActualInspection(inspeccion, false);
                    UpdateFillAdjuntos();
                    // This Select is deferred, so it reads whatever adjuntos holds when it is
                    // enumerated.
                    inspeccion.TDIGIADJUNTOS = adjuntos.Select(x => x.Adjunto);

                    // The list is rebuilt with the dated inspections first and the open inspection
                    // last.
                    var saves = pajera.TDIGIINSPECCIONES.Where(x => x.INSP_FechaInspeccion != null);
                    List<Inspeccion> inspecciones = saves.ToList();
                    inspecciones.Add(inspeccion);
                    List<Adjunto> adjuntosDeleted = new List<Adjunto>();
                    for (int i = 0; i < inspecciones.Count; i++)
                    {
                        if (inspecciones[i].TDIGIADJUNTOS == null)
                            inspecciones[i].TDIGIADJUNTOS = new List<Adjunto>();

                        // deleted is built from the collection before the reassignment on the next
                        // line. Enumerating it later therefore still finds the marked items, and
                        // they go to SavePajeraUseCase as adjuntosDeleted.
                        var deleted = inspecciones[i].TDIGIADJUNTOS.Where(x=> x.MarkAsDelete);
                        inspecciones[i].TDIGIADJUNTOS = inspecciones[i].TDIGIADJUNTOS.Where(x => !x.MarkAsDelete);
                        adjuntosDeleted.AddRange(deleted.ToList());
                    }
                    pajera.TDIGIINSPECCIONES = inspecciones;

                    UpdateFillAutorizaciones();
                    // Pajera-level attachments are replaced wholesale from autorizaciones. Entries
                    // removed by DeleteAutorizacion are simply absent and are not added to
                    // adjuntosDeleted.
                    pajera.TDIGIADJUNTOS = autorizaciones.Select(x => x.Adjunto);
                    // The record-level height counts are copied from the first subpajera when
                    // there is one.
                    if (pajera.TSUBPAJERAS != null && pajera.TSUBPAJERAS.Count() > 0 &&
                        pajera.TSUBPAJERAS.ElementAt(0) != null)
                    {
                        pajera.PAJE_NUMALTURAS700 = pajera.TSUBPAJERAS.ElementAt(0).SUPJ_NumAlturas700;
                        pajera.PAJE_NUMALTURAS900 = pajera.TSUBPAJERAS.ElementAt(0).SUPJ_NumAlturas900;
                    }

                    // Every save appends a new Ficha entry with an empty Base64. On the next load
                    // it shows up in autorizaciones alongside the earlier ones.
                    pajera.TDIGIADJUNTOS = pajera.TDIGIADJUNTOS.Append(CreateAttachedDataSheet(pajera));

                    savePajeraUseCase.Execute(pajera, adjuntosDeleted);
                    View.ShowInformationSaved();
                    navigator.Close();
                }
            }
        }

        /// <summary>
        /// Adds a subpajera stamped with the current user's alias and status Creada.
        /// </summary>
        public void NewSubpajeraClicked()
        {
            View.AddSubpajera(Locator.Current.GetService<AppSession>().UserInfo.USUARIOALIAS, null, Pajera.StatusType.Creada);
        }

        /// <summary>
        /// Closes the open inspection after the user confirms. It stamps the inspection's date,
        /// moves the current attachments onto it, and starts an empty attachment list for the next
        /// one.
        /// </summary>
        public void OpenInspectionCLicked()
        {
            lock (lockObj)
            {
                if (DateTime.Now.Ticks - mLastClickTime < 20000000)
                {
                    return;
                }
                mLastClickTime = DateTime.Now.Ticks;
            }

            View.ShowDialog("inspection_ask", "msg_cancel", "msg_accept", () =>
            {
                // Read inside the confirm callback, so it reflects the state at the moment the
                // user accepts. If no open inspection exists, a new one is created.
                Inspeccion inspeccion = pajera.TDIGIINSPECCIONES.FirstOrDefault(x => x.INSP_FechaInspeccion == null);
                List<Inspeccion> saves = pajera.TDIGIINSPECCIONES.Where(x => x.INSP_FechaInspeccion != null).ToList();

                if (inspeccion == null)
                {
                    inspeccion = new Inspeccion();
                }

                // With true, the view validates the form and returns a message when the inspection
                // cannot be closed.
                string msg = View.FillActualInspection(inspeccion, true);
                if (msg != null)
                {
                    View.ShowDialog(msg, "msg_ok", null);
                }
                else
                {
                    // Giving the inspection a date is what closes it. From here on, the null-date
                    // lookups no longer find it.
                    inspeccion.INSP_FechaInspeccion = DateTime.Now.ToString(DomainConstants.DateFormat, CultureInfo.InvariantCulture);
                    UpdateFillAdjuntos();
                    inspeccion.TDIGIADJUNTOS = adjuntos.Select(x => x.Adjunto);
                    // saves holds only dated inspections, so the list assigned next holds this one
                    // plus the earlier closed ones.
                    saves.Add(inspeccion);
                    pajera.TDIGIINSPECCIONES = saves;
                    View.LoadInspecciones(pajera);

                    // The field is pointed at a new list instead of the old one being cleared. The
                    // deferred Select assigned to TDIGIADJUNTOS above still enumerates the old
                    // list object, so clearing it would empty the closed inspection's attachments.
                    adjuntos = new List<AdjuntoInfo>();
                    View.SetAdjuntos(adjuntos);
                    // Called after TDIGIINSPECCIONES is replaced, so the pajera it runs on already
                    // holds the newly closed inspection.
                    inspeccion.INSP_ACCIONRECOMENDADA = pajera.CalculePrevention();

                    View.ShowDialog("inspection_added", "msg_ok", null);


                }
            });

        }


        /// <summary>
        /// Writes each AdjuntoInfo back into its Adjunto entity, creating the entity for items
        /// captured in this session. The type decides the mimetype, and the content is copied from
        /// Base64.
        /// </summary>
        private void UpdateFillAdjuntos()
        {
            foreach (AdjuntoInfo adj in adjuntos)
            {
                if (adj.Adjunto == null)
                {
                    adj.Adjunto = new Adjunto
                    {
                        DgadFechaCreacion = adj.Date.ToString(DomainConstants.DateFormat, CultureInfo.InvariantCulture),
                        DgadTipo = (int)adj.Type
                    };
                }
                // This reverses the stripping done on load. For example, Name "plano" with
                // Extension "pdf" is stored as "plano.pdf".
                adj.Adjunto.DgadNombre = adj.Name + "." + adj.Extension;
                // The deletion flag set by DeleteAdjunto is copied here so the MarkAsDelete filter
                // in SaveClicked can see it.
                adj.Adjunto.MarkAsDelete = adj.MarkAsDelete;
                switch (adj.Type)
                {
                    case AdjuntoInfo.AdjuntoType.Foto:
                        adj.Adjunto.DgadMimetype = "image/jpg";
                        adj.Adjunto.Base64 = adj.Base64;
                        break;
                    case AdjuntoInfo.AdjuntoType.Video:
                        adj.Adjunto.DgadMimetype = "video/mp4";
                        adj.Adjunto.Base64 = adj.Base64;
                        break;
                    case AdjuntoInfo.AdjuntoType.Audio:
                        adj.Adjunto.DgadMimetype = "audio/wav";
                        adj.Adjunto.Base64 = adj.Base64;
                        break;
                    case AdjuntoInfo.AdjuntoType.Doc:
                        switch (adj.Extension)
                        {
                            case "pdf":
                                adj.Adjunto.DgadMimetype = "application/pdf";
                                break;
                            case "doc":
                                adj.Adjunto.DgadMimetype = "application/msword";
                                break;
                            // docx is stored with the same msword mimetype as doc.
                            case "docx":
                                adj.Adjunto.DgadMimetype = "application/msword";
                                break;
                        }
                        adj.Adjunto.Base64 = adj.Base64;
                        break;
                    case AdjuntoInfo.AdjuntoType.Autorizacion:
                        switch (adj.Extension)
                        {
                            case "pdf":
                                adj.Adjunto.DgadMimetype = "application/pdf";
                                break;
                        }
                        adj.Adjunto.Base64 = adj.Base64;
                        break;
                    case AdjuntoInfo.AdjuntoType.Dibujo:
                        adj.Adjunto.DgadMimetype = "image/jpg";
                        adj.Adjunto.DgadTexto = adj.Text;
                        adj.Adjunto.DgadCalculadora = JsonConvert.SerializeObject(adj.Calc);
                        adj.Adjunto.Base64 = adj.Base64;
                        break;
                }
            }
        }

        /// <summary>
        /// Builds the data-sheet entry added on every save. The name is "Pajera_", the plant, the
        /// plant-level code and a timestamp, ending in ".pdf", and Base64 is empty.
        /// </summary>
        private Adjunto CreateAttachedDataSheet(Pajera store)
        {
            string fileName = "Pajera_" + store.Plant + "_" + store.PAJE_CODPAJERAPLANTA + "_" + DateTime.Now.ToString("yyyy-MM-dd-HH-mm-ss");
            string extension = "pdf";
            Adjunto adj = new Adjunto
            {
                DgadFechaCreacion = DateTime.Now.ToString(DomainConstants.DateFormat, CultureInfo.InvariantCulture),
                DgadTipo = (int)AdjuntoInfo.AdjuntoType.Ficha,
                DgadNombre = fileName + "." + extension,
                DgadMimetype = "application/pdf",
                Base64 = ""
            };

            return adj;
        }

        /// <summary>
        /// Same write-back as UpdateFillAdjuntos, applied to the Pajera-level list. MarkAsDelete is
        /// not copied because these entries are deleted by removal.
        /// </summary>
        private void UpdateFillAutorizaciones()
        {
            foreach (AdjuntoInfo adj in autorizaciones)
            {
                if (adj.Adjunto == null)
                {
                    adj.Adjunto = new Adjunto
                    {
                        DgadFechaCreacion = adj.Date.ToString(DomainConstants.DateFormat, CultureInfo.InvariantCulture),
                        DgadTipo = (int)adj.Type
                    };
                }
                adj.Adjunto.DgadNombre = adj.Name + "." + adj.Extension;
                switch (adj.Type)
                {
                    case AdjuntoInfo.AdjuntoType.Foto:
                        adj.Adjunto.DgadMimetype = "image/jpg";
                        adj.Adjunto.Base64 = adj.Base64;
                        break;
                    case AdjuntoInfo.AdjuntoType.Video:
                        adj.Adjunto.DgadMimetype = "video/mp4";
                        adj.Adjunto.Base64 = adj.Base64;
                        break;
                    case AdjuntoInfo.AdjuntoType.Audio:
                        adj.Adjunto.DgadMimetype = "audio/wav";
                        adj.Adjunto.Base64 = adj.Base64;
                        break;
                    case AdjuntoInfo.AdjuntoType.Doc:
                        switch (adj.Extension)
                        {
                            case "pdf":
                                adj.Adjunto.DgadMimetype = "application/pdf";
                                break;
                            case "doc":
                                adj.Adjunto.DgadMimetype = "application/msword";
                                break;
                            case "docx":
                                adj.Adjunto.DgadMimetype = "application/msword";
                                break;
                        }
                        adj.Adjunto.Base64 = adj.Base64;
                        break;
                    case AdjuntoInfo.AdjuntoType.Autorizacion:
                        switch (adj.Extension)
                        {
                            case "pdf":
                                adj.Adjunto.DgadMimetype = "application/pdf";
                                break;
                        }
                        adj.Adjunto.Base64 = adj.Base64;
                        break;
                    case AdjuntoInfo.AdjuntoType.Dibujo:
                        adj.Adjunto.DgadMimetype = "image/jpg";
                        adj.Adjunto.DgadTexto = adj.Text;
                        adj.Adjunto.DgadCalculadora = JsonConvert.SerializeObject(adj.Calc);
                        adj.Adjunto.Base64 = adj.Base64;
                        break;
                }
            }
        }

        /// <summary>
        /// Each capture click records where the result should go and then starts the capture in the
        /// view. The result comes back later through AddFile or AddDibujoAdjunto.
        /// </summary>
        public void DibujarClicked(bool fromHistoric = false)
        {
            this.fromHistoric = fromHistoric;
            View.CaptureDibujo();
        }

        public void FotoClicked(bool fromHistoric = false)
        {
            this.fromHistoric = fromHistoric;
            View.CaptureFoto();
        }

        public void AudioClicked(bool fromHistoric = false)
        {
            this.fromHistoric = fromHistoric;
            View.CaptureAudio();
        }

        public void VideoClicked(bool fromHistoric = false)
        {
            this.fromHistoric = fromHistoric;
            View.CaptureVideo();
        }

        public void DocClicked(bool fromHistoric = false)
        {
            this.fromHistoric = fromHistoric;
            View.CaptureFile();
        }




        /// <summary>
        /// Opens an attachment. A local file is shared directly, except for a drawing, which is
        /// reloaded from disk. Content that is missing but known to the server is downloaded first.
        /// The attachment is then saved locally and shared, or shown when it is a drawing.
        /// </summary>
        public async Task ShowAdjunto(AdjuntoInfo adjunto, bool fromHistoric = false)
        {
            // When the file is already on disk, a non-drawing attachment is shared as-is with no
            // download.
            if (View.FileExist(adjunto) && adjunto.Type != AdjuntoInfo.AdjuntoType.Dibujo)
            {
                switch (adjunto.Type)
                {
                    case AdjuntoInfo.AdjuntoType.Foto:
                        View.SharePhoto(adjunto);
                        break;
                    case AdjuntoInfo.AdjuntoType.Video:
                        View.ShareVideo(adjunto);
                        break;
                    case AdjuntoInfo.AdjuntoType.Audio:
                        View.ShareAudio(adjunto);
                        break;
                    case AdjuntoInfo.AdjuntoType.Doc:
                        View.ShareDoc(adjunto);
                        break;
                    case AdjuntoInfo.AdjuntoType.Ficha:
                    case AdjuntoInfo.AdjuntoType.Autorizacion:
                        View.ShareDoc(adjunto);
                        break;
                }
                return;
            }
            // A drawing on disk has its content read back into Base64 and still goes through the
            // steps below.
            if (View.FileExist(adjunto) && adjunto.Type == AdjuntoInfo.AdjuntoType.Dibujo)
            {
                string base64 = View.ReadFile(adjunto);
                adjunto.Base64 = base64;
            }
            // A download is attempted only when there is no content and the entity has a server
            // id. The loading indicator shown depends on whether the historic dialog is open.
            if (adjunto.Base64 == null && adjunto.Adjunto != null && adjunto.Adjunto.DgadId.HasValue)
            {
                if (fromHistoric)
                    View.ShowHistoricLoading();
                else
                    View.ShowLoading();

                TaskGenericResponse<string> response = await getAdjuntoUseCase.Execute(adjunto.Adjunto.DgadId.Value);

                if (fromHistoric)
                    View.HideHistoricLoading();
                else
                    View.HideLoading();
                // A failed download stops here for every type except a drawing. A drawing
                // continues with null content.
                if (response.ErrorCode > 0)
                {
                    if (adjunto.Type != AdjuntoInfo.AdjuntoType.Dibujo)
                    {
                        View.ShowDialog(response.Message, "msg_ok", null);
                        return;
                    }
                }
                else
                {
                    adjunto.Base64 = response.Data;
                }
            }

            switch (adjunto.Type)
            {
                case AdjuntoInfo.AdjuntoType.Foto:
                    View.SaveFile(adjunto);
                    View.SharePhoto(adjunto);
                    break;
                case AdjuntoInfo.AdjuntoType.Video:
                    View.SaveFile(adjunto);
                    View.ShareVideo(adjunto);
                    break;
                case AdjuntoInfo.AdjuntoType.Audio:
                    View.SaveFile(adjunto);
                    View.ShareAudio(adjunto);
                    break;
                case AdjuntoInfo.AdjuntoType.Doc:
                    View.SaveFile(adjunto);
                    View.ShareDoc(adjunto);
                    break;
                case AdjuntoInfo.AdjuntoType.Ficha:
                case AdjuntoInfo.AdjuntoType.Autorizacion:
                    View.SaveFile(adjunto);
                    View.ShareDoc(adjunto);
                    break;
                // A drawing without content is not written to disk, but it is still opened in the
                // drawing view.
                case AdjuntoInfo.AdjuntoType.Dibujo:
                    if (adjunto.Base64 != null)
                        View.SaveFile(adjunto);
                    View.ShowDibujo(adjunto);
                    break;
            }
        }

        /// <summary>
        /// An item never saved has no entity and is dropped from the list. A saved one is only
        /// flagged, so SaveClicked later reports it through adjuntosDeleted.
        /// </summary>
        public void DeleteAdjunto(AdjuntoInfo adjunto)
        {
            if (adjunto.Adjunto ==null)
            {
                adjuntos.Remove(adjunto);
            }
            else
            {
                adjunto.MarkAsDelete = true;
            }
            View.SetAdjuntos(adjuntos);
        }

        /// <summary>
        /// Keeps the chosen inspection and opens the historic dialog for it.
        /// </summary>
        public void ShowHistorico(Inspeccion inspeccion)
        {
            inspeccionHistoric = inspeccion;
            View.ShowDialogHistoricInspection(inspeccion);
        }

        public void AdjuntarAutorizacionCLicked()
        {
            View.CaptureAutorizacion();
        }

        public void AdjuntarAutorizacionCrearPdfCLicked()
        {
            View.ShowDialogInspectionCreateAuthorization();
        }

        /// <summary>
        /// The task returned by ShowAdjunto is not awaited, so this method returns before any
        /// download finishes.
        /// </summary>
        public void ShowAutorizacion(AdjuntoInfo autorizacion)
        {
            ShowAdjunto(autorizacion, false);
        }

        /// <summary>
        /// Removal from this list is the whole deletion. The next save rebuilds
        /// pajera.TDIGIADJUNTOS without this entry.
        /// </summary>
        public void DeleteAutorizacion(AdjuntoInfo autorizacion)
        {
            autorizaciones.Remove(autorizacion);
            View.ShowAutorizaciones(autorizaciones);
        }

        /// <summary>
        /// Takes the UTM coordinates typed in the form, fills the address from the matching
        /// degrees, and then queries the Navarra service or the Catastro depending on the selected
        /// community.
        /// </summary>
        public async Task CatastroClicked()
        {
            View.ShowLoading();


            int? x = View.GetCoordinateX();
            int? y = View.GetCoordinateY();



            // Both coordinates must be present. Otherwise the check_utm dialog is shown.
            if (x.HasValue && y.HasValue)
            {
                // The UTM values are read as zone 30, band T. ConvertUTMtoSignedDegree returns
                // latitude at index 0 and longitude at index 1, and EagerLoad(false) skips the
                // extra values CoordinateSharp would otherwise compute.
                double[] d = CoordinateSharp.UniversalTransverseMercator.ConvertUTMtoSignedDegree(new UniversalTransverseMercator("T", 30, x.Value, y.Value));
                Coordinate c = new Coordinate(d[0], d[1], new EagerLoad(false));
                await View.TryFillAddress(c.Latitude.DecimalDegree, c.Longitude.DecimalDegree);

                var cod = View.GetComunidadAutonoma();
                // "NA" is the community code that selects the Navarra path in GetCatastroInfo.
                bool isNavarra = cod != null && cod.CCAACod != null && cod.CCAACod.Equals("NA");
                
                TaskGenericResponse<CatastroInfo> info = await GetCatastroInfo(x.Value, y.Value, isNavarra);

                if (info.ErrorCode ==0)
                {
                    View.SetCatastroInfo(info.Data);
                }
                else
                {
                    View.ShowDialog("error_catastro", "msg_ok", null);
                }
            }
            else
            {
                View.ShowDialog("check_utm", "msg_ok", null);
            }
            // The loading indicator is hidden on both branches.
            View.HideLoading();
        }

        /// <summary>
        /// Reads the device position and, when a community is selected, fills the cadastral data
        /// from it. The indicator is hidden even when no lookup runs.
        /// </summary>
        public async Task GPSClicked()
        {
            View.ShowGPSLoading();
            // Item1 is used as latitude and Item2 as longitude, matching the Coordinate
            // constructor below.
            Tuple<double,double> coordinates = await View.CaptureDeviceGPSPosition();
            
            var comunidad = View.GetComunidadAutonoma();
            if (comunidad != null && comunidad.CCAACod!=null)
            {

                // Navarra is looked up by UTM easting and northing, the Catastro by the GPS degrees
                // themselves. The lookup runs only when a community is selected, and failures are
                // silently ignored.
                var utm = new Coordinate(coordinates.Item1, coordinates.Item2).UTM;
                // The casts truncate easting and northing to whole metres, so 612345.8 becomes
                // 612345. The Catastro use case takes longitude first, as in GetCatastroInfo.
                TaskGenericResponse<CatastroInfo> info = comunidad.CCAACod.Equals("NA")
                    ? await GetCatastroInfo((int)utm.Easting, (int)utm.Northing, true)
                    : await consultaCatastroInfoUseCase.Execute(coordinates.Item2, coordinates.Item1);

                if (info.ErrorCode == 0)
                {
                    View.SetCatastroInfo(info.Data);
                }
            }

            View.HideGPSLoading();
        }

        /// <summary>
        /// x and y are UTM easting and northing. Navarra is queried with them directly, and the
        /// Catastro with degrees converted from them.
        /// </summary>
        private async Task<TaskGenericResponse<CatastroInfo>> GetCatastroInfo(int x, int y, bool navarra)
        {
            if (navarra)
            {
                TaskGenericResponse<CatastroInfo> info = await consultaNavarraInfoUseCase.Execute(x, y);
                if (info.ErrorCode == 0)
                {
                    // After a successful Navarra lookup, its data is also used to ask for the
                    // municipality, which fills the form only when that call succeeds. The Navarra
                    // result is returned whatever the municipality call returns.
                    TaskGenericResponse<string> muniResponse = await consultaNavarraMunicipioUseCase.Execute(info.Data);
                    if (muniResponse.ErrorCode==0)
                        View.TryFillMunicipio(muniResponse.Data);
                }
                return info;
            }
            else
            {
                // Same zone 30 T conversion as in CatastroClicked. Longitude is passed first.
                double[] d = CoordinateSharp.UniversalTransverseMercator.ConvertUTMtoSignedDegree(new UniversalTransverseMercator("T", 30, x, y));
                Coordinate c = new Coordinate(d[0], d[1], new EagerLoad(false));
                return await consultaCatastroInfoUseCase.Execute(c.Longitude.DecimalDegree, c.Latitude.DecimalDegree);
                

            }
        }


        /// <summary>
        /// Wraps captured content as a new attachment and sends it to the historic dialog or to the
        /// current list, according to fromHistoric. Only Foto, Video, Audio and Doc produce an
        /// item, and any other type adds nothing.
        /// </summary>
        public void AddFile(string base64, AdjuntoInfo.AdjuntoType type, string name = null, string extension = null)
        {
            AdjuntoInfo adjunto = null;
            switch (type)
            {
                case AdjuntoInfo.AdjuntoType.Foto:
                    // Photo names are made unique within their destination. If a name for the
                    // current second already exists, the counter starts at 2, so a second photo in
                    // the same second becomes "<timestamp>_Foto(2)".
                    string temp = DateTime.Now.ToString("yyyy-MM-dd-HH-mm-ss") + "_Foto";
                    if (fromHistoric)
                    {
                        int i = 1;
                        while (View.GetHistoricAdjuntos().Where(x => x.Name.Equals(temp)).Count() > 0)
                        {
                            i++;
                            temp = DateTime.Now.ToString("yyyy-MM-dd-HH-mm-ss") + "_Foto(" + i.ToString() + ")";
                        }
                    }
                    else
                    {
                        int i = 1;
                        while (adjuntos.Where(x => x.Name.Equals(temp)).Count() > 0)
                        {
                            i++;
                            temp = DateTime.Now.ToString("yyyy-MM-dd-HH-mm-ss") + "_Foto(" + i.ToString() + ")";
                        }
                    }

                    // The Id comes from the clock ticks. No entity is attached yet, so
                    // DeleteAdjunto removes the item outright and UpdateFillAdjuntos creates the
                    // entity on save.
                    adjunto = new AdjuntoInfo()
                    {
                        Id = DateTime.Now.Ticks.ToString() ?? "",
                        Name = temp,
                        Date = DateTime.Now,
                        Type = AdjuntoInfo.AdjuntoType.Foto,
                        Base64 = base64,
                        Extension = "jpg"
                    };
                    break;
                case AdjuntoInfo.AdjuntoType.Video:
                    adjunto = new AdjuntoInfo()
                    {
                        Id = DateTime.Now.Ticks.ToString() ?? "",
                        Name = DateTime.Now.ToString("yyyy-MM-dd-HH-mm-ss") + "_Video",
                        Date = DateTime.Now,
                        Type = AdjuntoInfo.AdjuntoType.Video,
                        Base64 = base64,
                        Extension = "mp4"
                    };
                    break;
                case AdjuntoInfo.AdjuntoType.Audio:
                    adjunto = new AdjuntoInfo()
                    {
                        Id = DateTime.Now.Ticks.ToString() ?? "",
                        Name = DateTime.Now.ToString("yyyy-MM-dd-HH-mm-ss") + "_Audio",
                        Date = DateTime.Now,
                        Type = AdjuntoInfo.AdjuntoType.Audio,
                        Base64 = base64,
                        Extension = "wav"
                    };
                    break;
                // Only Doc uses the caller's name and extension. The name keeps the timestamp
                // prefix used by the other types.
                case AdjuntoInfo.AdjuntoType.Doc:
                    adjunto = new AdjuntoInfo()
                    {
                        Id = DateTime.Now.Ticks.ToString() ?? "",
                        Name = DateTime.Now.ToString("yyyy-MM-dd-HH-mm-ss") + "_" + name,
                        Date = DateTime.Now,
                        Type = AdjuntoInfo.AdjuntoType.Doc,
                        Base64 = base64,
                        Extension = extension,
                    };
                    break;
            }

            if (adjunto != null)
            {
                if (fromHistoric)
                {
                    View.AddHistoricAdjunto(adjunto);

                }
                else
                {
                    adjuntos.Add(adjunto);
                    View.SetAdjuntos(adjuntos);
                }
            }
        }

        /// <summary>
        /// Completes a drawing from the drawing view with an Id, a ticks-based name, the jpg
        /// extension and the Dibujo type, then routes it like AddFile.
        /// </summary>
        public void AddDibujoAdjunto(AdjuntoInfo adjunto)
        {
            adjunto.Id = DateTime.Now.Ticks.ToString() ?? "";
            adjunto.Name = "Dibujo_" + DateTime.Now.Ticks.ToString();
            adjunto.Date = DateTime.Now;
            adjunto.Extension = "jpg";
            adjunto.Type = AdjuntoInfo.AdjuntoType.Dibujo;

            if (fromHistoric)
            {
                View.AddHistoricAdjunto(adjunto);

            }
            else
            {
                adjuntos.Add(adjunto);
                View.SetAdjuntos(adjuntos);
            }
        }




        /// <summary>
        /// Adds a file to the Pajera-level list, not to the open inspection. It is typed Doc unless
        /// the extension is exactly "jpg", which makes it a Foto. The extension must be non-null
        /// because Equals is called on it.
        /// </summary>
        public void AddAdjunto(string base64, string name, string extenxion)
        {
            AdjuntoInfo adjunto = new AdjuntoInfo()
            {
                Id = DateTime.Now.Ticks.ToString() ?? "",
                Name = DateTime.Now.ToString("yyyy-MM-dd-HH-mm-ss") + "_" + name,
                Date = DateTime.Now,
                Type = AdjuntoInfo.AdjuntoType.Doc,
                Base64 = base64,
                Extension = extenxion
            };
            if (extenxion.Equals("jpg"))
                adjunto.Type = AdjuntoInfo.AdjuntoType.Foto;
            autorizaciones.Add(adjunto);
            View.ShowAutorizaciones(autorizaciones);
        }
    }
}
