/*
 * Edits one provider record on Android, in two collapsible panels. The basics panel holds name,
 * tax-id list, packets and average weight, a country, region, province and municipality cascade,
 * UTM coordinates, polygon and parcel. The quality panel holds analysis values, a certificate
 * flag, the plant and attachments. The presenter feeds it through SetMasterData, SetTerceros,
 * LoadBasicos and LoadQuality, and on save calls CheckAndFillBasicos and CheckAndFillQuality to
 * validate the form and copy it back into the Provider. Picked photos and documents return through
 * OnActivityResult and reach the presenter as Base64 strings, while presenter-supplied files are
 * written to and opened from the app's Ralsaren-DPT folder.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using Android;
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.Database;
using Android.Locations;
using Android.OS;
using Android.Provider;
using Android.Views;
using Android.Widget;
using Ralsaren.Domain;
using Ralsaren.Domain.Model;
using Ralsaren.Domain.Model.StoreModel;
using Ralsaren.Domain.Utils;
using Ralsaren.Droid.Services;
using Ralsaren.Droid.UI.Controls;
using Ralsaren.Presentation.UI.Features.InspectionProvider;
using CoordinateSharp;
using Droid.UI;
using Droid.Utils;
using Messenger;

namespace Ralsaren.Droid.UI.Features.InspectionProvider
{
    public class InspectionProviderFragment : BaseFragment<InspectionProviderPresenter>, InspectionProviderUI
    {
        #region Fields

        /// <summary>
        /// Compiled once per fragment and applied in turn by prepareToCompareString. Each regex
        /// turns the grave, acute, diaeresis and circumflex forms of one lowercase vowel into the
        /// plain vowel.
        /// </summary>
        private Regex replace_a_Accents = new Regex("[á|à|ä|â]", RegexOptions.Compiled);
        private Regex replace_e_Accents = new Regex("[é|è|ë|ê]", RegexOptions.Compiled);
        private Regex replace_i_Accents = new Regex("[í|ì|ï|î]", RegexOptions.Compiled);
        private Regex replace_o_Accents = new Regex("[ó|ò|ö|ô]", RegexOptions.Compiled);
        private Regex replace_u_Accents = new Regex("[ú|ù|ü|û]", RegexOptions.Compiled);

        private Android.Views.View buttonBack;
        private Android.Views.View buttonSave;

        /// <summary>
        /// The two collapsible sections. AssingViews sets their titles, and AddBasics and
        /// AddQuality inflate their contents into them through SetContent.
        /// </summary>
        ExpandControlView expandBasics;
        ExpandControlView expandQuality;

        //Basicos
        private EditText editCampana;
        private EditText editFecha;
        private EditText editAlmacen;
        private EditText editNombre;
        private ListEditText listeditNIF;
        private EditText editPaquetes;
        /// <summary>
        /// AddBasics limits this field to 3 integer and 2 decimal digits. CheckAndFillBasicos
        /// parses its text into PesoMedio and multiplies it by the packet count.
        /// </summary>
        private DoubleEditText editPesoMedio;
        private ListEditText listeditPais;
        private ListEditText listeditComunidad;
        private ListEditText listeditProvincia;

        private ListEditText listeditMunicipio;
        private EditText editPoligono;
        private EditText editParcela;
        /// <summary>
        /// Easting and northing in whole metres. CaptureDeviceGPSPosition fills them, and
        /// CheckAndFillBasicos requires them and checks their ranges before saving.
        /// </summary>
        private EditText editCoordenadaX;
        private EditText editCoordenadaY;

        private Android.Views.View buttonGPS;
        private Android.Views.View buttonCatastro;

        /// <summary>
        /// Progress overlay shown while a GPS fix is pending. It is inflated on the first
        /// ShowGPSLoading call and the same view is added and removed on later calls.
        /// </summary>
        protected Android.Views.View _progressGPS;
        /// <summary>
        /// Replaced by each CaptureDeviceGPSPosition call. The overlay's cancel button calls
        /// CancelGetLocation on whichever instance is stored here at that moment.
        /// </summary>
        private LocationService locationService;

        /// <summary>
        /// Complete master lists stored by SetMasterData. The cascade handlers, LoadPais and
        /// TryFillAddress filter these to build the selected lists below.
        /// </summary>
        List<Pais> paises;
        List<ComunidadAutonoma> comunidades;
        List<Provincia> provincias;
        List<Municipio> municipios;
        /// <summary>
        /// Lists currently bound to the region, province and municipality dropdowns. When they are
        /// not empty, index 0 is a blank entry with a null code, so positions here match the
        /// indexes passed to SetSelectionIndex.
        /// </summary>
        List<ComunidadAutonoma> selectedComunidades;
        List<Provincia> selectedProvincias;
        List<Municipio> selectedMunicipios;

        /// <summary>
        /// Plants bound to listeditPlant. LoadQuality searches it by PlantaCod and tolerates it
        /// still being null.
        /// </summary>
        List<Planta> plants;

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
        private CheckBox editCertificado;

        private Android.Views.View buttonFoto;
        private Android.Views.View buttonDoc;

        /// <summary>
        /// Last list handed to SetAttachedList. It is kept so the rows drawn in attachedContent
        /// correspond to it.
        /// </summary>
        private List<AdjuntoInfo> attachedList;
        private LinearLayout attachedContent;

        private ListEditText listeditPlant;

        /// <summary>
        /// Set together by getOutputMediaFileUri before the camera starts. ProcessAndAddImage(null)
        /// reads the picture through imageFile and its EXIF orientation through mediaFile.
        /// </summary>
        private Android.Net.Uri imageFile;
        private Java.IO.File mediaFile;
        /// <summary>
        /// Request codes passed to StartActivityForResult, so OnActivityResult can tell a picked
        /// document (500) from a photo or gallery result (100).
        /// </summary>
        const int IMAGE_RESULT_CODE = 100;
        const int FILE_RESULT_CODE = 500;

        #endregion

        #region Lifecycle

        internal static InspectionProviderFragment NewInstance()
        {
            return new InspectionProviderFragment();
        }

        /// <summary>
        /// Routes results from the camera, gallery and document picker. A cancelled result of
        /// either kind is dropped before any processing.
        /// </summary>
        public override void OnActivityResult(int requestCode, int resultCode, Intent data)
        {
            base.OnActivityResult(requestCode, resultCode, data);
            if (resultCode == (int)Result.Canceled)
                return;

            // Document picker result. ManageFile reads the chosen content and hands it to the
            // presenter.
            if (requestCode == FILE_RESULT_CODE)
            {
                ManageFile(data);
            }

            if (requestCode == IMAGE_RESULT_CODE)
            {
                // No intent data is treated as a camera capture. The camera writes into the file
                // prepared by getOutputMediaFileUri, so ProcessAndAddImage(null) loads that file.
                if (data == null)
                {
                    ProcessAndAddImage(null);
                    return;
                }

                // Gallery pick with several images, since ShowCapture allows multiple selection.
                // Each URI is processed and added separately, in the order returned.
                if (data.ClipData != null)
                {
                    var count = data.ClipData.ItemCount;
                    var currentItem = 0;
                    while (currentItem < count)
                    {
                        var imageUri = data.ClipData.GetItemAt(currentItem).Uri;
                        ProcessAndAddImage(imageUri);
                        currentItem++;
                    }
                }
                else if (data.Data != null)
                {

                    var imageUri = data.Data;
                    ProcessAndAddImage(imageUri);
                }
                else
                {
                    // An intent with neither ClipData nor Data also falls back to the camera file
                    // path.
                    ProcessAndAddImage(null);
                }
            }
        }

        #endregion

        #region BaseRockFragment

        public void BackClicked()
        {
            this.presenter.BackClicked();
        }

        /// <summary>
        /// Links the presenter back to this fragment, so presenter calls such as LoadBasicos and
        /// SetCatastroInfo reach this instance.
        /// </summary>
        protected override void AssingPresenterView()
        {
            this.presenter.View = this;
        }

        /// <summary>
        /// Wires back and save to the presenter and then builds both panels. Each expand control is
        /// looked up before its Add method runs, because AddBasics and AddQuality call SetContent
        /// on it.
        /// </summary>
        protected override void AssingViews(Android.Views.View view)
        {
            this.buttonBack = view.FindViewById(Resource.Id.layout_navigation_back);
            this.buttonBack.Click += (o, e) => {
                this.presenter.BackClicked();
            };
            this.buttonSave = view.FindViewById(Resource.Id.layout_navigation_save);
            this.buttonSave.Click += (o, e) => {
                this.presenter.SaveClicked();
            };

            expandBasics = view.FindViewById<ExpandControlView>(Resource.Id.editcontrol_basics);
            expandBasics.Text = GetString(Resource.String.group_basicos);
            AddBasics();

            expandQuality = view.FindViewById<ExpandControlView>(Resource.Id.editcontrol_quality);
            expandQuality.Text = GetString(Resource.String.group_quality);
            AddQuality();
        }

        protected override int GetFragmentLayout()
        {
            return Resource.Layout.fragment_provider;
        }

        #endregion

        #region Views

        /// <summary>
        /// Inflates the basics layout and binds its fields. It also attaches the three cascade
        /// handlers, so a change at one geographic level rebuilds every level below it.
        /// </summary>
        private void AddBasics()
        {
            var inflaterView = Android.Views.View.Inflate(Context, Resource.Layout.lay_provider_basics, null);

            editCampana = inflaterView.FindViewById<EditText>(Resource.Id.edit_campana);
            editFecha = inflaterView.FindViewById<EditText>(Resource.Id.edit_fecha);
            editAlmacen = inflaterView.FindViewById<EditText>(Resource.Id.edit_almacen);
            editNombre = inflaterView.FindViewById<EditText>(Resource.Id.edit_Name);
            listeditNIF = inflaterView.FindViewById<ListEditText>(Resource.Id.listedit_NIF);
            editPaquetes = inflaterView.FindViewById<EditText>(Resource.Id.edit_paquetes);
            editPesoMedio = inflaterView.FindViewById<DoubleEditText>(Resource.Id.edit_PM);
            editPesoMedio.SetMaxIntegralPart(3);
            editPesoMedio.SetMaxDecimalPart(2);
            listeditPais = inflaterView.FindViewById<ListEditText>(Resource.Id.listedit_Pais);
            listeditComunidad = inflaterView.FindViewById<ListEditText>(Resource.Id.listedit_CC);
            listeditProvincia = inflaterView.FindViewById<ListEditText>(Resource.Id.listedit_Provincia);
            listeditMunicipio = inflaterView.FindViewById<ListEditText>(Resource.Id.listedit_Municipio);
            editPoligono = inflaterView.FindViewById<EditText>(Resource.Id.edit_Poligono);
            editParcela = inflaterView.FindViewById<EditText>(Resource.Id.edit_Parcela);
            editCoordenadaX = inflaterView.FindViewById<EditText>(Resource.Id.edit_UTMX);
            editCoordenadaY = inflaterView.FindViewById<EditText>(Resource.Id.edit_UTMY);

            buttonGPS = inflaterView.FindViewById(Resource.Id.buttonLocation);
            // GPS capture first goes through the location permission dialog. The presenter is only
            // told once permission is granted.
            buttonGPS.Click += (o, e) => this.ShowRequestGPSPermissionsDialog();
            buttonCatastro = inflaterView.FindViewById(Resource.Id.button_cadastral);
            // Polygon and parcel are cleared before the presenter looks up cadastral data, so
            // stale values do not stay if the lookup fills nothing; SetCatastroInfo writes the new
            // ones.
            buttonCatastro.Click += (o, e) =>
            {
                this.editParcela.Text = "";
                this.editPoligono.Text = "";
                this.presenter.CatastroClicked();
            };

            expandBasics.SetContent(inflaterView);

            // Country changed: rebuilds the region list for that country and resets province and
            // municipality beneath it.
            listeditPais.ItemChanged += (o, item) =>
            {
                var pais = item as Pais;
                // Choosing an entry with a null PaisCod leaves all three lower dropdowns bound to
                // empty lists, with no blank entry.
                if (pais.PaisCod != null)
                {
                    selectedComunidades = comunidades.Where(x => x.PaisCod != null && x.PaisCod.Equals(pais.PaisCod)).ToList();
                    // The blank entry is inserted first, so the list is never empty here and the
                    // Count check below always takes its first branch.
                    selectedComunidades.Insert(0, new ComunidadAutonoma() { CCAACod = null, CCAANom = "" });
                    listeditComunidad.SetListableObjects(selectedComunidades);
                    if (selectedComunidades.Count() > 0)
                    {
                        // Index 0 is the blank entry just inserted, so ccaaCod is null. The filter
                        // needs a non-null CCAACod, so selectedProvincias ends up holding only its
                        // own blank entry, and by the same trace selectedMunicipios does too.
                        var ccaaCod = selectedComunidades.ElementAt(0).CCAACod;
                        selectedProvincias = provincias.Where(x => x.CCAACod != null && x.CCAACod.Equals(ccaaCod) && x.PaisCod.Equals(pais.PaisCod)).ToList();
                        selectedProvincias.Insert(0, new Provincia() { ProvinciaCod = null, ProvinciaNom = "" });
                        listeditProvincia.SetListableObjects(selectedProvincias);
                        if (selectedProvincias.Count() > 0)
                        {

                            var cod = selectedProvincias.ElementAt(0).ProvinciaCod;
                            selectedMunicipios = municipios.Where(x => x.ProvinciaCod != null && x.ProvinciaCod.Equals(cod) && x.CCAACod.Equals(ccaaCod) && x.PaisCod.Equals(pais.PaisCod)).ToList();
                            selectedMunicipios.Insert(0, new Municipio() { MunicipioCod = null, MunicipioNom = "" });
                        }
                        else
                            selectedMunicipios = new List<Municipio>();
                        listeditMunicipio.SetListableObjects(selectedMunicipios);
                    }
                    else
                    {
                        selectedProvincias = new List<Provincia>();
                        selectedMunicipios = new List<Municipio>();
                        listeditProvincia.SetListableObjects(selectedProvincias);
                        listeditMunicipio.SetListableObjects(selectedMunicipios);
                    }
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

            // Region changed: refilters provinces by region and country, then municipalities by
            // the province in position 0. Selecting the blank region (CCAACod null) leaves each
            // lower list with only its blank entry.
            listeditComunidad.ItemChanged += (o, item) =>
            {
                var comunidad = item as ComunidadAutonoma;

                selectedProvincias = provincias.Where(x => x.CCAACod != null && x.CCAACod.Equals(comunidad.CCAACod) && x.PaisCod.Equals(comunidad.PaisCod)).ToList();
                selectedProvincias.Insert(0, new Provincia() { ProvinciaCod = null, ProvinciaNom = "" });
                listeditProvincia.SetListableObjects(selectedProvincias);
                if (selectedProvincias.Count() > 0)
                {

                    // As in the country handler, position 0 is the blank province, so cod is null
                    // and no municipality passes the filter besides the inserted blank one.
                    var cod = selectedProvincias.ElementAt(0).ProvinciaCod;
                    selectedMunicipios = municipios.Where(x => x.ProvinciaCod != null && x.ProvinciaCod.Equals(cod) && x.CCAACod.Equals(comunidad.CCAACod) && x.PaisCod.Equals(comunidad.PaisCod)).ToList();
                    selectedMunicipios.Insert(0, new Municipio() { MunicipioCod = null, MunicipioNom = "" });
                }
                else
                    selectedMunicipios = new List<Municipio>();
                listeditMunicipio.SetListableObjects(selectedMunicipios);
            };

            // Province changed: municipalities must match province, region and country codes.
            // Picking the blank province leaves only the blank municipality.
            listeditProvincia.ItemChanged += (o, item) =>
            {
                var provincia = item as Provincia;

                selectedMunicipios = municipios.Where(x => x.ProvinciaCod != null && x.ProvinciaCod.Equals(provincia.ProvinciaCod) && x.CCAACod.Equals(provincia.CCAACod) && x.PaisCod.Equals(provincia.PaisCod)).ToList();
                selectedMunicipios.Insert(0, new Municipio() { MunicipioCod = null, MunicipioNom = "" });
                listeditMunicipio.SetListableObjects(selectedMunicipios);
            };


        }

        /// <summary>
        /// Inflates the quality layout, limits the numeric fields and wires the attachment buttons
        /// to the presenter. The file's last line then places the content in the quality section.
        /// </summary>
        private void AddQuality()
        {
            var inflaterView = Android.Views.View.Inflate(Context, Resource.Layout.lay_provider_quality, null);
            editHumedad = inflaterView.FindViewById<DoubleEditText>(Resource.Id.edit_Humedad);
            // Every quality value accepts at most 3 integer and 3 decimal digits, for example
            // 123.456; the same limits are repeated for each field below.
            editHumedad.SetMaxIntegralPart(3);
            editHumedad.SetMaxDecimalPart(3);
            editCeniza = inflaterView.FindViewById<DoubleEditText>(Resource.Id.edit_ceniza);
            editCeniza.SetMaxIntegralPart(3);
            editCeniza.SetMaxDecimalPart(3);
            editCarbono = inflaterView.FindViewById<DoubleEditText>(Resource.Id.edit_carbono);
            editCarbono.SetMaxIntegralPart(3);
            editCarbono.SetMaxDecimalPart(3);
            editHidrogeno = inflaterView.FindViewById<DoubleEditText>(Resource.Id.edit_hidrogeno);
            editHidrogeno.SetMaxIntegralPart(3);
            editHidrogeno.SetMaxDecimalPart(3);
            editNitrogeno = inflaterView.FindViewById<DoubleEditText>(Resource.Id.edit_nitrogeno);
            editNitrogeno.SetMaxIntegralPart(3);
            editNitrogeno.SetMaxDecimalPart(3);
            editAzufre = inflaterView.FindViewById<DoubleEditText>(Resource.Id.edit_azufre);
            editAzufre.SetMaxIntegralPart(3);
            editAzufre.SetMaxDecimalPart(3);
            editCloro = inflaterView.FindViewById<DoubleEditText>(Resource.Id.edit_cloro);
            editCloro.SetMaxIntegralPart(3);
            editCloro.SetMaxDecimalPart(3);
            editOxigeno = inflaterView.FindViewById<DoubleEditText>(Resource.Id.edit_oxigeno);
            editOxigeno.SetMaxIntegralPart(3);
            editOxigeno.SetMaxDecimalPart(3);
            editPcs = inflaterView.FindViewById<DoubleEditText>(Resource.Id.edit_pcs);
            editPcs.SetMaxIntegralPart(3);
            editPcs.SetMaxDecimalPart(3);
            editPcsx = inflaterView.FindViewById<DoubleEditText>(Resource.Id.edit_pcsx);
            editPcsx.SetMaxIntegralPart(3);
            editPcsx.SetMaxDecimalPart(3);
            editPci = inflaterView.FindViewById<DoubleEditText>(Resource.Id.edit_pci);
            editPci.SetMaxIntegralPart(3);
            editPci.SetMaxDecimalPart(3);
            editPcix = inflaterView.FindViewById<DoubleEditText>(Resource.Id.edit_pcix);
            editPcix.SetMaxIntegralPart(3);
            editPcix.SetMaxDecimalPart(3);
            editVolatiles = inflaterView.FindViewById<DoubleEditText>(Resource.Id.edit_volatiles);
            editVolatiles.SetMaxIntegralPart(3);
            editVolatiles.SetMaxDecimalPart(3);

            editCertificado = inflaterView.FindViewById<CheckBox>(Resource.Id.edit_certificado);

            // Photo and document buttons only notify the presenter. It answers by calling
            // CaptureFoto or CaptureFile, which ask for permissions before opening any picker.
            buttonFoto = inflaterView.FindViewById(Resource.Id.layout_btn_foto);
            buttonFoto.Click += (o, e) => this.presenter.FotoClicked();
            buttonDoc = inflaterView.FindViewById(Resource.Id.layout_btn_doc);
            buttonDoc.Click += (o, e) => this.presenter.DocClicked();
            attachedContent = inflaterView.FindViewById<LinearLayout>(Resource.Id.layout_attached_content);

            listeditPlant = inflaterView.FindViewById<ListEditText>(Resource.Id.listedit_planta);


            expandQuality.SetContent(inflaterView);

        }

        /// <summary>
        /// Posted to the view's queue so the list is replaced on the UI thread even when the
        /// presenter calls from elsewhere. ForceInvokeEvent runs right after the new list is set.
        /// </summary>
        public void SetTerceros(List<Tercero> terceros)
        {
            listeditNIF.Post(() => { 
            listeditNIF.SetListableObjects(terceros);
            listeditNIF.ForceInvokeEvent();
            });
        }

        /// <summary>
        /// Stores the master lists used by the cascade and by LoadBasicos, then binds countries and
        /// plants through posted runnables. It has to run before LoadBasicos, which searches paises
        /// and would fail while it is null.
        /// </summary>
        public void SetMasterData(List<Pais> paises, List<ComunidadAutonoma> comunidades, List<Provincia> provincias, List<Municipio> municipios, List<Planta> plants)
        {
            this.paises = paises;
            this.comunidades = comunidades;
            this.provincias = provincias;
            this.municipios = municipios;
            this.plants = plants;

            // Posting through listeditPais queues this work ahead of the runnable LoadBasicos
            // posts on the same view later, so the country list is bound before a country is
            // selected.
            listeditPais.Post(() => { 
            listeditPais.SetListableObjects(paises);
            listeditPais.ForceInvokeEvent();

            });
            listeditPlant.Post(() => { 
                listeditPlant.SetListableObjects(plants);
                listeditPlant.ForceInvokeEvent();
                });
        }

        /// <summary>
        /// Fills the basics panel from a provider, inside a runnable posted to listeditPais so it
        /// runs after the lists queued by SetMasterData. The stored country code drives LoadPais,
        /// which rebuilds and selects the whole cascade.
        /// </summary>
        public void LoadBasicos(Ralsaren.Domain.Model.Provider provider)
        {
            listeditPais.Post(() => {
                // The name can be edited only for a new provider. Saved records keep their name
                // fixed.
                if (!provider.IsNew)
                {
                    editNombre.Enabled = false;
                }
                editNombre.Text = provider.PROV_NOMBREPAJERA;
                editCampana.Text = provider.PROV_CAMPANIA.ToString();
                editAlmacen.Text = provider.PROV_CODPAJERA;
                // A provider without a revision date shows "-" instead of a date.
                editFecha.Text = provider.Revision.HasValue ? provider.Revision.Value.ToShortDateString() : "-";
                editAlmacen.Text = provider.PROV_CODPAJERA;
                editPaquetes.Text = provider.PROV_NUMPACAS.ToString();
                // "0.###" drops trailing zeros and keeps at most three decimals, and the comma is
                // swapped for a dot. For example 12.5 shows as "12.5" even under a culture that
                // writes "12,5".
                editPesoMedio.Text = provider.PesoMedio.HasValue ? provider.PesoMedio.Value.ToString("0.###").Replace(",",".") : "";

                // No matching country code leaves all three lower dropdowns empty instead of
                // calling LoadPais.
                var selecPais = paises.ToList().FindIndex(x => x.PaisCod != null && x.PaisCod.Equals(provider.PROV_CODPAIS));
                if (selecPais >= 0)
                {
                    LoadPais(selecPais, provider);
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

                // The index found in presenter.terceros is applied directly to listeditNIF. This
                // relies on that list being in the same order as the one given to SetTerceros.
                var selecTercero = presenter.terceros.ToList().FindIndex(x => x.TERC_NIFTERCERO != null && x.TERC_NIFTERCERO.Equals(provider.PROV_NIFPROVEEDOR));
                if (selecTercero >= 0)
                {
                    listeditNIF.SetSelectionIndex(selecTercero);
                }

                // Coordinates, polygon and parcel are nullable, and a missing value shows as an
                // empty field.
                editCoordenadaX.Text = provider.PROV_UTMX.HasValue ? provider.PROV_UTMX.Value.ToString() : "";
                editCoordenadaY.Text = provider.PROV_UTMY.HasValue ? provider.PROV_UTMY.Value.ToString() : "";
                editPoligono.Text = provider.PROV_NUMPOLIGONO.HasValue ? provider.PROV_NUMPOLIGONO.Value.ToString() : "";
                editParcela.Text = provider.PROV_NUMPARCELA.HasValue ? provider.PROV_NUMPARCELA.Value.ToString() : "";
            });
        }

        /// <summary>
        /// Selects the provider's country and rebuilds region, province and municipality, selecting
        /// the stored code at each level. A level with no match stops the cascade and leaves the
        /// levels below empty.
        /// </summary>
        private void LoadPais(int selecPais, Ralsaren.Domain.Model.Provider provider)
        {
            listeditPais.SetSelectionIndex(selecPais);
            var cod = paises.ElementAt(selecPais).PaisCod;
            selectedComunidades = comunidades.Where(x => x.PaisCod != null && x.PaisCod.Equals(cod)).ToList();
            selectedComunidades.Insert(0, new ComunidadAutonoma() { CCAACod = null, CCAANom = "" });
            // The search runs after the blank entry is inserted, so the index matches the dropdown
            // position. No match gives -1, which is also passed to SetSelectionIndex.
            var selecCC = selectedComunidades.ToList().FindIndex(x => x.CCAACod != null && x.CCAACod.Equals(provider.PROV_CODCCAA) && x.PaisCod.Equals(provider.PROV_CODPAIS));
            listeditComunidad.SetListableObjects(selectedComunidades);
            listeditComunidad.SetSelectionIndex(selecCC);
            if (selecCC >= 0)
            {

                cod = selectedComunidades.ElementAt(selecCC).CCAACod;
                selectedProvincias = provincias.Where(x => x.CCAACod != null && x.CCAACod.Equals(cod) && x.PaisCod.Equals(provider.PROV_CODPAIS)).ToList();
                selectedProvincias.Insert(0, new Provincia() { ProvinciaCod = null, ProvinciaNom = "" });
                // Province must match the stored province, region and country codes together,
                // since provinces are filtered only by region and country above.
                var selecProv = selectedProvincias.ToList().FindIndex(x => x.ProvinciaCod != null && x.ProvinciaCod.Equals(provider.PROV_CODPROVINCIA) && x.CCAACod.Equals(provider.PROV_CODCCAA) && x.PaisCod.Equals(provider.PROV_CODPAIS));
                listeditProvincia.SetListableObjects(selectedProvincias);
                listeditProvincia.SetSelectionIndex(selecProv);
                if (selecProv >= 0)
                {

                    cod = selectedProvincias.ElementAt(selecProv).ProvinciaCod;
                    selectedMunicipios = municipios.Where(x => x.ProvinciaCod != null && x.ProvinciaCod.Equals(cod) && x.CCAACod.Equals(provider.PROV_CODCCAA) && x.PaisCod.Equals(provider.PROV_CODPAIS)).ToList();
                    selectedMunicipios.Insert(0, new Municipio() { MunicipioCod = null, MunicipioNom = "" });
                    // HasValue skips the blank entry, whose nullable MunicipioCod is null. The
                    // match compares all four stored codes.
                    var selecMuni = selectedMunicipios.ToList().FindIndex(x => (x.MunicipioCod.HasValue && x.MunicipioCod.Equals(provider.PROV_CODMUNICIPIO) && x.ProvinciaCod.Equals(provider.PROV_CODPROVINCIA) && x.CCAACod.Equals(provider.PROV_CODCCAA) && x.PaisCod.Equals(provider.PROV_CODPAIS)));
                    listeditMunicipio.SetListableObjects(selectedMunicipios);
                    listeditMunicipio.SetSelectionIndex(selecMuni);
                }
                else
                {
                    selectedMunicipios = new List<Municipio>();
                    listeditMunicipio.SetListableObjects(selectedMunicipios);
                }

            }
            else
            {
                selectedProvincias = new List<Provincia>();
                selectedMunicipios = new List<Municipio>();
                listeditProvincia.SetListableObjects(selectedProvincias);
                listeditMunicipio.SetListableObjects(selectedMunicipios);
            }
        }

        /// <summary>
        /// Copies the analysis values into the quality fields using the same "0.###" and dot
        /// formatting as PesoMedio. An empty field means no value is stored.
        /// </summary>
        public void LoadQuality(Ralsaren.Domain.Model.Provider provider)
        {
            editHumedad.Text = provider.PROV_HUMEDAD.HasValue ? provider.PROV_HUMEDAD.Value.ToString("0.###").Replace(",", ".") : "";
            editCeniza.Text = provider.PROV_CENIZAS.HasValue ? provider.PROV_CENIZAS.Value.ToString("0.###").Replace(",", ".") : "";
            editCarbono.Text = provider.PROV_CARBONO.HasValue ? provider.PROV_CARBONO.Value.ToString("0.###").Replace(",", ".") : "";
            editHidrogeno.Text = provider.PROV_HIDROGENO.HasValue ? provider.PROV_HIDROGENO.Value.ToString("0.###").Replace(",", ".") : "";
            editNitrogeno.Text = provider.PROV_NITROGENO.HasValue ? provider.PROV_NITROGENO.Value.ToString("0.###").Replace(",", ".") : "";
            editAzufre.Text = provider.PROV_AZUFRE.HasValue ? provider.PROV_AZUFRE.Value.ToString("0.###").Replace(",", ".") : "";
            editCloro.Text = provider.PROV_CLORO.HasValue ? provider.PROV_CLORO.Value.ToString("0.###").Replace(",", ".") : "";
            editOxigeno.Text = provider.PROV_OXIGENO.HasValue ? provider.PROV_OXIGENO.Value.ToString("0.###").Replace(",", ".") : "";
            editPcs.Text = provider.PROV_PCS.HasValue ? provider.PROV_PCS.Value.ToString("0.###").Replace(",", ".") : "";
            editPcsx.Text = provider.PROV_PCSX.HasValue ? provider.PROV_PCSX.Value.ToString("0.###").Replace(",", ".") : "";
            editPci.Text = provider.PROV_PCI.HasValue ? provider.PROV_PCI.Value.ToString("0.###").Replace(",", ".") : "";
            editPcix.Text = provider.PROV_PCIX.HasValue ? provider.PROV_PCIX.Value.ToString("0.###").Replace(",", ".") : "";
            editVolatiles.Text = provider.PROV_VOLATILES.HasValue ? provider.PROV_VOLATILES.Value.ToString("0.###").Replace(",", ".") : "";
            // Only the exact string "S" ticks the box. CheckAndFillQuality writes back "S" or "N".
            editCertificado.Checked = provider.PROV_CERTIFSOSTENIBLE != null && provider.PROV_CERTIFSOSTENIBLE.Equals("S");
            // When plants is still null, or no plant has the provider's code, index 1 is selected
            // instead.
            var selecPlant = plants != null ? plants.FindIndex(x => x.PlantaCod != null && x.PlantaCod.Equals(provider.CodPlanta)) : -1;
            listeditPlant.SetSelectionIndex(selecPlant >= 0 ? selecPlant : 1);
        }

        #endregion

        #region GPS

        /// <summary>
        /// Fine and coarse location, requested together before any GPS fix.
        /// </summary>
        readonly string[] _requestGPSPermissions =
        {
            Manifest.Permission.AccessFineLocation,
            Manifest.Permission.AccessCoarseLocation,
        };


        /// <summary>
        /// Shows the permission dialog and waits for it. Refusal only shows the no_permission
        /// message, while acceptance clears polygon and parcel and hands control to the presenter's
        /// GPS flow.
        /// </summary>
        async Task ShowRequestGPSPermissionsDialog()
        {
            var dialog = PermissionHelperDialogFragment.NewInstance(_requestGPSPermissions);
            if (!await dialog.ShowRequestPermissionsAsync(Activity, FragmentManager, "PERMISSION_DIALOG"))
            {
                ShowDialog("no_permission", "msg_ok", null);
            }
            else
            {
                this.editParcela.Text = "";
                this.editPoligono.Text = "";
                this.presenter.GPSClicked();
            }
        }

        /// <summary>
        /// Receives the cadastral lookup result and writes parcel and polygon straight into their
        /// fields.
        /// </summary>
        public void SetCatastroInfo(CatastroInfo info)
        {
            this.editParcela.Text = info.Parcela;
            this.editPoligono.Text = info.Poligono;
        }

        /// <summary>
        /// Adds the GPS overlay over the progressview_container layout. The _isBusy flag makes
        /// repeated calls no-ops until HideGPSLoading clears it.
        /// </summary>
        public void ShowGPSLoading()
        {
            if (_isBusy)
                return;

            // If the container is missing, nothing is shown but _isBusy is still set, so
            // HideGPSLoading will still clear it later.
            var root = View.FindViewById<RelativeLayout>(Resource.Id.progressview_container);
            if (root != null)
            {
                if (_progressGPS == null)
                {
                    // Built once and sized to fill the container. Its cancel button stops the
                    // pending location request and removes the overlay.
                    _progressGPS = Android.Views.View.Inflate(Activity, Resource.Layout.layout_progressview_gps, null);
                    _progressGPS.LayoutParameters = new RelativeLayout.LayoutParams(ViewGroup.LayoutParams.MatchParent, ViewGroup.LayoutParams.MatchParent);
                    _progressGPS.FindViewById(Resource.Id.action_cancel).Click += (a, b) => {
                        this.locationService.CancelGetLocation();
                        this.HideGPSLoading();
                    };
                    _progressGPS.SetOnTouchListener(new BlockTouchListener());
                    // Elevation 10 draws the overlay above sibling views in the container.
                    AndroidX.Core.View.ViewCompat.SetElevation(_progressGPS, 10);
                }
                // The view is added in a posted runnable, so the change happens on the UI thread.
                root.Post(() =>
                {
                    root.AddView(_progressGPS);
                });

            }

            _isBusy = true;
        }

        /// <summary>
        /// Gets one location fix and fills the address cascade and the UTM fields from it. It
        /// returns latitude and longitude as a tuple to the caller.
        /// </summary>
        public async Task<Tuple<double, double>> CaptureDeviceGPSPosition()
        {
            locationService = new LocationService();
            var location = await locationService.GetLocation();

            // TryFillAddress contains no await, so the call runs to its end synchronously before
            // the coordinates are written.
            TryFillAddress(location.Latitude, location.Longitude);

            // Builds a CoordinateSharp coordinate from latitude and longitude and reads its UTM
            // easting and northing. The int cast drops the fraction, so an easting of 440123.7 is
            // written as "440123".
            var coordWgs = new Coordinate(location.Latitude, location.Longitude);

            this.editCoordenadaX.Text = ((int)coordWgs.UTM.Easting)+"";
            this.editCoordenadaY.Text = ((int)coordWgs.UTM.Northing) + "";

            return new Tuple<double, double>(location.Latitude, location.Longitude);
        }

        /// <summary>
        /// Reverse-geocodes the point with a Spanish locale and uses the first address to choose
        /// country, region, province and municipality in turn. Each level is matched by name
        /// against the master lists, and a failed match leaves the levels below empty.
        /// </summary>
        public async Task TryFillAddress(double lat, double lon)
        {
            // Any exception is caught and ignored, which leaves the cascade as far as it got. This
            // covers a missing geocoder, no network, or a null area name reaching
            // prepareToCompareString.
            try
            {

                Geocoder ge = new Geocoder(Activity, new Java.Util.Locale("es"));
                var addresses = ge.GetFromLocation(lat, lon, 1);
                if (addresses.Count() > 0)
                {
                    // The country needs an exact, case-sensitive match between PaisNom and the
                    // geocoder's CountryName. The lower levels are compared after normalization
                    // instead.
                    var selectedpais = paises.ToList().FindIndex(x => (x.PaisCod != null && (x.PaisNom.Equals(addresses.ElementAt(0).CountryName))));
                    if (selectedpais >= 0)
                    {
                        listeditPais.SetSelectionIndex(selectedpais);
                        var cod = paises.ElementAt(selectedpais).PaisCod;
                        selectedComunidades = comunidades.Where(x => (x.PaisCod != null && (x.PaisCod.Equals(cod)))).ToList();
                        selectedComunidades.Insert(0, new ComunidadAutonoma() { CCAACod = null, CCAANom = "" });

                        // AdminArea is compared with CCAANom after both are normalized, so
                        // accents, letter case and hyphens do not prevent a match.
                        string search = prepareToCompareString(addresses.ElementAt(0).AdminArea);
                        var selectedCC = selectedComunidades.ToList().FindIndex(x => x.CCAACod != null && prepareToCompareString(x.CCAANom).Equals(search));
                        listeditComunidad.SetListableObjects(selectedComunidades);
                        listeditComunidad.SetSelectionIndex(selectedCC);
                        if (selectedCC >= 0)
                        {

                            cod = selectedComunidades.ElementAt(selectedCC).CCAACod;
                            // Unlike the manual handlers, provinces here are filtered only by
                            // region code, and municipalities below only by province code.
                            selectedProvincias = provincias.Where(x => (x.CCAACod != null && (x.CCAACod.Equals(cod)))).ToList();
                            selectedProvincias.Insert(0, new Provincia() { ProvinciaCod = null, ProvinciaNom = "" });

                            var subarea = prepareToCompareString(addresses.ElementAt(0).SubAdminArea);
                            var selectedProv = selectedProvincias.ToList().FindIndex(x => x.ProvinciaCod != null && prepareToCompareString(x.ProvinciaNom).Equals(subarea));
                            listeditProvincia.SetListableObjects(selectedProvincias);
                            listeditProvincia.SetSelectionIndex(selectedProv);
                            if (selectedProv >= 0)
                            {
                                cod = selectedProvincias.ElementAt(selectedProv).ProvinciaCod;
                                selectedMunicipios = municipios.Where(x => (x.ProvinciaCod != null && (x.ProvinciaCod.Equals(cod) ))).ToList();
                                selectedMunicipios.Insert(0, new Municipio() { MunicipioCod = null, MunicipioNom = "" });
                                var locality = prepareToCompareString(addresses.ElementAt(0).Locality);
                                var selectedLoc = selectedMunicipios.ToList().FindIndex(x => (x.MunicipioCod.HasValue && prepareToCompareString(x.MunicipioNom).Equals(locality)));
                                listeditMunicipio.SetListableObjects(selectedMunicipios);
                                listeditMunicipio.SetSelectionIndex(selectedLoc);
                            }
                            else
                            {
                                selectedMunicipios = new List<Municipio>();
                                listeditMunicipio.SetListableObjects(selectedMunicipios);
                            }

                        }
                        else
                        {
                            selectedProvincias = new List<Provincia>();
                            selectedMunicipios = new List<Municipio>();
                            listeditProvincia.SetListableObjects(selectedProvincias);
                            listeditMunicipio.SetListableObjects(selectedMunicipios);
                        }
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
                }
            }catch(Exception)
            {

            }
        }

        /// <summary>
        /// Selects a municipality by name within the currently filtered selectedMunicipios. It
        /// therefore depends on a province already being chosen, and any exception leaves the
        /// selection unchanged.
        /// </summary>
        public void TryFillMunicipio(String municipio)
        {
            try
            {
                string search = prepareToCompareString(municipio);

                // A match must be unique: zero or several normalized matches move on to trying
                // single words.
                var mlist = selectedMunicipios.Where(x => (x.MunicipioCod.HasValue && prepareToCompareString(x.MunicipioNom).Equals(search)));
                if (mlist.Count()==1){
                    // The index is found again by the raw MunicipioNom of the unique match, so it
                    // lines up with the dropdown list.
                    var selectedCC = selectedMunicipios.ToList().FindIndex(x => x.MunicipioCod.HasValue && x.MunicipioNom.Equals(mlist.ElementAt(0).MunicipioNom));
                    listeditMunicipio.SetListableObjects(selectedMunicipios);
                    listeditMunicipio.SetSelectionIndex(selectedCC);
                }
                else
                {
                    // Each space-separated word is tried alone, and the first word matching
                    // exactly one municipality wins. For "Villa Norte" with no full match, "VILLA"
                    // is tried and then "NORTE".
                    var data = municipio.Split(' ');
                    for (int i=0; i < data.Length; i ++)
                    {
                        search = prepareToCompareString(data[i]);
                        mlist = selectedMunicipios.Where(x => (x.MunicipioCod.HasValue && prepareToCompareString(x.MunicipioNom).Equals(search)));
                        if (mlist.Count() == 1)
                        {
                            var selectedCC = selectedMunicipios.ToList().FindIndex(x => x.MunicipioCod.HasValue && x.MunicipioNom.Equals(mlist.ElementAt(0).MunicipioNom));
                            listeditMunicipio.SetListableObjects(selectedMunicipios);
                            listeditMunicipio.SetSelectionIndex(selectedCC);
                            break;
                        }
                    }
                }
            }catch(Exception)
            {

            }
        }

        /// <summary>
        /// Normalizes a name for comparison by lowercasing, folding accented vowels and uppercasing
        /// the result, with hyphens turned into spaces. For example "Álava-Norte" becomes "ALAVA
        /// NORTE"; a null input throws.
        /// </summary>
        private String prepareToCompareString(String s)
        {
            string normalized = s.ToLower();
            normalized = replace_a_Accents.Replace(normalized, "a");
            normalized = replace_e_Accents.Replace(normalized, "e");
            normalized = replace_i_Accents.Replace(normalized, "i");
            normalized = replace_o_Accents.Replace(normalized, "o");
            normalized = replace_u_Accents.Replace(normalized, "u");

            return normalized.ToUpper().Replace("-", " ");
        }

        /// <summary>
        /// Removes the GPS overlay in a posted runnable and clears _isBusy. Without _isBusy set it
        /// does nothing, so a second call is harmless.
        /// </summary>
        public void HideGPSLoading()
        {
            if (!_isBusy)
                return;

            var root = View.FindViewById<RelativeLayout>(Resource.Id.progressview_container);
            root?.Post(()=> 
            {
                root.RemoveView(_progressGPS);
            });
            _isBusy = false;
        }
        #endregion

        #region Basicos

        /// <summary>
        /// Empty text gives null; any other text goes to int.Parse. GetCoordinateY below follows
        /// the same rule.
        /// </summary>
        public int? GetCoordinateX()
        {
            if (editCoordenadaX.Text.Length > 0)
            {
                return int.Parse(editCoordenadaX.Text);
            }
            else return null;
        }

        public int? GetCoordinateY()
        {
            if (editCoordenadaY.Text.Length > 0)
            {
                return int.Parse(editCoordenadaY.Text);
            }
            else return null;
        }

        /// <summary>
        /// Returns the selected region, which is the blank entry with a null CCAACod when nothing
        /// real is chosen.
        /// </summary>
        public ComunidadAutonoma GetComunidadAutonoma()
        {
            return (ComunidadAutonoma)listeditComunidad.GetSelection();
        }
        #endregion

        #region PHOTO

        /// <summary>
        /// Chooses the camera permission set by SDK level. From 33 up, ReadMediaImages replaces the
        /// two external-storage permissions, and the capture menu opens only if everything is
        /// granted.
        /// </summary>
        async Task ShowRequestPhotoPermissionsDialog()
        {
            PermissionHelperDialogFragment dialog;
            if ((int)Build.VERSION.SdkInt >= 33)
            {
                dialog = PermissionHelperDialogFragment.NewInstance(_requestPhotoPermissions33);
            }
            else
            {
                dialog = PermissionHelperDialogFragment.NewInstance(_requestPhotoPermissions);
            }

            if (await dialog.ShowRequestPermissionsAsync(Activity, FragmentManager, "PERMISSION_DIALOG"))
            {

                this.ShowCapture();
            }
            else
            {
                ShowDialog("action_no_permissions", "msg_ok", null);
            }
        }

        /// <summary>
        /// Requests file access with the SDK-dependent permission set and runs the given action
        /// only if granted. Otherwise it shows action_no_permissions.
        /// </summary>
        async Task ShowRequestFilePermissionsDialog(Action action)
        {
            PermissionHelperDialogFragment dialog;
            if ((int)Build.VERSION.SdkInt >= 33)
            {
                dialog = PermissionHelperDialogFragment.NewInstance(_requestFilePermissions33);
            }
            else
            {
                dialog = PermissionHelperDialogFragment.NewInstance(_requestFilePermissions);
            }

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
        /// Before SDK 33: camera, flashlight and external storage.
        /// </summary>
        readonly string[] _requestPhotoPermissions =
        {
            Manifest.Permission.Camera,
            Manifest.Permission.Flashlight,
            Manifest.Permission.WriteExternalStorage,
            Manifest.Permission.ReadExternalStorage
        };

        /// <summary>
        /// SDK 33 and up: camera, flashlight and ReadMediaImages.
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
        /// Offers camera or gallery in one dialog. Both start activities with IMAGE_RESULT_CODE, so
        /// their results end up in ProcessAndAddImage.
        /// </summary>
        private void ShowCapture()
        {
            var alert = new AlertDialog.Builder(Activity);
            var dialog = alert.Create();
            dialog.SetTitle(Context.Resources.GetString(Resource.String.capture_photo));

            dialog.SetButton(Context.Resources.GetString(Resource.String.capture_camera), (s, ev) =>
            {
                // The camera path runs only if some activity can handle ActionImageCapture.
                // Otherwise a toast reports that no app was found.
                if (IsThereAnAppToTakePictures())
                {
                    var intent = new Intent(Android.Provider.MediaStore.ActionImageCapture);

                    // Prepares the output file and stores imageFile and mediaFile before the
                    // camera starts, because the result intent carries no image and
                    // OnActivityResult reads them back.
                    imageFile = getOutputMediaFileUri();
                    intent.PutExtra(MediaStore.ExtraOutput, imageFile);
                    // Read and write grants let the camera app write into the FileProvider URI.
                    intent.AddFlags(ActivityFlags.GrantReadUriPermission);
                    intent.AddFlags(ActivityFlags.GrantWriteUriPermission);
                    StartActivityForResult(intent, IMAGE_RESULT_CODE);
                }
                else
                {
                    Toast.MakeText(Activity, Context.Resources.GetString(Resource.String.capture_no_app), ToastLength.Short).Show();
                }
            });

            // The gallery uses ActionGetContent for images with multiple selection allowed.
            // Several picks come back as ClipData.
            dialog.SetButton2(Context.Resources.GetString(Resource.String.capture_gallery), (s, ev) =>
            {
                Intent intent = new Intent();
                intent.SetType("image/*");
                intent.PutExtra(Intent.ExtraAllowMultiple, true);
                intent.SetAction(Intent.ActionGetContent);
                StartActivityForResult(intent, IMAGE_RESULT_CODE);
            });

            dialog.Show();
        }

        /// <summary>
        /// Opens a chooser limited to Word and PDF documents. The result returns with
        /// FILE_RESULT_CODE to ManageFile.
        /// </summary>
        private void TakeFile()
        {
            try
            {
                string[] mimeTypes =
                       new string[]
                           {
                            "application/msword",
                            "application/pdf",
                           };

                var intent = new Intent(Intent.ActionGetContent);
                intent.AddCategory(Intent.CategoryOpenable);

                if ((int)Build.VERSION.SdkInt >= 19)
                {
                    intent.SetType(mimeTypes.Length == 1 ? mimeTypes[0] : "*/*");

                    if (mimeTypes.Length > 0)
                    {
                        intent.PutExtra(Intent.ExtraMimeTypes, mimeTypes);
                    }
                }
                else
                {
                    // Below SDK 19 the types are joined with "|" and the trailing bar is cut,
                    // giving "application/msword|application/pdf".
                    String mimeTypesStr = "";

                    foreach (String mimeType in mimeTypes)
                    {
                        mimeTypesStr += mimeType + "|";
                    }

                    intent.SetType(mimeTypesStr.Substring(0, mimeTypesStr.Length - 1));
                }


                StartActivityForResult(Intent.CreateChooser(intent, "Selecciona fichero"), FILE_RESULT_CODE);
            }
            catch (Exception e)
            {
                throw e;
            }
        }




        /// <summary>
        /// True only if at least one activity resolves the image-capture intent with
        /// MatchDefaultOnly.
        /// </summary>
        bool IsThereAnAppToTakePictures()
        {
            Intent intent = new Intent(Android.Provider.MediaStore.ActionImageCapture);
            var availableActivities = Context.PackageManager.QueryIntentActivities(intent, PackageInfoFlags.MatchDefaultOnly);
            return availableActivities != null && availableActivities.Count > 0;
        }

        /// <summary>
        /// The photo file is created inside the app's external files folder "Ralsaren-DPT".
        /// CreateTempFile adds a random suffix to the timestamped name, so two photos in the same
        /// second do not clash. mediaFile is kept so the EXIF orientation can be read once the
        /// camera returns.
        /// </summary>
        public Android.Net.Uri getOutputMediaFileUri()
        {
            // Mkdir creates only this last folder level, inside the app's external files
            // directory.
            Java.IO.File mediaStorageDir = new Java.IO.File(Android.App.Application.Context.GetExternalFilesDir(""), "/Ralsaren-DPT/");
            if (!mediaStorageDir.Exists())
            {
                    mediaStorageDir.Mkdir();
            }
            // Create a media file name
            string timeStamp = DateTime.Now.ToString("yyyyMMdd_HHmmss");
            mediaFile = Java.IO.File.CreateTempFile("IMG_" + timeStamp ,".jpg", mediaStorageDir);
            var auth = DomainConstants.MyFileProvider;
            Android.Net.Uri photoURI = AndroidX.Core.Content.FileProvider.GetUriForFile(Activity, auth, mediaFile);
            return photoURI;
        }
        #endregion

        /// <summary>
        /// Rebuilds the attachment rows from scratch on each call. Entries flagged MarkAsDelete are
        /// skipped, so they disappear from the screen while staying in the list.
        /// </summary>
        public void SetAttachedList(List<AdjuntoInfo> attachedList)
        {
            this.attachedList = attachedList;

            attachedContent.RemoveAllViews();
            foreach (var file in this.attachedList)
            {
                if (!file.MarkAsDelete)
                {
                    var item = Android.Views.View.Inflate(Context, Resource.Layout.layout_file_item, null);

                    // Photos get the photo icon and documents the pdf icon. Other types keep the
                    // layout's default image.
                    switch (file.Type)
                    {
                        case AdjuntoInfo.AdjuntoType.Foto:
                            item.FindViewById<ImageView>(Resource.Id.image_placeholder_file).SetImageResource(Resource.Drawable.foto_icon);
                            break;
                        case AdjuntoInfo.AdjuntoType.Doc:
                            item.FindViewById<ImageView>(Resource.Id.image_placeholder_file).SetImageResource(Resource.Drawable.pdf_icon);
                            break;
                    }
                    item.FindViewById<TextView>(Resource.Id.text_filetitle).Text = file.Name;
                    item.FindViewById<TextView>(Resource.Id.text_filedate).Text = file.Date.ToShortDateString();

                    // Each row's handlers capture that row's file; a C# foreach variable is fresh
                    // on each pass. Download asks for file permissions and then passes the file to
                    // ShowAttached with false.
                    item.FindViewById(Resource.Id.button_download).Click += async (o, e) =>
                    {
                        await this.ShowRequestFilePermissionsDialog(() =>
                        {
                            this.presenter.ShowAttached(file, false);
                        });
                    };
                    // Remove goes straight to the presenter with no permission request.
                    item.FindViewById(Resource.Id.button_remove).Click += (o, e) => this.presenter.DeleteAttached(file);



                    attachedContent.AddView(item);
                }

            }
        }

        /// <summary>
        /// Entry point from the presenter's document button. TakeFile opens the picker once file
        /// permissions are granted.
        /// </summary>
        public void CaptureFile()
        {
            this.ShowRequestFilePermissionsDialog((() =>
            {
                TakeFile();
            }));
        }

        /// <summary>
        /// Entry point from the presenter's photo button. The call is not awaited, so this returns
        /// while the permission dialog is still open.
        /// </summary>
        public void CaptureFoto()
        {
            this.ShowRequestPhotoPermissionsDialog();
        }

        /// <summary>
        /// Checks for Name.Extension in the Ralsaren-DPT folder that SaveFile writes. Mkdirs
        /// creates the folder first if it does not exist yet.
        /// </summary>
        public bool FileExist(AdjuntoInfo file)
        {
            Java.IO.File mediaStorageDir = new Java.IO.File(Android.App.Application.Context.GetExternalFilesDir(""), "Ralsaren-DPT");
            mediaStorageDir.Mkdirs();
            Java.IO.File mediaFile = new Java.IO.File(mediaStorageDir, file.Name + "." + file.Extension);
            if (mediaFile.Exists())
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Opens a saved photo in another app through a chooser. Nothing happens if the file is not
        /// on disk, or if no activity can be found.
        /// </summary>
        public void SharePhoto(AdjuntoInfo file)
        {
            Java.IO.File mediaStorageDir = new Java.IO.File(Android.App.Application.Context.GetExternalFilesDir(""), "Ralsaren-DPT");
            mediaStorageDir.Mkdirs();
            Java.IO.File mediaFile = new Java.IO.File(mediaStorageDir, file.Name + "." + file.Extension);
            if (mediaFile.Exists())
            {
                var auth = DomainConstants.MyFileProvider;
                Android.Net.Uri photoURI = AndroidX.Core.Content.FileProvider.GetUriForFile(Activity, auth, mediaFile);

                Intent intent = new Intent(Android.Content.Intent.ActionView);
                intent.SetDataAndType(photoURI, "image/jpg");
                // NoHistory is set first and the read grant added to it, because SetFlags replaces
                // any earlier flags.
                intent.SetFlags(ActivityFlags.NoHistory);
                intent.AddFlags(ActivityFlags.GrantReadUriPermission);

                Intent chooser = Intent.CreateChooser(intent, "");
                try
                {
                    // Every package that resolves the chooser gets explicit read and write grants
                    // on the URI, as well as the flag on the intent.
                    var resInfoList = Activity.PackageManager.QueryIntentActivities(chooser, PackageInfoFlags.MatchDefaultOnly);
                    foreach (var resolveInfo in resInfoList)
                    {
                        var packageName = resolveInfo.ActivityInfo.PackageName;
                        Activity.GrantUriPermission(packageName, photoURI, ActivityFlags.GrantReadUriPermission | ActivityFlags.GrantWriteUriPermission);

                    }
                    StartActivity(chooser);
                }
                catch (ActivityNotFoundException)
                {

                }
            }
        }

        /// <summary>
        /// Same flow as SharePhoto, except the MIME type comes from the extension. Only pdf, doc,
        /// docx and jpg call SetDataAndType, and docx is sent as application/msword.
        /// </summary>
        public void ShareDoc(AdjuntoInfo file)
        {
            Java.IO.File mediaStorageDir = new Java.IO.File(Android.App.Application.Context.GetExternalFilesDir(""), "Ralsaren-DPT");
            mediaStorageDir.Mkdirs();
            Java.IO.File mediaFile = new Java.IO.File(mediaStorageDir, file.Name + "." + file.Extension);
            if (mediaFile.Exists())
            {
                var auth = DomainConstants.MyFileProvider;
                Android.Net.Uri photoURI = AndroidX.Core.Content.FileProvider.GetUriForFile(Activity, auth, mediaFile);

                Intent intent = new Intent(Android.Content.Intent.ActionView);
                switch (file.Extension)
                {
                    case "pdf":
                        intent.SetDataAndType(photoURI, "application/pdf");
                        break;
                    case "doc":
                        intent.SetDataAndType(photoURI, "application/msword");
                        break;
                    case "docx":
                        intent.SetDataAndType(photoURI, "application/msword");
                        break;
                    case "jpg":
                        intent.SetDataAndType(photoURI, "image/*");
                        break;
                }
                intent.SetFlags(ActivityFlags.NoHistory);
                intent.AddFlags(ActivityFlags.GrantReadUriPermission);


                Intent chooser = Intent.CreateChooser(intent, "");
                try
                {
                    var resInfoList = Activity.PackageManager.QueryIntentActivities(chooser, PackageInfoFlags.MatchDefaultOnly);
                    foreach (var resolveInfo in resInfoList)
                    {
                        var packageName = resolveInfo.ActivityInfo.PackageName;
                        Activity.GrantUriPermission(packageName, photoURI, ActivityFlags.GrantReadUriPermission | ActivityFlags.GrantWriteUriPermission);

                    }
                    StartActivity(chooser);
                }
                catch (ActivityNotFoundException)
                {

                }
            }
        }

        /// <summary>
        /// The decoded bytes go to Name.Extension in the "Ralsaren-DPT" folder. FileExist,
        /// SharePhoto and ShareDoc build the same path, so the naming has to stay the same in all
        /// four.
        /// </summary>
        public void SaveFile(AdjuntoInfo file)
        {
            Java.IO.File mediaStorageDir = new Java.IO.File(Android.App.Application.Context.GetExternalFilesDir(""), "Ralsaren-DPT");
            mediaStorageDir.Mkdirs();
            Java.IO.File mediaFile = new Java.IO.File(mediaStorageDir, file.Name + "." + file.Extension);
            var FilePath = new Java.IO.FileOutputStream(mediaFile);

            // Base64 text from the presenter is decoded and the whole byte array written at once.
            // The stream is closed right after the write.
            Byte[] bitmapData = System.Convert.FromBase64String(file.Base64);
            FilePath.Write(bitmapData, 0, bitmapData.Length);
            FilePath.Close();
        }


        /// <summary>
        /// Finds a display name for a picked URI. Content URIs ask the ContentResolver for the
        /// display-name column; otherwise, or when that gives null, the last path segment is used,
        /// so "/docs/report.pdf" gives "report.pdf".
        /// </summary>
        private String GetFileName(Android.Net.Uri uri)
        {
            string result = null;
            if (uri.Scheme.Equals("content"))
            {
                global::Android.Database.ICursor cursor = Activity.ContentResolver.Query(uri, null, null, null, null);
                try
                {
                    if (cursor != null && cursor.MoveToFirst())
                    {
                        // From Android Q the OpenableColumns.DisplayName constant is used, below
                        // it the literal "_display_name" column.
                        result = Android.OS.Build.VERSION.SdkInt >= BuildVersionCodes.Q ?
                            cursor.GetString(cursor.GetColumnIndex(OpenableColumns.DisplayName)) :
                            cursor.GetString(cursor.GetColumnIndex("_display_name"));

                    }
                }
                finally
                {
                    // The cursor is closed in finally, so it is released even if reading the
                    // column throws.
                    if (cursor != null)
                        cursor.Close();
                }
            }
            if (result == null)
            {
                result = uri.Path;
                int cut = result.LastIndexOf('/');
                if (cut != -1)
                {
                    result = result.Substring(cut + 1);
                }
            }
            return result;
        }


        /// <summary>
        /// Copies the whole picked document into memory, Base64-encodes it and passes it to the
        /// presenter as a Doc with a name and extension taken from its file name. A result with no
        /// URI is ignored.
        /// </summary>
        private void ManageFile(Intent data)
        {
            var uri = data?.Data;
            if (uri != null)
            {
                using (var stream = Activity.ContentResolver.OpenInputStream(uri))
                {
                    //  get byte array here
                    var streamToCopy = new MemoryStream();
                    stream.CopyTo(streamToCopy);
                    var byteArray = streamToCopy.ToArray();
                    var byteStr = Convert.ToBase64String(byteArray);
                    var fileName = GetFileName(uri);
                    // The name is the text before the first dot and the extension the text after
                    // the last dot, lowercased. "informe.final.PDF" gives name "informe" and
                    // extension "pdf".
                    var array = fileName.Split(".");
                    presenter.AddFile(byteStr, AdjuntoInfo.AdjuntoType.Doc, array[0], array.Last().ToLower());
                }
            }
        }

        /// <summary>
        /// Turns a picked or captured image into a Base64 JPEG for the presenter. A null URI means
        /// the camera file, whose rotation comes from EXIF; other URIs take rotation from
        /// MediaStore.
        /// </summary>
        private void ProcessAndAddImage(Android.Net.Uri uri, bool authorization = false)
        {
            var rotate = 0;
            Android.Graphics.Bitmap bit;
            if (uri != null)
            {
                bit = GetBitmapFromUri(uri);

                rotate = GetImageOrientation(Context, uri);
            }
            else
            {
                bit = GetBitmapFromUri(imageFile);
                // The EXIF tag is read from the file path saved in mediaFile, with 1 (normal) as
                // the default when the tag is missing.
                var ei = new Android.Media.ExifInterface(mediaFile.AbsolutePath);
                var orientation = ei.GetAttributeInt(Android.Media.ExifInterface.TagOrientation, 1);

                // By the EXIF standard, orientation 6, 3 and 8 need 90, 180 and 270 degree turns.
                // Any other value keeps rotate at 0.
                if (orientation == 6)
                    rotate = 90;
                if (orientation == 3)
                    rotate = 180;
                if (orientation == 8)
                    rotate = 270;


            }

            // Scaled to fit a 720 by 720 box before rotating. The box is square, so the turned
            // image still fits inside it.
            bit = this.ResizeBitmap(bit, 720, 720);

            if (rotate > 0)
            {
                Android.Graphics.Matrix matrix = new Android.Graphics.Matrix();
                matrix.PreRotate(rotate);
                // The rotated bitmap is a new bitmap; filtering is on, which smooths the turned
                // pixels.
                bit = Android.Graphics.Bitmap.CreateBitmap(bit, 0, 0, bit.Width, bit.Height, matrix, true);
            }

            byte[] bitmapData;

            using (var stream = new MemoryStream())
            {
                // JPEG at quality 100 into memory. The byte array is taken before the stream is
                // disposed.
                bit.Compress(Android.Graphics.Bitmap.CompressFormat.Jpeg, 100, stream);
                bitmapData = stream.ToArray();
            }

            // The bitmap is recycled as soon as its bytes are copied, since only the Base64 string
            // is used after this point.
            bit.Recycle();

            var bitmapString = Convert.ToBase64String(bitmapData);

            // With authorization set, the photo goes to AddAttached under a timestamp name ending
            // in "_Auth" with extension jpg. Otherwise it goes to AddFile as a Foto with no name
            // or extension.
            if (authorization)
            {
                presenter.AddAttached(bitmapString, DateTime.Now.ToString("yyyy-MM-dd-HH-mm-ss") + "_Auth", "jpg");
            }
            else
            {
                presenter.AddFile(bitmapString, AdjuntoInfo.AdjuntoType.Foto, null, null);
            }
        }

        /// <summary>
        /// Reads the orientation column from MediaStore for the URI. Anything but exactly one row
        /// returns 0, meaning no rotation.
        /// </summary>
        public int GetImageOrientation(Android.Content.Context context, Android.Net.Uri photoUri)
        {
            var cursor = context.ContentResolver.Query(photoUri, new[] { MediaStore.Images.Media.InterfaceConsts.Orientation }, null, null, null);

            if (cursor.Count != 1)
            {
                return 0;
            }
            cursor.MoveToFirst();
            int rotation = cursor.GetInt(0);
            cursor.Close();
            return rotation;
        }

        /// <summary>
        /// Shrinks a bitmap to fit within width by height while keeping its aspect ratio, and
        /// returns bitmaps already inside the box unchanged. When it scales, the input is recycled
        /// and the caller must use the returned bitmap.
        /// </summary>
        public Android.Graphics.Bitmap ResizeBitmap(Android.Graphics.Bitmap b, int width, int height)
        {
            if (b.Width <= width && b.Height <= height) return b;
            var ratioWidth = (float)b.Width / (float)width;
            var ratioHeight = (float)b.Height / (float)height;

            // The side with the larger ratio is pinned to the box. For 1440x1080 into 720x720 the
            // ratios are 2 and 1.5, so height becomes round(1080/2) = 540 and the result is
            // 720x540.
            if (ratioWidth > ratioHeight)
            {
                height = (int)System.Math.Round(b.Height / ratioWidth);
            }
            else
            {
                width = (int)System.Math.Round(b.Width / ratioHeight);
            }

            var scaled = Android.Graphics.Bitmap.CreateScaledBitmap(b, width, height, false);
            b.Recycle();
            return scaled;
        }

        /// <summary>
        /// Decodes a URI into a bitmap. SDK 29 and later use ImageDecoder; earlier versions use
        /// MediaStore.Images.Media.GetBitmap.
        /// </summary>
        private Android.Graphics.Bitmap GetBitmapFromUri(Android.Net.Uri uri)
        {
            Android.Graphics.Bitmap bitmap;
            if ((int)Build.VERSION.SdkInt >= 29)
            {

                var source = Android.Graphics.ImageDecoder.CreateSource(Context.ContentResolver, uri);
                bitmap = Android.Graphics.ImageDecoder.DecodeBitmap(source);
            }
            else
            {

                bitmap = Android.Provider.MediaStore.Images.Media.GetBitmap(Context.ContentResolver, uri);
            }
            return bitmap;

        }

        /// <summary>
        /// Validates the basics panel and only then copies it into the provider. It returns the
        /// string key of the first failed check, or null on success, so a failed check leaves the
        /// provider unchanged.
        /// </summary>
        public String CheckAndFillBasicos(Ralsaren.Domain.Model.Provider provider)
        {
            // A dropdown left on its blank entry yields an object with a null code. The checks
            // below turn that into the matching check_ key.
            var pais = ((Pais)listeditPais.GetSelection());
            var comunidad = ((ComunidadAutonoma)listeditComunidad.GetSelection());
            var provincia = ((Provincia)listeditProvincia.GetSelection());
            var municipio = (Municipio)listeditMunicipio.GetSelection();
            var planta = (Planta)listeditPlant.GetSelection();
            var tercero = (Tercero)listeditNIF.GetSelection();

            //condiciones
            if (editNombre.Text.Trim().Length == 0)
            {
                return "check_name";
            }
            if (tercero.TERC_NIFTERCERO == null)
            {
                return "check_NIF";
            }
            if (pais.PaisCod == null)
            {
                return "check_pais";
            }
            if (comunidad.CCAACod == null)
            {
                return "check_comunidad";
            }
            if (provincia.ProvinciaCod == null)
            {
                return "check_provincia";
            }

            //UTM
            if (editCoordenadaX.Text.Trim().Length == 0)
            {
                return "check_utm";
            }
            if (editCoordenadaY.Text.Trim().Length == 0)
            {
                return "check_utm";
            }
            // The easting must lie in 0 to 999999 and the northing in 0 to 9999999. An X of
            // 1000000 returns check_utm_x.
            if (int.Parse(editCoordenadaX.Text) < 0 || int.Parse(editCoordenadaX.Text) > 999999)
            {
                return "check_utm_x";
            }
            if (int.Parse(editCoordenadaY.Text) < 0 || int.Parse(editCoordenadaY.Text) > 9999999)
            {
                return "check_utm_y";
            }

            //Parcela
            if (editPoligono.Text.Trim().Length == 0)
            {
                return "check_poligono";
            }
            if (editParcela.Text.Trim().Length == 0)
            {
                return "check_parcela";
            }
            if (planta.PlantaCod == null)
            {
                return "check_planta";
            }


            //Actualizar información
            provider.PROV_NOMBREPAJERA = editNombre.Text;
            // The packet count and average weight are optional. Empty text stores null instead of
            // parsing.
            provider.PROV_NIFPROVEEDOR = tercero.TERC_NIFTERCERO;
            provider.PROV_NUMPACAS = editPaquetes.Text.Length > 0 ? int.Parse(editPaquetes.Text) : (int?)null;
            provider.PesoMedio = editPesoMedio.Text.Length > 0 ? double.Parse(editPesoMedio.Text) : (double?)null;
            // Stored tonnage is the average weight times the packet count, for example 12.5 × 20 =
            // 250. It is null unless both fields have text.
            provider.PROV_TMALMACENADO = (editPaquetes.Text.Length > 0 && editPesoMedio.Text.Length > 0) ? provider.PesoMedio * provider.PROV_NUMPACAS : null;

            provider.PROV_UTMX = editCoordenadaX.Text.Length > 0 ? int.Parse(editCoordenadaX.Text) : (int?)null;
            provider.PROV_UTMY = editCoordenadaY.Text.Length > 0 ? int.Parse(editCoordenadaY.Text) : (int?)null;
            provider.PROV_NUMPOLIGONO = editPoligono.Text.Length > 0 ? int.Parse(editPoligono.Text) : (int?)null;
            provider.PROV_NUMPARCELA = editParcela.Text.Length > 0 ? int.Parse(editParcela.Text) : (int?)null;
            provider.PROV_CODPAIS = pais.PaisCod;
            provider.PROV_CODCCAA = comunidad.CCAACod;
            provider.PROV_CODPROVINCIA = provincia.ProvinciaCod;
            // The municipality is the only optional dropdown. When GetSelection returns null, the
            // code stored is null.
            provider.PROV_CODMUNICIPIO = municipio?.MunicipioCod;
            provider.CodPlanta = planta.PlantaCod;

            return null;
        }

        /// <summary>
        /// Copies every quality value into the provider, with empty fields stored as null. It has
        /// no failing checks and always returns null.
        /// </summary>
        public String CheckAndFillQuality(Ralsaren.Domain.Model.Provider provider)
        {
            provider.PROV_HUMEDAD = editHumedad.Text.Length > 0 ? editHumedad.GetValue() : (double?)null; ;
            provider.PROV_CENIZAS = editCeniza.Text.Length > 0 ? editCeniza.GetValue() :  (double?)null;
            provider.PROV_CARBONO = editCarbono.Text.Length > 0 ? editCarbono.GetValue() :  (double?)null;
            provider.PROV_HIDROGENO = editHidrogeno.Text.Length > 0 ? editHidrogeno.GetValue() :  (double?)null;
            provider.PROV_NITROGENO = editNitrogeno.Text.Length > 0 ? editNitrogeno.GetValue() : (double?)null;
            provider.PROV_AZUFRE = editAzufre.Text.Length > 0 ? editAzufre.GetValue() :  (double?)null;
            provider.PROV_CLORO = editCloro.Text.Length > 0 ? editCloro.GetValue() :  (double?)null;
            provider.PROV_OXIGENO = editOxigeno.Text.Length > 0 ? editOxigeno.GetValue() :  (double?)null;
            provider.PROV_PCS = editPcs.Text.Length > 0 ? editPcs.GetValue() :  (double?)null;
            provider.PROV_PCSX = editPcsx.Text.Length > 0 ? editPcsx.GetValue() :  (double?)null;
            provider.PROV_PCI = editPci.Text.Length > 0 ? editPci.GetValue() :  (double?)null;
            provider.PROV_PCIX = editPcix.Text.Length > 0 ? editPcix.GetValue() :  (double?)null;
            provider.PROV_VOLATILES = editVolatiles.Text.Length > 0 ? editVolatiles.GetValue() :  (double?)null;
            // The certificate flag is always stored as "S" or "N", the same values LoadQuality
            // checks for "S".
            provider.PROV_CERTIFSOSTENIBLE = editCertificado.Checked ? "S" : "N";

            return null;
        }

        /// <summary>
        /// Long toast confirming the save, shown once the presenter reports success.
        /// </summary>
        public void ShowInformationSaved()
        {
            Toast.MakeText(Context, Resource.String.inspection_saved, ToastLength.Long).Show();
        }
    }
}
