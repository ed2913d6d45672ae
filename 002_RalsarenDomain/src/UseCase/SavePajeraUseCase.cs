/*
 * The sync record is written first, then the stack row, then one Delete record per removed
 * attachment. After that the UI is told to refresh and to recount pending changes, and the sync is
 * started without being awaited.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Messenger;
using Newtonsoft.Json;
using Ralsaren.Domain.Messages;
using Ralsaren.Domain.Model;
using Ralsaren.Domain.Model.StoreModel;
using Ralsaren.Domain.Repository;
using Splat;

namespace Ralsaren.Domain.UseCase
{
    /// <summary>
    /// Stores the stack locally, queues it and its deleted attachments for sync and starts a sync
    /// in the background.
    /// </summary>
    public class SavePajeraUseCase
    {
        ISQLiteRepository sqliteRepository;
        SincroPendingUseCase sincroPendingUseCase;
        IMessenger messenger;

        public SavePajeraUseCase()
        {
            sqliteRepository = Locator.Current.GetService<ISQLiteRepository>();
            sincroPendingUseCase = Locator.Current.GetService<SincroPendingUseCase>();
            messenger = Locator.Current.GetService<IMessenger>();
        }

        public void Execute(Pajera pajera, List<Adjunto> deleted)
        {
            AppSession session = Locator.Current.GetService<AppSession>();
            // The record holds a JSON snapshot of the stack as it is now, so a later edit needs a
            // new record; Time is local time in ticks.
            sqliteRepository.AddItem(new Sincro()
            {
                Type = (int)SincroType.Inspection,
                User = session.User,
                Time = DateTime.Now.Ticks,
                TempId = pajera.TempId,
                PajeraCod = pajera.PAJE_CODPAJERA,
                CodPlanta = pajera.Plant.ToString(),
                Serialized = JsonConvert.SerializeObject(pajera)
            });

            // A stack still marked new is deleted and added again rather than updated, so a
            // repeated save replaces whatever row DeletePajera matches.
            if (pajera.IsNew)
            {
                sqliteRepository.DeletePajera(pajera);
                sqliteRepository.AddPajera(pajera);
            }
            else
                sqliteRepository.UpdatePajera(pajera);

            foreach (var adjunto in deleted ?? new List<Adjunto>())
            {
                // Only attachments that already have a server document id are queued for deletion;
                // a null list queues none.
                if (adjunto.DgadId != null)
                    sqliteRepository.AddItem(new Sincro() { Type = (int)SincroType.Delete, User = session.User, Time = DateTime.Now.Ticks, IdDocumento = adjunto.DgadId.Value });
            }

            messenger.Publish(new NeedRefreshMessage(this));
            messenger.Publish(new SincroPendingChangeMessage(this));
            // Execute returns before the sync runs, and any result of that task is not seen here.
            Task.Run(() => sincroPendingUseCase.Execute(false, false));
        }
    }
}
