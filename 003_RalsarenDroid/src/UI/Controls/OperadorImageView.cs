/*
 * Image view that shows one of four arithmetic operators as an icon and lets the user pick another
 * from a list dialog. Construction fills the option list, wires the click and selects Sum. A click
 * opens an AlertDialog backed by OperadorAdapter, and picking a row updates the icon and raises
 * OperadorChanged. SetSelection alone changes the icon without raising the event, so changes made
 * from code stay silent.
 */
using System.Collections.Generic;

using Android.Content;
using Android.Runtime;
using Android.Util;
using Android.Views;
using Android.Widget;
using Android.App;
using System;
using AndroidX.AppCompat.Widget;
using Android.Graphics;

namespace Ralsaren.Droid.UI.Controls
{

    [Register("views.OperadorImageView")]
    public class OperadorImageView : AppCompatImageView
    {

        public event EventHandler<Operador> OperadorChanged;
        public OperadorImageView(Context context) : base(context)
        {
            this.init();
        }

        public OperadorImageView(Context context, IAttributeSet attrs) : base(context, attrs)
        {
            this.init();
        }

        public OperadorImageView(Context context, IAttributeSet attrs, int defStyle) : base(context, attrs, defStyle)
        {
            this.init();
        }


        /// <summary>
        /// Options offered in the dialog, in display order; the adapter reads this same list.
        /// </summary>
        private List<Operador> objects;
        private Operador selection;
        private void init()
        {
            objects = new List<Operador>();

            this.objects.Add(OperadorImageView.Operador.Sum);
            this.objects.Add(OperadorImageView.Operador.Substract);
            this.objects.Add(OperadorImageView.Operador.Multiply);
            this.objects.Add(OperadorImageView.Operador.Nothing);
            

            this.Click += OperadorImageView_Click;
            // Sets the initial icon without raising OperadorChanged, since only the dialog path
            // raises it.
            SetSelection(Operador.Sum);
        }

        private void OperadorImageView_Click(object sender, EventArgs e)
        {
            ShowDialog();
        }


        public Operador GetSelection()
        {
            return this.selection;
        }

        /// <summary>
        /// Stores the choice and swaps the icon; a value outside the four members stores the value
        /// but keeps the previous icon.
        /// </summary>
        public void SetSelection(Operador selection)
        {
            this.selection = selection;
            switch (selection)
            {
                case Operador.Sum:
                    this.SetImageResource(Resource.Mipmap.ic_sum_green);
                    break;
                case Operador.Substract:
                    this.SetImageResource(Resource.Mipmap.ic_substract_red);
                    break;
                case Operador.Multiply:
                    this.SetImageResource(Resource.Mipmap.ic_multiply_azul);
                    break;
                case Operador.Nothing:
                    this.SetImageResource(Resource.Mipmap.ic_none);
                    break;
            }
        }
        /// <summary>
        /// Builds each dialog row itself from the custom_operator_item layout, pairing the
        /// operator's icon with its label string; the list passed in decides both Count and which
        /// operator each position shows.
        /// </summary>
        public class OperadorAdapter : ArrayAdapter<OperadorImageView.Operador>
        {
            List<OperadorImageView.Operador> objects;
            public OperadorAdapter(Context context, int textViewResourceId, List<OperadorImageView.Operador> objects) :
                base(context, textViewResourceId, objects)
            {
                this.objects = objects;
            }

            public override int Count
            {
                get
                {
                    return this.objects.Count;
    }
            }

            public override View GetView(int position, View convertView, ViewGroup parent)
            {
                // A new row is inflated on every call rather than reusing convertView.
                View row = View.Inflate(
                   this.Context,
                    Resource.Layout.custom_operator_item,
                    null);

                ImageView icon = row.FindViewById<ImageView>(Resource.Id.icon);
                TextView text = row.FindViewById<TextView>(Resource.Id.text);

                switch (this.objects[position])
                {
                    case Operador.Sum:
                        
                        icon.SetImageResource(Resource.Mipmap.ic_sum_green);
                        text.SetText(Resource.String.operador_sum);
                        break;
                    case Operador.Substract:
                        
                        icon.SetImageResource(Resource.Mipmap.ic_substract_red);
                        text.SetText(Resource.String.operador_substract);
                        break;
                    case Operador.Multiply:
                        icon.SetImageResource(Resource.Mipmap.ic_multiply_azul);
                        text.SetText(Resource.String.operador_multiply);
                        break;
                    case Operador.Nothing:
                        icon.SetImageResource(Resource.Mipmap.ic_none);
                        text.SetText(Resource.String.operador_nothing);
                        break;
                }

                return row;
            }
        }

        /// <summary>
        /// Builds the picker over the shared objects list; the clicked position (e.Which) maps
        /// straight back to an operator through the adapter, so list order is row order.
        /// </summary>
        private void ShowDialog()
        {
            AlertDialog.Builder builder = new AlertDialog.Builder(this.Context);
            builder.SetTitle(null);

            OperadorAdapter adapter = new OperadorAdapter(this.Context, Resource.Layout.custom_operator_item, this.objects);
            builder.SetAdapter(adapter, delegate (object sender, DialogClickEventArgs e)
            {
                this.selection = adapter.GetItem(e.Which);
                SetSelection(this.selection);
                this.OperadorChanged?.Invoke(this, this.selection);
            });

            AlertDialog alert = builder.Show();
            // Width comes from the alert_dialog_width dimension and height wraps the rows; it is
            // applied after Show, on the shown dialog's window.
            alert.Window.SetLayout(Context.Resources.GetDimensionPixelSize(Resource.Dimension.alert_dialog_width), ViewGroup.LayoutParams.WrapContent);
        }

        /// <summary>
        /// Explicit values 0 to 3 match the order in which init fills the list.
        /// </summary>
        public enum Operador
        {
            Sum=0,
            Substract=1,
            Multiply=2,
            Nothing=3
        }

    }

}
