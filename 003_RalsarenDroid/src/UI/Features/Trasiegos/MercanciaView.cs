/*
 * Form section for the goods of a transfer: company, driver, plate, biomass type, bale type and
 * count, crane operator, origin and destination, plus a weight block shown only in DESCARGA mode.
 * SetMasterData fills the pick lists and keeps the full driver and plate lists, which the company
 * ItemChanged handler then filters down to the chosen company. Editing the bale count or the kilos
 * recomputes a per-bale figure in editPesotm. CheckAndFill copies the selections into a
 * TrasiegoInfo and validates them, Clear resets the form, and SetTrasiego shows an existing
 * transfer read-only. SetMasterData and SetModeAndType need to run first, because the handler and
 * those methods read the state they set.
 */
using System;
using System.Linq;
using System.Collections.Generic;

using Android.App;
using Android.Content;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.OS;
using Android.Util;
using Android.Views;
using Android.Views.Animations;
using Android.Widget;

using Ralsaren.Droid.UI.Controls;
using Ralsaren.Presentation.UI.Features.Trasiegos;
using Ralsaren.Domain.Model.StoreModel;
using Ralsaren.Domain.Model;

namespace Ralsaren.Droid.UI.Features.Trasiegos
{
    public class MercanciaView : LinearLayout
    {
        private ListEditText editEmpresa;
        private ListEditText editChofer;
        private ListEditText editMatricula;
        private ListEditText editBiomasa;
        private EditText editPacas;
        private ListEditText editPaquete;
        private ListEditText editMaquinista;
        private ListEditText editOrigen;
        private ListEditText editDestino;
        private TrasiegosPresenter.TrasiegosMode selectedMode;
        private TrasiegosPresenter.TrasiegosTipo selectedTipo;
        /// <summary>
        /// Full driver list stored by SetMasterData and filtered by NifEmpresa in the company
        /// handler, which reads it without a null check, so SetMasterData has to run before the
        /// company selection changes.
        /// </summary>
        private IEnumerable<Chofer> chofers;
        private IEnumerable<Matricula> matriculas;
        private View layoutNave;
        /// <summary>
        /// Weight fields: kilos and humidity are read into TrasiegoInfo only while layoutNave is
        /// visible, and editPesotm is derived from kilos and bale count.
        /// </summary>
        private DoubleEditText editPesoKg;
        private DoubleEditText editHumedad;
        private DoubleEditText editPesotm;

        public MercanciaView(Context context) : base(context)
        {
            Initialize();
        }
        public MercanciaView(Context context, IAttributeSet attrs) : base(context, attrs)
        {
            Initialize();
        }

        public MercanciaView(Context context, IAttributeSet attrs, int defStyleAttr) : base(context, attrs, defStyleAttr)
        {
            Initialize();
        }

        public MercanciaView(Context context, IAttributeSet attrs, int defStyleAttr, int defStyleRes) : base(context, attrs, defStyleAttr, defStyleRes)
        {
            Initialize();
        }

        /// <summary>
        /// JNI handle constructor, used when the runtime wraps an existing Java view; it skips
        /// Initialize, so the child fields stay unset.
        /// </summary>
        protected MercanciaView(IntPtr javaReference, Android.Runtime.JniHandleOwnership transfer) : base(javaReference, transfer)
        {
        }

        private void Initialize()
        {
            // Inflates the layout into this view, so the FindViewById calls below find these
            // children.
            Inflate(Context, Ralsaren.Droid.Resource.Layout.trasiego_mercancia, this);

            editEmpresa = FindViewById<ListEditText>(Ralsaren.Droid.Resource.Id.trasiego_mercancia_empresa);
            // A company change rebuilds the driver and plate lists from the full lists, keeping
            // entries whose NifEmpresa or EmpresaCod equals the chosen EmpresaCod.
            editEmpresa.ItemChanged += (o, item) =>
            {
                Empresa empresa = item as Empresa;
                if (empresa != null && empresa.EmpresaCod != null)
                {
                    var chofersEmpresa = chofers.Where(x => x.NifEmpresa != null && x.NifEmpresa.Equals(empresa.EmpresaCod)).ToList();
                    // Unless the company has exactly one driver, a blank entry with ChoferCod -1
                    // goes first so that nothing real is preselected, and CheckAndFill rejects -1.
                    // For example 3 matches give 4 entries with the blank first, 0 matches give
                    // only the blank, and 1 match stays a single entry.
                    if (chofersEmpresa.Count() != 1)
                        chofersEmpresa.Insert(0, new Chofer { ChoferCod = -1, ChoferNom = " " });
                    editChofer.SetListableObjects(chofersEmpresa);

                    var matriculasEmpresa = matriculas.Where(x => x.EmpresaCod != null && x.EmpresaCod.Equals(empresa.EmpresaCod)).ToList();
                    // Same rule for plates, with an empty MatriculaCod as the blank that
                    // CheckAndFill rejects.
                    if (matriculasEmpresa.Count() != 1)
                        matriculasEmpresa.Insert(0, new Matricula { MatriculaCod = "" });
                    editMatricula.SetListableObjects(matriculasEmpresa);
                }
                else
                {
                    // No company, or a placeholder company with a null EmpresaCod, leaves the
                    // driver and plate lists empty.
                    editChofer.SetListableObjects(new List<Chofer>());
                    editMatricula.SetListableObjects(new List<Matricula>());
                }
            };

            // editChofer is assigned after the handler above is attached, which works because the
            // handler reads it only when it runs.
            editChofer = FindViewById<ListEditText>(Ralsaren.Droid.Resource.Id.trasiego_mercancia_chofer);
            editMatricula = FindViewById<ListEditText>(Ralsaren.Droid.Resource.Id.trasiego_mercancia_matricula);
            editBiomasa = FindViewById<ListEditText>(Ralsaren.Droid.Resource.Id.trasiego_mercancia_biomasa);
            editPacas = FindViewById<EditText>(Ralsaren.Droid.Resource.Id.trasiego_mercancia_pacas);
            editPaquete = FindViewById<ListEditText>(Ralsaren.Droid.Resource.Id.trasiego_mercancia_paquete);
            editMaquinista = FindViewById<ListEditText>(Ralsaren.Droid.Resource.Id.trasiego_mercancia_maquinista);
            editOrigen = FindViewById<ListEditText>(Ralsaren.Droid.Resource.Id.trasiego_mercancia_origen);
            editDestino = FindViewById<ListEditText>(Ralsaren.Droid.Resource.Id.trasiego_mercancia_destino);
            editPesoKg = FindViewById<DoubleEditText>(Ralsaren.Droid.Resource.Id.trasiego_mercancia_pesokg);
            editPesotm = FindViewById<DoubleEditText>(Ralsaren.Droid.Resource.Id.trasiego_mercancia_pesotm);
            editHumedad = FindViewById<DoubleEditText>(Ralsaren.Droid.Resource.Id.trasiego_mercancia_humedad);
            layoutNave = FindViewById(Ralsaren.Droid.Resource.Id.trasiego_mercancia_layout_nave);

            // Humidity takes at most 2 integral and 2 decimal digits, kilos 6 and 6, and the
            // per-bale field limits only its decimals.
            editHumedad.SetMaxIntegralPart(2);
            editHumedad.SetMaxDecimalPart(2);
            editPesoKg.SetMaxIntegralPart(6);
            editPesoKg.SetMaxDecimalPart(6);
            editPesotm.SetMaxDecimalPart(6);
            // Both inputs of the per-bale weight recompute it on every edit.
            editPacas.TextChanged += Peso_TextChanged;
            editPesoKg.TextChanged += Peso_TextChanged;
        }

        void Peso_TextChanged(object sender, Android.Text.TextChangedEventArgs e)
        {
            // Divides kilos by bale count into editPesotm, for example 1200 kg over 4 bales gives
            // 300. If either field is empty, the result is cleared.
            if (editPacas.Text.Length != 0 && editPesoKg.Text.Length != 0)
            {
                var numPacas = editPacas.Text.Length == 0 ? 0 : int.Parse(editPacas.Text);
                // If the kilos text gives no value, 1 is used as the dividend.
                var pesoKg = (editPesoKg.GetValue() != null) ? editPesoKg.GetValue().Value : 1;
                var totalPesoTm = pesoKg / numPacas;
                editPesotm.SetValue(totalPesoTm);
            }
            else
            {
                editPesotm.SetValue(null);
            }
        }

        public void SetMasterData(IEnumerable<Empresa> empresas,
                                  IEnumerable<Matricula> matriculas,
                                  IEnumerable<Chofer> chofers,
                                  IEnumerable<TipoBiomasa> tiposBiomasa,
                                  IEnumerable<TipoPaca> tiposPaca,
                                  IEnumerable<Gruista> gruistas,
                                  IEnumerable<ProcedenciaOrigen> origenes,
                                  IEnumerable<Sitio> sitios,
                                  IEnumerable<TipoDescarga> tiposDescarga)
        {
            this.chofers = chofers;
            this.matriculas = matriculas;

            editBiomasa.SetListableObjects(tiposBiomasa);
            editPaquete.SetListableObjects(tiposPaca);

            editMaquinista.SetListableObjects(gruistas);
            editOrigen.SetListableObjects(origenes);
            // Origin and destination share the same origenes list.
            editDestino.SetListableObjects(origenes);

            // Post defers this to the view's message queue. By the time it runs, chofers and
            // matriculas are stored above, and the company handler reads them.
            editEmpresa.Post(() =>
            {
                editEmpresa.SetListableObjects(empresas);
                editEmpresa.ForceInvokeEvent();
            });
        }

        public void SetModeAndType(TrasiegosPresenter.TrasiegosMode selectedMode, TrasiegosPresenter.TrasiegosTipo selectedTipo)
        {
            this.selectedMode = selectedMode;
            this.selectedTipo = selectedTipo;

            // Only DESCARGA shows the weight block. CheckAndFill reads weights only while the
            // block is visible and requires kilos and humidity only in that mode.
            if (selectedMode == TrasiegosPresenter.TrasiegosMode.DESCARGA)
            {
                layoutNave.Visibility = ViewStates.Visible;
            }
            else
            {
                layoutNave.Visibility = ViewStates.Gone;
            }
        }

        /// <summary>
        /// Copies every selection into info first, then returns the resource key check_trasiegos at
        /// the first empty or placeholder field, or null when all pass. info is written even when
        /// the check fails.
        /// </summary>
        internal string CheckAndFill(TrasiegoInfo info)
        {
            info.Empresa = (Empresa)editEmpresa.GetSelection();
            info.Chofer = (Chofer)editChofer.GetSelection();
            info.Matricula = (Matricula)editMatricula.GetSelection();
            info.TipoBiomasa = (TipoBiomasa)editBiomasa.GetSelection();
            info.TipoPaca = (TipoPaca)editPaquete.GetSelection();
            // An empty bale count is stored as 0 here but is rejected further down.
            info.NumPacas = editPacas.Text.Length == 0 ? 0 : int.Parse(editPacas.Text);
            info.Gruista = (Gruista)editMaquinista.GetSelection();
            info.Origen = (ProcedenciaOrigen)editOrigen.GetSelection();
            info.Destino = (ProcedenciaOrigen)editDestino.GetSelection();
            if (layoutNave.Visibility == ViewStates.Visible)
            {
                info.KilosDescargados = editPesoKg.GetValue();
                info.Humedad = editHumedad.GetValue();
                info.PesoTm = editPesotm.GetValue();
            }

            // Each sentinel means nothing was chosen: a null code for company, bale type, origin
            // and destination, -1 for driver, biomass and crane operator, and an empty plate code.
            if (info.Empresa.EmpresaCod == null)
                return "check_trasiegos";
            if (info.Chofer.ChoferCod == -1)
                return "check_trasiegos";
            if (info.Matricula.MatriculaCod.Equals(""))
                return "check_trasiegos";
            if (info.TipoBiomasa.TipoBiomasaCod == -1)
                return "check_trasiegos";
            if (info.TipoPaca.TipoPacaCod == null)
                return "check_trasiegos";
            if (info.Gruista.GruistaCod == -1)
                return "check_trasiegos";
            if (info.Origen.Codigo == null)
                return "check_trasiegos";
            if (info.Destino.Codigo == null)
                return "check_trasiegos";
            if (editPacas.Text.Length == 0)
                return "check_trasiegos";
            // Weights are required only in DESCARGA. The per-bale weight is copied but never
            // checked.
            if (selectedMode == TrasiegosPresenter.TrasiegosMode.DESCARGA)
            {
                if (!info.KilosDescargados.HasValue)
                    return "check_trasiegos";
                if (!info.Humedad.HasValue)
                    return "check_trasiegos";
            }

            return null;
        }

        /// <summary>
        /// Resets every list to index 0 and empties the text and weight fields. Emptying editPacas
        /// fires Peso_TextChanged, which also clears the per-bale value.
        /// </summary>
        internal void Clear()
        {
            editEmpresa.SetSelectionIndex(0);
            editChofer.SetSelectionIndex(0);
            editMatricula.SetSelectionIndex(0);
            editBiomasa.SetSelectionIndex(0);
            editPaquete.SetSelectionIndex(0);
            editMaquinista.SetSelectionIndex(0);
            editOrigen.SetSelectionIndex(0);
            editDestino.SetSelectionIndex(0);
            editPacas.Text = "";
            editEmpresa.ForceInvokeEvent();
            editPesotm.Text = "";
            editPesoKg.SetValue(null);
            editHumedad.SetValue(null);

            editEmpresa.ForceInvokeEvent();
        }

        /// <summary>
        /// Shows an existing transfer read-only after a 100 ms delay, writing display names
        /// straight into the text fields and disabling them. selectedMode is read when the delayed
        /// action runs, not when it is posted.
        /// </summary>
        internal void SetTrasiego(TrasiegoInfo selectedTrasiego)
        {
            PostDelayed(() => {
                editEmpresa.Text = selectedTrasiego.Empresa.EmpresaNombre;
                editChofer.Text = selectedTrasiego.Chofer.ChoferNom;
                editMatricula.Text = selectedTrasiego.Matricula.MatriculaCod;
                editBiomasa.Text = selectedTrasiego.TipoBiomasa.TipoBiomasaNombre;
                editPaquete.Text = selectedTrasiego.TipoPaca.TipoPacaNombre.ToString();
                editMaquinista.Text = selectedTrasiego.Gruista.GruistaNombre;
                editOrigen.Text = selectedTrasiego.Origen.NombrePajera;
                editDestino.Text = selectedTrasiego.Destino.NombrePajera;
                editPacas.Text = selectedTrasiego.NumPacas.ToString();
                editEmpresa.Enabled = false;
                editChofer.Enabled = false;
                editMatricula.Enabled = false;
                editBiomasa.Enabled = false;
                editPaquete.Enabled = false;
                editMaquinista.Enabled = false;
                editOrigen.Enabled = false;
                editDestino.Enabled = false;
                editPacas.Enabled = false;

                if (selectedMode == TrasiegosPresenter.TrasiegosMode.DESCARGA)
                {
                    editPesoKg.SetValue(selectedTrasiego.KilosDescargados);
                    editHumedad.SetValue(selectedTrasiego.Humedad);
                    // Recomputes the per-bale weight from the loaded kilos and the bale count set
                    // above. The handler ignores its event arguments, so null is passed.
                    Peso_TextChanged(this, null);
                }

                // The weight fields are disabled in every mode, even when they were not filled.
                editPesoKg.Enabled = false;
                editHumedad.Enabled = false;
            }, 100);

        }
    }
}
