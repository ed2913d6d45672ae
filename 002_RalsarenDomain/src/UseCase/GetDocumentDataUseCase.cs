/*
 * Fetches a plant's Document by plant code and name through the document repository and returns
 * it, or the failure, in a TaskGenericResponse.
 */
using System;
using Ralsaren.Domain.Model.Base;
using Ralsaren.Domain.Repository;
using Splat;
using System.Threading.Tasks;
using Microsoft.AppCenter.Crashes;
using Ralsaren.Domain.Model;

namespace Ralsaren.Domain.UseCase
{
    public class GetDocumentDataUseCase
    {
        IDocumentRepository documentsRepository;

        public GetDocumentDataUseCase()
        {
            documentsRepository = Locator.Current.GetService<IDocumentRepository>();
        }

        public async Task<TaskGenericResponse<Document>> Execute(string plantaCod, string nombre)
        {
            try
            {
                var response = await documentsRepository.GetPlantDocuments(plantaCod, nombre);
                return new TaskGenericResponse<Document>() { Data = response };
            }
            catch (Exception e)
            {
                // Every failure is reported to App Center Crashes before being mapped, including
                // ApiExceptions.
                Crashes.TrackError(e);
                var errorException = e as ApiException;
                if (errorException != null)
                {
                    // A null error text becomes the "generic_error" key before it is copied into
                    // the response.
                    if (errorException.Error == null) errorException.Error = "generic_error";
                    return new TaskGenericResponse<Document>() { ErrorCode = errorException.Code, Message = errorException.Error };
                }

                // Non-API failures use code 600; a null message falls back to "generic_error".
                return new TaskGenericResponse<Document>() { ErrorCode = 600, Message = e.Message == null ? "generic_error" : e.Message };
            }
        }
    }
}
