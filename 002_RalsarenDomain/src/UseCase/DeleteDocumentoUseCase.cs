/*
 * Queues a document deletion in local storage and then starts the pending-sync use case in the
 * background; the deletion reaches the server only when that sync runs.
 */
using System;
using System.Threading.Tasks;
using Ralsaren.Domain.Model;
using Ralsaren.Domain.Model.Base;
using Ralsaren.Domain.Repository;
using Messenger;
using Splat;

namespace Ralsaren.Domain.UseCase
{
    public class DeleteDocumentoUseCase
    {
        ISQLiteRepository sqliteRepository;

        SincroPendingUseCase sincroPendingUseCase;

        IMessenger messenger;

        public DeleteDocumentoUseCase()
        {
            sqliteRepository = Locator.Current.GetService<ISQLiteRepository>();
            sincroPendingUseCase = Locator.Current.GetService<SincroPendingUseCase>();
            messenger = Locator.Current.GetService<IMessenger>();
        }

        /// <summary>
        /// Returns as soon as the record is stored; the sync task is not awaited, so its result and
        /// any exception it raises are not observed here.
        /// </summary>
        public void Execute(int idDocumento)
        {
            Sincro i = new Sincro() { Type = 3, IdDocumento = idDocumento };
            // The record is written before the sync starts, so the sync run can pick it up.
            sqliteRepository.AddItem(i);
            Task.Run(() => sincroPendingUseCase.Execute(false, false));
        }
    }
}
