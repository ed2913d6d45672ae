/*
 * Hosts the login screen as a single LoginFragment in a landscape-only activity. Activity results
 * are passed on to the Microsoft Identity Client continuation helper so that an interactive
 * sign-in started from this activity can finish.
 */
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Droid.UI;
using Microsoft.Identity.Client;

using Fragment = AndroidX.Fragment.App.Fragment;

namespace Ralsaren.Droid.UI.Features.Login
{
    [Activity(Label = "LoginActivity", WindowSoftInputMode = SoftInput.AdjustPan, ScreenOrientation = ScreenOrientation.Landscape)]
    public class LoginActivity : BasicActivity
    {
        protected override Fragment CreateFragment() { return LoginFragment.NewInstance(); }


        /// <summary>
        /// The base call runs first, then the same request code, result and intent go to the
        /// identity library, which matches them to its pending sign-in request.
        /// </summary>
        protected override void OnActivityResult(int requestCode, [GeneratedEnum] Result resultCode, Intent data)
        {
            base.OnActivityResult(requestCode, resultCode, data);
            AuthenticationContinuationHelper.SetAuthenticationContinuationEventArgs(requestCode, resultCode, data);
        }
    }
}
