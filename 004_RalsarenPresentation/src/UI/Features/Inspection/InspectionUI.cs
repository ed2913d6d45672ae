/*
 * View contract for the store inspection screen. It fills in master data, subpajeras, attachments,
 * history and location lookups for a Pajera. Most sections come as a Load method and a matching
 * CheckAndFill method on the same Pajera. CheckAndFill returns a string to the presenter. File
 * attachments are captured, checked for existence, saved and shared through the view, split by
 * kind: photo, video, document or audio. GPS and cadastral lookups are asynchronous or nullable,
 * so callers await or null-check them.
 */
using Ralsaren.Domain.Model;
using Presentation.UI.Base;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using static Ralsaren.Domain.Model.Pajera;
using static Ralsaren.Domain.Model.StoreModel.Inspeccion;

namespace Ralsaren.Presentation.UI.Features.Inspection
{
    public interface InspectionUI : IBaseUI
    {
        /// <summary>
        /// When called with only an alias, sub is null and status is Pendiente.
        /// </summary>
        void AddSubpajera(string alias, Ralsaren.Domain.Model.StoreModel.Subpajera sub = null, StatusType status = StatusType.Pendiente);

        void SetAdjuntos(List<AdjuntoInfo> adjuntos);

        void SetHistoricos(List<Ralsaren.Domain.Model.StoreModel.Inspeccion> historicos);

        void ShowAutorizaciones(List<AdjuntoInfo> autorizaciones);

        void SetPeatonal(PEATONAL peatonal);

        void SetCamino(CAMINO camino);

        void SetInundable(INUNDABLE inundable);

        void CaptureFoto();

        void CaptureVideo();

        void CaptureFile();

        void CaptureAudio();

        void CaptureDibujo();

        void CaptureAutorizacion();

        bool FileExist(AdjuntoInfo file);

        void SaveFile(AdjuntoInfo file);

        void SharePhoto(AdjuntoInfo file);

        void ShareVideo(AdjuntoInfo file);

        void ShareDoc(AdjuntoInfo file);

        void ShareAudio(AdjuntoInfo file);

        void ShowDibujo(AdjuntoInfo adjunto);

        void SetMasterData(IEnumerable<Ralsaren.Domain.Model.StoreModel.TipoPaca> tiposPaca, IEnumerable<Ralsaren.Domain.Model.StoreModel.Cultivo> cultivos, IEnumerable<Ralsaren.Domain.Model.StoreModel.GrupoCultivo> gruposCultivo, IEnumerable<Ralsaren.Domain.Model.StoreModel.Propietario> propietarios, IEnumerable<Ralsaren.Domain.Model.StoreModel.Vendedor> vendedores, IEnumerable<Ralsaren.Domain.Model.StoreModel.Empacador> empacadores, List<Ralsaren.Domain.Model.StoreModel.Pais> paises, List<Domain.Model.StoreModel.ComunidadAutonoma> comunidades, List<Domain.Model.StoreModel.Provincia> provincias, List<Domain.Model.StoreModel.Municipio> municipios, IEnumerable<Domain.Model.StoreModel.Usuario> usuarios);

        Task<Tuple<double, double>> CaptureDeviceGPSPosition();

        void SetCatastroInfo(Ralsaren.Domain.Model.CatastroInfo info);

        void LoadBasicos(Pajera pajera, Ralsaren.Domain.Model.StoreModel.Planta planta);

        /// <summary>
        /// The Load and CheckAndFill pairs below follow the same pattern for the specific, quality,
        /// subpajera and inspection sections.
        /// </summary>
        string CheckAndFillBasicos(Pajera pajera);

        void LoadEspecificos(Pajera pajera);

        string CheckAndFillEspecificos(Pajera pajera);

        void LoadQuality(Pajera pajera);

        string CheckAndFillQuality(Pajera pajera);

        string CheckAndFillSubpajeras(Pajera pajera);

        void LoadSubpajeras(Pajera pajera);

        void LoadInspecciones(Pajera pajera);

        string CheckAndFillInspecciones(Pajera pajera);

        /// <summary>
        /// The check argument defaults to true, so a call without it takes the checking path.
        /// </summary>
        string FillActualInspection(Ralsaren.Domain.Model.StoreModel.Inspeccion inspection, bool check = true);

        void ShowDialogHistoricInspection(Ralsaren.Domain.Model.StoreModel.Inspeccion inspeccion);

        void ShowDialogInspectionCreateAuthorization();

        string ReadFile(AdjuntoInfo adjunto);

        void ShowInformationSaved();

        void UpdateSubpajerasPropietario(Ralsaren.Domain.Model.StoreModel.Propietario propietario);

        void ShowGPSLoading();

        void HideGPSLoading();

        /// <summary>
        /// The coordinates are nullable, so a caller must handle a missing value before using them.
        /// </summary>
        int? GetCoordinateX();

        int? GetCoordinateY();

        Domain.Model.StoreModel.ComunidadAutonoma GetComunidadAutonoma();

        /// <summary>
        /// It returns a Task, so callers await it before reading fields it may fill.
        /// </summary>
        Task TryFillAddress(double lat, double lon);

        void TryFillMunicipio(string municipio);

        void AddHistoricAdjunto(AdjuntoInfo adjunto);

        List<AdjuntoInfo> GetHistoricAdjuntos();

        void ShowHistoricLoading();

        void HideHistoricLoading();
    }
}
