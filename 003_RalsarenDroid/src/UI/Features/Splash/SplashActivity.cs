/*
 * Declares the app's launcher activity, with a landscape lock and a keyboard-resizing window, and
 * supplies a SplashFragment as its content. NoHistory keeps it off the back stack once the user
 * leaves it, so Back cannot return to it.
 */
using Ralsaren.Presentation.UI.Features.Splash;
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.Views;
using AndroidX.Fragment.App;
using Droid.UI;

namespace Ralsaren.Droid.UI.Features.Splash
{
    [Activity(Icon = "@mipmap/ic_launcher", Theme = "@style/AppTheme", MainLauncher = true, ScreenOrientation = ScreenOrientation.Landscape, NoHistory = true, WindowSoftInputMode = SoftInput.AdjustResize)]
    public class SplashActivity : BasicActivity
    {
        protected override AndroidX.Fragment.App.Fragment CreateFragment()
        {
            return SplashFragment.NewInstance();
        }
    }
}
