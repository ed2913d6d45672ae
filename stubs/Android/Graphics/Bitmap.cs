// Stands in for Android.Graphics.Bitmap on a machine without Android; the pixels are a SkiaSharp SKBitmap.
using System;
using System.IO;
using SkiaSharp;

namespace Android.Graphics
{
    public class Bitmap : IDisposable
    {
        public enum Config
        {
            Argb8888 = 5
        }

        public enum CompressFormat
        {
            Jpeg = 0,
            Png = 1
        }

        internal readonly SKBitmap Native;

        internal Bitmap(SKBitmap native)
        {
            Native = native;
        }

        public int Width => Native.Width;
        public int Height => Native.Height;

        /// <summary>
        /// This stub always reports Argb8888; Android returns the bitmap's own config.
        /// </summary>
        public Config GetConfig() => Config.Argb8888;

        // Android refuses a zero size; so does this.
        public static Bitmap CreateBitmap(int width, int height, Config config)
        {
            if (width <= 0 || height <= 0)
                throw new ArgumentException("width and height must be > 0");
            var native = new SKBitmap(new SKImageInfo(width, height, SKImageInfo.PlatformColorType, SKAlphaType.Premul));
            native.Erase(SKColors.Transparent);
            return new Bitmap(native);
        }

        // The (x, y, width, height) part of source, transformed by m; the result is the bounding box of the transformed part.
        public static Bitmap CreateBitmap(Bitmap source, int x, int y, int width, int height, Matrix m, bool filter)
        {
            // This stub always makes a new bitmap, and m may not be null; Android accepts a null
            // matrix and returns source itself when an immutable source is taken whole,
            // untransformed.
            var bounds = m.Native.MapRect(new SKRect(0, 0, width, height));
            var result = CreateBitmap((int)Math.Round(bounds.Width), (int)Math.Round(bounds.Height), Config.Argb8888);
            using (var canvas = new SKCanvas(result.Native))
            using (var paint = new SKPaint { IsAntialias = filter })
            {
                canvas.Translate(-bounds.Left, -bounds.Top);
                canvas.Concat(m.Native);
                canvas.DrawBitmap(source.Native, new SKRect(x, y, x + width, y + height), new SKRect(0, 0, width, height), filter ? new SKSamplingOptions(SKFilterMode.Linear) : SKSamplingOptions.Default, paint);
            }
            return result;
        }

        public static Bitmap CreateScaledBitmap(Bitmap src, int dstWidth, int dstHeight, bool filter)
        {
            var sampling = filter ? new SKSamplingOptions(SKFilterMode.Linear) : new SKSamplingOptions(SKFilterMode.Nearest);
            return new Bitmap(src.Native.Resize(new SKImageInfo(dstWidth, dstHeight, SKImageInfo.PlatformColorType, SKAlphaType.Premul), sampling));
        }

        public bool Compress(CompressFormat format, int quality, Stream stream) =>
            Native.Encode(stream, format == CompressFormat.Png ? SKEncodedImageFormat.Png : SKEncodedImageFormat.Jpeg, quality);

        public void Recycle() => Native.Dispose();

        public void Dispose() => Native.Dispose();
    }
}
