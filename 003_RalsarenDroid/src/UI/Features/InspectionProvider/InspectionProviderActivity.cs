using Android.App;
using Android.Content.PM;
using Android.Views;
using AndroidX.Fragment.App;
using Droid.UI;

namespace Ralsaren.Droid.UI.Features.InspectionProvider
{
    /// <summary>
    /// Portrait-only activity that hosts the provider inspection fragment and routes the system
    /// back button to it.
    /// </summary>
    [Activity(Label = "InspectionProviderActivity", ScreenOrientation = ScreenOrientation.Portrait, WindowSoftInputMode = SoftInput.AdjustPan)]
    public class InspectionProviderActivity : BasicActivity
    {
        private InspectionProviderFragment providerFragment;

        protected override Fragment CreateFragment()
        {
            providerFragment = InspectionProviderFragment.NewInstance();
            return providerFragment;
        }

        public override void OnBackPressed()
        {
            providerFragment.BackClicked();
        }
    }
}
