/*
 * Implements IDocumentListNavigator; Close finishes the activity inherited from BaseNavigator, so
 * Android returns to whichever screen started it.
 */
using Ralsaren.Droid.UI.Features.Trasiegos;
using Ralsaren.Presentation.Navigation;
using Android.Content;
using Droid.Navigation;
using Presentation.Navigation.Base;
using Splat;


namespace Ralsaren.Droid.Navigation
{
    public class DocumentListNavigator : BaseNavigator, IDocumentListNavigator
    {
        public void Close()
        {
            activity.Finish();
        }

    }
}
