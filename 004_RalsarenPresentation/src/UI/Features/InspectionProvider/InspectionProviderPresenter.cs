/*
 * Runs the screen for creating or editing a provider record: it takes the session's selected
 * provider or builds a new one, resolves its use cases from the service locator, and on first
 * resume loads lookup lists and existing attachments on a background task. Coordinate buttons turn
 * UTM or GPS positions into cadastral data, using a separate regional service when the chosen
 * autonomous community code is "NA". Attachments live in attachedList as AdjuntoInfo wrappers
 * until SaveClicked copies them into Adjunto entities, splits off those marked for deletion and
 * hands both to the save use case.
 */
using Presentation.UI.Base;
using System;
using System.Threading.Tasks;
using Ralsaren.Domain.Model;
using System.Linq;
using Ralsaren.Domain.UseCase;
using System.Collections.Generic;
using Ralsaren.Presentation.Navigation;
using CoordinateSharp;
using Splat;
using Ralsaren.Domain.Model.Base;
using Ralsaren.Domain.Model.StoreModel;
using Ralsaren.Domain;
using System.Globalization;
using Presentation.UI.Common;

namespace Ralsaren.Presentation.UI.Features.InspectionProvider
{
    public class InspectionProviderPresenter : BasePresenter<InspectionProviderUI, IInspectionProviderNavigator>
    {
        private GetLocalizationUseCase getLocalizationUseCase;
        private ConsultaCatastroInfoUseCase consultaCatastroInfoUseCase;
        private ConsultaNavarraInfoUseCase consultaNavarraInfoUseCase;
        private ConsultaNavarraMunicipioUseCase consultaNavarraMunicipioUseCase;
        private GetPlantasUseCase getPlantsUseCase;
        private SaveProviderUseCase saveProviderUseCase;
        private GetAdjuntoUseCase getAdjuntoUseCase;

        /// <summary>
        /// Shared by all handlers and set in OnCreate, so no other method works before OnCreate has
        /// run.
        /// </summary>
        private Provider provider;
        /// <summary>
        /// Working set of attachments shown in the view; entries without an Adjunto are new in this
        /// session, and SaveClicked rebuilds the provider's attachments from it.
        /// </summary>
        private List<AdjuntoInfo> attachedList = new List<AdjuntoInfo>();
        /// <summary>
        /// Replaced by LoadMasterData with the loaded list headed by an empty entry.
        /// </summary>
        public List<Tercero> terceros = new List<Tercero>();
        /// <summary>
        /// Guards OnResume so master data and attachments load only on the first resume.
        /// </summary>
        private bool inicialized = false;

        public override void OnCreate()
        {
            base.OnCreate();

            provider = Locator.Current.GetService<AppSession>().SelectedProvider;
            if (provider == null)
            {
                // A new provider takes the current campaign and a tick-based temporary id, as it
                // has no stored key yet.
                provider = new Provider();
                provider.PROV_CAMPANIA = Locator.Current.GetService<AppSession>().Campania.CampaniaCod;
                provider.TempId = DateTime.Now.Ticks;
                provider.IsNew = true;
            }
            else
            {
                provider.IsNew = false;
            }

            getLocalizationUseCase = Locator.Current.GetService<GetLocalizationUseCase>();
            consultaCatastroInfoUseCase = Locator.Current.GetService<ConsultaCatastroInfoUseCase>();
            consultaNavarraInfoUseCase = Locator.Current.GetService<ConsultaNavarraInfoUseCase>();
            consultaNavarraMunicipioUseCase = Locator.Current.GetService<ConsultaNavarraMunicipioUseCase>();
            getPlantsUseCase = Locator.Current.GetService<GetPlantasUseCase>();
            saveProviderUseCase = Locator.Current.GetService<SaveProviderUseCase>();
            getAdjuntoUseCase = Locator.Current.GetService<GetAdjuntoUseCase>();
        }

        public override void OnResume()
        {
            base.OnResume();

            if (!inicialized)
            {
                inicialized = true;
                LoadMasterData();
            }
        }

        private void LoadMasterData()
        {
            // The task is not awaited, so every View call below runs on the pool thread and
            // exceptions inside it do not reach the caller.
            Task.Run(async () =>
            {
                await Task.Delay(25);

                List<Pais> paises = getLocalizationUseCase.ExecuteGetPaises().ToList();
                // Each lookup list gets a leading entry with a null code and the localized "empty"
                // label, so a field can be left unset.
                paises.Insert(0, new Pais { PaisCod = null, PaisNom = Localization.GetString("empty") });
                List<ComunidadAutonoma> comunidades = getLocalizationUseCase.ExecuteGetComunidadesAutonomas().ToList();
                comunidades.Insert(0, new ComunidadAutonoma { CCAACod = null, CCAANom = Localization.GetString("empty") });
                List<Provincia> provincias = getLocalizationUseCase.ExecuteGetProvincias().ToList();
                provincias.Insert(0, new Provincia { ProvinciaCod = null, ProvinciaNom = Localization.GetString("empty") });
                List<Municipio> municipios = getLocalizationUseCase.ExecuteGetMunicipios().ToList();
                municipios.Insert(0, new Municipio { MunicipioCod = null, MunicipioNom = Localization.GetString("empty") });
                terceros = getLocalizationUseCase.ExecuteGetTerceros().ToList();
                terceros.Insert(0, new Tercero { TERC_NIFTERCERO = null, TERC_NOMBRE = Localization.GetString("empty") });
                List<Planta> plants = getPlantsUseCase.Execute().ToList();

                View.SetMasterData(paises, comunidades, provincias, municipios, plants);
                View.SetTerceros(terceros);

                // The provider's own values are pushed only after the master lists are set and a
                // further 100 ms pause.
                await Task.Delay(100);

                View.LoadBasicos(provider);
                View.LoadQuality(provider);

                attachedList = new List<AdjuntoInfo>();
                // A provider without attachments gets an empty list, so the loop and later saving
                // find a non-null collection.
                if (provider.TDIGIADJUNTOS == null) provider.TDIGIADJUNTOS = new List<Adjunto>();
                foreach (var adj in provider.TDIGIADJUNTOS)
                {
                    // Wraps each stored attachment; DgadTipo must have a value and
                    // DgadFechaCreacion must match DomainConstants.DateFormat, otherwise Value or
                    // ParseExact throws inside the task.
                    var info = new AdjuntoInfo
                    {
                        Adjunto = adj,
                        Type = (AdjuntoInfo.AdjuntoType)adj.DgadTipo.Value,
                        Base64 = adj.Base64,
                        Date = DateTime.ParseExact(adj.DgadFechaCreacion, DomainConstants.DateFormat, CultureInfo.InvariantCulture)
                    };

                    // Only photos and PDF or Word documents get an extension; other types or MIME
                    // types leave Extension null.
                    switch (info.Type)
                    {
                        case AdjuntoInfo.AdjuntoType.Foto:
                            info.Extension = "jpg";
                            break;
                        case AdjuntoInfo.AdjuntoType.Doc:
                            switch (adj.DgadMimetype)
                            {
                                case "application/pdf":
                                    info.Extension = "pdf";
                                    break;
                                case "application/msword":
                                    info.Extension = "doc";
                                    break;
                            }
                            break;
                    }

                    // The extension is stripped from the stored name for display, e.g. "plano.pdf"
                    // becomes "plano"; UpdateFillAttached appends it again on save.
                    info.Name = info.Extension == null ? adj.DgadNombre : adj.DgadNombre.Replace("." + info.Extension, "");

                    attachedList.Add(info);
                }

                View.SetAttachedList(attachedList);

                View.HideLoading();
            });
        }

        public async Task CatastroClicked()
        {
            View.ShowLoading();
            var x = View.GetCoordinateX();
            var y = View.GetCoordinateY();

            if (x != null && y != null)
            {
                // The view's values are read as UTM zone 30, latitude band T, and converted to
                // signed decimal degrees for the address lookup.
                double[] d = UniversalTransverseMercator.ConvertUTMtoSignedDegree(new UniversalTransverseMercator("T", 30, x.Value, y.Value));
                Coordinate c = new Coordinate(d[0], d[1], new EagerLoad(false));

                await View.TryFillAddress(c.Latitude.DecimalDegree, c.Longitude.DecimalDegree);

                var cod = View.GetComunidadAutonoma();

                // Navarra is chosen when the selected community code is "NA"; a null community
                // falls back to the general cadastre service.
                var info = await GetCatastroInfo(x.Value, y.Value, "NA".Equals(cod?.CCAACod));
                if (info.ErrorCode == 0)
                {
                    View.SetCatastroInfo(info.Data);
                }
                else
                {
                    View.ShowDialog("error_catastro", "msg_ok", null);
                }
            }
            else
            {
                View.ShowDialog("check_utm", "msg_ok", null);
            }
            // Loading is hidden after success, the error dialog or the missing-coordinates dialog
            // alike.
            View.HideLoading();
        }

        /// <summary>
        /// Returns cadastral data for UTM easting x and northing y: the Navarra branch queries the
        /// regional service with the raw UTM values and on success also resolves and fills the
        /// municipality; the other branch converts to degrees and passes longitude before latitude
        /// to the general service.
        /// </summary>
        private async Task<TaskGenericResponse<CatastroInfo>> GetCatastroInfo(int x, int y, bool navarra)
        {
            if (navarra)
            {
                var info = await consultaNavarraInfoUseCase.Execute(x, y);
                if (info.ErrorCode == 0)
                {
                    var muniResponse = await consultaNavarraMunicipioUseCase.Execute(info.Data);
                    // A failed municipality lookup is ignored; the parcel query's result is still
                    // returned.
                    if (muniResponse.ErrorCode == 0)
                        View.TryFillMunicipio(muniResponse.Data);
                }

                return info;
            }

            double[] d = UniversalTransverseMercator.ConvertUTMtoSignedDegree(new UniversalTransverseMercator("T", 30, x, y));
            Coordinate c = new Coordinate(d[0], d[1], new EagerLoad(false));

            return await consultaCatastroInfoUseCase.Execute(c.Longitude.DecimalDegree, c.Latitude.DecimalDegree);
        }

        public async Task GPSClicked()
        {
            View.ShowGPSLoading();

            // Item1 is used as latitude and Item2 as longitude, both for the Coordinate below and
            // for the general service call.
            var coordinates = await View.CaptureDeviceGPSPosition();
            var comunidad = View.GetComunidadAutonoma();

            // Without a chosen community nothing is queried, and a failed query leaves the view
            // unchanged with no message.
            if (comunidad != null && comunidad.CCAACod != null)
            {
                // For Navarra the GPS position is converted to UTM and cut to whole metres, e.g.
                // easting 610234.8 becomes 610234.
                var utm = new Coordinate(coordinates.Item1, coordinates.Item2).UTM;

                var info = comunidad.CCAACod.Equals("NA")
                    ? await GetCatastroInfo((int)utm.Easting, (int)utm.Northing, true)
                    : await consultaCatastroInfoUseCase.Execute(coordinates.Item2, coordinates.Item1);
                if (info.ErrorCode == 0)
                {
                    View.SetCatastroInfo(info.Data);
                }
            }

            View.HideGPSLoading();
        }

        public void FotoClicked()
        {
            View.CaptureFoto();
        }

        public void DocClicked()
        {
            View.CaptureFile();
        }

        /// <summary>
        /// A file already on the device is shared directly; otherwise missing content is downloaded
        /// by its stored id, then photos and documents are written to a file and shared. Drawings
        /// never take the direct route and, on a download error, fall through with no dialog.
        /// </summary>
        public async Task ShowAttached(AdjuntoInfo attached, bool fromHistoric = false)
        {
            if (View.FileExist(attached) && attached.Type != AdjuntoInfo.AdjuntoType.Dibujo)
            {
                switch (attached.Type)
                {
                    case AdjuntoInfo.AdjuntoType.Foto:
                        View.SharePhoto(attached);
                        break;
                    case AdjuntoInfo.AdjuntoType.Doc:
                        View.ShareDoc(attached);
                        break;
                    default:
                        break;
                }
                return;
            }
            else if (attached.Base64 == null && attached.Adjunto != null && attached.Adjunto.DgadId != null)
            {
                View.ShowLoading();

                TaskGenericResponse<string> response = await getAdjuntoUseCase.Execute(attached.Adjunto.DgadId.Value);

                View.HideLoading();

                if (response.ErrorCode > 0)
                {
                    if (attached.Type != AdjuntoInfo.AdjuntoType.Dibujo)
                    {
                        View.ShowDialog(response.Message, "msg_ok", null);
                        return;
                    }
                }
                else
                {
                    // The downloaded content is kept on the wrapper, so a later call finds Base64
                    // set and does not download again.
                    attached.Base64 = response.Data;
                }
            }

            switch (attached.Type)
            {
                case AdjuntoInfo.AdjuntoType.Foto:
                    View.SaveFile(attached);
                    View.SharePhoto(attached);
                    break;
                case AdjuntoInfo.AdjuntoType.Doc:
                    View.SaveFile(attached);
                    View.ShareDoc(attached);
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// Names a picked file with a timestamp prefix; only an exact "jpg" extension makes it a
        /// photo, any other extension a document.
        /// </summary>
        public void AddAttached(string base64, string name, string extension)
        {
            AdjuntoInfo new_attached = new AdjuntoInfo
            {
                Id = DateTime.Now.Ticks.ToString(),
                Name = DateTime.Now.ToString("yyyy-MM-dd-HH-mm-ss") + "_" + name,
                Date = DateTime.Now,
                Type = AdjuntoInfo.AdjuntoType.Doc,
                Base64 = base64,
                Extension = extension
            };
            
            if (extension.Equals("jpg")) new_attached.Type = AdjuntoInfo.AdjuntoType.Foto;

            attachedList.Add(new_attached);
            View.SetAttachedList(attachedList);
        }

        /// <summary>
        /// Attachments never saved (no Adjunto) are simply dropped; stored ones stay in the list
        /// flagged for deletion so SaveClicked can pass them to the save use case.
        /// </summary>
        public void DeleteAttached(AdjuntoInfo attached)
        {
            if (attached.Adjunto == null)
            {
                attachedList.Remove(attached);
            }
            else
            {
                attached.MarkAsDelete = true;
            }
            
            View.SetAttachedList(attachedList);
        }

        public void BackClicked()
        {
            // The exit option closes after a short delay; the save option goes through SaveClicked
            // and its debounce.
            View.ShowDialog("inspection_exit_ask", "inspection_exit", new Action(async () => {
                await Task.Delay(50);
                navigator.Close();
            }), "save", new Action(() => SaveClicked()));
        }

        /// <summary>
        /// Lock guarding mLastClickTime so two taps cannot both pass the debounce.
        /// </summary>
        private readonly object lockObj = new object();
        /// <summary>
        /// Ticks of the last accepted save; it starts at 0, so the first save passes.
        /// </summary>
        private long mLastClickTime;

        public void SaveClicked()
        {
            lock (lockObj)
            {
                // 20,000,000 ticks is 2 seconds (a tick is 100 ns): a tap within 2 s of the last
                // returns at once, and the time is recorded before validation, so a failed
                // validation also blocks a retry for 2 s.
                if (DateTime.Now.Ticks - mLastClickTime < 20000000)
                {
                    return;
                }
                mLastClickTime = DateTime.Now.Ticks;
            }

            string error = View.CheckAndFillBasicos(provider);
            if (error != null)
            {
                View.ShowDialog(error, "msg_ok", null);
            }
            else
            {
                View.CheckAndFillQuality(provider);
                // UpdateFillAttached has to run first so every wrapper has an Adjunto carrying its
                // name, MIME type, content and delete flag.
                UpdateFillAttached();

                // The provider's collection is rebuilt from the wrapper list, so stored
                // attachments come from attachedList rather than from what was loaded.
                provider.TDIGIADJUNTOS = attachedList.Select(x => x.Adjunto);

                // Only deleted items
                List<Adjunto> deleted = new List<Adjunto>();
                if (provider.TDIGIADJUNTOS == null) provider.TDIGIADJUNTOS = new List<Adjunto>();
                // Entries flagged for deletion are split off: the provider keeps only the rest,
                // and the flagged ones go to the save use case as a separate list.
                var markedAsDelete = provider.TDIGIADJUNTOS.Where(x => x.MarkAsDelete);
                provider.TDIGIADJUNTOS = provider.TDIGIADJUNTOS.Where(x => !x.MarkAsDelete);
                deleted.AddRange(markedAsDelete.ToList());

                // Confirmation and closing follow the call with no look at its result.
                saveProviderUseCase.Execute(provider, deleted);
                View.ShowInformationSaved();
                navigator.Close();
            }
        }

        /// <summary>
        /// Copies each wrapper into its Adjunto, creating one for new attachments with the creation
        /// date in DomainConstants.DateFormat and the numeric type. Name and extension are joined,
        /// e.g. "plano" and "pdf" give "plano.pdf". Only photos and documents get a MIME type and
        /// content; "docx" is stored with the Word MIME type, and other types such as video or
        /// audio carry no content.
        /// </summary>
        private void UpdateFillAttached()
        {
            foreach (var attach in attachedList)
            {
                if (attach.Adjunto == null)
                {
                    attach.Adjunto = new Adjunto
                    {
                        DgadFechaCreacion = attach.Date.ToString(DomainConstants.DateFormat, CultureInfo.InvariantCulture),
                        DgadTipo = (int?)attach.Type
                    };
                }

                attach.Adjunto.DgadNombre = attach.Name + "." + attach.Extension;
                attach.Adjunto.MarkAsDelete = attach.MarkAsDelete;

                switch (attach.Type)
                {
                    case AdjuntoInfo.AdjuntoType.Foto:
                        attach.Adjunto.DgadMimetype = "image/jpg";
                        attach.Adjunto.Base64 = attach.Base64;
                        break;
                    case AdjuntoInfo.AdjuntoType.Doc:
                        var extension = attach.Extension;
                        switch (extension)
                        {
                            case "pdf":
                                attach.Adjunto.DgadMimetype = "application/pdf";
                                break;
                            case "doc":
                                attach.Adjunto.DgadMimetype = "application/msword";
                                break;
                            case "docx":
                                attach.Adjunto.DgadMimetype = "application/msword";
                                break;
                        }
                        attach.Adjunto.Base64 = attach.Base64;
                        break;
                    default:
                        break;
                }
            }
        }

        /// <summary>
        /// Builds a wrapper from captured content by type; any other type adds nothing and leaves
        /// the view unchanged.
        /// </summary>
        public void AddFile(string base64, AdjuntoInfo.AdjuntoType type, string name = null, string extension = null)
        {
            AdjuntoInfo newattached = null;
            switch (type)
            {
                case AdjuntoInfo.AdjuntoType.Foto:
                    var temp = DateTime.Now.ToString("yyyy-MM-dd-HH-mm-ss") + "_Foto";
                    var i = 1;
                    // A photo name from the same second gets a counter: the first clash gives
                    // "..._Foto(2)", then (3) and so on; the timestamp is re-read each time, so a
                    // new second can change the base.
                    while (attachedList.Where(x => x.Name.Equals(temp)).Count() > 0)
                    {
                        i++;
                        temp = DateTime.Now.ToString("yyyy-MM-dd-HH-mm-ss") + "_Foto(" + i.ToString() + ")";
                    }
                    newattached = new AdjuntoInfo
                    {
                        Id = DateTime.Now.Ticks.ToString(),
                        Name = temp,
                        Date = DateTime.Now,
                        Type = AdjuntoInfo.AdjuntoType.Foto,
                        Base64 = base64,
                        Extension = "jpg"
                    };
                    break;
                case AdjuntoInfo.AdjuntoType.Video:
                    newattached = new AdjuntoInfo
                    {
                        Id = DateTime.Now.Ticks.ToString(),
                        Name = DateTime.Now.ToString("yyyy-MM-dd-HH-mm-ss") + "_Video",
                        Date = DateTime.Now,
                        Type = AdjuntoInfo.AdjuntoType.Video,
                        Base64 = base64,
                        Extension = "mp4"
                    };
                    break;
                case AdjuntoInfo.AdjuntoType.Audio:
                    newattached = new AdjuntoInfo
                    {
                        Id = DateTime.Now.Ticks.ToString(),
                        Name = DateTime.Now.ToString("yyyy-MM-dd-HH-mm-ss") + "_Audio",
                        Date = DateTime.Now,
                        Type = AdjuntoInfo.AdjuntoType.Audio,
                        Base64 = base64,
                        Extension = "wav"
                    };
                    break;
                case AdjuntoInfo.AdjuntoType.Doc:
                    newattached = new AdjuntoInfo
                    {
                        Id = DateTime.Now.Ticks.ToString(),
                        Name = DateTime.Now.ToString("yyyy-MM-dd-HH-mm-ss") + "_" + name,
                        Date = DateTime.Now,
                        Type = AdjuntoInfo.AdjuntoType.Doc,
                        Base64 = base64,
                        Extension = extension
                    };
                    break;
                default:
                    break;
            }

            if (newattached != null)
            {
                attachedList.Add(newattached);
                View.SetAttachedList(attachedList);
            }
        }
    }
}
