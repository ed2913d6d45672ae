/*
 * View contract for the provider inspection screen. It mirrors the store inspection view on a
 * smaller scale: master data and terceros, basic and quality sections loaded and checked against a
 * Provider, photo and file attachments, and GPS, cadastral and address lookups. Each CheckAndFill
 * returns a string to its caller.
 */
using Ralsaren.Domain.Model;
using Ralsaren.Domain.Model.StoreModel;
using Presentation.UI.Base;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Ralsaren.Presentation.UI.Features.InspectionProvider
{
    public interface InspectionProviderUI : IBaseUI
    {
        void SetMasterData(List<Pais> paises, List<ComunidadAutonoma> comunidades, List<Provincia> provincias, List<Municipio> municipios, List<Planta> plants);

        void SetTerceros(List<Tercero> terceros);

        void LoadBasicos(Provider provider);

        string CheckAndFillBasicos(Provider provider);

        void LoadQuality(Provider provider);

        string CheckAndFillQuality(Provider provider);

        void SetAttachedList(List<AdjuntoInfo> attachedList);

        /// <summary>
        /// It is awaited for a pair of doubles, and the coordinate getters below return nullable
        /// ints.
        /// </summary>
        Task<Tuple<double, double>> CaptureDeviceGPSPosition();

        void SetCatastroInfo(Ralsaren.Domain.Model.CatastroInfo info);

        void ShowGPSLoading();

        void HideGPSLoading();

        int? GetCoordinateX();

        int? GetCoordinateY();

        void CaptureFoto();

        void CaptureFile();

        ComunidadAutonoma GetComunidadAutonoma();

        Task TryFillAddress(double lat, double lon);

        void TryFillMunicipio(string municipio);

        bool FileExist(AdjuntoInfo file);

        void SharePhoto(AdjuntoInfo file);

        void ShareDoc(AdjuntoInfo file);

        void SaveFile(AdjuntoInfo file);

        void ShowInformationSaved();
    }
}
