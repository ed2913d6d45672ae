using System;
using Android.Text;
using Java.Lang;

namespace Ralsaren.Droid.Utils
{
    /// <summary>
    /// A text watcher that reports each change as the new text, through TextChanging.
    /// </summary>
    public class TextWatcher : Java.Lang.Object, ITextWatcher
    {
        public event EventHandler<string> TextChanging;

        public void AfterTextChanged(IEditable s)
        {
        }

        public void BeforeTextChanged(ICharSequence s, int start, int count, int after)
        {
        }

        public void OnTextChanged(ICharSequence s, int start, int before, int count)
        {
            TextChanging?.Invoke(this, s?.ToString());
        }
    }
}
