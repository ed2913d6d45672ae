using System.Collections.Generic;
using Ralsaren.Domain.Model;
using Ralsaren.Domain.Model.StoreModel;
using Ralsaren.Domain.Repository;
using Splat;

namespace Ralsaren.Domain.UseCase
{
    public class GetMatriculasUseCase
    {
        ISQLiteRepository sqliteRepository;

        public GetMatriculasUseCase()
        {
            sqliteRepository = Locator.Current.GetService<ISQLiteRepository>();
        }

        /// <summary>
        /// Returns the number plates stored locally, with no network call.
        /// </summary>
        public IEnumerable<Matricula> Execute()
        {
            return sqliteRepository.GetMatriculas();
        }
    }
}
