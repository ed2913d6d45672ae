/*
 * Numeric text box that turns typed text into a single culture decimal separator, trims integral
 * and decimal digits to optional limits, and keeps a parsed double? in step with the text. Every
 * edit runs through the TextChanged handler, and its own assignments to Text raise TextChanged
 * again, so the rules are reapplied to the rewritten text until it stops changing; ValueChanged
 * fires on each pass.
 */
using Android.Content;
using Android.Runtime;
using Android.Text;
using Android.Util;
using System;
using System.Threading;

namespace Ralsaren.Droid.UI.Controls
{

    [Register("views.DoubleEditText")]
    public class DoubleEditText : Android.Widget.EditText
    {

        public event EventHandler<double?> ValueChanged;
        public DoubleEditText(Context context) : base(context)
        {
            this.init();
        }

        public DoubleEditText(Context context, IAttributeSet attrs) : base(context, attrs)
        {
            this.init();
        }

        public DoubleEditText(Context context, IAttributeSet attrs, int defStyle) : base(context, attrs, defStyle)

        {
            this.init();
        }

        private double? value = null;
        private const string digits = "0123456789";
        private string decimalSeparator;
        private string otherSeparator;
        /// <summary>
        /// Last accepted text, restored when an edit would introduce a second decimal separator.
        /// </summary>
        private string previous;

        private int? maxDecimalPart = null;
        private int? maxIntegralPart = null;

        private void init()
        {
            this.KeyListener = Android.Text.Method.DigitsKeyListener.GetInstance(digits + decimalSeparator);
            this.InputType = Android.Text.InputTypes.ClassNumber | Android.Text.InputTypes.NumberFlagDecimal;
            decimalSeparator = Thread.CurrentThread.CurrentCulture.NumberFormat.NumberDecimalSeparator;
            otherSeparator = Thread.CurrentThread.CurrentCulture.NumberFormat.NumberGroupSeparator;
            
            this.TextChanged += DoubleEditText_TextChanged; ;
        }

        private void DoubleEditText_TextChanged(object sender, Android.Text.TextChangedEventArgs e)
        {
            // Typing the group separator counts as the decimal one: in a comma-decimal culture
            // "1.5" becomes "1,5".
            if (Text.Contains(otherSeparator))
            {
                Text = Text.Replace(otherSeparator, decimalSeparator);
                SetSelection(Text.Length);
            }

            if (Text.Equals(decimalSeparator))
            {
                Text = "";
                previous = "";
            }

            // Splitting yields one more piece than there are separators, so "1,2," gives three
            // pieces and two separators, and the text reverts to "1,2".
            if (Text.Split(decimalSeparator).Length - 1 > 1)
            {
                Text = previous;
                SetSelection(Text.Length);
            }

            // With a limit of 3, "12345,6" keeps "123" plus the tail ",6", giving "123,6".
            if (maxIntegralPart != null && Text.Length > 0)
            {
                String integralPart = Text.Contains(decimalSeparator) ? Text.Substring(0, (Text.IndexOf(decimalSeparator)) ) : Text;
                if (integralPart.Length > maxIntegralPart)
                {
                    Text = integralPart.Substring(0, (int)maxIntegralPart) + Text.Substring(integralPart.Length);
                    SetSelection(Text.Length);
                }
            }

            // With a limit of 2, "1,2345" becomes "1,23".
            if (maxDecimalPart != null && Text.Contains(decimalSeparator))
            {
                String decimalPart = Text.Substring((Text.IndexOf(decimalSeparator)) + 1);
                if (decimalPart.Length > maxDecimalPart)
                {
                    Text = Text.Substring(0, (Text.IndexOf(decimalSeparator))  + 1) + decimalPart.Substring(0, (int)maxDecimalPart);
                    SetSelection(Text.Length);
                }
            }
            
            
            if (Text.Length > 0)
            {
                // Parses with the current culture, the same one whose separator the rules above
                // enforce; empty text maps to null.
                value = Double.Parse(Text);
            }
            else
            {
                value = null;
            }


            ValueChanged?.Invoke(this, value);
            previous = Text;
        }

        public void SetValue(double? value)
        {
            this.value = value;
            // ToString uses the current culture, and the TextChanged this raises reparses the
            // text, applies the digit limits and raises ValueChanged.
            this.Text = value == null ? "" : value.ToString();
        }

        public double? GetValue()
        {
            return this.value;
        }

        /// <summary>
        /// Limits take effect on the next text change; text already present is not rewritten until
        /// then.
        /// </summary>
        public void SetMaxDecimalPart(int? maxDecimalPart)
        {
            this.maxDecimalPart = maxDecimalPart;
        }
        public void SetMaxIntegralPart(int? maxIntegralPart)
        {
            this.maxIntegralPart = maxIntegralPart;
        }

    }

}
