using System;

namespace Presentation.UI.Common
{
    /// <summary>
    /// UI text by resource name. The platform sets Resolver at start; until then, or when the
    /// resolver has no text, the key itself is returned.
    /// </summary>
    public static class Localization
    {
        public static Func<string, string> Resolver { get; set; }

        public static string GetString(string key)
        {
            return Resolver?.Invoke(key) ?? key;
        }
    }
}
