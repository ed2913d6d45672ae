/*
 * View contract for the providers list: ordering, filtered display, master data, and building,
 * checking, deleting and sharing PDFs by path.
 */
using Ralsaren.Domain.Model;
using Ralsaren.Domain.Model.StoreModel;
using Presentation.UI.Base;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Ralsaren.Presentation.UI.Features.Providers
{
    public interface ProvidersUI : IBaseUI
    {
        void SetOrder(ProvidersPresenter.OrderOption selectedOrderOption, ProvidersPresenter.OrderType selectedOrderType);

        void SetProviders(IEnumerable<Provider> filtered);

        void SetMasterData(Dictionary<string, Provincia> provincias, Dictionary<string, Municipio> municipios);

        /// <summary>
        /// The PDF path is produced asynchronously and then used with the FileExist, FileDelete and
        /// SharePDF members, which all work on a path.
        /// </summary>
        Task<string> GetPDFPathForProvider(Provider provider);

        bool FileExist(string path);

        void FileDelete(string path);

        void SharePDF(string path);
    }
}
