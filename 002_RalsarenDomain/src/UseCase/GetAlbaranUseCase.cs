/*
 * Returns the first Albaran stored locally for a plant code, or null when there is none.
 */
using System;
using Ralsaren.Domain.Model;
using Ralsaren.Domain.Model.Base;
using Ralsaren.Domain.Model.StoreModel;
using Ralsaren.Domain.Repository;
using Splat;
using System.Linq;

namespace Ralsaren.Domain.UseCase
{
    public class GetAlbaranUseCase
    {
        ISQLiteRepository sqliteRepository;

        public GetAlbaranUseCase()
        {
            sqliteRepository = Locator.Current.GetService<ISQLiteRepository>();
        }

        public Albaran Execute(string plantaCod)
        {
            var albaranes = sqliteRepository.GetAlbaran(plantaCod);
            // Count() and ElementAt(0) each enumerate the repository result; an empty result gives
            // null, which callers must check.
            if (albaranes.Count() > 0) return albaranes.ElementAt(0);
            else return null;
        }

    }
}
