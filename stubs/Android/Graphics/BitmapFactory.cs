// Stands in for Android.Graphics.BitmapFactory on a machine without Android; decoding is SkiaSharp's.
using System;
using System.IO;
using System.Linq;
using SkiaSharp;
using Android.Content.Res;

namespace Android.Graphics
{
    public class BitmapFactory
    {
        // Null when the bytes are no image, as on Android.
        public static Bitmap DecodeByteArray(byte[] data, int offset, int length)
        {
            var native = SKBitmap.Decode(new ReadOnlySpan<byte>(data, offset, length));
            return native == null ? null : new Bitmap(native);
        }

        // The image file of the drawable or mipmap with that id in the app's Resources folder; a blank 48x48 image when it has none.
        public static Bitmap DecodeResource(Resources res, int id)
        {
            var file = ResourceImageFile(id);
            var native = file == null ? null : SKBitmap.Decode(file);
            return native == null ? Bitmap.CreateBitmap(48, 48, Bitmap.Config.Argb8888) : new Bitmap(native);
        }

        // Resources/drawable*/<name>.* or Resources/mipmap*/<name>.* beside the app, the name found in the app's Resource class.
        internal static string ResourceImageFile(int id)
        {
            foreach (var kind in new[] { "Drawable", "Mipmap" })
            {
                var name = AndroidStandIn.ResourceTable.Name(kind, id);
                if (name == null || !Directory.Exists(AndroidStandIn.ResourceTable.Folder))
                    continue;
                return Directory.GetDirectories(AndroidStandIn.ResourceTable.Folder, kind.ToLowerInvariant() + "*")
                    .SelectMany(d => Directory.GetFiles(d, name + ".*"))
                    .OrderBy(f => f, StringComparer.Ordinal)
                    .FirstOrDefault();
            }
            return null;
        }
    }
}
