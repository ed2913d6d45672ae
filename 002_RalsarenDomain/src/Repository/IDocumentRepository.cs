/*
 * Async document store contract: content is sent and returned as base64 strings keyed by an
 * integer id, with deletion by id and, for each plant, a full listing or a lookup by document
 * name.
 */
using Ralsaren.Domain.Model;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Ralsaren.Domain.Repository
{
    public interface IDocumentRepository
    {
        Task SendDocument(int id, string name, string codPlanta, string base64);

        Task<string> GetBase64File(int id);

        Task DeleteDocument(int id);

        Task<IEnumerable<Document>> GetListDocuments(string PlantaCod);

        Task<Document> GetPlantDocuments(string PlantaCod, string nombreDocumento);
    }
}
