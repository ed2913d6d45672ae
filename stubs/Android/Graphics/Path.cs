// Stands in for Android.Graphics.Path on a machine without Android; the path is a SkiaSharp SKPath.
using SkiaSharp;

namespace Android.Graphics
{
    public class Path
    {
        internal readonly SKPathBuilder Native = new SKPathBuilder();

        public void MoveTo(float x, float y) => Native.MoveTo(x, y);

        public void Reset() => Native.Reset();
    }
}
