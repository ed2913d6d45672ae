/*
 * Hosts the main screen as the view half of a presenter pair. User actions go to MainPresenter,
 * and the presenter calls back through the MainUI methods to switch modes, fill the drawer map and
 * show loading overlays. The spinner picks a mode (stores, trasiegos or providers); each mode
 * replaces the child fragment stack with one list fragment. A map in a locked drawer shows store
 * or provider markers whose info windows read the list last passed in, chosen by actualMode. A
 * hidden sequence of corner taps on the drawer menu either imports a JSON file through the
 * document picker or opens an export/delete popup; exported JSON is written back in
 * OnActivityResult.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using Ralsaren.Domain.Messages;
using Ralsaren.Domain.Model;
using Ralsaren.Droid.UI.Features.Providers;
using Ralsaren.Droid.UI.Features.Stores;
using Ralsaren.Droid.Utils;
using Ralsaren.Droid.UI.Controls;
using Ralsaren.Presentation.UI.Features.Main;
using AndroidX.Core.Content;
using AndroidX.Core.View;
using AndroidX.Core.Widget;
using AndroidX.DrawerLayout.Widget;
using AndroidX.Fragment.App;
using AndroidX.RecyclerView.Widget;
using Android;
using Android.App;
using Android.Content;
using Android.Content.Res;
using Android.Gms.Maps;
using Android.Gms.Maps.Model;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.Locations;
using Android.OS;
using Android.Runtime;
using Android.Text;
using Android.Views;
using Android.Views.InputMethods;
using Android.Widget;
using CoordinateSharp;
using Droid.UI;
using Droid.Utils;
using Messenger;
using Presentation.UI.Base;
using Splat;
using Debug = System.Diagnostics.Debug;
using Fragment = AndroidX.Fragment.App.Fragment;
using FragmentTransaction = AndroidX.Fragment.App.FragmentTransaction;
using TextWatcher = Ralsaren.Droid.Utils.TextWatcher;
using StoreModel = Ralsaren.Domain.Model.StoreModel;

namespace Ralsaren.Droid.UI.Features.Main
{
    /// <summary>
    /// Acts as the presenter's view, as the map-ready callback for the embedded map, and as its
    /// info-window adapter, so marker popups are built from this fragment's state.
    /// </summary>
    public class MainFragment : BaseFragment<MainPresenter>, MainUI, IOnMapReadyCallback, GoogleMap.IInfoWindowAdapter
    {
        private EditText editSearch;
        private View layoutSearch;
        private DateEditText editStartDate;
        private DateEditText editEndDate;
        private EditText editTrasiegosSearch;
        private View buttonErase;
        private Spinner spinnerStores;
        /// <summary>
        /// Modes offered by the spinner, in spinner order; the ItemSelected handler turns a spinner
        /// position into a mode by indexing this list, so it must always match the adapter's list.
        /// </summary>
        private List<MainPresenter.MainMode> modes;
        /// <summary>
        /// Chooses which list, stores or providers, GetInfoContents searches when a marker is
        /// tapped.
        /// </summary>
        private MainPresenter.MainMode actualMode = MainPresenter.MainMode.Stores;
        private DropDownStoresAdaper adapterStores;
        private View buttonRefresh;
        private TextView textLastUpdate;
        private View buttonSincro;
        private TextView textSincro;
        private TextView textUser;
        private View buttonDoc;
        private View buttonLogout;
        
        private DrawerLayout drawerLayout;
        private RelativeLayout contentMap;
        private LinearLayout layoutMap;
        private GoogleMap map;
        private SupportMapFragment mapFragment;
        /// <summary>
        /// Marker for each item code on the current map; GetInfoContents scans it in reverse to
        /// find the code of a tapped marker.
        /// </summary>
        private Dictionary<string, Marker> markers;
        private View closeMap;
        /// <summary>
        /// Pin icons for the three prevention levels, created once on the first OpenMap or
        /// OpenMapProvider call.
        /// </summary>
        private BitmapDescriptor descriptorAlta;
        private BitmapDescriptor descriptorMedia;
        private BitmapDescriptor descriptorBaja;

        private View buttonAll;
        private TextView textAll;
        private TextView textAll2;
        private View buttonActive;
        private TextView textActive;
        private TextView textActive2;
        private View buttonPending;
        private TextView textPending;
        private TextView textPending2;
        private View buttonFinish;
        private TextView textFinish;
        private TextView textFinish2;
        /// <summary>
        /// Loading overlay currently attached to the container; only one is tracked, so a second
        /// Show before the matching Hide replaces this reference and the subscription token.
        /// </summary>
        private View progressUpdate;
        private TextView progressMessage;
        /// <summary>
        /// Rolling buffer of progress lines shown in the loading overlay.
        /// </summary>
        private List<string> messages;
        private IMessenger messenger;
        /// <summary>
        /// Subscription for progress messages, held so the matching Hide method can unsubscribe it.
        /// </summary>
        private MessengerSubscriptionToken updateToken;

        private Dialog popupDialog;
        private TextView buttonPopupCancel;
        private TextView buttonPopupDelete;
        private TextView buttonPopupExportAndDelete;

        /// <summary>
        /// JSON handed to ShareFile, held until the user picks the target document and
        /// OnActivityResult writes it out.
        /// </summary>
        private string sincroJson;
        /// <summary>
        /// Request code that ties the create-document result back to the export write in
        /// OnActivityResult.
        /// </summary>
        private const int WRITE_REQUEST_CODE = 200;

        /// <summary>
        /// Hidden child fragments beneath actualFragment, oldest first; AddStack pushes and
        /// PopStack pops.
        /// </summary>
        private List<Fragment> fragments;
        private Fragment actualFragment;

        /// <summary>
        /// Stores last passed to OpenMap, read by GetInfoContents to fill a marker's info window.
        /// </summary>
        private IEnumerable<Pajera> stores;
        /// <summary>
        /// Providers last passed to OpenMapProvider, read by GetInfoContents in providers mode.
        /// </summary>
        private IEnumerable<Provider> providers;
        private Dictionary<string, StoreModel.Provincia> provincias;
        private Dictionary<string, StoreModel.Municipio> municipios;
        /// <summary>
        /// Progress through the hidden corner-tap sequence, from 0 (nothing matched) to 3 (three
        /// corners matched).
        /// </summary>
        private int secuencia = 0;
        /// <summary>
        /// Set on the first SetRol call so the mode list and adapter are built once for the role.
        /// </summary>
        private bool inicialized;

        internal static MainFragment NewInstance() => new MainFragment();
        protected override void AssingPresenterView() => presenter.View = this;
        /// <summary>
        /// Finds every view, wires its events to presenter calls and starts the asynchronous map
        /// load; OnMapReady later fills the map field.
        /// </summary>
        protected override void AssingViews(View view)
        {
            messenger = Locator.Current.GetService<IMessenger>();
            editSearch = view.FindViewById<EditText>(Resource.Id.editSearch);
            editSearch.FocusChange += (o, e) =>
            {
                if (e.HasFocus) presenter.EditSearchFocused();
            };
            editTrasiegosSearch = view.FindViewById<EditText>(Resource.Id.editTrasiegosSearch);
            layoutSearch = view.FindViewById<View>(Resource.Id.layoutSearch);
            editStartDate = view.FindViewById<DateEditText>(Resource.Id.editStartDate);
            // The date picker needs a fragment manager to show its dialog.
            editStartDate.SetFragmentManager(FragmentManager);
            editStartDate.DateChanged += (o, e) => presenter.SearchTrasiegosChange();
            editEndDate = view.FindViewById<DateEditText>(Resource.Id.editEndDate);
            editEndDate.SetFragmentManager(FragmentManager);
            // The end date cannot be later than the moment the view was built.
            editEndDate.MaxDate = DateTime.Now;
            editEndDate.DateChanged += (o, e) => presenter.SearchTrasiegosChange();
            buttonErase = view.FindViewById<View>(Resource.Id.buttonErase);
            // Erase clears every trasiegos filter and hides the filter panel, then asks the
            // presenter to search again with the empty filters.
            buttonErase.Click += (o, e) =>
            {
                editTrasiegosSearch.Text = "";
                editStartDate.Date = null;
                editEndDate.Date = null;
                layoutSearch.Visibility = ViewStates.Gone;
                presenter.SearchTrasiegosChange();

                InputMethodManager imm = (InputMethodManager)Context.GetSystemService(Context.InputMethodService);
                imm.HideSoftInputFromWindow(editSearch.WindowToken, 0);
            };
            spinnerStores = view.FindViewById<Spinner>(Resource.Id.spinnerStores);
            modes = new List<MainPresenter.MainMode>
            {
                MainPresenter.MainMode.Stores,
                MainPresenter.MainMode.Trasiegos,
                MainPresenter.MainMode.Providers
            };
            adapterStores = new DropDownStoresAdaper(Context, Resource.Layout.item_stores, modes);
            spinnerStores.Adapter = adapterStores;
            // On a mode change the keyboard is hidden and editSearch is made non-focusable and
            // then focusable again, which drops its focus, before the presenter switches to the
            // mode at that spinner position.
            spinnerStores.ItemSelected += (o, e) =>
            {
                InputMethodManager imm = (InputMethodManager)Context.GetSystemService(Context.InputMethodService);
                imm.HideSoftInputFromWindow(editSearch.WindowToken, 0);
                editSearch.FocusableInTouchMode = false;
                editSearch.Focusable = false;
                editSearch.FocusableInTouchMode = true;
                editSearch.Focusable = true;

                // false is passed here for a user pick, whereas SetRol passes true for the initial
                // mode.
                presenter.SetMode(modes[e.Position], false);
            };
            buttonRefresh = view.FindViewById<View>(Resource.Id.buttonRefresh);
            buttonRefresh.Click += (o, e) => presenter.RefreshClicked();
            textLastUpdate = view.FindViewById<TextView>(Resource.Id.textLastUpdate);
            textLastUpdate.Click += (o, e) => presenter.RefreshClicked();
            buttonSincro = view.FindViewById<View>(Resource.Id.buttonSincro);
            buttonSincro.Click += (o, e) => presenter.SincroClicked();
            textSincro = view.FindViewById<TextView>(Resource.Id.textSincro);
            textSincro.Click += (o, e) => presenter.SincroClicked();
            textUser = view.FindViewById<TextView>(Resource.Id.textUser);
            buttonDoc = view.FindViewById<View>(Resource.Id.buttonDoc);
            buttonDoc.Click += (o, e) => presenter.ListDocClicked();
            buttonLogout = view.FindViewById<View>(Resource.Id.buttonLogout);
            buttonLogout.Click += (o, e) => presenter.LogoutClicked();
            
            // Main search text goes to the presenter as typed; the trasiegos field only triggers a
            // new search, and the presenter reads its filters back through GetSearchText,
            // GetStartDate and GetEndDate.
            TextWatcher watcher = new TextWatcher();
            watcher.TextChanging += (o, text) => presenter.SearchChange(text);
            editSearch.AddTextChangedListener(watcher);
            TextWatcher watcherTrasiegos = new TextWatcher();
            watcherTrasiegos.TextChanging += (o, text) => presenter.SearchTrasiegosChange();
            editTrasiegosSearch.AddTextChangedListener(watcherTrasiegos);

            drawerLayout = view.FindViewById<DrawerLayout>(Resource.Id.drawer);
            // The map drawer cannot be swiped open; it is opened only from OpenMap or
            // OpenMapProvider and closed through CloseMap.
            drawerLayout.SetDrawerLockMode(DrawerLayout.LockModeLockedClosed);
            contentMap = view.FindViewById<RelativeLayout>(Resource.Id.contentMap);
            layoutMap = view.FindViewById<LinearLayout>(Resource.Id.layoutMap);
            // The map is a child fragment declared in the layout, so it is looked up in the child
            // fragment manager.
            mapFragment = (SupportMapFragment)ChildFragmentManager.FindFragmentById(Resource.Id.map);
            mapFragment.GetMapAsync(this);
            closeMap = view.FindViewById<View>(Resource.Id.closeMap);
            closeMap.Click += (o, e) => presenter.CloseMapClicked();

            // The resource strings use line breaks, which HTML would collapse, so each is turned
            // into a br tag; dashes stand in until SetProfile, SetLastUpdate and SetPendingSincro
            // supply values.
            textUser.TextFormatted = Html.FromHtml(string.Format(GetString(Resource.String.user_text), "-", "-").Replace("\n", "<br/>"));
            textLastUpdate.TextFormatted = Html.FromHtml(string.Format(GetString(Resource.String.last_update), "-").Replace("\n", "<br/>"));
            textSincro.TextFormatted = Html.FromHtml(string.Format(GetString(Resource.String.synchronize), "-").Replace("\n", "<br/>"));

            buttonAll = view.FindViewById<View>(Resource.Id.buttonAll);
            // All four status buttons share one handler, which tells them apart by sender.
            buttonAll.Click += ButtonStatus_Click;
            textAll = view.FindViewById<TextView>(Resource.Id.textAll);
            textAll2 = view.FindViewById<TextView>(Resource.Id.textAll2);

            buttonActive = view.FindViewById<View>(Resource.Id.buttonActive);
            buttonActive.Click += ButtonStatus_Click;
            textActive = view.FindViewById<TextView>(Resource.Id.textActive);
            textActive2 = view.FindViewById<TextView>(Resource.Id.textActive2);

            buttonPending = view.FindViewById<View>(Resource.Id.buttonPending);
            buttonPending.Click += ButtonStatus_Click;
            textPending = view.FindViewById<TextView>(Resource.Id.textPending);
            textPending2 = view.FindViewById<TextView>(Resource.Id.textPending2);

            buttonFinish = view.FindViewById<View>(Resource.Id.buttonFinish);
            buttonFinish.Click += ButtonStatus_Click;
            textFinish = view.FindViewById<TextView>(Resource.Id.textFinish);
            textFinish2 = view.FindViewById<TextView>(Resource.Id.textFinish2);

            // The drawer menu feeds every touch into ProcessTouch to track the hidden corner
            // sequence.
            view.FindViewById(Resource.Id.drawerMenu).SetOnTouchListener(new ConfigTouchListener(this));
        }

        /// <summary>
        /// Handles two results: the export target chosen after ShareFile, and the JSON file picked
        /// by TakeFile.
        /// </summary>
        public override void OnActivityResult(int requestCode, int resultCode, Intent data)
        {
            base.OnActivityResult(requestCode, resultCode, data);
            // The export write runs only when the user confirmed a document; a cancelled picker
            // leaves sincroJson unwritten.
            if (resultCode == (int)Result.Ok && requestCode == WRITE_REQUEST_CODE)
            {
                // Writes the held JSON into the document the user just created and shows the
                // success dialog.
                Stream stream = Activity.ContentResolver.OpenOutputStream(data.Data);
                StreamWriter streamWriter = new StreamWriter(stream);
                streamWriter.Write(sincroJson);
                streamWriter.Flush();
                stream.Close();

                ShowSuccesMessage();
            }
            else if (requestCode == 500) //Recupera informacion
            {
                Android.Net.Uri uri = data?.Data;
                if (uri != null)
                {
                    string fileResult = "";
                    Stream fileStream = this.Activity.ContentResolver.OpenInputStream(uri);

                    // The whole file is read as text; an empty file is ignored, any other content
                    // goes to the presenter as pending data.
                    using (StreamReader streamReader = new StreamReader(fileStream))
                        fileResult = streamReader.ReadToEnd();

                    if (!String.IsNullOrEmpty(fileResult))
                    {
                        presenter.SavePendings(fileResult);
                    }
                }
            }
        }

        /// <summary>
        /// Maps the tapped button to its status (buttonAll falls through to All), tells the
        /// presenter, then restyles the buttons at once.
        /// </summary>
        private void ButtonStatus_Click(object sender, EventArgs e)
        {
            Pajera.StatusType statusType = Pajera.StatusType.All;
            if (sender.Equals(buttonActive))
                statusType = Pajera.StatusType.Active;
            else if (sender.Equals(buttonPending))
                statusType = Pajera.StatusType.Pending;
            else if (sender.Equals(buttonFinish))
                statusType = Pajera.StatusType.Finish;

            presenter.StatusSelected(statusType);
            UpdateStatusButton(statusType);
        }

        /// <summary>
        /// Lets the presenter restyle the buttons without sending a new status selection back.
        /// </summary>
        public void SetStatus(Pajera.StatusType selectedStatus) => UpdateStatusButton(selectedStatus);
        /// <summary>
        /// Resets all four buttons to enabled with black and primary texts, then disables the
        /// selected one so it cannot be picked again and paints both its texts white. A status
        /// outside the four cases leaves every button enabled and no text white.
        /// </summary>
        private void UpdateStatusButton(Pajera.StatusType status)
        {
            buttonAll.Enabled = true;
            textAll.SetTextColor(ContextCompat.GetColorStateList(Context, Resource.Color.colorBlack));
            textAll2.SetTextColor(ContextCompat.GetColorStateList(Context, Resource.Color.colorPrimary));

            buttonActive.Enabled = true;
            textActive.SetTextColor(ContextCompat.GetColorStateList(Context, Resource.Color.colorBlack));
            textActive2.SetTextColor(ContextCompat.GetColorStateList(Context, Resource.Color.colorPrimary));

            buttonPending.Enabled = true;
            textPending.SetTextColor(ContextCompat.GetColorStateList(Context, Resource.Color.colorBlack));
            textPending2.SetTextColor(ContextCompat.GetColorStateList(Context, Resource.Color.colorPrimary));

            buttonFinish.Enabled = true;
            textFinish.SetTextColor(ContextCompat.GetColorStateList(Context, Resource.Color.colorBlack));
            textFinish2.SetTextColor(ContextCompat.GetColorStateList(Context, Resource.Color.colorPrimary));

            TextView text1 = null;
            TextView text2 = null;
            switch (status)
            {
                case Pajera.StatusType.All:
                    buttonAll.Enabled = false;
                    text1 = textAll;
                    text2 = textAll2;
                    break;
                case Pajera.StatusType.Active:
                    buttonActive.Enabled = false;
                    text1 = textActive;
                    text2 = textActive2;
                    break;
                case Pajera.StatusType.Pending:
                    buttonPending.Enabled = false;
                    text1 = textPending;
                    text2 = textPending2;
                    break;
                case Pajera.StatusType.Finish:
                    buttonFinish.Enabled = false;
                    text1 = textFinish;
                    text2 = textFinish2;
                    break;
            }

            if (text1 != null) text1.SetTextColor(Color.White);
            if (text2 != null) text2.SetTextColor(Color.White);
        }

        /// <summary>
        /// Called once the asynchronous map load finishes; before that, map is null and the OpenMap
        /// methods only open the drawer without drawing markers.
        /// </summary>
        public void OnMapReady(GoogleMap googleMap)
        {
            map = googleMap;
            map.UiSettings.CompassEnabled = true;
            map.UiSettings.ZoomControlsEnabled = true;
            map.MapType = GoogleMap.MapTypeSatellite;
            // Info windows are built by GetInfoContents, and tapping one starts navigation through
            // Map_InfoWindowClick.
            map.SetInfoWindowAdapter(this);
            map.InfoWindowClick += Map_InfoWindowClick;
        }

        protected override int GetFragmentLayout() => Resource.Layout.fragment_main;

        /// <summary>
        /// Drops the back stack and removes the shown child fragment, so the next AddStack starts a
        /// fresh stack with one fragment.
        /// </summary>
        private void InitStack()
        {
            fragments = new List<Fragment>();
            if (actualFragment != null)
            {
                FragmentTransaction transaction = ChildFragmentManager.BeginTransaction();
                transaction.Remove(actualFragment);
                transaction.Commit();
            }

            actualFragment = null;
        }

        /// <summary>
        /// Hides the current fragment and keeps it in the back stack, then adds f to the fragments
        /// container as the new current one.
        /// </summary>
        private void AddStack(Fragment f)
        {
            FragmentTransaction transaction = ChildFragmentManager.BeginTransaction();
            if (actualFragment != null)
            {
                fragments.Add(actualFragment);
                transaction.Hide(actualFragment);
            }

            transaction.Add(Resource.Id.fragments, f);
            transaction.Commit();
            actualFragment = f;
        }

        /// <summary>
        /// Removes the current fragment and shows the last hidden one again; the back stack must
        /// not be empty, since Last throws on an empty list.
        /// </summary>
        private void PopStack()
        {
            Fragment last = fragments.Last();

            FragmentTransaction transaction = ChildFragmentManager.BeginTransaction();
            transaction.Remove(actualFragment);
            transaction.Show(last);
            transaction.Commit();

            fragments.Remove(last);
            actualFragment = last;
        }

        /// <summary>
        /// Each mode replaces the whole child stack with a new list fragment bound to this
        /// presenter; the stores list starts with the given search text.
        /// </summary>
        public void ShowStores(string searchText)
        {
            StoresFragment storesFragment = StoresFragment.NewInstance();
            storesFragment.SetMainPresenter(presenter);
            storesFragment.SetInitSearchText(searchText);

            InitStack();
            AddStack(storesFragment);
        }

        public void ShowTrasiegos()
        {
            TrasiegosListFragment trasiegosFragment = TrasiegosListFragment.NewInstance();
            trasiegosFragment.SetMainPresenter(presenter);
            trasiegosFragment.SetInitSearchText("");

            InitStack();
            AddStack(trasiegosFragment);
        }
        
        public void ShowProviders()
        {
            ProvidersFragment providersFragment = ProvidersFragment.NewInstance();
            providersFragment.SetMainPresenter(presenter);
            providersFragment.SetInitSearchText("");

            InitStack();
            AddStack(providersFragment);
        }

        public void SetProfile(Profile data)
        {
            // Fills the user line with the name and alias, with line breaks turned into br tags as
            // in the placeholders.
            textUser.TextFormatted = Html.FromHtml(string.Format(GetString(Resource.String.user_text), data.USUARIONOM, data.USUARIOALIAS).Replace("\n", "<br/>"));
        }

        public void SetStoresCount(int count) => adapterStores.SetStoresCount(count);
        public void SetLastUpdate(DateTime? now)
        {
            // A null time shows a dash; otherwise the date is shown as day/month/year and 24-hour
            // time.
            textLastUpdate.TextFormatted = Html.FromHtml(string.Format(GetString(Resource.String.last_update), now?.ToString("dd/MM/yyyy HH:mm") ?? "-").Replace("\n", "<br/>"));
        }

        /// <summary>
        /// Shows the counts panel and the store pins in the drawer, centring on the selected store
        /// when it has a pin. The store list and mode are kept so GetInfoContents can fill the info
        /// window later.
        /// </summary>
        public void OpenMap(Pajera selected, IEnumerable<Pajera> stores, MainPresenter.MainMode mode)
        {
            if (descriptorAlta == null)
            {
                descriptorAlta = BitmapDescriptorFactory.FromResource(Resource.Drawable.pin_land);
                descriptorMedia = BitmapDescriptorFactory.FromResource(Resource.Drawable.pin_train);
                descriptorBaja = BitmapDescriptorFactory.FromResource(Resource.Drawable.pin_provider);
            }

            this.stores = stores;
            actualMode = mode;
            // all is the sum of the three explicit statuses, so stores with any other status are
            // left out. Example: 3 active, 1 pending and 2 finished give counts 6, 3, 1 and 2.
            int all = stores.Where(x => x.Status == Pajera.StatusType.Active).Count() + stores.Where(x => x.Status == Pajera.StatusType.Pending).Count() + stores.Where(x => x.Status == Pajera.StatusType.Finish).Count();
            int active = stores.Where(x => x.Status == Pajera.StatusType.Active).Count();
            int pending = stores.Where(x => x.Status == Pajera.StatusType.Pending).Count();
            int finish = stores.Where(x => x.Status == Pajera.StatusType.Finish).Count();
            textAll.Text = (all).ToString();
            textActive.Text = (active).ToString();
            textPending.Text = (pending).ToString();
            textFinish.Text = (finish).ToString();

            drawerLayout.OpenDrawer(contentMap);
            // The provider map hides the counts panel; the store map shows it again.
            layoutMap.Visibility = ViewStates.Visible;

            if (map != null)
            {
                // Old pins are cleared and the marker dictionary is rebuilt, so only this call's
                // stores remain tappable.
                map.Clear();
                // The my-location layer is turned on only when fine location permission has
                // already been granted; it is never requested here.
                if (ContextCompat.CheckSelfPermission(Activity.ApplicationContext, Manifest.Permission.AccessFineLocation) == Android.Content.PM.Permission.Granted)
                {
                    map.MyLocationEnabled = true;
                    map.UiSettings.MyLocationButtonEnabled = true;
                }

                markers = new Dictionary<string, Marker>();
                foreach (var item in stores)
                {
                    // Stores lacking either UTM coordinate get no pin and cannot be centred on.
                    if (item.PAJE_UTMX != null && item.PAJE_UTMY != null)
                    {
                        // Medium and high prevention get their own pins; every other value, low
                        // included, uses the third pin.
                        var descriptor = item.Prevencion switch
                        {
                            Pajera.PrevencionType.Media => descriptorMedia,
                            Pajera.PrevencionType.Alta => descriptorAlta,
                            _ => descriptorBaja
                        };
                        // Every coordinate is read as UTM zone 30 with latitude band T; the
                        // easting and northing come from the store, and the result is signed
                        // latitude and longitude in degrees.
                        var coords = UniversalTransverseMercator.ConvertUTMtoSignedDegree(new UniversalTransverseMercator("T", 30, item.PAJE_UTMX.Value, item.PAJE_UTMY.Value));
                        Coordinate mCoord = new(coords[0], coords[1], new EagerLoad(false));

                        // Anchor 0.5, 0.5 centres the icon on the point; the title is the store
                        // code, which also keys the dictionary, so two stores with one code leave
                        // only the later marker tappable.
                        var marker = map.AddMarker(new MarkerOptions().SetPosition(new LatLng(mCoord.Latitude.DecimalDegree, mCoord.Longitude.DecimalDegree)).SetIcon(descriptor).Anchor(0.5f, 0.5f).SetTitle(item.PAJE_CODPAJERA));
                        markers[item.PAJE_CODPAJERA] = marker;
                    }
                }

                // The camera only moves when the selected store got a pin, zooming to level 18 on
                // it.
                if (markers.ContainsKey(selected.PAJE_CODPAJERA))
                {
                    CameraPosition.Builder builderCamera = CameraPosition.InvokeBuilder();
                    builderCamera.Target(markers[selected.PAJE_CODPAJERA].Position);
                    builderCamera.Zoom(18f);
                    CameraPosition cameraPosition = builderCamera.Build();
                    CameraUpdate cp = CameraUpdateFactory.NewCameraPosition(cameraPosition);
                    map.AnimateCamera(cp);
                }
            }
        }

        /// <summary>
        /// Same flow as OpenMap for providers, but with no status counts, the counts panel made
        /// invisible and one pin for every provider.
        /// </summary>
        public void OpenMapProvider(Provider selected, IEnumerable<Provider> providers, MainPresenter.MainMode mode)
        {
            if (descriptorAlta == null)
            {
                descriptorAlta = BitmapDescriptorFactory.FromResource(Resource.Drawable.pin_land);
                descriptorMedia = BitmapDescriptorFactory.FromResource(Resource.Drawable.pin_train);
                descriptorBaja = BitmapDescriptorFactory.FromResource(Resource.Drawable.pin_provider);
            }

            this.providers = providers;
            actualMode = mode;

            drawerLayout.OpenDrawer(contentMap);
            layoutMap.Visibility = ViewStates.Invisible;

            if (map != null)
            {
                map.Clear();
                if (ContextCompat.CheckSelfPermission(Activity.ApplicationContext, Manifest.Permission.AccessFineLocation) == Android.Content.PM.Permission.Granted)
                {
                    map.MyLocationEnabled = true;
                    map.UiSettings.MyLocationButtonEnabled = true;
                }

                markers = new Dictionary<string, Marker>();
                foreach (var item in providers)
                {
                    if (item.PROV_UTMX != null && item.PROV_UTMY != null)
                    {
                        // Providers have no prevention level, so every pin uses the same icon.
                        var descriptor = descriptorAlta;
                        var coords = UniversalTransverseMercator.ConvertUTMtoSignedDegree(new UniversalTransverseMercator("T", 30, item.PROV_UTMX.Value, item.PROV_UTMY.Value));
                        Coordinate mCoord = new(coords[0], coords[1], new EagerLoad(false));

                        var marker = map.AddMarker(new MarkerOptions().SetPosition(new LatLng(mCoord.Latitude.DecimalDegree, mCoord.Longitude.DecimalDegree)).SetIcon(descriptor).Anchor(0.5f, 0.5f).SetTitle(item.PROV_CODPAJERA));
                        markers[item.PROV_CODPAJERA] = marker;
                    }
                }

                // As in OpenMap, the camera zooms to level 18 only if the selected provider
                // received a pin.
                if (markers.ContainsKey(selected.PROV_CODPAJERA))
                {
                    CameraPosition.Builder builderCamera = CameraPosition.InvokeBuilder();
                    builderCamera.Target(markers[selected.PROV_CODPAJERA].Position);
                    builderCamera.Zoom(18f);
                    CameraPosition cameraPosition = builderCamera.Build();
                    CameraUpdate cp = CameraUpdateFactory.NewCameraPosition(cameraPosition);
                    map.AnimateCamera(cp);
                }
            }
        }

        public void CloseMap() => drawerLayout.CloseDrawer(contentMap);

        /// <summary>
        /// Builds the info-window body for a tapped marker by finding its code in the marker
        /// dictionary and then the matching item in the list for actualMode.
        /// </summary>
        public View GetInfoContents(Marker marker)
        {
            View view = View.Inflate(Context, Resource.Layout.marker_info, null);
            TextView textCode = view.FindViewById<TextView>(Resource.Id.textCode);
            TextView textName = view.FindViewById<TextView>(Resource.Id.textName);
            TextView textLocality = view.FindViewById<TextView>(Resource.Id.textLocality);
            TextView textProvince = view.FindViewById<TextView>(Resource.Id.textProvince);
            TextView textPackages = view.FindViewById<TextView>(Resource.Id.textPackages);
            TextView textOwner = view.FindViewById<TextView>(Resource.Id.textOwner);
            TextView textDate = view.FindViewById<TextView>(Resource.Id.textDate);
            ImageView imageStatus = view.FindViewById<ImageView>(Resource.Id.imageStatus);
            ImageView imagePrevenciones = view.FindViewById<ImageView>(Resource.Id.imagePrevenciones);

            // If the marker is not in the dictionary, FirstOrDefault returns a default pair whose
            // key is null.
            string almacen = markers.Where(x => x.Value.Equals(marker)).FirstOrDefault().Key;
            // Stores mode fills all fields and tints both icons; providers mode fills the text
            // only and leaves the icons untinted; in trasiegos mode the layout is returned
            // unfilled.
            if (actualMode.Equals(MainPresenter.MainMode.Stores))
            {
                Pajera data = stores.Where(x => x.PAJE_CODPAJERA.Equals(almacen)).FirstOrDefault();
                textCode.Text = data.PAJE_CODPAJERAPLANTA;
                textName.Text = data.PAJE_NOMBRE;
                textLocality.Text = data.MunicipioName;
                textProvince.Text = data.ProvinciaName;
                textPackages.Text = string.Format("Paquetes: {0}", data.Paquetes) + " | " + string.Format("TN: {0}", data.TN);
                textOwner.Text = "Propietario: " + (data.PropietarioName != null ? data.PropietarioName : "-");
                textDate.Text = data.Revision != null ? data.Revision.Value.ToShortDateString() : "-";
                // Status tint follows Active, Pending and Finish; any other status leaves the icon
                // as inflated.
                switch (data.Status)
                {
                    case Pajera.StatusType.Active:
                        ImageViewCompat.SetImageTintList(imageStatus, ContextCompat.GetColorStateList(Context, Resource.Color.activeStatus));
                        break;
                    case Pajera.StatusType.Pending:
                        ImageViewCompat.SetImageTintList(imageStatus, ContextCompat.GetColorStateList(Context, Resource.Color.pendingStatus));
                        break;
                    case Pajera.StatusType.Finish:
                        ImageViewCompat.SetImageTintList(imageStatus, ContextCompat.GetColorStateList(Context, Resource.Color.finishStatus));
                        break;
                }
                switch (data.Prevencion)
                {
                    case Pajera.PrevencionType.Media:
                        ImageViewCompat.SetImageTintList(imagePrevenciones, ContextCompat.GetColorStateList(Context, Resource.Color.pinMedia));
                        break;
                    case Pajera.PrevencionType.Alta:
                        ImageViewCompat.SetImageTintList(imagePrevenciones, ContextCompat.GetColorStateList(Context, Resource.Color.pinAlta));
                        break;
                    case Pajera.PrevencionType.Baja:
                        ImageViewCompat.SetImageTintList(imagePrevenciones, ContextCompat.GetColorStateList(Context, Resource.Color.pinBaja));
                        break;
                }
            }
            else if (actualMode.Equals(MainPresenter.MainMode.Providers))
            {
                Provider data = providers.Where(x => x.PROV_CODPAJERA.Equals(almacen)).FirstOrDefault();

                textCode.Text = data.PROV_CODPAJERA;
                textName.Text = data.PROV_NOMBREPAJERA;
                textLocality.Text = data.MunicipioName;
                textProvince.Text = data.ProvinciaName;
                textPackages.Text = string.Format("Paquetes: {0}", data.PROV_NUMPACAS) + " | " + string.Format("TN: {0}", data.PROV_TMALMACENADO);
                textOwner.Text = "-";
                textDate.Text = data.Revision != null ? data.Revision.Value.ToShortDateString() : "-";
            }

            return view;
        }

        /// <summary>
        /// Returning null keeps the default window frame, so the map shows the view from
        /// GetInfoContents inside it.
        /// </summary>
        public View GetInfoWindow(Marker marker) => null;
        /// <summary>
        /// Tapping an info window opens a maps URL with the marker as destination address for
        /// turn-by-turn directions.
        /// </summary>
        private void Map_InfoWindowClick(object sender, GoogleMap.InfoWindowClickEventArgs e)
        {
            Marker item = e.Marker;
            // The invariant culture keeps a dot as the decimal separator, since a comma would
            // break the comma between latitude and longitude.
            Intent intent = new Intent(Intent.ActionView, Android.Net.Uri.Parse(string.Format(System.Globalization.CultureInfo.InvariantCulture, "http://maps.google.com/maps?daddr={0},{1}", item.Position.Latitude, item.Position.Longitude)));
            StartActivity(intent);
        }

        /// <summary>
        /// Builds the mode list for the role on the first call only, then asks the presenter to
        /// start in a mode the role allows.
        /// </summary>
        public void SetRol(MainPresenter.Rol rol, MainPresenter.MainMode mode)
        {
            if (!inicialized)
            {
                inicialized = true;
                switch (rol)
                {
                    case MainPresenter.Rol.Stores:
                        // Roles limited to stores or trasiegos lock the spinner; only the all role
                        // lets the user switch.
                        modes = new List<MainPresenter.MainMode>
                        {
                            MainPresenter.MainMode.Stores,
                            MainPresenter.MainMode.Providers
                        };
                        spinnerStores.Enabled = false;
                        break;
                    case MainPresenter.Rol.Trasiegos:
                        modes = new List<MainPresenter.MainMode>
                        {
                            MainPresenter.MainMode.Trasiegos
                        };
                        spinnerStores.Enabled = false;
                        break;
                    case MainPresenter.Rol.All:
                        modes = new List<MainPresenter.MainMode>
                        {
                            MainPresenter.MainMode.Stores,
                            MainPresenter.MainMode.Trasiegos,
                            MainPresenter.MainMode.Providers
                        };
                        spinnerStores.Enabled = true;
                        break;
                }

                // The adapter is rebuilt over the new list so spinner positions index modes as the
                // ItemSelected handler expects.
                adapterStores = new DropDownStoresAdaper(Context, Resource.Layout.item_stores, modes);
                spinnerStores.Adapter = adapterStores;
            }

            // The requested mode is used if the role allows it; otherwise the first allowed mode
            // is used. Example: role Stores gives [Stores, Providers]; asking for Providers starts
            // there, asking for Trasiegos falls back to Stores.
            if (modes.Contains(mode) && modes[0] != mode)
            {
                presenter.SetMode(mode, true);
            }
            else
            {
                presenter.SetMode(modes[0], true);
            }
        }

        /// <summary>
        /// Keeps the province and municipality lookups handed over by the presenter.
        /// </summary>
        public void SetMasterData(Dictionary<string, StoreModel.Provincia> provincias, Dictionary<string, StoreModel.Municipio> municipios)
        {
            this.provincias = provincias;
            this.municipios = municipios;
        }

        /// <summary>
        /// Redraws the store pins for a filtered list on the open map, with the same icon and UTM
        /// rules as OpenMap.
        /// </summary>
        public void SetFilteredStores(List<Pajera> filtered)
        {
            if (map != null)
            {
                map.Clear();
                foreach (var item in filtered)
                {
                    if (item.PAJE_UTMX != null && item.PAJE_UTMY != null)
                    {
                        var descriptor = item.Prevencion switch
                        {
                            Pajera.PrevencionType.Media => descriptorMedia,
                            Pajera.PrevencionType.Alta => descriptorAlta,
                            _ => descriptorBaja
                        };
                        var coords = UniversalTransverseMercator.ConvertUTMtoSignedDegree(new UniversalTransverseMercator("T", 30, item.PAJE_UTMX.Value, item.PAJE_UTMY.Value));
                        Coordinate mCoord = new(coords[0], coords[1], new EagerLoad(false));

                        var marker = map.AddMarker(new MarkerOptions().SetPosition(new LatLng(mCoord.Latitude.DecimalDegree, mCoord.Longitude.DecimalDegree)).SetIcon(descriptor).Anchor(0.5f, 0.5f).SetTitle(item.PAJE_CODPAJERA));
                        // Adds to the dictionary built by OpenMap, so OpenMap must have run first;
                        // entries from earlier calls are not removed here.
                        markers[item.PAJE_CODPAJERA] = marker;
                    }
                }
            }
        }

          /// <summary>
          /// Shows how many records wait to be synchronised, with a separate text for none.
          /// </summary>
          public void SetPendingSincro(int pending)
          {
            // The update is posted so it runs on the view's UI thread whatever thread calls it.
            textSincro.Post(() => {
                if (pending == 0)
                    textSincro.TextFormatted = Html.FromHtml(string.Format(GetString(Resource.String.synchronize), GetString(Resource.String.synchronize_no_pending)).Replace("\n", "<br/>"));
                else
                    textSincro.TextFormatted = Html.FromHtml(string.Format(GetString(Resource.String.synchronize), string.Format(GetString(Resource.String.synchronize_pending), pending)).Replace("\n", "<br/>"));
                // A layout pass is requested since the new text can change the view's size.
                textSincro.RequestLayout();
            });
        }


        /// <summary>
        /// Covers the container with a full-size overlay that blocks touches and sits above the
        /// content at elevation 10, then listens for progress messages to show in it.
        /// </summary>
        public void ShowUpdateLoading()
        {
            ViewGroup root = View.FindViewById<RelativeLayout>(Resource.Id.containerFragment);
            progressUpdate = View.Inflate(Activity, Resource.Layout.layout_loading_message, null);
            progressUpdate.LayoutParameters = new RelativeLayout.LayoutParams(ViewGroup.LayoutParams.MatchParent, ViewGroup.LayoutParams.MatchParent);
            progressUpdate.FindViewById<View>(Resource.Id.contentLoading).SetOnTouchListener(new BlockTouchListener());
            progressMessage = progressUpdate.FindViewById<TextView>(Resource.Id.textMessage);
            messages = new List<string>();
            ViewCompat.SetElevation(progressUpdate, 10);
            root.AddView(progressUpdate);
            updateToken = messenger.Subscribe<UpdateTextMessage>(UpdateTextReceived);
        }

        /// <summary>
        /// Keeps at most six lines: with six stored, the loop trims to five and the new line makes
        /// six again, joined one per line.
        /// </summary>
        private void UpdateTextReceived(UpdateTextMessage m)
        {
            while (messages.Count > 5)
                messages.RemoveAt(0);

            messages.Add(m.Text);
            string message = string.Join("\n", messages.ToArray());
            // The text is set through Post so the label is only touched on its UI thread.
            progressMessage.Post(() =>
            {
                progressMessage.Text = message;
            });
        }

        /// <summary>
        /// Removes the overlay on the UI thread and stops listening for progress; it must follow
        /// the matching Show call, whose view and token it uses.
        /// </summary>
        public void HideUpdateLoading()
        {
            ViewGroup root = View.FindViewById<RelativeLayout>(Resource.Id.containerFragment);
            root?.Post(() =>
            {
                root.RemoveView(progressUpdate);
            });
            messenger.Unsubscribe<UpdateTextMessage>(updateToken);
        }

        /// <summary>
        /// Same overlay and subscription as ShowUpdateLoading, built from the synchronisation
        /// layout.
        /// </summary>
        public void ShowSicroLoading()
        {
            ViewGroup root = View.FindViewById<RelativeLayout>(Resource.Id.containerFragment);
            progressUpdate = View.Inflate(Activity, Resource.Layout.layout_loading_sincro, null);
            progressUpdate.LayoutParameters = new RelativeLayout.LayoutParams(ViewGroup.LayoutParams.MatchParent, ViewGroup.LayoutParams.MatchParent);
            progressUpdate.FindViewById<View>(Resource.Id.contentLoading).SetOnTouchListener(new BlockTouchListener());
            progressMessage = progressUpdate.FindViewById<TextView>(Resource.Id.textMessage);
            messages = new List<string>();
            ViewCompat.SetElevation(progressUpdate, 10);
            root.AddView(progressUpdate);
            updateToken = messenger.Subscribe<UpdateTextMessage>(UpdateTextReceived);
        }

        /// <summary>
        /// Undoes ShowSicroLoading the same way HideUpdateLoading undoes ShowUpdateLoading.
        /// </summary>
        public void HideSincroLoading()
        {
            ViewGroup root = View.FindViewById<RelativeLayout>(Resource.Id.containerFragment);
            root?.Post(() =>
            {
                root.RemoveView(progressUpdate);
            });
            messenger.Unsubscribe<UpdateTextMessage>(updateToken);
        }

        /// <summary>
        /// Same overlay and subscription as ShowUpdateLoading, built from the print layout.
        /// </summary>
        public void ShowPrintLoading()
        {
            ViewGroup root = View.FindViewById<RelativeLayout>(Resource.Id.containerFragment);
            progressUpdate = View.Inflate(Activity, Resource.Layout.layout_loading_print_message, null);
            progressUpdate.LayoutParameters = new RelativeLayout.LayoutParams(ViewGroup.LayoutParams.MatchParent, ViewGroup.LayoutParams.MatchParent);
            progressUpdate.FindViewById<View>(Resource.Id.contentLoading).SetOnTouchListener(new BlockTouchListener());
            progressMessage = progressUpdate.FindViewById<TextView>(Resource.Id.textMessage);
            messages = new List<string>();
            ViewCompat.SetElevation(progressUpdate, 10);
            root.AddView(progressUpdate);
            updateToken = messenger.Subscribe<UpdateTextMessage>(UpdateTextReceived);
        }

        /// <summary>
        /// Undoes ShowPrintLoading, removing the tracked overlay and its subscription.
        /// </summary>
        public void HidePrintLoading()
        {
            ViewGroup root = View.FindViewById<RelativeLayout>(Resource.Id.containerFragment);
            root?.Post(() =>
            {
                root.RemoveView(progressUpdate);
            });
            messenger.Unsubscribe<UpdateTextMessage>(updateToken);
        }

        /// <summary>
        /// Opening the trasiegos filter panel clears all its filters and takes focus and the
        /// keyboard from the main search box; closing only hides the panel.
        /// </summary>
        public void ShowSearch(bool show)
        {
            if (show)
            {
                editTrasiegosSearch.Text = "";
                editStartDate.Date = null;
                editEndDate.Date = null;
                InputMethodManager imm = (InputMethodManager)Context.GetSystemService(Context.InputMethodService);
                imm.HideSoftInputFromWindow(editSearch.WindowToken, 0);
                editSearch.FocusableInTouchMode = false;
                editSearch.Focusable = false;
                editSearch.FocusableInTouchMode = true;
                editSearch.Focusable = true;
                layoutSearch.Visibility = ViewStates.Visible;
                // Focus and the keyboard are requested 100 ms later so they run after the panel
                // has been made visible.
                editTrasiegosSearch.PostDelayed(() =>
                {
                    editTrasiegosSearch.RequestFocus();
                    imm.ShowSoftInput(editTrasiegosSearch, ShowFlags.Implicit);
                }, 100);
            }
            else
            {
                layoutSearch.Visibility = ViewStates.Gone;
            }
        }

        /// <summary>
        /// Clears the main search and sets the hint for the mode; any mode other than stores and
        /// trasiegos gets the providers hint.
        /// </summary>
        public void SetSearchHint(MainPresenter.MainMode mode)
        {
            editSearch.Text = "";
            if(mode == MainPresenter.MainMode.Stores)
                editSearch.Hint = GetString(Resource.String.search_hint);
            else if (mode == MainPresenter.MainMode.Trasiegos)
                editSearch.Hint = GetString(Resource.String.search_trasiegos_hint);
            else
                editSearch.Hint = GetString(Resource.String.search_providers_hint);
        }

        /// <summary>
        /// The presenter reads the trasiegos filters through these three getters.
        /// </summary>
        public string GetSearchText() => editTrasiegosSearch.Text;
        public DateTime? GetStartDate() => editStartDate.Date;
        public DateTime? GetEndDate() => editEndDate.Date;

        /// <summary>
        /// Tracks a hidden sequence of taps in screen corners, each zone being a quarter of the
        /// width and a third of the height. Top-left, top-right, then bottom-left arm it; a fourth
        /// tap top-left starts the JSON import, bottom-right opens the export/delete popup. Example
        /// on 1080×1920: left means x &lt; 270, right x &gt; 810, top y &lt; 640, bottom y &gt;
        /// 1280.
        /// </summary>
        public void ProcessTouch(MotionEvent e)
        {
            switch (e.Action)
            {
                // Only finger-down events advance or reset the sequence; moves and lifts are
                // ignored.
                case MotionEventActions.Down:
                    int widthPixels = (Resources.DisplayMetrics.WidthPixels);
                    int heightPixels = (Resources.DisplayMetrics.HeightPixels);
                    float x = e.GetX();
                    float y = e.GetY();
                    switch (secuencia)
                    {
                        // At the start only a top-left tap begins the sequence; any other tap
                        // keeps it at 0.
                        case 0:
                            if (x < (widthPixels / 4) && (y < (heightPixels / 3)))
                                secuencia = 1;
                            break;
                        case 1:
                            if (x > (3 * widthPixels / 4) && (y < (heightPixels / 3)))
                                secuencia = 2;
                            else
                                secuencia = 0;
                            break;
                        case 2:
                            if (x < (widthPixels / 4) && (y > (2 * heightPixels / 3)))
                                secuencia = 3;
                            else
                                secuencia = 0;
                            break;
                        // Whatever the fourth tap hits, the sequence returns to 0 afterwards.
                        case 3:
                            if (x < (widthPixels / 4) && (y < (heightPixels / 3)))
                            {
                                CaptureFile();
                                secuencia = 0;
                            }
                            if (x > (3 * widthPixels / 4) && (y > (2 * heightPixels / 3)))
                            {
                                ShowExportAndDeletePopupDialog();
                                secuencia = 0;
                            }
                            else
                            {
                                secuencia = 0;
                            }
                            break;
                    }
                    break;
            }
        }
        /// <summary>
        /// Forwards drawer-menu touches to ProcessTouch and returns false so the touch is not
        /// consumed and the menu still handles it.
        /// </summary>
        public class ConfigTouchListener : Java.Lang.Object, View.IOnTouchListener
        {

            MainFragment fragment;

            public ConfigTouchListener(MainFragment fragment)
            {
                this.fragment = fragment;
            }

            public bool OnTouch(View v, MotionEvent e)
            {
                fragment.ProcessTouch(e);
                return false;
            }
        }

        /// <summary>
        /// Builds the popup afresh on each call and routes its three buttons to the presenter,
        /// which closes it through HidePopUp or HidePopUpExportDeleteFile.
        /// </summary>
        private void ShowExportAndDeletePopupDialog()
        {
            popupDialog = new Dialog(Context);
            popupDialog.SetContentView(Resource.Layout.export_and_delete_popup);
            popupDialog.Window.SetSoftInputMode(SoftInput.AdjustResize);
            popupDialog.Show();
            // The window size is set after Show, giving a full-width, content-height popup on a
            // transparent background.
            popupDialog.Window.SetLayout(Android.Views.ViewGroup.LayoutParams.MatchParent, Android.Views.ViewGroup.LayoutParams.WrapContent);
            popupDialog.Window.SetBackgroundDrawableResource(Android.Resource.Color.Transparent);

            buttonPopupCancel = popupDialog.FindViewById<TextView>(Resource.Id.buttonPopupCancel);
            buttonPopupDelete = popupDialog.FindViewById<TextView>(Resource.Id.buttonPopupDelete);
            buttonPopupExportAndDelete = popupDialog.FindViewById<TextView>(Resource.Id.buttonPopupExportAndDelete);

            buttonPopupCancel.Click += (o, e) => { presenter.PopupCancel_Clicked(); };
            buttonPopupDelete.Click += (o, e) => { presenter.PopupDelete_Clicked(); };
            buttonPopupExportAndDelete.Click += (o, e) => { presenter.ExportAndDelete_Clicked(); };
        }

        /// <summary>
        /// Asks for file permissions, then opens the picker; the returned task is not awaited, so
        /// TakeFile runs from its continuation once permission is granted.
        /// </summary>
        public void CaptureFile()
        {
            ShowRequestFilePermissionsDialog(string.Empty, () => {
                TakeFile();
            });
        }

        private readonly string[] _requestFilePermissions = { Manifest.Permission.WriteExternalStorage,
                                                                 Manifest.Permission.ReadExternalStorage };

        /// <summary>
        /// On API 33 and later, media read permission is requested instead of the external storage
        /// pair.
        /// </summary>
        private readonly string[] _requestFilePermissions33 = { Manifest.Permission.ReadMediaImages };
        /// <summary>
        /// Asks for the permissions that fit the Android version; on denial it shows the
        /// no-permissions dialog and returns null. With a non-empty dbName it returns that name
        /// joined to the personal folder without running the action; with an empty name it runs the
        /// action.
        /// </summary>
        private async Task<string> ShowRequestFilePermissionsDialog(string dbName, Action action)
        {
            if (Build.VERSION.SdkInt >= BuildVersionCodes.Tiramisu)
            {
                var permissionDialog33 = PermissionHelperDialogFragment.NewInstance(_requestFilePermissions33);
                if (!await permissionDialog33.ShowRequestPermissionsAsync(Activity, FragmentManager, "PERMISSION_DIALOG"))
                {
                    var alert = new AlertDialog.Builder(Activity);
                    alert.Create();
                    ShowDialog("action_no_permissions", "msg_ok", null);
                    return null;
                }
            }
            else 
            {
                var permissionDialog = PermissionHelperDialogFragment.NewInstance(_requestFilePermissions);
                if (!await permissionDialog.ShowRequestPermissionsAsync(Activity, FragmentManager, "PERMISSION_DIALOG"))
                {
                    var alert = new AlertDialog.Builder(Activity);
                    alert.Create();
                    ShowDialog("action_no_permissions", "msg_ok", null);
                    return null;
                }
            }

            if (!string.IsNullOrEmpty(dbName))
            {
                string path = System.IO.Path.Combine(System.Environment.GetFolderPath(System.Environment.SpecialFolder.Personal), dbName);
                return path;
            }

            action?.Invoke();
            return null;
        }

        /// <summary>
        /// Opens the system create-document screen for a JSON file with the suggested name; the
        /// write happens later in OnActivityResult, so the JSON is kept in sincroJson. The method
        /// returns true as soon as the screen is launched.
        /// </summary>
        public bool ShareFile(string json, string fileName)
        {
            sincroJson = json;
            Intent intent = new Intent(Intent.ActionCreateDocument);
            intent.AddCategory(Intent.CategoryOpenable);
            intent.SetType("application/json");
            intent.PutExtra(Intent.ExtraTitle, fileName);
            StartActivityForResult(intent, WRITE_REQUEST_CODE);
            return true;
        }

        /// <summary>
        /// Opens a chooser to pick a JSON document; the result comes back to OnActivityResult under
        /// request code 500.
        /// </summary>
        private void TakeFile()
        {
            try
            {
                string[] m_mimeType = new String[] { "application/json" };
                Intent intent = new Intent(Intent.ActionGetContent);
                intent.AddCategory(Intent.CategoryOpenable);

                // On API 19 and later the single type is set directly and also passed as the
                // allowed MIME list.
                if ((int)Build.VERSION.SdkInt >= 19)
                {
                    intent.SetType(m_mimeType.Length == 1 ? m_mimeType[0] : "*/*");
                    if (m_mimeType.Length > 0)
                    {
                        intent.PutExtra(Intent.ExtraMimeTypes, m_mimeType);
                    }
                }
                else
                {
                    // Older versions get the types joined by bars with the last bar cut off; with
                    // one type, "application/json|" becomes "application/json".
                    string mimeTypes = "";
                    foreach (string mimeType in m_mimeType)
                    {
                        mimeTypes += mimeType + "|";
                    }
                    intent.SetType(mimeTypes.Substring(0, mimeTypes.Length - 1));
                }

                StartActivityForResult(Intent.CreateChooser(intent, "Selecciona fichero"), 500);
            }
            catch (Exception e)
            {
                throw e;
            }
        }

        public void ShowSuccesMessage()
        {
            ShowDialog("export_file_succes_message", "msg_ok", null);
        }

        /// <summary>
        /// Closes the export/delete popup; popupDialog must have been created by
        /// ShowExportAndDeletePopupDialog first.
        /// </summary>
        public void HidePopUp()
        {
            popupDialog.Dismiss();
            popupDialog.Hide();
        }

        public void HidePopUpExportDeleteFile()
        {
            popupDialog.Dismiss();
            popupDialog.Hide();
        }

        /// <summary>
        /// Spinner adapter that draws each mode with its icon and label, using one layout for the
        /// closed spinner and another for the dropdown rows.
        /// </summary>
        private class DropDownStoresAdaper : ArrayAdapter<MainPresenter.MainMode>
        {
            List<MainPresenter.MainMode> objects;
            private int stores;

            public DropDownStoresAdaper(Context context, int resource, List<MainPresenter.MainMode> objects) : base(context, resource, objects) => this.objects = objects;

            /// <summary>
            /// Stores the count and redraws the rows.
            /// </summary>
            public void SetStoresCount(int count)
            {
                stores = count;
                NotifyDataSetChanged();
            }

            /// <summary>
            /// Inflates a fresh row every time instead of reusing convertView, and hides the
            /// divider under the last row.
            /// </summary>
            public override View GetDropDownView(int position, View convertView, ViewGroup parent)
            {
                View view = View.Inflate(Context, Resource.Layout.item_stores, null);
                ImageView imageIcon = view.FindViewById<ImageView>(Resource.Id.imageIcon);
                TextView textName = view.FindViewById<TextView>(Resource.Id.textName);
                switch (objects[position])
                {
                    case MainPresenter.MainMode.Stores:
                        imageIcon.SetImageResource(Resource.Drawable.icon_stores_disable);
                        textName.SetText(Resource.String.stores_text);
                        break;
                    case MainPresenter.MainMode.Trasiegos:
                        imageIcon.SetImageResource(Resource.Drawable.icon_trasiego);
                        textName.SetText(Resource.String.trasiegos_text);
                        break;
                    case MainPresenter.MainMode.Providers:
                        imageIcon.SetImageResource(Resource.Drawable.icon_stores_disable);
                        textName.SetText(Resource.String.providers_text);
                        break;
                }

                if (position == (objects.Count - 1))
                {
                    view.FindViewById(Resource.Id.viewLine).Visibility = ViewStates.Gone;
                }

                return view;
            }

            /// <summary>
            /// Draws the closed spinner showing the selected mode; with fewer than two modes the
            /// top line is hidden, as for the trasiegos-only role.
            /// </summary>
            public override View GetView(int position, View convertView, ViewGroup parent)
            {
                View view = View.Inflate(Context, Resource.Layout.item_stores_title, null);
                ImageView imageIcon = view.FindViewById<ImageView>(Resource.Id.imageIcon);
                TextView textName = view.FindViewById<TextView>(Resource.Id.textName);
                switch (objects[position])
                {
                    case MainPresenter.MainMode.Stores:
                        imageIcon.SetImageResource(Resource.Drawable.icon_stores_disable);
                        textName.SetText(Resource.String.stores_text);
                        break;
                    case MainPresenter.MainMode.Trasiegos:
                        imageIcon.SetImageResource(Resource.Drawable.icon_trasiego);
                        textName.SetText(Resource.String.trasiegos_text);
                        break;
                    case MainPresenter.MainMode.Providers:
                        imageIcon.SetImageResource(Resource.Drawable.icon_stores_disable);
                        textName.SetText(Resource.String.providers_text);
                        break;
                }

                if (objects.Count < 2)
                {
                    view.FindViewById(Resource.Id.viewLineTop).Visibility = ViewStates.Gone;
                }

                return view;
            }
        }
    }
}
