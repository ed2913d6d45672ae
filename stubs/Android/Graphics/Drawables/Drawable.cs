// Stands in for Android.Graphics.Drawables on a machine without Android (the namespace is imported; no member is used).
namespace Android.Graphics.Drawables
{
    public abstract class Drawable
    {
    }
}
