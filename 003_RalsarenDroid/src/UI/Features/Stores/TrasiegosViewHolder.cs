/*
 * Holds the cell views for one TrasiegoInfo row and turns taps on its two icons into position
 * callbacks for the adapter. The adapter fills the text views and the check icon on each bind. The
 * holder itself keeps no row data, only the views and the listeners.
 */
using System;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using AndroidX.RecyclerView.Widget;

namespace Ralsaren.Droid.UI.Features.Stores
{
    public class TrasiegosViewHolder : RecyclerView.ViewHolder
    {
        public TextView TextTicket { get; private set; }
        public TextView TextCreate { get; private set; }
        public TextView TextCompany { get; private set; }
        public TextView TextBiomasa { get; private set; }
        public TextView TextPacas { get; private set; }
        public TextView TextPaquete { get; private set; }
        public TextView TextDestino { get; private set; }
        public ImageView ImgShow { get; private set; }
        public ImageView ImgCheck { get; private set; }

        /// <summary>
        /// The IDs are looked up in the inflated cell view passed in, not in the screen's header
        /// row, even where the ID names match. Listeners are attached once here and reused for
        /// every row the holder is recycled into.
        /// </summary>
        public TrasiegosViewHolder(View view, Action<int> listenerShow, Action<int> listenerPrint) : base(view)
        {
            TextTicket = view.FindViewById<TextView>(Resource.Id.textTicket);
            TextCreate = view.FindViewById<TextView>(Resource.Id.textCreate);
            TextCompany = view.FindViewById<TextView>(Resource.Id.textCompany);
            TextBiomasa = view.FindViewById<TextView>(Resource.Id.textBiomasa);
            TextPacas = view.FindViewById<TextView>(Resource.Id.textPacas);
            TextPaquete = view.FindViewById<TextView>(Resource.Id.textPaquete);
            TextDestino = view.FindViewById<TextView>(Resource.Id.textDestino);
            ImgShow = view.FindViewById<ImageView>(Resource.Id.imgShow);
            ImgCheck = view.FindViewById<ImageView>(Resource.Id.imgCheck);

            // LayoutPosition is read at tap time rather than captured at bind time, so a recycled
            // holder reports the row it currently shows.
            ImgShow.Click += (sender, e) => listenerShow(base.LayoutPosition);
            ImgCheck.Click += (sender, e) => listenerPrint(base.LayoutPosition);
        }
    }
}
