/*
 * Hosts the main screen in a landscape-only activity whose window resizes for the soft keyboard.
 * The content is the MainFragment returned from the CreateFragment override of BasicActivity.
 */
using AndroidX.Fragment.App;
using Android.App;
using Android.Content.PM;
using Android.Content;
using Android.Views;
using Droid.UI;
using Ralsaren.Presentation.UI.Features.Main;

namespace Ralsaren.Droid.UI.Features.Main
{
    [Activity(Label = "MainActivity", ScreenOrientation = ScreenOrientation.Landscape, WindowSoftInputMode = SoftInput.AdjustResize)]
    public class MainActivity : BasicActivity
    {
        protected override AndroidX.Fragment.App.Fragment CreateFragment()
        {
            return MainFragment.NewInstance();
        }
    }
}
