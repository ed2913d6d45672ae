/*
 * View contract for the main screen. It switches between the stores, trasiegos and providers views
 * and shows profile, counts, sync state and the last update. It also opens the map for a selected
 * store or provider with the current MainMode.
 */
using Ralsaren.Domain.Model;
using Ralsaren.Domain.Model.StoreModel;
using Presentation.UI.Base;
using System;
using System.Collections.Generic;

namespace Ralsaren.Presentation.UI.Features.Main
{
    public interface MainUI : IBaseUI
    {
        void ShowStores(string searchText);

        void ShowTrasiegos();

        void ShowProviders();

        void SetProfile(Profile data);

        void SetStoresCount(int count);

        void SetLastUpdate(DateTime? now);

        /// <summary>
        /// The selected item is passed together with the full collection, so the map can show one
        /// store among all of them.
        /// </summary>
        void OpenMap(Pajera selected, IEnumerable<Pajera> stores, MainPresenter.MainMode mode);

        void OpenMapProvider(Provider selected, IEnumerable<Provider> providers, MainPresenter.MainMode mode);

        void CloseMap();

        void SetRol(MainPresenter.Rol rol, MainPresenter.MainMode mode);

        /// <summary>
        /// Master data is keyed by string, so the view looks up provinces and municipalities by key
        /// rather than by index.
        /// </summary>
        void SetMasterData(Dictionary<string, Provincia> provincias, Dictionary<string, Municipio> municipios);

        void SetStatus(Pajera.StatusType selectedStatus);

        void SetFilteredStores(List<Pajera> filtered);

        void SetPendingSincro(int pending);

        void ShowSuccesMessage();

        void HidePopUpExportDeleteFile();

        void ShowUpdateLoading();

        void HideUpdateLoading();

        void ShowSicroLoading();
        void HideSincroLoading();

        void ShowPrintLoading();

        void HidePrintLoading();

        void ShowSearch(bool show);

        void SetSearchHint(MainPresenter.MainMode mode);

        string GetSearchText();

        /// <summary>
        /// Both dates are nullable, so either end of the date range may be unset.
        /// </summary>
        DateTime? GetStartDate();

        DateTime? GetEndDate();

        /// <summary>
        /// The bool result tells the caller whether the JSON content was shared under the given
        /// file name.
        /// </summary>
        bool ShareFile(string json, string fileName);
    }
}
