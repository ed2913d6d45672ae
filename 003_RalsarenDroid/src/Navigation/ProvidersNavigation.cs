/*
 * Implements IProvidersNavigator; GoToProvidersInspection opens InspectionProviderActivity above
 * the current activity, which stays on the back stack because it is not finished.
 */
using Ralsaren.Droid.UI.Features.InspectionProvider;
using Ralsaren.Droid.UI.Features.Trasiegos;
using Ralsaren.Presentation.Navigation;
using Android.Content;
using Droid.Navigation;
using Presentation.Navigation.Base;
using Splat;


namespace Ralsaren.Droid.Navigation
{
    public class ProvidersNavigation : BaseNavigator, IProvidersNavigator
    {
        public void GoToProvidersInspection()
        {
            Intent intent = new Intent(activity, typeof(InspectionProviderActivity));
            activity.StartActivity(intent);
        }


    }
}
