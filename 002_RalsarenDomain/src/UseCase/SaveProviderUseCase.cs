/*
 * The sync record is written first, then the provider row, then one Delete record per removed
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
    /// Stores the provider locally, queues it and its deleted attachments for sync and starts a sync
    /// in the background.
    /// </summary>
    public class SaveProviderUseCase
    {
        ISQLiteRepository sqliteRepository;
        SincroPendingUseCase sincroPendingUseCase;
        IMessenger messenger;

        public SaveProviderUseCase()
        {
            sqliteRepository = Locator.Current.GetService<ISQLiteRepository>();
            sincroPendingUseCase = Locator.Current.GetService<SincroPendingUseCase>();
            messenger = Locator.Current.GetService<IMessenger>();
        }

        public void Execute(Provider provider, List<Adjunto> deleted)
        {
            AppSession session = Locator.Current.GetService<AppSession>();
            // The record holds a JSON snapshot of the provider as it is now; unlike a stack, the
            // plant code comes from provider.CodPlanta and the stack code from PROV_CODPAJERA.
            sqliteRepository.AddItem(new Sincro()
            {
                Type = (int)SincroType.Provider,
                User = session.User,
                Time = DateTime.Now.Ticks,
                TempId = provider.TempId,
                PajeraCod = provider.PROV_CODPAJERA,
                CodPlanta = provider.CodPlanta,
                Serialized = JsonConvert.SerializeObject(provider)
            });

            // A provider still marked new is deleted and added again rather than updated, so a
            // repeated save replaces whatever row DeleteProvider matches.
            if (provider.IsNew)
            {
                sqliteRepository.DeleteProvider(provider);
                sqliteRepository.AddProvider(provider);
            }
            else
                sqliteRepository.UpdateProvider(provider);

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
