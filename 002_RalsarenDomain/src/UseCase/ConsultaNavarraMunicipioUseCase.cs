/*
 * Looks up the Navarra municipality text for a parcel already described by a CatastroInfo,
 * returning it or the failure in a TaskGenericResponse.
 */
using System;
using Ralsaren.Domain.Model;
using Ralsaren.Domain.Model.Base;
using Ralsaren.Domain.Repository;
using Splat;
using System.Threading.Tasks;

namespace Ralsaren.Domain.UseCase
{
    public class ConsultaNavarraMunicipioUseCase
    {
        ICatastroRepository catastroRepository;

        public ConsultaNavarraMunicipioUseCase()
        {
            catastroRepository = Locator.Current.GetService<ICatastroRepository>();
        }

        public async Task<TaskGenericResponse<string>> Execute(CatastroInfo i)
        {
            try
            {
                // Municipio, Poligono and Parcela must be whole-number strings. A null,
                // non-numeric (e.g. "12A") or out-of-range value makes long.Parse throw inside the
                // try, so it surfaces as code 600 with the parse message rather than as an
                // exception.
                var info = await catastroRepository.ConsultaMunicipioNavarra(long.Parse(i.Municipio), long.Parse(i.Poligono), long.Parse(i.Parcela));
                return new TaskGenericResponse<string>() { Data = info };
            }
            catch (Exception e)
            {
                var errorException = e as ApiException;
                if (errorException != null) return new TaskGenericResponse<string>() { ErrorCode = errorException.Code, Message = errorException.Error };
                return new TaskGenericResponse<string>() { ErrorCode = 600, Message = e.Message };
            }
        }
    }
}
