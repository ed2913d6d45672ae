/*
 * Returns a document's attachment content as a string, preferring a record still waiting in the
 * local sync queue over the server. If a pending Sincro has the requested IdDocumento, its
 * Serialized value is returned; otherwise the Base64 file is downloaded through the document
 * repository. Failures in either path are written into the response instead of being thrown.
 */
using System;
using Ralsaren.Domain.Model;
using Ralsaren.Domain.Model.Base;
using Ralsaren.Domain.Repository;
using Microsoft.AppCenter.Crashes;
using Splat;
using System.Threading.Tasks;
using System.Linq;

namespace Ralsaren.Domain.UseCase
{
    public class GetAdjuntoUseCase
    {
        ISQLiteRepository sqliteRepository;

        IDocumentRepository documentRepository;

        public GetAdjuntoUseCase()
        {
            sqliteRepository = Locator.Current.GetService<ISQLiteRepository>();
            documentRepository = Locator.Current.GetService<IDocumentRepository>();
        }

        public async Task<TaskGenericResponse<string>> Execute(int id)
        {
            var response = new TaskGenericResponse<string>();
            try
            {
                var pending = sqliteRepository.GetPendingSincro();

                // If several pending records share the id, the first one in the order
                // GetPendingSincro returns them is used.
                var sincro = pending.FirstOrDefault(x => x.IdDocumento == id);

                if (sincro != null) response.Data = sincro.Serialized;
                else
                {
                  response.Data = await documentRepository.GetBase64File(id);
                }

            }
            catch (Exception e)
            {
                var errorException = e as ApiException;
                if (errorException != null)
                {
                    // A missing error text is replaced by the "generic_error" key on the exception
                    // object itself before it is copied into the response.
                    if (errorException.Error == null) errorException.Error = "generic_error";
                    response.ErrorCode = errorException.Code;
                    response.Message = errorException.Error;
                }
                else
                {
                    response.ErrorCode = 600;
                    // A message beginning "Unable to resolve host" is collapsed to the
                    // "host_error" key; any other message is passed through as is.
                    if (e.Message.StartsWith("Unable to resolve host")) response.Message = "host_error";
                    else response.Message = e.Message;
                }
            }

            return response;

        }
    }
}
