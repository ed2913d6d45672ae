/*
 * Writes a list of sync records back into the local queue and announces that the pending count
 * changed, without starting a sync.
 */
using System.Collections.Generic;
using Messenger;
using Ralsaren.Domain.Messages;
using Ralsaren.Domain.Model;
using Ralsaren.Domain.Repository;
using Splat;

namespace Ralsaren.Domain.UseCase
{
    public class SaveSincroUseCase
    {
        ISQLiteRepository sqliteRepository;
        IMessenger messenger;

        public SaveSincroUseCase()
        {
            sqliteRepository = Locator.Current.GetService<ISQLiteRepository>();
            messenger = Locator.Current.GetService<IMessenger>();
        }

        /// <summary>
        /// Queues exported records again; each gets a new local id.
        /// </summary>
        public void Execute(List<Sincro> sincros)
        {
            foreach (var sincro in sincros)
            {
                // The objects passed in are changed in place; id 0 lets the insert give each one a
                // fresh id.
                sincro.id = 0;
                sqliteRepository.AddItem(sincro);
            }
            // A single message is published after the whole list is written, even when the list is
            // empty.
            messenger.Publish(new SincroPendingChangeMessage(this));
        }
    }
}
