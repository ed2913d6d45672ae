// Stands in for Android.Graphics.ImageDecoder on a machine without Android; reads through the ContentResolver, decodes with SkiaSharp.
using System.IO;
using SkiaSharp;
using Android.Content;

namespace Android.Graphics
{
    public class ImageDecoder
    {
        public class Source
        {
            internal ContentResolver Resolver;
            internal Android.Net.Uri Uri;
        }

        public static Source CreateSource(ContentResolver cr, Android.Net.Uri uri) => new Source { Resolver = cr, Uri = uri };

        // Android throws when the data is no image; so does this.
        public static Bitmap DecodeBitmap(Source src)
        {
            using (var stream = src.Resolver.OpenInputStream(src.Uri))
            {
                var native = SKBitmap.Decode(stream);
                if (native == null)
                    throw new IOException("unable to decode image: " + src.Uri);
                return new Bitmap(native);
            }
        }
    }
}
