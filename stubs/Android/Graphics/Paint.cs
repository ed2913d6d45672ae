// Stands in for Android.Graphics.Paint on a machine without Android; the paint is a SkiaSharp SKPaint.
using SkiaSharp;

namespace Android.Graphics
{
    public class Paint
    {
        public enum Style
        {
            Fill = 0,
            Stroke = 1
        }

        public enum Cap
        {
            Butt = 0,
            Round = 1
        }

        public enum Join
        {
            Miter = 0,
            Round = 1
        }

        internal readonly SKPaint Native = new SKPaint { Color = SKColors.Black };

        public Color Color
        {
            get => unchecked((int)(uint)Native.Color);
            set => Native.Color = value.ToSKColor();
        }

        public bool AntiAlias
        {
            get => Native.IsAntialias;
            set => Native.IsAntialias = value;
        }

        public void SetStyle(Style style) => Native.Style = style == Style.Stroke ? SKPaintStyle.Stroke : SKPaintStyle.Fill;

        public Cap StrokeCap
        {
            get => Native.StrokeCap == SKStrokeCap.Round ? Cap.Round : Cap.Butt;
            set => Native.StrokeCap = value == Cap.Round ? SKStrokeCap.Round : SKStrokeCap.Butt;
        }

        public Join StrokeJoin
        {
            get => Native.StrokeJoin == SKStrokeJoin.Round ? Join.Round : Join.Miter;
            set => Native.StrokeJoin = value == Join.Round ? SKStrokeJoin.Round : SKStrokeJoin.Miter;
        }

        public float StrokeWidth
        {
            get => Native.StrokeWidth;
            set => Native.StrokeWidth = value;
        }
    }
}
