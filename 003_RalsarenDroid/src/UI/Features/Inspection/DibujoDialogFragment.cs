/*
 * Shows a dialog where an inspection attachment is edited or viewed in one of three modes: free
 * text, a drawing pad, or a list of calculation rows with a running total. A presenter drives it
 * through the DibujoUI methods: it switches the mode, adds rows, fills an existing attachment,
 * switches to read-only, reads the values back and closes the dialog. The fragment keeps the
 * attachment and the inspection presenter given at creation and passes both to its own presenter
 * once the view is linked. Rows live both in a list and as children of the row container, so both
 * are kept in step whenever a row is added.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Ralsaren.Domain.Model;
using Ralsaren.Presentation.UI.Features.Inspection;
using Android.Graphics;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using AndroidX.Core.Content;
using AndroidX.Core.Widget;
using Droid.UI;
using Ralsaren.Droid.UI.Controls;
using Droid.Utils;

namespace Ralsaren.Droid.UI.Features.Inspection
{
    public class DibujoDialogFragment : BaseDialogFragment<DibujoPresenter>, DibujoUI
    {
        /// <summary>
        /// When false, entering text mode no longer focuses the text field or opens the keyboard;
        /// SetOnlyRead sets it.
        /// </summary>
        Boolean editMode = true;

        private TextView textTitle;
        private View lineTitle2;
        private View buttonSave;
        private View buttonCancel;
        private ImageView buttonRejilla;
        private View buttonText;
        private ImageView iconText;
        private View indicatorText;
        private View buttonCalc;
        private ImageView iconCalc;
        private View indicatorCalc;
        private View buttonPaint;
        private ImageView iconPaint;
        private View indicatorPaint;
        private View block;
        private View rejilla;
        private EditText text;
        private View paint;
        private View paintContainer;
        private SignaturePad newPaint;
        private ImageView oldPaint;
        private ImageView buttonErase;
        private View calc;
        private View buttonNewRow;
        private LinearLayout contentRows;
        /// <summary>
        /// Mirrors the rows added to contentRows, in the same order; totals and saved values are
        /// built from this list, not from the layout.
        /// </summary>
        private List<DibujoRowView> listRows;
        private TextView textTotal;

        private AdjuntoInfo adjunto;
        private InspectionPresenter inspectionPresenter;

        /// <summary>
        /// Stores the attachment and inspection presenter on the new fragment so that
        /// AssingPresenterView can later hand them to the DibujoPresenter.
        /// </summary>
        public static DibujoDialogFragment NewInstance(AdjuntoInfo adjunto, InspectionPresenter inspectionPresenter)
        {
            DibujoDialogFragment fragment = new DibujoDialogFragment();
            fragment.SetPresneterData(adjunto, inspectionPresenter);
            return fragment;
        }

        private void SetPresneterData(AdjuntoInfo adjunto, InspectionPresenter inspectionPresenter)
        {
            this.adjunto = adjunto;
            this.inspectionPresenter = inspectionPresenter;
        }

        public override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            SetStyle(StyleNormal, Resource.Style.DibujoDialog);
        }

        protected override int GetFragmentLayout()
        {
            return Resource.Layout.fragment_dibujo_dialog;
        }

        /// <summary>
        /// Gives the presenter this view first, then the stored attachment and inspection
        /// presenter, so the presenter can call back into the view with that data.
        /// </summary>
        protected override void AssingPresenterView()
        {
            this.presenter.View = this;
            presenter.SetPresneterData(this.adjunto, this.inspectionPresenter);
        }

        protected override void AssingViews(View view)
        {
            textTitle = view.FindViewById<TextView>(Resource.Id.textTitle);
            lineTitle2 = view.FindViewById(Resource.Id.lineTitle2);

            buttonSave = view.FindViewById(Resource.Id.buttonSave);
            buttonSave.Click += (o, e) => {
                presenter.SaveClicked();
            };
            buttonCancel = view.FindViewById(Resource.Id.buttonCancel);
            buttonCancel.Click += (o, e) => {
                presenter.CancelClicked();
            };
            buttonRejilla = view.FindViewById<ImageView>(Resource.Id.buttonRejilla);
            buttonRejilla.Click += ButtonRejilla_Click;

            buttonText = view.FindViewById(Resource.Id.buttonText);
            buttonText.Click += Selector_Click;
            iconText = view.FindViewById<ImageView>(Resource.Id.iconText);
            indicatorText = view.FindViewById(Resource.Id.indicatorText);

            buttonCalc = view.FindViewById(Resource.Id.buttonCalc);
            buttonCalc.Click += Selector_Click;
            iconCalc = view.FindViewById<ImageView>(Resource.Id.iconCalc);
            indicatorCalc = view.FindViewById(Resource.Id.indicatorCalc);

            buttonPaint = view.FindViewById(Resource.Id.buttonPaint);
            buttonPaint.Click += Selector_Click;
            iconPaint = view.FindViewById<ImageView>(Resource.Id.iconPaint);
            indicatorPaint = view.FindViewById(Resource.Id.indicatorPaint);

            buttonErase = view.FindViewById<ImageView>(Resource.Id.buttonErase);
            buttonErase.Click += ButtonErase_Click;

            block = view.FindViewById(Resource.Id.block);
            rejilla = view.FindViewById(Resource.Id.rejilla);

            text = view.FindViewById<EditText>(Resource.Id.text);

            paint = view.FindViewById(Resource.Id.paint);
            paintContainer = view.FindViewById(Resource.Id.paintContainer);
            newPaint = view.FindViewById<SignaturePad>(Resource.Id.signaturePad);
            oldPaint = view.FindViewById<ImageView>(Resource.Id.imageOldPaint);

            calc = view.FindViewById(Resource.Id.calc);
            buttonNewRow = view.FindViewById(Resource.Id.buttonNewRow);
            buttonNewRow.Click += (o, e) => {
                presenter.NewRowClicked();
            };
            contentRows = view.FindViewById<LinearLayout>(Resource.Id.contentRows);
            listRows = new List<DibujoRowView>();
            textTotal = view.FindViewById<TextView>(Resource.Id.textTotal);
        }

        /// <summary>
        /// Clears only the drawing pad; an earlier drawing shown in oldPaint is a separate
        /// ImageView and stays as it is.
        /// </summary>
        void ButtonErase_Click(object sender, EventArgs e)
        {
            newPaint.Clear();
        }

        /// <summary>
        /// The three mode buttons share this handler and tell themselves apart by the sender
        /// reference; the presenter then picks the mode and calls SetDibujoMode back.
        /// </summary>
        private void Selector_Click(object sender, EventArgs e)
        {
            if(sender == buttonText)
            {
                presenter.SetDibujoMode(DibujoPresenter.DibujoMode.ModeText);
            }
            else if(sender == buttonCalc)
            {
                presenter.SetDibujoMode(DibujoPresenter.DibujoMode.ModeCalc);
            }
            if(sender == buttonPaint)
            {
                presenter.SetDibujoMode(DibujoPresenter.DibujoMode.ModePaint);
            }
        }

        /// <summary>
        /// Toggles the grid overlay between Gone and Visible and swaps the button icon, so the icon
        /// always matches the current grid state.
        /// </summary>
        private void ButtonRejilla_Click(object sender, EventArgs e)
        {
            if(rejilla.Visibility == ViewStates.Gone)
            {
                rejilla.Visibility = ViewStates.Visible; 
                buttonRejilla.SetImageResource(Resource.Drawable.erroritem);
            }
            else 
            {
                rejilla.Visibility = ViewStates.Gone; 
                buttonRejilla.SetImageResource(Resource.Drawable.ok_dibujo_s5);
            }
        }

        /// <summary>
        /// Resets all three tabs to the inactive tint and hides every panel, then lights up and
        /// shows only the chosen one. A mode outside the three cases leaves every panel hidden. The
        /// keyboard is hidden when leaving for calc or paint and shown for text only in edit mode.
        /// </summary>
        public void SetDibujoMode(DibujoPresenter.DibujoMode mode)
        {
            ImageViewCompat.SetImageTintList(iconText, ContextCompat.GetColorStateList(Context, Resource.Color.color_4));
            indicatorText.Visibility = ViewStates.Gone;
            ImageViewCompat.SetImageTintList(iconCalc, ContextCompat.GetColorStateList(Context, Resource.Color.color_4));
            indicatorCalc.Visibility = ViewStates.Gone;
            ImageViewCompat.SetImageTintList(iconPaint, ContextCompat.GetColorStateList(Context, Resource.Color.color_4));
            indicatorPaint.Visibility = ViewStates.Gone;

            text.Visibility = ViewStates.Gone;
            paintContainer.Visibility = ViewStates.Gone;
            calc.Visibility = ViewStates.Gone;

            switch (mode)
            {
                case DibujoPresenter.DibujoMode.ModeText:
                    ImageViewCompat.SetImageTintList(iconText, ContextCompat.GetColorStateList(Context, Resource.Color.gray));
                    indicatorText.Visibility = ViewStates.Visible;
                    text.Visibility = ViewStates.Visible;
                    if (editMode)
                    {
                        text.RequestFocus();
                        KeyboardUtils.ShowKeyboard(Context, text);
                    }
                    break;
                case DibujoPresenter.DibujoMode.ModeCalc:
                    ImageViewCompat.SetImageTintList(iconCalc, ContextCompat.GetColorStateList(Context, Resource.Color.gray));
                    indicatorCalc.Visibility = ViewStates.Visible;
                    KeyboardUtils.HideKeyboard(Context, text);
                    calc.Visibility = ViewStates.Visible;
                    break;
                case DibujoPresenter.DibujoMode.ModePaint:
                    ImageViewCompat.SetImageTintList(iconPaint, ContextCompat.GetColorStateList(Context, Resource.Color.gray));
                    indicatorPaint.Visibility = ViewStates.Visible;
                    KeyboardUtils.HideKeyboard(Context, text);
                    paintContainer.Visibility = ViewStates.Visible;
                    break;
            }
        }

        /// <summary>
        /// Refuses to add a row while the last row is still empty and shows a message instead. For
        /// example, with rows [5, empty] another tap only shows the dialog. With no rows yet, a row
        /// is always added.
        /// </summary>
        public void AddRow() 
        {
            if(listRows.Count > 0) {
                DibujoRowView row = listRows.Last();
                if(row.IsEmpty()) {
                    ShowDialog("dibujo_empty_row", "msg_ok", null);
                    return;
                }
            }
            DibujoRowView view = new DibujoRowView(Context);
            // Each row reports edits through ValueChange, which recalculates the total shown below
            // the rows.
            view.ValueChange += View_ValueChange;
            contentRows.AddView(view);
            listRows.Add(view);
        }

        /// <summary>
        /// Adds up every row's value on each change instead of adjusting by a difference, so the
        /// total can't drift. For example, rows 3, 5 and -2 show "6".
        /// </summary>
        private void View_ValueChange(object sender, EventArgs e)
        {
            Int32 total = 0;
            foreach(var row in listRows)
            {
                total += row.GetValue();
            }
            textTotal.Text = total.ToString();
        }

        public void Close()
        {
            Dismiss();
        }

        /// <summary>
        /// Returns null only when the pad is empty, the text is blank after trimming, and there is
        /// exactly one row and that row is empty. With zero rows, or with several empty rows, an
        /// attachment is still built.
        /// </summary>
        public AdjuntoInfo GetValues()
        {
            if(newPaint.IsEmpty() && text.Text.Trim().Length == 0 && listRows.Count() == 1 && listRows[0].IsEmpty())
            {
                return null;
            }

            AdjuntoInfo result = new AdjuntoInfo();

            // The pad's view is captured as a bitmap, saved as PNG into memory and stored as
            // Base64. Recycle comes only after the bytes have been copied out of the stream.
            Bitmap signature = BitmapUtils.LoadBitmapFromView(newPaint);
            if(signature != null) 
            {
                byte[] bytes = null;
                using (var stream = new MemoryStream())
                {
                    signature.Compress(Bitmap.CompressFormat.Png, 100, stream);
                    bytes = stream.ToArray();
                }
                signature.Recycle();
                String base64Cover = System.Convert.ToBase64String(bytes);
                result.Base64 = base64Cover;
            }

            result.Text = text.Text;

            var calcs = new List<AdjuntoInfo.CalcRow>();
            // Every row is saved, empty ones included, in screen order.
            foreach(var row in listRows) {
                AdjuntoInfo.CalcRow calc = row.GetAdjuntoValue();
                calcs.Add(calc);
            }
            result.Calc = calcs;

            return result;
        }

        /// <summary>
        /// The title is changed, the save button and its divider are hidden, and the block view is
        /// shown above the content with a BlockTouchListener. The erase button is removed, and
        /// editMode is cleared so that text mode won't open the keyboard.
        /// </summary>
        public void SetOnlyRead()
        {
            editMode = false;
            textTitle.Text = this.Resources.GetString(Resource.String.dibujo_title_onlyread);
            buttonSave.Visibility = ViewStates.Invisible;
            lineTitle2.Visibility = ViewStates.Invisible;

            block.Visibility = ViewStates.Visible;
            buttonErase.Visibility = ViewStates.Gone;
            block.SetOnTouchListener(new BlockTouchListener());
        }

        /// <summary>
        /// A saved drawing is decoded into oldPaint, not into the SignaturePad, so GetValues reads
        /// only strokes drawn in this session. Calc must not be null, or the foreach throws. Each
        /// saved row is added the same way AddRow adds one, but without the empty-row check.
        /// </summary>
        public void FillAdjunto(AdjuntoInfo adjunto)
        {
            if(adjunto.Base64 != null) {
                byte[] base64Bytes = System.Convert.FromBase64String(adjunto.Base64);
                Bitmap signature = BitmapFactory.DecodeByteArray(base64Bytes, 0, base64Bytes.Length);

                oldPaint.SetImageBitmap(signature);
            }

            this.text.Text = adjunto.Text;

            foreach(AdjuntoInfo.CalcRow rowAdjunto in adjunto.Calc) {
                DibujoRowView row = new DibujoRowView(Context);
                row.ValueChange += View_ValueChange;
                contentRows.AddView(row);
                listRows.Add(row);
                // The value is set after the ValueChange handler is attached, so any change event
                // from loading can update the total.
                row.SetAdjuntoValue(rowAdjunto);
            }
        }
    }
}
