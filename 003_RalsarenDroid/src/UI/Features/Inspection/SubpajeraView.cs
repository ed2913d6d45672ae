/*
 * Shows and edits one subpajera entry inside an inspection form: lookup lists, package count and
 * weight with a derived total, per-package moisture rows whose integer average is kept, and
 * technician and vendor signatures. Construction inflates the layout, wires the watchers and
 * buttons, and adds the first package row. SetMasterData must run before LoadData,
 * CheckAndFillSubpajeras or SetTecnicoAlias, because those methods search the lookup lists it
 * stores. LoadData fills the controls from a stored entry. CheckAndFillSubpajeras validates the
 * controls and writes them, with both signatures, back into an entry. The fields humedad and alias
 * carry state between loading, editing and saving.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using static Ralsaren.Domain.Model.Pajera;
using Ralsaren.Domain.Model.StoreModel;
using Ralsaren.Droid.UI.Controls;
using Ralsaren.Droid.Utils;
using Android.Content;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.Runtime;
using Android.Text;
using Android.Util;
using Android.Views;
using Android.Widget;
using AndroidX.Fragment.App;
using Droid.Utils;

namespace Ralsaren.Droid.UI.Features.Inspection
{
    public class SubpajeraView : LinearLayout
    {
        /// <summary>
        /// Zero-based position of this entry, used for the title; LoadSign later overwrites it with
        /// lookup results.
        /// </summary>
        private int index;

        private TextView title;
        private ListEditText listEmpacador, listTipoPaquete, listGrupo, listCultivo;
        private EditText editNumeroPaquetes, editPeso, editTN, editAlturas;
        private TextView textHumedad;
        private View buttonMorePaquetes, paquetesTitle;
        private LinearLayout paquetesContent;
        private List<SubpajeraPaqueteView> listPaquetes;
        private DateEditText editSignDate;
        private EditText editTecnico;
        private SignaturePad signTecnico;
        private View eraseTecnico, paintTecnico;
        private ImageView oldTecnico;
        private ListEditText editVendedor;
        private SignaturePad signVendedor;
        private View eraseVendedor, paintVendedor;
        private ImageView oldVendedor;
        private TextView textFirma;

        private IEnumerable<Usuario> usuarios;
        private IEnumerable<Vendedor> vendedores;
        private IEnumerable<Empacador> empacadores;
        private IEnumerable<TipoPaca> tiposPaca;
        private IEnumerable<GrupoCultivo> gruposCultivo;
        private IEnumerable<Cultivo> cultivos;
        private string alias;
        private FragmentManager fragmentManager;
        private Subpajera subpajera;

        /// <summary>
        /// Parses and formats weights with "." as the decimal separator, whatever the device
        /// culture.
        /// </summary>
        NumberFormatInfo nfi = new NumberFormatInfo();
        /// <summary>
        /// Integer average moisture of the package rows, or the stored value after LoadData; it is
        /// written back on save.
        /// </summary>
        private int humedad;

        /// <summary>
        /// Stores index and fragmentManager before Initialize, since Initialize reads both for the
        /// title and the date picker. The layout constructors leave index at 0 and fragmentManager
        /// null.
        /// </summary>
        public SubpajeraView(Context context, int index, FragmentManager fragmentManager) : base(context)
        {
            this.index = index;
            this.fragmentManager = fragmentManager;
            Initialize();
        }

        public SubpajeraView(Context context, IAttributeSet attrs) : base(context, attrs)
        {
            Initialize();
        }

        public SubpajeraView(Context context, IAttributeSet attrs, int defStyle) : base(context, attrs, defStyle)
        {
            Initialize();
        }

        private void Initialize()
        {
            nfi.NumberDecimalSeparator = ".";
            Inflate(Context, Resource.Layout.sub_pajera_item, this);

            title = FindViewById<TextView>(Resource.Id.paquetes_title);
            // The title is one-based, so index 0 shows entry 1.
            title.Text = string.Format(Context.GetString(Resource.String.subpajeras_name), index + 1);

            listEmpacador = FindViewById<ListEditText>(Resource.Id.list_empacador);
            listTipoPaquete = FindViewById<ListEditText>(Resource.Id.list_tipo_paquete);
            listGrupo = FindViewById<ListEditText>(Resource.Id.list_tipo_genetica);
            listCultivo = FindViewById<ListEditText>(Resource.Id.list_cultivo);
            editNumeroPaquetes = FindViewById<EditText>(Resource.Id.edit_paquetes_total);
            editPeso = FindViewById<EditText>(Resource.Id.edit_paquetes_peso);
            editTN = FindViewById<EditText>(Resource.Id.edit_paquetes_tn);
            editAlturas = FindViewById<EditText>(Resource.Id.edit_paquetes_alturas);
            textHumedad = FindViewById<TextView>(Resource.Id.edit_paquetes_humedad);

            buttonMorePaquetes = FindViewById(Resource.Id.button_more_paquetes);
            buttonMorePaquetes.Click += ButtonMorePaquetes_Click;
            paquetesTitle = FindViewById(Resource.Id.paquetes_details_sub_title);
            paquetesContent = FindViewById<LinearLayout>(Resource.Id.paquetes_details_sub_content);
            listPaquetes = new List<SubpajeraPaqueteView>();

            editSignDate = FindViewById<DateEditText>(Resource.Id.edit_sign_date);
            editSignDate.SetFragmentManager(fragmentManager);

            editTecnico = FindViewById<EditText>(Resource.Id.edit_sign_employee);
            editVendedor = FindViewById<ListEditText>(Resource.Id.edit_sign_vendor);

            eraseTecnico = FindViewById(Resource.Id.button_sign_clear_employee);
            eraseVendedor = FindViewById(Resource.Id.button_sign_clear_vendor);
            signTecnico = FindViewById<SignaturePad>(Resource.Id.sign_employee);
            signVendedor = FindViewById<SignaturePad>(Resource.Id.sign_vendor);

            paintTecnico = FindViewById(Resource.Id.sign_employee_panel);
            paintVendedor = FindViewById(Resource.Id.sign_vendor_panel);
            oldTecnico = FindViewById<ImageView>(Resource.Id.image_old_employee);
            oldVendedor = FindViewById<ImageView>(Resource.Id.image_old_vendedor);

            textFirma = FindViewById<TextView>(Resource.Id.sign_plant);

            // One watcher serves both the count and weight fields, so editing either recomputes
            // the total.
            var tnWatcher = new TextWatcher();
            tnWatcher.TextChanging += TnWatcher_TextChanging;

            editNumeroPaquetes.AddTextChangedListener(tnWatcher);
            editPeso.AddTextChangedListener(tnWatcher);

            textHumedad.Text = string.Format(Context.GetString(Resource.String.subpajeras_humedad_media), humedad);

            // Defaults to now; LoadData replaces it only when the stored audit timestamp parses.
            editSignDate.Date = DateTime.Now; 
            // Clearing drops both the previously saved image and any new strokes, so neither
            // reaches the captured panel.
            eraseTecnico.Click += (o, e) =>
            {
                oldTecnico.SetImageResource(Android.Resource.Color.Transparent);
                signTecnico.Clear();
            };
            eraseVendedor.Click += (o, e) =>
            {
                signVendedor.Clear();
                oldVendedor.SetImageResource(Android.Resource.Color.Transparent);
            };
            // Starts with one package row, so the moisture average never divides by an empty list.
            AddPaquete();
        }

        /// <summary>
        /// Recomputes the total as count times unit weight. Example: 12 packages at "2.5" gives 30.
        /// Empty fields count as 0.
        /// </summary>
        private void TnWatcher_TextChanging(object sender, string e)
        {
            var cajas = editNumeroPaquetes.Text.Length == 0 ? 0 : int.Parse(editNumeroPaquetes.Text);
            double peso = 0;
            try
            {
                peso = editPeso.Text.Length == 0 ? 0 : double.Parse(editPeso.Text, nfi);
            }
            catch (Exception)
            {
                // On an unparseable weight the field is reset and peso stays 0, so the total shows
                // 0.
                editPeso.Text = "0";
            }

            // ToString uses the current culture, so a comma separator is turned into "." to match
            // nfi.
            editTN.Text = (cajas * peso).ToString().Replace(",", ".");
        }

        private void ButtonMorePaquetes_Click(object sender, EventArgs e)
        {
            AddPaquete();
        }

        private void AddPaquete()
        {
            // Each new row gets the current row count as its index, so rows are numbered in the
            // order added.
            var paquete = new SubpajeraPaqueteView(Context, listPaquetes.Count());
            paquete.HumedadChanged += Paquete_HumedadChanged;
            paquetesContent.AddView(paquete);
            listPaquetes.Add(paquete);
        }

        /// <summary>
        /// Averages every row's moisture and truncates. Example: 10, 11 and 12 give 11; 10 and 11
        /// give 10.5, shown as 10.
        /// </summary>
        private void Paquete_HumedadChanged(object sender, EventArgs e)
        {
            double promedio = 0;
            foreach (var item in listPaquetes)
            {
                promedio += item.GetHumedad();
            }
            humedad = (int)(promedio / listPaquetes.Count());
            textHumedad.Text = string.Format(Context.GetString(Resource.String.subpajeras_humedad_media), humedad);
        }

        internal void SetMasterData(Planta planta,
            IEnumerable<Empacador> empacadores,
            IEnumerable<TipoPaca> tiposPaca,
            IEnumerable<GrupoCultivo> gruposCultivo,
            IEnumerable<Cultivo> cultivos,
            IEnumerable<Usuario> usuarios,
            IEnumerable<Vendedor> vendedores)
        {
            // Keeps the lists for the index lookups in LoadData, LoadSign, CheckAndFillSubpajeras
            // and SetTecnicoAlias.
            this.usuarios = usuarios;
            this.vendedores = vendedores;
            this.empacadores = empacadores;
            this.tiposPaca = tiposPaca;
            this.gruposCultivo = gruposCultivo;
            this.cultivos = cultivos;

            editVendedor.SetListableObjects(vendedores);
            listTipoPaquete.SetListableObjects(tiposPaca);
            listGrupo.SetListableObjects(gruposCultivo);
            listCultivo.SetListableObjects(cultivos);
            listEmpacador.SetListableObjects(empacadores);

            // The plant name is shown in the signature caption.
            textFirma.Text = string.Format(Context.GetString(Resource.String.general_firma_valor), planta.PlantaNom);
        }

        internal void LoadData(Subpajera sub, StatusType status)
        {
            // Each lookup below selects the list item whose code equals the stored code. FindIndex
            // gives -1 when nothing matches.
            subpajera = sub;
            //Load subpajera attributes
            var index = empacadores.ToList().FindIndex(x => x.NifTercero != null && x.NifTercero.Equals(sub.SUPJ_NifTercero));
            listEmpacador.SetSelectionIndex(index);
            index = tiposPaca.ToList().FindIndex(x => x.TipoPacaCod != null && x.TipoPacaCod.Equals(sub.SUPJ_CodTipoPaca));
            listTipoPaquete.SetSelectionIndex(index);
            index = gruposCultivo.ToList().FindIndex(x => x.GrupoCultivoCod != null && x.GrupoCultivoCod.Equals(sub.SUPJ_CodGrupoCultivo));
            listGrupo.SetSelectionIndex(index);
            index = cultivos.ToList().FindIndex(x => x.CultivoCod != null && x.CultivoCod.Equals(sub.SUPJ_Cultivo));
            listCultivo.SetSelectionIndex(index);
            editNumeroPaquetes.Text = sub.SUPJ_NumPacasMan != null ? "" + sub.SUPJ_NumPacasMan : "";
            // "0.##" drops trailing zeros, so 3 shows "3" and 2.5 shows "2.5", with "." forced so
            // nfi can parse it again.
            editPeso.Text = sub.SUPJ_PesoEstimado != null ? "" + sub.SUPJ_PesoEstimado.Value.ToString("0.##").Replace(",", ".") : "";
            // A missing stored moisture loads as 0 and is saved back as 0 unless a package row
            // changes it.
            humedad = sub.SUPJ_HumedadRev != null ? sub.SUPJ_HumedadRev.Value : 0;
            textHumedad.Text = string.Format(Context.GetString(Resource.String.subpajeras_humedad_media), humedad);
            if(sub.AuditFhutc != null)
            {
                try
                {
                    DateTime date;
                    // Strings longer than 20 characters are read as having seven fractional digits
                    // and a zone suffix. Others are read as plain seconds precision. Any parse
                    // failure is ignored and the date stays at now.
                    if(sub.AuditFhutc.Length > 20)
                    {
                        date = DateTime.ParseExact(sub.AuditFhutc, "yyyy-MM-dd'T'HH:mm:ss.fffffff%K", CultureInfo.InvariantCulture);
                    }
                    else
                    {
                        date = DateTime.ParseExact(sub.AuditFhutc, "yyyy-MM-dd'T'HH:mm:ss", CultureInfo.InvariantCulture);
                    }
                    
                    editSignDate.Date = date;
                    
                }catch(Exception) { }
            }

            // The selected bale type decides which of the two height counts is shown. Types other
            // than 900 and 700 leave the field empty.
            var tipo = (TipoPaca)listTipoPaquete.GetSelection();
            if (tipo.TipoPacaNombre == 900)
            {
                editAlturas.Text = sub.SUPJ_NumAlturas900 != null ? "" + sub.SUPJ_NumAlturas900 : "";
            }
            else
                if (tipo.TipoPacaNombre == 700)
            {
                editAlturas.Text = sub.SUPJ_NumAlturas700 != null ? "" + sub.SUPJ_NumAlturas700 : "";
            }

            // Identifying fields stay locked for every loaded entry, whatever its status.
            listEmpacador.Enabled = false;
            listGrupo.Enabled = false;
            listCultivo.Enabled = false;
            listTipoPaquete.Enabled = false;

            LoadSign(sub);

            // A closed entry becomes read-only, and its package rows and add button are hidden.
            if(status == StatusType.CERRADO)
            {
                listEmpacador.Enabled = false;
                listTipoPaquete.Enabled = false;
                listGrupo.Enabled = false;
                listCultivo.Enabled = false;
                editNumeroPaquetes.Enabled = false;
                editPeso.Enabled = false;
                textHumedad.Enabled = false;
                editSignDate.Enabled = false;
                editAlturas.Enabled = false;
                editTecnico.Enabled = false;
                signTecnico.Enabled = false;
                editVendedor.Enabled = false;
                signVendedor.Enabled = false;
                paquetesTitle.Visibility = ViewStates.Gone;
                paquetesContent.Visibility = ViewStates.Gone;
                buttonMorePaquetes.Visibility = ViewStates.Gone;
            }
        }

        /// <summary>
        /// Reads stored signatures: a record with a technician fills the technician name and alias,
        /// otherwise a record with a vendor selects that vendor. A stored signature image is Base64
        /// text decoded into the matching preview.
        /// </summary>
        private void LoadSign(Subpajera sub)
        {
            if (sub.TDIGIFIRMAS != null)
            {
                foreach (var firma in sub.TDIGIFIRMAS)
                {
                    if (firma.DIFI_TECNICO != null)
                    {
                        // Assigns the index field, not a local, so the entry's index is replaced
                        // by this result.
                        index = usuarios.ToList().FindIndex(x => x.UsuarioAlias != null && 
                         x.UsuarioAlias.Equals(firma.DIFI_TECNICO));
                        if (index >= 0)
                        {
                            editTecnico.Text = usuarios.ElementAt(index).UsuarioNom;
                        }
                        else
                        {
                            // An alias with no matching user is shown as is.
                            editTecnico.Text = firma.DIFI_TECNICO;
                        }
                        
                        // The alias, not the display name, is what CheckAndFillSubpajeras writes
                        // back.
                        alias = firma.DIFI_TECNICO;
                        if (firma.DIFI_FIRMA != null)
                        {
                            var b = System.Convert.FromBase64String(firma.DIFI_FIRMA);
                            Bitmap bitmap = BitmapFactory.DecodeByteArray(b, 0, b.Length);
                            oldTecnico.SetImageBitmap(bitmap);
                        }
                    }else
                        if (firma.DIFI_VENDEDOR != null)
                    {
                        index = vendedores.ToList().FindIndex(x => x.NIFTercero != null &&
                        x.NIFTercero.Equals(firma.DIFI_VENDEDOR));
                        editVendedor.SetSelectionIndex(index);
                        if (firma.DIFI_FIRMA != null)
                        {

                            var b = System.Convert.FromBase64String(firma.DIFI_FIRMA);
                            Bitmap bitmap = BitmapFactory.DecodeByteArray(b, 0, b.Length);
                            oldVendedor.SetImageBitmap(bitmap);
                        }
                    }
                }
            }
            else
            {
                // A missing signature list is replaced with an empty one, so later code can
                // enumerate it.
                sub.TDIGIFIRMAS = new List<Firma>();
            }
        }

        /// <summary>
        /// Returns the resource key of the first failed check, or null after writing every value
        /// into subpajera. Checks run in order: packer, bale type, crop group, crop, weight.
        /// </summary>
        internal string CheckAndFillSubpajeras(Subpajera subpajera)
        {
            var empacador = (Empacador)listEmpacador.GetSelection();
            var vendedor = (Vendedor)editVendedor.GetSelection();
            var paca = (TipoPaca)listTipoPaquete.GetSelection();
            var grupo = (GrupoCultivo)listGrupo.GetSelection();
            var cultivo = (Cultivo)listCultivo.GetSelection();
            // An empty weight field gives null, and a null weight never fails the check against
            // 1000.
            var peso = editPeso.Text.Length != 0 ? (double?)double.Parse(editPeso.Text, nfi) : null;
            
            //Check
            if(empacador.NifTercero == null)
            {
                return "check_empacador";
            }
            else
            if(paca.TipoPacaCod == null)
            {
                return "check_tipo_paca";
            }
            else
            if (grupo.GrupoCultivoCod == null)
            {
                return "check_grupo_cultivo";
            }
            else
            if (cultivo.CultivoCod == null)
            {
                return "check_cultivo";
            }
            else
            if(peso >= 1000)
            {
                return "check_peso";
            }
            //Fill data from attributes
            subpajera.SUPJ_NifTercero = empacador.NifTercero;
            subpajera.SUPJ_CodTipoPaca = paca.TipoPacaCod;
            subpajera.SUPJ_CodGrupoCultivo = grupo.GrupoCultivoCod;
            subpajera.SUPJ_Cultivo = cultivo.CultivoCod;
            // An empty count field is stored as null, not 0.
            subpajera.SUPJ_NumPacasMan = editNumeroPaquetes.Text.Length != 0 ? (int?)int.Parse(editNumeroPaquetes.Text) : null;
            subpajera.SUPJ_PesoEstimado = peso;
            // Only the height count for the selected type is written; the other keeps its previous
            // value.
            if (paca.TipoPacaNombre == 900)
            {
                subpajera.SUPJ_NumAlturas900 = editAlturas.Text.Length != 0 ? (int?)int .Parse(editAlturas.Text) : null;
            }
            else
                if (paca.TipoPacaNombre == 700)
            {
                subpajera.SUPJ_NumAlturas700 = editAlturas.Text.Length != 0 ? (int?)int.Parse(editAlturas.Text) : null;
            }
            subpajera.SUPJ_HumedadRev = humedad;
            if (subpajera.TDIGIFIRMAS == null)
            {
                subpajera.TDIGIFIRMAS = new List<Firma>();
            }
            // Works on a copy because the signature list is replaced at the end.
            var firmas = subpajera.TDIGIFIRMAS.ToList();
            // Reuses an existing technician record so its identity is kept, otherwise starts a new
            // one.
            var signTec = firmas.FirstOrDefault(x => x.DIFI_TECNICO != null);
            if (signTec == null)
            {
                signTec = new Firma();
            }
            signTec.DIFI_TECNICO = alias;
            signTec.DIFI_SUBPANIO = subpajera.SUPJ_anioCreacion;
            signTec.DIFI_SUBPGRUPOCULT = subpajera.SUPJ_CodGrupoCultivo;
            signTec.DIFI_SUBPNIFTERCERO = subpajera.SUPJ_NifTercero;
            signTec.DIFI_SUBPTIPOPACA = subpajera.SUPJ_CodTipoPaca;

            // The signature is captured from the panel view. If no bitmap is produced, the record
            // keeps its previous image.
            var bitmapTec = BitmapUtils.LoadBitmapFromView(paintTecnico);
            var tecnico64 = GetBitmap64(bitmapTec);
            if (tecnico64 != null)
            {
                signTec.DIFI_FIRMA = tecnico64;
            }
            var signVen = firmas.FirstOrDefault(x => x.DIFI_VENDEDOR != null);
            if (signVen == null)
            {
                signVen = new Firma();
            }
            // Controls whether a vendor record is saved at all.
            var newSignVen = true;
            if (vendedor.NIFTercero != null)
            {
                signVen.DIFI_VENDEDOR = vendedor.NIFTercero;
            }
            else
            {
                // With no vendor selected the record is marked "###". It is dropped only if it has
                // no DIFI_ID, so a record that was never saved is not created.
                signVen.DIFI_VENDEDOR = "###";
                if(signVen.DIFI_ID == null)
                {
                    newSignVen = false;
                }
            }
            signVen.DIFI_SUBPANIO = subpajera.SUPJ_anioCreacion;
            signVen.DIFI_SUBPGRUPOCULT = subpajera.SUPJ_CodGrupoCultivo;
            signVen.DIFI_SUBPNIFTERCERO = subpajera.SUPJ_NifTercero;
            signVen.DIFI_SUBPTIPOPACA = subpajera.SUPJ_CodTipoPaca;

            var bitmapVen = BitmapUtils.LoadBitmapFromView(paintVendedor);
            var vendedor64 = GetBitmap64(bitmapVen);
            if (vendedor64 != null)
            {
                signVen.DIFI_FIRMA = vendedor64;
            }
            // The list is rebuilt from these one or two records, so any other records in the
            // original list are not kept.
            if (newSignVen)
            {
                subpajera.TDIGIFIRMAS = new List<Firma> { signTec, signVen };
            }
            else
            {
                subpajera.TDIGIFIRMAS = new List<Firma> { signTec };
            }

            return null;
        }

        /// <summary>
        /// Draws bmp2 over bmp1 at the top-left corner into a new bitmap the size of bmp1. Both
        /// inputs are recycled, so callers must not use them afterwards.
        /// </summary>
        public static Bitmap Overlay(Bitmap bmp1, Bitmap bmp2)
        {
            Bitmap bmOverlay = Bitmap.CreateBitmap(bmp1.Width, bmp1.Height, bmp1.GetConfig());
            Canvas canvas = new Canvas(bmOverlay);
            canvas.DrawBitmap(bmp1, new Matrix(), null);
            canvas.DrawBitmap(bmp2, 0, 0, null);
            bmp1.Recycle();
            bmp2.Recycle();
            return bmOverlay;
        }

        /// <summary>
        /// Encodes the bitmap as lossless PNG, then as Base64 text, and recycles it, so the
        /// caller's bitmap is unusable afterwards. A null bitmap returns null.
        /// </summary>
        private string GetBitmap64(Bitmap bitmap)
        {
            if (bitmap != null)
            {
                byte[] blob;
                string blob64;
                using (var stream = new MemoryStream())
                {
                    bitmap.Compress(Bitmap.CompressFormat.Png, 100, stream);
                    blob = stream.ToArray();
                }
                bitmap.Recycle();
                blob64 = System.Convert.ToBase64String(blob);
                return blob64;
            }
            return null;
        }

        /// <summary>
        /// Sets the alias saved with the technician signature and shows that user's name. First
        /// throws if no loaded user has this alias, and it needs SetMasterData to have run.
        /// </summary>
        public void SetTecnicoAlias(string alias)
        {
            this.alias = alias;
            editTecnico.Text = usuarios.First(x => x.UsuarioAlias != null && x.UsuarioAlias.Equals(alias)).UsuarioNom;
        }
    }
}
