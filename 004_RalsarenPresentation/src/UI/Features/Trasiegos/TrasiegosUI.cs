/*
 * View contract for recording a trasiego. It sets the plant, mode and type, loads ten master data
 * lists, and fills and checks a TrasiegoInfo. It also produces and shares a PDF, clears the form,
 * and shows a saved trasiego. A three-choice dialog passes a label and an action for each of its
 * buttons.
 */
using Ralsaren.Domain.Model;
using Ralsaren.Domain.Model.StoreModel;
using Presentation.UI.Base;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using static Ralsaren.Domain.Model.Pajera;

namespace Ralsaren.Presentation.UI.Features.Trasiegos
{
    public interface TrasiegosUI : IBaseUI
    {
        void SetPlant(Plants selectedPlant);

        void SetMode(TrasiegosPresenter.TrasiegosMode selectedMode);

        void SetTipo(TrasiegosPresenter.TrasiegosTipo selectedTipo);

        void ShowModeAndType(TrasiegosPresenter.TrasiegosMode selectedMode, TrasiegosPresenter.TrasiegosTipo selectedTipo);

        void SharePDF(string path);

        void SetMasterData(IEnumerable<Planta> plants, IEnumerable<Empresa> empresas, IEnumerable<Matricula> matriculas, IEnumerable<Chofer> chofers, IEnumerable<TipoBiomasa> tipoBiomasas, IEnumerable<TipoPaca> tiposPaca, IEnumerable<Gruista> gruistas, IEnumerable<ProcedenciaOrigen> origenes, IEnumerable<Sitio> sitios, IEnumerable<TipoDescarga> tiposDescarga);

        /// <summary>
        /// It fills the given TrasiegoInfo from the form and returns a string to the caller.
        /// </summary>
        string CheckAndFill(TrasiegoInfo info);

        Task<string> GetPDFPathForStore(TrasiegoInfo info);

        void Clear();

        /// <summary>
        /// Each button label comes with the Action run for it: negative, then positive, then
        /// cancel.
        /// </summary>
        void ShowDialog(string text, string negativeButton, Action negativeAction, string positiveButton, Action positiveAction, string cancel, Action actionCancel);

        void ShowTrasiego(TrasiegoInfo selectedTrasiego);
    }
}
