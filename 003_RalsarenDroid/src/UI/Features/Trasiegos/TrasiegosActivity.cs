/*
 * Landscape screen that hosts one TrasiegosFragment and passes the back button to it.
 */
using Android.App;
using AndroidX.Fragment.App;
using Droid.UI;
using Presentation.UI.Base;

namespace Ralsaren.Droid.UI.Features.Trasiegos
{
    [Activity(Label = "TrasiegosActivity",ScreenOrientation = Android.Content.PM.ScreenOrientation.Landscape, WindowSoftInputMode = Android.Views.SoftInput.AdjustPan)]
    public class TrasiegosActivity : BasicActivity
    {
        /// <summary>
        /// Kept from CreateFragment so OnBackPressed can reach the fragment.
        /// </summary>
        private TrasiegosFragment insFragment;
        protected override Fragment CreateFragment()
        {
            insFragment = TrasiegosFragment.NewInstance();
            return insFragment;
        }


        public override void OnBackPressed()
        {
            // base.OnBackPressed is not called, so closing the screen on back is left to
            // BackClicked.
            insFragment.BackClicked();
        }
    }
}
