/*
 * Picks the first screen at start-up from two stored strings, the access token and the profile
 * JSON. If either is missing or empty it routes to login; otherwise it fills the AppSession taken
 * from the locator and opens main.
 */
using Domain.Services;
using Newtonsoft.Json;
using Presentation.UI.Base;
using Ralsaren.Domain;
using Ralsaren.Domain.Model;
using Ralsaren.Presentation.Navigation;
using Splat;

namespace Ralsaren.Presentation.UI.Features.Splash
{
    /// <summary>
    /// Restores the session LoginPresenter saved in settings and opens the main screen; with no
    /// saved session it opens login.
    /// </summary>
    public class SplashPresenter : BasePresenter<SplashUI, ISplashNavigator>
    {
        readonly ISettingsService settingsService;

        public SplashPresenter()
        {
            settingsService = Locator.Current.GetService<ISettingsService>();
        }

        public override void OnCreate()
        {
            base.OnCreate();

            string session = settingsService.GetValueOrDefault<string>(DomainConstants.LastSession, null);
            string userInfo = settingsService.GetValueOrDefault<string>(DomainConstants.LastUserInfo, null);

            if (string.IsNullOrEmpty(session) || string.IsNullOrEmpty(userInfo))
            {
                navigator.GoToLogin();
                return;
            }

            AppSession appSession = Locator.Current.GetService<AppSession>();
            appSession.AccesToken = session;
            // LastUser is not part of the check above, so User may be null while the token and
            // profile are set.
            appSession.User = settingsService.GetValueOrDefault<string>(DomainConstants.LastUser, null);
            // The profile is rebuilt from the JSON text stored under LastUserInfo; invalid JSON
            // makes Json.NET throw here.
            appSession.UserInfo = JsonConvert.DeserializeObject<Profile>(userInfo);

            navigator.GoToMain();
        }
    }
}
