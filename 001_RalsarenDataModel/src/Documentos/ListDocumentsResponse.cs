/*
 * Response with a sequence of FicheroData entries, the same shape used for a single document.
 */
using System.Collections.Generic;

namespace Ralsaren.Data.Model.Documentos
{
    public class ListDocumentsResponse : BaseResponse
    {
        public IEnumerable<FicheroData> Data { get; set; }
    }
}
