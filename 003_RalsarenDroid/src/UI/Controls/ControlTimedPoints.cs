namespace Ralsaren.Droid.UI.Controls
{
    /// <summary>
    /// The two control points SignaturePad works out for a curve.
    /// </summary>
    public class ControlTimedPoints
    {
        public TimedPoint c1;
        public TimedPoint c2;

        public ControlTimedPoints(TimedPoint c1, TimedPoint c2)
        {
            this.c1 = c1;
            this.c2 = c2;
        }
    }
}
