/*
 * Landscape activity for the document list that pans the window for the soft keyboard; its only
 * code returns a new DocumentListFragment from CreateFragment.
 */
using Android.App;
using Android.Content.PM;
using AndroidX.Fragment.App;
using Droid.UI;

namespace Ralsaren.Droid.UI.Features.DocumentList
{
    [Activity(
        Label = "DocumentListActivity",
        ScreenOrientation = ScreenOrientation.Landscape,
        WindowSoftInputMode = Android.Views.SoftInput.AdjustPan)]
    public class DocumentListActivity : BasicActivity
    {
        protected override Fragment CreateFragment()
        {
            return DocumentListFragment.NewInstance();
        }
    }
}
