namespace Ralsaren.Domain
{
    /// <summary>
    /// Process-wide settings held in static properties; they stay null until assigned.
    /// </summary>
    public class DomainConstants
    {
        public static string MyFileProvider { get; set; }
        public static string SecurityClientID { get; set; }
        public static string SecurityScope { get; set; }

        public static string DateFormat { get; set; }
    }
}
