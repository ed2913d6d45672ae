using System;
using System.Threading.Tasks;
using Microsoft.AppCenter.Crashes;
using Ralsaren.Domain.Model.Base;
using Ralsaren.Domain.Services;
using Splat;

namespace Ralsaren.Domain.UseCase
{
    public class LoginUseCase
    {
        IAzureADService azureADService;

        public LoginUseCase()
        {
            azureADService = Locator.Current.GetService<IAzureADService>();
        }

        /// <summary>
        /// Signs in through Azure AD; a refused or cancelled sign-in gives ErrorCode 1 and the
        /// message key "login_error".
        /// </summary>
        public async Task<TaskGenericResponse> Execute()
        {
            try
            {
                if (await azureADService.AzureLogin())
                    return new TaskGenericResponse();
            }
            catch (Exception e)
            {
                Crashes.TrackError(e);
            }
            return new TaskGenericResponse() { ErrorCode = 1, Message = "login_error", isError = true };
        }
    }
}
