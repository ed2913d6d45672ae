/*
 * String extension helpers for accent- and case-insensitive matching, and for parsing numbers
 * written with a dot as thousands separator and a comma as decimal mark.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Text;

namespace Ralsaren.Domain.Utils
{
    public static class StringUtils
    {
        public static string RemoveDiacritics(this string text)
        {
            // Decomposing to FormD splits accented letters into base letter plus nonspacing mark;
            // dropping the marks and recomposing turns "Canción" into "Cancion".
            return new string(text.Normalize(NormalizationForm.FormD)
                         .Where(ch => CharUnicodeInfo.GetUnicodeCategory(ch)
                                    != UnicodeCategory.NonSpacingMark)
              .ToArray()).Normalize(NormalizationForm.FormC);
        }

        public static bool IgnoreContains(this String text, string contains)
        {
            if (text == null) return false;
            // Both sides are uppercased and stripped of accents, so "cancion" matches "CANCIÓN". A
            // null text gives false, but a null contains throws.
            return text.ToUpper().RemoveDiacritics().Contains(contains.ToUpper().RemoveDiacritics());
        }

        public static double ToDouble(this string value)
        {
            if (String.IsNullOrEmpty(value)) return 0;
            // Dots are removed and then the comma becomes the decimal point: "1.234,5" becomes
            // "1234.5", giving 1234.5. A dot-decimal input such as "1.5" therefore parses as 15.
            return Convert.ToDouble(value.Replace(".", "").Replace(",", "."), CultureInfo.InvariantCulture);
        }
    }
}
