using Android.Views;

namespace Droid.Utils
{
    /// <summary>
    /// Swallows every touch, so the views under an overlay cannot be used.
    /// </summary>
    public class BlockTouchListener : Java.Lang.Object, View.IOnTouchListener
    {
        public bool OnTouch(View v, MotionEvent e)
        {
            return true;
        }
    }
}
