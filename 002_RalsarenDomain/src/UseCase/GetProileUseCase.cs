/*
 * Asks the stores repository for the signed-in user's profile and wraps the result or the failure
 * in a TaskGenericResponse, so callers get a value instead of an exception.
 */
using System;
using System.Threading.Tasks;
using Microsoft.AppCenter.Crashes;
using Ralsaren.Domain.Model;
using Ralsaren.Domain.Model.Base;
using Ralsaren.Domain.Repository;
using Splat;

namespace Ralsaren.Domain.UseCase
{
    public class GetProileUseCase
    {
        IStoresRepository storesRepository;

        public GetProileUseCase()
        {
            storesRepository = Locator.Current.GetService<IStoresRepository>();
        }

        /// <summary>
        /// Fetches the signed-in user's profile; failures are mapped as in GetDocumentDataUseCase.
        /// </summary>
        public async Task<TaskGenericResponse<Profile>> Execute()
        {
            try
            {
                var response = await storesRepository.GetUserInfo();
                return new TaskGenericResponse<Profile>() { Data = response };
            }
            catch (Exception e)
            {
                // Every exception is reported to App Center before it is mapped to a response.
                Crashes.TrackError(e);
                var errorException = e as ApiException;
                if (errorException != null)
                {
                    // An ApiException without Error text gets "generic_error" written into the
                    // exception itself; its Code then becomes the ErrorCode.
                    if (errorException.Error == null) errorException.Error = "generic_error";
                    return new TaskGenericResponse<Profile>() { ErrorCode = errorException.Code, Message = errorException.Error };
                }

                // Any other exception gives ErrorCode 600, with its message or "generic_error".
                return new TaskGenericResponse<Profile>() { ErrorCode = 600, Message = e.Message == null ? "generic_error" : e.Message };
            }
        }
    }
}
