/*
 * View contract for the document list: it shows documents, checks, saves and shares their local
 * files, and refreshes the list.
 */
using Ralsaren.Domain.Model;
using Presentation.UI.Base;
using System.Collections.Generic;

namespace Ralsaren.Presentation.UI.Features.DocumentList
{
    public interface DocumentListUI : IBaseUI
    {
        void SetDocuments(IEnumerable<Document> list);

        bool FileExist(Document document);

        void ShareFile(Document document);

        void UpdateListInfo();

        /// <summary>
        /// The presenter passes the downloaded response's Data here as the second document.
        /// </summary>
        void SaveFile(Document document, Document data);
    }
}
