using Android.App;
using Presentation.Navigation.Base;
using Splat;

namespace Droid.Navigation
{
    /// <summary>
    /// Base of the navigators. A navigator is built with its presenter, while the screen that
    /// hosts it is the current activity, so that activity is the one it starts from and finishes.
    /// </summary>
    public class BaseNavigator : IBaseNavigator
    {
        protected Activity activity;

        public BaseNavigator()
        {
            activity = Locator.Current.GetService<Activity>();
        }
    }
}
