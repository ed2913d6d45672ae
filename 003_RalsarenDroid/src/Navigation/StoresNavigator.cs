/*
 * Implements IStoresNavigator; GoToInspection opens InspectionActivity over the inherited activity
 * without finishing it, so Back returns to the calling screen.
 */
using Ralsaren.Droid.UI.Features.Inspection;
using Ralsaren.Presentation.Navigation;
using Android.Content;
using Droid.Navigation;
using Presentation.Navigation.Base;
using Splat;


namespace Ralsaren.Droid.Navigation
{
    public class StoresNavigator : BaseNavigator, IStoresNavigator
    {
        public void GoToInspection()
        {
            Intent intent = new Intent(activity, typeof(InspectionActivity));
            activity.StartActivity(intent);
        }



    }
}
