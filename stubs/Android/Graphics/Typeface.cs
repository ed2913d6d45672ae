// Stands in for Android.Graphics.Typeface and TypefaceStyle on a machine without Android.
namespace Android.Graphics
{
    public class Typeface
    {
    }

    public enum TypefaceStyle
    {
        Normal = 0,
        Bold = 1
    }
}
