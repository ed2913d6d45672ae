/*
 * Returns the Document records held in the local SQLite repository, which is resolved once from
 * the locator at construction.
 */
using System;
using Ralsaren.Domain.Model;
using Ralsaren.Domain.Model.Base;
using Ralsaren.Domain.Repository;
using Splat;
using System.Collections.Generic;

namespace Ralsaren.Domain.UseCase
{
    public class GetDocumentsUseCase
    {
        ISQLiteRepository sqliteRepository;

        public GetDocumentsUseCase()
        {
            sqliteRepository = Locator.Current.GetService<ISQLiteRepository>();
        }

        public IEnumerable<Document> Execute()
        {
            return sqliteRepository.GetDocuments();
        }
    }
}
