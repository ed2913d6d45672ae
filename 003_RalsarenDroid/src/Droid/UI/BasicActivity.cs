using Android.OS;
using AndroidX.Fragment.App;

namespace Droid.UI
{
    /// <summary>
    /// An activity that shows one fragment: it sets the view_activity layout and adds the fragment
    /// CreateFragment returns into its container_master.
    /// </summary>
    public abstract class BasicActivity : FragmentActivity
    {
        protected abstract Fragment CreateFragment();

        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            SetContentView(Ralsaren.Droid.Resource.Layout.view_activity);
            SupportFragmentManager.BeginTransaction()
                .Add(Ralsaren.Droid.Resource.Id.container_master, CreateFragment())
                .Commit();
        }
    }
}
