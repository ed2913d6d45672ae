/*
 * Shows the provider list screen and serves as the view for ProvidersPresenter. The presenter
 * pushes filtered providers through SetProviders and the current sort through SetOrder, and header
 * taps, the new button, pull-to-refresh and row icon taps go back to it. Province and municipality
 * dictionaries from SetMasterData are handed to every adapter built here. For PDFs it asks for
 * storage permissions to get a target path under the app's external files folder, and it can
 * check, delete or open that file in another app through a FileProvider URI.
 */
using Ralsaren.Domain;
using Ralsaren.Domain.Model;
using Ralsaren.Domain.Model.StoreModel;
using Ralsaren.Presentation.Navigation;
using Ralsaren.Presentation.UI.Features.Main;
using Ralsaren.Presentation.UI.Features.Providers;
using Droid.UI;
using Droid.Utils;
using Java.IO;
using Newtonsoft.Json;
using Presentation.UI.Base;
using static Ralsaren.Presentation.UI.Features.Trasiegos.TrasiegosPresenter;

namespace Ralsaren.Droid.UI.Features.Providers
{
    public class ProvidersFragment : BaseFragment<ProvidersPresenter>, ProvidersUI
    {
        /// <summary>
        /// Passed on to the presenter only in AssingPresenterView, so it must be set before that
        /// runs; initSearchText follows the same rule.
        /// </summary>
        MainPresenter mainPresenter;
        private string? initSearchText;

        private TextView textAlmacen, textPajera, textMunicipio, textProvincia, textPaquetes, textTN;
        private View buttonNewProvider;

        private RecyclerView recyclerView;
        private RecyclerView.LayoutManager layoutManager;
        private ProvidersAdapter adapter;
        /// <summary>
        /// Null until SetMasterData runs; SetProviders hands whatever is here to the adapter, which
        /// reads both dictionaries on every bind.
        /// </summary>
        private Dictionary<string, Provincia>? provincias;
        private Dictionary<string, Municipio>? municipios;
        private SwipeRefreshLayout refreshStores;

        public static ProvidersFragment NewInstance()
        {
            return new ProvidersFragment();
        }

        public void SetMainPresenter(MainPresenter presenter)
        {
            mainPresenter = presenter;
        }

        public void SetMasterData(Dictionary<string, Provincia> provincias, Dictionary<string, Municipio> municipios)
        {
            this.municipios = municipios;
            this.provincias = provincias;
        }

        /// <summary>
        /// Copies mainPresenter and initSearchText into the presenter; this method does not forward
        /// values that are set after it runs.
        /// </summary>
        protected override void AssingPresenterView()
        {
            presenter.View = this;
            presenter.SetMainPresenter(mainPresenter);
            presenter.SetInitSearchText(initSearchText);
        }

        protected override int GetFragmentLayout() => Resource.Layout.fragment_providers;

        protected override void AssingViews(View view)
        {
            textAlmacen = view.FindViewById<TextView>(Resource.Id.textColumnStoreHeader);
            // All six headers share one handler, which tells them apart by sender.
            textAlmacen.Click += TextColumn_Click;
            textPajera = view.FindViewById<TextView>(Resource.Id.textColumnVineyardHeader);
            textPajera.Click += TextColumn_Click;
            textMunicipio = view.FindViewById<TextView>(Resource.Id.textColumnProductHeader);
            textMunicipio.Click += TextColumn_Click;
            textProvincia = view.FindViewById<TextView>(Resource.Id.textColumnQuantityHeader);
            textProvincia.Click += TextColumn_Click;
            textPaquetes = view.FindViewById<TextView>(Resource.Id.textColumnPrecioCompraHeader);
            textPaquetes.Click += TextColumn_Click;
            textTN = view.FindViewById<TextView>(Resource.Id.textColumnPrecioVentaHeader);
            textTN.Click += TextColumn_Click;

            buttonNewProvider = view.FindViewById(Resource.Id.buttonNewService);
            buttonNewProvider.Click += (o, e) => presenter.NewClicked();

            this.recyclerView = view.FindViewById<RecyclerView>(Resource.Id.recyclerView);
            this.layoutManager = new LinearLayoutManager(this.Activity);
            this.recyclerView.SetLayoutManager(this.layoutManager);

            this.refreshStores = view.FindViewById<SwipeRefreshLayout>(Resource.Id.refreshStores);
            // Refreshing is cleared as soon as LocalRefresh returns, so the spinner does not track
            // any later work.
            this.refreshStores.Refresh += (o, e) =>
            {
                presenter.LocalRefresh();
                this.refreshStores.Refreshing = false;
            };
        }

        /// <summary>
        /// Builds a new adapter on each call instead of updating the old one, and wires its three
        /// events to the presenter. SetMasterData must already have run, because the dictionaries
        /// are captured here.
        /// </summary>
        public void SetProviders(IEnumerable<Provider> filtered)
        {
            this.adapter = new ProvidersAdapter(this.Context, filtered, this.provincias, this.municipios);
            this.adapter.ShowClick += (o, provider) => this.presenter.ShowProvider(provider);
            this.adapter.MapClick += (o, provider) => this.presenter.OpenMapStore(provider);
            this.adapter.PdfClick += (o, provider) => this.presenter.OpenPdfStore(provider);
            // Post runs the swap on the view's UI thread, so this method can be called from code
            // that is not on that thread.
            this.recyclerView.Post(() =>
            {
                this.recyclerView.SetAdapter(this.adapter);
                this.adapter.NotifyDataSetChanged();
            });
        }

        private void TextColumn_Click(object? sender, EventArgs e)
        {
            // Almacen is the default and covers textAlmacen as well as any other sender; the
            // presenter decides the direction.
            ProvidersPresenter.OrderOption ordering = ProvidersPresenter.OrderOption.Almacen;
            if (sender.Equals(this.textPajera)) ordering = ProvidersPresenter.OrderOption.Pajera;
            else if (sender.Equals(this.textMunicipio)) ordering = ProvidersPresenter.OrderOption.Municipio;
            else if (sender.Equals(this.textProvincia)) ordering = ProvidersPresenter.OrderOption.Provincia;
            else if (sender.Equals(this.textPaquetes)) ordering = ProvidersPresenter.OrderOption.Paquetes;
            else if (sender.Equals(this.textTN)) ordering = ProvidersPresenter.OrderOption.TN;


            this.presenter.OrderClicked(ordering);
        }

        /// <summary>
        /// Resets all six headers to gray with the empty sort icon, then marks the selected column
        /// black with an ascending or descending icon in the bottom drawable slot.
        /// </summary>
        public void SetOrder(ProvidersPresenter.OrderOption selectedOrderOption, ProvidersPresenter.OrderType selectedOrderType)
        {

            this.textAlmacen.SetTextColor(AndroidX.Core.Content.ContextCompat.GetColorStateList(this.Context, Resource.Color.app_gray));
            this.textAlmacen.SetCompoundDrawablesRelativeWithIntrinsicBounds(0, 0, 0, Resource.Drawable.ic_sort_empty_gray);
            this.textPajera.SetTextColor(AndroidX.Core.Content.ContextCompat.GetColorStateList(this.Context, Resource.Color.app_gray));
            this.textPajera.SetCompoundDrawablesRelativeWithIntrinsicBounds(0, 0, 0, Resource.Drawable.ic_sort_empty_gray);
            this.textMunicipio.SetTextColor(AndroidX.Core.Content.ContextCompat.GetColorStateList(this.Context, Resource.Color.app_gray));
            this.textMunicipio.SetCompoundDrawablesRelativeWithIntrinsicBounds(0, 0, 0, Resource.Drawable.ic_sort_empty_gray);
            this.textProvincia.SetTextColor(AndroidX.Core.Content.ContextCompat.GetColorStateList(this.Context, Resource.Color.app_gray));
            this.textProvincia.SetCompoundDrawablesRelativeWithIntrinsicBounds(0, 0, 0, Resource.Drawable.ic_sort_empty_gray);
            this.textPaquetes.SetTextColor(AndroidX.Core.Content.ContextCompat.GetColorStateList(this.Context, Resource.Color.app_gray));
            this.textPaquetes.SetCompoundDrawablesRelativeWithIntrinsicBounds(0, 0, 0, Resource.Drawable.ic_sort_empty_gray);
            this.textTN.SetTextColor(AndroidX.Core.Content.ContextCompat.GetColorStateList(this.Context, Resource.Color.app_gray));
            this.textTN.SetCompoundDrawablesRelativeWithIntrinsicBounds(0, 0, 0, Resource.Drawable.ic_sort_empty_gray);


            TextView? column = null;

            // An option with no case here leaves column null, so every header stays gray.
            switch (selectedOrderOption)
            {
                case ProvidersPresenter.OrderOption.Almacen: column = this.textAlmacen; break;
                case ProvidersPresenter.OrderOption.Pajera: column = this.textPajera; break;
                case ProvidersPresenter.OrderOption.Municipio: column = this.textMunicipio; break;
                case ProvidersPresenter.OrderOption.Provincia: column = this.textProvincia; break;
                case ProvidersPresenter.OrderOption.Paquetes: column = this.textPaquetes; break;
                case ProvidersPresenter.OrderOption.TN: column = this.textTN; break;
            }

            if (column != null)
            {
                column.SetTextColor(AndroidX.Core.Content.ContextCompat.GetColorStateList(this.Context, Resource.Color.black));
            }

            // Any OrderType other than Ascending gets the descending icon.
            if (selectedOrderType == ProvidersPresenter.OrderType.Ascending)
            {
                if (column != null)
                    column.SetCompoundDrawablesRelativeWithIntrinsicBounds(0, 0, 0, Resource.Drawable.ic_sort_ascending);
            }
            else
            {
                if (column != null)
                    column.SetCompoundDrawablesRelativeWithIntrinsicBounds(0, 0, 0, Resource.Drawable.ic_sort_descending);
            }
        }



        internal void SetInitSearchText(string searchText)
        {
            this.initSearchText = searchText;
        }

        /// <summary>
        /// Returns null when permission is refused. Otherwise it returns a path whose file may not
        /// exist yet, because only the folder is created.
        /// </summary>
        public async Task<string?> GetPDFPathForProvider(Provider provider)
        {
            string? path = await ShowRequestFilePermissionsDialog(provider);

            return path;
        }
        #region Permission
        /// <summary>
        /// Requested below API 33.
        /// </summary>
        private readonly string[] _requestFilePermissions = new[]
        {
            Manifest.Permission.WriteExternalStorage,
            Manifest.Permission.ReadExternalStorage,
        };
        /// <summary>
        /// Requested on API 33 and above.
        /// </summary>
        private readonly String[] _requestFilePermissions33 = new[]
        {
            Manifest.Permission.ReadMediaImages,
        };

        /// <summary>
        /// Asks for the permission set that fits the running API level, and on success builds the
        /// path "&lt;app external files&gt;/Ralsaren-DPT/Proveedor_&lt;PROV_CODPAJERA&gt;.pdf".
        /// </summary>
        private async Task<string?> ShowRequestFilePermissionsDialog(Provider provider)
        {
            PermissionHelperDialogFragment? fragment;
            if ((int)Android.OS.Build.VERSION.SdkInt >= 33)
                fragment = PermissionHelperDialogFragment.NewInstance(_requestFilePermissions33);
            else
                fragment = PermissionHelperDialogFragment.NewInstance(_requestFilePermissions);


            // Awaits the user's answer; the string is the fragment tag for the dialog.
            var permission = await fragment.ShowRequestPermissionsAsync(Activity, FragmentManager, "PERMISSION_DIALOG");

            if (!permission)
            {
                var builder = new AlertDialog.Builder(Activity);
                var dialog = builder.Create();
                // Tells the user that permission was refused and returns null, so no path is
                // offered.
                ShowDialog("action_no_permissions", "msg_ok");
                return null;
            }
            else
            {
                Java.IO.File file = new Java.IO.File(Android.App.Application.Context.GetExternalFilesDir(""), "Ralsaren-DPT");

                // Mkdirs also creates missing parent folders; its result is ignored, so an
                // existing folder is fine.
                file.Mkdirs();
                // The name depends only on PROV_CODPAJERA, so a second PDF for one provider gets
                // the same path as the first.
                Java.IO.File pdfFile = new Java.IO.File(file, "Proveedor_" + provider.PROV_CODPAJERA + ".pdf");
                return pdfFile.AbsolutePath;
            }
        }



        #endregion

        /// <summary>
        /// File here is Java.IO.File, from the using above; Exists checks the path when it is
        /// called.
        /// </summary>
        public bool FileExist(string path)
        {
            File file = new File(path);
            if (file.Exists())
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// The result of Delete is ignored, so the caller is not told whether anything was removed.
        /// </summary>
        public void FileDelete(string path)
        {
            File file = new File(path);
            file.Delete();
        }

        /// <summary>
        /// Does nothing when the file is missing. Otherwise it wraps the file in a content URI from
        /// the FileProvider with authority DomainConstants.MyFileProvider, so other apps can read
        /// it without direct file access, and lets the user pick a viewer.
        /// </summary>
        public void SharePDF(string path)
        {
            File file = new File(path);
            if (file.Exists())
            {
                var authority = DomainConstants.MyFileProvider;
                Android.Net.Uri? outputFileUri = AndroidX.Core.Content.FileProvider.GetUriForFile(this.Activity, authority, file);

                Intent intent = new Intent(Intent.ActionView);

                intent.SetDataAndType(outputFileUri, "application/pdf");
                // SetFlags replaces all earlier flags with NoHistory, so the read grant has to be
                // added after it.
                intent.SetFlags(ActivityFlags.NoHistory);
                intent.AddFlags(ActivityFlags.GrantReadUriPermission);

                Intent chooserIntent = Intent.CreateChooser(intent, "");
                try
                {
                    // Each package resolved for the chooser intent is granted read and write
                    // access to the URI before the chooser starts.
                    IList<Android.Content.PM.ResolveInfo> resInfoList = Activity.PackageManager.QueryIntentActivities(chooserIntent, Android.Content.PM.PackageInfoFlags.MatchDefaultOnly);

                    foreach (Android.Content.PM.ResolveInfo resolveInfo in resInfoList)
                    {
                        string packageName = resolveInfo.ActivityInfo.PackageName;
                        Activity.GrantUriPermission(packageName, outputFileUri, ActivityFlags.GrantReadUriPermission | ActivityFlags.GrantWriteUriPermission);
                    }

                    // If no activity can take the intent, ActivityNotFoundException is swallowed
                    // and nothing is shown.
                    StartActivity(chooserIntent);
                }
                catch (ActivityNotFoundException)
                {

                }
            }
        }
    }
}
