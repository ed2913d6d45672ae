// Stands in for Android.Text, Android.Text.Method and Android.Text.Style of Mono.Android on a machine without Android.
using System;
using System.Net;
using System.Text.RegularExpressions;
using Java.Lang;
using AndroidStandIn;

namespace Android.Text
{
    [Flags]
    public enum InputTypes
    {
        Null = 0,
        ClassText = 1,
        ClassNumber = 2,
        NumberFlagSigned = 4096,
        NumberFlagDecimal = 8192,
    }

    public interface ISpanned : ICharSequence { }

    public interface IEditable : ICharSequence { }

    public interface ITextWatcher
    {
        void AfterTextChanged(IEditable s);
        void BeforeTextChanged(ICharSequence s, int start, int count, int after);
        void OnTextChanged(ICharSequence s, int start, int before, int count);
    }

    public class TextChangedEventArgs : EventArgs
    {
        public TextChangedEventArgs(ICharSequence text, int start, int before, int after) { Text = text; Start = start; BeforeCount = before; AfterCount = after; }
        public ICharSequence Text { get; }
        public int Start { get; }
        public int BeforeCount { get; }
        public int AfterCount { get; }
    }

    public class Html : Java.Lang.Object
    {
        // The text of the markup: <br> becomes a line break, other tags go, entities are decoded.
        public static ISpanned FromHtml(string source)
        {
            var s = Regex.Replace(source ?? "", @"<br\s*/?>", "\n", RegexOptions.IgnoreCase);
            s = Regex.Replace(s, "<[^>]*>", "");
            return new CharSequence(WebUtility.HtmlDecode(s));
        }
    }
}

namespace Android.Text.Method
{
    public interface IKeyListener { }

    public class DigitsKeyListener : Java.Lang.Object, IKeyListener
    {
        DigitsKeyListener(string accepted) { Accepted = accepted ?? ""; }
        public string Accepted { get; }
        public static DigitsKeyListener GetInstance(string accepted) => new DigitsKeyListener(accepted);
    }
}

namespace Android.Text.Style
{
    // The namespace is imported; no member of it is used.
    public class StyleSpan : Java.Lang.Object { }
}
