/*
 * A row control with three integer fields joined by two operator pickers, which shows the computed
 * result in a fourth field. Initialize inflates the layout and attaches one shared text watcher to
 * the three inputs and a handler to both pickers. Every edit or operator change goes to
 * ItemsChange, which hides unused operands, evaluates the row with multiplication taking
 * precedence, caches the total and raises ValueChange. GetAdjuntoValue and SetAdjuntoValue convert
 * the row to and from a CalcRow, storing the operators as "+", "-" or "*" strings.
 */
using System;
using Ralsaren.Domain.Model;
using Android.Content;
using Android.Runtime;
using Android.Util;
using Android.Views;
using Android.Widget;

namespace Ralsaren.Droid.UI.Controls
{
    /// <summary>
    /// Registers the class with Java under this name so layout XML can refer to it.
    /// </summary>
    [Register("views.DibujoRowView")]
    public class DibujoRowView : LinearLayout
    {
        /// <summary>
        /// Raised at the end of every ItemsChange with null event arguments.
        /// </summary>
        public event EventHandler ValueChange;

        /// <summary>
        /// Last total computed by ItemsChange. It stays 0 until the first edit or operator change.
        /// </summary>
        int value;

        EditText edit1;
        EditText edit2;
        EditText edit3;
        EditText editTotal;

        OperadorImageView operador1;
        OperadorImageView operador2;

        public DibujoRowView(Context context) : base(context)
        {
            Initialize();
        }

        public DibujoRowView(Context context, IAttributeSet attrs) :
            base(context, attrs)
        {
            Initialize();
        }

        public DibujoRowView(Context context, IAttributeSet attrs, int defStyle) :
            base(context, attrs, defStyle)
        {
            Initialize();
        }

        /// <summary>
        /// Runtime handle constructor. It does not call Initialize, so this path does not look up
        /// the child views or attach the handlers.
        /// </summary>
        public DibujoRowView(IntPtr a, JniHandleOwnership b) : base(a, b)
        {
        }

        /// <summary>
        /// Reads all three fields, including hidden ones. Blank or unparseable text counts as 0, so
        /// "0", "" and "abc" all count as empty.
        /// </summary>
        public bool IsEmpty()
        {
            int value1 = GetEditValue(edit1);
            int value2 = GetEditValue(edit2);
            int value3 = GetEditValue(edit3);

            if (value1 == 0 && value2 == 0 && value3 == 0)
            {
                return true;
            }

            return false;
        }

        void Initialize()
        {
            // Attaches the inflated children to this view, so FindViewById below can find them.
            Inflate(Context, Resource.Layout.dibujorow, this);

            edit1 = FindViewById<EditText>(Resource.Id.edit1);
            edit2 = FindViewById<EditText>(Resource.Id.edit2);
            edit3 = FindViewById<EditText>(Resource.Id.edit3);
            editTotal = FindViewById<EditText>(Resource.Id.editTotal);
            // One watcher serves all three inputs, so its handler cannot tell which field changed
            // and recomputes the whole row.
            Utils.TextWatcher watcher = new Utils.TextWatcher();
            watcher.TextChanging += TextWatcher_TextChanging;

            edit1.AddTextChangedListener(watcher);
            edit2.AddTextChangedListener(watcher);
            edit3.AddTextChangedListener(watcher);

            operador1 = FindViewById<OperadorImageView>(Resource.Id.imgOp1);
            operador1.OperadorChanged += OperadorChanged;
            operador2 = FindViewById<OperadorImageView>(Resource.Id.imgOp2);
            operador2.OperadorChanged += OperadorChanged;
        }

        private void TextWatcher_TextChanging(object sender, string e)
        {
            ItemsChange();
        }
        private void OperadorChanged(object sender, OperadorImageView.Operador e)
        {
            ItemsChange();
        }

        private void ItemsChange()
        {
            OperadorImageView.Operador sel1 = operador1.GetSelection();
            OperadorImageView.Operador sel2 = operador2.GetSelection();

            int value1 = GetEditValue(edit1);
            int value2 = GetEditValue(edit2);
            int value3 = GetEditValue(edit3);
            int valueTotal = 0;

            // Invisible hides the operand but keeps its layout space, so the row does not shift.
            if (sel1 == OperadorImageView.Operador.Nothing)
            {
                edit2.Visibility = ViewStates.Invisible;
            }
            else
            {
                edit2.Visibility = ViewStates.Visible;
            }
            if (sel2 == OperadorImageView.Operador.Nothing)
            {
                edit3.Visibility = ViewStates.Invisible;
            }
            else
            {
                edit3.Visibility = ViewStates.Visible;
            }

            // Gives multiplication precedence. If only the second operator is Multiply, it is
            // applied first: 2 + 3 * 4 gives 3*4=12, then 2+12=14. Otherwise the row is evaluated
            // left to right: 5 - 2 + 1 gives 4.
            if (sel1 == OperadorImageView.Operador.Multiply)
            {
                int value = Calc(value1, value2, sel1);
                valueTotal = Calc(value, value3, sel2);
            }
            else if (sel2 == OperadorImageView.Operador.Multiply)
            {
                int value = Calc(value2, value3, sel2);
                valueTotal = Calc(value1, value, sel1);
            }
            else
            {
                // A Nothing operator returns its left operand. With the first operator Nothing and
                // the second Sum, the total is value1 + value3, and the hidden value2 is ignored.
                int value = Calc(value1, value2, sel1);
                valueTotal = Calc(value, value3, sel2);
            }

            editTotal.Text = valueTotal.ToString();
            value = valueTotal;
            ValueChange(this, null);
        }

        public int GetValue()
        {
            return value;
        }

        /// <summary>
        /// Returns 0 for blank text. TryParse also leaves 0 for non-numeric or out-of-range input
        /// such as "12a" or "99999999999".
        /// </summary>
        private int GetEditValue(EditText edit)
        {
            int result = 0;

            if (edit.Text.Trim().Length > 0)
            {
                int.TryParse(edit.Text.Trim(), out result);
            }

            return result;
        }
        /// <summary>
        /// Applies one operator to two values. Operator values not listed here give 0.
        /// </summary>
        private int Calc(int value1, int value2, OperadorImageView.Operador operador)
        {
            switch (operador)
            {
                case OperadorImageView.Operador.Sum:
                    {
                        return value1 + value2;
                    }
                case OperadorImageView.Operador.Substract:
                    {
                        return value1 - value2;
                    }
                case OperadorImageView.Operador.Multiply:
                    {
                        return value1 * value2;
                    }
                case OperadorImageView.Operador.Nothing:
                    {
                        return value1;
                    }
                default:
                    {
                        return 0;
                    }
            }
        }

        /// <summary>
        /// Reads the current operators and the raw field values, including hidden ones. The total
        /// is not stored.
        /// </summary>
        internal AdjuntoInfo.CalcRow GetAdjuntoValue()
        {
            AdjuntoInfo.CalcRow row = new AdjuntoInfo.CalcRow();

            row.Operador1 = MapOperatorToString(operador1.GetSelection());
            row.Operador2 = MapOperatorToString(operador2.GetSelection());
            row.Value1 = GetEditValue(edit1);
            row.Value2 = GetEditValue(edit2);
            row.Value3 = GetEditValue(edit3);

            return row;
        }

        /// <summary>
        /// Writes the values back as text, so a stored 0 appears as "0" rather than blank.
        /// </summary>
        internal void SetAdjuntoValue(AdjuntoInfo.CalcRow row)
        {
            operador1.SetSelection(MapStringToOperator(row.Operador1));
            operador2.SetSelection(MapStringToOperator(row.Operador2));
            edit1.Text = row.Value1.ToString();
            edit2.Text = row.Value2.ToString();
            edit3.Text = row.Value3.ToString();
        }

        /// <summary>
        /// Nothing maps to an empty string and any other unlisted value to null. Both map back to
        /// Nothing in MapStringToOperator.
        /// </summary>
        private string MapOperatorToString(OperadorImageView.Operador operador)
        {
            switch (operador)
            {
                case OperadorImageView.Operador.Sum:
                    {
                        return "+";
                    }
                case OperadorImageView.Operador.Substract:
                    {
                        return "-";
                    }
                case OperadorImageView.Operador.Multiply:
                    {
                        return "*";
                    }
                case OperadorImageView.Operador.Nothing:
                    {
                        return "";
                    }
                default:
                    {
                        return null;
                    }
            }
        }

        /// <summary>
        /// Any string other than "+", "-" or "*" maps to Nothing, including "" and null, since
        /// switching on a null string falls to default.
        /// </summary>
        private OperadorImageView.Operador MapStringToOperator(string operador)
        {
            switch (operador)
            {
                case "+":
                    {
                        return OperadorImageView.Operador.Sum;
                    }
                case "-":
                    {
                        return OperadorImageView.Operador.Substract;
                    }
                case "*":
                    {
                        return OperadorImageView.Operador.Multiply;
                    }
                default:
                    {
                        return OperadorImageView.Operador.Nothing;
                    }
            }
        }

    }
}
