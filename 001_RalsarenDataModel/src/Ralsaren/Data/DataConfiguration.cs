using Ralsaren.Data.Repository;
using Ralsaren.Data.Repository.SQLite;
using Ralsaren.Domain;
using Ralsaren.Domain.Repository;
using Ralsaren.Domain.Services;
using Splat;

namespace Ralsaren.Data
{
    /// <summary>
    /// Registers the data layer with the locator and sets the start-up values the app reads.
    /// </summary>
    public static class DataConfiguration
    {
        public static void Init()
        {
            Locator.CurrentMutable.RegisterLazySingleton<ISQLite>(() => new SQLiteImpl());
            // A new repository (with its own connection) for each use case, as BaseSQLite opens one per object:
            // the sync and the screens run on different threads, and each call begins a transaction on its connection.
            Locator.CurrentMutable.Register<ISQLiteRepository>(() => new SQLiteRepository());
            Locator.CurrentMutable.RegisterLazySingleton<IStoresRepository>(() => new StoresRepository());
            Locator.CurrentMutable.RegisterLazySingleton<IDocumentRepository>(() => new DocumentRepository());
            Locator.CurrentMutable.RegisterLazySingleton<ICatastroRepository>(() => new CatastroRepository());

            DomainConstants.SecurityClientID = "ralsaren-droid";
            DomainConstants.SecurityScope = "ralsaren-api/user_impersonation";
            // The FileProvider authority declared in the app manifest.
            DomainConstants.MyFileProvider = "ralsaren.droid.fileprovider";
        }
    }
}
