// Stands in for Android.Graphics.Canvas on a machine without Android; drawing goes to a SkiaSharp SKCanvas over the bitmap.
using SkiaSharp;

namespace Android.Graphics
{
    public class Canvas
    {
        internal readonly SKCanvas Native;

        /// <summary>
        /// Any bitmap is taken here; Android throws IllegalStateException when the bitmap is
        /// immutable, as decoded bitmaps are.
        /// </summary>
        public Canvas(Bitmap bitmap)
        {
            Native = new SKCanvas(bitmap.Native);
        }

        public void DrawBitmap(Bitmap bitmap, float left, float top, Paint paint)
        {
            Native.DrawBitmap(bitmap.Native, left, top, SKSamplingOptions.Default, paint?.Native);
            Native.Flush();
        }

        public void DrawBitmap(Bitmap bitmap, Matrix matrix, Paint paint)
        {
            Native.Save();
            Native.Concat(matrix.Native);
            Native.DrawBitmap(bitmap.Native, 0, 0, SKSamplingOptions.Default, paint?.Native);
            Native.Restore();
            Native.Flush();
        }

        public void DrawColor(Color color)
        {
            Native.DrawColor(color.ToSKColor());
            Native.Flush();
        }

        public void DrawPoint(float x, float y, Paint paint)
        {
            Native.DrawPoint(x, y, paint.Native);
            Native.Flush();
        }
    }
}
