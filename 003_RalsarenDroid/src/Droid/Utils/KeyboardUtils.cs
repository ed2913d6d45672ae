/*
 * Shows and hides the soft keyboard through the system input method manager; if that service is
 * unavailable, both calls do nothing.
 */
using Android.Content;
using Android.Views;
using Android.Views.InputMethods;

namespace Droid.Utils
{
    public static class KeyboardUtils
    {
        public static void ShowKeyboard(Context context, View view)
        {
            var imm = (InputMethodManager)context.GetSystemService(Context.InputMethodService);
            imm?.ShowSoftInput(view, ShowFlags.Implicit);
        }

        public static void HideKeyboard(Context context, View view)
        {
            var imm = (InputMethodManager)context.GetSystemService(Context.InputMethodService);
            // Closes the keyboard for the window that holds the view, so any view in that window
            // works.
            imm?.HideSoftInputFromWindow(view.WindowToken, 0);
        }
    }
}
