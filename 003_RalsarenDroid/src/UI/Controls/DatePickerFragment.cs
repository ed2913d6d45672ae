/*
 * Shows a platform date picker dialog seeded with CurrentDate (or now) and bounded by optional
 * MinDate and MaxDate, then hands the picked day to the callback given to NewInstance. Set the
 * three properties before the dialog is created, since they are read only in OnCreateDialog.
 */
using Android.App;
using Android.OS;
using Android.Widget;
using AndroidX.Fragment.App;
using System;

namespace Ralsaren.Droid.UI.Controls
{
    public class DatePickerFragment : AndroidX.Fragment.App.DialogFragment, DatePickerDialog.IOnDateSetListener
    {
        // TAG can be any string of your choice.
        public static readonly string TAG = "X:" + typeof(DatePickerFragment).Name.ToUpper();

        public DateTime? CurrentDate { get; set; }
        public DateTime? MaxDate { get; set; }
        public DateTime? MinDate { get; set; }

        /// <summary>
        /// Starts as an empty delegate so OnDateSet can invoke it even when the fragment was not
        /// built through NewInstance.
        /// </summary>
        System.Action<DateTime> _dateSelectedHandler = delegate { };

        public static DatePickerFragment NewInstance(System.Action<DateTime> onDateSelected)
        {
            DatePickerFragment frag = new DatePickerFragment();
            frag._dateSelectedHandler = onDateSelected;
            return frag;
        }

        public override Dialog OnCreateDialog(Bundle savedInstanceState)
        {
            if (CurrentDate == null)
            {
                CurrentDate = DateTime.Now;
            }
            // Android months are zero-based, so March (3) is passed as 2.
            DatePickerDialog dialog = new DatePickerDialog(Activity,this, CurrentDate.Value.Year, CurrentDate.Value.Month - 1, CurrentDate.Value.Day);
            if (MaxDate != null)
            {
                // The legacy Java Date constructor takes years since 1900 and a zero-based month,
                // and yields that day's local midnight in milliseconds.
                dialog.DatePicker.MaxDate = new Java.Util.Date(MaxDate.Value.Year - 1900, MaxDate.Value.Month - 1, MaxDate.Value.Day).Time;
            }
            if (MinDate != null)
            {
                dialog.DatePicker.MinDate = new Java.Util.Date(MinDate.Value.Year - 1900, MinDate.Value.Month - 1, MinDate.Value.Day).Time;
            }

            return dialog;
        }

        public void OnDateSet(DatePicker view, int year, int month, int dayOfMonth)
        {
            // Converts the zero-based month back, so 2 becomes March; the time of day is midnight.
            DateTime selectedTime = new DateTime(year, month + 1, dayOfMonth);
            _dateSelectedHandler(selectedTime);
        }
    }
}
