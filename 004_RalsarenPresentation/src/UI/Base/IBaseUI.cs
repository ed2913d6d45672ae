using System;

namespace Presentation.UI.Base
{
    /// <summary>
    /// What every presenter asks of its screen. Text arguments are string-resource names, or the
    /// text itself when no resource has that name.
    /// </summary>
    public interface IBaseUI
    {
        void ShowLoading();

        void HideLoading();

        /// <summary>
        /// One button, which runs action (if any).
        /// </summary>
        void ShowDialog(string text, string buttonText, Action action = null);

        /// <summary>
        /// Two buttons; only the positive one has an action.
        /// </summary>
        void ShowDialog(string text, string negativeButton, string positiveButton, Action positiveAction);

        /// <summary>
        /// Two buttons, each with its action; not cancellable.
        /// </summary>
        void ShowDialog(string text, string negativeButton, Action negativeAction, string positiveButton, Action positiveAction);
    }
}
