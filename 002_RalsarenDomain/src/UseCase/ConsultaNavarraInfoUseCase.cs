/*
 * Asks the cadastral repository for Navarra information at an x/y position and wraps the
 * CatastroInfo, or the failure, in a TaskGenericResponse. The coordinates are handed to the
 * repository unchanged.
 */
using System;
using Ralsaren.Domain.Model;
using Ralsaren.Domain.Model.Base;
using Ralsaren.Domain.Repository;
using Splat;
using System.Threading.Tasks;


namespace Ralsaren.Domain.UseCase
{
    public class ConsultaNavarraInfoUseCase
    {
        ICatastroRepository catastroRepository;

        public ConsultaNavarraInfoUseCase()
        {
            catastroRepository = Locator.Current.GetService<ICatastroRepository>();
        }

        public async Task<TaskGenericResponse<CatastroInfo>> Execute(long x, long y)
        {
            try
            {
                var info = await catastroRepository.ConsultaNavarra(x, y);
                return new TaskGenericResponse<CatastroInfo>() { Data = info };
            }
            catch (Exception e)
            {
                // Same mapping as the other catastro use cases: an ApiException's Code and Error
                // are passed through, and anything else is reported as code 600 with its message.
                var errorException = e as ApiException;
                if (errorException != null) return new TaskGenericResponse<CatastroInfo>() { ErrorCode = errorException.Code, Message = errorException.Error };
                return new TaskGenericResponse<CatastroInfo>() { ErrorCode = 600, Message = e.Message };
            }
        }
    }
}
