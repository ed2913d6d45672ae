using System;
using Domain.Services;
using Splat;

namespace Ralsaren.Domain.UseCase
{
    public class GetLastUpdateUseCase
    {
        ISettingsService settingsService;

        public GetLastUpdateUseCase()
        {
            settingsService = Locator.Current.GetService<ISettingsService>();
        }

        /// <summary>
        /// The time of the last download, kept as ticks by UpdateDataUseCase; null when it never ran.
        /// </summary>
        public DateTime? Execute()
        {
            var ticks = settingsService.GetValueOrDefault<long>("lastUpdate", -1);
            if (ticks > 0) return new DateTime(ticks);
            return null;
        }
    }
}
