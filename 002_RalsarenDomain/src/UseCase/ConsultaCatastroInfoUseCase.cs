/*
 * Turns a longitude/latitude pair into cadastral information with two dependent repository calls:
 * the coordinates first give a reference, and that reference is then used to look up the
 * CatastroInfo. Success and failure both come back as a TaskGenericResponse, so callers check
 * ErrorCode instead of catching.
 */
using System;
using Ralsaren.Domain.Model;
using Ralsaren.Domain.Model.Base;
using Ralsaren.Domain.Repository;
using Splat;
using System.Threading.Tasks;

namespace Ralsaren.Domain.UseCase
{
    public class ConsultaCatastroInfoUseCase
    {
        ICatastroRepository catastroRepository;

        public ConsultaCatastroInfoUseCase()
        {
            catastroRepository = Locator.Current.GetService<ICatastroRepository>();
        }

        public async Task<TaskGenericResponse<CatastroInfo>> Execute(double longitude, double latitude)
        {
            try
            {
                // The second query needs this result, so the two awaits must stay in this order;
                // longitude is passed before latitude.
                var pc = await catastroRepository.ConsultaRCCOORDistancia(longitude, latitude);

                var info = await catastroRepository.ConsultaDNPRC(pc);

                return new TaskGenericResponse<CatastroInfo>() { Data = info };
            }
            catch (Exception e)
            {
                // An ApiException keeps its own code and error text; any other failure, from
                // either call, becomes code 600 with the exception message.
                var errorException = e as ApiException;
                if (errorException != null) return new TaskGenericResponse<CatastroInfo>() { ErrorCode = errorException.Code, Message = errorException.Error };
                return new TaskGenericResponse<CatastroInfo>() { ErrorCode = 600, Message = e.Message };
            }
        }
    }
}
