using System.Linq;
using System.Threading.Tasks;
using Android.App;
using Android.Content.PM;
using AndroidX.Core.Content;
using AndroidX.Fragment.App;

namespace Droid.Utils
{
    /// <summary>
    /// Asks for a set of permissions. The answer is true only when every one of them is granted.
    /// </summary>
    public class PermissionHelperDialogFragment : DialogFragment
    {
        private string[] permissions;

        public static PermissionHelperDialogFragment NewInstance(string[] permissions)
        {
            return new PermissionHelperDialogFragment { permissions = permissions };
        }

        public Task<bool> ShowRequestPermissionsAsync(Activity activity, FragmentManager fragmentManager, string tag)
        {
            var granted = permissions.All(p => ContextCompat.CheckSelfPermission(activity, p) == Permission.Granted);
            return Task.FromResult(granted);
        }
    }
}
