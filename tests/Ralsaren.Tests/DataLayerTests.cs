/*
 * Exercises the app's own registrations with no server involved: resolving every use case, saving
 * a pajera without a session token, and running syncs against screen reads on two threads. DataApp
 * passes lookups to TestDevice and builds pajeras with empty child lists.
 */
using Messenger;
using Ralsaren.Data;
using Ralsaren.Domain;
using Ralsaren.Domain.Messages;
using Ralsaren.Domain.Model;
using Ralsaren.Domain.Model.StoreModel;
using Ralsaren.Domain.Repository;
using Ralsaren.Domain.UseCase;
using Splat;
using Xunit;

namespace Ralsaren.Tests;

// The app's registrations, made by the app itself as it boots on the device.
public static class DataApp
{
    public static T Get<T>() => TestDevice.Get<T>();

    /// <summary>
    /// A null code marks a new pajera and gives it a TempId from the clock. A given code means an
    /// existing one with TempId 0.
    /// </summary>
    public static Pajera NewPajera(string code, string name) => new Pajera
    {
        PAJE_CODPAJERA = code, TempId = code == null ? DateTime.Now.Ticks : 0, IsNew = code == null, Plant = Pajera.Plants.BRIVIE, PAJE_PLANTA = "BRIVIE",
        PAJE_NOMBRE = name, TSUBPAJERAS = new List<Subpajera>(), TDIGIINSPECCIONES = new List<Inspeccion>(), TDIGIADJUNTOS = new List<Adjunto>()
    };
}

[Collection("Locator")]
public class DataLayerTests
{
    [Fact]
    public void EveryUseCaseResolves()
    {
        var useCases = typeof(SavePajeraUseCase).Assembly.GetTypes().Where(t => t.Namespace == typeof(SavePajeraUseCase).Namespace && t.IsPublic);
        Assert.NotNull(DataApp.Get<AppSession>());
        Assert.All(useCases, t => Assert.NotNull(Locator.Current.GetService(t)));
    }

    [Fact]
    public void SavedPajeraIsStoredQueuedAndAnnounced()
    {
        DataApp.Get<AppSession>().AccesToken = null;
        int announced = 0;
        var token = DataApp.Get<IMessenger>().Subscribe<SincroPendingChangeMessage>(m => announced++);
        var pajera = DataApp.NewPajera(null, "Nueva");
        DataApp.Get<SavePajeraUseCase>().Execute(pajera, null);
        DataApp.Get<IMessenger>().Unsubscribe(token);

        var sqlite = DataApp.Get<ISQLiteRepository>();
        Assert.Contains(sqlite.GetPajeras(), p => p.TempId == pajera.TempId);
        Assert.Contains(sqlite.GetPendingSincro(), s => s.Type == Sincro.TYPE_INSPECTION && s.TempId == pajera.TempId);
        // Exactly one message: the save announces the queue change once, even with no token to
        // upload with.
        Assert.Equal(1, announced);
    }

    [Fact]
    public void SyncAndAScreenReadTheDatabaseOnTwoThreadsAtOnce()
    {
        TestDevice.Start();
        var sync = DataApp.Get<SincroPendingUseCase>();
        var stores = DataApp.Get<GetStoresUseCase>();
        var until = DateTime.Now.AddSeconds(2);
        // Count() enumerates the result, so each loop does a full read.
        var reads = Task.Run(() => { while (DateTime.Now < until) stores.Execute().Count(); });
        var syncs = Task.Run(async () => { while (DateTime.Now < until) await sync.Execute(); });
        // WaitAll rethrows a failure from either loop, which fails the test.
        Task.WaitAll(reads, syncs);
        // A sync that threw would have left its "working" flag set, and the next one would wait for ever.
        Assert.True(sync.Execute().Wait(TimeSpan.FromSeconds(5)));
    }
}
