/*
 * The sync record and the transfer row are written first. The plant's delivery-note number is then
 * moved on, the UI is told to refresh and to recount pending changes, and the sync is started
 * without being awaited.
 */
using System;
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
    /// Stores the transfer locally, queues it for sync, moves the plant's delivery-note counter on
    /// and starts a sync in the background.
    /// </summary>
    public class SaveTrasiegoUseCase
    {
        ISQLiteRepository sqliteRepository;
        SincroPendingUseCase sincroPendingUseCase;
        IMessenger messenger;

        public SaveTrasiegoUseCase()
        {
            sqliteRepository = Locator.Current.GetService<ISQLiteRepository>();
            sincroPendingUseCase = Locator.Current.GetService<SincroPendingUseCase>();
            messenger = Locator.Current.GetService<IMessenger>();
        }

        public void Execute(TrasiegoInfo info)
        {
            AppSession session = Locator.Current.GetService<AppSession>();
            // A transfer record has no TempId or stack code; CodPlanta is null when the transfer
            // has no plant.
            sqliteRepository.AddItem(new Sincro()
            {
                Type = (int)SincroType.Trasiego,
                User = session.User,
                Time = DateTime.Now.Ticks,
                CodPlanta = info.Planta?.PlantaCod,
                Serialized = JsonConvert.SerializeObject(info)
            });
            sqliteRepository.AddTrasiego(info);

            // The next transfer of this plant takes the following delivery-note number.
            if (info.Albaran != null)
                sqliteRepository.UpdateItem(new Albaran() { PLANTACOD = info.Albaran.PLANTACOD, NUMALBARAN = info.Albaran.NUMALBARAN + 1 });

            messenger.Publish(new NeedRefreshMessage(this));
            messenger.Publish(new SincroPendingChangeMessage(this));
            // Execute returns before the sync runs, and any result of that task is not seen here.
            Task.Run(() => sincroPendingUseCase.Execute(false, false));
        }
    }
}
