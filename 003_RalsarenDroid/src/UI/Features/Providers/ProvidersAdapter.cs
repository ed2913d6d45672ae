/*
 * Shows providers in a RecyclerView, one row per Provider, with municipality and province names
 * looked up in the two dictionaries it is given. ProvidersViewHolder finds each row's views once
 * and turns taps on its three icons into the row's current layout position. The adapter maps that
 * position back to a Provider and raises ShowClick, MapClick or PdfClick. The list and the
 * dictionaries are fixed at construction, so a changed list needs a new adapter.
 */
using Ralsaren.Domain.Model;
using Ralsaren.Domain.Model.StoreModel;
using Presentation.UI.Base;

namespace Ralsaren.Droid.UI.Features.Providers
{
    public class ProvidersAdapter : RecyclerView.Adapter
    {
        /// <summary>
        /// Copy made with ToList in the constructor, so later changes to the source sequence never
        /// reach the rows.
        /// </summary>
        private List<Provider> elements;
        private Context context;
        /// <summary>
        /// Keyed by the country, region and province codes joined together; read only in
        /// OnBindViewHolder.
        /// </summary>
        private Dictionary<string, Provincia> provincias;
        /// <summary>
        /// Same key as provincias with the municipality code added at the end.
        /// </summary>
        private Dictionary<string, Municipio> municipios;

        /// <summary>
        /// Each event carries the Provider of the tapped row; with no subscriber a tap does
        /// nothing.
        /// </summary>
        public event EventHandler<Provider> ShowClick;
        public event EventHandler<Provider> MapClick;
        public event EventHandler<Provider> PdfClick;

        public ProvidersAdapter(Context context, IEnumerable<Provider> elements, Dictionary<string, Provincia> provincias, Dictionary<string, Municipio> municipios)
        {
            this.context = context;
            this.elements = elements.ToList();
            this.provincias = provincias;
            this.municipios = municipios;
        }

        public override int ItemCount => this.elements.Count();

        /// <summary>
        /// The three On*Click methods are given to every view holder as callbacks; position is the
        /// holder's LayoutPosition at tap time and indexes the copied list.
        /// </summary>
        private void OnShowClick(int position)
        {
            this.ShowClick?.Invoke(this, this.elements.ElementAt(position));
        }

        private void OnMapClick(int position)
        {
            this.MapClick?.Invoke(this, this.elements.ElementAt(position));
        }
        private void OnPdfClick(int position)
        {
            this.PdfClick?.Invoke(this, this.elements.ElementAt(position));
        }

        public override void OnBindViewHolder(RecyclerView.ViewHolder holder, int position)
        {
            // The as cast works because every holder comes from OnCreateViewHolder below.
            ProvidersViewHolder providersViewHolder = holder as ProvidersViewHolder;
            Provider provider = this.elements.ElementAt(position);

            providersViewHolder.TextAlmacen.Text = provider.PROV_CODPAJERA;
            providersViewHolder.TextPajera.Text = provider.PROV_NOMBREPAJERA;

            // The key is the four codes joined with +, so with string codes "ES", "01", "02",
            // "003" it is "ES0102003". A key not found shows "-" instead of failing.
            if (this.municipios.ContainsKey(provider.PROV_CODPAIS + provider.PROV_CODCCAA + provider.PROV_CODPROVINCIA + provider.PROV_CODMUNICIPIO))
            {
                providersViewHolder.TextMunicipio.Text = municipios[provider.PROV_CODPAIS + provider.PROV_CODCCAA + provider.PROV_CODPROVINCIA + provider.PROV_CODMUNICIPIO].MunicipioNom;
            }
            else
            {
                providersViewHolder.TextMunicipio.Text = "-";
            }

            // Same lookup one level up, without the municipality code, so a province name can show
            // even when its municipality is unknown.
            if (this.provincias.ContainsKey(provider.PROV_CODPAIS + provider.PROV_CODCCAA + provider.PROV_CODPROVINCIA))
            {
                providersViewHolder.TextProvincia.Text = provincias[provider.PROV_CODPAIS + provider.PROV_CODCCAA + provider.PROV_CODPROVINCIA].ProvinciaNom;
            }
            else
            {
                providersViewHolder.TextProvincia.Text = "-";
            }

            providersViewHolder.TextPaquetes.Text = provider.PROV_NUMPACAS.ToString();
            providersViewHolder.TextTN.Text = provider.PROV_TMALMACENADO.ToString();
            // The map icon shows only when both UTM coordinates are present; Invisible keeps its
            // space so the row layout does not shift.
            if (provider.PROV_UTMX != null && provider.PROV_UTMY != null)
            {
                providersViewHolder.ImgMap.Visibility = ViewStates.Visible;
            }
            else
            {
                providersViewHolder.ImgMap.Visibility = ViewStates.Invisible;
            }
        }

        public override RecyclerView.ViewHolder OnCreateViewHolder(ViewGroup parent, int viewType)
        {
            View itemView = LayoutInflater.From(parent.Context).Inflate(Resource.Layout.item_provider, parent, false);
            ProvidersViewHolder vh = new ProvidersViewHolder(itemView, OnShowClick, OnMapClick, OnPdfClick);

            return vh;
        }
    }

    public class ProvidersViewHolder : RecyclerView.ViewHolder
    {
        public TextView TextAlmacen { get; private set; }
        public TextView TextPajera { get; private set; }
        public TextView TextMunicipio { get; private set; }
        public TextView TextProvincia { get; private set; }
        public TextView TextPaquetes { get; private set; }
        public TextView TextTN { get; private set; }
        public ImageView ImgShow { get; private set; }
        public ImageView ImgMap { get; private set; }
        public ImageView ImgPdf { get; private set; }

        public ProvidersViewHolder(View view, Action<int> listenerShow, Action<int> listenerMap, Action<int> listenerPdf) : base(view)
        {
            // The layout ids carry other column names; this pairing decides which column shows
            // which provider field.
            TextAlmacen = view.FindViewById<TextView>(Resource.Id.textColumnStore);
            TextPajera = view.FindViewById<TextView>(Resource.Id.textColumnVineyard);
            TextMunicipio = view.FindViewById<TextView>(Resource.Id.textColumnProduct);
            TextProvincia = view.FindViewById<TextView>(Resource.Id.textColumnQuantity);
            TextPaquetes = view.FindViewById<TextView>(Resource.Id.textColumnPrecioCompra);
            TextTN = view.FindViewById<TextView>(Resource.Id.textColumnPrecioVenta);
            ImgShow = view.FindViewById<ImageView>(Resource.Id.imageShersingle);
            ImgMap = view.FindViewById<ImageView>(Resource.Id.imageMap);
            ImgPdf = view.FindViewById<ImageView>(Resource.Id.imagePdf);

            // LayoutPosition is read when the tap happens, so a recycled holder reports the row it
            // currently shows.
            ImgShow.Click += (sender, e) => listenerShow(base.LayoutPosition);
            ImgMap.Click += (sender, e) => listenerMap(base.LayoutPosition);
            ImgPdf.Click += (sender, e) => listenerPdf(base.LayoutPosition);
        }
    }
}
