/*
 * Feeds a RecyclerView with rows built from a list of Pajera items, which is copied once in the
 * constructor along with two name dictionaries for provinces and municipalities.
 * OnCreateViewHolder inflates the row layout and hands each holder three callbacks.
 * OnBindViewHolder then fills that holder for a position: it turns location codes into names,
 * formats numbers and dates, and tints the prevention and status icons. When a row icon is tapped,
 * the holder reports its position, and the adapter looks up the element there and raises
 * ShowClick, MapClick or PdfClick with it, so subscribers receive the item rather than an index.
 */
using Android.App;
using Android.Content;
using Android.Gms.Maps.Model;
using Android.Graphics;
using Android.Views;
using Android.Widget;
using AndroidX.Core.Content;
using AndroidX.Core.Widget;
using AndroidX.RecyclerView.Widget;
using Ralsaren.Domain.Model;
using System;
using System.Collections.Generic;
using System.Linq;
using StoreModel = Ralsaren.Domain.Model.StoreModel;

namespace Ralsaren.Droid.UI.Features.Stores
{
    public class StoresAdapter : RecyclerView.Adapter
    {
        /// <summary>
        /// Private copy of the items; positions from the RecyclerView index straight into it.
        /// </summary>
        List<Pajera> elements;
        Context context;
        Dictionary<string, StoreModel.Provincia> provincias;
        Dictionary<string, StoreModel.Municipio> municipios;

        public event EventHandler<Pajera> ShowClick;
        public event EventHandler<Pajera> MapClick;
        public event EventHandler<Pajera> PdfClick;

        /// <summary>
        /// ToList takes a snapshot, so later changes to the caller's sequence do not reach this
        /// adapter; the two dictionaries are kept by reference.
        /// </summary>
        public StoresAdapter(Context context, IEnumerable<Pajera> elements, Dictionary<string, StoreModel.Provincia> provincias, Dictionary<string, StoreModel.Municipio> municipios)
        {
            this.context = context;
            this.elements = elements.ToList();
            this.provincias = provincias;
            this.municipios = municipios;
        }

        public override int ItemCount => elements.Count();

        /// <summary>
        /// Passed to every holder as callbacks, these map a row position back to its element so the
        /// events carry the item itself.
        /// </summary>
        void OnShowClick(int position) => ShowClick?.Invoke(this, elements.ElementAt(position));
        void OnMapClick(int position) => MapClick?.Invoke(this, elements.ElementAt(position));
        void OnPdfClick(int position) => PdfClick?.Invoke(this, elements.ElementAt(position));

        public override void OnBindViewHolder(RecyclerView.ViewHolder holder, int position)
        {
            var h = holder as StoresViewHolder;

            var item = elements.ElementAt(position);

            h.TextAlmacen.Text = item.PAJE_CODPAJERAPLANTA;

            h.TextPajera.Text = item.PAJE_NOMBRE;

            // The lookup key is the country, region and province codes joined to the municipality
            // code's text with no separator, so it matches only if the dictionary was keyed by the
            // same concatenation; a missing entry shows "-".
            if (municipios.ContainsKey(item.PAJE_CODPAIS + item.PAJE_CODCCAA + item.PAJE_CODPROVINCIA + item.PAJE_CODMUNICIPIO.ToString()))
            {
                h.TextMunicipio.Text = municipios[item.PAJE_CODPAIS + item.PAJE_CODCCAA + item.PAJE_CODPROVINCIA + item.PAJE_CODMUNICIPIO.ToString()].MunicipioNom;
            }
            else
            {
                h.TextMunicipio.Text = "-";
            }

            // Uses the same key without the municipality code, with the same "-" fallback.
            if (provincias.ContainsKey(item.PAJE_CODPAIS + item.PAJE_CODCCAA + item.PAJE_CODPROVINCIA))
            {
                h.TextProvincia.Text = provincias[item.PAJE_CODPAIS + item.PAJE_CODCCAA + item.PAJE_CODPROVINCIA].ProvinciaNom;
            }
            else
            {
                h.TextProvincia.Text = "-";
            }

            h.TextPaquetes.Text = item.Paquetes.ToString();
            // At most two decimals, e.g. 1234.567 shows as "1234.57" (culture's decimal mark).
            h.TextTN.Text = item.TN.ToString("0.##");
            // A null revision date shows "-"; otherwise the current culture's short date format is
            // used.
            h.TextRevision.Text = item.Revision.HasValue ? item.Revision.Value.ToShortDateString() : "-";
            // Each level sets the label, the text colour and the icon tint together; a value
            // matching none of the three cases leaves whatever a reused row showed before.
            switch (item.Prevencion)
            {
                case Pajera.PrevencionType.Alta:
                    h.TextPrevencion.SetText(Resource.String.prevention_alta);
                    h.TextPrevencion.SetTextColor(ContextCompat.GetColorStateList(context, Resource.Color.ralsaren_red));
                    ImageViewCompat.SetImageTintList(h.ImgPrevencion, ContextCompat.GetColorStateList(context, Resource.Color.ralsaren_red));
                    break;

                case Pajera.PrevencionType.Media:
                    h.TextPrevencion.SetText(Resource.String.prevention_media);
                    h.TextPrevencion.SetTextColor(ContextCompat.GetColorStateList(context, Resource.Color.ralsaren_amber));
                    ImageViewCompat.SetImageTintList(h.ImgPrevencion, ContextCompat.GetColorStateList(context, Resource.Color.ralsaren_amber));
                    break;

                case Pajera.PrevencionType.Baja:
                    h.TextPrevencion.SetText(Resource.String.prevention_baja);
                    h.TextPrevencion.SetTextColor(ContextCompat.GetColorStateList(context, Resource.Color.ralsaren_green));
                    ImageViewCompat.SetImageTintList(h.ImgPrevencion, ContextCompat.GetColorStateList(context, Resource.Color.ralsaren_green));
                    break;
            }

            // The show icon is always made visible, and the PDF icon is not changed during
            // binding.
            h.ImgShow.Visibility = ViewStates.Visible;

            // Only the icon tint changes here: green for Active, orange for Pending and red for
            // Finish.
            switch (item.Status)
            {
                case Pajera.StatusType.Active:
                    ImageViewCompat.SetImageTintList(h.ImgStatus, ContextCompat.GetColorStateList(context, Resource.Color.ralsaren_green));
                    break;
                case Pajera.StatusType.Pending:
                    ImageViewCompat.SetImageTintList(h.ImgStatus, ContextCompat.GetColorStateList(context, Resource.Color.ralsaren_orange));
                    break;
                case Pajera.StatusType.Finish:
                    ImageViewCompat.SetImageTintList(h.ImgStatus, ContextCompat.GetColorStateList(context, Resource.Color.ralsaren_red));
                    break;

            }

            // Both UTM values must be present. Invisible rather than Gone keeps the icon's space,
            // so rows stay aligned when coordinates are missing.
            if (item.PAJE_UTMX.HasValue && item.PAJE_UTMY.HasValue)
                h.ImgMap.Visibility = ViewStates.Visible;
            else
                h.ImgMap.Visibility = ViewStates.Invisible;
        }

        public override RecyclerView.ViewHolder OnCreateViewHolder(ViewGroup parent, int viewType)
        {
            // attachToRoot is false because the RecyclerView adds the row itself; parent is still
            // passed so the layout's parameters resolve against it.
            var itemView = LayoutInflater.From(parent.Context).Inflate(Resource.Layout.stores_list_item, parent, false);

            var vh = new StoresViewHolder(itemView, OnShowClick, OnMapClick, OnPdfClick);

            return vh;
        }
    }
}
