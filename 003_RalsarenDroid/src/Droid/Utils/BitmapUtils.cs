using Android.Graphics;
using Android.Views;
using Ralsaren.Droid.UI.Controls;

namespace Droid.Utils
{
    public static class BitmapUtils
    {
        /// <summary>
        /// The picture of a view, at the view's size; null for a view with no size. Views are not
        /// rendered here, so the picture is blank, except for a signature pad (the view itself or
        /// the first one inside it), whose strokes are its own bitmap.
        /// </summary>
        public static Bitmap LoadBitmapFromView(View view)
        {
            var pad = FindSignaturePad(view);
            if (pad != null && pad.Width > 0 && pad.Height > 0)
                return pad.GetSignatureBitmap();
            if (view.Width <= 0 || view.Height <= 0)
                return null;
            var bitmap = Bitmap.CreateBitmap(view.Width, view.Height, Bitmap.Config.Argb8888);
            new Canvas(bitmap).DrawColor(Color.White);
            return bitmap;
        }

        private static SignaturePad FindSignaturePad(View view)
        {
            if (view is SignaturePad pad)
                return pad;
            if (view is ViewGroup group)
            {
                for (int i = 0; i < group.ChildCount; i++)
                {
                    var found = FindSignaturePad(group.GetChildAt(i));
                    if (found != null)
                        return found;
                }
            }
            return null;
        }
    }
}
