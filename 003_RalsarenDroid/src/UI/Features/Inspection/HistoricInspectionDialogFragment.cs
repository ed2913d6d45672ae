/*
 * Shows one stored road inspection in a dialog and lets the user edit it and write the changes
 * back into the same Inspeccion object. The dialog opens read-only. NewInstance stores the
 * inspection and presenter before the view exists, and OnViewCreated binds every control and then
 * calls LoadData, which turns the stored codes into selections and wraps each saved Adjunto in an
 * AdjuntoInfo. Each choice button goes through a Set method that repaints its button group and
 * records the choice in a status field, and FillActualInspection later reads those fields. Saving
 * writes the fields and the rebuilt attachments into the inspection before dismissing, while
 * capturing and opening attachments is handed to the presenter.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Threading.Tasks;
using Ralsaren.Domain.Model;
using Ralsaren.Domain.Model.StoreModel;
using static Ralsaren.Domain.Model.StoreModel.Inspeccion;
using Ralsaren.Presentation.UI.Features.Inspection;
using Android;
using Android.App;
using Android.Content;
using Android.Graphics;
using Android.OS;
using Android.Views;
using Android.Widget;
using AndroidX.Core.Content;
using Droid.Utils;
using Newtonsoft.Json;

namespace Ralsaren.Droid.UI.Features.Inspection
{
    /// <summary>
    /// Must be created through NewInstance: OnViewCreated calls LoadData, which reads inspeccion
    /// and presenter, so a fragment built with the plain constructor has both still null when its
    /// view is created.
    /// </summary>
    public class HistoricInspectionDialogFragment : AndroidX.Fragment.App.DialogFragment
    {
        private TextView title;
        private TextView buttonCloseHistoric;
        private TextView buttonEditHistoric;
        private TextView buttonSaveHistoric;
        private TextView buttonPasoSiHistoric;
        private TextView buttonPasoNoHistoric;
        /// <summary>
        /// These fields hold the current choice of each group. Only the matching Set method writes
        /// each one, and FillActualInspection reads it; the NULL member means nothing is chosen.
        /// </summary>
        private PEATONAL peatonalStatusHistoric;
        private TextView buttonCaminoParalelaHistoric;
        private TextView buttonCaminoPerpendicularHistoric;
        private CAMINO caminoStatusHistoric;
        private TextView buttonInundableSiHistoric;
        private TextView buttonInundableNoHistoric;
        private INUNDABLE inundableStatusHistoric;
        private TextView buttonAccesibilidadBuenoHistoric;
        private TextView buttonAccesibilidadRegularHistoric;
        private TextView buttonAccesibilidadMaloHistoric;
        private ACCESIBILIDAD accesibilidadStatusHistoric;
        private TextView buttonEscala1Historic;
        private TextView buttonEscala2Historic;
        private TextView buttonEscala3Historic;
        private TextView buttonEscala4Historic;
        private TextView buttonEscala5Historic;
        private TextView buttonEscala6Historic;
        private TextView buttonEscala7Historic;
        private TextView buttonEscala8Historic;
        private TextView buttonEscala9Historic;
        private TextView buttonEscala10Historic;
        /// <summary>
        /// Stability score picked on the scale, normally 1 to 10; 0 means none chosen and leaves
        /// every scale button grey.
        /// </summary>
        private int escalaStatus;
        private EditText textComentario;
        private TextView titleAdjuntar;
        private View buttons;
        private View buttonDibujar;
        private View buttonFoto;
        private View buttonAudio;
        private View buttonVideo;
        private View buttonDoc;
        private LinearLayout adjuntosContent;
        /// <summary>
        /// Attachments shown in the list, built from the inspection in LoadData; deleted saved ones
        /// stay here flagged MarkAsDelete, while unsaved ones are removed outright.
        /// </summary>
        private List<AdjuntoInfo> adjuntos;
        private View contentInspeccion;
        /// <summary>
        /// LoadData gives this view a BlockTouchListener and ButtonEdit_Click removes that listener
        /// again, which is how read-only and edit modes differ for the choice buttons.
        /// </summary>
        private View block;
        /// <summary>
        /// False until Edit is pressed; while it is false, SetAdjuntos makes the delete button of
        /// each listed item invisible.
        /// </summary>
        private bool edit;
        private Inspeccion inspeccion;
        private InspectionPresenter presenter;
        /// <summary>
        /// _isBusy records whether the loading overlay has been requested, and _progress is that
        /// overlay, inflated once and then reused.
        /// </summary>
        private bool _isBusy;
        private View _progress;
        /// <summary>
        /// Storage permissions requested before opening an attachment on SDK levels below 33; level
        /// 33 and above uses the single media-images permission in the next array instead.
        /// </summary>
        private readonly string[] _requestFilePermissions = { Manifest.Permission.WriteExternalStorage, Manifest.Permission.ReadExternalStorage };
        private readonly string[] _requestFilePermissions33 = { Manifest.Permission.ReadMediaImages };

        /// <summary>
        /// Stores both values in fields before the fragment is shown, because LoadData reads them
        /// as soon as the view is created.
        /// </summary>
        public static HistoricInspectionDialogFragment NewInstance(Inspeccion inspeccion, InspectionPresenter presenter)
        {
            var fragment = new HistoricInspectionDialogFragment();
            fragment.SetInspection(inspeccion);
            fragment.SetPresenter(presenter);
            return fragment;
        }

        /// <summary>
        /// Only inflates the layout; all lookups and wiring wait for OnViewCreated, where the view
        /// tree exists.
        /// </summary>
        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            return inflater.Inflate(Resource.Layout.dialog_historic_inspection, container, false);
        }

        public override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            // Applies the app's DialogFragment style in the normal dialog mode; this has to happen
            // in OnCreate, before the dialog itself is built.
            SetStyle((int)DialogFragmentStyle.Normal, Resource.Style.DialogFragment);
        }

        /// <summary>
        /// Looks up every control and attaches its click handler, then calls LoadData last, because
        /// LoadData paints the buttons through the Set methods and needs every field already
        /// assigned.
        /// </summary>
        public override void OnViewCreated(View view, Bundle savedInstanceState)
        {
            base.OnViewCreated(view, savedInstanceState);

            title = view.FindViewById<TextView>(Resource.Id.inspection_historic_title);
            buttonCloseHistoric = view.FindViewById<TextView>(Resource.Id.inspection_button_close_historic);
            // Closing dismisses without writing anything back, so changes made since opening stay
            // only in the controls and status fields and never reach the inspection.
            buttonCloseHistoric.Click += (o, e) => { Dismiss(); };
            buttonEditHistoric = view.FindViewById<TextView>(Resource.Id.inspection_button_edit_historic);
            buttonEditHistoric.Click += ButtonEdit_Click;
            buttonSaveHistoric = view.FindViewById<TextView>(Resource.Id.inspection_button_save_historic);
            buttonSaveHistoric.Click += ButtonSave_Click;

            // Both buttons of a group share one handler, which tells them apart by comparing
            // sender with the stored fields; the same pattern repeats for every choice group
            // below.
            buttonPasoSiHistoric = view.FindViewById<TextView>(Resource.Id.inspection_button_paso_si_historic);
            buttonPasoSiHistoric.Click += ButtonPaso_Click;
            buttonPasoNoHistoric = view.FindViewById<TextView>(Resource.Id.inspection_button_paso_no_historic);
            buttonPasoNoHistoric.Click += ButtonPaso_Click;

            buttonCaminoParalelaHistoric = view.FindViewById<TextView>(Resource.Id.inspection_button_camino_paralela_historic);
            buttonCaminoParalelaHistoric.Click += ButtonCamino_Click;
            buttonCaminoPerpendicularHistoric = view.FindViewById<TextView>(Resource.Id.inspection_button_camino_perpendicular_historic);
            buttonCaminoPerpendicularHistoric.Click += ButtonCamino_Click;

            buttonInundableSiHistoric = view.FindViewById<TextView>(Resource.Id.inspection_button_inundable_si_historic);
            buttonInundableSiHistoric.Click += ButtonInundable_Click;
            buttonInundableNoHistoric = view.FindViewById<TextView>(Resource.Id.inspection_button_inundable_no_historic);
            buttonInundableNoHistoric.Click += ButtonInundable_Click;

            buttonAccesibilidadBuenoHistoric = view.FindViewById<TextView>(Resource.Id.inspection_button_accesibilidad_bueno_historic);
            buttonAccesibilidadBuenoHistoric.Click += ButtonAccesibilidad_Click;
            buttonAccesibilidadRegularHistoric = view.FindViewById<TextView>(Resource.Id.inspection_button_accesibilidad_regular_historic);
            buttonAccesibilidadRegularHistoric.Click += ButtonAccesibilidad_Click;
            buttonAccesibilidadMaloHistoric = view.FindViewById<TextView>(Resource.Id.inspection_button_accesibilidad_malo_historic);
            buttonAccesibilidadMaloHistoric.Click += ButtonAccesibilidad_Click;

            // All ten scale buttons share ButtonEscala_Click, which maps each one to its number
            // from 1 to 10.
            buttonEscala1Historic = view.FindViewById<TextView>(Resource.Id.inspection_button_escala_1_historic);
            buttonEscala1Historic.Click += ButtonEscala_Click;
            buttonEscala2Historic = view.FindViewById<TextView>(Resource.Id.inspection_button_escala_2_historic);
            buttonEscala2Historic.Click += ButtonEscala_Click;
            buttonEscala3Historic = view.FindViewById<TextView>(Resource.Id.inspection_button_escala_3_historic);
            buttonEscala3Historic.Click += ButtonEscala_Click;
            buttonEscala4Historic = view.FindViewById<TextView>(Resource.Id.inspection_button_escala_4_historic);
            buttonEscala4Historic.Click += ButtonEscala_Click;
            buttonEscala5Historic = view.FindViewById<TextView>(Resource.Id.inspection_button_escala_5_historic);
            buttonEscala5Historic.Click += ButtonEscala_Click;
            buttonEscala6Historic = view.FindViewById<TextView>(Resource.Id.inspection_button_escala_6_historic);
            buttonEscala6Historic.Click += ButtonEscala_Click;
            buttonEscala7Historic = view.FindViewById<TextView>(Resource.Id.inspection_button_escala_7_historic);
            buttonEscala7Historic.Click += ButtonEscala_Click;
            buttonEscala8Historic = view.FindViewById<TextView>(Resource.Id.inspection_button_escala_8_historic);
            buttonEscala8Historic.Click += ButtonEscala_Click;
            buttonEscala9Historic = view.FindViewById<TextView>(Resource.Id.inspection_button_escala_9_historic);
            buttonEscala9Historic.Click += ButtonEscala_Click;
            buttonEscala10Historic = view.FindViewById<TextView>(Resource.Id.inspection_button_escala_10_historic);
            buttonEscala10Historic.Click += ButtonEscala_Click;

            textComentario = view.FindViewById<EditText>(Resource.Id.inspection_text_comentario);
            titleAdjuntar = view.FindViewById<TextView>(Resource.Id.inspection_title_adjuntar);

            buttons = view.FindViewById(Resource.Id.inspection_buttons);

            buttonDibujar = view.FindViewById(Resource.Id.inspection_button_dibujar_historic);
            // Creating attachments is handed to the presenter, each call passing true; the dialog
            // itself only lists attachments, and new ones join the list through AddAdjunto.
            buttonDibujar.Click += delegate { presenter.DibujarClicked(true); };
            buttonFoto = view.FindViewById(Resource.Id.inspection_button_foto_historic);
            buttonFoto.Click += delegate { presenter.FotoClicked(true); };
            buttonAudio = view.FindViewById(Resource.Id.inspection_button_audio_historic);
            buttonAudio.Click += delegate { presenter.AudioClicked(true); };
            buttonVideo = view.FindViewById(Resource.Id.inspection_button_video_historic);
            buttonVideo.Click += delegate { presenter.VideoClicked(true); };
            buttonDoc = view.FindViewById(Resource.Id.inspection_button_doc_historic);
            buttonDoc.Click += delegate { presenter.DocClicked(true); };

            adjuntosContent = view.FindViewById<LinearLayout>(Resource.Id.inspection_adjuntos_content);

            contentInspeccion = view.FindViewById(Resource.Id.inspection_content);

            block = view.FindViewById(Resource.Id.inspection_block);

            // Runs after every field is bound because it calls the Set methods and SetAdjuntos,
            // which touch those views.
            LoadData();
        }

        /// <summary>
        /// Copies the choices into the inspection and turns every AdjuntoInfo, including those
        /// flagged for deletion, into an Adjunto. It then replaces TDIGIADJUNTOS with the result
        /// and dismisses.
        /// </summary>
        private void ButtonSave_Click(object sender, EventArgs e)
        {
            // With check on, FillActualInspection writes nothing and returns a message key if any
            // choice group or the scale is unset; otherwise it writes every field and returns
            // null.
            var error = FillActualInspection(inspeccion);
            UpdateFillAdjuntos();
            // Select is deferred, so TDIGIADJUNTOS holds a query over the adjuntos list rather
            // than a snapshot; UpdateFillAdjuntos runs first so that every item already has its
            // Adjunto when the query is read.
            inspeccion.TDIGIADJUNTOS = adjuntos.Select(x => x.Adjunto);
            Dismiss();
        }

        /// <summary>
        /// Switches to edit mode. It removes the block's touch listener, enables the comment, shows
        /// the attachment buttons and Save in place of Edit, and redraws the list.
        /// </summary>
        private void ButtonEdit_Click(object sender, EventArgs e)
        {
            edit = true;
            block.SetOnTouchListener(null);
            textComentario.Enabled = true;
            buttons.Visibility = ViewStates.Visible;
            buttonSaveHistoric.Visibility = ViewStates.Visible;
            buttonEditHistoric.Visibility = ViewStates.Gone;
            titleAdjuntar.SetText(Resource.String.docs_adjuntar);
            // The redraw is needed because delete-button visibility is decided only when each item
            // is inflated, and edit is now true.
            SetAdjuntos(adjuntos);
        }

        /// <summary>
        /// Turns the stored codes into choices: single-letter strings for the two yes/no fields and
        /// accessibility, the CAMINO value stored as an int for alignment, and a nullable number
        /// for stability. Any unknown or null code selects nothing.
        /// </summary>
        private void LoadData()
        {
            // ParseExact throws FormatException if the stored date does not match this exact
            // pattern, for example when it carries fractional seconds or a zone suffix;
            // UpdateFillAdjuntos writes attachment dates in the same pattern.
            var fecha = DateTime.ParseExact(inspeccion.INSP_FechaInspeccion, "yyyy-MM-dd'T'HH:mm:ss", CultureInfo.InvariantCulture);
            // The title shows only the date part, formatted with the device culture's short date
            // pattern.
            title.Text = string.Format(Context.GetString(Resource.String.historic_inspection_title), fecha.ToShortDateString());
            switch (inspeccion.INSP_ZonaTransitosOn)
            {
                case "S":
                    SetPeatonal(PEATONAL.SI);
                    break;
                case "N":
                    SetPeatonal(PEATONAL.NO);
                    break;
                default:
                    SetPeatonal(PEATONAL.NULL);
                    break;
            }
            // The stored alignment is compared with the enum values cast to int, so it must hold
            // exactly those numbers; null or any other number falls to the default case.
            switch (inspeccion.INSP_AlineacionCamino)
            {
                case (int)CAMINO.PARALELA:
                    SetCamino(CAMINO.PARALELA);
                    break;
                case (int)CAMINO.PERPENDICULAR:
                    SetCamino(CAMINO.PERPENDICULAR);
                    break;
                default:
                    SetCamino(CAMINO.NULL);
                    break;
            }
            switch (inspeccion.INSP_ZonsInundablesOn)
            {
                case "S":
                    SetInundable(INUNDABLE.SI);
                    break;
                case "N":
                    SetInundable(INUNDABLE.NO);
                    break;
                default:
                    SetInundable(INUNDABLE.NULL);
                    break;
            }
            // The codes are upper-case B, M and R; any other value, lower case included, leaves
            // all three buttons grey.
            switch (inspeccion.INSP_Accesibilidad)
            {
                case "B":
                    SetAccesibilidad(ACCESIBILIDAD.BUENO);
                    break;
                case "M":
                    SetAccesibilidad(ACCESIBILIDAD.MALO);
                    break;
                case "R":
                    SetAccesibilidad(ACCESIBILIDAD.REGULAR);
                    break;
                default:
                    SetAccesibilidad(ACCESIBILIDAD.NULL);
                    break;
            }
            // Null stability maps to 0, which SetEscala treats as no choice.
            if (inspeccion.INSP_Estabilidad != null)
            {
                SetEscala((int)inspeccion.INSP_Estabilidad);
            } else
            {
                SetEscala(0);
            }
            textComentario.Text = inspeccion.INSP_Comentarios;
            // A missing list is replaced on the inspection itself, so TDIGIADJUNTOS is non-null
            // for this inspection even if the dialog is closed without saving.
            if (inspeccion.TDIGIADJUNTOS == null)
            {
                inspeccion.TDIGIADJUNTOS = new List<Adjunto>();
            }
            adjuntos = new List<AdjuntoInfo>();
            // Each saved record is kept in adjunto.Adjunto, and on save UpdateFillAdjuntos updates
            // that same record instead of creating a new one.
            foreach (var adjuntoSaved in inspeccion.TDIGIADJUNTOS)
            {
                var adjunto = new AdjuntoInfo();
                adjunto.Adjunto = adjuntoSaved;
                // DgadTipo is nullable and read with .Value, so each saved attachment must carry a
                // type; the number is cast directly to AdjuntoType.
                adjunto.Type = (AdjuntoInfo.AdjuntoType)adjuntoSaved.DgadTipo.Value;
                adjunto.Base64 = adjuntoSaved.Base64;
                // Creation dates use the same exact pattern as the inspection date and throw on
                // any other layout.
                adjunto.Date = DateTime.ParseExact(adjuntoSaved.DgadFechaCreacion, "yyyy-MM-dd'T'HH:mm:ss", CultureInfo.InvariantCulture);
                // MarkAsDelete is carried over so attachments that are already flagged stay hidden
                // in the list.
                adjunto.MarkAsDelete = adjuntoSaved.MarkAsDelete;
                // The extension comes from the type because stored names include it; Foto and
                // Dibujo both use jpg.
                switch (adjunto.Type)
                {
                    case AdjuntoInfo.AdjuntoType.Foto:
                        adjunto.Extension = "jpg";
                        break;
                    case AdjuntoInfo.AdjuntoType.Video:
                        adjunto.Extension = "mp4";
                        break;
                    case AdjuntoInfo.AdjuntoType.Audio:
                        adjunto.Extension = "wav";
                        break;
                    case AdjuntoInfo.AdjuntoType.Doc:
                        // Only pdf and msword documents get an extension here. Any other mimetype
                        // leaves Extension unset, and the stored name is then kept whole.
                        switch (adjuntoSaved.DgadMimetype)
                        {
                            case "application/pdf":
                                adjunto.Extension = "pdf";
                                break;
                            case "application/msword":
                                adjunto.Extension = "doc";
                                break;
                        }
                        break;
                    case AdjuntoInfo.AdjuntoType.Dibujo:
                        adjunto.Extension = "jpg";
                        adjunto.Text = adjuntoSaved.DgadTexto;
                        // The drawing's calculator rows are stored as JSON text and deserialized
                        // back into CalcRow entries; UpdateFillAdjuntos serializes them again on
                        // save.
                        adjunto.Calc = JsonConvert.DeserializeObject<IEnumerable<AdjuntoInfo.CalcRow>>(adjuntoSaved.DgadCalculadora);
                        break;
                }
                // The extension is stripped so that only the base name is shown and kept. For
                // example, a photo stored as plano.jpg becomes plano. Replace removes every
                // occurrence, so a.jpg.jpg becomes a.
                adjunto.Name = adjunto.Extension == null ? adjuntoSaved.DgadNombre : adjuntoSaved.DgadNombre.Replace("." + adjunto.Extension, "");
                adjuntos.Add(adjunto);
            }
            // The list is drawn only after it is fully built, and the block listener is set last
            // so the form opens read-only.
            SetAdjuntos(adjuntos);
            block.SetOnTouchListener(new BlockTouchListener());
        }

        /// <summary>
        /// Maps the clicked button to its choice; a sender that matches neither button changes
        /// nothing.
        /// </summary>
        private void ButtonPaso_Click(object sender, EventArgs e)
        {
            if (sender == buttonPasoSiHistoric)
            {
                SetPeatonal(PEATONAL.SI);
            }
            else if (sender == buttonPasoNoHistoric)
            {
                SetPeatonal(PEATONAL.NO);
            }
        }

        /// <summary>
        /// Resets both buttons to grey and then highlights the chosen one, so the group shows at
        /// most one choice; PEATONAL.NULL leaves both grey. The status field is set here, which
        /// makes this the place where the choice is recorded.
        /// </summary>
        public void SetPeatonal(PEATONAL peatonal)
        {
            buttonPasoSiHistoric.SetBackgroundResource(Resource.Drawable.button_gray_2);
            buttonPasoSiHistoric.SetTextColor(ContextCompat.GetColorStateList(Context, Resource.Color.color_gray_4));
            buttonPasoNoHistoric.SetBackgroundResource(Resource.Drawable.button_gray_2);
            buttonPasoNoHistoric.SetTextColor(ContextCompat.GetColorStateList(Context, Resource.Color.color_gray_4));
            peatonalStatusHistoric = peatonal;
            switch (peatonal)
            {
                case PEATONAL.SI:
                    buttonPasoSiHistoric.SetBackgroundResource(Resource.Drawable.button_blue_4);
                    buttonPasoSiHistoric.SetTextColor(Color.White);
                    break;
                case PEATONAL.NO:
                    buttonPasoNoHistoric.SetBackgroundResource(Resource.Drawable.button_blue_4);
                    buttonPasoNoHistoric.SetTextColor(Color.White);
                    break;
            }
        }

        private void ButtonCamino_Click(object sender, EventArgs e)
        {
            if (sender == buttonCaminoParalelaHistoric)
            {
                SetCamino(CAMINO.PARALELA);
            }
            else if (sender == buttonCaminoPerpendicularHistoric)
            {
                SetCamino(CAMINO.PERPENDICULAR);
            }
        }

        /// <summary>
        /// Same reset-then-highlight scheme for the alignment pair, recording the choice in
        /// caminoStatusHistoric.
        /// </summary>
        public void SetCamino(CAMINO camino)
        {
            buttonCaminoParalelaHistoric.SetBackgroundResource(Resource.Drawable.button_gray_2);
            buttonCaminoParalelaHistoric.SetTextColor(ContextCompat.GetColorStateList(Context, Resource.Color.color_gray_4));
            buttonCaminoPerpendicularHistoric.SetBackgroundResource(Resource.Drawable.button_gray_2);
            buttonCaminoPerpendicularHistoric.SetTextColor(ContextCompat.GetColorStateList(Context, Resource.Color.color_gray_4));
            caminoStatusHistoric = camino;
            switch (camino)
            {
                case CAMINO.PARALELA:
                    buttonCaminoParalelaHistoric.SetBackgroundResource(Resource.Drawable.button_blue_4);
                    buttonCaminoParalelaHistoric.SetTextColor(Color.White);
                    break;
                case CAMINO.PERPENDICULAR:
                    buttonCaminoPerpendicularHistoric.SetBackgroundResource(Resource.Drawable.button_blue_4);
                    buttonCaminoPerpendicularHistoric.SetTextColor(Color.White);
                    break;
            }
        }

        private void ButtonInundable_Click(object sender, EventArgs e)
        {
            if (sender == buttonInundableSiHistoric)
            {
                SetInundable(INUNDABLE.SI);
            }
            else if (sender == buttonInundableNoHistoric)
            {
                SetInundable(INUNDABLE.NO);
            }
        }

        /// <summary>
        /// Same scheme for the flood-zone pair; INUNDABLE.NULL leaves both buttons grey.
        /// </summary>
        public void SetInundable(INUNDABLE inundable)
        {
            buttonInundableSiHistoric.SetBackgroundResource(Resource.Drawable.button_gray_2);
            buttonInundableSiHistoric.SetTextColor(ContextCompat.GetColorStateList(Context, Resource.Color.color_gray_4));
            buttonInundableNoHistoric.SetBackgroundResource(Resource.Drawable.button_gray_2);
            buttonInundableNoHistoric.SetTextColor(ContextCompat.GetColorStateList(Context, Resource.Color.color_gray_4));
            inundableStatusHistoric = inundable;
            switch (inundable)
            {
                case INUNDABLE.SI:
                    buttonInundableSiHistoric.SetBackgroundResource(Resource.Drawable.button_blue_4);
                    buttonInundableSiHistoric.SetTextColor(Color.White);
                    break;
                case INUNDABLE.NO:
                    buttonInundableNoHistoric.SetBackgroundResource(Resource.Drawable.button_blue_4);
                    buttonInundableNoHistoric.SetTextColor(Color.White);
                    break;
            }
        }

        private void ButtonAccesibilidad_Click(object sender, EventArgs e)
        {
            if (sender == buttonAccesibilidadBuenoHistoric)
            {
                SetAccesibilidad(ACCESIBILIDAD.BUENO);
            }
            else if (sender == buttonAccesibilidadRegularHistoric)
            {
                SetAccesibilidad(ACCESIBILIDAD.REGULAR);
            }
            else if (sender == buttonAccesibilidadMaloHistoric)
            {
                SetAccesibilidad(ACCESIBILIDAD.MALO);
            }
        }

        /// <summary>
        /// Resets all three accessibility buttons before highlighting one, so moving from BUENO to
        /// MALO clears the old highlight.
        /// </summary>
        public void SetAccesibilidad(ACCESIBILIDAD accesibilidad)
        {
            buttonAccesibilidadBuenoHistoric.SetBackgroundResource(Resource.Drawable.button_gray_2);
            buttonAccesibilidadBuenoHistoric.SetTextColor(ContextCompat.GetColorStateList(Context, Resource.Color.color_gray_4));
            buttonAccesibilidadRegularHistoric.SetBackgroundResource(Resource.Drawable.button_gray_2);
            buttonAccesibilidadRegularHistoric.SetTextColor(ContextCompat.GetColorStateList(Context, Resource.Color.color_gray_4));
            buttonAccesibilidadMaloHistoric.SetBackgroundResource(Resource.Drawable.button_gray_2);
            buttonAccesibilidadMaloHistoric.SetTextColor(ContextCompat.GetColorStateList(Context, Resource.Color.color_gray_4));
            accesibilidadStatusHistoric = accesibilidad;
            switch (accesibilidad)
            {
                case ACCESIBILIDAD.BUENO:
                    buttonAccesibilidadBuenoHistoric.SetBackgroundResource(Resource.Drawable.button_blue_4);
                    buttonAccesibilidadBuenoHistoric.SetTextColor(Color.White);
                    break;
                case ACCESIBILIDAD.REGULAR:
                    buttonAccesibilidadRegularHistoric.SetBackgroundResource(Resource.Drawable.button_blue_4);
                    buttonAccesibilidadRegularHistoric.SetTextColor(Color.White);
                    break;
                case ACCESIBILIDAD.MALO:
                    buttonAccesibilidadMaloHistoric.SetBackgroundResource(Resource.Drawable.button_blue_4);
                    buttonAccesibilidadMaloHistoric.SetTextColor(Color.White);
                    break;
            }
        }

        /// <summary>
        /// Each scale button maps to its position; the chain checks them in order from 1 to 10 and
        /// stops at the first match.
        /// </summary>
        private void ButtonEscala_Click(object sender, EventArgs e)
        {
            if (sender == buttonEscala1Historic)
            {
                SetEscala(1);
            }
            else if (sender == buttonEscala2Historic)
            {
                SetEscala(2);
            }
            else if (sender == buttonEscala3Historic)
            {
                SetEscala(3);
            }
            else if (sender == buttonEscala4Historic)
            {
                SetEscala(4);
            }
            else if (sender == buttonEscala5Historic)
            {
                SetEscala(5);
            }
            else if (sender == buttonEscala6Historic)
            {
                SetEscala(6);
            }
            else if (sender == buttonEscala7Historic)
            {
                SetEscala(7);
            }
            else if (sender == buttonEscala8Historic)
            {
                SetEscala(8);
            }
            else if (sender == buttonEscala9Historic)
            {
                SetEscala(9);
            }
            else if (sender == buttonEscala10Historic)
            {
                SetEscala(10);
            }
        }

        /// <summary>
        /// Resets all ten buttons to grey and highlights only the one for escala, in green. A value
        /// of 0 or outside 1 to 10 is still stored in escalaStatus but highlights nothing. For
        /// example, a stored stability of 12 leaves the scale blank yet is written back as 12 on
        /// save.
        /// </summary>
        public void SetEscala(int escala)
        {
            buttonEscala1Historic.SetBackgroundResource(Resource.Drawable.button_gray_3);
            buttonEscala1Historic.SetTextColor(ContextCompat.GetColorStateList(Context, Resource.Color.color_gray_4));
            buttonEscala2Historic.SetBackgroundResource(Resource.Drawable.button_gray_3);
            buttonEscala2Historic.SetTextColor(ContextCompat.GetColorStateList(Context, Resource.Color.color_gray_4));
            buttonEscala3Historic.SetBackgroundResource(Resource.Drawable.button_gray_3);
            buttonEscala3Historic.SetTextColor(ContextCompat.GetColorStateList(Context, Resource.Color.color_gray_4));
            buttonEscala4Historic.SetBackgroundResource(Resource.Drawable.button_gray_3);
            buttonEscala4Historic.SetTextColor(ContextCompat.GetColorStateList(Context, Resource.Color.color_gray_4));
            buttonEscala5Historic.SetBackgroundResource(Resource.Drawable.button_gray_3);
            buttonEscala5Historic.SetTextColor(ContextCompat.GetColorStateList(Context, Resource.Color.color_gray_4));
            buttonEscala6Historic.SetBackgroundResource(Resource.Drawable.button_gray_3);
            buttonEscala6Historic.SetTextColor(ContextCompat.GetColorStateList(Context, Resource.Color.color_gray_4));
            buttonEscala7Historic.SetBackgroundResource(Resource.Drawable.button_gray_3);
            buttonEscala7Historic.SetTextColor(ContextCompat.GetColorStateList(Context, Resource.Color.color_gray_4));
            buttonEscala8Historic.SetBackgroundResource(Resource.Drawable.button_gray_3);
            buttonEscala8Historic.SetTextColor(ContextCompat.GetColorStateList(Context, Resource.Color.color_gray_4));
            buttonEscala9Historic.SetBackgroundResource(Resource.Drawable.button_gray_3);
            buttonEscala9Historic.SetTextColor(ContextCompat.GetColorStateList(Context, Resource.Color.color_gray_4));
            buttonEscala10Historic.SetBackgroundResource(Resource.Drawable.button_gray_3);
            buttonEscala10Historic.SetTextColor(ContextCompat.GetColorStateList(Context, Resource.Color.color_gray_4));
            escalaStatus = escala;
            switch (escala)
            {
                case 1:
                    buttonEscala1Historic.SetBackgroundResource(Resource.Drawable.button_green_2);
                    buttonEscala1Historic.SetTextColor(Color.White);
                    break;
                case 2:
                    buttonEscala2Historic.SetBackgroundResource(Resource.Drawable.button_green_2);
                    buttonEscala2Historic.SetTextColor(Color.White);
                    break;
                case 3:
                    buttonEscala3Historic.SetBackgroundResource(Resource.Drawable.button_green_2);
                    buttonEscala3Historic.SetTextColor(Color.White);
                    break;
                case 4:
                    buttonEscala4Historic.SetBackgroundResource(Resource.Drawable.button_green_2);
                    buttonEscala4Historic.SetTextColor(Color.White);
                    break;
                case 5:
                    buttonEscala5Historic.SetBackgroundResource(Resource.Drawable.button_green_2);
                    buttonEscala5Historic.SetTextColor(Color.White);
                    break;
                case 6:
                    buttonEscala6Historic.SetBackgroundResource(Resource.Drawable.button_green_2);
                    buttonEscala6Historic.SetTextColor(Color.White);
                    break;
                case 7:
                    buttonEscala7Historic.SetBackgroundResource(Resource.Drawable.button_green_2);
                    buttonEscala7Historic.SetTextColor(Color.White);
                    break;
                case 8:
                    buttonEscala8Historic.SetBackgroundResource(Resource.Drawable.button_green_2);
                    buttonEscala8Historic.SetTextColor(Color.White);
                    break;
                case 9:
                    buttonEscala9Historic.SetBackgroundResource(Resource.Drawable.button_green_2);
                    buttonEscala9Historic.SetTextColor(Color.White);
                    break;
                case 10:
                    buttonEscala10Historic.SetBackgroundResource(Resource.Drawable.button_green_2);
                    buttonEscala10Historic.SetTextColor(Color.White);
                    break;
            }
        }

		/// <summary>
		/// Rebuilds the list from scratch on every call: it clears the container and inflates a
		/// fresh item for each attachment not flagged MarkAsDelete, so handlers never pile up on
		/// reused views. It also replaces the field with the given list.
		/// </summary>
		public void SetAdjuntos(List<AdjuntoInfo> adjuntos)
		{
            this.adjuntos = adjuntos;
			adjuntosContent.RemoveAllViews();
			foreach (var adjunto in this.adjuntos)
			{
                // Flagged items stay in the list so that UpdateFillAdjuntos can send the deletion,
                // but they are not drawn.
                if (adjunto.MarkAsDelete)
                {
                    continue;
                }
				var item = View.Inflate(Context, Resource.Layout.item_adjunto, null);
                switch (adjunto.Type)
                {
                    case AdjuntoInfo.AdjuntoType.Dibujo:
                        item.FindViewById<ImageView>(Resource.Id.item_image).SetImageResource(Resource.Drawable.ic_draw_camino);
                        break;
                    case AdjuntoInfo.AdjuntoType.Foto:
                        item.FindViewById<ImageView>(Resource.Id.item_image).SetImageResource(Resource.Drawable.ic_foto_camino);
                        break;
                    case AdjuntoInfo.AdjuntoType.Video:
                        item.FindViewById<ImageView>(Resource.Id.item_image).SetImageResource(Resource.Drawable.ic_video_camino);
                        break;
                    case AdjuntoInfo.AdjuntoType.Audio:
                        item.FindViewById<ImageView>(Resource.Id.item_image).SetImageResource(Resource.Drawable.ic_audio_camino);
                        break;
                    case AdjuntoInfo.AdjuntoType.Doc:
                        item.FindViewById<ImageView>(Resource.Id.item_image).SetImageResource(Resource.Drawable.ic_doc_camino);
                        break;
                }
				item.FindViewById<TextView>(Resource.Id.item_name).Text = adjunto.Name;
				item.FindViewById<TextView>(Resource.Id.item_date).Text = adjunto.Date.ToShortDateString();
				// Opening an attachment waits for the storage permissions. The returned Task is
				// discarded, so the click returns at once, and the presenter is called later only
				// if the permissions are granted.
				item.FindViewById(Resource.Id.item_button_show).Click += (o, e) =>
				{
					_ = ShowRequestFilePermissionsDialog(() =>
					{
						presenter.ShowAdjunto(adjunto, true);
					});
				};
				item.FindViewById(Resource.Id.button_delete).Click += (o, e) =>
				{
                    // An attachment with no Adjunto has no stored record yet, so it is dropped
                    // from the list; a saved one is only flagged, so the deletion reaches the
                    // inspection on save. Either way the list is redrawn.
                    if (adjunto.Adjunto == null)
                    {
                        // The lambda removes from the list that was passed in, which is the same
                        // list just stored in the field.
                        adjuntos.Remove(adjunto);
                    } else
                    {
                        adjunto.MarkAsDelete = true;
					}
					SetAdjuntos(adjuntos);
				};
				// Delete is made invisible rather than gone, so items keep the same layout in both
				// modes.
				if (!edit)
				{
					item.FindViewById(Resource.Id.button_delete).Visibility = ViewStates.Invisible;
				}
				adjuntosContent.AddView(item);
			}
		}

		/// <summary>
		/// Picks the permission set by SDK level, shows the helper dialog and waits for its answer.
		/// The action runs only when the helper reports that the permissions were granted;
		/// otherwise a message dialog is shown instead.
		/// </summary>
		private async Task ShowRequestFilePermissionsDialog(Action action)
		{
            PermissionHelperDialogFragment permissionHelperDialogFragment;
            if ((int)Build.VERSION.SdkInt >= 33)
            {
                permissionHelperDialogFragment = PermissionHelperDialogFragment.NewInstance(_requestFilePermissions33);
            } else
            {
                permissionHelperDialogFragment = PermissionHelperDialogFragment.NewInstance(_requestFilePermissions);
            }
            // The helper dialog is shown through the fragment's FragmentManager under the tag
            // PERMISSION_DIALOG, and the method resumes here when the helper returns its result.
            var permissionsGranted = await permissionHelperDialogFragment.ShowRequestPermissionsAsync(Activity, FragmentManager, "PERMISSION_DIALOG");
            if (!permissionsGranted)
            {
                var alertDialogBuilder = new AlertDialog.Builder(Activity);
                AlertDialog alert = alertDialogBuilder.Create();
                // Passes resource names rather than text, because ShowDialog looks each one up by
                // name.
                ShowDialog("action_no_permissions", "msg_ok", null);
            }
            else
            {
                action();
            }
        }

        /// <summary>
        /// Accepts either string resource names or plain text. Each argument is looked up as a
        /// string resource, and GetIdentifier returns 0 when no such name exists, in which case the
        /// argument is shown as given. For example, msg_ok becomes its string from the resources
        /// when that resource exists.
        /// </summary>
        public void ShowDialog(string text, string buttonText, Action action)
        {
            var identificador = Activity.Resources.GetIdentifier(text, "string", Activity.PackageName);
            if (identificador > 0)
            {
                text = Resources.GetString(identificador);
            }
            identificador = Activity.Resources.GetIdentifier(buttonText, "string", Activity.PackageName);
            if (identificador > 0)
            {
                buttonText = Resources.GetString(identificador);
            }
            // Dialogs are created on the UI thread, so a call from any other thread is posted
            // through RunOnUiThread.
            if (Looper.MyLooper() == Looper.MainLooper)
            {
                ShowMainUIDialog(text, buttonText, action);
            }
            else
            {
                Activity.RunOnUiThread(() => { ShowMainUIDialog(text, buttonText, action); });
            }
        }

        /// <summary>
        /// Chooses the DialogUtil overload according to whether a callback was supplied.
        /// </summary>
        private void ShowMainUIDialog(string text, string buttonText, Action action)
        {
            if (action != null)
            {
                DialogUtil.ShowDialog(null, text, buttonText, action);
            }
            else
            {
                DialogUtil.ShowDialog(null, text, buttonText);
            }
        }

        /// <summary>
        /// Private, and called only from NewInstance.
        /// </summary>
        private void SetInspection(Inspeccion inspeccion)
        {
            this.inspeccion = inspeccion;
        }

        private void SetPresenter(InspectionPresenter presenter)
        {
            this.presenter = presenter;
        }

        /// <summary>
        /// Appends a new attachment and redraws the list. adjuntos is created in LoadData, so this
        /// must not be called before the view has been created.
        /// </summary>
        internal void AddAdjunto(AdjuntoInfo adjunto)
        {
            adjuntos.Add(adjunto);
            SetAdjuntos(adjuntos);
        }

        /// <summary>
        /// Writes the status fields into the given inspection, reversing the mapping done in
        /// LoadData. With check true it returns the key check_inspection_mandatory at the first
        /// unset group, before any field is written, so the inspection is left untouched. With
        /// check false, unset groups are written as null. Returns null on success.
        /// </summary>
        public string FillActualInspection(Inspeccion inspeccion, bool check = true)
        {
            if (check)
            {
                if (peatonalStatusHistoric == PEATONAL.NULL)
                {
                    return "check_inspection_mandatory";
                }
                if (caminoStatusHistoric == CAMINO.NULL)
                {
                    return "check_inspection_mandatory";
                }
                if (inundableStatusHistoric == INUNDABLE.NULL)
                {
                    return "check_inspection_mandatory";
                }
                if (accesibilidadStatusHistoric == ACCESIBILIDAD.NULL)
                {
                    return "check_inspection_mandatory";
                }
                if (escalaStatus == 0)
                {
                    return "check_inspection_mandatory";
                }
            }
            switch (peatonalStatusHistoric)
            {
                case PEATONAL.SI:
                    inspeccion.INSP_ZonaTransitosOn = "S";
                    break;
                case PEATONAL.NO:
                    inspeccion.INSP_ZonaTransitosOn = "N";
                    break;
                default:
                    inspeccion.INSP_ZonaTransitosOn = null;
                    break;
            }
            switch (caminoStatusHistoric)
            {
                case CAMINO.PARALELA:
                    inspeccion.INSP_AlineacionCamino = (int)CAMINO.PARALELA;
                    break;
                case CAMINO.PERPENDICULAR:
                    inspeccion.INSP_AlineacionCamino = (int)CAMINO.PERPENDICULAR;
                    break;
                default:
                    inspeccion.INSP_AlineacionCamino = null;
                    break;
            }
            switch (inundableStatusHistoric)
            {
                case INUNDABLE.SI:
                    inspeccion.INSP_ZonsInundablesOn = "S";
                    break;
                case INUNDABLE.NO:
                    inspeccion.INSP_ZonsInundablesOn = "N";
                    break;
                default:
                    inspeccion.INSP_ZonsInundablesOn = null;
                    break;
            }
            switch (accesibilidadStatusHistoric)
            {
                case ACCESIBILIDAD.BUENO:
                    inspeccion.INSP_Accesibilidad = "B";
                    break;
                case ACCESIBILIDAD.REGULAR:
                    inspeccion.INSP_Accesibilidad = "R";
                    break;
                case ACCESIBILIDAD.MALO:
                    inspeccion.INSP_Accesibilidad = "M";
                    break;
                default:
                    inspeccion.INSP_Accesibilidad = null;
                    break;
            }
            // escalaStatus is written back as stability unchanged, including 0 when check is false
            // and no score was chosen.
            inspeccion.INSP_Estabilidad = escalaStatus;
            // The comment is taken from the text box as it stands, whether or not edit mode was
            // entered.
            inspeccion.INSP_Comentarios = textComentario.Text;

            return null;
		}

        /// <summary>
        /// Brings each AdjuntoInfo's Adjunto up to date for saving and creates one for attachments
        /// that have none. Flagged deletions are processed too, so they go out with MarkAsDelete
        /// set.
        /// </summary>
        private void UpdateFillAdjuntos()
        {
            foreach (var adjunto in adjuntos)
            {
                if (adjunto.Adjunto == null)
                {
                    // New records get their creation date in the pattern LoadData parses, so a
                    // saved attachment reloads without a FormatException, and they also get the
                    // numeric type.
                    adjunto.Adjunto = new Adjunto
                    {
                        DgadFechaCreacion = adjunto.Date.ToString("yyyy-MM-dd'T'HH:mm:ss", CultureInfo.InvariantCulture),
                        DgadTipo = (int)adjunto.Type
                    };
                }

                adjunto.Adjunto.MarkAsDelete = adjunto.MarkAsDelete;
                // Rebuilds the stored name from the base name that LoadData stripped; for example,
                // plano with extension jpg gives plano.jpg.
                adjunto.Adjunto.DgadNombre = adjunto.Name + "." + adjunto.Extension;
                switch (adjunto.Type)
                {
                    case AdjuntoInfo.AdjuntoType.Foto:
                        adjunto.Adjunto.DgadMimetype = "image/jpg";
                        adjunto.Adjunto.Base64 = adjunto.Base64;
                        break;
                    case AdjuntoInfo.AdjuntoType.Video:
                        adjunto.Adjunto.DgadMimetype = "video/mp4";
                        adjunto.Adjunto.Base64 = adjunto.Base64;
                        break;
                    case AdjuntoInfo.AdjuntoType.Audio:
                        adjunto.Adjunto.DgadMimetype = "audio/wav";
                        adjunto.Adjunto.Base64 = adjunto.Base64;
                        break;
                    case AdjuntoInfo.AdjuntoType.Doc:
                        // For documents the mimetype comes from the extension; an extension
                        // outside the listed ones leaves DgadMimetype as it was.
                        switch (adjunto.Extension)
                        {
                            case "pdf":
                                adjunto.Adjunto.DgadMimetype = "application/pdf";
                                break;
                            case "doc":
                                adjunto.Adjunto.DgadMimetype = "application/msword";
                                break;
                            case "docx":
                                adjunto.Adjunto.DgadMimetype = "application/msword";
                                break;
                        }
                        adjunto.Adjunto.Base64 = adjunto.Base64;
                        break;
                    case AdjuntoInfo.AdjuntoType.Dibujo:
                        adjunto.Adjunto.DgadMimetype = "image/jpg";
                        adjunto.Adjunto.DgadTexto = adjunto.Text;
						// Calc is serialized back into the JSON text that LoadData reads.
						adjunto.Adjunto.DgadCalculadora = JsonConvert.SerializeObject(adjunto.Calc);
                        adjunto.Adjunto.Base64 = adjunto.Base64;
                        break;
                }
            }
        }

		/// <summary>
		/// Returns the live list the dialog edits, not a copy, so changes made by the caller appear
		/// after the next SetAdjuntos.
		/// </summary>
		internal List<AdjuntoInfo> GetAdjuntos()
		{
			return adjuntos;
		}

        /// <summary>
        /// Does nothing unless the overlay was requested. The removal is posted to the root's
        /// message queue while _isBusy is cleared at once, so a Show that follows right away sees
        /// the flag already false. If the root is missing, the flag is still cleared.
        /// </summary>
        public void HideHistoricLoading()
        {
            if (!_isBusy)
            {
                return;
            }
            RelativeLayout root = View.FindViewById<RelativeLayout>(Resource.Id.inspection_historic_root);
            root?.Post(() =>
            {
                root.RemoveView(_progress);
            });
            _isBusy = false;
        }

        /// <summary>
        /// The _isBusy guard means repeated calls add the overlay once. It is inflated on first
        /// use, sized to the root's width and height at that moment and reused afterwards, and the
        /// add is posted to the root's queue. _isBusy is set even when the root is missing and
        /// nothing is shown.
        /// </summary>
        public void ShowHistoricLoading()
        {
            if (_isBusy)
            {
                return;
            }
            RelativeLayout root = View.FindViewById<RelativeLayout>(Resource.Id.inspection_historic_root);
            if (root != null)
            {
                if (_progress == null)
                {
                    _progress = View.Inflate(Activity, Resource.Layout.layout_progress, null);
                    _progress.LayoutParameters = new RelativeLayout.LayoutParams(root.Width, root.Height);
                    // Gets a BlockTouchListener of the same type LoadData puts on the read-only
                    // block.
                    _progress.SetOnTouchListener(new BlockTouchListener());
                }
                root.Post(() => { root.AddView(_progress); });
            }
            _isBusy = true;
        }
    }
}
