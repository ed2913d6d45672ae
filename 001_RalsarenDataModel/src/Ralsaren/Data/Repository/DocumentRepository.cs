/*
 * Uploads, fetches and deletes attachments by id, and lists or fetches plant documents, all
 * through the session-authenticated API. Every call goes through MakeSessionHttpCall. If no
 * AppSession is registered with the locator, or it holds no token, the request is sent without an
 * Authorization header. Each answer passes through Check before any data is read. MapDocument then
 * builds the Document objects and stamps each one with the plant code the caller asked for, not
 * with a code taken from the answer.
 */
namespace Ralsaren.Data.Repository
{
    using System;
    using System.Collections.Generic;
    using System.Globalization;
    using System.Linq;
    using System.Threading.Tasks;
    using Ralsaren.Data.Model;
    using Ralsaren.Data.Model.Documentos;
    using Ralsaren.Data.Repository.Base;
    using Ralsaren.Domain.Model;
    using Ralsaren.Domain.Model.Base;
    using Ralsaren.Domain.Repository;

    /// <summary>
    /// Web-service repository for attachments (by document id) and plant documents (by name).
    /// An error answer becomes ApiException with the HTTP status as Code.
    /// </summary>
    public class DocumentRepository : ApiBaseService, IDocumentRepository
    {
        /// <summary>
        /// The file travels as base64 text inside a JSON body. Nothing is returned, so a successful
        /// upload shows only by not throwing.
        /// </summary>
        public async Task SendDocument(int id, string name, string codPlanta, string base64)
        {
            var request = new CreateDocumentRequest() { IdDocumento = id, NombreFichero = name, CodPlanta = codPlanta, Archivo = base64 };
            Check(await this.MakeSessionHttpCall<BaseResponse, CreateDocumentRequest>(DataConstants.Endpoint + DataConstants.DocumentURL, HttpVerbMethod.Post, request).ConfigureAwait(false));
        }

        public async Task<string> GetBase64File(int id)
        {
            // The id is appended as a path segment, so id 42 gives .../api/documentos/42. Returns
            // null when the answer has no Data.
            DocumentResponse response = Check(await this.MakeSessionHttpCall<DocumentResponse, string>(DataConstants.Endpoint + DataConstants.DocumentURL + "/" + id, HttpVerbMethod.Get, null).ConfigureAwait(false));
            return response.Data?.Archivo;
        }

        public async Task DeleteDocument(int id)
        {
            // DELETE carries the id in a JSON body, not in the URL. MakeHttpCall attaches a body
            // for every verb except GET.
            var request = new DeleteDocumentRequest() { IdDocumento = id };
            Check(await this.MakeSessionHttpCall<BaseResponse, DeleteDocumentRequest>(DataConstants.Endpoint + DataConstants.DocumentURL, HttpVerbMethod.Delete, request).ConfigureAwait(false));
        }

        public async Task<IEnumerable<Document>> GetListDocuments(string PlantaCod)
        {
            // The plant code is escaped so that spaces or slashes in it stay inside one path
            // segment; "P 1" becomes P%201.
            string url = DataConstants.Endpoint + DataConstants.PlantDocumentsURL + Uri.EscapeDataString(PlantaCod);
            ListDocumentsResponse response = Check(await this.MakeSessionHttpCall<ListDocumentsResponse, string>(url, HttpVerbMethod.Get, null).ConfigureAwait(false));
            // A missing Data list gives an empty result rather than null. ToList runs the mapping
            // straight away.
            return (response.Data ?? new List<FicheroData>()).Select(x => MapDocument(x, PlantaCod)).ToList();
        }

        public async Task<Document> GetPlantDocuments(string PlantaCod, string nombreDocumento)
        {
            string url = DataConstants.Endpoint + DataConstants.PlantDocumentsURL + Uri.EscapeDataString(PlantaCod) + "/" + Uri.EscapeDataString(nombreDocumento);
            DocumentResponse response = Check(await this.MakeSessionHttpCall<DocumentResponse, string>(url, HttpVerbMethod.Get, null).ConfigureAwait(false));
            // Returns null when the answer carries no document data.
            return response.Data == null ? null : MapDocument(response.Data, PlantaCod);
        }

        private static Document MapDocument(FicheroData data, string plantaCod)
        {
            DateTime date;
            // LastWriteTime stays null when the text is missing or is not a date that
            // InvariantCulture can read. Dates arrive as text because ApiBaseService turns off
            // date parsing.
            return new Document()
            {
                Archivo = data.Archivo,
                Nombre = data.Nombre,
                PlantaCod = plantaCod,
                LastWriteTime = DateTime.TryParse(data.LastWriteTime, CultureInfo.InvariantCulture, DateTimeStyles.None, out date) ? date : (DateTime?)null
            };
        }

        /// <summary>
        /// Works like the Check in CatastroRepository: the ApiException's Code is the HTTP status
        /// set by MakeHttpCall.
        /// </summary>
        private static T Check<T>(T response) where T : BaseResponse
        {
            if (response.HasError)
            {
                throw new ApiException() { Code = response.status, Error = response.Message };
            }

            return response;
        }
    }
}
