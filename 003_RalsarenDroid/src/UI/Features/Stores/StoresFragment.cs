/*
 * Shows a list of store records in a RecyclerView, with plant and status filter cards, sortable
 * column headers, and helpers for exporting, sharing and reading files. User actions go one way:
 * taps on cards, headers, the new button and swipe-to-refresh are forwarded to the
 * StoresPresenter. The presenter then calls back through the StoresUI methods (SetStores,
 * SetStatus, SetPlant, SetOrder, SetStoresInfo, SetMasterData) to redraw the screen. SetMasterData
 * fills the plant list and the province and municipality lookups that SetStores and SetStoresInfo
 * later read, so it has to run first. SetMainPresenter and SetInitSearchText only store values
 * until AssingPresenterView hands them to the presenter. The file helpers all resolve paths inside
 * a "Ralsaren-DPT" folder under the app's external files directory.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Ralsaren.Domain;
using Ralsaren.Domain.Model;
using Ralsaren.Domain.Model.StoreModel;
using Ralsaren.Presentation.UI.Features.Main;
using Ralsaren.Presentation.UI.Features.Stores;
using AndroidX.Core.Content;
using AndroidX.RecyclerView.Widget;
using AndroidX.SwipeRefreshLayout.Widget;
using Droid.UI;
using Droid.Utils;
using Presentation.UI.Base;
using static Ralsaren.Domain.Model.Pajera;
using static Ralsaren.Presentation.UI.Features.Stores.StoresPresenter;

namespace Ralsaren.Droid.UI.Features.Stores
{
    /// <summary>
    /// The three overrides below (AssingPresenterView, GetFragmentLayout, AssingViews) are hooks
    /// filled in for BaseFragment, and the public void and Task methods are the StoresUI callbacks
    /// the presenter uses to drive the screen.
    /// </summary>
    public class StoresFragment : BaseFragment<StoresPresenter>, StoresUI, IBaseUI
    {
        /// <summary>
        /// Each plant filter card is a clickable view with an image and two text views. All three
        /// cards share ButtonPlant_Click, which tells them apart by comparing references.
        /// </summary>
        private Android.Views.View buttonBriviescaStrore;
        private Android.Widget.ImageView imgBriviescaStrore;
        private Android.Widget.TextView textBriviescaStrore;
        private Android.Widget.TextView textBriviesca2Strore;
        private Android.Views.View buttonMiajadasStrore;
        private Android.Widget.ImageView imgMiajadasStrore;
        private Android.Widget.TextView textMiajadasStrore;
        private Android.Widget.TextView textMiajadas2Strore;
        private Android.Views.View buttonSanguesaStrore;
        private Android.Widget.ImageView imgSanguesaStrore;
        private Android.Widget.TextView textSanguesaStrore;
        private Android.Widget.TextView textSanguesa2Strore;
        /// <summary>
        /// The status filter cards have the same shape without an image. All four share
        /// ButtonStatus_Click.
        /// </summary>
        private Android.Views.View buttonAllStrore;
        private Android.Widget.TextView textAllStrore;
        private Android.Widget.TextView textAll2Strore;
        private Android.Views.View buttonActiveStrore;
        private Android.Widget.TextView textActiveStrore;
        private Android.Widget.TextView textActive2Strore;
        private Android.Views.View buttonPendingStrore;
        private Android.Widget.TextView textPendingStrore;
        private Android.Widget.TextView textPending2Strore;
        private Android.Views.View buttonFinishStrore;
        private Android.Widget.TextView textFinishStrore;
        private Android.Widget.TextView textFinish2Strore;
        private Android.Views.View buttonNewStrore;

        /// <summary>
        /// Column headers of the list. Each one is clickable to request ordering by that column,
        /// and SetOrder restyles all nine of them.
        /// </summary>
        private Android.Widget.TextView textAlmacen;
        private Android.Widget.TextView textPajera;
        private Android.Widget.TextView textMunicipio;
        private Android.Widget.TextView textProvincia;
        private Android.Widget.TextView textPaquetes;
        private Android.Widget.TextView textTN;
        private Android.Widget.TextView textRevision;
        private Android.Widget.TextView textPrevencion;
        private Android.Widget.TextView textStatus;

        private RecyclerView recyclerView;
        private RecyclerView.LayoutManager layoutManager;
        private SwipeRefreshLayout refreshStores;
        private StoresAdapter adapter;
        /// <summary>
        /// Lookup tables set by SetMasterData and passed into every new StoresAdapter. They stay
        /// null until SetMasterData runs.
        /// </summary>
        private Dictionary<string, Provincia> provincias;
        private Dictionary<string, Municipio> municipios;
        /// <summary>
        /// Read by SetStoresInfo to decide which plant cards are visible. It is null until
        /// SetMasterData runs, so SetStoresInfo must not run before it.
        /// </summary>
        private IEnumerable<Planta> plants;
        /// <summary>
        /// Permissions asked for below API 33 before an export path is returned.
        /// </summary>
        private readonly string[] _requestFilePermissions = {
            Android.Manifest.Permission.WriteExternalStorage,
            Android.Manifest.Permission.ReadExternalStorage
        };
        /// <summary>
        /// Permission asked for on API 33 (Tiramisu) and above, in place of the two storage
        /// permissions.
        /// </summary>
        private readonly string[] _requestFilePermissions33 = {
            Android.Manifest.Permission.ReadMediaImages
        };
        /// <summary>
        /// Held here only until AssingPresenterView passes it to the presenter.
        /// </summary>
        private MainPresenter mainPresenter;
        /// <summary>
        /// Same hand-off as mainPresenter: stored by SetInitSearchText and forwarded in
        /// AssingPresenterView.
        /// </summary>
        private string initSearchText;

        /// <summary>
        /// Creates an empty fragment. Callers set the main presenter and the initial search text on
        /// it afterwards, before the view is built, so that AssingPresenterView can forward them.
        /// </summary>
        public static StoresFragment NewInstance()
        {
            return new StoresFragment();
        }

        public void SetMainPresenter(MainPresenter presenter)
        {
            mainPresenter = presenter;
        }

        /// <summary>
        /// The view is attached to the presenter first, then the stored main presenter and search
        /// text are passed on. Values set on this fragment after this runs never reach the
        /// presenter.
        /// </summary>
        protected override void AssingPresenterView()
        {
            presenter.View = this;
            presenter.SetMainPresenter(mainPresenter);
            presenter.SetInitSearchText(initSearchText);
        }

        protected override int GetFragmentLayout()
        {
            return Resource.Layout.fragment_stores;
        }

        /// <summary>
        /// Looks up every widget in the inflated layout and subscribes the click handlers. Each
        /// card's second text view is looked up by a literal numeric id instead of a Resource.Id
        /// name.
        /// </summary>
        protected override void AssingViews(Android.Views.View view)
        {
            buttonBriviescaStrore = view.FindViewById(Resource.Id.card_briviesca_stores);
            // All three plant cards feed the same handler. The sender reference decides which
            // plant was chosen.
            buttonBriviescaStrore.Click += ButtonPlant_Click;
            imgBriviescaStrore = view.FindViewById<Android.Widget.ImageView>(Resource.Id.img_briviesca_stores);
            textBriviescaStrore = view.FindViewById<Android.Widget.TextView>(Resource.Id.text_briviesca_stores);
            textBriviesca2Strore = view.FindViewById<Android.Widget.TextView>(2131231389);
            buttonMiajadasStrore = view.FindViewById(Resource.Id.card_miajadas_stores);
            buttonMiajadasStrore.Click += ButtonPlant_Click;
            imgMiajadasStrore = view.FindViewById<Android.Widget.ImageView>(Resource.Id.img_miajadas_stores);
            textMiajadasStrore = view.FindViewById<Android.Widget.TextView>(Resource.Id.text_miajadas_stores);
            textMiajadas2Strore = view.FindViewById<Android.Widget.TextView>(2131231411);
            buttonSanguesaStrore = view.FindViewById(Resource.Id.card_sanguesa_stores);
            buttonSanguesaStrore.Click += ButtonPlant_Click;
            imgSanguesaStrore = view.FindViewById<Android.Widget.ImageView>(Resource.Id.img_sanguesa_stores);
            textSanguesaStrore = view.FindViewById<Android.Widget.TextView>(Resource.Id.text_sanguesa_stores);
            textSanguesa2Strore = view.FindViewById<Android.Widget.TextView>(2131231429);
            buttonAllStrore = view.FindViewById(Resource.Id.card_all_stores);
            // The four status cards likewise share one handler.
            buttonAllStrore.Click += ButtonStatus_Click;
            textAllStrore = view.FindViewById<Android.Widget.TextView>(Resource.Id.text_all_stores);
            textAll2Strore = view.FindViewById<Android.Widget.TextView>(2131231385);
            buttonActiveStrore = view.FindViewById(Resource.Id.card_active_stores);
            buttonActiveStrore.Click += ButtonStatus_Click;
            textActiveStrore = view.FindViewById<Android.Widget.TextView>(Resource.Id.text_active_stores);
            textActive2Strore = view.FindViewById<Android.Widget.TextView>(2131231383);
            buttonPendingStrore = view.FindViewById(Resource.Id.card_pending_stores);
            buttonPendingStrore.Click += ButtonStatus_Click;
            textPendingStrore = view.FindViewById<Android.Widget.TextView>(Resource.Id.text_pending_stores);
            textPending2Strore = view.FindViewById<Android.Widget.TextView>(2131231419);
            buttonFinishStrore = view.FindViewById(Resource.Id.card_finish_stores);
            buttonFinishStrore.Click += ButtonStatus_Click;
            textFinishStrore = view.FindViewById<Android.Widget.TextView>(Resource.Id.text_finish_stores);
            textFinish2Strore = view.FindViewById<Android.Widget.TextView>(2131231405);

            buttonNewStrore = view.FindViewById(Resource.Id.button_new_stores);
            // The new button carries no state of its own and only forwards the click to the
            // presenter.
            buttonNewStrore.Click += (o, e) => { presenter.NewClicked(); };
            
            textAlmacen = view.FindViewById<Android.Widget.TextView>(Resource.Id.text_almacen_stores);
            // Every header subscribes to TextColumn_Click, so a new sortable column needs a field,
            // a lookup here, a branch there and a case in SetOrder.
            textAlmacen.Click += TextColumn_Click;
            textPajera = view.FindViewById<Android.Widget.TextView>(Resource.Id.text_pajera_stores);
            textPajera.Click += TextColumn_Click;
            textMunicipio = view.FindViewById<Android.Widget.TextView>(Resource.Id.text_municipio_stores);
            textMunicipio.Click += TextColumn_Click;
            textProvincia = view.FindViewById<Android.Widget.TextView>(Resource.Id.text_provincia_stores);
            textProvincia.Click += TextColumn_Click;
            textPaquetes = view.FindViewById<Android.Widget.TextView>(Resource.Id.text_paquetes_stores);
            textPaquetes.Click += TextColumn_Click;
            textTN = view.FindViewById<Android.Widget.TextView>(Resource.Id.text_tN_stores);
            textTN.Click += TextColumn_Click;
            textRevision = view.FindViewById<Android.Widget.TextView>(Resource.Id.text_revision_stores);
            textRevision.Click += TextColumn_Click;
            textPrevencion = view.FindViewById<Android.Widget.TextView>(Resource.Id.text_prevencion_stores);
            textPrevencion.Click += TextColumn_Click;
            textStatus = view.FindViewById<Android.Widget.TextView>(Resource.Id.text_status_stores);
            textStatus.Click += TextColumn_Click;

            recyclerView = view.FindViewById<RecyclerView>(Resource.Id.recyclerview_stores);
            // A LinearLayoutManager lays the records out as a single vertical list.
            layoutManager = new LinearLayoutManager(Activity);
            recyclerView.SetLayoutManager(layoutManager);

            refreshStores = view.FindViewById<SwipeRefreshLayout>(Resource.Id.swiperefresh_stores);
            // The spinner is cleared as soon as LocalRefresh returns. It does not wait for fresh
            // data to arrive through SetStores.
            refreshStores.Refresh += (o, e) =>
            {
                presenter.LocalRefresh();
                refreshStores.Refreshing = false;
            };
        }

        /// <summary>
        /// Builds a brand-new adapter on every call instead of updating the current one. The
        /// provincias and municipios read are whatever SetMasterData last stored. Row events for
        /// show, map and PDF are forwarded to the presenter with the tapped record.
        /// </summary>
        public void SetStores(IEnumerable<Pajera> filtered)
        {
            adapter = new StoresAdapter(Context, filtered, provincias, municipios);
            adapter.ShowClick += (object o, Pajera store) => {
                presenter.ShowStore(store);
            };
            adapter.MapClick += (object o, Pajera store) => {
                presenter.OpenMapStore(store);
            };
            adapter.PdfClick += (object o, Pajera store) => {
                presenter.OpenPdfStore(store);
            };
            // The adapter is built on the calling thread, but attaching it to the RecyclerView is
            // posted to the UI thread through the view's message queue.
            recyclerView.Post(() =>
            {
                recyclerView.SetAdapter(adapter);
                adapter.NotifyDataSetChanged();
            });
        }

        /// <summary>
        /// Defaults to All, which covers buttonAllStrore and any sender that matches none of the
        /// other cards. The presenter is notified first, then the cards are restyled locally.
        /// </summary>
        private void ButtonStatus_Click(object sender, EventArgs e)
        {
            StatusType statusSelected = StatusType.All;
            if (sender.Equals(buttonActiveStrore))
            {
                statusSelected = StatusType.Active;
            }
            else if (sender.Equals(buttonPendingStrore))
            {
                statusSelected = StatusType.Pending;
            }
            else if (sender.Equals(buttonFinishStrore))
            {
                statusSelected = StatusType.Finish;
            }

            presenter.StatusSelected(statusSelected);
            UpdateStatusButton(statusSelected);
        }

        /// <summary>
        /// Defaults to BRIVIE, which covers the Briviesca card. The plant cards map to BRIVIE,
        /// MIAJAD and BIOSAN.
        /// </summary>
        private void ButtonPlant_Click(object sender, EventArgs e)
        {
            Plants selectedPlant = Plants.BRIVIE;

            if (sender.Equals(buttonMiajadasStrore))
            {
                selectedPlant = Plants.MIAJAD;
            }
            else if (sender.Equals(buttonSanguesaStrore))
            {
                selectedPlant = Plants.BIOSAN;
            }

            presenter.PlantSelected(selectedPlant);
            UpdatePlantsButton(selectedPlant);
        }

        /// <summary>
        /// Entry point for the presenter to show a status chosen elsewhere. It restyles the cards
        /// in the same way a tap does.
        /// </summary>
        public void SetStatus(StatusType selectedStatus)
        {
            UpdateStatusButton(selectedStatus);
        }

        /// <summary>
        /// Entry point for the presenter to show a plant chosen elsewhere. It uses the same
        /// restyling as ButtonPlant_Click.
        /// </summary>
        public void SetPlant(Plants selectedPlant)
        {
            UpdatePlantsButton(selectedPlant);
        }

        /// <summary>
        /// First resets all four status cards to enabled with their default color lists, then
        /// disables the chosen card and whitens its two texts. A disabled card ignores taps, so
        /// tapping the active status again does not notify the presenter. Unlike UpdatePlantsButton
        /// this runs directly on the calling thread, not through Post.
        /// </summary>
        private void UpdateStatusButton(StatusType status)
        {
            buttonAllStrore.Enabled = true;
            textAllStrore.SetTextColor(ContextCompat.GetColorStateList(Context, 2131034356));
            textAll2Strore.SetTextColor(ContextCompat.GetColorStateList(Context, 2131034357));
            buttonActiveStrore.Enabled = true;
            textActiveStrore.SetTextColor(ContextCompat.GetColorStateList(Context, 2131034356));
            textActive2Strore.SetTextColor(ContextCompat.GetColorStateList(Context, 2131034357));
            buttonPendingStrore.Enabled = true;
            textPendingStrore.SetTextColor(ContextCompat.GetColorStateList(Context, 2131034356));
            textPending2Strore.SetTextColor(ContextCompat.GetColorStateList(Context, 2131034357));
            buttonFinishStrore.Enabled = true;
            textFinishStrore.SetTextColor(ContextCompat.GetColorStateList(Context, 2131034356));
            textFinish2Strore.SetTextColor(ContextCompat.GetColorStateList(Context, 2131034357));

            // Inside this method the local textStatus hides the field of the same name, which is
            // the status column header. Assignments here never touch that header.
            Android.Widget.TextView textStatus = null;
            Android.Widget.TextView text2Status = null;
            switch (status)
            {
                case StatusType.All:
                    buttonAllStrore.Enabled = false;
                    textStatus = textAllStrore;
                    text2Status = textAll2Strore;
                    break;
                case StatusType.Active:
                    buttonActiveStrore.Enabled = false;
                    textStatus = textActiveStrore;
                    text2Status = textActive2Strore;
                    break;
                case StatusType.Pending:
                    buttonPendingStrore.Enabled = false;
                    textStatus = textPendingStrore;
                    text2Status = textPending2Strore;
                    break;
                case StatusType.Finish:
                    buttonFinishStrore.Enabled = false;
                    textStatus = textFinishStrore;
                    text2Status = textFinish2Strore;
                    break;
            }
            // The null checks cover a StatusType value that matches no case. In that case every
            // card stays enabled and keeps its default colors.
            if (textStatus != null)
            {
                textStatus.SetTextColor(Android.Graphics.Color.White);
            }
            if (text2Status != null)
            {
                text2Status.SetTextColor(Android.Graphics.Color.White);
            }
        }

        /// <summary>
        /// Same reset-then-highlight pattern as UpdateStatusButton, with the plant image also
        /// swapped between two drawables. The work is posted through the fragment's View, so it
        /// needs the view to exist when this is called.
        /// </summary>
        private void UpdatePlantsButton(Plants plant)
        {
            View.Post(() =>
            {
                buttonBriviescaStrore.Enabled = true;
                imgBriviescaStrore.SetImageResource(2131165443);
                textBriviescaStrore.SetTextColor(ContextCompat.GetColorStateList(Context, 2131034356));
                textBriviesca2Strore.SetTextColor(ContextCompat.GetColorStateList(Context, 2131034357));
                buttonMiajadasStrore.Enabled = true;
                imgMiajadasStrore.SetImageResource(2131165443);
                textMiajadasStrore.SetTextColor(ContextCompat.GetColorStateList(Context, 2131034356));
                textMiajadas2Strore.SetTextColor(ContextCompat.GetColorStateList(Context, 2131034357));
                buttonSanguesaStrore.Enabled = true;
                imgSanguesaStrore.SetImageResource(2131165443);
                textSanguesaStrore.SetTextColor(ContextCompat.GetColorStateList(Context, 2131034356));
                textSanguesa2Strore.SetTextColor(ContextCompat.GetColorStateList(Context, 2131034357));

                // These locals also hide the textStatus header field, as in UpdateStatusButton.
                Android.Widget.ImageView imgStatus = null;
                Android.Widget.TextView textStatus = null;
                Android.Widget.TextView text2Status = null;
                switch (plant)
                {
                    case Plants.BRIVIE:
                        buttonBriviescaStrore.Enabled = false;
                        imgStatus = imgBriviescaStrore;
                        textStatus = textBriviescaStrore;
                        text2Status = textBriviesca2Strore;
                        break;
                    case Plants.MIAJAD:
                        buttonMiajadasStrore.Enabled = false;
                        imgStatus = imgMiajadasStrore;
                        textStatus = textMiajadasStrore;
                        text2Status = textMiajadas2Strore;
                        break;
                    case Plants.BIOSAN:
                        buttonSanguesaStrore.Enabled = false;
                        imgStatus = imgSanguesaStrore;
                        textStatus = textSanguesaStrore;
                        text2Status = textSanguesa2Strore;
                        break;
                }
                if (imgStatus != null)
                {
                    imgStatus.SetImageResource(2131165445);
                }
                if (textStatus != null)
                {
                    textStatus.SetTextColor(Android.Graphics.Color.White);
                }
                if (text2Status != null)
                {
                    text2Status.SetTextColor(Android.Graphics.Color.White);
                }
            });
        }

        /// <summary>
        /// Only stores the text. It reaches the presenter when AssingPresenterView runs, so it must
        /// be set before that.
        /// </summary>
        internal void SetInitSearchText(string searchText)
        {
            initSearchText = searchText;
        }

        /// <summary>
        /// Defaults to Almacen, which covers the textAlmacen header. Only the column is sent to the
        /// presenter, and the sort direction comes back from it through SetOrder, because the
        /// fragment itself keeps no ordering state.
        /// </summary>
        private void TextColumn_Click(object sender, EventArgs e)
        {
            OrderOption orderSelected = OrderOption.Almacen;
            if (sender.Equals(textPajera))
            {
                orderSelected = OrderOption.Pajera;
            }
            else if (sender.Equals(textMunicipio))
            {
                orderSelected = OrderOption.Municipio;
            }
            else if (sender.Equals(textProvincia))
            {
                orderSelected = OrderOption.Provincia;
            }
            else if (sender.Equals(textPaquetes))
            {
                orderSelected = OrderOption.Paquetes;
            }
            else if (sender.Equals(textTN))
            {
                orderSelected = OrderOption.TN;
            }
            else if (sender.Equals(textRevision))
            {
                orderSelected = OrderOption.Revision;
            }
            else if (sender.Equals(textPrevencion))
            {
                orderSelected = OrderOption.Prevencion;
            }
            else if (sender.Equals(textStatus))
            {
                orderSelected = OrderOption.Estado;
            }

            presenter.OrderClicked(orderSelected);
        }

        /// <summary>
        /// Resets all nine headers to a neutral color list and the ic_order_none icon, then gives
        /// the selected header a highlight color and a direction icon. The icon goes in the bottom
        /// drawable slot, the fourth argument. This is not posted, so callers must already be on
        /// the UI thread.
        /// </summary>
        public void SetOrder(OrderOption selectedOrderOption, OrderType selectedOrderType)
        {
            textAlmacen.SetTextColor(ContextCompat.GetColorStateList(Context, 2131034352));
            textAlmacen.SetCompoundDrawablesRelativeWithIntrinsicBounds(0, 0, 0, Resource.Drawable.ic_order_none);
            textPajera.SetTextColor(ContextCompat.GetColorStateList(Context, 2131034352));
            textPajera.SetCompoundDrawablesRelativeWithIntrinsicBounds(0, 0, 0, Resource.Drawable.ic_order_none);
            textMunicipio.SetTextColor(ContextCompat.GetColorStateList(Context, 2131034352));
            textMunicipio.SetCompoundDrawablesRelativeWithIntrinsicBounds(0, 0, 0, Resource.Drawable.ic_order_none);
            textProvincia.SetTextColor(ContextCompat.GetColorStateList(Context, 2131034352));
            textProvincia.SetCompoundDrawablesRelativeWithIntrinsicBounds(0, 0, 0, Resource.Drawable.ic_order_none);
            textPaquetes.SetTextColor(ContextCompat.GetColorStateList(Context, 2131034352));
            textPaquetes.SetCompoundDrawablesRelativeWithIntrinsicBounds(0, 0, 0, Resource.Drawable.ic_order_none);
            textTN.SetTextColor(ContextCompat.GetColorStateList(Context, 2131034352));
            textTN.SetCompoundDrawablesRelativeWithIntrinsicBounds(0, 0, 0, Resource.Drawable.ic_order_none);
            textRevision.SetTextColor(ContextCompat.GetColorStateList(Context, 2131034352));
            textRevision.SetCompoundDrawablesRelativeWithIntrinsicBounds(0, 0, 0, Resource.Drawable.ic_order_none);
            textPrevencion.SetTextColor(ContextCompat.GetColorStateList(Context, 2131034352));
            textPrevencion.SetCompoundDrawablesRelativeWithIntrinsicBounds(0, 0, 0, Resource.Drawable.ic_order_none);
            textStatus.SetTextColor(ContextCompat.GetColorStateList(Context, 2131034352));
            textStatus.SetCompoundDrawablesRelativeWithIntrinsicBounds(0, 0, 0, Resource.Drawable.ic_order_none);


            // An OrderOption with no case leaves textSelected null, so every header stays neutral
            // and no arrow is shown.
            Android.Widget.TextView textSelected = null;
            switch (selectedOrderOption)
            {
                case OrderOption.Almacen:
                    textSelected = textAlmacen;
                    break;
                case OrderOption.Pajera:
                    textSelected = textPajera;
                    break;
                case OrderOption.Municipio:
                    textSelected = textMunicipio;
                    break;
                case OrderOption.Provincia:
                    textSelected = textProvincia;
                    break;
                case OrderOption.Paquetes:
                    textSelected = textPaquetes;
                    break;
                case OrderOption.TN:
                    textSelected = textTN;
                    break;
                case OrderOption.Revision:
                    textSelected = textRevision;
                    break;
                case OrderOption.Prevencion:
                    textSelected = textPrevencion;
                    break;
                case OrderOption.Estado:
                    textSelected = textStatus;
                    break;
            }
            if (textSelected != null)
            {
                textSelected.SetTextColor(ContextCompat.GetColorStateList(Context, 2131034162));
            }
            // Any OrderType other than Ascending gets the descending icon.
            if (selectedOrderType == OrderType.Ascending)
            {
                if (textSelected != null)
                {
                    textSelected.SetCompoundDrawablesRelativeWithIntrinsicBounds(0, 0, 0, Resource.Drawable.ic_order_asc);
                }
            }
            else
            {
                if (textSelected != null)
                {
                    textSelected.SetCompoundDrawablesRelativeWithIntrinsicBounds(0, 0, 0, Resource.Drawable.ic_order_desc);
                }
            }
        }

        /// <summary>
        /// Posted to the UI thread. A plant card is shown only if the plants list holds a Planta
        /// whose PlantaCod equals the card's code exactly, since string.Equals is ordinal and
        /// case-sensitive. Otherwise the card is set to Gone and takes no layout space. The All
        /// card shows the sum of the three counts. For example, active 3, pending 2 and finish 5
        /// give All 10.
        /// </summary>
        public void SetStoresInfo(int active, int pending, int finish)
        {
            View.Post(() =>
            {
                // This throws if plants is still null or if any PlantaCod is null, so
                // SetMasterData must have supplied valid data.
                if (plants.FirstOrDefault(x => x.PlantaCod.Equals("BRIVIE")) != null)
                {
                    buttonBriviescaStrore.Visibility = Android.Views.ViewStates.Visible;
                }
                else
                {
                    buttonBriviescaStrore.Visibility = Android.Views.ViewStates.Gone;
                }
                if (plants.FirstOrDefault(x => x.PlantaCod.Equals("MIAJAD")) != null)
                {
                    buttonMiajadasStrore.Visibility = Android.Views.ViewStates.Visible;
                }
                else
                {
                    buttonMiajadasStrore.Visibility = Android.Views.ViewStates.Gone;
                }
                if (plants.FirstOrDefault(x => x.PlantaCod.Equals("BIOSAN")) != null)
                {
                    buttonSanguesaStrore.Visibility = Android.Views.ViewStates.Visible;
                }
                else
                {
                    buttonSanguesaStrore.Visibility = Android.Views.ViewStates.Gone;
                }

                // The All total is computed here and not passed in, so it always equals the sum of
                // the three counts shown beside it.
                textAllStrore.Text = (active + pending + finish).ToString();
                textActiveStrore.Text = active.ToString();
                textPendingStrore.Text = pending.ToString();
                textFinishStrore.Text = finish.ToString();
            });
        }

        /// <summary>
        /// Resolves to the export path for the store, or null when permission is refused. Only the
        /// folder is created here, never the PDF itself.
        /// </summary>
        public async System.Threading.Tasks.Task<string> GetPDFPathForStore(Pajera store)
        {
            return await ShowRequestFilePermissionsDialog(store);
        }

        private async System.Threading.Tasks.Task<string> ShowRequestFilePermissionsDialog(Pajera store)
        {
            PermissionHelperDialogFragment dialog;
            // Tiramisu is API 33. From that level on, only ReadMediaImages is requested, and below
            // it the two external-storage permissions are requested.
            if ((int)Android.OS.Build.VERSION.SdkInt >= (int)Android.OS.BuildVersionCodes.Tiramisu)
            {
                dialog = PermissionHelperDialogFragment.NewInstance(_requestFilePermissions33);
            }
            else
            {
                dialog = PermissionHelperDialogFragment.NewInstance(_requestFilePermissions);
            }

            // Awaits the dialog's result. "PERMISSION_DIALOG" is the fragment tag it is shown
            // under.
            bool permissionGranted = await dialog.ShowRequestPermissionsAsync(Activity, FragmentManager, "PERMISSION_DIALOG");

            if (!permissionGranted)
            {
                // The keys are passed as they stand to ShowDialog. The null return tells the
                // caller that no path is available.
                ShowDialog("action_no_permissions", "msg_ok");
                return null;
            }
            // Files go under the app-specific external files dir in a "Ralsaren-DPT" subfolder.
            // Mkdirs is harmless when the folder already exists, so calling it on every request is
            // fine. The name is built from the plant and the store code, so exporting the same
            // store twice resolves to the same path.
            Java.IO.File documentsDir = new Java.IO.File(Android.App.Application.Context.GetExternalFilesDir(""), "Ralsaren-DPT");
            documentsDir.Mkdirs();
            // For example, if store.Plant renders as BRIVIE and PAJE_CODPAJERAPLANTA is 123, the
            // file is Ralsaren-DPT/Pajera_BRIVIE_123.pdf.
            Java.IO.File file = new Java.IO.File(documentsDir, "Pajera_" + store.Plant.ToString() + "_" + store.PAJE_CODPAJERAPLANTA + ".pdf");
            return file.AbsolutePath;
        }

        /// <summary>
        /// Returns true for any existing entry at the path, and Java's File.exists also reports
        /// true for a directory.
        /// </summary>
        public bool FileExist(string path)
        {
            Java.IO.File file = new Java.IO.File(path);
            if (file.Exists())
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// The boolean result of Delete is ignored. A missing file just leaves nothing to delete,
        /// without any error.
        /// </summary>
        public void FileDelete(string path)
        {
            Java.IO.File file = new Java.IO.File(path);
            file.Delete();
        }

        /// <summary>
        /// Does nothing when the file is missing. Otherwise it turns the file into a content URI
        /// through the FileProvider whose authority is DomainConstants.MyFileProvider. That
        /// authority must match a provider declared in the app manifest, or GetUriForFile throws.
        /// It then opens an ACTION_VIEW for application/pdf inside a chooser with an empty title.
        /// </summary>
        public void SharePDF(string path)
        {
            Java.IO.File file = new Java.IO.File(path);
            if (file.Exists())
            {
                string packageName = DomainConstants.MyFileProvider;
                Android.Net.Uri uri = AndroidX.Core.Content.FileProvider.GetUriForFile(Activity, packageName, file);
                Android.Content.Intent target = new Android.Content.Intent(Android.Content.Intent.ActionView);
                target.SetDataAndType(uri, "application/pdf");
                target.SetFlags(Android.Content.ActivityFlags.NewTask);
                // Read access is granted on the viewing intent itself, so the app chosen to open
                // the file can read the content URI.
                target.AddFlags(Android.Content.ActivityFlags.GrantReadUriPermission);

                Android.Content.Intent intent = Android.Content.Intent.CreateChooser(target, "");

                try
                {
                    // Each package that the package manager resolves for the chooser intent is
                    // also given explicit read and write grants on the URI.
                    IList<Android.Content.PM.ResolveInfo> resInfoList = Activity.PackageManager.QueryIntentActivities(intent, Android.Content.PM.PackageInfoFlags.MatchDefaultOnly);
                    foreach (Android.Content.PM.ResolveInfo resolveInfo in resInfoList)
                    {
                        string packageName2 = resolveInfo.ActivityInfo.PackageName;
                        Activity.GrantUriPermission(packageName2, uri, Android.Content.ActivityFlags.GrantWriteUriPermission | Android.Content.ActivityFlags.GrantReadUriPermission);
                    }

                    // If no activity can handle the intent, the ActivityNotFoundException below is
                    // caught and the call returns without showing anything.
                    StartActivity(intent);
                }
                catch (Android.Content.ActivityNotFoundException)
                {

                }
            }
        }

        /// <summary>
        /// Stores the plant list and the two lookups. SetStoresInfo reads plants and SetStores
        /// passes the dictionaries to the adapter, so this must run before both.
        /// </summary>
        public void SetMasterData(IEnumerable<Planta> plants, Dictionary<string, Provincia> provincias, Dictionary<string, Municipio> municipios)
        {
            this.municipios = municipios;
            this.provincias = provincias;
            this.plants = plants;
        }

        /// <summary>
        /// Attachment photos are looked up by DgadNombre plus ".jpg" in the shared Ralsaren-DPT
        /// folder.
        /// </summary>
        public bool FileExist(Adjunto file)
        {
            // Because Mkdirs runs here too, even a plain existence check creates the Ralsaren-DPT
            // folder.
            Java.IO.File documentsDir = new Java.IO.File(Android.App.Application.Context.GetExternalFilesDir(""), "Ralsaren-DPT");
            documentsDir.Mkdirs();
            // For example, an Adjunto whose DgadNombre is foto1 maps to Ralsaren-DPT/foto1.jpg.
            Java.IO.File fileAdjunto = new Java.IO.File(documentsDir, file.DgadNombre + ".jpg");
            if (fileAdjunto.Exists())
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Returns the whole attachment image as a Base64 string. It uses the same file name rule
        /// as FileExist(Adjunto), and the StreamReader constructor throws FileNotFoundException
        /// when the file is missing, so callers check FileExist first.
        /// </summary>
        public string ReadFile(Adjunto file)
        {
            Java.IO.File documentsDir = new Java.IO.File(Android.App.Application.Context.GetExternalFilesDir(""), "Ralsaren-DPT");
            documentsDir.Mkdirs();
            Java.IO.File fileAdjunto = new Java.IO.File(documentsDir, file.DgadNombre + ".jpg");
            using (var streamReader = new StreamReader(fileAdjunto.AbsolutePath))
            {
                byte[] imageBytes = null;
                using (var memstream = new MemoryStream())
                {
                    // Only BaseStream is copied, and nothing has been read through the reader yet,
                    // so the bytes come out unchanged with no text decoding.
                    streamReader.BaseStream.CopyTo(memstream);
                    imageBytes = memstream.ToArray();
                }
                // Base64 turns every 3 bytes into 4 characters, so a 3,000-byte image becomes a
                // 4,000-character string.
                return Convert.ToBase64String(imageBytes);
            }
        }
    }
}
