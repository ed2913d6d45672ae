/*
 * Feeds TrasiegoInfo rows into a RecyclerView and keeps a set of rows the user has checked for
 * printing. Each row's view holder reports taps as positions. The adapter turns a position into an
 * element and either raises ShowClick or toggles that element in the print list. A toggle rebinds
 * every row so the check icons match the list, then raises PrintClick with the current selection.
 */
using Ralsaren.Domain.Model;
using Android.Content;
using Android.Runtime;
using Android.Views;
using AndroidX.RecyclerView.Widget;
using Java.Lang;
using Java.Util.Concurrent;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Ralsaren.Droid.UI.Features.Stores
{
    public class TrasiegosListAdapter : RecyclerView.Adapter
    {
        /// <summary>
        /// Snapshot of the rows, taken with ToList in the constructor, so later changes to the
        /// caller's sequence do not show in the list.
        /// </summary>
        List<TrasiegoInfo> elements;
        /// <summary>
        /// Checked rows. Membership is decided by List.Contains, that is, by the Equals of
        /// TrasiegoInfo. The same instance is handed out by PrintClick and GetPrintList.
        /// </summary>
        List<TrasiegoInfo> printList;
        Context context;

        public event EventHandler<TrasiegoInfo> ShowClick;
        public event EventHandler<List<TrasiegoInfo>> PrintClick;
        public TrasiegosListAdapter(Context context, IEnumerable<TrasiegoInfo> elements)
        {
            this.context = context;
            this.elements = elements.ToList();
            this.printList = new List<TrasiegoInfo>();
        }

        public override int ItemCount => elements.Count();

        private void OnShowClick(int position)
        {
            ShowClick?.Invoke(this, elements.ElementAt(position));
        }

        private void OnPrintClick(int position)
        {
            // Toggle: a second tap on the same row removes it again. For example, tapping rows 0,
            // 2 and 0 leaves only row 2 selected.
            if (printList.Contains(elements.ElementAt(position)))
            {
                printList.Remove(elements.ElementAt(position));
            }
            else
            {
                printList.Add(elements.ElementAt(position));
            }
            // Rebinding every row lets OnBindViewHolder redraw each check icon from printList.
            NotifyDataSetChanged();
            PrintClick?.Invoke(this, printList);
        }

        public override void OnBindViewHolder(RecyclerView.ViewHolder holder, int position)
        {
            // Only TrasiegosViewHolder instances are created in OnCreateViewHolder, so the cast
            // matches every holder this adapter receives.
            TrasiegosViewHolder item = holder as TrasiegosViewHolder;
            TrasiegoInfo trasiego = elements.ElementAt(position);
            item.TextTicket.Text = trasiego.Albaran.NUMALBARAN.ToString();
            item.TextCreate.Text = trasiego.Date.ToShortDateString();
            item.TextCompany.Text = trasiego.Empresa.EmpresaNombre;
            item.TextBiomasa.Text = trasiego.TipoBiomasa.TipoBiomasaNombre;
            item.TextPacas.Text = trasiego.NumPacas.ToString();
            item.TextPaquete.Text = trasiego.TipoPaca.TipoPacaNombre.ToString();
            // Only Destino is allowed to be null and is shown as "-". Albaran, Empresa,
            // TipoBiomasa and TipoPaca are dereferenced directly and must be set.
            item.TextDestino.Text = trasiego.Destino == null ? "-" : trasiego.Destino.NombrePajera;
            if (printList.Contains(trasiego))
            {
                item.ImgCheck.SetImageResource(Resource.Drawable.ic_check);
            }
            else
            {
                item.ImgCheck.SetImageResource(Resource.Drawable.ic_uncheck);
            }
        }
        public override RecyclerView.ViewHolder OnCreateViewHolder(ViewGroup parent, int viewType)
        {
            View itemView = LayoutInflater.From(parent.Context)
                        .Inflate(Resource.Layout.cell_stores, parent, false);

            TrasiegosViewHolder vh = new TrasiegosViewHolder(itemView, OnShowClick, OnPrintClick);
            return vh;
        }

        /// <summary>
        /// Returns the live selection list rather than a copy, so it reflects later toggles.
        /// </summary>
        public IEnumerable<TrasiegoInfo> GetPrintList()
        {
            return printList;
        }
    }
}
