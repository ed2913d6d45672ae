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

        // Settings keys of the saved session, written at sign-in and cleared at logout.
        public const string LastUser = "LastUser";
        public const string LastUserInfo = "LastUserInfo";
        public const string LastSession = "LastSession";
        public const string LastDate = "LastDate";
    }
}
