// Stands in for iTextSharp.text.Color of the iTextSharp 4.1.6 port; iTextSharp.LGPLv2.Core calls it BaseColor.
namespace iTextSharp.text
{
    public class Color : BaseColor
    {
        public Color(int red, int green, int blue) : base(red, green, blue) { }

        public static readonly Color RED = new Color(255, 0, 0);
        public static readonly Color BLACK = new Color(0, 0, 0);
    }
}
