using System.Collections.Generic;
using System.Text;
using System.Text.RegularExpressions;
using Android.Content;
using Android.Graphics;

namespace Droid.Utils
{
    /// <summary>
    /// Page images of a PDF file for the preview list. There is no PDF rasteriser on this
    /// platform, so each page is a blank white A4-shaped image; the page count is that of the
    /// file's page objects (at least one).
    /// </summary>
    public class PdfRenderer
    {
        private const int PageWidth = 595;
        private const int PageHeight = 842;
        private static readonly Regex PageObject = new Regex(@"/Type\s*/Page(?![A-Za-z])");

        private readonly Context context;

        public PdfRenderer(Context context)
        {
            this.context = context;
        }

        public List<Bitmap> ConverPdfToBitmap(string path)
        {
            var text = Encoding.Latin1.GetString(System.IO.File.ReadAllBytes(path));
            var pages = System.Math.Max(1, PageObject.Matches(text).Count);
            var bitmaps = new List<Bitmap>();
            for (int i = 0; i < pages; i++)
            {
                var bitmap = Bitmap.CreateBitmap(PageWidth, PageHeight, Bitmap.Config.Argb8888);
                new Canvas(bitmap).DrawColor(Color.White);
                bitmaps.Add(bitmap);
            }
            return bitmaps;
        }
    }
}
