/*
 * Binds a sequence of documents to RecyclerView rows inflated from document_item and turns a tap
 * on a row into a position passed to OnItemClick. DocumentViewHolder finds the four row widgets
 * once. It passes each click to the adapter's callback with the row's layout position at that
 * moment.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Android.Content;
using Android.Views;
using Android.Widget;
using AndroidX.RecyclerView.Widget;
using Ralsaren.Domain.Model;

namespace Ralsaren.Droid.UI.Features.DocumentList
{
    /// <summary>
    /// One row per document: name, date, plant, and a tick when it is already on the device. A
    /// tap reports the row's position in the list given.
    /// </summary>
    public class DocumentAdapter : RecyclerView.Adapter
    {
        private readonly Context context;
        /// <summary>
        /// The sequence is stored as given. ItemCount and binding enumerate it on each call, so
        /// they follow its current contents.
        /// </summary>
        private readonly IEnumerable<Document> documents;

        public event Action<int> OnItemClick;

        public DocumentAdapter(Context context, IEnumerable<Document> documents)
        {
            this.context = context;
            this.documents = documents;
        }

        public override int ItemCount => documents.Count();

        public override void OnBindViewHolder(RecyclerView.ViewHolder holder, int position)
        {
            var documentHolder = (DocumentViewHolder)holder;
            var document = documents.ElementAt(position);
            documentHolder.TextNombre.Text = document.Nombre;
            // A document without LastWriteTime shows an empty date.
            documentHolder.TextFecha.Text = document.LastWriteTime?.ToString(context.GetString(Resource.String.filter_date_format)) ?? "";
            documentHolder.TextPlanta.Text = document.PlantaCod;
            // Invisible rather than Gone, so the tick's space stays and rows keep the same layout.
            documentHolder.ImageLocal.Visibility = document.ExistLocal ? ViewStates.Visible : ViewStates.Invisible;
        }

        public override RecyclerView.ViewHolder OnCreateViewHolder(ViewGroup parent, int viewType)
        {
            View itemView = LayoutInflater.From(parent.Context).Inflate(Resource.Layout.document_item, parent, false);
            // The callback reads OnItemClick when the click happens, so handlers added after the
            // rows exist are still called.
            return new DocumentViewHolder(itemView, position => OnItemClick?.Invoke(position));
        }
    }

    public class DocumentViewHolder : RecyclerView.ViewHolder
    {
        public TextView TextNombre { get; private set; }
        public TextView TextFecha { get; private set; }
        public TextView TextPlanta { get; private set; }
        public ImageView ImageLocal { get; private set; }

        public DocumentViewHolder(View view, Action<int> listener) : base(view)
        {
            TextNombre = view.FindViewById<TextView>(Resource.Id.document_item_nombre);
            TextFecha = view.FindViewById<TextView>(Resource.Id.document_item_fecha);
            TextPlanta = view.FindViewById<TextView>(Resource.Id.document_item_planta);
            ImageLocal = view.FindViewById<ImageView>(Resource.Id.document_item_local);
            // LayoutPosition is read at click time, so a recycled holder reports the row it shows
            // now.
            view.Click += (sender, e) => listener(LayoutPosition);
        }
    }
}
