namespace Ralsaren.Domain.Model
{
    /// <summary>
    /// The Sincro.Type values, as the TYPE_* constants of Sincro.
    /// </summary>
    public enum SincroType
    {
        Inspection = Sincro.TYPE_INSPECTION,
        Trasiego = Sincro.TYPE_TRASIEGO,
        Attachemnt = Sincro.TYPE_ADJUNTO,
        Delete = Sincro.TYPE_DELETE,
        Provider = Sincro.TYPE_PROVIDER
    }
}
