/*
 * View contract for the trasiegos list: it sets the type, plant and order, and shows counts and
 * the filtered trasiegos.
 */
using Ralsaren.Domain.Model;
using Ralsaren.Domain.Model.StoreModel;
using Presentation.UI.Base;
using System.Collections.Generic;
using static Ralsaren.Domain.Model.Pajera;

namespace Ralsaren.Presentation.UI.Features.TrasiegosList
{
    public interface TrasiegosListUI : IBaseUI
    {
        /// <summary>
        /// The trasiego type is passed as a plain int, not an enum.
        /// </summary>
        void SetTipoTrasiego(int tipoTrasiego);

        void SetPlant(Plants selectedPlant);

        void SetOrder(TrasiegosListPresenter.OrderOption selectedOrderOption, TrasiegosListPresenter.OrderType selectedOrderType);

        /// <summary>
        /// The counts come in four separate categories: descargas, cambiados, recolocados and
        /// completos.
        /// </summary>
        void SetTrasiegosInfo(int descargas, int cambiados, int recolocados, int completos);

        void SetTrasiegos(IEnumerable<TrasiegoInfo> filtered);

        void SetMasterData(IEnumerable<Planta> plants);
    }
}
