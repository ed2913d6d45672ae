/*
 * Runs the sign-in flow for the login screen: it checks connectivity, runs the login use case and
 * then the profile use case, and stops at the first failure with a dialog and a retry option. On
 * success it stores the session token, user, login time and JSON-serialized profile in settings,
 * then navigates to the main screen. OnCreate records the previously stored user first, so a
 * successful login can tell whether a different user signed in.
 */
using System.Threading.Tasks;
using Domain.Services;
using Presentation.UI.Base;
using Ralsaren.Domain;
using Ralsaren.Domain.Model.Base;
using Ralsaren.Domain.Model;
using Ralsaren.Domain.UseCase;
using Ralsaren.Presentation.Navigation;
using Newtonsoft.Json;
using Splat;

namespace Ralsaren.Presentation.UI.Features.Login
{
    public class LoginPresenter : BasePresenter<LoginUI, ILoginNavigator>
    {
        /// <summary>
        /// Use cases and settings are resolved once from the Splat service locator in the
        /// constructor.
        /// </summary>
        readonly LoginUseCase loginUseCase;
        GetProileUseCase getProfileUseCase;
        readonly ISettingsService settingsService;

        const string LAST_USER = DomainConstants.LastUser;
        const string LAST_USER_INFO = DomainConstants.LastUserInfo;
        const string LAST_SESSION = DomainConstants.LastSession;
        const string LAST_DATE = DomainConstants.LastDate;
        /// <summary>
        /// Stored user from the last session, read in OnCreate; it is an empty string when none was
        /// stored.
        /// </summary>
        string oldUser;

        public LoginPresenter()
        {
            loginUseCase = Locator.Current.GetService<LoginUseCase>();
            getProfileUseCase = Locator.Current.GetService<GetProileUseCase>();
            settingsService = Locator.Current.GetService<ISettingsService>();
        }

        public override void OnCreate()
        {
            base.OnCreate();
            oldUser = settingsService.GetValueOrDefault(LAST_USER, "");
          
            // Login is attempted automatically as soon as the presenter is created; LoginClicked
            // repeats the same flow.
            MakeLoginAsync();
        }


        public void LoginClicked()
        {
            MakeLoginAsync();
        }

        async Task MakeLoginAsync()
        {
            if(!View.CheckInternet())
            {
                // The early return happens before ShowLoading, so the loading indicator is never
                // left showing on this path.
                View.ShowDialog("no_connection", "msg_ok", null);
                View.ShowRetry(true);
                return;
            }

            View.ShowLoading();

            TaskGenericResponse loginResponse = await loginUseCase.Execute();
            // Any positive ErrorCode counts as failure; zero or negative continues to the profile
            // request.
            if(loginResponse.ErrorCode > 0)
            {
                View.ShowDialog(loginResponse.Message, "msg_ok", null);
                View.ShowRetry(true);            
            }
            else
            {
                AppSession appSession = Locator.Current.GetService<AppSession>();

                TaskGenericResponse<Profile> profileResponse = await getProfileUseCase.Execute();
                if(profileResponse.ErrorCode > 0)
                {
                    View.ShowDialog(profileResponse.Message, "msg_ok", null);
                    View.ShowRetry(true);
                }
                else
                {
                    // When the signed-in user differs from the one stored at OnCreate, the stored
                    // "lastUpdate" value is reset to -1.
                    if (!appSession.User.Equals(oldUser))
                        settingsService.AddOrUpdateValue("lastUpdate", (long)-1);

                    settingsService.AddOrUpdateValue(LAST_SESSION, appSession.AccesToken);
                    settingsService.AddOrUpdateValue(LAST_USER, appSession.User);
                    // The login time is saved as DateTime.Now.Ticks.
                    settingsService.AddOrUpdateValue(LAST_DATE, System.DateTime.Now.Ticks);

                    appSession.UserInfo = profileResponse.Data;
                    settingsService.AddOrUpdateValue(LAST_USER_INFO, JsonConvert.SerializeObject(appSession.UserInfo));

                    navigator.GoToMain();
                }
            }
            // Reached after both the failure and the success branches.
            View.HideLoading();
        }
    }
}
