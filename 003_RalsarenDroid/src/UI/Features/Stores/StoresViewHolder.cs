/*
 * Holds the views of one store row so the adapter can fill them without searching the layout on
 * each bind. The constructor finds each view once by its resource id and wires the show, map and
 * PDF icons to the callbacks it receives. Each tap passes the holder's current layout position,
 * which the adapter turns back into an element.
 */
using Ralsaren.Domain.Utils;
using Android.App;
using Android.Gms.Maps.Model;
using Android.Graphics;
using Android.Text;
using Android.Views;
using Android.Widget;
using AndroidX.Core.Content;
using AndroidX.Core.Widget;
using AndroidX.Fragment.App;
using AndroidX.RecyclerView.Widget;
using System;

namespace Ralsaren.Droid.UI.Features.Stores
{
    public class StoresViewHolder : RecyclerView.ViewHolder
    {
        /// <summary>
        /// Setters are private: the views are fixed at construction, and the adapter only reads
        /// these properties to set content.
        /// </summary>
        public TextView TextAlmacen { get; private set; }
        public TextView TextPajera { get; private set; }
        public TextView TextMunicipio { get; private set; }
        public TextView TextProvincia { get; private set; }
        public TextView TextPaquetes { get; private set; }
        public TextView TextTN { get; private set; }
        public TextView TextRevision { get; private set; }
        public TextView TextPrevencion { get; private set; }
        public ImageView ImgPrevencion { get; private set; }
        public ImageView ImgStatus { get; private set; }
        public ImageView ImgShow { get; private set; }
        public ImageView ImgMap { get; private set; }
        public ImageView ImgPdf { get; private set; }

        public StoresViewHolder(View view, Action<int> listenerShow, Action<int> listenerMap, Action<int> listenerPdf) : base(view)
        {
            TextAlmacen = view.FindViewById<TextView>(Resource.Id.stores_list_item_text_almacen);
            TextPajera = view.FindViewById<TextView>(Resource.Id.stores_list_item_text_pajera);
            TextMunicipio = view.FindViewById<TextView>(Resource.Id.stores_list_item_text_municipio);
            TextProvincia = view.FindViewById<TextView>(Resource.Id.stores_list_item_text_provincia);
            TextPaquetes = view.FindViewById<TextView>(Resource.Id.stores_list_item_text_paquetes);
            TextTN = view.FindViewById<TextView>(Resource.Id.stores_list_item_text_tn);
            TextRevision = view.FindViewById<TextView>(Resource.Id.stores_list_item_text_revision);
            TextPrevencion = view.FindViewById<TextView>(Resource.Id.stores_list_item_text_prevencion);
            ImgPrevencion = view.FindViewById<ImageView>(Resource.Id.stores_list_item_img_prevencion);
            ImgStatus = view.FindViewById<ImageView>(Resource.Id.stores_list_item_img_status);
            ImgShow = view.FindViewById<ImageView>(Resource.Id.stores_list_item_img_show);
            ImgMap = view.FindViewById<ImageView>(Resource.Id.stores_list_item_img_map);
            ImgPdf = view.FindViewById<ImageView>(Resource.Id.stores_list_item_img_pdf);

            // LayoutPosition is read when the tap happens, not captured now, so a holder recycled
            // for another row reports its new position; the handlers are attached once per holder
            // because the constructor runs once.
            ImgShow.Click += (sender, e) => listenerShow(base.LayoutPosition);
            ImgMap.Click += (sender, e) => listenerMap(base.LayoutPosition);
            ImgPdf.Click += (sender, e) => listenerPdf(base.LayoutPosition);
        }
    }
}
