using System;
using Android.Content;
using Android.Widget;
using Ralsaren.Droid.UI.Controls;

namespace Ralsaren.Droid.UI.Features.Inspection
{
    /// <summary>
    /// One bale's moisture sample: readings at its left, centre and right. Its moisture is the
    /// mean of the readings given (0 with none); any change raises HumedadChanged.
    /// </summary>
    public class SubpajeraPaqueteView : LinearLayout
    {
        private DoubleEditText editLeft, editCenter, editRight;

        public event EventHandler HumedadChanged;

        public SubpajeraPaqueteView(Context context, int index) : base(context)
        {
            Inflate(Context, Resource.Layout.subpajera_paquete_item, this);

            // index is zero-based, so the first sample is titled 1.
            var title = FindViewById<TextView>(Resource.Id.subpajera_paquete_title);
            title.Text = string.Format(Context.GetString(Resource.String.subpajeras_paquete_name), index + 1);

            editLeft = FindViewById<DoubleEditText>(Resource.Id.subpajera_paquete_left);
            editCenter = FindViewById<DoubleEditText>(Resource.Id.subpajera_paquete_center);
            editRight = FindViewById<DoubleEditText>(Resource.Id.subpajera_paquete_right);
            foreach (var edit in new[] { editLeft, editCenter, editRight })
            {
                edit.SetMaxIntegralPart(2);
                edit.SetMaxDecimalPart(2);
                edit.ValueChanged += (o, e) => HumedadChanged?.Invoke(this, EventArgs.Empty);
            }
        }

        public double GetHumedad()
        {
            double total = 0;
            int count = 0;
            foreach (var edit in new[] { editLeft, editCenter, editRight })
            {
                var value = edit.GetValue();
                if (value != null)
                {
                    total += value.Value;
                    count++;
                }
            }
            return count == 0 ? 0 : total / count;
        }
    }
}
