/*
 * Gives screen fragments a presenter wired through the Splat locator, plus a loading overlay and
 * dialog helpers. A subclass supplies the layout, the view lookups and the presenter hookup. Views
 * are found first, then the presenter is resolved, given its view and told OnCreate, and the later
 * lifecycle calls are passed on. The overlay changes only when the busy flag changes, and dialogs
 * are shown through the host activity.
 */
using System;
using Android.OS;
using Android.Views;
using Presentation.UI.Base;
using Splat;

namespace Droid.UI
{
    /// <summary>
    /// A screen fragment with its presenter. The layout of GetFragmentLayout is inflated into a
    /// view_fragment root; then AssingViews, the presenter is taken from the locator,
    /// AssingPresenterView, and presenter.OnCreate. OnResume, OnPause and OnDestroy are forwarded.
    /// </summary>
    public abstract class BaseFragment<T> : AndroidX.Fragment.App.Fragment, IBaseUI where T : class, IBasePresenter
    {
        /// <summary>
        /// Null until OnViewCreated runs, so the lifecycle forwards use ?. to skip a presenter that
        /// was never created.
        /// </summary>
        protected T presenter;
        /// <summary>
        /// Keeps ShowLoading and HideLoading paired, so repeated calls neither stack overlays nor
        /// hide one that is not shown.
        /// </summary>
        protected bool _isBusy;
        private readonly BaseUIHelper helper = new BaseUIHelper();

        protected abstract void AssingPresenterView();

        protected abstract void AssingViews(View view);

        protected abstract int GetFragmentLayout();

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            // Not attached here because the fragment manager attaches the returned view; the
            // subclass layout is then added inside this root.
            var root = (ViewGroup)inflater.Inflate(Ralsaren.Droid.Resource.Layout.view_fragment, container, false);
            inflater.Inflate(GetFragmentLayout(), root, true);
            return root;
        }

        public override void OnViewCreated(View view, Bundle savedInstanceState)
        {
            base.OnViewCreated(view, savedInstanceState);
            AssingViews(view);
            // Asked of the locator on each view creation; whether this gives a new presenter
            // depends on how T is registered.
            presenter = Locator.Current.GetService<T>();
            // Must come before OnCreate so the presenter already has its view when it starts.
            AssingPresenterView();
            presenter.OnCreate();
        }

        public override void OnResume()
        {
            base.OnResume();
            presenter?.OnResume();
        }

        public override void OnPause()
        {
            base.OnPause();
            presenter?.OnPause();
        }

        public override void OnDestroy()
        {
            base.OnDestroy();
            // Forwarded after the base call; a presenter that was never resolved is skipped.
            presenter?.OnDestroy();
        }

        public void ShowLoading()
        {
            if (_isBusy)
                return;
            // View here is the root returned by OnCreateView, so the overlay goes over the whole
            // fragment content.
            helper.ShowLoading(View as ViewGroup);
            _isBusy = true;
        }

        public void HideLoading()
        {
            if (!_isBusy)
                return;
            helper.HideLoading(View as ViewGroup);
            _isBusy = false;
        }

        public void ShowDialog(string text, string buttonText, Action action = null)
        {
            BaseUIHelper.ShowDialog(Activity, text, buttonText, action);
        }

        public void ShowDialog(string text, string negativeButton, string positiveButton, Action positiveAction)
        {
            // The negative button only closes the dialog, since it gets no action.
            BaseUIHelper.ShowDialog(Activity, text, negativeButton, null, positiveButton, positiveAction);
        }

        public void ShowDialog(string text, string negativeButton, Action negativeAction, string positiveButton, Action positiveAction)
        {
            BaseUIHelper.ShowDialog(Activity, text, negativeButton, negativeAction, positiveButton, positiveAction);
        }
    }
}
