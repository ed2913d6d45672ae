/*
 * Wraps EditText as a date field that opens a picker dialog on tap and takes no typed input. The
 * chosen date lives in a nullable field and is shown with the filter_date_format string. The
 * picker's callback goes through the Date setter and then raises DateChanged. A fragment manager
 * has to be supplied through SetFragmentManager before the first tap.
 */
using System;
using Android.Content;
using Android.Util;
using Android.Widget;
using AndroidX.Fragment.App;

namespace Ralsaren.Droid.UI.Controls
{
    /// <summary>
    /// A date field: a tap opens DatePickerFragment (not past MaxDate), and a pick shows the date
    /// and raises DateChanged. Setting Date in code raises nothing; null clears the field.
    /// </summary>
    public class DateEditText : EditText
    {
        private FragmentManager fragmentManager;
        private DateTime? date;

        /// <summary>
        /// Read each time the picker opens, so a change takes effect from the next tap.
        /// </summary>
        public DateTime? MaxDate { get; set; }

        public event EventHandler DateChanged;

        public DateEditText(Context context) : base(context)
        {
            Initialize();
        }

        public DateEditText(Context context, IAttributeSet attrs) : base(context, attrs)
        {
            Initialize();
        }

        public DateEditText(Context context, IAttributeSet attrs, int defStyle) : base(context, attrs, defStyle)
        {
            Initialize();
        }

        private void Initialize()
        {
            // With focus disabled the field cannot be typed into, and a tap goes to the Click
            // handler.
            Focusable = false;
            Click += (o, e) => ShowPicker();
        }

        /// <summary>
        /// Must be called before the first tap, because ShowPicker passes this manager to Show.
        /// </summary>
        public void SetFragmentManager(FragmentManager fragmentManager)
        {
            this.fragmentManager = fragmentManager;
        }

        public DateTime? Date
        {
            get { return date; }
            set
            {
                date = value;
                // The text follows the stored value through the resource format; null gives empty
                // text.
                Text = value?.ToString(Context.GetString(Resource.String.filter_date_format)) ?? "";
            }
        }

        private void ShowPicker()
        {
            var picker = DatePickerFragment.NewInstance(selected =>
            {
                Date = selected;
                DateChanged?.Invoke(this, EventArgs.Empty);
            });
            // The picker opens on the current date, or on none when the field is empty.
            picker.CurrentDate = date;
            picker.MaxDate = MaxDate;
            picker.Show(fragmentManager, DatePickerFragment.TAG);
        }
    }
}
