/*
 * Hosts InspectionFragment as the screen's single fragment in a portrait activity. The back button
 * is routed to that fragment, so closing the screen depends on what InspectionFragment.BackClicked
 * does.
 */
using Android.App;
using Android.Content.PM;
using Android.Views;
using AndroidX.Fragment.App;
using Droid.UI;

namespace Ralsaren.Droid.UI.Features.Inspection
{
    [Activity(Label = "InspectionActivity", ScreenOrientation = ScreenOrientation.Portrait, WindowSoftInputMode = SoftInput.AdjustPan)]
    public class InspectionActivity : BasicActivity
    {
        /// <summary>
        /// Assigned only in CreateFragment, and OnBackPressed relies on that call having happened
        /// first.
        /// </summary>
        private InspectionFragment? insFragment;

        protected override Fragment CreateFragment()
        {
            insFragment = InspectionFragment.NewInstance();
            
            return insFragment;
        }

        /// <summary>
        /// The base implementation is not called, so the activity does not finish on its own when
        /// Back is pressed.
        /// </summary>
        public override void OnBackPressed()
        {
            insFragment.BackClicked();
        }
    }
}
