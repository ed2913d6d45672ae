/*
 * Shows a list of TrasiegoInfo records that can be filtered by plant and by type, ordered by
 * column, and checked for printing. AssingViews finds the widgets and wires them. Clicks are
 * forwarded to TrasiegosListPresenter, which calls back SetTrasiegos, SetTipoTrasiego, SetPlant,
 * SetOrder, SetTrasiegosInfo and SetMasterData to redraw. Each highlight method first resets every
 * button in its group, then marks the chosen one. The main presenter and the initial search text
 * are stored first and passed on only in AssingPresenterView.
 */
using Ralsaren.Domain.Model;
using static Ralsaren.Domain.Model.Pajera;
using Ralsaren.Domain.Model.StoreModel;
using Ralsaren.Presentation.UI.Features.Main;
using Ralsaren.Presentation.UI.Features.TrasiegosList;
using Android.Content.Res;
using Android.Graphics;
using Android.OS;
using Android.Views;
using Android.Widget;
using AndroidX.Core.Content;
using AndroidX.RecyclerView.Widget;
using AndroidX.SwipeRefreshLayout.Widget;
using Droid.UI;
using Presentation.UI.Base;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Ralsaren.Droid.UI.Features.Stores
{
    public class TrasiegosListFragment : BaseFragment<TrasiegosListPresenter>, TrasiegosListUI
    {
        /// <summary>
        /// Plant selector group: a clickable container, a background image and two text views per
        /// plant, recoloured by UpdatePlantsButton and shown or hidden by SetTrasiegosInfo.
        /// </summary>
        View buttonBriviescaList;
        ImageView imgBriviescaList;
        TextView textBriviescaList;
        TextView textBriviesca2List;
        View buttonMiajadasList;
        ImageView imgMiajadasList;
        TextView textMiajadasList;
        TextView textMiajadas2List;
        View buttonSanguesaList;
        ImageView imgSanguesaList;
        TextView textSanguesaList;
        TextView textSanguesa2List;
        /// <summary>
        /// Type filter group: the first text view of each button receives the count from
        /// SetTrasiegosInfo, and both text views are recoloured by UpdateStatusButton.
        /// </summary>
        View buttonAll;
        TextView textAll;
        TextView textAll2;
        View buttonDescargas;
        TextView textDescargas;
        TextView textDescargas2;
        View buttonCambiados;
        TextView textCambiados;
        TextView textCambiados2;
        View buttonRecolocados;
        TextView textRecolocados;
        TextView textRecolocados2;
        View buttonCompleto;
        TextView textCompleto;
        TextView textCompleto2;
        View buttonNew;
        /// <summary>
        /// Column headers: a tap asks the presenter to order by that column, and SetOrder marks the
        /// active column and its direction.
        /// </summary>
        TextView textTicket;
        TextView textCreate;
        TextView textCompany;
        TextView textBiomasa;
        TextView textPacas;
        TextView textPaquete;
        TextView textDestino;
        /// <summary>
        /// A tap sends the adapter's checked rows to the presenter. Its icon switches between
        /// enabled and disabled as rows are checked or unchecked.
        /// </summary>
        ImageView imgPrint;
        RecyclerView recyclerView;
        RecyclerView.LayoutManager layoutManager;
        SwipeRefreshLayout refreshStores;
        /// <summary>
        /// Replaced on every SetTrasiegos call, so the print selection kept inside it starts empty
        /// again whenever new rows arrive.
        /// </summary>
        TrasiegosListAdapter adapter;
        /// <summary>
        /// Set by SetMasterData and read inside the action that SetTrasiegosInfo posts to decide
        /// which plant buttons are visible.
        /// </summary>
        IEnumerable<Planta> plants;

        /// <summary>
        /// Kept only to be handed to the list presenter in AssingPresenterView.
        /// </summary>
        MainPresenter mainPresenter;

        /// <summary>
        /// Kept only to be handed to the list presenter in AssingPresenterView.
        /// </summary>
        string initSearchText;

        public static TrasiegosListFragment NewInstance()
        {
            return new TrasiegosListFragment();
        }

        /// <summary>
        /// Only stores the presenter; it reaches TrasiegosListPresenter in AssingPresenterView, so
        /// it has to be set before that runs.
        /// </summary>
        public void SetMainPresenter(MainPresenter presenter)
        {
            this.mainPresenter = presenter;
        }

        protected override void AssingPresenterView()
        {
            // The view is attached before the main presenter and search text are passed, so the
            // presenter already has its view when it receives them.
            presenter.View = this;
           
            presenter.SetMainPresenter(mainPresenter);
            presenter.SetInitSearchText(initSearchText);
        }

        protected override int GetFragmentLayout()
        {
            return Resource.Layout.fragment_trasiego_list;
        }

        /// <summary>
        /// Plant buttons share ButtonPlant_Click, type buttons share ButtonStatus_Click, and
        /// headers share TextColumn_Click. Each shared handler tells the source apart by comparing
        /// sender with the stored fields, so those fields must be assigned before any click
        /// arrives.
        /// </summary>
        protected override void AssingViews(View view)
        {
            buttonBriviescaList = view.FindViewById(Resource.Id.buttonBriviescaList);
            buttonBriviescaList.Click += ButtonPlant_Click;
            imgBriviescaList = view.FindViewById<ImageView>(Resource.Id.imgBriviescaList);
            textBriviescaList = view.FindViewById<TextView>(Resource.Id.textBriviescaList);
            textBriviesca2List = view.FindViewById<TextView>(Resource.Id.textBriviesca2List);
            buttonMiajadasList = view.FindViewById(Resource.Id.buttonMiajadasList);
            buttonMiajadasList.Click += ButtonPlant_Click;
            imgMiajadasList = view.FindViewById<ImageView>(Resource.Id.imgMiajadasList);
            textMiajadasList = view.FindViewById<TextView>(Resource.Id.textMiajadasList);
            textMiajadas2List = view.FindViewById<TextView>(Resource.Id.textMiajadas2List);
            buttonSanguesaList = view.FindViewById(Resource.Id.buttonSanguesaList);
            buttonSanguesaList.Click += ButtonPlant_Click;
            imgSanguesaList = view.FindViewById<ImageView>(Resource.Id.imgSanguesaList);
            textSanguesaList = view.FindViewById<TextView>(Resource.Id.textSanguesaList);
            textSanguesa2List = view.FindViewById<TextView>(Resource.Id.textSanguesa2List);
            buttonAll = view.FindViewById(Resource.Id.buttonAll);
            buttonAll.Click += ButtonStatus_Click;
            textAll = view.FindViewById<TextView>(Resource.Id.textAll);
            textAll2 = view.FindViewById<TextView>(Resource.Id.textAll2);
            buttonDescargas = view.FindViewById(Resource.Id.buttonDescargas);
            buttonDescargas.Click += ButtonStatus_Click;
            textDescargas = view.FindViewById<TextView>(Resource.Id.textDescargas);
            textDescargas2 = view.FindViewById<TextView>(Resource.Id.textDescargas2);
            buttonCambiados = view.FindViewById(Resource.Id.buttonCambiados);
            buttonCambiados.Click += ButtonStatus_Click;
            textCambiados = view.FindViewById<TextView>(Resource.Id.textCambiados);
            textCambiados2 = view.FindViewById<TextView>(Resource.Id.textCambiados2);
            buttonRecolocados = view.FindViewById(Resource.Id.buttonRecolocados);
            buttonRecolocados.Click += ButtonStatus_Click;
            textRecolocados = view.FindViewById<TextView>(Resource.Id.textRecolocados);
            textRecolocados2 = view.FindViewById<TextView>(Resource.Id.textRecolocados2);
            buttonCompleto = view.FindViewById(Resource.Id.buttonCompleto);
            buttonCompleto.Click += ButtonStatus_Click;
            textCompleto = view.FindViewById<TextView>(Resource.Id.textCompleto);
            textCompleto2 = view.FindViewById<TextView>(Resource.Id.textCompleto2);
            buttonNew = view.FindViewById(Resource.Id.buttonNew);
            // Creating a new record is left entirely to the presenter.
            buttonNew.Click += (o, e) => { presenter.NewClicked(); };
            textTicket = view.FindViewById<TextView>(Resource.Id.textTicket);
            textTicket.Click += TextColumn_Click;
            textCreate = view.FindViewById<TextView>(Resource.Id.textCreate);
            textCreate.Click += TextColumn_Click;
            textCompany = view.FindViewById<TextView>(Resource.Id.textCompany);
            textCompany.Click += TextColumn_Click;
            textBiomasa = view.FindViewById<TextView>(Resource.Id.textBiomasa);
            textBiomasa.Click += TextColumn_Click;
            textPacas = view.FindViewById<TextView>(Resource.Id.textPacas);
            textPacas.Click += TextColumn_Click;
            textPaquete = view.FindViewById<TextView>(Resource.Id.textPaquete);
            textPaquete.Click += TextColumn_Click;
            textDestino = view.FindViewById<TextView>(Resource.Id.textDestino);
            textDestino.Click += TextColumn_Click;
            imgPrint = view.FindViewById<ImageView>(Resource.Id.imgPrint);
            // Printing is requested only when at least one row is checked; with an empty selection
            // a tap does nothing.
            imgPrint.Click += (o, e) => 
            {
                IEnumerable<TrasiegoInfo> list = adapter.GetPrintList();
                if (list.Count() > 0)
                {
                    presenter.PrintTrasiegos(list);
                }
            };
            recyclerView = view.FindViewById<RecyclerView>(Resource.Id.recyclerStores);
            // A LinearLayoutManager lays rows out one under another in a single scrolling column.
            layoutManager = new LinearLayoutManager(Activity);
            recyclerView.SetLayoutManager(layoutManager);
            refreshStores = view.FindViewById<SwipeRefreshLayout>(Resource.Id.refreshStores);
            // The spinner is cleared as soon as LocalRefresh returns, so its visibility does not
            // track when new rows are delivered.
            refreshStores.Refresh += (o, e) => { presenter.LocalRefresh(); refreshStores.Refreshing = false; };
        }

        /// <summary>
        /// Builds a fresh adapter for each new set of rows and connects its events. Row taps go to
        /// the presenter, and selection changes switch the print icon. The adapter swap is posted
        /// to the RecyclerView so it runs on the UI thread's queue regardless of the calling
        /// thread.
        /// </summary>
        public void SetTrasiegos(IEnumerable<TrasiegoInfo> filtered)
        {
            adapter = new TrasiegosListAdapter(this.Context, filtered);
            adapter.ShowClick += (o, trasiego) => { presenter.ShowTrasiego(trasiego); };
            // The icon follows the selection size: an empty list shows ic_printer_disable, one or
            // more checked rows show ic_printer.
            adapter.PrintClick += (o, list) => {
                if (list.Count() > 0)
                {
                    imgPrint.SetImageResource(Resource.Drawable.ic_printer);
                }
                else
                {
                    imgPrint.SetImageResource(Resource.Drawable.ic_printer_disable);
                }
            };
            recyclerView.Post(new Action(() =>
            {
                recyclerView.SetAdapter(adapter);
                adapter.NotifyDataSetChanged();
            }));
        }

        /// <summary>
        /// Maps the tapped button to a type constant. buttonAll, and any sender not matched, falls
        /// through to TIPO_TRASIEGO_ALL. The presenter is told first, then the highlight is updated
        /// locally.
        /// </summary>
        void ButtonStatus_Click(object sender, EventArgs e)
        {
            int tipoTrasiego = TrasiegoInfo.TIPO_TRASIEGO_ALL;
            if (sender.Equals(buttonDescargas))
            {
                tipoTrasiego = TrasiegoInfo.TIPO_TRASIEGO_DESCARGAR;
            }
            else if (sender.Equals(buttonCambiados))
            {
                tipoTrasiego = TrasiegoInfo.TIPO_TRASIEGO_CAMBIAR;
            }
            else if (sender.Equals(buttonRecolocados))
            {
                tipoTrasiego = TrasiegoInfo.TIPO_TRASIEGO_RECOLOCAR;
            }
            else if (sender.Equals(buttonCompleto))
            {
                tipoTrasiego = TrasiegoInfo.TIPO_TRASIEGO_COMPLETAR;
            }
            presenter.TipoTrasiegoSelected(tipoTrasiego);
            UpdateStatusButton(tipoTrasiego);
        }

        /// <summary>
        /// Maps the tapped button to a plant. buttonBriviescaList, and any sender not matched,
        /// falls through to the BRIVIE default. The presenter is told, then the highlight is
        /// redrawn.
        /// </summary>
        void ButtonPlant_Click(object sender, EventArgs e)
        {
            Plants plant = Plants.BRIVIE;
            if (sender.Equals(buttonMiajadasList))
            {
                plant = Plants.MIAJAD;
            }
            else if (sender.Equals(buttonSanguesaList))
            {
                plant = Plants.BIOSAN;
            }
            presenter.PlantSelected(plant);
            UpdatePlantsButton(plant);
        }

        /// <summary>
        /// Unlike ButtonStatus_Click, this only redraws the highlight and does not notify the
        /// presenter, so the presenter can call it without receiving its own selection back.
        /// </summary>
        public void SetTipoTrasiego(int tipoTrasiego)
        {
            UpdateStatusButton(tipoTrasiego);
        }

        /// <summary>
        /// Redraws the plant highlight without notifying the presenter, unlike ButtonPlant_Click.
        /// </summary>
        public void SetPlant(Plants selectedPlant)
        {
            UpdatePlantsButton(selectedPlant);
        }

        /// <summary>
        /// Enables all five type buttons with their normal colours, then disables the selected one
        /// and turns its texts white. A disabled button cannot be tapped again while its filter is
        /// active. This runs directly rather than posted, so callers need to be on the UI thread.
        /// </summary>
        void UpdateStatusButton(int tipoTrasiego)
        {
            this.buttonAll.Enabled = true;
            this.textAll.SetTextColor(ContextCompat.GetColorStateList(this.Context, Resource.Color.colorMenu));
            this.textAll2.SetTextColor(ContextCompat.GetColorStateList(this.Context, Resource.Color.colorLight));

            this.buttonDescargas.Enabled = true;
            this.textDescargas.SetTextColor(ContextCompat.GetColorStateList(this.Context, Resource.Color.colorMenu));
            this.textDescargas2.SetTextColor(ContextCompat.GetColorStateList(this.Context, Resource.Color.colorLight));

            this.buttonCambiados.Enabled = true;
            this.textCambiados.SetTextColor(ContextCompat.GetColorStateList(this.Context, Resource.Color.colorMenu));
            this.textCambiados2.SetTextColor(ContextCompat.GetColorStateList(this.Context, Resource.Color.colorLight));

            this.buttonRecolocados.Enabled = true;
            this.textRecolocados.SetTextColor(ContextCompat.GetColorStateList(this.Context, Resource.Color.colorMenu));
            this.textRecolocados2.SetTextColor(ContextCompat.GetColorStateList(this.Context, Resource.Color.colorLight));

            this.buttonCompleto.Enabled = true;
            this.textCompleto.SetTextColor(ContextCompat.GetColorStateList(this.Context, Resource.Color.colorMenu));
            this.textCompleto2.SetTextColor(ContextCompat.GetColorStateList(this.Context, Resource.Color.colorLight));

            // These stay null for a value that matches no case, leaving every button enabled and
            // none highlighted.
            TextView tv = null;
            TextView tv2 = null;
            switch (tipoTrasiego)
            {
                case TrasiegoInfo.TIPO_TRASIEGO_ALL:
                    this.buttonAll.Enabled = false;
                    tv = textAll; tv2 = textAll2;
                    break;
                case TrasiegoInfo.TIPO_TRASIEGO_DESCARGAR:
                    this.buttonDescargas.Enabled = false;
                    tv = textDescargas; tv2 = textDescargas2;
                    break;
                case TrasiegoInfo.TIPO_TRASIEGO_CAMBIAR:
                    this.buttonCambiados.Enabled = false;
                    tv = textCambiados; tv2 = textCambiados2;
                    break;
                case TrasiegoInfo.TIPO_TRASIEGO_RECOLOCAR:
                    this.buttonRecolocados.Enabled = false;
                    tv = textRecolocados; tv2 = textRecolocados2;
                    break;
                case TrasiegoInfo.TIPO_TRASIEGO_COMPLETAR:
                    this.buttonCompleto.Enabled = false;
                    tv = textCompleto; tv2 = textCompleto2;
                    break;
            }

            if (tv != null) tv.SetTextColor(Color.White);
            if (tv2 != null) tv2.SetTextColor(Color.White);
        }

        /// <summary>
        /// Same reset-then-mark pattern as UpdateStatusButton, with the background image also
        /// swapped to bg_back_plant_enable for the chosen plant. The work is posted to the
        /// fragment's root view, so it runs later on the UI thread.
        /// </summary>
        void UpdatePlantsButton(Plants plant)
        {
            this.View.Post(new Action(() =>
            {
                this.buttonBriviescaList.Enabled = true;
                this.imgBriviescaList.SetImageResource(Resource.Drawable.bg_back_plant);
                this.textBriviescaList.SetTextColor(ContextCompat.GetColorStateList(this.Context, Resource.Color.colorMenu));
                this.textBriviesca2List.SetTextColor(ContextCompat.GetColorStateList(this.Context, Resource.Color.colorLight));

                this.buttonMiajadasList.Enabled = true;
                this.imgMiajadasList.SetImageResource(Resource.Drawable.bg_back_plant);
                this.textMiajadasList.SetTextColor(ContextCompat.GetColorStateList(this.Context, Resource.Color.colorMenu));
                this.textMiajadas2List.SetTextColor(ContextCompat.GetColorStateList(this.Context, Resource.Color.colorLight));

                this.buttonSanguesaList.Enabled = true;
                this.imgSanguesaList.SetImageResource(Resource.Drawable.bg_back_plant);
                this.textSanguesaList.SetTextColor(ContextCompat.GetColorStateList(this.Context, Resource.Color.colorMenu));
                this.textSanguesa2List.SetTextColor(ContextCompat.GetColorStateList(this.Context, Resource.Color.colorLight));

                ImageView imgPlanta = null;
                TextView tv1 = null;
                TextView tv2 = null;
                switch (plant)
                {
                    case Plants.BRIVIE:
                        this.buttonBriviescaList.Enabled = false;
                        imgPlanta = imgBriviescaList;
                        tv1 = textBriviescaList; tv2 = textBriviesca2List;
                        break;
                    case Plants.MIAJAD:
                        this.buttonMiajadasList.Enabled = false;
                        imgPlanta = imgMiajadasList;
                        tv1 = textMiajadasList; tv2 = textMiajadas2List;
                        break;
                    case Plants.BIOSAN:
                        this.buttonSanguesaList.Enabled = false;
                        imgPlanta = imgSanguesaList;
                        tv1 = textSanguesaList; tv2 = textSanguesa2List;
                        break;
                }

                if (imgPlanta != null) imgPlanta.SetImageResource(Resource.Drawable.bg_back_plant_enable);
                if (tv1 != null) tv1.SetTextColor(Color.White);
                if (tv2 != null) tv2.SetTextColor(Color.White);
            }));
        }
        /// <summary>
        /// Stored until AssingPresenterView forwards it, so it must be set before that runs.
        /// </summary>
        internal void SetInitSearchText(string searchText)
        {
            this.initSearchText = searchText;
        }

        /// <summary>
        /// Reports only which column was tapped. textTicket, and any sender not matched, maps to
        /// IdTicket. The order type comes back from the presenter through SetOrder.
        /// </summary>
        private void TextColumn_Click(object sender, EventArgs e)
        {
            TrasiegosListPresenter.OrderOption orderOption = TrasiegosListPresenter.OrderOption.IdTicket;
            if (sender.Equals(textCreate))
            {
                orderOption = TrasiegosListPresenter.OrderOption.Creacion;
            }
            else if (sender.Equals(textCompany))
            {
                orderOption = TrasiegosListPresenter.OrderOption.Empresa;
            }
            else if (sender.Equals(textBiomasa))
            {
                orderOption = TrasiegosListPresenter.OrderOption.TipoBiomasa;
            }
            else if (sender.Equals(textPacas))
            {
                orderOption = TrasiegosListPresenter.OrderOption.Pacas;
            }
            else if (sender.Equals(textPaquete))
            {
                orderOption = TrasiegosListPresenter.OrderOption.TipoPaquete;
            }
            else if (sender.Equals(textDestino))
            {
                orderOption = TrasiegosListPresenter.OrderOption.Destino;
            }
            presenter.OrderClicked(orderOption);
        }
        /// <summary>
        /// Resets all seven headers to colorColumn with bg_back_ticket as their bottom drawable,
        /// which is the fourth argument of the start/top/end/bottom call. The selected column is
        /// then recoloured to colorPrimary and given an arrow drawable.
        /// </summary>
        public void SetOrder(TrasiegosListPresenter.OrderOption selectedOrderOption, TrasiegosListPresenter.OrderType selectedOrderType)
        {
            this.textTicket.SetTextColor(ContextCompat.GetColorStateList(this.Context, Resource.Color.colorColumn));
            this.textTicket.SetCompoundDrawablesRelativeWithIntrinsicBounds(0, 0, 0, Resource.Drawable.bg_back_ticket);

            this.textCreate.SetTextColor(ContextCompat.GetColorStateList(this.Context, Resource.Color.colorColumn));
            this.textCreate.SetCompoundDrawablesRelativeWithIntrinsicBounds(0, 0, 0, Resource.Drawable.bg_back_ticket);

            this.textCompany.SetTextColor(ContextCompat.GetColorStateList(this.Context, Resource.Color.colorColumn));
            this.textCompany.SetCompoundDrawablesRelativeWithIntrinsicBounds(0, 0, 0, Resource.Drawable.bg_back_ticket);

            this.textBiomasa.SetTextColor(ContextCompat.GetColorStateList(this.Context, Resource.Color.colorColumn));
            this.textBiomasa.SetCompoundDrawablesRelativeWithIntrinsicBounds(0, 0, 0, Resource.Drawable.bg_back_ticket);

            this.textPacas.SetTextColor(ContextCompat.GetColorStateList(this.Context, Resource.Color.colorColumn));
            this.textPacas.SetCompoundDrawablesRelativeWithIntrinsicBounds(0, 0, 0, Resource.Drawable.bg_back_ticket);

            this.textPaquete.SetTextColor(ContextCompat.GetColorStateList(this.Context, Resource.Color.colorColumn));
            this.textPaquete.SetCompoundDrawablesRelativeWithIntrinsicBounds(0, 0, 0, Resource.Drawable.bg_back_ticket);

            this.textDestino.SetTextColor(ContextCompat.GetColorStateList(this.Context, Resource.Color.colorColumn));
            this.textDestino.SetCompoundDrawablesRelativeWithIntrinsicBounds(0, 0, 0, Resource.Drawable.bg_back_ticket);

            TextView tv = null;
            switch (selectedOrderOption)
            {
                case TrasiegosListPresenter.OrderOption.IdTicket:
                    tv = textTicket;
                    break;
                case TrasiegosListPresenter.OrderOption.Creacion:
                    tv = textCreate;
                    break;
                case TrasiegosListPresenter.OrderOption.Empresa:
                    tv = textCompany;
                    break;
                case TrasiegosListPresenter.OrderOption.TipoBiomasa:
                    tv = textBiomasa;
                    break;
                case TrasiegosListPresenter.OrderOption.Pacas:
                    tv = textPacas;
                    break;
                case TrasiegosListPresenter.OrderOption.TipoPaquete:
                    tv = textPaquete;
                    break;
                case TrasiegosListPresenter.OrderOption.Destino:
                    tv = textDestino;
                    break;
            }

            if (tv != null) tv.SetTextColor(ContextCompat.GetColorStateList(this.Context, Resource.Color.colorPrimary));

            // The arrow is picked by order type: Ascending shows ic_order_desc, and any other type
            // shows ic_order_asc.
            if (selectedOrderType == TrasiegosListPresenter.OrderType.Ascending)
            {
                if (tv != null) tv.SetCompoundDrawablesRelativeWithIntrinsicBounds(0, 0, 0, Resource.Drawable.ic_order_desc);
            }
            else
            {
                if (tv != null) tv.SetCompoundDrawablesRelativeWithIntrinsicBounds(0, 0, 0, Resource.Drawable.ic_order_asc);
            }
        }

        /// <summary>
        /// Posted to the UI thread. A plant button is shown only when plants contains an entry
        /// whose PlantaCod equals its code, matched exactly by string Equals; otherwise it is set
        /// to Gone so it takes no space. plants must have been set through SetMasterData by the
        /// time the posted action runs.
        /// </summary>
        public void SetTrasiegosInfo(int descargas, int cambiados, int recolocados, int completos)
        {
            this.View.Post(new Action(() =>
            {
                if (plants.FirstOrDefault(x => x.PlantaCod.Equals("BRIVIE")) != null)
                {
                    buttonBriviescaList.Visibility = ViewStates.Visible;
                }
                else
                {
                    buttonBriviescaList.Visibility = ViewStates.Gone;
                }

                if (plants.FirstOrDefault(x => x.PlantaCod.Equals("MIAJAD")) != null)
                {
                    buttonMiajadasList.Visibility = ViewStates.Visible;
                }
                else
                {
                    buttonMiajadasList.Visibility = ViewStates.Gone;
                }

                if (plants.FirstOrDefault(x => x.PlantaCod.Equals("BIOSAN")) != null)
                {
                    buttonSanguesaList.Visibility = ViewStates.Visible;
                }
                else
                {
                    buttonSanguesaList.Visibility = ViewStates.Gone;
                }

                // The "all" count is the sum of the four type counts. For example, 3, 2, 1 and 4
                // display as 10.
                textAll.Text = (descargas + cambiados + recolocados + completos).ToString();
                textDescargas.Text = descargas.ToString();
                textCambiados.Text = cambiados.ToString();
                textRecolocados.Text = recolocados.ToString();
                textCompleto.Text = completos.ToString();
            }));
        }

        /// <summary>
        /// Only stores the plants. Button visibility changes on the next SetTrasiegosInfo call, not
        /// here.
        /// </summary>
        public void SetMasterData(IEnumerable<Planta> plants)
        {
            this.plants = plants;
        }
    }
}
