namespace Domain.Services
{
    /// <summary>
    /// Values kept on the device between runs, by key.
    /// </summary>
    public interface ISettingsService
    {
        T GetValueOrDefault<T>(string key, T defaultValue);
        void AddOrUpdateValue<T>(string key, T value);
    }
}
