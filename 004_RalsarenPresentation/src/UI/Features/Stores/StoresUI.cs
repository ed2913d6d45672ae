/*
 * View contract for the stores list. It applies status, plant and order filters, shows counts and
 * filtered stores, and loads master data. It also works on PDFs and attachments by path, with
 * FileExist overloaded for a plain path or an Adjunto.
 */
using Ralsaren.Domain.Model;
using Ralsaren.Domain.Model.StoreModel;
using Presentation.UI.Base;
using System.Collections.Generic;
using System.Threading.Tasks;
using static Ralsaren.Domain.Model.Pajera;

namespace Ralsaren.Presentation.UI.Features.Stores
{
    public interface StoresUI : IBaseUI
    {
        void SetStatus(StatusType selectedStatus);

        void SetPlant(Plants selectedPlant);

        void SetOrder(StoresPresenter.OrderOption selectedOrderOption, StoresPresenter.OrderType selectedOrderType);

        /// <summary>
        /// The counts are passed separately as active, pending and finished stores.
        /// </summary>
        void SetStoresInfo(int active, int pending, int finish);

        void SetStores(IEnumerable<Pajera> filtered);

        Task<string> GetPDFPathForStore(Pajera store);

        void SharePDF(string path);

        bool FileExist(string path);

        void SetMasterData(IEnumerable<Domain.Model.StoreModel.Planta> plants, Dictionary<string, Provincia> provincias, Dictionary<string, Municipio> municipios);

        void FileDelete(string path);

        /// <summary>
        /// This overload checks an Adjunto rather than a plain path, and pairs with ReadFile below.
        /// </summary>
        bool FileExist(Domain.Model.StoreModel.Adjunto file);

        string ReadFile(Domain.Model.StoreModel.Adjunto file);
    }
}
