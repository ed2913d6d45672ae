using System;
using Android.App;
using Android.OS;
using Android.Views;
using Droid.Utils;

namespace Droid.UI
{
    /// <summary>
    /// What BaseFragment and BaseDialogFragment share: the loading overlay and the IBaseUI dialogs.
    /// Text arguments are string-resource names, or the text itself when no string has that name.
    /// </summary>
    internal class BaseUIHelper
    {
        private View progress;

        /// <summary>
        /// Adds the view_progress overlay, which swallows touches, over the fragment's root. The
        /// add is posted, so it runs on the UI thread and a later Hide removes it in order.
        /// </summary>
        public void ShowLoading(ViewGroup root)
        {
            root?.Post(() =>
            {
                if (progress == null)
                {
                    progress = View.Inflate(root.Context, Ralsaren.Droid.Resource.Layout.view_progress, null);
                    progress.SetOnTouchListener(new BlockTouchListener());
                }
                root.AddView(progress);
            });
        }

        public void HideLoading(ViewGroup root)
        {
            root?.Post(() =>
            {
                root.RemoveView(progress);
            });
        }

        public static string GetText(Activity activity, string name)
        {
            if (name == null || activity == null)
                return name;
            var id = activity.Resources.GetIdentifier(name, "string", activity.PackageName);
            return id > 0 ? activity.Resources.GetString(id) : name;
        }

        /// <summary>
        /// Dialogs must be built on the UI thread; calls from other threads are sent there.
        /// </summary>
        public static void RunOnUi(Activity activity, Action action)
        {
            if (Looper.MyLooper() == Looper.MainLooper || activity == null)
                action();
            else
                activity.RunOnUiThread(action);
        }

        public static void ShowDialog(Activity activity, string text, string buttonText, Action action)
        {
            text = GetText(activity, text);
            buttonText = GetText(activity, buttonText);
            RunOnUi(activity, () =>
            {
                if (action != null)
                    DialogUtil.ShowDialog(null, text, buttonText, action);
                else
                    DialogUtil.ShowDialog(null, text, buttonText);
            });
        }

        public static void ShowDialog(Activity activity, string text, string negativeButton, Action negativeAction, string positiveButton, Action positiveAction)
        {
            text = GetText(activity, text);
            negativeButton = GetText(activity, negativeButton);
            positiveButton = GetText(activity, positiveButton);
            RunOnUi(activity, () =>
            {
                DialogUtil.ShowDialog(null, text, negativeButton, negativeAction, positiveButton, positiveAction, null, null);
            });
        }
    }
}
