/*
 * Provides the splash screen content: a fragment that inflates fragment_splash and registers
 * itself as the SplashPresenter's view. It reads no views itself. Any splash behaviour lives in
 * the presenter, which reaches the screen through the SplashUI interface this class implements.
 */
using Ralsaren.Presentation;
using Ralsaren.Presentation.UI.Features.Splash;
using Android.Content;
using Android.Content.PM;
using Android.Graphics;
using Android.OS;
using Android.Views;
using Android.Widget;
using AndroidX.RecyclerView.Widget;
using AndroidX.SwipeRefreshLayout.Widget;
using Droid.UI;
using Presentation.UI.Base;

namespace Ralsaren.Droid.UI.Features.Splash
{
    public class SplashFragment : BaseFragment<SplashPresenter>, SplashUI
    {
        public static SplashFragment NewInstance()
        {
            return new SplashFragment();
        }

        protected override void AssingPresenterView()
        {
            presenter.View = this;
        }

        /// <summary>
        /// The splash layout has no widgets that the code reads or wires, so there is nothing to
        /// look up here.
        /// </summary>
        protected override void AssingViews(View view)
        {
        }

        protected override int GetFragmentLayout()
        {
            return Resource.Layout.fragment_splash;
        }
    }
}
