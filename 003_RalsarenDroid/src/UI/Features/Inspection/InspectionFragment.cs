/*
 * Builds the store inspection form from six collapsible sections and connects its widgets to the
 * presenter. The presenter first hands over master data, then calls the Load methods, which queue
 * their widget work on the UI thread. On save the presenter calls the CheckAndFill methods: these
 * copy widget values into the store and return a message key at the first invalid field. The
 * location pickers form a cascade of country, community, province and municipality held in the
 * selected lists. Photos, files, video and sound are captured through other apps, return in
 * OnActivityResult and reach the presenter as Base64 strings.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using Android;
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.Graphics;
using Android.Locations;
using Android.OS;
using Android.Provider;
using Android.Views;
using Android.Widget;
using AndroidX.Core.Content;
using Ralsaren.Domain;
using Ralsaren.Domain.Model;
using Ralsaren.Domain.Model.StoreModel;
using static Ralsaren.Domain.Model.StoreModel.Inspeccion;
using Ralsaren.Droid.Services;
using Ralsaren.Droid.UI.Controls;
using Ralsaren.Presentation.UI.Features.Inspection;
using CoordinateSharp;
using Droid.UI;
using Droid.Utils;

namespace Ralsaren.Droid.UI.Features.Inspection
{
    /// <summary>
    /// The store (pajera) inspection form: basic data, store data, quality, sub-stores, the open
    /// inspection with its attachments and history, and the authorizations. User actions go to
    /// the presenter; the presenter loads and reads the sections through InspectionUI.
    /// </summary>
    public class InspectionFragment : BaseFragment<InspectionPresenter>, InspectionUI
    {
        #region Fields

        /// <summary>
        /// Each class matches the lower-case accented forms of one vowel. prepareToCompareString
        /// lower-cases its input first, so capital accented letters are folded too.
        /// </summary>
        private Regex replace_a_Accents = new Regex("[á|à|ä|â]", RegexOptions.Compiled);
        private Regex replace_e_Accents = new Regex("[é|è|ë|ê]", RegexOptions.Compiled);
        private Regex replace_i_Accents = new Regex("[í|ì|ï|î]", RegexOptions.Compiled);
        private Regex replace_o_Accents = new Regex("[ó|ò|ö|ô]", RegexOptions.Compiled);
        private Regex replace_u_Accents = new Regex("[ú|ù|ü|û]", RegexOptions.Compiled);

        private Android.Views.View buttonBack;
        private Android.Views.View buttonSave;

        /// <summary>
        /// Each section control receives its content through SetContent in the matching Add method,
        /// so the control must be found before that method runs.
        /// </summary>
        ExpandControlView expandBasics;
        ExpandControlView expandPajeras;
        ExpandControlView expandQuality;
        ExpandControlView expandSubpajeras;
        ExpandControlView expandDocs;
        ExpandControlView expandFirmas;

        //Basicos
        private EditText editCampana;
        private EditText editFecha;
        private EditText editSociedad;
        private EditText editAlmacen;
        private EditText editNombre;
        private ListEditText listeditPropietario;
        private ListEditText listeditPais;
        private ListEditText listeditComunidad;
        private ListEditText listeditProvincia;
        private ListEditText listeditMunicipio;
        private EditText editPoligono;
        private EditText editParcela;
        private EditText editCoordenadaX;
        private EditText editCoordenadaY;
        private Android.Views.View buttonGPS;
        private Android.Views.View buttonCatastro;

        /// <summary>
        /// Created once by ShowGPSLoading and reused. It is added to the progress container while a
        /// location is awaited and removed afterwards.
        /// </summary>
        protected Android.Views.View _progressGPS;
        /// <summary>
        /// Replaced on each CaptureDeviceGPSPosition call; the overlay's cancel button stops
        /// whichever service was created last.
        /// </summary>
        private LocationService locationService;

        //Pajeras
        private DoubleEditText editSuperficieInicial;
        private DoubleEditText editSuperficieUtilizada;
        private DoubleEditText editKmUrbana;
        private DoubleEditText editKmCarretera;
        private DoubleEditText editKmRapida;
        private DoubleEditText editKmCamino;
        private DoubleEditText editKmPista;
        private DoubleEditText editKmAsfaltada;
        private DoubleEditText editKmSenda;
        private DoubleEditText editKmFerrocarril;
        private EditText editMetrosColindante;

        //Calidad
        private DoubleEditText editHumedad;
        private DoubleEditText editCeniza;
        private DoubleEditText editCarbono;
        private DoubleEditText editHidrogeno;
        private DoubleEditText editNitrogeno;
        private DoubleEditText editAzufre;
        private DoubleEditText editCloro;
        private DoubleEditText editOxigeno;
        private DoubleEditText editPcs;
        private DoubleEditText editPcsx;
        private DoubleEditText editPci;
        private DoubleEditText editPcix;
        private DoubleEditText editVolatiles;

        //Subpajeras
        private LinearLayout subpajerasContent;
        private Android.Views.View buttonNewSubpajera;
        /// <summary>
        /// These two lists run in parallel: index i of both belongs to the same row. AddSubpajera
        /// appends to both, LoadSubpajeras clears both, and CheckAndFillSubpajeras pairs them by
        /// index.
        /// </summary>
        private List<SubpajeraView> subpajeraViews = new List<SubpajeraView>();
        private List<Subpajera> subpajeras = new List<Subpajera>();

        //Docs (open inspection)
        private TextView buttonPasoSi;
        private TextView buttonPasoNo;
        /// <summary>
        /// The current choice of each button group. It is set only through the matching Set method,
        /// which also repaints the buttons, and FillActualInspection reads it.
        /// </summary>
        private PEATONAL peatonalStatus;
        private TextView buttonCaminoParalela;
        private TextView buttonCaminoPerpendicular;
        private CAMINO caminoStatus;
        private TextView buttonInundableSi;
        private TextView buttonInundableNo;
        private INUNDABLE inundableStatus;
        private TextView buttonAccesibilidadBueno;
        private TextView buttonAccesibilidadRegular;
        private TextView buttonAccesibilidadMalo;
        private ACCESIBILIDAD accesibilidadStatus;
        private TextView[] buttonsEscala;
        /// <summary>
        /// 0 when no stability is chosen, otherwise 1 to 10 as set by SetEscala.
        /// </summary>
        private int escalaStatus;
        private EditText textComentario;
        private Android.Views.View buttonDibujar;
        private Android.Views.View buttonFoto;
        private Android.Views.View buttonAudio;
        private Android.Views.View buttonVideo;
        private Android.Views.View buttonDoc;
        private LinearLayout adjuntosContent;
        private Android.Views.View buttonCloseInspection;
        private LinearLayout historicContent;
        private TextView textNoHistoric;

        //Firmas (authorizations)
        private Android.Views.View buttonAutorizacionAdjuntar;
        private Android.Views.View buttonAutorizacionCrear;
        private LinearLayout autorizacionesContent;

        /// <summary>
        /// Set by ShowDialogHistoricInspection. The historic attachment and loading methods forward
        /// to this dialog, so they need it to have been shown first.
        /// </summary>
        private HistoricInspectionDialogFragment historicDialog;

        // Master data
        private Planta planta;
        /// <summary>
        /// Copies made in SetMasterData; AddSubpajera hands them to each sub-store row.
        /// </summary>
        private List<TipoPaca> tiposPaca;
        private List<Cultivo> cultivos;
        private List<GrupoCultivo> gruposCultivo;
        private List<Propietario> propietarios;
        private List<Vendedor> vendedores;
        private List<Empacador> empacadores;
        private List<Usuario> usuarios;
        /// <summary>
        /// The full location lists, kept as passed in. The cascade handlers, LoadPais and
        /// TryFillAddress filter them by parent code.
        /// </summary>
        List<Pais> paises;
        List<ComunidadAutonoma> comunidades;
        List<Provincia> provincias;
        List<Municipio> municipios;
        /// <summary>
        /// The lists currently in the community, province and municipality pickers. When built from
        /// a chosen parent, each starts with a blank entry whose code is null.
        /// </summary>
        List<ComunidadAutonoma> selectedComunidades;
        List<Provincia> selectedProvincias;
        List<Municipio> selectedMunicipios;

        /// <summary>
        /// Set by TakePicture and getOutputMediaFileUri before the camera starts, and read when the
        /// result comes back without a URI; a later capture replaces them.
        /// </summary>
        private Android.Net.Uri imageFile;
        private Java.IO.File mediaFile;
        /// <summary>
        /// Request codes for StartActivityForResult. OnActivityResult routes each result by its
        /// code, and the two image codes share one path.
        /// </summary>
        const int IMAGE_RESULT_CODE = 100;
        const int VIDEO_RESULT_CODE = 200;
        const int AUDIO_RESULT_CODE = 300;
        const int FILE_RESULT_CODE = 500;
        const int AUTH_FILE_RESULT_CODE = 600;
        const int AUTH_IMAGE_RESULT_CODE = 700;

        #endregion

        #region Lifecycle

        public static InspectionFragment NewInstance()
        {
            return new InspectionFragment();
        }

        /// <summary>
        /// A cancelled result is ignored. Photos, videos, sounds and documents go to the presenter's
        /// AddFile; authorization photos and files go to AddAdjunto.
        /// </summary>
        public override void OnActivityResult(int requestCode, int resultCode, Intent data)
        {
            base.OnActivityResult(requestCode, resultCode, data);
            // Only a cancelled result stops here; every other result code is handled, not only Ok.
            if (resultCode == (int)Result.Canceled)
                return;

            // A request code not listed below does nothing.
            switch (requestCode)
            {
                case FILE_RESULT_CODE:
                    ManageFile(data, false);
                    break;
                case AUTH_FILE_RESULT_CODE:
                    ManageFile(data, true);
                    break;
                case VIDEO_RESULT_CODE:
                    ManageMedia(data, AdjuntoInfo.AdjuntoType.Video);
                    break;
                case AUDIO_RESULT_CODE:
                    ManageMedia(data, AdjuntoInfo.AdjuntoType.Audio);
                    break;
                case IMAGE_RESULT_CODE:
                case AUTH_IMAGE_RESULT_CODE:
                    // The photo path is shared, and this flag decides at the end whether the image
                    // goes to AddAdjunto or to AddFile.
                    var authorization = requestCode == AUTH_IMAGE_RESULT_CODE;
                    // The camera writes to the file passed in ExtraOutput and may return no intent.
                    if (data == null)
                    {
                        ProcessAndAddImage(null, authorization);
                        return;
                    }
                    // The gallery picker allows several images and then returns them in ClipData.
                    // Each image becomes a separate attachment, so three picked images make three
                    // calls.
                    if (data.ClipData != null)
                    {
                        var count = data.ClipData.ItemCount;
                        for (var currentItem = 0; currentItem < count; currentItem++)
                        {
                            ProcessAndAddImage(data.ClipData.GetItemAt(currentItem).Uri, authorization);
                        }
                    }
                    else if (data.Data != null)
                    {
                        // A single picked image arrives as Data.
                        ProcessAndAddImage(data.Data, authorization);
                    }
                    else
                    {
                        // An intent carrying neither falls back to the file created in
                        // TakePicture.
                        ProcessAndAddImage(null, authorization);
                    }
                    break;
            }
        }

        #endregion

        #region BaseFragment

        public void BackClicked()
        {
            // Same path as the back button wired in AssingViews.
            this.presenter.BackClicked();
        }

        protected override void AssingPresenterView()
        {
            // Links the presenter to this fragment so it can drive the form through InspectionUI.
            this.presenter.View = this;
        }

        protected override int GetFragmentLayout()
        {
            return Resource.Layout.fragment_inspection;
        }

        protected override void AssingViews(Android.Views.View view)
        {
            this.buttonBack = view.FindViewById(Resource.Id.layout_navigation_back);
            this.buttonBack.Click += (o, e) => this.presenter.BackClicked();
            this.buttonSave = view.FindViewById(Resource.Id.layout_navigation_save);
            // The save button only notifies the presenter; the form's values are copied out by the
            // CheckAndFill methods.
            this.buttonSave.Click += (o, e) => this.presenter.SaveClicked();

            // Each section control is found and titled before its Add method, because that method
            // puts its content into the control.
            expandBasics = view.FindViewById<ExpandControlView>(Resource.Id.editcontrol_basics);
            expandBasics.Text = GetString(Resource.String.group_basicos);
            AddBasics();

            expandPajeras = view.FindViewById<ExpandControlView>(Resource.Id.editcontrol_pajeras);
            expandPajeras.Text = GetString(Resource.String.group_pajeras);
            AddPajeras();

            expandQuality = view.FindViewById<ExpandControlView>(Resource.Id.editcontrol_quality);
            expandQuality.Text = GetString(Resource.String.group_quality);
            AddQuality();

            expandSubpajeras = view.FindViewById<ExpandControlView>(Resource.Id.editcontrol_subpajeras);
            expandSubpajeras.Text = GetString(Resource.String.group_subpajeras);
            AddSubpajeras();

            expandDocs = view.FindViewById<ExpandControlView>(Resource.Id.editcontrol_docs);
            expandDocs.Text = GetString(Resource.String.group_docs);
            AddDocs();

            expandFirmas = view.FindViewById<ExpandControlView>(Resource.Id.editcontrol_firmas);
            expandFirmas.Text = GetString(Resource.String.group_firmas);
            AddFirmas();
        }

        /// <summary>
        /// The presenter calls the view from a worker thread while it loads; the view work is
        /// queued on the UI thread in call order.
        /// </summary>
        private void RunOnUi(Action action)
        {
            Activity.RunOnUiThread(action);
        }

        #endregion

        #region Views

        private void AddBasics()
        {
            // Inflated without a parent. The fields are looked up on it first, and SetContent
            // below places it in the section.
            var inflaterView = Android.Views.View.Inflate(Context, Resource.Layout.lay_inspection_basics, null);

            editCampana = inflaterView.FindViewById<EditText>(Resource.Id.edit_campana);
            editFecha = inflaterView.FindViewById<EditText>(Resource.Id.edit_fecha);
            editSociedad = inflaterView.FindViewById<EditText>(Resource.Id.edit_sociedad);
            editAlmacen = inflaterView.FindViewById<EditText>(Resource.Id.edit_almacen);
            editNombre = inflaterView.FindViewById<EditText>(Resource.Id.edit_Name);
            listeditPropietario = inflaterView.FindViewById<ListEditText>(Resource.Id.listedit_propietario);
            listeditPais = inflaterView.FindViewById<ListEditText>(Resource.Id.listedit_Pais);
            listeditComunidad = inflaterView.FindViewById<ListEditText>(Resource.Id.listedit_CC);
            listeditProvincia = inflaterView.FindViewById<ListEditText>(Resource.Id.listedit_Provincia);
            listeditMunicipio = inflaterView.FindViewById<ListEditText>(Resource.Id.listedit_Municipio);
            editPoligono = inflaterView.FindViewById<EditText>(Resource.Id.edit_Poligono);
            editParcela = inflaterView.FindViewById<EditText>(Resource.Id.edit_Parcela);
            editCoordenadaX = inflaterView.FindViewById<EditText>(Resource.Id.edit_UTMX);
            editCoordenadaY = inflaterView.FindViewById<EditText>(Resource.Id.edit_UTMY);

            buttonGPS = inflaterView.FindViewById(Resource.Id.buttonLocation);
            // The permission task is not awaited, so the click handler returns at once and the
            // lookup goes on by itself.
            buttonGPS.Click += (o, e) => this.ShowRequestGPSPermissionsDialog();
            buttonCatastro = inflaterView.FindViewById(Resource.Id.button_cadastral);
            buttonCatastro.Click += (o, e) =>
            {
                // The plot and parcel are cleared before the lookup; SetCatastroInfo fills them.
                this.editParcela.Text = "";
                this.editPoligono.Text = "";
                this.presenter.CatastroClicked();
            };

            expandBasics.SetContent(inflaterView);

            // Only a pick in the list raises this. Selections set in code by LoadBasicos do not
            // reach the presenter.
            listeditPropietario.ItemChanged += (o, item) =>
            {
                this.presenter.PropietarioChange(item as Propietario);
            };

            // Raised by a user pick and by ForceInvokeEvent in SetMasterData. A country with a
            // code rebuilds the community list and resets province and municipality to one blank
            // entry each. A country without a code empties all three lists.
            listeditPais.ItemChanged += (o, item) =>
            {
                var pais = item as Pais;
                if (pais.PaisCod != null)
                {
                    selectedComunidades = comunidades.Where(x => x.PaisCod != null && x.PaisCod.Equals(pais.PaisCod)).ToList();
                    // Each cascade list starts with a blank entry with a null code.
                    selectedComunidades.Insert(0, new ComunidadAutonoma() { CCAACod = null, CCAANom = "" });
                    // SetListableObjects selects the blank first entry without raising
                    // ItemChanged, so the lower levels are reset here by hand.
                    listeditComunidad.SetListableObjects(selectedComunidades);
                    selectedProvincias = new List<Provincia> { new Provincia() { ProvinciaCod = null, ProvinciaNom = "" } };
                    listeditProvincia.SetListableObjects(selectedProvincias);
                    selectedMunicipios = new List<Municipio> { new Municipio() { MunicipioCod = null, MunicipioNom = "" } };
                    listeditMunicipio.SetListableObjects(selectedMunicipios);
                }
                else
                {
                    selectedComunidades = new List<ComunidadAutonoma>();
                    selectedProvincias = new List<Provincia>();
                    selectedMunicipios = new List<Municipio>();
                    listeditComunidad.SetListableObjects(selectedComunidades);
                    listeditProvincia.SetListableObjects(selectedProvincias);
                    listeditMunicipio.SetListableObjects(selectedMunicipios);
                }
            };

            // Builds the province list for the picked community and country. Picking the blank
            // community (null code) matches no province and leaves only the blank entry.
            // Municipalities are reset in both cases.
            listeditComunidad.ItemChanged += (o, item) =>
            {
                var comunidad = item as ComunidadAutonoma;
                selectedProvincias = provincias.Where(x => x.CCAACod != null && x.CCAACod.Equals(comunidad.CCAACod) && x.PaisCod.Equals(comunidad.PaisCod)).ToList();
                selectedProvincias.Insert(0, new Provincia() { ProvinciaCod = null, ProvinciaNom = "" });
                listeditProvincia.SetListableObjects(selectedProvincias);
                selectedMunicipios = new List<Municipio> { new Municipio() { MunicipioCod = null, MunicipioNom = "" } };
                listeditMunicipio.SetListableObjects(selectedMunicipios);
            };

            // Municipalities must match the province, community and country codes; the blank
            // province again yields only the blank entry.
            listeditProvincia.ItemChanged += (o, item) =>
            {
                var provincia = item as Provincia;
                selectedMunicipios = municipios.Where(x => x.ProvinciaCod != null && x.ProvinciaCod.Equals(provincia.ProvinciaCod) && x.CCAACod.Equals(provincia.CCAACod) && x.PaisCod.Equals(provincia.PaisCod)).ToList();
                selectedMunicipios.Insert(0, new Municipio() { MunicipioCod = null, MunicipioNom = "" });
                listeditMunicipio.SetListableObjects(selectedMunicipios);
            };
        }

        private void AddPajeras()
        {
            var inflaterView = Android.Views.View.Inflate(Context, Resource.Layout.lay_inspection_pajeras, null);
            editSuperficieInicial = inflaterView.FindViewById<DoubleEditText>(Resource.Id.edit_superficie_inicial);
            // Surfaces keep up to four decimals.
            editSuperficieInicial.SetMaxDecimalPart(4);
            editSuperficieUtilizada = inflaterView.FindViewById<DoubleEditText>(Resource.Id.edit_superficie_utilizada);
            editSuperficieUtilizada.SetMaxDecimalPart(4);
            editKmUrbana = inflaterView.FindViewById<DoubleEditText>(Resource.Id.edit_km_urbana);
            editKmCarretera = inflaterView.FindViewById<DoubleEditText>(Resource.Id.edit_km_carretera);
            editKmRapida = inflaterView.FindViewById<DoubleEditText>(Resource.Id.edit_km_rapida);
            editKmCamino = inflaterView.FindViewById<DoubleEditText>(Resource.Id.edit_km_camino);
            editKmPista = inflaterView.FindViewById<DoubleEditText>(Resource.Id.edit_km_pista);
            editKmAsfaltada = inflaterView.FindViewById<DoubleEditText>(Resource.Id.edit_km_asfaltada);
            editKmSenda = inflaterView.FindViewById<DoubleEditText>(Resource.Id.edit_km_senda);
            editKmFerrocarril = inflaterView.FindViewById<DoubleEditText>(Resource.Id.edit_km_ferrocarril);
            // Distances keep three decimals, as the store PDF prints them.
            foreach (var edit in new[] { editKmUrbana, editKmCarretera, editKmRapida, editKmCamino, editKmPista, editKmAsfaltada, editKmSenda, editKmFerrocarril })
            {
                edit.SetMaxDecimalPart(3);
            }
            // A plain text field, which CheckAndFillEspecificos reads as a whole number.
            editMetrosColindante = inflaterView.FindViewById<EditText>(Resource.Id.edit_metros_colindante);
            expandPajeras.SetContent(inflaterView);
        }

        private void AddQuality()
        {
            var inflaterView = Android.Views.View.Inflate(Context, Resource.Layout.lay_inspection_quality, null);
            editHumedad = inflaterView.FindViewById<DoubleEditText>(Resource.Id.edit_Humedad);
            editCeniza = inflaterView.FindViewById<DoubleEditText>(Resource.Id.edit_ceniza);
            editCarbono = inflaterView.FindViewById<DoubleEditText>(Resource.Id.edit_carbono);
            editHidrogeno = inflaterView.FindViewById<DoubleEditText>(Resource.Id.edit_hidrogeno);
            editNitrogeno = inflaterView.FindViewById<DoubleEditText>(Resource.Id.edit_nitrogeno);
            editAzufre = inflaterView.FindViewById<DoubleEditText>(Resource.Id.edit_azufre);
            editCloro = inflaterView.FindViewById<DoubleEditText>(Resource.Id.edit_cloro);
            editOxigeno = inflaterView.FindViewById<DoubleEditText>(Resource.Id.edit_oxigeno);
            editPcs = inflaterView.FindViewById<DoubleEditText>(Resource.Id.edit_pcs);
            editPcsx = inflaterView.FindViewById<DoubleEditText>(Resource.Id.edit_pcsx);
            editPci = inflaterView.FindViewById<DoubleEditText>(Resource.Id.edit_pci);
            editPcix = inflaterView.FindViewById<DoubleEditText>(Resource.Id.edit_pcix);
            editVolatiles = inflaterView.FindViewById<DoubleEditText>(Resource.Id.edit_volatiles);
            // Each lab value allows three integer and three decimal digits, up to 999.999.
            foreach (var edit in QualityEdits())
            {
                edit.SetMaxIntegralPart(3);
                edit.SetMaxDecimalPart(3);
            }
            expandQuality.SetContent(inflaterView);
        }

        /// <summary>
        /// Builds the array from the fields at call time, so it holds the editors only once
        /// AddQuality has found them.
        /// </summary>
        private DoubleEditText[] QualityEdits()
        {
            return new[] { editHumedad, editCeniza, editCarbono, editHidrogeno, editNitrogeno, editAzufre, editCloro, editOxigeno, editPcs, editPcsx, editPci, editPcix, editVolatiles };
        }

        private void AddSubpajeras()
        {
            var inflaterView = Android.Views.View.Inflate(Context, Resource.Layout.lay_inspection_subpajeras, null);
            subpajerasContent = inflaterView.FindViewById<LinearLayout>(Resource.Id.subpajeras_content);
            buttonNewSubpajera = inflaterView.FindViewById(Resource.Id.button_new_subpajera);
            // Only the presenter is told here; rows appear in subpajerasContent when AddSubpajera
            // runs.
            buttonNewSubpajera.Click += (o, e) => this.presenter.NewSubpajeraClicked();
            expandSubpajeras.SetContent(inflaterView);
        }

        private void AddDocs()
        {
            var view = Android.Views.View.Inflate(Context, Resource.Layout.lay_inspection_docs, null);

            buttonPasoSi = view.FindViewById<TextView>(Resource.Id.inspection_button_paso_si);
            // Each pair or group of buttons acts as a single choice: the Set methods highlight the
            // picked button and grey out the others.
            buttonPasoSi.Click += (o, e) => SetPeatonal(PEATONAL.SI);
            buttonPasoNo = view.FindViewById<TextView>(Resource.Id.inspection_button_paso_no);
            buttonPasoNo.Click += (o, e) => SetPeatonal(PEATONAL.NO);

            buttonCaminoParalela = view.FindViewById<TextView>(Resource.Id.inspection_button_camino_paralela);
            buttonCaminoParalela.Click += (o, e) => SetCamino(CAMINO.PARALELA);
            buttonCaminoPerpendicular = view.FindViewById<TextView>(Resource.Id.inspection_button_camino_perpendicular);
            buttonCaminoPerpendicular.Click += (o, e) => SetCamino(CAMINO.PERPENDICULAR);

            buttonInundableSi = view.FindViewById<TextView>(Resource.Id.inspection_button_inundable_si);
            buttonInundableSi.Click += (o, e) => SetInundable(INUNDABLE.SI);
            buttonInundableNo = view.FindViewById<TextView>(Resource.Id.inspection_button_inundable_no);
            buttonInundableNo.Click += (o, e) => SetInundable(INUNDABLE.NO);

            buttonAccesibilidadBueno = view.FindViewById<TextView>(Resource.Id.inspection_button_accesibilidad_bueno);
            buttonAccesibilidadBueno.Click += (o, e) => SetAccesibilidad(ACCESIBILIDAD.BUENO);
            buttonAccesibilidadRegular = view.FindViewById<TextView>(Resource.Id.inspection_button_accesibilidad_regular);
            buttonAccesibilidadRegular.Click += (o, e) => SetAccesibilidad(ACCESIBILIDAD.REGULAR);
            buttonAccesibilidadMalo = view.FindViewById<TextView>(Resource.Id.inspection_button_accesibilidad_malo);
            buttonAccesibilidadMalo.Click += (o, e) => SetAccesibilidad(ACCESIBILIDAD.MALO);

            buttonsEscala = new[]
            {
                view.FindViewById<TextView>(Resource.Id.inspection_button_escala_1),
                view.FindViewById<TextView>(Resource.Id.inspection_button_escala_2),
                view.FindViewById<TextView>(Resource.Id.inspection_button_escala_3),
                view.FindViewById<TextView>(Resource.Id.inspection_button_escala_4),
                view.FindViewById<TextView>(Resource.Id.inspection_button_escala_5),
                view.FindViewById<TextView>(Resource.Id.inspection_button_escala_6),
                view.FindViewById<TextView>(Resource.Id.inspection_button_escala_7),
                view.FindViewById<TextView>(Resource.Id.inspection_button_escala_8),
                view.FindViewById<TextView>(Resource.Id.inspection_button_escala_9),
                view.FindViewById<TextView>(Resource.Id.inspection_button_escala_10),
            };
            for (int i = 0; i < buttonsEscala.Length; i++)
            {
                // Copied on each iteration so each handler keeps its own number. Capturing i
                // directly would make every button call SetEscala(11), because the loop leaves i
                // at 10.
                var escala = i + 1;
                buttonsEscala[i].Click += (o, e) => SetEscala(escala);
            }

            textComentario = view.FindViewById<EditText>(Resource.Id.inspection_text_comentario);

            buttonDibujar = view.FindViewById(Resource.Id.inspection_button_dibujar);
            buttonDibujar.Click += delegate { presenter.DibujarClicked(); };
            buttonFoto = view.FindViewById(Resource.Id.inspection_button_foto);
            buttonFoto.Click += delegate { presenter.FotoClicked(); };
            buttonAudio = view.FindViewById(Resource.Id.inspection_button_audio);
            buttonAudio.Click += delegate { presenter.AudioClicked(); };
            buttonVideo = view.FindViewById(Resource.Id.inspection_button_video);
            buttonVideo.Click += delegate { presenter.VideoClicked(); };
            buttonDoc = view.FindViewById(Resource.Id.inspection_button_doc);
            buttonDoc.Click += delegate { presenter.DocClicked(); };

            adjuntosContent = view.FindViewById<LinearLayout>(Resource.Id.inspection_adjuntos_content);

            buttonCloseInspection = view.FindViewById(Resource.Id.inspection_button_close_inspection);
            buttonCloseInspection.Click += (o, e) => presenter.OpenInspectionCLicked();

            historicContent = view.FindViewById<LinearLayout>(Resource.Id.inspection_historic_content);
            // Shown by SetHistoricos only when there are no closed inspections.
            textNoHistoric = view.FindViewById<TextView>(Resource.Id.inspection_text_no_historic);

            expandDocs.SetContent(view);

            // The form starts with nothing chosen and no button highlighted; LoadInspecciones
            // restores saved choices.
            SetPeatonal(PEATONAL.NULL);
            SetCamino(CAMINO.NULL);
            SetInundable(INUNDABLE.NULL);
            SetAccesibilidad(ACCESIBILIDAD.NULL);
            SetEscala(0);
        }

        private void AddFirmas()
        {
            var view = Android.Views.View.Inflate(Context, Resource.Layout.lay_inspection_firmas, null);
            buttonAutorizacionAdjuntar = view.FindViewById(Resource.Id.button_autorizacion_adjuntar);
            // Attaching an existing authorization and creating one as a PDF go through separate
            // presenter calls.
            buttonAutorizacionAdjuntar.Click += (o, e) => presenter.AdjuntarAutorizacionCLicked();
            buttonAutorizacionCrear = view.FindViewById(Resource.Id.button_autorizacion_crear);
            buttonAutorizacionCrear.Click += (o, e) => presenter.AdjuntarAutorizacionCrearPdfCLicked();
            autorizacionesContent = view.FindViewById<LinearLayout>(Resource.Id.autorizaciones_content);
            expandFirmas.SetContent(view);
        }

        #endregion

        #region Master data and basics

        /// <summary>
        /// The full lists are kept for the cascades and the sub-store rows; the pickers are filled
        /// on the UI thread, before the Load calls that follow.
        /// </summary>
        public void SetMasterData(IEnumerable<TipoPaca> tiposPaca, IEnumerable<Cultivo> cultivos, IEnumerable<GrupoCultivo> gruposCultivo, IEnumerable<Propietario> propietarios, IEnumerable<Vendedor> vendedores, IEnumerable<Empacador> empacadores, List<Pais> paises, List<ComunidadAutonoma> comunidades, List<Provincia> provincias, List<Municipio> municipios, IEnumerable<Usuario> usuarios)
        {
            // Most lists are copied with ToList; the four location lists are kept as the same
            // objects passed in.
            this.tiposPaca = tiposPaca.ToList();
            this.cultivos = cultivos.ToList();
            this.gruposCultivo = gruposCultivo.ToList();
            this.propietarios = propietarios.ToList();
            this.vendedores = vendedores.ToList();
            this.empacadores = empacadores.ToList();
            this.usuarios = usuarios.ToList();
            this.paises = paises;
            this.comunidades = comunidades;
            this.provincias = provincias;
            this.municipios = municipios;

            // Setting a list selects its first item without raising ItemChanged. The country
            // handler is therefore forced once, to build the community list for that first
            // country.
            RunOnUi(() =>
            {
                listeditPropietario.SetListableObjects(this.propietarios);
                listeditPais.SetListableObjects(paises);
                listeditPais.ForceInvokeEvent();
            });
        }

        public void LoadBasicos(Pajera pajera, Planta planta)
        {
            // Stored at once, not inside the queued action, so the plant is set before the queued
            // work runs.
            this.planta = planta;
            RunOnUi(() =>
            {
                editCampana.Text = pajera.PAJE_ANIOCREACION.ToString();
                // A store with no revision date shows "-"; otherwise the date uses the device's
                // short date format.
                editFecha.Text = pajera.Revision.HasValue ? pajera.Revision.Value.ToShortDateString() : "-";
                editSociedad.Text = planta != null ? planta.PlantaNom : "";
                editAlmacen.Text = pajera.PAJE_CODPAJERAPLANTA ?? "";
                editNombre.Text = pajera.PAJE_NOMBRE;

                // If the stored country is not in the list, the pickers keep what SetMasterData
                // left: the first country and its communities.
                var selecPais = paises.FindIndex(x => x.PaisCod != null && x.PaisCod.Equals(pajera.PAJE_CODPAIS));
                if (selecPais >= 0)
                {
                    LoadPais(selecPais, pajera);
                }

                // Owners are matched by NIF. With no match, the picker keeps the first owner
                // selected by SetMasterData.
                var selecPropietario = propietarios.FindIndex(x => x.NIFTercero != null && x.NIFTercero.Equals(pajera.PAJE_NIFTERCERO));
                if (selecPropietario >= 0)
                {
                    listeditPropietario.SetSelectionIndex(selecPropietario);
                }

                // Missing numbers show as empty fields. CheckAndFillBasicos later rejects empty
                // coordinates, plot and parcel.
                editCoordenadaX.Text = pajera.PAJE_UTMX.HasValue ? pajera.PAJE_UTMX.Value.ToString() : "";
                editCoordenadaY.Text = pajera.PAJE_UTMY.HasValue ? pajera.PAJE_UTMY.Value.ToString() : "";
                editPoligono.Text = pajera.PAJE_NUMPOLIGONO.HasValue ? pajera.PAJE_NUMPOLIGONO.Value.ToString() : "";
                editParcela.Text = pajera.PAJE_NUMPARCELA.HasValue ? pajera.PAJE_NUMPARCELA.Value.ToString() : "";
            });
        }

        /// <summary>
        /// Restores country, community, province and municipality in that order; a level not found
        /// leaves the lower lists with their blank entry only.
        /// </summary>
        private void LoadPais(int selecPais, Pajera pajera)
        {
            // The pickers are set directly, which raises no ItemChanged, so the cascade handlers
            // do not run and cannot reset the levels restored here.
            listeditPais.SetSelectionIndex(selecPais);
            var cod = paises.ElementAt(selecPais).PaisCod;
            selectedComunidades = comunidades.Where(x => x.PaisCod != null && x.PaisCod.Equals(cod)).ToList();
            selectedComunidades.Insert(0, new ComunidadAutonoma() { CCAACod = null, CCAANom = "" });
            // FindIndex gives -1 when the stored community is not in the list.
            // SetSelectionIndex(-1) then shows an empty field, and CheckAndFillBasicos returns
            // check_comunidad until a community is picked.
            var selecCC = selectedComunidades.FindIndex(x => x.CCAACod != null && x.CCAACod.Equals(pajera.PAJE_CODCCAA));
            listeditComunidad.SetListableObjects(selectedComunidades);
            listeditComunidad.SetSelectionIndex(selecCC);

            selectedProvincias = new List<Provincia>();
            selectedMunicipios = new List<Municipio>();
            if (selecCC >= 0)
            {
                var ccaa = selectedComunidades.ElementAt(selecCC).CCAACod;
                // Provinces must match both the community and the country.
                selectedProvincias = provincias.Where(x => x.CCAACod != null && x.CCAACod.Equals(ccaa) && x.PaisCod.Equals(cod)).ToList();
                selectedProvincias.Insert(0, new Provincia() { ProvinciaCod = null, ProvinciaNom = "" });
                var selecProv = selectedProvincias.FindIndex(x => x.ProvinciaCod != null && x.ProvinciaCod.Equals(pajera.PAJE_CODPROVINCIA));
                listeditProvincia.SetListableObjects(selectedProvincias);
                listeditProvincia.SetSelectionIndex(selecProv);
                if (selecProv >= 0)
                {
                    var prov = selectedProvincias.ElementAt(selecProv).ProvinciaCod;
                    selectedMunicipios = municipios.Where(x => x.ProvinciaCod != null && x.ProvinciaCod.Equals(prov) && x.CCAACod.Equals(ccaa) && x.PaisCod.Equals(cod)).ToList();
                    selectedMunicipios.Insert(0, new Municipio() { MunicipioCod = null, MunicipioNom = "" });
                    // MunicipioCod is nullable, so HasValue skips the blank entry. When no
                    // municipality matches, the field is left empty, which the save accepts.
                    var selecMuni = selectedMunicipios.FindIndex(x => x.MunicipioCod.HasValue && x.MunicipioCod.Equals(pajera.PAJE_CODMUNICIPIO));
                    listeditMunicipio.SetListableObjects(selectedMunicipios);
                    listeditMunicipio.SetSelectionIndex(selecMuni);
                    // Returns here so the last line does not replace the municipality list just
                    // built.
                    return;
                }
            }
            else
            {
                // With no community found, the province list is empty, without even a blank entry.
                listeditProvincia.SetListableObjects(selectedProvincias);
            }
            // Reached when the community or the province was not found; the municipality list is
            // then the empty list created above.
            listeditMunicipio.SetListableObjects(selectedMunicipios);
        }

        /// <summary>
        /// Returns the key of the first missing or out-of-range field, or null once the store has
        /// been updated.
        /// </summary>
        public string CheckAndFillBasicos(Pajera pajera)
        {
            // The casts rely on this class having filled each picker with that type.
            var propietario = (Propietario)listeditPropietario.GetSelection();
            var pais = (Pais)listeditPais.GetSelection();
            var comunidad = (ComunidadAutonoma)listeditComunidad.GetSelection();
            var provincia = (Provincia)listeditProvincia.GetSelection();
            var municipio = (Municipio)listeditMunicipio.GetSelection();

            // The checks run in form order and return at the first failure. Nothing is written to
            // the store until all of them pass, so a failed check leaves it unchanged.
            if (editNombre.Text.Trim().Length == 0)
            {
                return "check_name";
            }
            if (propietario == null || propietario.NIFTercero == null)
            {
                return "check_propietario";
            }
            // Blank cascade entries are objects with null codes, so they fail these checks just as
            // having no selection does.
            if (pais == null || pais.PaisCod == null)
            {
                return "check_pais";
            }
            if (comunidad == null || comunidad.CCAACod == null)
            {
                return "check_comunidad";
            }
            if (provincia == null || provincia.ProvinciaCod == null)
            {
                return "check_provincia";
            }
            if (editCoordenadaX.Text.Trim().Length == 0 || editCoordenadaY.Text.Trim().Length == 0)
            {
                return "check_utm";
            }
            // Easting is accepted from 0 to 999999 and northing from 0 to 9999999.
            if (!int.TryParse(editCoordenadaX.Text, out var x) || x < 0 || x > 999999)
            {
                return "check_utm_x";
            }
            if (!int.TryParse(editCoordenadaY.Text, out var y) || y < 0 || y > 9999999)
            {
                return "check_utm_y";
            }
            // Plot and parcel must be whole numbers, and empty text fails here, so both are
            // required.
            if (!int.TryParse(editPoligono.Text, out var poligono))
            {
                return "check_poligono";
            }
            if (!int.TryParse(editParcela.Text, out var parcela))
            {
                return "check_parcela";
            }

            // The name is stored as typed; only the emptiness check above trims it.
            pajera.PAJE_NOMBRE = editNombre.Text;
            pajera.PAJE_NIFTERCERO = propietario.NIFTercero;
            pajera.PropietarioName = propietario.NombreTercero;
            pajera.PAJE_CODPAIS = pais.PaisCod;
            pajera.PAJE_CODCCAA = comunidad.CCAACod;
            pajera.PAJE_CODPROVINCIA = provincia.ProvinciaCod;
            pajera.ProvinciaName = provincia.ProvinciaNom;
            // The municipality may stay on the blank entry and is then saved as null.
            pajera.PAJE_CODMUNICIPIO = municipio?.MunicipioCod;
            pajera.MunicipioName = municipio?.MunicipioCod != null ? municipio.MunicipioNom : null;
            pajera.PAJE_UTMX = x;
            pajera.PAJE_UTMY = y;
            pajera.PAJE_NUMPOLIGONO = poligono;
            pajera.PAJE_NUMPARCELA = parcela;

            return null;
        }

        public void LoadEspecificos(Pajera pajera)
        {
            RunOnUi(() =>
            {
                editSuperficieInicial.SetValue(pajera.PAJE_SUPERFICIEINICIAL);
                editSuperficieUtilizada.SetValue(pajera.PAJE_SUPERFICIEUTILIZADA);
                editKmUrbana.SetValue(pajera.PAJE_KMZONAURBANA);
                editKmCarretera.SetValue(pajera.PAJE_KMCARRETERA);
                editKmRapida.SetValue(pajera.PAJE_KMVIARAPIDA);
                editKmCamino.SetValue(pajera.PAJE_KMCAMINO);
                editKmPista.SetValue(pajera.PAJE_KMPISTA);
                editKmAsfaltada.SetValue(pajera.PAJE_KMPISTAASFALTADA);
                editKmSenda.SetValue(pajera.PAJE_KMSENDA);
                editKmFerrocarril.SetValue(pajera.PAJE_KMFERROCARRIL);
                // The adjoining metres are a whole number and show as empty when missing.
                editMetrosColindante.Text = pajera.PAJE_METROSAPARCELA.HasValue ? pajera.PAJE_METROSAPARCELA.Value.ToString() : "";
            });
        }

        /// <summary>
        /// The distances to an urban zone, a road and a track are required (the urban one rates
        /// the prevention); the others may stay empty and are saved as null.
        /// </summary>
        public string CheckAndFillEspecificos(Pajera pajera)
        {
            if (editKmUrbana.GetValue() == null)
            {
                return "check_zona_urbana";
            }
            if (editKmCarretera.GetValue() == null)
            {
                return "check_carretera";
            }
            if (editKmCamino.GetValue() == null)
            {
                return "check_camino";
            }
            // Writing starts only after the three required distances are present, so a failed
            // check changes nothing.
            pajera.PAJE_SUPERFICIEINICIAL = editSuperficieInicial.GetValue();
            pajera.PAJE_SUPERFICIEUTILIZADA = editSuperficieUtilizada.GetValue();
            pajera.PAJE_KMZONAURBANA = editKmUrbana.GetValue();
            pajera.PAJE_KMCARRETERA = editKmCarretera.GetValue();
            pajera.PAJE_KMVIARAPIDA = editKmRapida.GetValue();
            pajera.PAJE_KMCAMINO = editKmCamino.GetValue();
            pajera.PAJE_KMPISTA = editKmPista.GetValue();
            pajera.PAJE_KMPISTAASFALTADA = editKmAsfaltada.GetValue();
            pajera.PAJE_KMSENDA = editKmSenda.GetValue();
            pajera.PAJE_KMFERROCARRIL = editKmFerrocarril.GetValue();
            // Text that is not a whole number, such as "12.5" or empty text, is saved as null
            // rather than rejected.
            pajera.PAJE_METROSAPARCELA = int.TryParse(editMetrosColindante.Text, out var metros) ? metros : (int?)null;
            return null;
        }

        public void LoadQuality(Pajera pajera)
        {
            RunOnUi(() =>
            {
                editHumedad.SetValue(pajera.PAJE_HUMEDAD);
                editCeniza.SetValue(pajera.PAJE_CENIZA);
                editCarbono.SetValue(pajera.PAJE_CARBONO);
                editHidrogeno.SetValue(pajera.PAJE_HIDROGENO);
                editNitrogeno.SetValue(pajera.PAJE_NITROGENO);
                editAzufre.SetValue(pajera.PAJE_AZUFRE);
                editCloro.SetValue(pajera.PAJE_CLORO);
                editOxigeno.SetValue(pajera.PAJE_OXIGENO);
                editPcs.SetValue(pajera.PAJE_PCS);
                editPcsx.SetValue(pajera.PAJE_PCSX);
                editPci.SetValue(pajera.PAJE_PCI);
                editPcix.SetValue(pajera.PAJE_PCIX);
                editVolatiles.SetValue(pajera.PAJE_VOL);
            });
        }

        /// <summary>
        /// An empty field is saved as null; quality values never block a save.
        /// </summary>
        public string CheckAndFillQuality(Pajera pajera)
        {
            pajera.PAJE_HUMEDAD = editHumedad.GetValue();
            pajera.PAJE_CENIZA = editCeniza.GetValue();
            pajera.PAJE_CARBONO = editCarbono.GetValue();
            pajera.PAJE_HIDROGENO = editHidrogeno.GetValue();
            pajera.PAJE_NITROGENO = editNitrogeno.GetValue();
            pajera.PAJE_AZUFRE = editAzufre.GetValue();
            pajera.PAJE_CLORO = editCloro.GetValue();
            pajera.PAJE_OXIGENO = editOxigeno.GetValue();
            pajera.PAJE_PCS = editPcs.GetValue();
            pajera.PAJE_PCSX = editPcsx.GetValue();
            pajera.PAJE_PCI = editPci.GetValue();
            pajera.PAJE_PCIX = editPcix.GetValue();
            pajera.PAJE_VOL = editVolatiles.GetValue();
            return null;
        }

        #endregion

        #region Subpajeras

        /// <summary>
        /// One row per sub-store. A row without a sub-store is a new one, signed by the given
        /// technician alias.
        /// </summary>
        public void AddSubpajera(string alias, Subpajera sub = null, Pajera.StatusType status = Pajera.StatusType.Pendiente)
        {
            // The row gets the current row count before it is appended, so the first row gets 0.
            var view = new SubpajeraView(Context, subpajeraViews.Count, ChildFragmentManager);
            // Master data is set before any saved sub-store is loaded into the row.
            view.SetMasterData(planta, empacadores, tiposPaca, gruposCultivo, cultivos, usuarios, vendedores);
            if (sub != null)
            {
                view.LoadData(sub, status);
            }
            else
            {
                // A new row is paired with an empty sub-store flagged IsNew;
                // CheckAndFillSubpajeras later copies the store's keys into it.
                sub = new Subpajera() { IsNew = true };
            }
            if (alias != null)
            {
                view.SetTecnicoAlias(alias);
            }
            subpajeraViews.Add(view);
            subpajeras.Add(sub);
            // This adds a view, so callers must be on the UI thread; LoadSubpajeras calls it from
            // its queued action.
            subpajerasContent.AddView(view);
        }

        /// <summary>
        /// Sub-stores of a finished store, or finished themselves, open read-only.
        /// </summary>
        public void LoadSubpajeras(Pajera pajera)
        {
            RunOnUi(() =>
            {
                // Views and both lists are cleared together, so a reload neither duplicates rows
                // nor breaks the index pairing.
                subpajerasContent.RemoveAllViews();
                subpajeraViews.Clear();
                subpajeras.Clear();
                foreach (var sub in pajera.TSUBPAJERAS)
                {
                    // A row opens read-only when either the store or the row itself is marked "S".
                    // A row marked "S" in an unfinished store still opens as CERRADO.
                    var closed = "S".Equals(pajera.PAJE_FINALIZADA) || "S".Equals(sub.SUPJ_Finalizada);
                    // Loaded rows get no technician alias.
                    AddSubpajera(null, sub, closed ? Pajera.StatusType.CERRADO : Pajera.StatusType.Pendiente);
                }
            });
        }

        public string CheckAndFillSubpajeras(Pajera pajera)
        {
            for (int i = 0; i < subpajeraViews.Count; i++)
            {
                var sub = subpajeras[i];
                if (sub.IsNew)
                {
                    // The store's keys are copied first: the signatures take the creation year.
                    sub.SUPJ_CodPajera = pajera.PAJE_CODPAJERA;
                    sub.SUPJ_anioCreacion = pajera.PAJE_ANIOCREACION;
                    sub.SUPJ_Planta = pajera.PAJE_PLANTA;
                }
                // Rows are checked in order and filling stops at the first message. Rows before
                // that one are already filled, but pajera.TSUBPAJERAS is replaced only when every
                // row passes.
                var msg = subpajeraViews[i].CheckAndFillSubpajeras(sub);
                if (msg != null)
                {
                    return msg;
                }
            }
            // A new list holding the same Subpajera objects, so later changes to the field list do
            // not alter the store's list.
            pajera.TSUBPAJERAS = subpajeras.ToList();
            return null;
        }

        /// <summary>
        /// A sub-store row takes nothing from the owner (SubpajeraView has no owner field; its
        /// baler and seller come from their own lists), so there is nothing to change here.
        /// </summary>
        public void UpdateSubpajerasPropietario(Propietario propietario)
        {
        }

        #endregion

        #region Inspecciones

        /// <summary>
        /// Dated inspections are listed as history; the undated one, if any, fills the checks of
        /// the open inspection, otherwise the checks start empty.
        /// </summary>
        public void LoadInspecciones(Pajera pajera)
        {
            // A snapshot is taken before queuing, so the queued action works on this list even if
            // the store's collection is replaced meanwhile.
            var inspecciones = pajera.TDIGIINSPECCIONES.ToList();
            RunOnUi(() =>
            {
                SetHistoricos(inspecciones.Where(x => x.INSP_FechaInspeccion != null).ToList());
                // Only the first undated inspection supplies the choices.
                var actual = inspecciones.FirstOrDefault(x => x.INSP_FechaInspeccion == null);
                // Stored codes map to choices. Any other value, or having no open inspection,
                // clears the choice. Example: "R" selects REGULAR, while "X" leaves accessibility
                // unchosen.
                switch (actual?.INSP_ZonaTransitosOn)
                {
                    case "S": SetPeatonal(PEATONAL.SI); break;
                    case "N": SetPeatonal(PEATONAL.NO); break;
                    default: SetPeatonal(PEATONAL.NULL); break;
                }
                switch (actual?.INSP_AlineacionCamino)
                {
                    // The alignment is stored as the enum's number, so the cases compare against
                    // the cast values.
                    case (int)CAMINO.PARALELA: SetCamino(CAMINO.PARALELA); break;
                    case (int)CAMINO.PERPENDICULAR: SetCamino(CAMINO.PERPENDICULAR); break;
                    default: SetCamino(CAMINO.NULL); break;
                }
                switch (actual?.INSP_ZonsInundablesOn)
                {
                    case "S": SetInundable(INUNDABLE.SI); break;
                    case "N": SetInundable(INUNDABLE.NO); break;
                    default: SetInundable(INUNDABLE.NULL); break;
                }
                switch (actual?.INSP_Accesibilidad)
                {
                    case "B": SetAccesibilidad(ACCESIBILIDAD.BUENO); break;
                    case "R": SetAccesibilidad(ACCESIBILIDAD.REGULAR); break;
                    case "M": SetAccesibilidad(ACCESIBILIDAD.MALO); break;
                    default: SetAccesibilidad(ACCESIBILIDAD.NULL); break;
                }
                // A missing stability becomes 0, which highlights no button.
                SetEscala(actual?.INSP_Estabilidad ?? 0);
                textComentario.Text = actual?.INSP_Comentarios ?? "";
            });
        }

        /// <summary>
        /// Save fills the open (undated) inspection, so one is added when the store has none.
        /// </summary>
        public string CheckAndFillInspecciones(Pajera pajera)
        {
            if (!pajera.TDIGIINSPECCIONES.Any(x => x.INSP_FechaInspeccion == null))
            {
                // A new list is built and assigned instead of adding to the existing collection.
                // The added inspection has no date, so it is the one later treated as open.
                var inspecciones = pajera.TDIGIINSPECCIONES.ToList();
                inspecciones.Add(new Inspeccion()
                {
                    INSP_Pajera = pajera.PAJE_CODPAJERA,
                    TDIGIADJUNTOS = new List<Adjunto>()
                });
                pajera.TDIGIINSPECCIONES = inspecciones;
            }
            // Never blocks the save: the method returns null in every case.
            return null;
        }

        /// <summary>
        /// Returns "check_inspection_mandatory" when check is true and a choice is missing, leaving
        /// the inspection untouched; otherwise copies the choices (unchosen ones as null).
        /// </summary>
        public string FillActualInspection(Inspeccion inspection, bool check = true)
        {
            if (check)
            {
                if (peatonalStatus == PEATONAL.NULL || caminoStatus == CAMINO.NULL || inundableStatus == INUNDABLE.NULL
                    || accesibilidadStatus == ACCESIBILIDAD.NULL || escalaStatus == 0)
                {
                    return "check_inspection_mandatory";
                }
            }
            // Unchosen values are stored as null, except stability, which is stored as 0 when no
            // button is chosen.
            switch (peatonalStatus)
            {
                case PEATONAL.SI: inspection.INSP_ZonaTransitosOn = "S"; break;
                case PEATONAL.NO: inspection.INSP_ZonaTransitosOn = "N"; break;
                default: inspection.INSP_ZonaTransitosOn = null; break;
            }
            switch (caminoStatus)
            {
                case CAMINO.PARALELA: inspection.INSP_AlineacionCamino = (int)CAMINO.PARALELA; break;
                case CAMINO.PERPENDICULAR: inspection.INSP_AlineacionCamino = (int)CAMINO.PERPENDICULAR; break;
                default: inspection.INSP_AlineacionCamino = null; break;
            }
            switch (inundableStatus)
            {
                case INUNDABLE.SI: inspection.INSP_ZonsInundablesOn = "S"; break;
                case INUNDABLE.NO: inspection.INSP_ZonsInundablesOn = "N"; break;
                default: inspection.INSP_ZonsInundablesOn = null; break;
            }
            switch (accesibilidadStatus)
            {
                case ACCESIBILIDAD.BUENO: inspection.INSP_Accesibilidad = "B"; break;
                case ACCESIBILIDAD.REGULAR: inspection.INSP_Accesibilidad = "R"; break;
                case ACCESIBILIDAD.MALO: inspection.INSP_Accesibilidad = "M"; break;
                default: inspection.INSP_Accesibilidad = null; break;
            }
            inspection.INSP_Estabilidad = escalaStatus;
            // The comment is stored as typed, empty text included.
            inspection.INSP_Comentarios = textComentario.Text;
            return null;
        }

        /// <summary>
        /// One row per closed inspection, newest last; tapping it opens the history dialog.
        /// </summary>
        public void SetHistoricos(List<Inspeccion> historicos)
        {
            // Touches views, so it runs on the UI thread; LoadInspecciones calls it from its
            // queued action.
            historicContent.RemoveAllViews();
            textNoHistoric.Visibility = historicos.Count == 0 ? ViewStates.Visible : ViewStates.Gone;
            foreach (var inspeccion in historicos)
            {
                var item = Android.Views.View.Inflate(Context, Resource.Layout.item_adjunto, null);
                item.FindViewById<ImageView>(Resource.Id.item_image).SetImageResource(Resource.Drawable.ic_doc_camino);
                DateTime fecha;
                // Dates stored in DomainConstants.DateFormat show in the device's short format; a
                // date that does not parse is shown as stored.
                var name = DateTime.TryParseExact(inspeccion.INSP_FechaInspeccion, DomainConstants.DateFormat, CultureInfo.InvariantCulture, DateTimeStyles.None, out fecha)
                    ? fecha.ToShortDateString() : inspeccion.INSP_FechaInspeccion;
                item.FindViewById<TextView>(Resource.Id.item_name).Text = name;
                // The inspection's comments fill the row's date slot.
                item.FindViewById<TextView>(Resource.Id.item_date).Text = inspeccion.INSP_Comentarios ?? "";
                // Each handler keeps its own inspeccion, so every row opens its own history.
                item.FindViewById(Resource.Id.item_button_show).Click += (o, e) => presenter.ShowHistorico(inspeccion);
                // History rows offer no delete button.
                item.FindViewById(Resource.Id.button_delete).Visibility = ViewStates.Gone;
                historicContent.AddView(item);
            }
        }

        public void ShowDialogHistoricInspection(Inspeccion inspeccion)
        {
            // Replaces any earlier dialog reference, so the forwarding methods below act on the
            // latest one.
            historicDialog = HistoricInspectionDialogFragment.NewInstance(inspeccion, presenter);
            historicDialog.Show(ChildFragmentManager, "HISTORIC_DIALOG");
        }

        public void AddHistoricAdjunto(AdjuntoInfo adjunto)
        {
            historicDialog.AddAdjunto(adjunto);
        }

        public List<AdjuntoInfo> GetHistoricAdjuntos()
        {
            return historicDialog.GetAdjuntos();
        }

        public void ShowHistoricLoading()
        {
            historicDialog.ShowHistoricLoading();
        }

        public void HideHistoricLoading()
        {
            historicDialog.HideHistoricLoading();
        }

        /// <summary>
        /// A selected button gets the first background and white text; an unselected one gets the
        /// second background and the gray color list.
        /// </summary>
        private void SetChoice(TextView button, bool selected, int selectedBackground, int unselectedBackground)
        {
            if (selected)
            {
                button.SetBackgroundResource(selectedBackground);
                button.SetTextColor(Color.White);
            }
            else
            {
                button.SetBackgroundResource(unselectedBackground);
                button.SetTextColor(ContextCompat.GetColorStateList(Context, Resource.Color.color_gray_4));
            }
        }

        /// <summary>
        /// Both buttons are repainted on every call, so the previous choice is cleared; NULL greys
        /// out both.
        /// </summary>
        public void SetPeatonal(PEATONAL peatonal)
        {
            peatonalStatus = peatonal;
            SetChoice(buttonPasoSi, peatonal == PEATONAL.SI, Resource.Drawable.button_blue_4, Resource.Drawable.button_gray_2);
            SetChoice(buttonPasoNo, peatonal == PEATONAL.NO, Resource.Drawable.button_blue_4, Resource.Drawable.button_gray_2);
        }

        public void SetCamino(CAMINO camino)
        {
            caminoStatus = camino;
            SetChoice(buttonCaminoParalela, camino == CAMINO.PARALELA, Resource.Drawable.button_blue_4, Resource.Drawable.button_gray_2);
            SetChoice(buttonCaminoPerpendicular, camino == CAMINO.PERPENDICULAR, Resource.Drawable.button_blue_4, Resource.Drawable.button_gray_2);
        }

        public void SetInundable(INUNDABLE inundable)
        {
            inundableStatus = inundable;
            SetChoice(buttonInundableSi, inundable == INUNDABLE.SI, Resource.Drawable.button_blue_4, Resource.Drawable.button_gray_2);
            SetChoice(buttonInundableNo, inundable == INUNDABLE.NO, Resource.Drawable.button_blue_4, Resource.Drawable.button_gray_2);
        }

        private void SetAccesibilidad(ACCESIBILIDAD accesibilidad)
        {
            accesibilidadStatus = accesibilidad;
            SetChoice(buttonAccesibilidadBueno, accesibilidad == ACCESIBILIDAD.BUENO, Resource.Drawable.button_blue_4, Resource.Drawable.button_gray_2);
            SetChoice(buttonAccesibilidadRegular, accesibilidad == ACCESIBILIDAD.REGULAR, Resource.Drawable.button_blue_4, Resource.Drawable.button_gray_2);
            SetChoice(buttonAccesibilidadMalo, accesibilidad == ACCESIBILIDAD.MALO, Resource.Drawable.button_blue_4, Resource.Drawable.button_gray_2);
        }

        /// <summary>
        /// Stability 1 to 10; 0 means not chosen and highlights no button.
        /// </summary>
        private void SetEscala(int escala)
        {
            // Example: SetEscala(3) highlights only the third button, and 0 highlights none.
            escalaStatus = escala;
            for (int i = 0; i < buttonsEscala.Length; i++)
            {
                SetChoice(buttonsEscala[i], escala == i + 1, Resource.Drawable.button_green_2, Resource.Drawable.button_gray_3);
            }
        }

        #endregion

        #region Adjuntos

        /// <summary>
        /// Rebuilds the open inspection's attachment rows; ones marked for deletion are not shown.
        /// </summary>
        public void SetAdjuntos(List<AdjuntoInfo> adjuntos)
        {
            RunOnUi(() =>
            {
                adjuntosContent.RemoveAllViews();
                // Attachments marked for deletion stay in the given list but get no row. The list
                // is copied before the loop.
                foreach (var adjunto in adjuntos.Where(x => !x.MarkAsDelete).ToList())
                {
                    var item = CreateAdjuntoItem(adjunto);
                    item.FindViewById(Resource.Id.item_button_show).Click += (o, e) =>
                    {
                        // Viewing first asks for file permissions, and the presenter is called
                        // only when they are granted.
                        _ = ShowRequestFilePermissionsDialog(() => presenter.ShowAdjunto(adjunto, false));
                    };
                    // Deletion goes straight to the presenter without a permission request.
                    item.FindViewById(Resource.Id.button_delete).Click += (o, e) => presenter.DeleteAdjunto(adjunto);
                    adjuntosContent.AddView(item);
                }
            });
        }

        public void ShowAutorizaciones(List<AdjuntoInfo> autorizaciones)
        {
            RunOnUi(() =>
            {
                autorizacionesContent.RemoveAllViews();
                // Unlike SetAdjuntos there is no deletion filter, so every authorization given
                // gets a row.
                foreach (var autorizacion in autorizaciones.ToList())
                {
                    var item = CreateAdjuntoItem(autorizacion);
                    item.FindViewById(Resource.Id.item_button_show).Click += (o, e) =>
                    {
                        _ = ShowRequestFilePermissionsDialog(() => presenter.ShowAutorizacion(autorizacion));
                    };
                    item.FindViewById(Resource.Id.button_delete).Click += (o, e) => presenter.DeleteAutorizacion(autorizacion);
                    autorizacionesContent.AddView(item);
                }
            });
        }

        private Android.Views.View CreateAdjuntoItem(AdjuntoInfo adjunto)
        {
            var item = Android.Views.View.Inflate(Context, Resource.Layout.item_adjunto, null);
            var image = item.FindViewById<ImageView>(Resource.Id.item_image);
            // Doc and any other type get the document icon.
            switch (adjunto.Type)
            {
                case AdjuntoInfo.AdjuntoType.Dibujo:
                    image.SetImageResource(Resource.Drawable.ic_draw_camino);
                    break;
                case AdjuntoInfo.AdjuntoType.Foto:
                    image.SetImageResource(Resource.Drawable.ic_foto_camino);
                    break;
                case AdjuntoInfo.AdjuntoType.Video:
                    image.SetImageResource(Resource.Drawable.ic_video_camino);
                    break;
                case AdjuntoInfo.AdjuntoType.Audio:
                    image.SetImageResource(Resource.Drawable.ic_audio_camino);
                    break;
                default:
                    image.SetImageResource(Resource.Drawable.ic_doc_camino);
                    break;
            }
            item.FindViewById<TextView>(Resource.Id.item_name).Text = adjunto.Name;
            // The date uses the device's short date format.
            item.FindViewById<TextView>(Resource.Id.item_date).Text = adjunto.Date.ToShortDateString();
            return item;
        }

        public void CaptureFoto()
        {
            // Camera and gallery both need the photo permissions, which are requested before the
            // choice dialog opens.
            _ = ShowRequestPhotoPermissionsDialog(() => ShowCapture(IMAGE_RESULT_CODE));
        }

        public void CaptureVideo()
        {
            // Video uses the photo permission set, which includes the camera.
            _ = ShowRequestPhotoPermissionsDialog(() => TakeMedia(MediaStore.ActionVideoCapture, VIDEO_RESULT_CODE, Resource.String.capture_no_app));
        }

        public void CaptureAudio()
        {
            // Sound recording requests only the file permission set.
            _ = ShowRequestFilePermissionsDialog(() => TakeMedia(MediaStore.Audio.Media.RecordSoundAction, AUDIO_RESULT_CODE, Resource.String.capture_no_recorder_App));
        }

        public void CaptureFile()
        {
            _ = ShowRequestFilePermissionsDialog(() => TakeFile(FILE_RESULT_CODE));
        }

        public void CaptureDibujo()
        {
            // A null attachment opens an empty drawing; ShowDibujo passes an existing one.
            DibujoDialogFragment.NewInstance(null, presenter).Show(ChildFragmentManager, "DIBUJO_DIALOG");
        }

        public void ShowDibujo(AdjuntoInfo adjunto)
        {
            DibujoDialogFragment.NewInstance(adjunto, presenter).Show(ChildFragmentManager, "DIBUJO_DIALOG");
        }

        /// <summary>
        /// An authorization is a photo of the signed paper or a document file.
        /// </summary>
        public void CaptureAutorizacion()
        {
            _ = ShowRequestPhotoPermissionsDialog(() =>
            {
                var dialog = new AlertDialog.Builder(Activity).Create();
                dialog.SetTitle(GetString(Resource.String.capture_auth));
                // The camera button uses AUTH_IMAGE_RESULT_CODE and the file button
                // AUTH_FILE_RESULT_CODE, so OnActivityResult sends both results to AddAdjunto.
                dialog.SetButton(GetString(Resource.String.capture_camera), (s, ev) => TakePicture(AUTH_IMAGE_RESULT_CODE));
                dialog.SetButton2(GetString(Resource.String.capture_auth_file), (s, ev) => TakeFile(AUTH_FILE_RESULT_CODE));
                dialog.Show();
            });
        }

        public void ShowDialogInspectionCreateAuthorization()
        {
            InspectionCreateAuthorizationDialogFragment.NewInstance(presenter).Show(ChildFragmentManager, "AUTHORIZATION_DIALOG");
        }

        private Java.IO.File GetMediaFile(AdjuntoInfo file)
        {
            // All saved attachments live in one folder under the app's external files directory.
            // Mkdirs does nothing when that folder already exists.
            Java.IO.File mediaStorageDir = new Java.IO.File(Android.App.Application.Context.GetExternalFilesDir(""), "Ralsaren-DPT");
            mediaStorageDir.Mkdirs();
            // Example: Name "Auth" and Extension "jpg" give Ralsaren-DPT/Auth.jpg, so two
            // attachments with the same name and extension share one file.
            return new Java.IO.File(mediaStorageDir, file.Name + "." + file.Extension);
        }

        public bool FileExist(AdjuntoInfo file)
        {
            return GetMediaFile(file).Exists();
        }

        /// <summary>
        /// The decoded content goes to Name.Extension in the "Ralsaren-DPT" folder, the path
        /// FileExist, ReadFile and the Share methods use.
        /// </summary>
        public void SaveFile(AdjuntoInfo file)
        {
            // Opening the stream replaces any existing file of that name.
            var output = new Java.IO.FileOutputStream(GetMediaFile(file));
            byte[] data = System.Convert.FromBase64String(file.Base64);
            output.Write(data, 0, data.Length);
            output.Close();
        }

        public string ReadFile(AdjuntoInfo adjunto)
        {
            // The inverse of SaveFile: the whole file is read into memory and returned as Base64.
            return System.Convert.ToBase64String(System.IO.File.ReadAllBytes(GetMediaFile(adjunto).AbsolutePath));
        }

        public void SharePhoto(AdjuntoInfo file)
        {
            ShareFile(file, "image/jpg");
        }

        public void ShareVideo(AdjuntoInfo file)
        {
            ShareFile(file, "video/mp4");
        }

        public void ShareAudio(AdjuntoInfo file)
        {
            ShareFile(file, "audio/wav");
        }

        public void ShareDoc(AdjuntoInfo file)
        {
            string mime;
            switch (file.Extension)
            {
                case "pdf":
                    mime = "application/pdf";
                    break;
                case "doc":
                case "docx":
                    mime = "application/msword";
                    break;
                case "jpg":
                    mime = "image/*";
                    break;
                default:
                    mime = "*/*";
                    break;
            }
            ShareFile(file, mime);
        }

        /// <summary>
        /// Opens the saved file through the FileProvider in whichever app the user picks; nothing
        /// happens when the file is missing or no app can open it.
        /// </summary>
        private void ShareFile(AdjuntoInfo file, string mime)
        {
            var mediaFile = GetMediaFile(file);
            if (!mediaFile.Exists())
                return;

            Android.Net.Uri uri = AndroidX.Core.Content.FileProvider.GetUriForFile(Activity, DomainConstants.MyFileProvider, mediaFile);
            Intent intent = new Intent(Intent.ActionView);
            intent.SetDataAndType(uri, mime);
            // NoHistory keeps the viewer out of the back stack once the user leaves it.
            intent.SetFlags(ActivityFlags.NoHistory);
            intent.AddFlags(ActivityFlags.GrantReadUriPermission);

            Intent chooser = Intent.CreateChooser(intent, "");
            try
            {
                // Each activity the query returns is also granted read and write access to the URI
                // explicitly, on top of the read flag on the intent.
                var resInfoList = Activity.PackageManager.QueryIntentActivities(chooser, PackageInfoFlags.MatchDefaultOnly);
                foreach (var resolveInfo in resInfoList)
                {
                    Activity.GrantUriPermission(resolveInfo.ActivityInfo.PackageName, uri, ActivityFlags.GrantReadUriPermission | ActivityFlags.GrantWriteUriPermission);
                }
                StartActivity(chooser);
            }
            catch (ActivityNotFoundException)
            {
            }
        }

        public void ShowInformationSaved()
        {
            Toast.MakeText(Context, Resource.String.inspection_saved, ToastLength.Long).Show();
        }

        #endregion

        #region Capture

        readonly string[] _requestPhotoPermissions =
        {
            Manifest.Permission.Camera,
            Manifest.Permission.Flashlight,
            Manifest.Permission.WriteExternalStorage,
            Manifest.Permission.ReadExternalStorage
        };

        /// <summary>
        /// Used on API 33 and above, where ReadMediaImages is requested in place of the two storage
        /// permissions.
        /// </summary>
        readonly string[] _requestPhotoPermissions33 =
        {
            Manifest.Permission.Camera,
            Manifest.Permission.Flashlight,
            Manifest.Permission.ReadMediaImages
        };

        readonly string[] _requestFilePermissions =
        {
            Manifest.Permission.WriteExternalStorage,
            Manifest.Permission.ReadExternalStorage
        };

        readonly string[] _requestFilePermissions33 =
        {
            Manifest.Permission.ReadMediaImages
        };

        /// <summary>
        /// The action runs only when the dialog reports the permissions granted; otherwise a
        /// message dialog is shown. Callers discard the returned task, so click handlers do not
        /// wait for it.
        /// </summary>
        async Task ShowRequestPhotoPermissionsDialog(Action action)
        {
            var dialog = PermissionHelperDialogFragment.NewInstance((int)Build.VERSION.SdkInt >= 33 ? _requestPhotoPermissions33 : _requestPhotoPermissions);
            if (await dialog.ShowRequestPermissionsAsync(Activity, FragmentManager, "PERMISSION_DIALOG"))
            {
                action();
            }
            else
            {
                ShowDialog("action_no_permissions", "msg_ok", null);
            }
        }

        /// <summary>
        /// Same flow as the photo request, with the file permission sets.
        /// </summary>
        async Task ShowRequestFilePermissionsDialog(Action action)
        {
            var dialog = PermissionHelperDialogFragment.NewInstance((int)Build.VERSION.SdkInt >= 33 ? _requestFilePermissions33 : _requestFilePermissions);
            if (await dialog.ShowRequestPermissionsAsync(Activity, FragmentManager, "PERMISSION_DIALOG"))
            {
                action();
            }
            else
            {
                ShowDialog("action_no_permissions", "msg_ok", null);
            }
        }

        /// <summary>
        /// Camera or gallery; the gallery allows several images at once.
        /// </summary>
        private void ShowCapture(int requestCode)
        {
            var dialog = new AlertDialog.Builder(Activity).Create();
            dialog.SetTitle(Context.Resources.GetString(Resource.String.capture_photo));
            dialog.SetButton(Context.Resources.GetString(Resource.String.capture_camera), (s, ev) => TakePicture(requestCode));
            // The gallery route may return several images, which OnActivityResult reads from
            // ClipData.
            dialog.SetButton2(Context.Resources.GetString(Resource.String.capture_gallery), (s, ev) =>
            {
                Intent intent = new Intent();
                intent.SetType("image/*");
                intent.PutExtra(Intent.ExtraAllowMultiple, true);
                intent.SetAction(Intent.ActionGetContent);
                StartActivityForResult(intent, requestCode);
            });
            dialog.Show();
        }

        private void TakePicture(int requestCode)
        {
            // A camera app is looked for before the output file is created, so no file is made
            // when there is none.
            if (IsThereAnAppFor(new Intent(MediaStore.ActionImageCapture)))
            {
                var intent = new Intent(MediaStore.ActionImageCapture);
                // The file is created before the camera starts. Its URI and file are kept in
                // fields because the result may come back without data.
                imageFile = getOutputMediaFileUri();
                intent.PutExtra(MediaStore.ExtraOutput, imageFile);
                // Both grants let the camera app write the photo through the FileProvider URI.
                intent.AddFlags(ActivityFlags.GrantReadUriPermission);
                intent.AddFlags(ActivityFlags.GrantWriteUriPermission);
                StartActivityForResult(intent, requestCode);
            }
            else
            {
                Toast.MakeText(Activity, Context.Resources.GetString(Resource.String.capture_no_app), ToastLength.Short).Show();
            }
        }

        /// <summary>
        /// Video and sound are recorded by another app, which returns the content URI.
        /// </summary>
        private void TakeMedia(string action, int requestCode, int noAppMessage)
        {
            var intent = new Intent(action);
            if (IsThereAnAppFor(intent))
            {
                StartActivityForResult(intent, requestCode);
            }
            else
            {
                Toast.MakeText(Activity, Context.Resources.GetString(noAppMessage), ToastLength.Short).Show();
            }
        }

        private void TakeFile(int requestCode)
        {
            string[] mimeTypes = { "application/msword", "application/pdf" };
            var intent = new Intent(Intent.ActionGetContent);
            intent.AddCategory(Intent.CategoryOpenable);
            intent.SetType("*/*");
            intent.PutExtra(Intent.ExtraMimeTypes, mimeTypes);
            // Unlike the camera paths, no app check is made here; the intent is wrapped in a
            // chooser.
            StartActivityForResult(Intent.CreateChooser(intent, GetString(Resource.String.capture_file)), requestCode);
        }

        bool IsThereAnAppFor(Intent intent)
        {
            var availableActivities = Context.PackageManager.QueryIntentActivities(intent, PackageInfoFlags.MatchDefaultOnly);
            // A null or empty result means no app can take the intent.
            return availableActivities != null && availableActivities.Count > 0;
        }

        /// <summary>
        /// The photo file is created in the app's "Ralsaren-DPT" folder and handed to the camera
        /// as a FileProvider URI.
        /// </summary>
        public Android.Net.Uri getOutputMediaFileUri()
        {
            // The same folder GetMediaFile uses, created with Mkdir when it does not exist.
            Java.IO.File mediaStorageDir = new Java.IO.File(Android.App.Application.Context.GetExternalFilesDir(""), "/Ralsaren-DPT/");
            if (!mediaStorageDir.Exists())
            {
                mediaStorageDir.Mkdir();
            }
            string timeStamp = DateTime.Now.ToString("yyyyMMdd_HHmmss");
            // CreateTempFile adds its own unique part between the "IMG_yyyyMMdd_HHmmss" prefix and
            // ".jpg", so two photos taken in the same second still get different files.
            mediaFile = Java.IO.File.CreateTempFile("IMG_" + timeStamp, ".jpg", mediaStorageDir);
            // The file stays in mediaFile for the EXIF read in ProcessAndAddImage, while
            // TakePicture keeps the returned URI in imageFile.
            return AndroidX.Core.Content.FileProvider.GetUriForFile(Activity, DomainConstants.MyFileProvider, mediaFile);
        }

        private byte[] ReadUri(Android.Net.Uri uri)
        {
            // Reads the whole content into memory; the callers then encode it as Base64.
            using (var stream = Activity.ContentResolver.OpenInputStream(uri))
            using (var streamToCopy = new MemoryStream())
            {
                stream.CopyTo(streamToCopy);
                return streamToCopy.ToArray();
            }
        }

        private void ManageMedia(Intent data, AdjuntoInfo.AdjuntoType type)
        {
            // No intent or no URI adds nothing.
            var uri = data?.Data;
            if (uri != null)
            {
                presenter.AddFile(Convert.ToBase64String(ReadUri(uri)), type);
            }
        }

        /// <summary>
        /// The picked file is read whole and passed on as Base64, with its name split on dots into
        /// name and extension.
        /// </summary>
        private void ManageFile(Intent data, bool authorization)
        {
            var uri = data?.Data;
            if (uri != null)
            {
                var byteStr = Convert.ToBase64String(ReadUri(uri));
                // Example: "report.v2.pdf" gives name "report" and extension "pdf". A name without
                // a dot, such as "readme", is used as both name and extension.
                var array = GetFileName(uri).Split(".");
                if (authorization)
                {
                    presenter.AddAdjunto(byteStr, array[0], array.Last().ToLower());
                }
                else
                {
                    presenter.AddFile(byteStr, AdjuntoInfo.AdjuntoType.Doc, array[0], array.Last().ToLower());
                }
            }
        }

        private String GetFileName(Android.Net.Uri uri)
        {
            string result = null;
            // A content URI asks the provider for the display name. Other schemes, or a name that
            // comes back null, fall back to the path.
            if (uri.Scheme.Equals("content"))
            {
                global::Android.Database.ICursor cursor = Activity.ContentResolver.Query(uri, null, null, null, null);
                try
                {
                    if (cursor != null && cursor.MoveToFirst())
                    {
                        result = cursor.GetString(cursor.GetColumnIndex(OpenableColumns.DisplayName));
                    }
                }
                finally
                {
                    if (cursor != null)
                        cursor.Close();
                }
            }
            if (result == null)
            {
                result = uri.Path;
                // Example: a path ending in "/docs/a.pdf" gives "a.pdf", and a path without '/' is
                // used whole.
                int cut = result.LastIndexOf('/');
                if (cut != -1)
                {
                    result = result.Substring(cut + 1);
                }
            }
            return result;
        }

        /// <summary>
        /// A picked image takes its rotation from MediaStore, a camera image from its EXIF tag; it
        /// is scaled to at most 720x720, rotated and passed on as a JPEG in Base64.
        /// </summary>
        private void ProcessAndAddImage(Android.Net.Uri uri, bool authorization)
        {
            var rotate = 0;
            Bitmap bit;
            if (uri != null)
            {
                bit = GetBitmapFromUri(uri);
                rotate = GetImageOrientation(Context, uri);
            }
            else
            {
                bit = GetBitmapFromUri(imageFile);
                var ei = new Android.Media.ExifInterface(mediaFile.AbsolutePath);
                // EXIF orientations 6, 3 and 8 mean the photo must turn 90, 180 and 270 degrees.
                // Any other value, including the default 1, means no turn.
                var orientation = ei.GetAttributeInt(Android.Media.ExifInterface.TagOrientation, 1);
                if (orientation == 6)
                    rotate = 90;
                if (orientation == 3)
                    rotate = 180;
                if (orientation == 8)
                    rotate = 270;
            }

            // Scaled before rotating, so the rotation works on the smaller bitmap. Both limits are
            // 720, so the turned image still fits 720x720.
            bit = ResizeBitmap(bit, 720, 720);
            if (rotate > 0)
            {
                Matrix matrix = new Matrix();
                matrix.PreRotate(rotate);
                bit = Bitmap.CreateBitmap(bit, 0, 0, bit.Width, bit.Height, matrix, true);
            }

            byte[] bitmapData;
            using (var stream = new MemoryStream())
            {
                // Quality 100 keeps the most detail; the size limit comes from the scaling above.
                bit.Compress(Bitmap.CompressFormat.Jpeg, 100, stream);
                bitmapData = stream.ToArray();
            }
            // Recycled once its bytes have been copied out.
            bit.Recycle();

            var bitmapString = Convert.ToBase64String(bitmapData);
            if (authorization)
            {
                // Authorization photos always get the name "Auth" and the extension "jpg".
                presenter.AddAdjunto(bitmapString, "Auth", "jpg");
            }
            else
            {
                presenter.AddFile(bitmapString, AdjuntoInfo.AdjuntoType.Foto);
            }
        }

        public int GetImageOrientation(Context context, Android.Net.Uri photoUri)
        {
            var cursor = context.ContentResolver.Query(photoUri, new[] { MediaStore.Images.Media.InterfaceConsts.Orientation }, null, null, null);
            // Any row count other than one gives 0 degrees.
            if (cursor.Count != 1)
            {
                return 0;
            }
            cursor.MoveToFirst();
            // The MediaStore orientation column holds degrees, the unit the rotation matrix takes.
            int rotation = cursor.GetInt(0);
            cursor.Close();
            return rotation;
        }

        public Bitmap ResizeBitmap(Bitmap b, int width, int height)
        {
            // A bitmap already within both limits is returned as it is, without recycling.
            if (b.Width <= width && b.Height <= height) return b;
            var ratioWidth = (float)b.Width / (float)width;
            var ratioHeight = (float)b.Height / (float)height;
            // The larger ratio decides the scale. Example: 1440x960 gives ratios 2 and 1.33, so
            // the height becomes round(960 / 2) = 480 and the result is 720x480.
            if (ratioWidth > ratioHeight)
            {
                height = (int)System.Math.Round(b.Height / ratioWidth);
            }
            else
            {
                width = (int)System.Math.Round(b.Width / ratioHeight);
            }
            var scaled = Bitmap.CreateScaledBitmap(b, width, height, false);
            // The original is recycled, so callers must use only the returned bitmap.
            b.Recycle();
            return scaled;
        }

        private Bitmap GetBitmapFromUri(Android.Net.Uri uri)
        {
            // API 29 and above decode with ImageDecoder; older versions use MediaStore's
            // GetBitmap.
            if ((int)Build.VERSION.SdkInt >= 29)
            {
                var source = ImageDecoder.CreateSource(Context.ContentResolver, uri);
                return ImageDecoder.DecodeBitmap(source);
            }
            return MediaStore.Images.Media.GetBitmap(Context.ContentResolver, uri);
        }

        #endregion

        #region GPS and Catastro

        readonly string[] _requestGPSPermissions =
        {
            Manifest.Permission.AccessFineLocation,
            Manifest.Permission.AccessCoarseLocation,
        };

        async Task ShowRequestGPSPermissionsDialog()
        {
            // Needs fine and coarse location. On denial a message is shown and no lookup happens.
            var dialog = PermissionHelperDialogFragment.NewInstance(_requestGPSPermissions);
            if (!await dialog.ShowRequestPermissionsAsync(Activity, FragmentManager, "PERMISSION_DIALOG"))
            {
                ShowDialog("no_permission", "msg_ok", null);
            }
            else
            {
                // Plot and parcel are cleared before the presenter's GPS lookup, as the cadastral
                // button does.
                this.editParcela.Text = "";
                this.editPoligono.Text = "";
                await this.presenter.GPSClicked();
            }
        }

        public void SetCatastroInfo(CatastroInfo info)
        {
            // Both strings are shown as given. CheckAndFillBasicos later requires them to be whole
            // numbers.
            this.editParcela.Text = info.Parcela;
            this.editPoligono.Text = info.Poligono;
        }

        /// <summary>
        /// Overlay with a cancel button, added once while the location is awaited.
        /// </summary>
        public void ShowGPSLoading()
        {
            // The busy flag makes a repeated call do nothing while the overlay is shown.
            if (_isBusy)
                return;

            var root = View.FindViewById<RelativeLayout>(Resource.Id.progressview_container);
            if (root != null)
            {
                if (_progressGPS == null)
                {
                    // Built on the first call and reused afterwards.
                    _progressGPS = Android.Views.View.Inflate(Activity, Resource.Layout.layout_progressview_gps, null);
                    _progressGPS.LayoutParameters = new RelativeLayout.LayoutParams(ViewGroup.LayoutParams.MatchParent, ViewGroup.LayoutParams.MatchParent);
                    _progressGPS.FindViewById(Resource.Id.action_cancel).Click += (a, b) =>
                    {
                        this.locationService?.CancelGetLocation();
                        this.HideGPSLoading();
                    };
                    // Elevation 10 puts the overlay above the form's content.
                    _progressGPS.SetOnTouchListener(new BlockTouchListener());
                    AndroidX.Core.View.ViewCompat.SetElevation(_progressGPS, 10);
                }
                // Adding is posted to the container, so it runs on the UI thread after the current
                // work.
                root.Post(() => root.AddView(_progressGPS));
            }
            // The flag is set even when the container is not found, so HideGPSLoading still clears
            // it.
            _isBusy = true;
        }

        public void HideGPSLoading()
        {
            if (!_isBusy)
                return;

            var root = View.FindViewById<RelativeLayout>(Resource.Id.progressview_container);
            // Removal is posted as well; without a container only the flag is reset.
            root?.Post(() => root.RemoveView(_progressGPS));
            _isBusy = false;
        }

        /// <summary>
        /// Waits for a GPS fix, fills the address lists and the UTM fields from it, and returns
        /// latitude and longitude.
        /// </summary>
        public async Task<Tuple<double, double>> CaptureDeviceGPSPosition()
        {
            locationService = new LocationService();
            // A fresh service for each call, stored so the overlay's cancel button can stop this
            // lookup.
            var location = await locationService.GetLocation();

            // The address lists are filled before the UTM fields.
            await TryFillAddress(location.Latitude, location.Longitude);

            var coordWgs = new Coordinate(location.Latitude, location.Longitude);
            // UTM values are cut to whole metres: an easting of 440123.7 shows as 440123. Only
            // easting and northing are kept, not the UTM zone.
            this.editCoordenadaX.Text = ((int)coordWgs.UTM.Easting) + "";
            this.editCoordenadaY.Text = ((int)coordWgs.UTM.Northing) + "";

            // Returns the latitude and longitude, not the UTM values.
            return new Tuple<double, double>(location.Latitude, location.Longitude);
        }

        public int? GetCoordinateX()
        {
            // Null when the field is empty or not a whole number.
            return int.TryParse(editCoordenadaX.Text, out var x) ? x : (int?)null;
        }

        public int? GetCoordinateY()
        {
            return int.TryParse(editCoordenadaY.Text, out var y) ? y : (int?)null;
        }

        public ComunidadAutonoma GetComunidadAutonoma()
        {
            // The blank entry comes back as an object with a null code, not as null.
            return (ComunidadAutonoma)listeditComunidad.GetSelection();
        }

        /// <summary>
        /// The Geocoder's address is matched against the master lists level by level (country by
        /// name, the others after normalising); a failed lookup leaves the lists as they were.
        /// </summary>
        public async Task TryFillAddress(double lat, double lon)
        {
            // Any exception ends the lookup, for example a Geocoder failure or a null area name
            // reaching prepareToCompareString. Levels set before it stay selected.
            try
            {
                // A Spanish locale asks the Geocoder for names in Spanish, which are then compared
                // with the master names.
                Geocoder ge = new Geocoder(Activity, new Java.Util.Locale("es"));
                // Only the first address is used.
                var addresses = ge.GetFromLocation(lat, lon, 1);
                if (addresses.Count() == 0)
                    return;
                var address = addresses.ElementAt(0);

                // The country must match the master name exactly, case and accents included; the
                // lower levels go through prepareToCompareString.
                var selectedpais = paises.FindIndex(x => x.PaisCod != null && x.PaisNom.Equals(address.CountryName));
                if (selectedpais < 0)
                    return;
                listeditPais.SetSelectionIndex(selectedpais);
                var cod = paises.ElementAt(selectedpais).PaisCod;
                selectedComunidades = comunidades.Where(x => x.PaisCod != null && x.PaisCod.Equals(cod)).ToList();
                selectedComunidades.Insert(0, new ComunidadAutonoma() { CCAACod = null, CCAANom = "" });
                string search = prepareToCompareString(address.AdminArea);
                // No match gives -1, an empty community field and empty lower lists.
                var selectedCC = selectedComunidades.FindIndex(x => x.CCAACod != null && prepareToCompareString(x.CCAANom).Equals(search));
                listeditComunidad.SetListableObjects(selectedComunidades);
                listeditComunidad.SetSelectionIndex(selectedCC);

                selectedProvincias = new List<Provincia>();
                selectedMunicipios = new List<Municipio>();
                if (selectedCC >= 0)
                {
                    cod = selectedComunidades.ElementAt(selectedCC).CCAACod;
                    // Here provinces are filtered by community code only, whereas LoadPais and the
                    // pick handlers also require the country.
                    selectedProvincias = provincias.Where(x => x.CCAACod != null && x.CCAACod.Equals(cod)).ToList();
                    selectedProvincias.Insert(0, new Provincia() { ProvinciaCod = null, ProvinciaNom = "" });
                    var subarea = prepareToCompareString(address.SubAdminArea);
                    var selectedProv = selectedProvincias.FindIndex(x => x.ProvinciaCod != null && prepareToCompareString(x.ProvinciaNom).Equals(subarea));
                    listeditProvincia.SetListableObjects(selectedProvincias);
                    listeditProvincia.SetSelectionIndex(selectedProv);
                    if (selectedProv >= 0)
                    {
                        cod = selectedProvincias.ElementAt(selectedProv).ProvinciaCod;
                        selectedMunicipios = municipios.Where(x => x.ProvinciaCod != null && x.ProvinciaCod.Equals(cod)).ToList();
                        selectedMunicipios.Insert(0, new Municipio() { MunicipioCod = null, MunicipioNom = "" });
                        var locality = prepareToCompareString(address.Locality);
                        var selectedLoc = selectedMunicipios.FindIndex(x => x.MunicipioCod.HasValue && prepareToCompareString(x.MunicipioNom).Equals(locality));
                        listeditMunicipio.SetListableObjects(selectedMunicipios);
                        listeditMunicipio.SetSelectionIndex(selectedLoc);
                        // Returns so the municipality list just built is not replaced below.
                        return;
                    }
                }
                else
                {
                    listeditProvincia.SetListableObjects(selectedProvincias);
                }
                listeditMunicipio.SetListableObjects(selectedMunicipios);
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Selects the municipality of the current province whose normalised name matches the whole
        /// text, or else one of its words; nothing changes without a unique match.
        /// </summary>
        public void TryFillMunicipio(string municipio)
        {
            try
            {
                // The whole text is tried first, then its words in order. Example: for "Villa
                // Nueva" with no such municipality, "VILLA" and then "NUEVA" are tried, and the
                // first that matches exactly one name wins.
                var candidates = new List<string> { municipio };
                candidates.AddRange(municipio.Split(' '));
                foreach (var candidate in candidates)
                {
                    var search = prepareToCompareString(candidate);
                    // Only the current province's municipalities are searched, and HasValue skips
                    // the blank entry.
                    var mlist = selectedMunicipios.Where(x => x.MunicipioCod.HasValue && prepareToCompareString(x.MunicipioNom).Equals(search)).ToList();
                    if (mlist.Count == 1)
                    {
                        // Resetting the list selects the blank first entry; the next line moves
                        // the selection to the match.
                        listeditMunicipio.SetListableObjects(selectedMunicipios);
                        listeditMunicipio.SetSelectionIndex(selectedMunicipios.IndexOf(mlist[0]));
                        return;
                    }
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Lower-cases, folds accented vowels, upper-cases and turns hyphens into spaces, so
        /// "Castilla-La Mancha" matches "CASTILLA LA MANCHA".
        /// </summary>
        private String prepareToCompareString(String s)
        {
            string normalized = s.ToLower();
            normalized = replace_a_Accents.Replace(normalized, "a");
            normalized = replace_e_Accents.Replace(normalized, "e");
            normalized = replace_i_Accents.Replace(normalized, "i");
            normalized = replace_o_Accents.Replace(normalized, "o");
            normalized = replace_u_Accents.Replace(normalized, "u");
            // Only the accented vowels listed above are folded: "ñ" stays, so "España" becomes
            // "ESPAÑA".
            return normalized.ToUpper().Replace("-", " ");
        }

        #endregion
    }
}
