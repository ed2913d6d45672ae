/*
 * Form section for a supplier transfer: company, biomass and bale type, bale count, crane operator
 * and destination. In DESCARGA mode it adds an unloading type, and when that type's IsNave flag is
 * true a second block shows plate, origin site and weights. The unloading-type handler stores the
 * chosen TipoDescarga in a field, and CheckAndFill later reads that field to decide which values
 * to copy and require. SetMasterData fills the lists and hooks the company handler that filters
 * plates, while SetModeAndType decides which blocks show. Kilos and bale count feed a per-bale
 * weight, and SetTrasiego shows an existing transfer read-only.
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
using Ralsaren.Domain.Utils;

namespace Ralsaren.Droid.UI.Features.Trasiegos
{
    public class ProveedorView : LinearLayout
    {
        TrasiegosPresenter.TrasiegosMode selectedMode;
        TrasiegosPresenter.TrasiegosTipo selectedTipo;

        private ListEditText editEmpresa;
        private ListEditText editBiomasa;
        private EditText editPacas;
        private ListEditText editPaquete;
        private ListEditText editGruista;
        private ListEditText editDestino;
        private ListEditText editTipoDescarga;
        private View layoutGruista;
        private View layoutTipoDescarga;
        private View layoutNave;
        /// <summary>
        /// Last unloading type chosen in editTipoDescarga, shared with CheckAndFill. It stays null
        /// until the handler first runs.
        /// </summary>
        TipoDescarga tipoDescarga;
        DoubleEditText editPesoKg;
        DoubleEditText editHumedad;
        DoubleEditText editPesotm;
        ListEditText editOrigen;
        ListEditText editMatricula;

        public ProveedorView(Context context) : base(context)
        {
            Initialize();
        }
        public ProveedorView(Context context, IAttributeSet attrs) : base(context, attrs)
        {
            Initialize();
        }

        public ProveedorView(Context context, IAttributeSet attrs, int defStyleAttr) : base(context, attrs, defStyleAttr)
        {
            Initialize();
        }

        public ProveedorView(Context context, IAttributeSet attrs, int defStyleAttr, int defStyleRes) : base(context, attrs, defStyleAttr, defStyleRes)
        {
            Initialize();
        }

        protected ProveedorView(IntPtr javaReference, Android.Runtime.JniHandleOwnership transfer) : base(javaReference, transfer)
        {
        }

        private void Initialize()
        {
            Inflate(Context, Ralsaren.Droid.Resource.Layout.trasiego_proveedor, this);

            editEmpresa = FindViewById<ListEditText>(Ralsaren.Droid.Resource.Id.trasiego_proveedor_empresa);
            editBiomasa = FindViewById<ListEditText>(Ralsaren.Droid.Resource.Id.trasiego_proveedor_biomasa);
            editPacas = FindViewById<EditText>(Ralsaren.Droid.Resource.Id.trasiego_proveedor_pacas);
            editPaquete = FindViewById<ListEditText>(Ralsaren.Droid.Resource.Id.trasiego_proveedor_paquete);
            editGruista = FindViewById<ListEditText>(Ralsaren.Droid.Resource.Id.trasiego_proveedor_gruista);
            editDestino = FindViewById<ListEditText>(Ralsaren.Droid.Resource.Id.trasiego_proveedor_destino);
            editTipoDescarga = FindViewById<ListEditText>(Ralsaren.Droid.Resource.Id.trasiego_proveedor_tipo_descarga);
            // Stores the chosen unloading type and shows the nave block only when IsNave is true,
            // while false or null hide it. The item is cast with as and then read without a check,
            // so it has to be a TipoDescarga.
            editTipoDescarga.ItemChanged += (o, e) =>
            {
                tipoDescarga = e as TipoDescarga;

                if (tipoDescarga.IsNave.HasValue && tipoDescarga.IsNave.Value)
                {
                    layoutNave.Visibility = ViewStates.Visible;
                }
                else
                {
                    layoutNave.Visibility = ViewStates.Gone;
                }
            };
            // layoutNave is looked up after the handler that uses it is attached, which works
            // because the handler reads it only when an item changes.
            layoutGruista = FindViewById(Ralsaren.Droid.Resource.Id.trasiego_proveedor_layout_gruista);
            layoutTipoDescarga = FindViewById(Ralsaren.Droid.Resource.Id.trasiego_proveedor_layout_tipo_descarga);
            layoutNave = FindViewById(Ralsaren.Droid.Resource.Id.trasiego_proveedor_layout_nave);
            editOrigen = FindViewById<ListEditText>(Ralsaren.Droid.Resource.Id.trasiego_proveedor_origen);
            editPesoKg = FindViewById<DoubleEditText>(Ralsaren.Droid.Resource.Id.trasiego_proveedor_pesokg);
            editPesotm = FindViewById<DoubleEditText>(Ralsaren.Droid.Resource.Id.trasiego_proveedor_pesotm);
            editHumedad = FindViewById<DoubleEditText>(Ralsaren.Droid.Resource.Id.trasiego_proveedor_humedad);
            editMatricula = FindViewById<ListEditText>(Ralsaren.Droid.Resource.Id.trasiego_proveedor_matricula);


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
            // Divides kilos by bale count into editPesotm, for example 2500 kg over 10 bales gives
            // 250. If either field is empty, the result is cleared.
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
            // The company handler is attached here and captures the matriculas argument. It keeps
            // the plates whose EmpresaCod matches and puts a blank with an empty code first unless
            // exactly one matches, for example 2 matches give 3 entries.
            editEmpresa.SetListableObjects(empresas);
            editEmpresa.ItemChanged += (o, item) =>
            {
                Empresa empresa = item as Empresa;
                if (empresa != null && empresa.EmpresaCod != null)
                {
                    var matriculasEmpresa = matriculas.Where(x => x.EmpresaCod != null && x.EmpresaCod.Equals(empresa.EmpresaCod)).ToList();
                    if (matriculasEmpresa.Count() != 1)
                        matriculasEmpresa.Insert(0, new Matricula { MatriculaCod = "" });
                    editMatricula.SetListableObjects(matriculasEmpresa);
                }
                else
                {
                    // No company, or one with a null EmpresaCod, leaves the plate list empty.
                    editMatricula.SetListableObjects(new List<Matricula>());
                }
            };

            editBiomasa.SetListableObjects(tiposBiomasa);
            editPaquete.SetListableObjects(tiposPaca);

            editGruista.SetListableObjects(gruistas);
            // Destination takes origenes while the origin field takes sitios, which is why
            // CheckAndFill casts them to ProcedenciaOrigen and Sitio.
            editDestino.SetListableObjects(origenes);
            editTipoDescarga.SetListableObjects(tiposDescarga);
            editOrigen.SetListableObjects(sitios);
        }

        public void SetModeAndType(TrasiegosPresenter.TrasiegosMode selectedMode, TrasiegosPresenter.TrasiegosTipo selectedTipo)
        {
            this.selectedMode = selectedMode;
            this.selectedTipo = selectedTipo;

            // RECOLOCAR hides the crane-operator block with Invisible, which keeps its space. The
            // matching operator check is skipped through CheckAndFill's recolocar flag.
            if (selectedMode == TrasiegosPresenter.TrasiegosMode.RECOLOCAR)
            {
                layoutGruista.Visibility = ViewStates.Invisible;
            }

            // The unloading-type block shows only in DESCARGA, and other modes hide it but keep
            // its space.
            if (selectedMode == TrasiegosPresenter.TrasiegosMode.DESCARGA)
            {
                layoutTipoDescarga.Visibility = ViewStates.Visible;
            }
            else
            {
                layoutTipoDescarga.Visibility = ViewStates.Invisible;
            }
        }

        /// <summary>
        /// Copies the base selections into info and adds the nave fields only for a nave unloading
        /// type. It then returns check_trasiegos at the first missing value, or null when all pass.
        /// With recolocar true, an unset crane operator is let through.
        /// </summary>
        internal string CheckAndFill(TrasiegoInfo info, bool recolocar = false)
        {
            info.Empresa = (Empresa)editEmpresa.GetSelection();
            info.TipoBiomasa = (TipoBiomasa)editBiomasa.GetSelection();
            info.TipoPaca = (TipoPaca)editPaquete.GetSelection();
            info.NumPacas = editPacas.Text.Length == 0 ? 0 : int.Parse(editPacas.Text);
            info.Gruista = (Gruista)editGruista.GetSelection();
            info.Destino = (ProcedenciaOrigen)editDestino.GetSelection();
            // info.TipoDescarga holds the IsNave value itself. SetTrasiego shows true as Nave and
            // false as Planta.
            if (tipoDescarga != null)
                info.TipoDescarga = tipoDescarga.IsNave;
            if (tipoDescarga != null)
            {
                // Plate, origin site, kilos and humidity are copied only for a nave unload.
                // Otherwise info keeps whatever those members already held.
                if (tipoDescarga.IsNave.HasValue && tipoDescarga.IsNave.Value)
                {
                    info.Matricula = (Matricula)editMatricula.GetSelection();
                    info.OrigenDescarga = (Sitio)editOrigen.GetSelection();
                    info.KilosDescargados = editPesoKg.GetValue();
                    info.Humedad = editHumedad.GetValue();
                }
            }

            if (info.Empresa.EmpresaCod == null)
                return "check_trasiegos";
            if (info.TipoBiomasa.TipoBiomasaCod == -1)
                return "check_trasiegos";
            if (info.TipoPaca.TipoPacaCod == null)
                return "check_trasiegos";
            // With recolocar true, an operator code of -1 is accepted.
            if (info.Gruista.GruistaCod == -1 && !recolocar)
                return "check_trasiegos";
            if (info.Destino.Codigo == null)
                return "check_trasiegos";
            if (editPacas.Text.Length == 0)
                return "check_trasiegos";
            // In DESCARGA an unloading type with a known IsNave is required. The nave fields are
            // checked only when it is true, and -1 is the empty origin-site code.
            if (selectedMode == TrasiegosPresenter.TrasiegosMode.DESCARGA)
            {
                if (tipoDescarga == null || !tipoDescarga.IsNave.HasValue)
                    return "check_trasiegos";
                if (tipoDescarga.IsNave.Value)
                {
                    if (info.Matricula.MatriculaCod.Equals(""))
                        return "check_trasiegos";
                    if (info.OrigenDescarga.Codigo == -1)
                        return "check_trasiegos";
                    if (!info.KilosDescargados.HasValue)
                        return "check_trasiegos";
                    if (!info.Humedad.HasValue)
                        return "check_trasiegos";
                }
            }

            return null;
        }

        /// <summary>
        /// Resets every list to index 0 and empties the bale count and weights. Emptying editPacas
        /// fires Peso_TextChanged, which also clears the per-bale value.
        /// </summary>
        internal void Clear()
        {
            editEmpresa.SetSelectionIndex(0);
            editBiomasa.SetSelectionIndex(0);
            editPaquete.SetSelectionIndex(0);
            editGruista.SetSelectionIndex(0);
            editDestino.SetSelectionIndex(0);
            editMatricula.SetSelectionIndex(0);
            editTipoDescarga.SetSelectionIndex(0);
            editPacas.Text = "";
            editOrigen.SetSelectionIndex(0);
            editPesoKg.SetValue(null);
            editHumedad.SetValue(null);
            editPesotm.Text = "";

            editEmpresa.ForceInvokeEvent();
        }

        /// <summary>
        /// Shows an existing transfer read-only after a 100 ms delay by writing display names into
        /// the text fields. The unloading-type fields are filled and disabled only when
        /// TipoDescarga has a value, and they stay as they were when it is null.
        /// </summary>
        internal void SetTrasiego(TrasiegoInfo selectedTrasiego)
        {
            PostDelayed(() => {
                editEmpresa.Text = selectedTrasiego.Empresa.EmpresaNombre;
                editBiomasa.Text = selectedTrasiego.TipoBiomasa.TipoBiomasaNombre;
                editPaquete.Text = selectedTrasiego.TipoPaca.TipoPacaNombre.ToString();
                // Gruista is the only member here checked for null before its name is read.
                if (selectedTrasiego.Gruista != null)
                    editGruista.Text = selectedTrasiego.Gruista.GruistaNombre;
                editDestino.Text = selectedTrasiego.Destino.NombrePajera;
                editPacas.Text = selectedTrasiego.NumPacas.ToString();

                editEmpresa.Enabled = false;
                editBiomasa.Enabled = false;
                editPaquete.Enabled = false;
                editGruista.Enabled = false;
                editDestino.Enabled = false;
                editPacas.Enabled = false;

                if (selectedTrasiego.TipoDescarga != null)
                {
                    // true restores the Nave label, shows the nave block directly, reloads its
                    // values and recomputes the per-bale weight. false only sets the Planta label.
                    if (selectedTrasiego.TipoDescarga.Value)
                    {
                        editTipoDescarga.Text = "Nave";
                        layoutNave.Visibility = ViewStates.Visible;
                        editMatricula.Text = selectedTrasiego.Matricula.MatriculaCod;
                        editOrigen.Text = selectedTrasiego.OrigenDescarga.Nombre;
                        editPesoKg.SetValue(selectedTrasiego.KilosDescargados);
                        editHumedad.SetValue(selectedTrasiego.Humedad);
                        Peso_TextChanged(this, null);
                    }
                    else
                        editTipoDescarga.Text = "Planta";

                    // These stay disabled for both nave and plant transfers once an unloading type
                    // is recorded.
                    editTipoDescarga.Enabled = false;
                    editMatricula.Enabled = false;
                    editOrigen.Enabled = false;
                    editPesoKg.Enabled = false;
                    editHumedad.Enabled = false;
                }

            }, 100);

        }
    }
}
