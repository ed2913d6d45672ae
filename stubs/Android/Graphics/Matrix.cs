// Stands in for Android.Graphics.Matrix on a machine without Android; the maths is SkiaSharp's SKMatrix.
using SkiaSharp;

namespace Android.Graphics
{
    public class Matrix
    {
        public enum ScaleToFit
        {
            Center = 1
        }

        internal SKMatrix Native = SKMatrix.Identity;

        public bool PreRotate(float degrees)
        {
            Native = Native.PreConcat(SKMatrix.CreateRotationDegrees(degrees));
            return true;
        }

        // Center: scale uniformly so src fits inside dst, then centre it there.
        public bool SetRectToRect(RectF src, RectF dst, ScaleToFit stf)
        {
            var srcWidth = src.Right - src.Left;
            var srcHeight = src.Bottom - src.Top;
            if (srcWidth <= 0 || srcHeight <= 0)
            {
                Native = SKMatrix.CreateScale(0, 0);
                return false;
            }
            var scale = System.Math.Min((dst.Right - dst.Left) / srcWidth, (dst.Bottom - dst.Top) / srcHeight);
            var dx = dst.Left + ((dst.Right - dst.Left) - srcWidth * scale) / 2 - src.Left * scale;
            var dy = dst.Top + ((dst.Bottom - dst.Top) - srcHeight * scale) / 2 - src.Top * scale;
            Native = new SKMatrix(scale, 0, dx, 0, scale, dy, 0, 0, 1);
            return true;
        }
    }
}
