// Stands in for Android.Graphics.Color on a machine without Android.
namespace Android.Graphics
{
    public struct Color
    {
        readonly int argb;

        public Color(int argb) { this.argb = argb; }

        public static Color Black => new Color(unchecked((int)0xFF000000));
        public static Color White => new Color(unchecked((int)0xFFFFFFFF));

        public static implicit operator int(Color color) => color.argb;
        public static implicit operator Color(int argb) => new Color(argb);

        internal SkiaSharp.SKColor ToSKColor() => new SkiaSharp.SKColor(unchecked((uint)argb));
    }
}
