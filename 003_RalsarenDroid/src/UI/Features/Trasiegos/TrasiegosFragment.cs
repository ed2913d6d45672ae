/*
 * Lets the user pick a plant, a transfer mode and, for two of the modes, a supplier or goods type,
 * and then hosts a ProveedorView or a MercanciaView inside a content frame to edit the transfer
 * record. Button clicks report the choice to the presenter, which receives this fragment as its
 * View, and only restyle the buttons locally. The presenter calls back through the public members:
 * SetMasterData caches the lookup lists and rebuilds the form, SetPlant, SetMode and SetTipo
 * restyle the buttons, ShowModeAndType swaps the child view, and ShowTrasiego loads a record into
 * it. CheckAndFill and ShowTrasiego act on whichever child view the last ShowModeAndType call
 * created. Saving goes through GetPDFPathForStore, which asks for storage permissions and returns
 * a new PDF path, and SharePDF, which opens a written PDF through a FileProvider chooser.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Runtime.CompilerServices;
using Android.Content;
using Android.Content.PM;
using Android.Graphics;
using Android.OS;
using Android.Print;
using Android.Text;
using Android.Text.Style;
using Android.Views;
using Android.Widget;
using AndroidX.Core.Content;
using AndroidX.Core.Widget;
using Ralsaren.Domain.Model;
using Ralsaren.Presentation.Navigation;
using Ralsaren.Presentation.UI.Features.Trasiegos;
using Droid.Utils;
using Java.IO;
using Java.Lang;
using Presentation.UI.Base;
using Droid.UI;
using AndroidX.Core.App;
using Android;
using static Ralsaren.Presentation.UI.Features.Trasiegos.TrasiegosPresenter;
using Ralsaren.Domain;
using Android.App;
using static Ralsaren.Domain.Model.Pajera;
using AndroidX.Core.View;
using Android.Text.Method;
using Ralsaren.Domain.Model.StoreModel;

namespace Ralsaren.Droid.UI.Features.Trasiegos
{
    /// <summary>
    /// GetFragmentLayout, AssingViews and AssingPresenterView override hooks of the base fragment,
    /// and implementing TrasiegosUI is what lets the presenter call back into this class once
    /// AssingPresenterView hands it over.
    /// </summary>
    public class TrasiegosFragment : BaseFragment<TrasiegosPresenter>, TrasiegosUI
    {
        /// <summary>
        /// View references looked up in AssingViews. For each plant and mode button, its image and
        /// texts are restyled together by UpdatePlantsButton and UpdateModeButton, so adding a
        /// button means touching both methods.
        /// </summary>
        private TextView textTitle;
        private View buttonBriviesca;
        private ImageView imgBriviesca;
        private TextView textBriviesca;
        private TextView textBriviesca2;
        private View buttonMiajadas;
        private ImageView imgMiajadas;
        private TextView textMiajadas;
        private TextView textMiajadas2;
        private View buttonSanguesa;
        private ImageView imgSanguesa;
        private TextView textSanguesa;
        private TextView textSanguesa2;
        private View buttonDescarga;
        private ImageView imgDescarga;
        private TextView textDescarga;
        private View buttonCambiar;
        private ImageView imgCambiar;
        private TextView textCambiar;
        private View buttonRecolocar;
        private ImageView imgRecolocar;
        private TextView textRecolocar;
        private View buttonCompletar;
        private ImageView imgCompletar;
        private TextView textCompletar;
        private ScrollView scrollView;
        private View layoutTipo;
        private View buttonProveedor;
        private TextView textProveedor;
        private View indicatorProveedor;
        private View buttonMercancia;
        private TextView textMercancia;
        private View indicatorMercancia;
        private FrameLayout trasiegosContent;
        private TextView buttonSavePrint;

        /// <summary>
        /// Only one child view is attached to trasiegosContent at a time, but these fields are
        /// never reset to null. After a switch, the other field still holds its last instance, so
        /// CheckAndFill and ShowTrasiego pick a child by selectedMode and selectedTipo rather than
        /// by which field is non-null.
        /// </summary>
        private ProveedorView proveedorView;
        private MercanciaView mercanciaView;

        /// <summary>
        /// Lookup lists cached by SetMasterData so that every rebuild in ShowModeAndType can pass
        /// them to the newly created child view. They stay null until SetMasterData has run.
        /// </summary>
        private IEnumerable<Planta> plants;
        private IEnumerable<Empresa> empresas;
        private IEnumerable<Matricula> matriculas;
        private IEnumerable<Chofer> chofers;
        private IEnumerable<TipoBiomasa> tiposBiomasa;
        private IEnumerable<TipoPaca> tiposPaca;
        private IEnumerable<Gruista> gruistas;
        private IEnumerable<ProcedenciaOrigen> origenes;
        private IEnumerable<Sitio> sitios;
        private IEnumerable<TipoDescarga> tiposDescarga;

        public static TrasiegosFragment NewInstance() => new TrasiegosFragment();

        /// <summary>
        /// Storage permissions requested on devices below API level 33.
        /// </summary>
        private readonly string[] _requestFilePermissions = {
            Manifest.Permission.WriteExternalStorage,
            Manifest.Permission.ReadExternalStorage
        };

        /// <summary>
        /// Permission requested instead on API level 33 and above.
        /// </summary>
        private readonly string[] _requestFilePermissions33 = {
            Manifest.Permission.ReadMediaImages
        };

        /// <summary>
        /// Only ShowModeAndType assigns these. The click handlers never change them, so
        /// CheckAndFill and ShowTrasiego follow the last ShowModeAndType call, and the first
        /// rebuild from SetMasterData uses Descarga with Proveedor unless ShowModeAndType ran
        /// before.
        /// </summary>
        private TrasiegosMode selectedMode = TrasiegosMode.DESCARGA;
        private TrasiegosTipo selectedTipo = TrasiegosTipo.PROVEEDOR;

        private View buttonBack;
        /// <summary>
        /// Overlay whose touch listener is a BlockTouchListener. ShowTrasiego makes it visible
        /// after a record is loaded.
        /// </summary>
        private View block;

        protected override void AssingPresenterView()
        {
            presenter.View = this;
        }

        protected override int GetFragmentLayout()
        {
            return Resource.Layout.fragment_admin_trasiego;
        }

        protected override void AssingViews(View view)
        {
            // Back navigation is left entirely to the presenter. BackClicked further down does the
            // same for callers outside this class.
            buttonBack = view.FindViewById(Resource.Id.buttonBack);
            buttonBack.Click += (o, e) =>
            {
                presenter.BackClicked();
            };

            textTitle = view.FindViewById<TextView>(Resource.Id.textTitle);

            // Each plant button, like each mode and type button below, shares one click handler
            // that tells the buttons apart by comparing the sender.
            buttonBriviesca = view.FindViewById(Resource.Id.buttonBriviesca);
            buttonBriviesca.Click += ButtonPlant_Click;
            imgBriviesca = view.FindViewById<ImageView>(Resource.Id.imgBriviesca);
            textBriviesca = view.FindViewById<TextView>(Resource.Id.textBriviesca);
            textBriviesca2 = view.FindViewById<TextView>(Resource.Id.textBriviesca2);

            buttonMiajadas = view.FindViewById(Resource.Id.buttonMiajadas);
            buttonMiajadas.Click += ButtonPlant_Click;
            imgMiajadas = view.FindViewById<ImageView>(Resource.Id.imgMiajadas);
            textMiajadas = view.FindViewById<TextView>(Resource.Id.textMiajadas);
            textMiajadas2 = view.FindViewById<TextView>(Resource.Id.textMiajadas2);

            buttonSanguesa = view.FindViewById(Resource.Id.buttonSanguesa);
            buttonSanguesa.Click += ButtonPlant_Click;
            imgSanguesa = view.FindViewById<ImageView>(Resource.Id.imgSanguesa);
            textSanguesa = view.FindViewById<TextView>(Resource.Id.textSanguesa);
            textSanguesa2 = view.FindViewById<TextView>(Resource.Id.textSanguesa2);

            buttonDescarga = view.FindViewById(Resource.Id.buttonDescarga);
            buttonDescarga.Click += ButtonMode_Click;
            imgDescarga = view.FindViewById<ImageView>(Resource.Id.imgDescarga);
            textDescarga = view.FindViewById<TextView>(Resource.Id.textDescarga);

            buttonCambiar = view.FindViewById(Resource.Id.buttonCambiar);
            buttonCambiar.Click += ButtonMode_Click;
            imgCambiar = view.FindViewById<ImageView>(Resource.Id.imgCambiar);
            textCambiar = view.FindViewById<TextView>(Resource.Id.textCambiar);

            buttonRecolocar = view.FindViewById(Resource.Id.buttonRecolocar);
            buttonRecolocar.Click += ButtonMode_Click;
            imgRecolocar = view.FindViewById<ImageView>(Resource.Id.imgRecolocar);
            textRecolocar = view.FindViewById<TextView>(Resource.Id.textRecolocar);

            buttonCompletar = view.FindViewById(Resource.Id.buttonCompletar);
            buttonCompletar.Click += ButtonMode_Click;
            imgCompletar = view.FindViewById<ImageView>(Resource.Id.imgCompletar);
            textCompletar = view.FindViewById<TextView>(Resource.Id.textCompletar);

            layoutTipo = view.FindViewById(Resource.Id.layoutTipo);

            buttonProveedor = view.FindViewById(Resource.Id.buttonProveedor);
            buttonProveedor.Click += ButtonTipo_Click;
            textProveedor = view.FindViewById<TextView>(Resource.Id.textProveedor);
            indicatorProveedor = view.FindViewById(Resource.Id.indicatorProveedor);

            buttonMercancia = view.FindViewById(Resource.Id.buttonMercancia);
            buttonMercancia.Click += ButtonTipo_Click;
            textMercancia = view.FindViewById<TextView>(Resource.Id.textMercancia);
            indicatorMercancia = view.FindViewById(Resource.Id.indicatorMercancia);

            // Container that ShowModeAndType empties and refills with exactly one child form.
            trasiegosContent = view.FindViewById<FrameLayout>(Resource.Id.trasiegosContent);

            // One button serves both save and print. ShowTrasiego switches its label to the print
            // text, and the presenter decides what a click does.
            buttonSavePrint = view.FindViewById<TextView>(Resource.Id.buttonSavePrint);
            buttonSavePrint.Click += (o, e) => 
            {
                presenter.SavePrintClicked();             
            };

            block = view.FindViewById(Resource.Id.block);
            block.SetOnTouchListener(new BlockTouchListener());

            scrollView = view.FindViewById<ScrollView>(Resource.Id.trsScrollView);
        }

        /// <summary>
        /// Maps the sender to a plant. Any sender that is not the Miajadas or Sanguesa button falls
        /// back to BRIVIE, which covers the Briviesca button. The presenter is told before the
        /// highlight is updated, and the selection is not stored in this fragment.
        /// </summary>
        private void ButtonPlant_Click(object sender, EventArgs e)
        {
            Plants plant = Plants.BRIVIE;
            if (sender.Equals(buttonMiajadas))
                plant = Plants.MIAJAD;
            else if (sender.Equals(buttonSanguesa))
                plant = Plants.BIOSAN;

            presenter.PlantSelected(plant);
            UpdatePlantsButton(plant);
        }

        /// <summary>
        /// Any sender other than the Cambiar, Recolocar or Completar button resolves to DESCARGA.
        /// The scroll is reset so the view starts at the top of the form the presenter is about to
        /// swap in.
        /// </summary>
        private void ButtonMode_Click(object sender, EventArgs e)
        {
            TrasiegosMode mode = TrasiegosMode.DESCARGA;
            if (sender.Equals(buttonCambiar))
                mode = TrasiegosMode.CAMBIAR;
            else if (sender.Equals(buttonRecolocar))
                mode = TrasiegosMode.RECOLOCAR;
            else if (sender.Equals(buttonCompletar))
                mode = TrasiegosMode.COMPLETAR;
            scrollView.ScrollTo(0, 0);

            presenter.ModeSelected(mode);
            UpdateModeButton(mode);
        }

        /// <summary>
        /// Only the Mercancia button yields MERCANCIA, and any other sender gives PROVEEDOR. The
        /// scroll is reset for the same reason as in ButtonMode_Click.
        /// </summary>
        private void ButtonTipo_Click(object sender, EventArgs e)
        {
            TrasiegosTipo tipo = TrasiegosTipo.PROVEEDOR;
            if (sender.Equals(buttonMercancia))
                tipo = TrasiegosTipo.MERCANCIA;
            scrollView.ScrollTo(0, 0);

            presenter.TipoSelected(tipo);
            UpdateTipoButton(tipo);
        }

        /// <summary>
        /// Presenter-driven counterparts of the click handlers. They only restyle the buttons and
        /// do not call the presenter back, so a selection the presenter pushes does not echo back
        /// to it.
        /// </summary>
        public void SetPlant(Plants selectedPlant)
        {
            UpdatePlantsButton(selectedPlant);
        }

        public void SetMode(TrasiegosMode selectedMode)
        {
            UpdateModeButton(selectedMode);
        }

        public void SetTipo(TrasiegosTipo selectedTipo)
        {
            UpdateTipoButton(selectedTipo);
        }

        /// <summary>
        /// Resets all three plant buttons to enabled with the normal icon and grey texts, then
        /// disables and highlights the selected one. Disabling it means tapping the current plant
        /// raises no click.
        /// </summary>
        private void UpdatePlantsButton(Plants plant)
        {
            buttonBriviesca.Enabled = true;
            imgBriviesca.SetImageResource(Resource.Drawable.ic_planta_normal);
            textBriviesca.SetTextColor(ContextCompat.GetColorStateList(Context, Resource.Color.secondaryGris));
            textBriviesca2.SetTextColor(ContextCompat.GetColorStateList(Context, Resource.Color.gris_3));

            buttonMiajadas.Enabled = true;
            imgMiajadas.SetImageResource(Resource.Drawable.ic_planta_normal);
            textMiajadas.SetTextColor(ContextCompat.GetColorStateList(Context, Resource.Color.secondaryGris));
            textMiajadas2.SetTextColor(ContextCompat.GetColorStateList(Context, Resource.Color.gris_3));

            buttonSanguesa.Enabled = true;
            imgSanguesa.SetImageResource(Resource.Drawable.ic_planta_normal);
            textSanguesa.SetTextColor(ContextCompat.GetColorStateList(Context, Resource.Color.secondaryGris));
            textSanguesa2.SetTextColor(ContextCompat.GetColorStateList(Context, Resource.Color.gris_3));

            ImageView img = null;
            TextView text = null;
            TextView text2 = null;
            // A plant value outside these three leaves img and texts null. The null-conditional
            // calls below then skip the highlight, and every button stays enabled and unselected.
            switch (plant)
            {
                case Plants.BRIVIE:
                    buttonBriviesca.Enabled = false;
                    img = imgBriviesca;
                    text = textBriviesca;
                    text2 = textBriviesca2;
                    break;
                case Plants.MIAJAD:
                    buttonMiajadas.Enabled = false;
                    img = imgMiajadas;
                    text = textMiajadas;
                    text2 = textMiajadas2;
                    break;
                case Plants.BIOSAN:
                    buttonSanguesa.Enabled = false;
                    img = imgSanguesa;
                    text = textSanguesa;
                    text2 = textSanguesa2;
                    break;
                default:
                    break;
            }
            img?.SetImageResource(Resource.Drawable.ic_planta_selected);
            text?.SetTextColor(Color.White);
            text2?.SetTextColor(Color.White);
        }

        /// <summary>
        /// Same reset-then-highlight pattern as UpdatePlantsButton. Every icon is first tinted
        /// white_ef and every label grey, then the chosen mode's button is disabled, its icon
        /// tinted verde and its label set to white.
        /// </summary>
        private void UpdateModeButton(TrasiegosMode mode)
        {
            buttonDescarga.Enabled = true;
            ImageViewCompat.SetImageTintList(imgDescarga, ContextCompat.GetColorStateList(Context, Resource.Color.white_ef));
            textDescarga.SetTextColor(ContextCompat.GetColorStateList(Context, Resource.Color.secondaryGris));

            buttonCambiar.Enabled = true;
            ImageViewCompat.SetImageTintList(imgCambiar, ContextCompat.GetColorStateList(Context, Resource.Color.white_ef));
            textCambiar.SetTextColor(ContextCompat.GetColorStateList(Context, Resource.Color.secondaryGris));

            buttonRecolocar.Enabled = true;
            ImageViewCompat.SetImageTintList(imgRecolocar, ContextCompat.GetColorStateList(Context, Resource.Color.white_ef));
            textRecolocar.SetTextColor(ContextCompat.GetColorStateList(Context, Resource.Color.secondaryGris));

            buttonCompletar.Enabled = true;
            ImageViewCompat.SetImageTintList(imgCompletar, ContextCompat.GetColorStateList(Context, Resource.Color.white_ef));
            textCompletar.SetTextColor(ContextCompat.GetColorStateList(Context, Resource.Color.secondaryGris));

            ImageView img = null;
            TextView text = null;
            switch (mode)
            {
                case TrasiegosMode.DESCARGA:
                    buttonDescarga.Enabled = false;
                    img = imgDescarga;
                    text = textDescarga;
                    break;
                case TrasiegosMode.CAMBIAR:
                    buttonCambiar.Enabled = false;
                    img = imgCambiar;
                    text = textCambiar;
                    break;
                case TrasiegosMode.RECOLOCAR:
                    buttonRecolocar.Enabled = false;
                    img = imgRecolocar;
                    text = textRecolocar;
                    break;
                case TrasiegosMode.COMPLETAR:
                    buttonCompletar.Enabled = false;
                    img = imgCompletar;
                    text = textCompletar;
                    break;
            }
            // A mode not matched above leaves img null. The tint is skipped, so all four buttons
            // remain in their reset state.
            if (img != null)
                ImageViewCompat.SetImageTintList(img, ContextCompat.GetColorStateList(Context, Resource.Color.verde));
            text?.SetTextColor(Color.White);
        }

        /// <summary>
        /// Both type tabs are reset to enabled, normal text and a hidden indicator. The chosen tab
        /// is then disabled, its text bolded and its underline indicator shown.
        /// </summary>
        private void UpdateTipoButton(TrasiegosTipo tipo)
        {
            buttonProveedor.Enabled = true;
            textProveedor.SetTypeface(null, TypefaceStyle.Normal);
            indicatorProveedor.Visibility = ViewStates.Invisible;

            buttonMercancia.Enabled = true;
            textMercancia.SetTypeface(null, TypefaceStyle.Normal);
            indicatorMercancia.Visibility = ViewStates.Invisible;

            switch (tipo)
            {
                case TrasiegosTipo.PROVEEDOR:
                    buttonProveedor.Enabled = false;
                    textProveedor.SetTypeface(null, TypefaceStyle.Bold);
                    indicatorProveedor.Visibility = ViewStates.Visible;
                    break;
                case TrasiegosTipo.MERCANCIA:
                    buttonMercancia.Enabled = false;
                    textMercancia.SetTypeface(null, TypefaceStyle.Bold);
                    indicatorMercancia.Visibility = ViewStates.Visible;
                    break;
            }
        }

        /// <summary>
        /// Rebuilds the form from scratch. The frame is emptied and a new child view is created on
        /// every call, so input typed into the previous child is not carried over, and the child
        /// gets the cached master data, which is null if SetMasterData has not run. For Descarga
        /// and Cambiar the type tabs are shown and the type picks the view; for example, CAMBIAR
        /// with MERCANCIA creates a MercanciaView set to (CAMBIAR, MERCANCIA). The stored mode and
        /// type are what CheckAndFill and ShowTrasiego read later.
        /// </summary>
        public void ShowModeAndType(TrasiegosMode selectedMode, TrasiegosTipo selectedTipo)
        {
            trasiegosContent.RemoveAllViews();

            this.selectedMode = selectedMode;
            this.selectedTipo = selectedTipo;

            UpdateModeButton(selectedMode);
            switch (selectedMode)
            {
                case TrasiegosMode.DESCARGA:
                    UpdateTipoButton(selectedTipo);
                    layoutTipo.Visibility = ViewStates.Visible;
                    switch (selectedTipo)
                    {
                        case TrasiegosTipo.MERCANCIA:
                            mercanciaView = new MercanciaView(Context);
                            mercanciaView.SetModeAndType(selectedMode, selectedTipo);
                            mercanciaView.SetMasterData(empresas, matriculas, chofers, tiposBiomasa, tiposPaca, gruistas, origenes, sitios, tiposDescarga);
                            trasiegosContent.AddView(mercanciaView);
                            break;
                        case TrasiegosTipo.PROVEEDOR:
                            proveedorView = new ProveedorView(Context);
                            proveedorView.SetModeAndType(selectedMode, selectedTipo);
                            proveedorView.SetMasterData(empresas, matriculas, chofers, tiposBiomasa, tiposPaca, gruistas, origenes, sitios, tiposDescarga);
                            trasiegosContent.AddView(proveedorView);
                            break;
                    }
                    break;
                case TrasiegosMode.CAMBIAR:
                    UpdateTipoButton(selectedTipo);
                    layoutTipo.Visibility = ViewStates.Visible;
                    switch (selectedTipo)
                    {
                        case TrasiegosTipo.MERCANCIA:
                            mercanciaView = new MercanciaView(Context);
                            mercanciaView.SetModeAndType(selectedMode, selectedTipo);
                            mercanciaView.SetMasterData(empresas, matriculas, chofers, tiposBiomasa, tiposPaca, gruistas, origenes, sitios, tiposDescarga);
                            trasiegosContent.AddView(mercanciaView);
                            break;
                        case TrasiegosTipo.PROVEEDOR:
                            proveedorView = new ProveedorView(Context);
                            proveedorView.SetModeAndType(selectedMode, selectedTipo);
                            proveedorView.SetMasterData(empresas, matriculas, chofers, tiposBiomasa, tiposPaca, gruistas, origenes, sitios, tiposDescarga);
                            trasiegosContent.AddView(proveedorView);
                            break;
                    }
                    break;
                // Recolocar always uses ProveedorView and hides the type tabs. The stored type is
                // still restyled and passed on to the child unchanged.
                case TrasiegosMode.RECOLOCAR:
                    UpdateTipoButton(selectedTipo);
                    layoutTipo.Visibility = ViewStates.Gone;

                    proveedorView = new ProveedorView(Context);
                    proveedorView.SetModeAndType(selectedMode, selectedTipo);
                    proveedorView.SetMasterData(empresas, matriculas, chofers, tiposBiomasa, tiposPaca, gruistas, origenes, sitios, tiposDescarga);
                    trasiegosContent.AddView(proveedorView);
                    break;
                // Completar always uses MercanciaView and, like Recolocar, hides the type tabs.
                case TrasiegosMode.COMPLETAR:
                    UpdateTipoButton(selectedTipo);
                    layoutTipo.Visibility = ViewStates.Gone;

                    mercanciaView = new MercanciaView(Context);
                    mercanciaView.SetModeAndType(selectedMode, selectedTipo);
                    mercanciaView.SetMasterData(empresas, matriculas, chofers, tiposBiomasa, tiposPaca, gruistas, origenes, sitios, tiposDescarga);
                    trasiegosContent.AddView(mercanciaView);
                    break;
            }
        }

        /// <summary>
        /// Resolves to null when the user denies the permissions. Otherwise it resolves to a fresh
        /// file path, so callers must handle the null case.
        /// </summary>
        public async Task<string> GetPDFPathForStore(Ralsaren.Domain.Model.TrasiegoInfo info)
        {
            return await ShowRequestFilePermissionsDialog(info);
        }

        /// <summary>
        /// Chooses the permission set by SDK level and awaits the dialog fragment's grant result.
        /// </summary>
        private async Task<string> ShowRequestFilePermissionsDialog(TrasiegoInfo info)
        {
            PermissionHelperDialogFragment fragment;
            if ((int)Android.OS.Build.VERSION.SdkInt >= 33)
            {
                fragment = PermissionHelperDialogFragment
                  .NewInstance(_requestFilePermissions33);
            }
            else
            {
                fragment = PermissionHelperDialogFragment
                    .NewInstance(_requestFilePermissions);
            }

            bool areGranted = await fragment
                .ShowRequestPermissionsAsync(Activity, FragmentManager, "PERMISSION_DIALOG");

            // On denial, a message is shown through the base fragment's ShowDialog, and null is
            // returned so no path is produced.
            if (!areGranted)
            {
                var builder = new AlertDialog.Builder(Activity);
                var dialog = builder.Create();
                base.ShowDialog("action_no_permissions", "msg_ok", null);
                return null;
            }

            // The folder sits under the app's external files directory and is created if needed,
            // with Mkdirs doing nothing when it already exists. Only a path is built here and no
            // file is written. The name embeds DateTime.Now.Ticks, giving for example
            // Trasiego_638400000000000000.pdf.
            File folder = new File(Application.Context.GetExternalFilesDir(""), "Ralsaren-DPT");
            folder.Mkdirs();
            File photoFile = new File(folder, "Trasiego_" + DateTime.Now.Ticks + ".pdf");
            return photoFile.AbsolutePath;
        }

        /// <summary>
        /// Reports whether a file exists at the given path.
        /// </summary>
        public bool FileExist(string path)
        {
            File file = new File(path);
            if (file.Exists())
                return true;

            return false;
        }

        /// <summary>
        /// Does nothing when no file exists at the path. Otherwise it wraps the file in a content
        /// URI under the DomainConstants.MyFileProvider authority and builds a PDF view intent
        /// without history. Read and write URI access is granted to every package returned for the
        /// chooser intent, and the chooser is started.
        /// </summary>
        public void SharePDF(string path)
        {
            File media = new File(path);
            if (media.Exists())
            {
                string authority = Ralsaren.Domain.DomainConstants.MyFileProvider;
                var target = FileProvider.GetUriForFile(Activity, authority, media);
                Intent intent = new Intent(Intent.ActionView);
                intent.SetDataAndType(target, "application/pdf");
                intent.SetFlags(ActivityFlags.NoHistory);
                intent.AddFlags(ActivityFlags.GrantReadUriPermission);

                Intent share = Intent.CreateChooser(intent, "");
                try
                {
                    IList<ResolveInfo> resInfoList = Activity.PackageManager.QueryIntentActivities(share, PackageInfoFlags.MatchDefaultOnly);
                    foreach (ResolveInfo resolveInfo in resInfoList)
                    {
                        string packageName = resolveInfo.ActivityInfo.PackageName;
                        Activity.GrantUriPermission(packageName, target, ActivityFlags.GrantReadUriPermission | ActivityFlags.GrantWriteUriPermission);
                    }
                    this.StartActivity(share);
                }
                catch (ActivityNotFoundException)
                { }
            }
        }

        /// <summary>
        /// Caches every list for later rebuilds. Each plant button is shown only if a plant with
        /// its exact code exists, compared with case-sensitive string equality; for example, codes
        /// BRIVIE and BIOSAN leave Miajadas hidden. The form is then rebuilt with the current mode
        /// and type so the new child view receives these lists.
        /// </summary>
        public void SetMasterData(IEnumerable<Planta> plants, IEnumerable<Empresa> empresas, IEnumerable<Matricula> matriculas,
            IEnumerable<Chofer> chofers, IEnumerable<TipoBiomasa> tipoBiomasas, IEnumerable<TipoPaca> tiposPaca, IEnumerable<Gruista> gruistas,
            IEnumerable<ProcedenciaOrigen> origenes, IEnumerable<Sitio> sitios, IEnumerable<TipoDescarga> tiposDescarga)
        {
            this.plants = plants;
            this.empresas = empresas;
            this.matriculas = matriculas;
            this.chofers = chofers;
            tiposBiomasa = tipoBiomasas;
            this.tiposPaca = tiposPaca;
            this.gruistas = gruistas;
            this.origenes = origenes;
            this.sitios = sitios;
            this.tiposDescarga = tiposDescarga;

            var briviesca = plants.FirstOrDefault(x => x.PlantaCod.Equals("BRIVIE"));
            if (briviesca != null)
            {
                buttonBriviesca.Visibility = ViewStates.Visible;
            }
            else
            {
                buttonBriviesca.Visibility = ViewStates.Gone;
            }

            var miajadas = plants.FirstOrDefault(x => x.PlantaCod.Equals("MIAJAD"));
            if (miajadas != null)
            {
                buttonMiajadas.Visibility = ViewStates.Visible;
            }
            else
            {
                buttonMiajadas.Visibility = ViewStates.Gone;
            }

            var sanguesa = plants.FirstOrDefault(x => x.PlantaCod.Equals("BIOSAN"));
            if (sanguesa != null)
            {
                buttonSanguesa.Visibility = ViewStates.Visible;
            }
            else
            {
                buttonSanguesa.Visibility = ViewStates.Gone;
            }

            //Reselección
            ShowModeAndType(selectedMode, selectedTipo);
        }

        /// <summary>
        /// Stamps the TipoTrasiego constant for the current mode onto info, then returns whatever
        /// the matching child view's CheckAndFill returns. ProveedorView receives true only for
        /// Recolocar. The child fields are assigned only in ShowModeAndType, so that call must
        /// already have run for the current mode. The method returns null when no mode and type
        /// pair matches.
        /// </summary>
        public string CheckAndFill(TrasiegoInfo info)
        {
            switch (selectedMode)
            {
                case TrasiegosMode.DESCARGA:
                    info.TipoTrasiego = TrasiegoInfo.TIPO_TRASIEGO_DESCARGAR;
                    switch (selectedTipo)
                    {
                        case TrasiegosTipo.MERCANCIA:
                            return mercanciaView.CheckAndFill(info);
                        case TrasiegosTipo.PROVEEDOR:
                            return proveedorView.CheckAndFill(info, false);
                    }
                    break;
                case TrasiegosMode.CAMBIAR:
                    info.TipoTrasiego = TrasiegoInfo.TIPO_TRASIEGO_CAMBIAR;
                    switch (selectedTipo)
                    {
                        case TrasiegosTipo.MERCANCIA:
                            return mercanciaView.CheckAndFill(info);
                        case TrasiegosTipo.PROVEEDOR:
                            return proveedorView.CheckAndFill(info, false);
                    }
                    break;
                case TrasiegosMode.RECOLOCAR:
                    info.TipoTrasiego = TrasiegoInfo.TIPO_TRASIEGO_RECOLOCAR;
                    return proveedorView.CheckAndFill(info, true);
                case TrasiegosMode.COMPLETAR:
                    info.TipoTrasiego = TrasiegoInfo.TIPO_TRASIEGO_COMPLETAR;
                    return mercanciaView.CheckAndFill(info);
            }
            return null;
        }

        /// <summary>
        /// Clears both children, including one that an earlier mode switch has already detached.
        /// </summary>
        public void Clear()
        {
            proveedorView?.Clear();
            mercanciaView?.Clear();
        }

        /// <summary>
        /// Each string is treated as the name of a string resource. GetIdentifier returns 0 when no
        /// such resource exists, so a matched name is replaced by its localized text and anything
        /// else is shown literally; for example, "msg_ok" becomes its resource text if defined. The
        /// resolved texts and actions are then handed to DialogUtil.
        /// </summary>
        public void ShowDialog(string text, string negativeButton, Action negativeAction, string positiveButton, Action positiveAction,
            string cancel, Action actionCancel)
        {
            var mId = Activity.Resources.GetIdentifier(text, "string", Activity.PackageName);
            if (mId > 0)
                text = Resources.GetString(mId);

            mId = Activity.Resources.GetIdentifier(negativeButton, "string", Activity.PackageName);
            if (mId > 0)
                negativeButton = Resources.GetString(mId);

            mId = Activity.Resources.GetIdentifier(positiveButton, "string", Activity.PackageName);
            if (mId > 0)
                positiveButton = Resources.GetString(mId);

            mId = Activity.Resources.GetIdentifier(cancel, "string", Activity.PackageName);
            if (mId > 0)
                cancel = Resources.GetString(mId);

            DialogUtil.ShowDialog(null, text, negativeButton, negativeAction, positiveButton, positiveAction,
                cancel, actionCancel);
        }

        /// <summary>
        /// Lets code outside this class trigger the same presenter call as the back button.
        /// </summary>
        internal void BackClicked()
        {
            presenter.BackClicked();
        }

        /// <summary>
        /// The title joins the albaran number and the record date in the current culture's short
        /// date format. The record is loaded into the child view chosen by the stored mode and
        /// type, which must already exist. The save button then switches to the print label and the
        /// block overlay is shown.
        /// </summary>
        public void ShowTrasiego(TrasiegoInfo selectedTrasiego)
        {
            textTitle.Text = "Id ticket " + selectedTrasiego.Albaran.NUMALBARAN + " | Fecha de creación de trasiego " + selectedTrasiego.Date.ToShortDateString();

            switch (selectedMode)
            {
                case TrasiegosMode.DESCARGA:
                    switch (selectedTipo)
                    {
                        case TrasiegosTipo.PROVEEDOR:
                            proveedorView.SetTrasiego(selectedTrasiego);
                            break;
                        case TrasiegosTipo.MERCANCIA:
                            mercanciaView.SetTrasiego(selectedTrasiego);
                            break;
                    }
                    break;
                case TrasiegosMode.CAMBIAR:
                    switch (selectedTipo)
                    {
                        case TrasiegosTipo.PROVEEDOR:
                            proveedorView.SetTrasiego(selectedTrasiego);
                            break;
                        case TrasiegosTipo.MERCANCIA:
                            mercanciaView.SetTrasiego(selectedTrasiego);
                            break;
                    }
                    break;
                case TrasiegosMode.RECOLOCAR:
                    proveedorView.SetTrasiego(selectedTrasiego);
                    break;
                case TrasiegosMode.COMPLETAR:
                    mercanciaView.SetTrasiego(selectedTrasiego);
                    break;
            }

            buttonSavePrint.SetText(Resource.String.trasiegos_print);
            block.Visibility = ViewStates.Visible;
        }
    }
}
