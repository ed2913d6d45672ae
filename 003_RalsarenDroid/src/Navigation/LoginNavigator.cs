/*
 * Implements ILoginNavigator by moving from the current activity to MainActivity.
 */
using Ralsaren.Droid.UI.Features.Main;
using Ralsaren.Presentation.Navigation;
using Android.Content;
using Droid.Navigation;
using Presentation.Navigation.Base;
using Splat;


namespace Ralsaren.Droid.Navigation
{
    public class LoginNavigator : BaseNavigator, ILoginNavigator
    {
        public void GoToMain()
        {
            Intent intent = new Intent(activity, typeof(MainActivity));
            activity.StartActivity(intent);
            // Finishing after the start removes this screen from the back stack, so Back from
            // MainActivity does not come here.
            activity.Finish();
        }
    }
}
