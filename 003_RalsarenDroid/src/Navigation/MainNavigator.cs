/*
 * Implements IMainNavigator with two moves from the current activity. GoToLogin replaces the
 * current screen with LoginActivity. ShowDocuments puts DocumentListActivity on top of the current
 * screen.
 */
using Ralsaren.Domain.UseCase;
using Ralsaren.Droid.UI.Features.DocumentList;
using Ralsaren.Droid.UI.Features.Login;
using Ralsaren.Droid.UI.Features.Main;
using Ralsaren.Presentation.Navigation;
using Android.Content;
using Droid.Navigation;
using Presentation.Navigation.Base;
using Splat;


namespace Ralsaren.Droid.Navigation
{
    public class MainNavigator : BaseNavigator, IMainNavigator
    {
        public void GoToLogin()
        {
            Intent intent = new Intent(activity, typeof(LoginActivity));
            activity.StartActivity(intent);
            activity.Finish();
        }

        public void ShowDocuments()
        {
            Intent intent = new Intent(activity, typeof(DocumentListActivity));
            // There is no Finish here, so Back from the document list returns to this screen.
            activity.StartActivity(intent);
        }
    }
}
