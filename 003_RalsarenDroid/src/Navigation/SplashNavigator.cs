/*
 * Implements ISplashNavigator: both methods start their target activity and then finish the
 * current one, so neither LoginActivity nor MainActivity can go Back to this screen.
 */
using Ralsaren.Droid.UI.Features.Login;
using Ralsaren.Droid.UI.Features.Main;
using Ralsaren.Presentation.Navigation;
using Android.Content;
using Droid.Navigation;
using Presentation.Navigation.Base;
using Splat;


namespace Ralsaren.Droid.Navigation
{
    public class SplashNavigator : BaseNavigator, ISplashNavigator
	{
        public void GoToLogin()
        {
            Intent intent = new Intent(activity, typeof(LoginActivity));
            activity.StartActivity(intent);
            activity.Finish();
        }

        public void GoToMain()
        {
            Intent intent = new Intent(activity, typeof(MainActivity));
            activity.StartActivity(intent);
            activity.Finish();
        }
    }
}
