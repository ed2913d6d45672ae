/*
 * Uploads the locally queued sync records (Sincro rows read from SQLite) to the server one at a
 * time, and removes each row from SQLite once its upload succeeds. Execute takes a single-run lock
 * through the working flag, prunes repeated and empty records, then dispatches each record by Type
 * to a handler that deserializes its Serialized JSON and calls the stores or document repository.
 * The inspection and provider handlers share the PreviouslyCod map, keyed by TempId, so records
 * created offline for the same object receive the server codes returned by the first upload. They
 * also rewrite the remaining pending records to match. After an inspection or provider upload, its
 * unsent attachments are appended as new Attachment records to both the in-memory list and SQLite,
 * and the same Execute loop then uploads them. Failures are reported to App Center Crashes and
 * turned into a TaskGenericResponse with an error code and message, and the record stays queued.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Ralsaren.Domain.Messages;
using Ralsaren.Domain.Model;
using Ralsaren.Domain.Model.StoreModel;
using Ralsaren.Domain.Model.Base;
using Ralsaren.Domain.Repository;
using Messenger;
using Microsoft.AppCenter.Crashes;
using Newtonsoft.Json;
using Splat;

namespace Ralsaren.Domain.UseCase
{
    /// <summary>
    /// Caso d'us de sincronizar el model pendient
    /// </summary>
    public class SincroPendingUseCase
    {
        /// <summary>
        /// Resolved from the Splat Locator in the constructor. SQLite holds the queue and local
        /// copies, the stores and document repositories send data to the server, and messenger
        /// publishes progress text.
        /// </summary>
        ISQLiteRepository sqliteRepository;
        IStoresRepository storesRepository;
        IDocumentRepository documentRepository;
        IMessenger messenger;

        /// <summary>
        /// Server codes keyed by TempId, filled on the first successful upload for that TempId and
        /// never cleared, so they carry across Execute calls on the same instance. PreviouslyCod is
        /// read by both inspection and provider uploads, PreviouslyCodPajera only by inspections.
        /// </summary>
        Dictionary<long, string> PreviouslyCod;
        Dictionary<long, string> PreviouslyCodPajera;

        /// <summary>
        /// Resolved again in UpdateAttachedDataSheet each time a pajera with attachments is
        /// processed.
        /// </summary>
        GeneratePDFUseCase generatePDFUseCase;

        /// <summary>
        /// True for the whole of an Execute run; a second call waits on it instead of running
        /// alongside.
        /// </summary>
        bool working = false;

        public SincroPendingUseCase()
        {
            sqliteRepository = Locator.Current.GetService<ISQLiteRepository>();
            storesRepository = Locator.Current.GetService<IStoresRepository>();
            documentRepository = Locator.Current.GetService<IDocumentRepository>();

            messenger = Locator.Current.GetService<IMessenger>();

            PreviouslyCod = new Dictionary<long, string>();
            PreviouslyCodPajera = new Dictionary<long, string>();
        }

        /// <summary>
        /// Without an access token, returns a default response and leaves the queue untouched. With
        /// erase set, every pending row is deleted without being sent. Otherwise the result is the
        /// response of the last record handled, so an earlier failure does not show in it unless it
        /// was the last.
        /// </summary>
        public async Task<TaskGenericResponse> Execute(bool fromUpdate = false, bool erase = false)
        {
            AppSession session = Locator.Current.GetService<AppSession>();
            if (session.AccesToken == null)
                return new TaskGenericResponse();

            // Another run is active: tell the user, then poll every 200 ms until that run clears
            // the flag.
            if (working)
                messenger.Publish(new UpdateTextMessage(this) { Text = "Hay un proceso de sincronización en marcha, por favor espere...." });

            while (working)
            {
                await Task.Delay(200);
            }

            working = true;

            TaskGenericResponse response = new TaskGenericResponse();

            // Materialized as a List because handlers append new attachment records to it while
            // the loop below reads it by index.
            var pending = sqliteRepository.GetPendingSincro().ToList();

            if (erase)
            {
                foreach (var sincro in pending)
                {
                    sqliteRepository.DeleteItem(sincro);
                }

                messenger.Publish(new SincroPendingChangeMessage(this));
                working = false;

                return response;
            }


            List<Sincro> Delete = new List<Sincro>();

            // Collapses repeated inspection uploads. For each inspection record, every pending
            // record with the same non-null PajeraCod, or the record itself through its TempId and
            // id, is gathered, and all but the last in list order are marked for deletion. For
            // example, three records sharing PajeraCod "A" leave only the third queued. Contains
            // stops the same record being added once per group member.
            List<Sincro> DeleteUpdate = pending.Where(x => x.Type == (int)SincroType.Inspection).ToList();
            for (int j = 0; j < DeleteUpdate.Count(); j++)
            {
                var indices = pending.Where(x => (x.PajeraCod != null && x.PajeraCod.Equals(DeleteUpdate[j].PajeraCod)) || (DeleteUpdate[j].TempId > 0 && x.TempId == DeleteUpdate[j].TempId &&  x.id == DeleteUpdate[j].id)).ToList();
                for (int i = 0; i < indices.Count - 1; i++)
                {
                    if (!Delete.Contains(indices[i])) Delete.Add(indices[i]);
                }
            }

            // Attachment records with no payload have nothing to send, so they are dropped before
            // the count is shown.
            List<Sincro> attachementDelete = pending.Where(x => x.Type == (int)SincroType.Attachemnt && string.IsNullOrEmpty(x.Serialized)).ToList();
            foreach (Sincro delete in attachementDelete)
            {
                pending.Remove(delete);
                sqliteRepository.DeleteItem(delete);
            }

            foreach (Sincro delete in Delete)
            {
                pending.Remove(delete);
                sqliteRepository.DeleteItem(delete);
            }

            messenger.Publish(new UpdateTextMessage(this) { Text = "Registros pendientes de sincronizar = " + pending.Count });

            int countSincro = 0;

            // Count is read on every pass, so attachment records that SincroInspection or
            // SincroProvider append during the loop are processed in this same run.
            for (int c = 0; c < pending.Count(); c++)
            {
                var p = pending.ElementAt(c);
                if (p.Type == (int)SincroType.Trasiego)
                    response = await SincroTrasiego(p);
                else if (p.Type == (int)SincroType.Inspection)
                    response = await SincroInspection(p, pending);
                else if (p.Type == (int)SincroType.Attachemnt)
                    response = await SincroAdjunto(p);
                else if (p.Type == (int)SincroType.Delete)
                    response = await SincroDelete(p);
                else if (p.Type == (int)SincroType.Provider)
                    response = await SincroProvider(p, pending);
                else
                {
                    // An unknown Type gets code 700 and a message on the current response. The row
                    // is deleted only if isError is false.
                    response.ErrorCode = 700;
                    response.Message = "Not supported object";
                }
                // A failed record stays in SQLite for a later run and the loop moves on. The
                // progress total uses the current list size, which can grow while the loop runs.
                if (!response.isError)
                {
                    sqliteRepository.DeleteItem(p);
                    countSincro++;

                    messenger.Publish(new UpdateTextMessage(this) { Text = "Sincronizado registro " + countSincro + " de " + pending.Count });
                }
            }


            // Listeners learn that the queue changed, and the lock is released before the final
            // message.
            messenger.Publish(new SincroPendingChangeMessage(this));
            working = false;
            if (countSincro > 0)
            {
                messenger.Publish(new UpdateTextMessage(this) { Text = "Sincronización finalizada" });
            }

            return response;
        }

        /// <summary>
        /// Sends one TrasiegoInfo. Bad JSON lands in the same catch as server errors. An
        /// ApiException maps to its Code and Error, with "generic_error" when Error is null. Any
        /// other exception maps to 600, with "host_error" when host resolution failed and the raw
        /// message otherwise. The other handlers repeat this mapping.
        /// </summary>
        private async Task<TaskGenericResponse> SincroTrasiego(Sincro p)
        {
            TaskGenericResponse response = new TaskGenericResponse();
            response.isError = false;
            try
            {
                TrasiegoInfo info = JsonConvert.DeserializeObject<TrasiegoInfo>(p.Serialized);
                await storesRepository.SendTrasiego(info);
            }
            catch (System.Exception e)
            {
                response.isError = true;
                Crashes.TrackError(e);
                ApiException errorException = e as ApiException;
                if (errorException != null)
                {
                    if (errorException.Error == null)
                        errorException.Error = "generic_error";

                    response.ErrorCode = errorException.Code;
                    response.Message = errorException.Error;
                }
                else
                {
                    response.ErrorCode = 600;
                    if (e.Message.StartsWith("Unable to resolve host"))
                        response.Message = "host_error";
                    else
                        response.Message = e.Message;
                }
            }

            return response;
        }

        private async Task<TaskGenericResponse> SincroInspection(Sincro p, List<Sincro> pending)
        {
            TaskGenericResponse response = new TaskGenericResponse();
            response.isError = false;
            try
            {
                Pajera info = JsonConvert.DeserializeObject<Pajera>(p.Serialized);
                // A TempId that already got codes from an earlier upload is sent with the codes
                // the server returned for it.
                if (info.TempId > 0)
                {
                    if (PreviouslyCod.ContainsKey(info.TempId))
                    {
                        info.PAJE_CODPAJERA = PreviouslyCod[info.TempId];
                        info.PAJE_CODPAJERAPLANTA = PreviouslyCodPajera[info.TempId];
                    }
                }
                Pajera data = await storesRepository.SendPajera(info);
                if (info.TempId > 0)
                {
                    // Only the first upload for a TempId fills the maps, so later codes never
                    // replace them.
                    if (!PreviouslyCod.ContainsKey(info.TempId))
                    {
                        PreviouslyCod[info.TempId] = data.PAJE_CODPAJERA;
                        PreviouslyCodPajera[info.TempId] = data.PAJE_CODPAJERAPLANTA;
                    }

                    // Other queued records with this TempId are each deserialized as a Pajera,
                    // given the server codes and saved back to SQLite, so their JSON already holds
                    // the codes when their turn comes.
                    foreach (var rest in pending)
                    {
                        if (rest.TempId == info.TempId)
                        {
                            if (rest.id != p.id)
                            {
                                Pajera infoS = JsonConvert.DeserializeObject<Pajera>(rest.Serialized);
                                infoS.PAJE_CODPAJERA = data.PAJE_CODPAJERA;
                                infoS.PAJE_CODPAJERAPLANTA = data.PAJE_CODPAJERAPLANTA;
                                rest.Serialized = JsonConvert.SerializeObject(infoS);
                                sqliteRepository.UpdateItem(rest);
                            }
                        }
                    }
                    // The server result does not carry TempId back, so it is copied on before the
                    // local copy is written.
                    data.TempId = info.TempId;
                }

                sqliteRepository.UpdatePajera(data);

                // Order matters here. UpdateAttachedDataSheet puts the generated PDF into the
                // Ficha attachment's Base64 first, so UpdateAttached then sees it as unsent and
                // queues it, provided its DgadId is null.
                UpdateAttachedDataSheet(info, data);

                UpdateAttached(info, data, pending);

            }
            catch (System.Exception e)
            {
                response.isError = true;
                Crashes.TrackError(e);
                ApiException errorException = e as ApiException;
                if (errorException != null)
                {
                    if (errorException.Error == null)
                        errorException.Error = "generic_error";

                    response.ErrorCode = errorException.Code;
                    response.Message = errorException.Error;
                }
                else
                {
                    response.ErrorCode = 600;
                    if (e.Message.StartsWith("Unable to resolve host"))
                        response.Message = "host_error";
                    else
                        response.Message = e.Message;
                }
            }

            return response;
        }

        private async Task<TaskGenericResponse> SincroProvider(Sincro p, List<Sincro> pending)
        {
            TaskGenericResponse response = new TaskGenericResponse();
            response.isError = false;
            try
            {
                Provider info = JsonConvert.DeserializeObject<Provider>(p.Serialized);
                // Same TempId handling as SincroInspection, but only the single PROV_CODPAJERA
                // code is read from and stored into PreviouslyCod.
                if(info.TempId > 0)
                {
                    if (PreviouslyCod.ContainsKey(info.TempId))
                    {
                        info.PROV_CODPAJERA = PreviouslyCod[info.TempId];
                    }
                }
                Provider data = await storesRepository.SendProvider(info);
                if(info.TempId > 0)
                {
                    if (!PreviouslyCod.ContainsKey(info.TempId))
                    {
                        PreviouslyCod[info.TempId] = data.PROV_CODPAJERA;
                    }

                    // Every other queued record with this TempId is rewritten as a Provider
                    // carrying the server code.
                    foreach(var rest in pending)
                    {
                        if(rest.TempId == info.TempId)
                        {
                            if(rest.id != p.id)
                            {
                                Provider infoS = JsonConvert.DeserializeObject<Provider>(rest.Serialized);
                                infoS.PROV_CODPAJERA = data.PROV_CODPAJERA;
                                rest.Serialized = JsonConvert.SerializeObject(infoS);
                                sqliteRepository.UpdateItem(rest);
                            }
                        }
                    }
                    data.TempId = info.TempId;
                }

                sqliteRepository.UpdateProvider(data);

                // Runs after the local provider update, and only when both upload and update
                // succeeded.
                UpdateAttachedProvider(info, data, pending);
            }
            catch (System.Exception e)
            {
                response.isError = true;
                Crashes.TrackError(e);
                ApiException errorException = e as ApiException;
                if (errorException != null)
                {
                    if (errorException.Error == null)
                        errorException.Error = "generic_error";

                    response.ErrorCode = errorException.Code;
                    response.Message = errorException.Error;
                }
                else
                {
                    response.ErrorCode = 600;
                    if (e.Message.StartsWith("Unable to resolve host"))
                        response.Message = "host_error";
                    else
                        response.Message = e.Message;
                }
            }

            return response;
        }

        /// <summary>
        /// Queues each attachment that has a Base64 payload but no DgadId, covering the pajera's
        /// own attachments and those of each inspection. The DgadId comes from the server result at
        /// the same index, so the lists in info and data must line up by position. If that server
        /// DgadId is null, the cast throws and the inspection record is reported as an error. New
        /// records go into pending, to be sent in this run, and into SQLite, so they outlive a
        /// failure.
        /// </summary>
        private void UpdateAttached(Pajera info, Pajera data, List<Sincro> pending)
        {
            for (int i = 0; i < info.TDIGIADJUNTOS.Count(); i++)
            {
                if (info.TDIGIADJUNTOS.ElementAt(i).Base64 != null && info.TDIGIADJUNTOS.ElementAt(i).DgadId == null)
                {
                    Sincro sincro = new Sincro { Type = (int)SincroType.Attachemnt, Serialized = info.TDIGIADJUNTOS.ElementAt(i).Base64, NameDocumento = info.TDIGIADJUNTOS.ElementAt(i).DgadNombre, IdDocumento = (int)data.TDIGIADJUNTOS.ElementAt(i).DgadId };
                    pending.Add(sincro);
                    sqliteRepository.AddItem(sincro);
                }
            }

            for (int k = 0; k < info.TDIGIINSPECCIONES.Count(); k++)
            {
                Inspeccion insp = info.TDIGIINSPECCIONES.ElementAt(k);
                // An inspection without an attachment list is skipped by the null check in the
                // loop condition.
                for (int j = 0; insp.TDIGIADJUNTOS != null && j < insp.TDIGIADJUNTOS.Count(); j++)
                {
                    if (info.TDIGIINSPECCIONES.ElementAt(k).TDIGIADJUNTOS.ElementAt(j).Base64 != null && info.TDIGIINSPECCIONES.ElementAt(k).TDIGIADJUNTOS.ElementAt(j).DgadId == null)
                    {
                        Sincro sincro = new Sincro { Type = (int)SincroType.Attachemnt, Serialized = info.TDIGIINSPECCIONES.ElementAt(k).TDIGIADJUNTOS.ElementAt(j).Base64, NameDocumento = info.TDIGIINSPECCIONES.ElementAt(k).TDIGIADJUNTOS.ElementAt(j).DgadNombre, IdDocumento = (int)data.TDIGIINSPECCIONES.ElementAt(k).TDIGIADJUNTOS.ElementAt(j).DgadId };
                        pending.Add(sincro);
                        sqliteRepository.AddItem(sincro);
                    }
                }
            }
        }

        /// <summary>
        /// Same queuing as UpdateAttached for a provider's own attachments. It also sets CodPlanta,
        /// which SincroAdjunto passes on to SendDocument. Value throws when the server returned no
        /// DgadId.
        /// </summary>
        private void UpdateAttachedProvider(Provider info, Provider data, List<Sincro> pending)
        {
            for (int i = 0; i < info.TDIGIADJUNTOS.Count(); i++)
            {
                if (info.TDIGIADJUNTOS.ElementAt(i).Base64 != null && info.TDIGIADJUNTOS.ElementAt(i).DgadId == null)
                {
                    Sincro sincro = new Sincro { Type = (int)SincroType.Attachemnt, Serialized = info.TDIGIADJUNTOS.ElementAt(i).Base64, NameDocumento = info.TDIGIADJUNTOS.ElementAt(i).DgadNombre, IdDocumento = (int)data.TDIGIADJUNTOS.ElementAt(i).DgadId.Value, CodPlanta = info.CodPlanta};
                    pending.Add(sincro);
                    sqliteRepository.AddItem(sincro);
                }
            }
        }

        /// <summary>
        /// An empty payload sends nothing yet counts as success, so Execute deletes the record.
        /// </summary>
        private async Task<TaskGenericResponse> SincroAdjunto(Sincro p)
        {
            TaskGenericResponse response = new TaskGenericResponse();
            response.isError = false;
            try
            {
                if (!string.IsNullOrEmpty(p.Serialized))
                {
                    await documentRepository.SendDocument(p.IdDocumento, p.NameDocumento, p.CodPlanta, p.Serialized);
                }
            }
            catch (System.Exception e)
            {
                response.isError = true;
                Crashes.TrackError(e);
                ApiException errorException = e as ApiException;
                if (errorException != null)
                {
                    if (errorException.Error == null)
                        errorException.Error = "generic_error";

                    response.ErrorCode = errorException.Code;
                    response.Message = errorException.Error;
                }
                else
                {
                    response.ErrorCode = 600;
                    if (e.Message.StartsWith("Unable to resolve host"))
                        response.Message = "host_error";
                    else
                        response.Message = e.Message;
                }
            }

            return response;
        }

        /// <summary>
        /// Asks the server to delete the document with IdDocumento.
        /// </summary>
        private async Task<TaskGenericResponse> SincroDelete(Sincro p)
        {
            TaskGenericResponse response = new TaskGenericResponse();
            response.isError = false;
            try
            {
                await documentRepository.DeleteDocument(p.IdDocumento);
            }
            catch (System.Exception e)
            {
                response.isError = true;
                Crashes.TrackError(e);
                ApiException errorException = e as ApiException;
                if (errorException != null)
                {
                    // The row is deleted here, but the response stays an error with no code set,
                    // so Execute neither deletes it again nor counts it as synced.
                    if (errorException.Code == 404)
                    {
                        // si no existeix, 
                        sqliteRepository.DeleteItem(p);
                    }
                    else
                    {
                        if (errorException.Error == null)
                            errorException.Error = "generic_error";

                        response.ErrorCode = errorException.Code;
                        response.Message = errorException.Error;
                    }
                }
                else
                {
                    response.ErrorCode = 600;
                    if (e.Message.StartsWith("Unable to resolve host"))
                        response.Message = "host_error";
                    else
                        response.Message = e.Message;
                }
            }

            return response;
        }

        /// <summary>
        /// Does nothing when the pajera has no attachment list or no attachment of type Ficha.
        /// </summary>
        private void UpdateAttachedDataSheet(Pajera info, Pajera data)
        {
            if (info.TDIGIADJUNTOS != null)
            {

                generatePDFUseCase = Locator.Current.GetService<GeneratePDFUseCase>();

                // With several Ficha entries, only the last one receives the generated PDF.
                var ficha = info.TDIGIADJUNTOS.LastOrDefault(x => x.DgadTipo == (int)AdjuntoInfo.AdjuntoType.Ficha);
                if (ficha != null)
                {
                    // Server codes are copied onto info before generation so the PDF and file name
                    // use them rather than the offline values.
                    info.PAJE_CODPAJERA = data.PAJE_CODPAJERA;
                    info.PAJE_CODPAJERAPLANTA = data.PAJE_CODPAJERAPLANTA;
                    string pajeraPDF = generatePDFUseCase.Execute(info);

                    // For example, Plant 3 and plant code "17" give "Pajera_3_17_" followed by the
                    // local time as yyyy-MM-dd-HH-mm-ss, then ".pdf".
                    string nameFile = "Pajera_" + info.Plant.ToString() + "_" + info.PAJE_CODPAJERAPLANTA + "_" + System.DateTime.Now.ToString("yyyy-MM-dd-HH-mm-ss");
                    string extMovil = "pdf";

                    // The creation date uses DomainConstants.DateFormat with the invariant
                    // culture, so it does not depend on device locale. The PDF string becomes the
                    // payload that UpdateAttached queues.
                    ficha.DgadFechaCreacion = System.DateTime.Now.ToString(DomainConstants.DateFormat, System.Globalization.CultureInfo.InvariantCulture);
                    ficha.DgadNombre = nameFile + "." + extMovil;
                    ficha.DgadMimetype = "application/pdf";
                    ficha.Base64 = pajeraPDF;
                }
            }
        }
    }
}
