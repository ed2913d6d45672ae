/*
 * Feeds a list one image row per page bitmap, reusing a recycled row when it is already an
 * ImageView.
 */
using System.Collections.Generic;
using Android.Content;
using Android.Graphics;
using Android.Views;
using Android.Widget;

namespace Droid.Utils
{
    /// <summary>
    /// One image row per PDF page bitmap.
    /// </summary>
    public class PdfViewerAdapter : ArrayAdapter<Bitmap>
    {
        /// <summary>
        /// The layout id is 0 because GetView builds every row itself and never leaves inflation to
        /// the base adapter.
        /// </summary>
        public PdfViewerAdapter(Context context, IList<Bitmap> pages) : base(context, 0, pages)
        {
        }

        public override View GetView(int position, View convertView, ViewGroup parent)
        {
            var image = convertView as ImageView ?? new ImageView(Context);
            image.SetImageBitmap(GetItem(position));
            return image;
        }
    }
}
