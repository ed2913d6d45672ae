// Stands in for Android.Graphics.RectF on a machine without Android.
namespace Android.Graphics
{
    public class RectF
    {
        public float Left;
        public float Top;
        public float Right;
        public float Bottom;

        public void Set(float left, float top, float right, float bottom)
        {
            Left = left;
            Top = top;
            Right = right;
            Bottom = bottom;
        }
    }
}
