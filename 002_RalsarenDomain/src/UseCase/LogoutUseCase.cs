using Domain.Services;
using Ralsaren.Domain.Model;
using Splat;

namespace Ralsaren.Domain.UseCase
{
    public class LogoutUseCase
    {
        ISettingsService settingsService;

        public LogoutUseCase()
        {
            settingsService = Locator.Current.GetService<ISettingsService>();
        }

        /// <summary>
        /// Forgets the session in memory and on the device. LastUser stays, so the next sign-in can
        /// tell whether the account changed.
        /// </summary>
        public void Execute()
        {
            AppSession session = Locator.Current.GetService<AppSession>();
            session.AccesToken = null;
            session.User = null;
            session.UserInfo = null;

            settingsService.AddOrUpdateValue<string>(DomainConstants.LastSession, null);
            settingsService.AddOrUpdateValue<string>(DomainConstants.LastUserInfo, null);
            settingsService.AddOrUpdateValue<long>(DomainConstants.LastDate, -1);
        }
    }
}
