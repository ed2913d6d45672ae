/*
 * Implements ITrasiegosListNavigator; GoToTrasiego opens TrasiegosActivity on top of the current
 * activity, which is not finished, so Back returns to the list.
 */
using Ralsaren.Droid.UI.Features.Main;
using Ralsaren.Droid.UI.Features.Trasiegos;
using Ralsaren.Presentation.Navigation;
using Android.Content;
using Droid.Navigation;
using Presentation.Navigation.Base;
using Splat;


namespace Ralsaren.Droid.Navigation
{
    public class TrasiegosListNavigator : BaseNavigator, ITrasiegosListNavigator
    {
        public void GoToTrasiego()
        {
            Intent intent = new Intent(activity, typeof(TrasiegosActivity));
            activity.StartActivity(intent);
        }


    }
}
