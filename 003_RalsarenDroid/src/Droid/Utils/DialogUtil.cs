using System;
using Android.App;
using Splat;

namespace Droid.Utils
{
    /// <summary>
    /// Message dialogs over the current activity. They cannot be cancelled from outside: only a
    /// button closes them, and each button runs its action (if any).
    /// </summary>
    public static class DialogUtil
    {
        public static void ShowDialog(string title, string text, string button)
        {
            ShowDialog(title, text, button, null);
        }

        public static void ShowDialog(string title, string text, string button, Action action)
        {
            var builder = CreateBuilder(title, text);
            builder.SetPositiveButton(button, (o, e) => action?.Invoke());
            builder.Create().Show();
        }

        /// <summary>
        /// Up to three buttons; a button whose text is null is left out.
        /// </summary>
        public static void ShowDialog(string title, string text, string negativeButton, Action negativeAction,
            string positiveButton, Action positiveAction, string cancel, Action cancelAction)
        {
            var builder = CreateBuilder(title, text);
            if (negativeButton != null)
                builder.SetNegativeButton(negativeButton, (o, e) => negativeAction?.Invoke());
            if (positiveButton != null)
                builder.SetPositiveButton(positiveButton, (o, e) => positiveAction?.Invoke());
            if (cancel != null)
                builder.SetNeutralButton(cancel, (o, e) => cancelAction?.Invoke());
            builder.Create().Show();
        }

        private static AlertDialog.Builder CreateBuilder(string title, string text)
        {
            var builder = new AlertDialog.Builder(Locator.Current.GetService<Activity>());
            if (title != null)
                builder.SetTitle(title);
            builder.SetMessage(text);
            builder.SetCancelable(false);
            return builder;
        }
    }
}
